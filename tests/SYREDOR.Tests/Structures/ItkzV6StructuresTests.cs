/*
 * Converts ITKZ V6 structures between device words and typed properties. Words.Decode fills a
 * structure as a read would, and GetValues returns its words.
 */
using System.Linq;
using SYREDOR.ITKZ_V6.Structures;
using Xunit;

namespace SYREDOR.Tests.Structures
{
    public class ItkzV6StructuresTests
    {
        [Fact]
        public void CalibrateCoefficientsDecodeSignAndMagnitude()
        {
            // 0x1800 and 0x9800 differ only in the top bit, 0x8000, which carries the sign. The
            // remaining bits give the magnitude 1.5 in both words.
            CalibrateCoefficients coefficients = Words.Decode<CalibrateCoefficients>(0x1800, 0x9800);

            Assert.Equal(1.5, coefficients.Ka1);
            Assert.Equal(-1.5, coefficients.Ka2);
        }

        [Fact]
        public void CalibrateCoefficientsEncodeSignAndMagnitude()
        {
            CalibrateCoefficients coefficients = new CalibrateCoefficients { Ka1 = -1.5 };

            Assert.Equal(0x9800, coefficients.GetValues()[0]);
        }

        [Fact]
        public void ConfigurationLimitsInHundredthsAndSignedEnergy()
        {
            ushort[] words = new ConfigurationStruct().GetValues();
            // Word 0 holds IaLimit in hundredths, so 1234 reads as 12.34. The last word holds
            // EnergyLimit as a signed value, so 0xFFFF reads as -1.
            words[0] = 1234;
            words[words.Length - 1] = 0xFFFF;

            ConfigurationStruct configuration = Words.Decode<ConfigurationStruct>(words);

            Assert.Equal(12.34, configuration.IaLimit);
            Assert.Equal(-1, configuration.EnergyLimit);
        }

        [Fact]
        public void ConfigurationStoresNegativeEnergyAsTwosComplement()
        {
            ConfigurationStruct configuration = new ConfigurationStruct { EnergyLimit = -100 };

            // In 16-bit two's complement, -100 is 0x10000 - 100 = 0xFF9C.
            Assert.Equal(0xFF9C, configuration.GetValues().Last());
        }

        [Theory]
        [InlineData(0, false)]
        [InlineData(100, true)]
        [InlineData(99, null)]
        [InlineData(10001, null)]
        public void ReleOutputTimeImpulsMode(ushort time, bool? expected)
        {
            // The cases give false for 0 and true for 100. The values 99 and 10001 give null.
            Assert.Equal(expected, Words.Decode<ReleOutputTime>(time).IsImpulsMode);
        }
    }
}
