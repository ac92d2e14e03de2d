/*
 * Checks that the old MR762 MEASURETRANS structure spans 16 words, two channels of eight, and
 * gives back the words it was filled from.
 */
using System.Linq;
using SYREDOR.Mr762.Version1.OldClasses;
using Unicon.Common.Connection;
using Xunit;

namespace SYREDOR.Tests.Structures
{
    public class Mr762OldClassesTests
    {
        [Fact]
        public void OldMeasureTransIsTwoChannelsOfEightWordsReadLowByteFirst()
        {
            ushort[] words = Enumerable.Range(1, 16).Select(i => (ushort)(0x1200 + i)).ToArray();
            MEASURETRANS measure = new MEASURETRANS();
            measure.InitStruct(Common.TOBYTES(words, false));

            Assert.Equal(16, measure.GetStructInfo(64).FullSize);
            // The words run from 0x1201 to 0x1210, so U1 starts at the ninth word and its ittl is
            // 0x1209.
            Assert.Equal(0x1209, measure.U1.ittl);
            Assert.Equal(words, measure.GetValues());
        }
    }
}
