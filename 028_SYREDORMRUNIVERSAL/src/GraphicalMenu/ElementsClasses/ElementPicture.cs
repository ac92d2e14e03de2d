/*
 * Picture element that adds a mirroring flag, fixed at construction, to the shared element data.
 */
using System.Drawing;

namespace SYREDOR.MRUNIVERSAL.GraphicalMenu.ElementsClasses
{
    public class ElementPicture : Element
    {
        public bool Mirroring { get; }
        
        public ElementPicture(int idElement, byte sizeInByte, Point location, int rotation, bool mirroring) : base(idElement, sizeInByte, location, rotation)
        {
            this.Mirroring = mirroring;
        }
    }
}
