/*
 * Holds one word at offset 0, so its image is exactly one word, and Word reads and writes that
 * field directly.
 */
using SYREDOR.Devices.Structures.Attributes;

namespace SYREDOR.Devices.Structures
{
    /// <summary>
    /// Слово обновления (номер записи) журнала
    /// </summary>
    public class JournalRefreshStruct : StructBase
    {
        [Layout(0)] private ushort _word;

        public ushort Word
        {
            get { return this._word; }
            set { this._word = value; }
        }
    }
}
