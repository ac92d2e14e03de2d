using System;

namespace SYREDOR.Devices.Structures.Attributes
{
    /// <summary>
    /// Место поля в образе памяти структуры: поля идут в порядке индексов.
    /// Count - число элементов массива, Ignore - резерв: место в образе занимает, но не показывается и не редактируется.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class LayoutAttribute : Attribute
    {
        public LayoutAttribute(int index)
        {
            this.Index = index;
        }

        public int Index { get; }

        public int Count { get; set; }

        public bool Ignore { get; set; }
    }
}
