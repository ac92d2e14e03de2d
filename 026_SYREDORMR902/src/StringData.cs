using System.Collections.Generic;
using SYREDOR.Devices;

namespace SYREDOR.MR902
{
    /// <summary>
    /// Списки подписей МР902. The first commit names these lists and not their texts: the current
    /// names are the ones CountingListBig uses; SignalSrab, which the oscillogram's channel codes index,
    /// has an entry named by its number for every 16-bit code; the others are empty until filled.
    /// </summary>
    public static class StringData
    {
        public static double Version { get; set; }

        public static List<string> InputSignalsBig = new List<string>();

        public static Dictionary<int, string> VlsSignalsBig = new Dictionary<int, string>();

        public static Dictionary<ushort, string> RelaySignalsBig = new Dictionary<ushort, string>();

        public static List<string> SignalSrab = NumberedTexts.List(ushort.MaxValue + 1);

        public static List<string> AddingCurrentsNames = new List<string>
        {
            "Ia Пр.1","Ib Пр.1","Ic Пр.1","Ia Пр.2","Ib Пр.2","Ic Пр.2","Ia Пр.3","Ib Пр.3",
            "Ic Пр.3","Ia Пр.4","Ib Пр.4","Ic Пр.4","Ia Пр.5","Ib Пр.5","Ic Пр.5","In"
        };
    }
}
