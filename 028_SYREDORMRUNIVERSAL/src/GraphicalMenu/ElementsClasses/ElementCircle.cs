/*
 * Circle element that adds a width and a radius, set once, to the shared element data.
 */
using System.Drawing;

namespace SYREDOR.MRUNIVERSAL.GraphicalMenu.ElementsClasses
{
    public class ElementCircle : Element
    {
        public int Width { get; }
        
        public int Radius { get; }

        /// <summary>
        /// Unlike the other elements, this constructor takes the id as its last parameter.
        /// </summary>
        public ElementCircle(byte sizeInByte, Point location, int rotation, int width, int radius, int idElement) : base(idElement, sizeInByte, location, rotation)
        {
            this.Width = width;
            this.Radius = radius;
        }
    }
}
