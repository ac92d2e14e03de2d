using System.Collections.Generic;
using SYREDOR.Devices;

namespace SYREDOR.MR7.Configuration
{
    /// <summary>
    /// Списки подписей МР801 и версия подключенного устройства. The first commit holds none of the
    /// signal texts, so the default lists start empty; the device fills its dictionary from them.
    /// </summary>
    public static class StringsConfig
    {
        /// <summary>Версия устройства; задаётся InitDeviceInfo</summary>
        public static double DeviceVersion { get; set; }

        /// <summary>Типы канала напряжений: фазные (Ua, Ub, Uc) или линейные (Uab, Ubc, Uca), as CountingList names them</summary>
        public static List<string> KanalUtype { get; } = new List<string> { "Ua, Ub, Uc", "Uab, Ubc, Uca" };

        public static Dictionary<ushort, string> DefaultRelaySignals { get; } = new Dictionary<ushort, string>();
        public static Dictionary<ushort, string> DefaultSwitchSignals { get; } = new Dictionary<ushort, string>();
        public static Dictionary<ushort, string> DefaultVlsSignals { get; } = new Dictionary<ushort, string>();
        public static Dictionary<ushort, string> DefaultExternalDafenseSrab { get; } = new Dictionary<ushort, string>();
        public static List<string> DefaultLsSignals { get; } = new List<string>();
        public static Dictionary<ushort, string> DefaultHflSignalsDZ { get; } = new Dictionary<ushort, string>();
        public static Dictionary<ushort, string> DefaultHflSignalsTZNP { get; } = new Dictionary<ushort, string>();
        public static List<string> DefaultSignaturesForOsc { get; } = new List<string>();

        public static Dictionary<ushort, string> RelaySignals { get; set; }
        public static Dictionary<ushort, string> SwitchSignals { get; set; }
        public static Dictionary<ushort, string> VlsSignals { get; set; }
        public static Dictionary<ushort, string> ExternalDafenseSrab { get; set; }
        public static List<string> LsSignals { get; set; }
        public static Dictionary<ushort, string> HflSignalsDZ { get; set; }
        public static Dictionary<ushort, string> HflSignalsTZNP { get; set; }
        public static List<string> SignaturesForOsc { get; set; }

        public static void InitDeviceInfo(DeviceInfo info)
        {
            DeviceVersion = info.VersionDouble;
        }
    }

    /// <summary>Загрузчик параметров измерений групп уставок (версии до 3.05)</summary>
    public class CurrentOptionsLoader
    {
        private readonly Mr7 _device;

        public CurrentOptionsLoader(Mr7 device)
        {
            this._device = device;
        }
    }

    /// <summary>Загрузчик параметров измерений групп уставок (3.05)</summary>
    public class CurrentOptionsLoaderV305
    {
        private readonly Mr7 _device;

        public CurrentOptionsLoaderV305(Mr7 device)
        {
            this._device = device;
        }
    }
}
