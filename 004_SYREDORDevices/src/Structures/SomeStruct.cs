/*
 * Skips the Layout walk: InitStruct stores the converted words in Values, and GetValues returns a
 * copy, so the image length is whatever was last loaded or assigned.
 */
using System.Linq;
using Unicon.Common.Connection;

namespace SYREDOR.Devices.Structures
{
    /// <summary>
    /// Структура произвольной длины: её образ - массив Values
    /// </summary>
    public class SomeStruct : StructBase
    {
        public ushort[] Values { get; set; } = new ushort[0];

        public override void InitStruct(byte[] array)
        {
            this.Values = Common.TOWORDS(array, false);
        }

        public override ushort[] GetValues()
        {
            // ToArray copies, so changing the returned array leaves Values unchanged.
            return this.Values.ToArray();
        }
    }
}
