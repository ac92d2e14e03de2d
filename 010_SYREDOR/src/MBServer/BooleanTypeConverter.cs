/*
 * Converts a bool to the words "Есть" or "Нет" for display and back. Every other value or target
 * type goes to BooleanConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace SYREDOR.MBServer
{
    /// <summary>
    /// Shows a bool in the property grid as "Есть" / "Нет" and reads those words back.
    /// </summary>
    public class BooleanTypeConverter : BooleanConverter
    {
        private const string YES = "Есть";
        private const string NO = "Нет";

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is bool)
            {
                // true gives YES and false gives NO, whatever the culture.
                return (bool)value ? YES : NO;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Only these exact, case-sensitive words are taken here. Any other string, such as
            // "True", falls through to BooleanConverter.
            if (value is string text && (text == YES || text == NO))
            {
                return text == YES;
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}
