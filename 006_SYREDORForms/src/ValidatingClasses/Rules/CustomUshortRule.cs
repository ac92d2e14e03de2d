/*
 * Whole-number rule over ushort with inclusive bounds: only digits and backspace can be typed.
 * IsValid(string) fails on null, non-numeric or out-of-range text such as 70000, and Parse throws
 * on such text.
 */
namespace SYREDOR.Forms.ValidatingClasses.Rules
{
    /// <summary>
    /// A whole number within Min..Max (both inclusive), read as ushort.
    /// </summary>
    public class CustomUshortRule : IValidatingRule<ushort>
    {
        public CustomUshortRule(ushort min, ushort max)
        {
            this.Min = min;
            this.Max = max;
        }

        public ushort Min { get; }
        public ushort Max { get; }

        public ushort Parse(string value) => ushort.Parse(value.Trim());

        public bool IsValid(ushort value) => value >= this.Min && value <= this.Max;

        /// <summary>
        /// The text is trimmed first, so " 12 " is valid when 12 lies within Min..Max.
        /// </summary>
        public bool IsValid(string value) => ushort.TryParse(value?.Trim(), out ushort result) && this.IsValid(result);

        public bool IsValidKey(char key) => !(char.IsDigit(key) || key == '\b');

        public string ErrorMessage => $"{this.Min}..{this.Max}";

        object IValidatingRule.Parse(string value) => this.Parse(value);
        object IValidatingRule.Min => this.Min;
        object IValidatingRule.Max => this.Max;
    }
}
