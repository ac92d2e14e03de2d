/*
 * Pins the scaling rules of ValuesConverterCommon with fixed numbers in both directions: wait
 * times whose bit 15 picks the step, transformer ratios in 1/256, setpoints and measured values.
 */
using SYREDOR.Forms.MeasuringClasses;
using Xunit;

namespace SYREDOR.Tests.Forms
{
    public class ValuesConverterCommonTests
    {
        [Fact]
        public void WaitTimeUsesTenMsStepsBelowTheFlagAndHundredMsStepsAbove()
        {
            Assert.Equal(1000, ValuesConverterCommon.GetWaitTime(100));
            // With bit 15 set, the low bits count 100 ms steps: 5 × 100 = 500.
            Assert.Equal(500, ValuesConverterCommon.GetWaitTime(0x8005));
            Assert.Equal(100, ValuesConverterCommon.SetWaitTime(1000));
            // 400000 ms needs 4000 steps of 100 ms, so the flag 0x8000 is added. 1000 ms fits as
            // 100 steps of 10 ms.
            Assert.Equal(0x8000 + 4000, ValuesConverterCommon.SetWaitTime(400000));
        }

        [Fact]
        public void TransformerRatioIgnoresTheMultiplierBit()
        {
            // Bit 15 is dropped, and 0x0200 = 512 / 256 = 2.0. Back the other way, 2.5 × 256 = 640
            // = 0x0280.
            Assert.Equal(2.0, ValuesConverterCommon.GetKth(0x8200));
            Assert.Equal(0x0280, ValuesConverterCommon.SetKthRound(2.5));
        }

        [Fact]
        public void SetpointsAndMeasuredValuesAreScaled()
        {
            // 0x3200 = 12800 / 256 = 50. 20 of a 40 range is half of 65536, 0x8000, and 0x8000
            // read back with 40 gives 20.
            Assert.Equal(50.0, ValuesConverterCommon.GetUstavka256(0x3200));
            Assert.Equal(0x8000, ValuesConverterCommon.SetUstavka40(20));
            Assert.Equal($"{20.0:F2} А", ValuesConverterCommon.Analog.GetI(0x8000, 40));
            // 0xFF00 read as a signed word is -256, and -256 / 256 = -1 Hz. The expected text is
            // formatted with the current culture so that the decimal separator matches.
            Assert.Equal($"{-1.0:F2} Гц", ValuesConverterCommon.Analog.GetF(0xFF00));
        }
    }
}
