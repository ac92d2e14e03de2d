/*
 * Checks that Validator maps a text to a code inside a bit field of a 16-bit word and back, both
 * for a list (the code is the text's index) and for a dictionary (the code is the key). It also
 * checks what it does with a text or a code it does not know.
 */
using System.Collections.Generic;
using SYREDOR.Forms.ValidatingClasses;
using Xunit;

namespace SYREDOR.Tests.Forms
{
    public class ValidatorTests
    {
        /// <summary>
        /// The index in this list is the code that is written. Four entries give codes 0..3, which
        /// fit the two-bit field used below.
        /// </summary>
        private static readonly List<string> Modes = new List<string> { "Выведено", "Введено", "Сигнализация", "Отключение" };

        [Fact]
        public void SetWritesTheBitFieldAndKeepsTheOtherBits()
        {
            // "Сигнализация" is index 2: bits 4..5 become 10b, every other bit of 0xFF0F stays.
            ushort word = Validator.Set("Сигнализация", Modes, 0xFF0F, 4, 5);

            // 0xFF0F has bits 4 and 5 clear. Index 2 is 10b, which shifted by 4 is 0x20, and
            // 0xFF0F | 0x20 = 0xFF2F.
            Assert.Equal(0xFF2F, word);
            Assert.Equal("Сигнализация", Validator.Get(word, Modes, 4, 5));
        }

        [Fact]
        public void UnknownTextKeepsTheWordAndUnknownCodeReadsAsMarker()
        {
            // A text that is not in the list leaves the word as it came in.
            Assert.Equal(0x1234, Validator.Set("Нет такого", Modes, 0x1234, 0, 1));
            Assert.Equal("XXXXX", Validator.Get(7, Modes));
        }

        [Fact]
        public void DictionaryMapsByKeyInsideTheBitField()
        {
            var signals = new Dictionary<ushort, string> { { 0, "Нет" }, { 5, "Д1" }, { 6, "Д2" } };

            // The key 6 is written, not the position 2, into bits 0..3, and the upper nibble
            // 0xF000 is kept: 0xF006.
            ushort word = Validator.Set("Д2", signals, 0xF000, 0, 1, 2, 3);

            Assert.Equal(0xF006, word);
            Assert.Equal("Д2", Validator.Get(word, signals, 0, 1, 2, 3));
        }
    }
}
