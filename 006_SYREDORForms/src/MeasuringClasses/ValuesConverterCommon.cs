using System;

namespace SYREDOR.Forms.MeasuringClasses
{
    /// <summary>
    /// Converts register words to the values shown to the user and back.
    /// Formats used: 8.8 fixed point (value / 256), fractions of a full scale (value * scale / 65536),
    /// and the time code (below 0x8000 in 10 ms steps, from 0x8000 up in 100 ms steps).
    /// </summary>
    public static class ValuesConverterCommon
    {
        private const double FIXED = 256.0;
        private const double FULL = 65536.0;
        private const ushort TIME_FLAG = 0x8000;

        private static ushort ToWord(double value)
        {
            return (ushort)Math.Max(0, Math.Min(ushort.MaxValue, Math.Round(value, MidpointRounding.AwayFromZero)));
        }

        #region [Setpoints]

        /// <summary>
        /// Voltage setpoint, 8.8 fixed point: 0x3200 is 50.
        /// </summary>
        public static double GetU(ushort value) => Math.Round(value / FIXED, 2);

        public static ushort SetU(double value) => ToWord(value * FIXED);

        /// <summary>
        /// Setpoint in 1/256 steps: 0x0180 is 1.5.
        /// </summary>
        public static double GetUstavka256(ushort value) => Math.Round(value / FIXED, 2);

        public static ushort SetUstavka256(double value) => ToWord(value * FIXED);

        /// <summary>
        /// Setpoint as a fraction of 40 (rated currents): 0x8000 is 20.
        /// </summary>
        public static double GetUstavka40(ushort value) => Math.Round(value * 40 / FULL, 2);

        public static ushort SetUstavka40(double value) => ToWord(value * FULL / 40);

        /// <summary>
        /// Rated current, 8.8 fixed point.
        /// </summary>
        public static double GetIn(ushort value) => Math.Round(value / FIXED, 2);

        public static ushort SetIn(double value) => ToWord(value * FIXED);

        /// <summary>
        /// Time code to milliseconds: 100 gives 1000, 0x8005 gives 500.
        /// </summary>
        public static int GetWaitTime(ushort value)
        {
            return value < TIME_FLAG ? value * 10 : (value - TIME_FLAG) * 100;
        }

        /// <summary>
        /// Milliseconds to the time code: below 327680 ms in 10 ms steps, above in 100 ms steps.
        /// </summary>
        public static ushort SetWaitTime(int value)
        {
            return value < TIME_FLAG * 10 ? (ushort)(value / 10) : (ushort)(Math.Min(value / 100, 0x7FFF) + TIME_FLAG);
        }

        /// <summary>
        /// Transformer ratio: the lower 15 bits in 1/256 steps; bit 15 (the ×1000 flag) is left
        /// to the caller.
        /// </summary>
        public static double GetKth(ushort value) => Math.Round((value & 0x7FFF) / FIXED, 2);

        /// <summary>
        /// Ratio to the lower 15 bits, rounded to the nearest step; bit 15 stays clear.
        /// </summary>
        public static ushort SetKthRound(double value) => (ushort)(ToWord(value * FIXED) & 0x7FFF);

        #endregion [Setpoints]

        /// <summary>
        /// Measured values as display text with units.
        /// </summary>
        public static class Analog
        {
            private static string Format(double value, string unit) => $"{Math.Round(value, 2):F2} {unit}";

            /// <summary>
            /// Signed word: 0xFF00 is -256.
            /// </summary>
            private static double Signed(double value) => value > short.MaxValue && value <= ushort.MaxValue ? value - FULL : value;

            /// <summary>
            /// Current as a fraction of factor: 0x8000 with factor 40 is "20,00 А".
            /// </summary>
            public static string GetI(double value, double factor) => Format(value * factor / FULL, "А");

            public static string GetU(double value, double koef) => Format(value * koef / FIXED, "В");

            public static string GetUBig(double value, double koef) => Format(value * koef / FIXED, "В");

            public static string GetUdouble(double value) => Format(Signed(value) / FIXED, "В");

            public static string GetP(double value, double factor) => Format(Signed(value) * factor / FULL, "Вт");

            public static string GetQ(double value, double factor) => Format(Signed(value) * factor / FULL, "вар");

            public static string GetF(double value) => Format(Signed(value) / FIXED, "Гц");

            public static string GetCosF(double value) => $"{Math.Round(Signed(value) / FIXED, 2):F2}";

            /// <summary>
            /// Thermal state in percent, 8.8 fixed point.
            /// </summary>
            public static string GetQt(double value) => Format(value / FIXED, "%");

            public static string GetI801(double value, double factor) => GetI(value, factor);

            public static string GetU801(double value, double koef) => GetU(value, koef);

            public static string GetF801(double value) => GetF(value);

            public static string GetCosF801(double value) => GetCosF(value);

            /// <summary>
            /// Differential current in base currents (8.8) of a side of power s (MVA) and voltage
            /// u (kV): the base current is s * 1000 / (√3 * u) amperes.
            /// </summary>
            public static string GetI801Diff(double value, double s, double u)
            {
                double iBase = u == 0 ? 0 : s * 1000 / (Math.Sqrt(3) * u);
                return Format(value / FIXED * iBase, "А");
            }

            /// <summary>
            /// Differential current of the line protection in units (8.8) of the largest CT ratio.
            /// </summary>
            public static string GetI801diffDzl(double value, ushort ittMax) => Format(value / FIXED * ittMax, "А");

            /// <summary>
            /// Loop impedance from its active and reactive words (8.8), scaled by the voltage and
            /// current factors: "R + jX Ом".
            /// </summary>
            public static string GetZ801(double r, double x, double koefU, double koefI)
            {
                double scale = koefI == 0 ? 0 : koefU / koefI;
                double rOm = Signed(r) / FIXED * scale;
                double xOm = Signed(x) / FIXED * scale;
                return $"{Math.Round(rOm, 2):F2} {(xOm < 0 ? "-" : "+")} j{Math.Round(Math.Abs(xOm), 2):F2} Ом";
            }

            /// <summary>
            /// A value in base units (8.8) as percent: 0x0100 is "100,00 %".
            /// </summary>
            public static string ShowPercent(double value) => Format(value * 100 / FIXED, "%");
        }
    }
}
