/*
 * A structure whose single Layout field is its whole image, one word long; the word constructor
 * sets that field, so GetValues returns the given value until InitStruct reloads it.
 */
using SYREDOR.Devices.Structures.Attributes;

namespace SYREDOR.Devices.Structures
{
    /// <summary>
    /// Структура из одного слова
    /// </summary>
    public class OneWordStruct : StructBase
    {
        [Layout(0)] private ushort _word;

        public OneWordStruct()
        {
        }

        public OneWordStruct(ushort word)
        {
            this._word = word;
        }

        public ushort Word
        {
            get { return this._word; }
            set { this._word = value; }
        }
    }
}
