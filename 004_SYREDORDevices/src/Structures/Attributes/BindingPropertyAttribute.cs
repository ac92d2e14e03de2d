using System;

namespace SYREDOR.Devices.Structures.Attributes
{
    /// <summary>
    /// Порядковый номер свойства структуры при привязке к элементам формы (StructBase.Properties).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class BindingPropertyAttribute : Attribute
    {
        public BindingPropertyAttribute(int index)
        {
            this.Index = index;
        }

        public int Index { get; }
    }
}
