using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace SYREDOR.Forms.Old
{
    /// <summary>
    /// Shows a bit set in the property grid as its bits, bit 0 first: "10100000", and takes it back
    /// from such text; a text property (a relay's signal) is taken back as typed.
    /// </summary>
    public class RussianObjectConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string text && context?.PropertyDescriptor?.PropertyType == typeof(BitArray))
            {
                return new BitArray(text.Trim().Select(bit => bit == '1').ToArray());
            }
            return value is string ? value : base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is BitArray bits)
            {
                return string.Concat(bits.Cast<bool>().Select(bit => bit ? "1" : "0"));
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
