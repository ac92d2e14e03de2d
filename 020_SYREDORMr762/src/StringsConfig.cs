using System.Collections.Generic;
using SYREDOR.Devices;

namespace SYREDOR.Mr762
{
    /// <summary>
    /// Списки подписей уставок МР762. No file of this part holds their texts: the lists that the
    /// structures index (the synchronism inputs and modes, the logic-signal states) have their
    /// entries named by number, as many as the bits that index them give; the lists read through
    /// Validator start empty.
    /// </summary>
    public static class StringsConfig
    {
        /// <summary>Напряжения синхронизма (биты 0-2 и 3-5)</summary>
        public static List<string> Usinhr { get; } = NumberedTexts.List(8);

        public static List<string> YesNo { get; } = NumberedTexts.List(2);

        public static List<string> OffOn { get; } = NumberedTexts.List(2);

        /// <summary>Состояния дискрета ЛС (два бита)</summary>
        public static List<string> LsState { get; } = NumberedTexts.List(4);

        public static List<string> SwitchSignals { get; } = new List<string>();
        public static List<string> ExternalDafenseSrab { get; } = new List<string>();
        public static List<string> DefenseModes { get; } = new List<string>();
        public static List<string> UmaxDefenseMode { get; } = new List<string>();
        public static List<string> UminDefenseMode { get; } = new List<string>();
        public static List<string> OscModes { get; } = new List<string>();
    }
}
