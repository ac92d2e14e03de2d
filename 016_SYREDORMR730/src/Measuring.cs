using System;

namespace SYREDOR.MR730
{
    public class Measuring
    {
        /// <summary>
        /// This is static, so one setting changes how GetConstraint rounds for every caller.
        /// </summary>
        private static bool _setConsGA;
        public static bool SetConsGA { get => _setConsGA; set => _setConsGA = value; }
        /// <summary>
        /// токи
        /// </summary>
        /// <param name="value"></param>
        /// <param name="phaseTok"></param>
        /// <returns></returns>
        public static double GetI(ushort value, ushort KoeffNPTT, bool phaseTok)
        {
            // The raw value is a fraction of 65536, so a phase reading of 32768 gives 20 times
            // KoeffNPTT.
            int tokOsn = phaseTok ? 40 : 5;
            return (tokOsn * value / 65536.0) * KoeffNPTT;
        }

        /// <summary>
        /// мощность
        /// </summary>
        /// <param name="value"></param>
        /// <param name="phaseTok"></param>
        /// <returns></returns>
        public static double GetP(ushort value, ushort KoeffTTTN, bool phaseTok)
        {
            int tokOsn = phaseTok ? 40 : 5;
            return tokOsn * value / 65536.0;
        }

        /// <summary>
        /// напряжение
        /// </summary>
        /// <param name="value"></param>
        /// <param name="Koeff"></param>
        /// <returns></returns>
        public static double GetU(ushort value, double Koeff)
        {
            // The raw value has 8 fractional bits, so 12800 is 50.0 before scaling.
            return value/256.0 * Koeff;
        }

        /// <summary>
        /// частота
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static double GetF(ushort value)
        {
            return value / 256.0;
        }

        /// <summary>
        /// Время
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static ulong GetTime(ushort value)
        {
            // Raw values below 32768 count in steps of 10, and from 32768 up they count in steps
            // of 100 from zero, so 100 gives 1000 and 32868 gives 10000.
            if (value < 32768)
            {
                return value * 10ul;
            }
            return (value - 32768ul) * 100;
        }
        
        /// <summary>
        /// Уставки
        /// </summary>
        /// <param name="value"></param>
        /// <param name="koeff"></param>
        /// <returns></returns>
        public static double GetConstraint(ushort value, ConstraintKoefficient koeff)
        {
            double result = 0;
            if (_setConsGA)
            {
                // Full scale 65535 maps to koeff/100 exactly, so a raw 65535 gives koeff/100.
                var doub = ((double) value*(int) koeff/65535);
                // Keeps up to 7 decimals of the scaled value before dividing by 100.
                return Math.Round(doub, 7)/100;
              
            }
            else
            {
                var doub = ((double) value*(int) koeff/65535);
                // Rounds to a whole number first, so the result has at most two decimals.
                result = Math.Round(doub, 0, MidpointRounding.ToEven)/100;
                return result;
            }
        }
        /// <summary>
        /// Уставки
        /// </summary>
        /// <param name="value"></param>
        /// <param name="koeff"></param>
        /// <returns></returns>
        public static double GetConstraintOnly(ushort value, ConstraintKoefficient koeff)
        {
            double result = 0;
            result = (((double)value * (int)koeff / 65536) / 100);
            return Math.Round(result, 2);
        }
        /// <summary>
        /// Устанвка значения уставки
        /// </summary>
        /// <param name="value"></param>
        /// <param name="koeff"></param>
        /// <returns></returns>
        public static ushort SetConstraint(double value, ConstraintKoefficient koeff)
        {
            // The cast truncates rather than rounds, so a setpoint read back with GetConstraint
            // can come out one step lower.
            return (ushort)(value*65535 * 100 / (int)koeff);
        }

        /// <summary>
        /// Установка значения времени
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static ushort SetTime(ulong value)
        {
            // This is the inverse of GetTime: values under 327680 use steps of 10 and drop the
            // remainder, so 15 becomes 1; 400000 becomes 36768.
            if (value < 32768 * 10)
            {
                return (ushort) (value/10);
            }
            return (ushort) (value/100 + 32768);
        }
    }
}
