using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace SYREDOR.Forms.Old
{
    /// <summary>
    /// Shows a bit set in the property grid as its bits, bit 0 first: "10100000".
    /// </summary>
    public class RussianObjectConverter : TypeConverter
    {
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
