using System;
using System.ComponentModel;
using System.Globalization;

namespace SYREDOR.Devices
{
    /// <summary>
    /// Раскрывающийся объект в таблице свойств: вместо имени типа показывает пустую строку.
    /// </summary>
    public class RussianExpandableObjectConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            return destinationType == typeof(string) ? string.Empty : base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
