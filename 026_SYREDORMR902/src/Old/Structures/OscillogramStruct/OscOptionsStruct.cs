using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;

namespace SYREDOR.MR902.Old.Structures.OscillogramStruct
{
    /// <summary>
    /// Настройки осцилографа
    /// </summary>
    public class OscOptionsStruct : StructBase
    {
        /// <summary>
        /// Layout indices fix the field order used when the structure is read from device memory.
        /// </summary>
        [Layout(0)] private int _loadedFullOscSize;

        [Layout(1)] private ushort _fullOscSizeInPages;          //полная длина осцилограммы в страницах
        [Layout(2)] private ushort _loadedOscPoint;              //количество загруженных страниц осцилограммы с момента записи осц.
        [Layout(3)] private ushort _oscLenght;                   //длина осциллограммы в словах с момента записи осц.
        [Layout(4)] private ushort _pageSize;                    //размер страницы

        /// <summary>
        /// PageSize is fixed at 0x400, so a length of 2048 with 3 points gives 6144 / 1024 = 6.
        /// </summary>
        public int GetOscSizeInPages => (this._oscLenght * this._loadedOscPoint) / this.PageSize;
        public ushort FullOscSizeInPages => _fullOscSizeInPages;
        /// <summary>
        /// Returns a constant and ignores the _pageSize field read from the device.
        /// </summary>
        public ushort PageSize => 0x400;

        public int LoadedFullOscSizeInWords
        {
            get
            {
                return this._loadedFullOscSize;
            }
            set
            {
                this._loadedFullOscSize = value;
            }
        }
    }
}
