/*
 * Checks two MR762 measuring structures. One is the bit layout of the 3.04 discrete database. The
 * other is how analog samples are averaged and scaled by the measuring transformer settings.
 */
using System.Collections.Generic;
using System.Linq;
using SYREDOR.Forms.MeasuringClasses;
using SYREDOR.Mr762.Version2.Configuration.Structures.MeasuringTransformer;
using SYREDOR.Mr762.Version2.Measuring.Structures;
using SYREDOR.Mr762.Version300.Measuring.Structures;
using Xunit;

namespace SYREDOR.Tests.Structures
{
    public class Mr762MeasuringTests
    {
        /// <summary>Base block of the 3.04 discrete database: 24 words with the given bits set.</summary>
        private static ushort[] Base304(params int[] bits)
        {
            // 24 base words are followed by 16 and 16 more words, 56 in all. Bit n goes to word n
            // / 16, bit n % 16, so bit 255 lands in word 15, bit 15.
            ushort[] words = new ushort[24 + 16 + 16];
            foreach (int bit in bits)
            {
                words[bit / 16] |= (ushort)(1 << bit % 16);
            }
            return words;
        }

        [Fact]
        public void Discret304Faults3ReadsBits254And255NotMotorBits()
        {
            // Faults3 starts at bit 254, so its first two entries are false and true. Bit 222
            // shows up as Motor[0] instead.
            DiscretDataBaseStruct304 discrets = Words.Decode<DiscretDataBaseStruct304>(Base304(222, 255));

            Assert.Equal(new[] { false, true }, discrets.Faults3.Take(2));
            Assert.True(discrets.Motor[0]);
        }

        [Fact]
        public void AnalogAveragesSamplesAndScalesByTransformer()
        {
            MeasureTransStruct measure = new MeasureTransStruct();
            measure.I1.Ittl = 200;
            measure.I1.Ittx = 5;
            // Each sample is read with Ia in its first word and In in its seventh. The integer
            // means are 32 / 3 = 10 for Ia and 92 / 3 = 30 for In, and these are the raw values
            // the expected results use.
            var samples = new List<AnalogDataBaseStruct>
            {
                Words.Decode<AnalogDataBaseStruct>(10, 0, 0, 0, 0, 0, 30),
                Words.Decode<AnalogDataBaseStruct>(11, 0, 0, 0, 0, 0, 31),
                Words.Decode<AnalogDataBaseStruct>(11, 0, 0, 0, 0, 0, 31)
            };

            // Ia is scaled by Ittl 200 times 40, and In by Ittx 5 times 40.
            Assert.Equal(ValuesConverterCommon.Analog.GetI(10, 200 * 40), samples[0].GetIa(samples, measure));
            Assert.Equal(ValuesConverterCommon.Analog.GetI(30, 5 * 40), samples[0].GetIn(samples, measure));
        }
    }
}
