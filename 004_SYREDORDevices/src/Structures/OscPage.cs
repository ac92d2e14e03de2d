/*
 * The image is 1024 words held in one array; if Words is set to a shorter array, Save pads the
 * missing items with zeros.
 */
using SYREDOR.Devices.Structures.Attributes;

namespace SYREDOR.Devices.Structures
{
    /// <summary>
    /// Страница осциллограммы (1024 слова)
    /// </summary>
    public class OscPage : StructBase
    {
        [Layout(0, Count = 1024)] private ushort[] _words;

        public ushort[] Words
        {
            get { return this._words; }
            set { this._words = value; }
        }
    }
}
