/*
 * Line element that adds a width and a height, set once, to the shared element data.
 */
using System.Drawing;

namespace SYREDOR.MRUNIVERSAL.GraphicalMenu.ElementsClasses
{
    public class ElementLine : Element
    {
        public int Width { get; }
        
        public int Height { get; }
        
        /// <summary>
        /// The id comes first here, in the same place as in the base constructor.
        /// </summary>
        public ElementLine(int idElement, byte sizeInByte, Point location, int rotation, int width, int height) : base(idElement, sizeInByte, location, rotation)
        {
            this.Width = width;
            this.Height = height;
        }
    }
}
