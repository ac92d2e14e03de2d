using System.Collections.Generic;
using SYREDOR.Devices.Structures;

namespace SYREDOR.Devices.MemoryEntityClasses
{
    public static class HelperFunctions
    {
        /// <summary>
        /// Слоты для массива values с адреса start, не длиннее slotLen слов каждый
        /// </summary>
        public static List<Device.slot> SetSlots(ushort[] values, ushort start, int slotLen)
        {
            return StructBase.SplitSlots(start, values.Length, slotLen);
        }
    }
}
