/*
 * Real-number rule with inclusive bounds. Both ',' and '.' are turned into the current culture's
 * decimal separator before parsing, so "1.5" and "1,5" read alike. Parse throws on bad text, while
 * IsValid(string) returns false for null, unparsable or out-of-range text.
 */
using System.Globalization;
using System.Threading;

namespace SYREDOR.Forms.ValidatingClasses.Rules.Double
{
    /// <summary>
    /// A real number within Min..Max (both inclusive); a comma or a point is the decimal separator.
    /// </summary>
    public class CustomDoubleRule : IValidatingRule<double>
    {
        public CustomDoubleRule(double min, double max)
        {
            this.Min = min;
            this.Max = max;
        }

        public double Min { get; }
        public double Max { get; }

        public double Parse(string value)
        {
            string separator = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            // Example: with ',' as the culture's separator, " 2.75 " is trimmed, becomes "2,75"
            // and parses to 2.75.
            return double.Parse(value.Trim().Replace(",", separator).Replace(".", separator), NumberStyles.Float, Thread.CurrentThread.CurrentCulture);
        }

        public bool IsValid(double value) => value >= this.Min && value <= this.Max;

        public bool IsValid(string value)
        {
            return double.TryParse(value?.Trim().Replace(",", Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator)
                .Replace(".", Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator), out double result) && this.IsValid(result);
        }

        public bool IsValidKey(char key)
        {
            // Digits, backspace and both separators pass; '-' passes only when Min is negative.
            // Every other key is blocked.
            return !(char.IsDigit(key) || key == '\b' || key == ',' || key == '.' || (key == '-' && this.Min < 0));
        }

        /// <summary>
        /// Bounds print in the current culture, e.g. "0..128".
        /// </summary>
        public string ErrorMessage => $"{this.Min}..{this.Max}";

        object IValidatingRule.Parse(string value) => this.Parse(value);
        object IValidatingRule.Min => this.Min;
        object IValidatingRule.Max => this.Max;
    }
}
