/*
 * Holds the shared, read-only data of a graphic element: id, size, position and rotation, all
 * fixed once by the constructor.
 */
using System.Drawing;

namespace SYREDOR.MRUNIVERSAL.GraphicalMenu.ElementsClasses
{
    public class Element
    {
        public int IdElement { get; }
        
        /// <summary>
        /// Stored as a byte, so the value must fit in 0 to 255.
        /// </summary>
        public byte SizeInByte { get; }
        public Point Location { get; }
        public int Rotation { get; }
        
        public Element(int idElement, byte sizeInByte, Point location, int rotation)
        {
            this.IdElement = idElement;
            this.SizeInByte = sizeInByte;
            this.Location = location;
            this.Rotation = rotation;
        }
    }
}
