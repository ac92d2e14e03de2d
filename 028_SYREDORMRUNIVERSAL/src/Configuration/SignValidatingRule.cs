/*
 * Checks that a number, or text holding one, lies within an inclusive Min..Max range. For text,
 * the decimal separator is normalised first, then the text is parsed and given the numeric check.
 * A failed parse gives false rather than an exception.
 */
using System;
using System.Linq;
using System.Threading;
using SYREDOR.Forms.ValidatingClasses;

namespace SYREDOR.MRUNIVERSAL.Configuration
{
    public class SignValidatingRule : IValidatingRule<double>
    {
        #region [Ctor's]

        public SignValidatingRule(double min, double max)
        {
            this.Max = max;
            this.Min = min;
        }

        #endregion [Ctor's]


        #region [IValidatingRule<T>]

        public bool IsValid(string value)
        {
            try
            {
                // Any exception from Parse becomes false, including the NullReferenceException
                // that PrepareString raises on a null value.
                return this.IsValid(this.Parse(value));
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool IsValid(double value)
        {
            // Both bounds are inclusive: with Min 0 and Max 10, both 0 and 10 pass and 10.01
            // fails. NaN compares below every number, so it fails as well.
            return value.CompareTo(this.Min) >= 0 && value.CompareTo(this.Max) <= 0;
        }

        protected virtual string PrepareString(string value)
        {
            var separator = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            // Both ',' and '.' become the current culture's separator, so "1.5" and "1,5" parse
            // alike. "1,000.5" ends up with two separators, so double.Parse throws.
            return value.Replace(",", separator).Replace(".", separator);
        }

        public double Parse(string value)
        {
            return double.Parse(this.PrepareString(value));
        }

        public double Min { get; set; }

        public double Max { get; set; }
        public bool IsValidKey(char key)
        {
            // Returns true for every key except digits, the codes 45 and 8, and characters of the
            // current UI culture's decimal separator.
            return !(key == 45 || char.IsDigit(key) || key == 8 || Thread.CurrentThread.CurrentUICulture.NumberFormat.NumberDecimalSeparator.Contains(key));
        }

        object IValidatingRule.Parse(string value)
        {
            return this.Parse(value);
        }

        object IValidatingRule.Min
        {
            get { return this.Min; }
        }

        object IValidatingRule.Max
        {
            get { return this.Max; }
        }

        public string ErrorMessage
        {
            // Formats the range as "Min..Max", for example "0..10" for Min 0 and Max 10.
            get { return string.Format("{0}..{1}", this.Min, this.Max); }
        }

        #endregion [IValidatingRule<T>]
    }
}
