/*
 * The image is one word at offset 0 holding a page number; PageIndex reads and writes that word,
 * so GetValues returns it directly.
 */
using SYREDOR.Devices.Structures.Attributes;

namespace SYREDOR.Devices.Structures
{
    /// <summary>
    /// Номер начальной страницы осциллограммы
    /// </summary>
    public class SetOscStartPageStruct : StructBase
    {
        [Layout(0)] private ushort _pageIndex;

        public ushort PageIndex
        {
            get { return this._pageIndex; }
            set { this._pageIndex = value; }
        }
    }
}
