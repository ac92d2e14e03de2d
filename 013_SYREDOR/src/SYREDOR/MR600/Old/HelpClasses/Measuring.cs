/*
 * Converts raw 16-bit device words to engineering values and back. Current and voltage readings
 * are scaled by caller-supplied coefficients, times use a two-range code, and constraints use a
 * scale chosen by a coefficient. SetTime and SetConstraint invert GetTime and GetConstraint, so
 * each pair must keep the same encoding.
 */
using System;
using Unicon.Common.Connection;

namespace SYREDOR.MR600.Old.HelpClasses
{
    public class Measuring
    {
        public static double GetI(ushort value, ushort KoeffNPTT, bool phaseTok)
        {
            // The full-scale multiplier is 40 for phase current and 5 otherwise. For example,
            // value 32768 with phase current and coefficient 1 gives 20.
            int b = 40;
            if (!phaseTok)
                b = 5;
            return b * value / 65536.0 * KoeffNPTT;
        }
        public static double GetU(ushort value, double Koeff)
        {
            // The raw value is read as 8.8 fixed point, so 0x0180 with Koeff 1 yields 1.5.
            return value / 256.0 * Koeff;
        }
        public static double GetConstraintOnly(ushort value, ConstraintKoefficient koeff)
        {
            return Math.Round((double)((double)value * (int)koeff / 65535) / 100, 2);
        }
        public static double GetF(ushort value)
        {
            return value / 256.0;
        }

        public static UInt64 GetTime(ushort value)
        {
            // Codes below 0x8000 count tens, and higher codes count hundreds after the flag bit is
            // removed, so 0x8005 gives 500.
            if (value < 0x8000)
                return (UInt64)((value * 10));
            else
                return (UInt64)((value - 0x8000) * 100);
        }

        public static ushort SetTime(UInt64 value)
        {
            // Any value below 0x50000 divided by 10 stays below 0x8000, which keeps the two ranges
            // apart. Larger values lose precision to hundreds.
            if (value < 0x50000)
                return (ushort)(value / 10);
            return (ushort)(value / 100 + 0x8000);
        }
        public static double GetConstraint(ushort value, ConstraintKoefficient koeff)
        {
            double resultValue = 0;
            if (ConstraintKoefficient.K_Undefine == koeff)
            {
                resultValue = GetConstraint(value, ConstraintKoefficient.K_25600);
                // A set top bit marks a value that SetConstraint stored as one thousandth plus
                // 0x8000. Subtracting 128 removes that bit's share before rounding and scaling
                // back up.
                if (Common.HIBYTE(value) >= 0x80)
                {
                    resultValue -= 128.0;
                    resultValue = resultValue > 1 ? Math.Floor(resultValue * 10 + 0.5) / 10 : Math.Floor(resultValue * 100 + 0.5) / 100;
                    resultValue *= 1000.0;
                }
            }
            else
            {
                double a = ((double)((double)value * (int)koeff / 65536.0));
                resultValue = ((double)Math.Round(a, 3)) / 100;
            }
            return resultValue;
        }

        public static ushort SetConstraint(double value, ConstraintKoefficient koeff)
        {
            ushort result = 0;
            if (ConstraintKoefficient.K_Undefine == koeff)
            {
                if (value >= 128)
                {
                    result = Measuring.SetConstraint(value / 1000, ConstraintKoefficient.K_25600);
                    result += 0x8000;
                }
                else
                {
                    result = Measuring.SetConstraint(value, ConstraintKoefficient.K_25600);
                }
            }
            else
            {
                // The fractional part is truncated when the result is cast to ushort.
                result = (ushort)(value * 65536 * 100 / (int) koeff);
            }
            return result;
        }
    }
}
