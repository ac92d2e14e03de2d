using System.Collections.Generic;
using SYREDOR.Devices;

namespace SYREDOR.Mr763
{
    /// <summary>
    /// Списки подписей уставок синхронизма МР763. No file of this part holds their texts: their
    /// entries are named by number, as many as the bits that index them give.
    /// </summary>
    public static class StringsConfig
    {
        /// <summary>Напряжения синхронизма (биты 0-2 и 3-5)</summary>
        public static List<string> Usinhr { get; } = NumberedTexts.List(8);

        public static List<string> YesNo { get; } = NumberedTexts.List(2);

        public static List<string> OffOn { get; } = NumberedTexts.List(2);
    }
}
