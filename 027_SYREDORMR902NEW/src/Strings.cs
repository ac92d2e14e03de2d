using System.Collections.Generic;
using System.Linq;
using SYREDOR.Devices;

namespace SYREDOR.MR902NEW
{
    /// <summary>
    /// Сведения об устройстве и списки подписей МР902 (в.3.xx). The first commit names the lists and
    /// not their texts, so they are empty (a code is then shown as Validator's unknown value); the
    /// default oscillogram signatures are Д1…Дn by the device's discrete count.
    /// </summary>
    public static class Strings
    {
        public static double CurrentVersion { get; set; }

        public static string DevicePlant { get; private set; }

        public static int DiscretsCount { get; private set; }

        public static List<string> SignaturesForOsc { get; set; }

        public static List<string> DefaultSignaturesForOsc =>
            Enumerable.Range(1, DiscretsCount).Select(i => "Д" + i).ToList();

        public static void InitDeviceInfo(DeviceInfo info)
        {
            DevicePlant = info.Plant;
            DiscretsCount = info.DiskretsCount;
        }

        public static List<string> ConfigIgssh { get; } = new List<string>();
        public static List<string> ModeAntiBounce { get; } = new List<string>();
        public static List<string> CountAntiBounce { get; } = new List<string>();
        public static List<string> ImpDlit { get; } = new List<string>();
        public static List<string> ListCommands { get; } = new List<string>();
        public static List<string> InputSignals { get; } = new List<string>();
        public static List<string> Join { get; } = new List<string>();
        public static List<string> Reserve { get; } = new List<string>();
        public static List<string> TimeZone { get; } = new List<string>();
        public static List<string> Test { get; } = new List<string>();
        public static List<string> KthKoefs { get; } = new List<string>();
        public static List<string> ExtDefSignals { get; } = new List<string>();
    }
}
