using System.Collections.Generic;
using System.Linq;
using SYREDOR.Devices;
using SYREDOR.MR901NEW.Configuration.Structures.Ls;

namespace SYREDOR.MR901NEW
{
    /// <summary>Сведения об устройстве и подписи дискретов осциллограммы, общие для окон МР901</summary>
    public static class Strings
    {
        public static string DevicePlant { get; private set; }

        public static List<string> SignaturesForOsc { get; set; }

        /// <summary>Подписи по умолчанию: Д1..Дn по числу дискретов устройства</summary>
        public static List<string> DefaultSignaturesForOsc =>
            Enumerable.Range(1, InputLogicStruct.DiscrestCount).Select(i => "Д" + i).ToList();

        public static void InitDeviceInfo(DeviceInfo info)
        {
            DevicePlant = info.Plant;
            InputLogicStruct.DiscrestCount = info.DiskretsCount;
        }
    }

    /// <summary>Подписи сигналов устройства</summary>
    public class DictionarySignatures
    {
        public List<string> SignaturesForOsc { get; set; }
    }
}
