using System.Collections.Generic;
using System.Linq;
using SchemeEditorSystem.descriptors;
using SYREDOR.Devices;

namespace SchemeEditorSystem.ResourceLibs
{
    /// <summary>
    /// Списки сигналов для окон свойств блоков входов, выходов и журналов, и общие списки подписей
    /// журналов по устройствам.
    /// The signal names of the device lists are not in the first commit (no device folder holds a
    /// table for them that this assembly can read), so each device list is given here empty, in the
    /// shape its callers use: a list is indexed by combo position, a dictionary by the signal key.
    /// </summary>
    public static class PropFormsStrings
    {
        /// <summary>
        /// Число записей журнала и длина подписи, как их задают InOutProps.InitJournalOutput и
        /// SavePropJaJs.
        /// </summary>
        private const int JournalCount = 100;
        private const int CaptionLength = 20;

        public static Dictionary<int, string> MRUniversalSignals;
        public static List<string> MRSSLList;
        public static DeviceInfo Info;
        public static double DeviceVersion;
        public static Dictionary<Device, List<string>> JournalDictionary = new Dictionary<Device, List<string>>();
        public static Dictionary<Device, List<string>> AlarmDictionary = new Dictionary<Device, List<string>>();

        /// <summary>
        /// Пустые подписи записей журнала (по 20 пробелов).
        /// </summary>
        public static List<string> GetNewJournalList()
        {
            return Enumerable.Repeat(new string(' ', CaptionLength), JournalCount).ToList();
        }

        public static List<string> GetNewAlarmList()
        {
            return Enumerable.Repeat(new string(' ', CaptionLength), JournalCount).ToList();
        }

        private static List<string> JournalOf(Device device, BlockDesc desc)
        {
            Dictionary<Device, List<string>> dictionary = desc.TypeElem == "journal" ? JournalDictionary : AlarmDictionary;
            return dictionary.ContainsKey(device) ? dictionary[device] : null;
        }

        /// <summary>
        /// Удаленный блок журнала освобождает свою запись: подпись снова пустая.
        /// </summary>
        public static void RemoveSign(Device device, BlockDesc desc)
        {
            List<string> list = JournalOf(device, desc);
            int index;
            if (list == null || !desc.userData.ContainsKey("sign") || !int.TryParse(desc.userData["inOutType"], out index) || index < 0 || index >= list.Count) return;
            list[index] = new string(' ', CaptionLength);
        }

        /// <summary>
        /// Подпись блока журнала заносится в список устройства на место его записи.
        /// </summary>
        public static void UpdateLists(Device device, BlockDesc desc)
        {
            List<string> list = JournalOf(device, desc);
            int index;
            if (list == null || !desc.userData.ContainsKey("sign") || !int.TryParse(desc.userData["inOutType"], out index) || index < 0 || index >= list.Count) return;
            list[index] = desc.userData["sign"];
        }

        /// <summary>
        /// Совпадение подписей сигналов без учета регистра, пробелов и знаков препинания.
        /// </summary>
        public static bool CompareString(string first, string second)
        {
            string Normalize(string s) => new string((s ?? string.Empty).Where(char.IsLetterOrDigit).ToArray()).ToUpperInvariant();
            return Normalize(first) == Normalize(second);
        }

        /// <summary>
        /// Подписи ССЛ по умолчанию: "ССЛ 1" - "ССЛ 48", как их строит InOutProps, пока список
        /// не прочитан из устройства.
        /// </summary>
        public static List<string> MRSSLListDefault()
        {
            return PropForms.InOutProps.InitOutList(48);
        }

        /// <summary>
        /// Список ССЛ из подписей, прочитанных из устройства.
        /// </summary>
        public static List<string> MRSSLListSignatures(List<string> messages)
        {
            return new List<string>(messages);
        }

        public static Dictionary<int, string> MRUniversalSignalsDefault()
        {
            return new Dictionary<int, string>();
        }

        /// <summary>
        /// Сигналы устройства с подписями, прочитанными из устройства: ключ - номер подписи.
        /// </summary>
        public static Dictionary<int, string> MRUniversalSignalsSignatures(DeviceInfo info, List<string> messages)
        {
            Dictionary<int, string> result = new Dictionary<int, string>();
            for (int i = 0; i < messages.Count; i++)
            {
                result[i] = messages[i];
            }
            return result;
        }
        public static List<string> KL27Signals => new List<string>();
        public static List<string> MR500Signals => new List<string>();
        public static List<string> MR600SignalsBeforeV3_02 => new List<string>();
        public static List<string> MR600SignalsAfterV3_02 => new List<string>();
        public static List<string> MR700Signals => new List<string>();
        public static List<string> MR750Signals => new List<string>();
        public static List<string> MR761Bits => new List<string>();
        public static List<string> MR761BitsV2 => new List<string>();
        public static List<string> MR761BitsV204 => new List<string>();
        public static List<string> MR761ControlSignals => new List<string>();
        public static List<string> MR761Neispr => new List<string>();
        public static List<string> MR761OBRBits => new List<string>();
        public static List<string> MR761OBRNeispr => new List<string>();
        public static List<string> MR761Params => new List<string>();
        public static List<string> MR762Params => new List<string>();
        public static List<string> MR763Params => new List<string>();
        public static List<string> MR76xGooseSignals => new List<string>();
        public static List<string> MR76xNeispr => new List<string>();
        public static List<string> MR771ControlSignals => new List<string>();
        public static List<string> MR771GooseSignals => new List<string>();
        public static List<string> MR771Neispr => new List<string>();
        public static List<string> MR801DvgAlarm => new List<string>();
        public static List<string> MR801DvgParams => new List<string>();
        public static List<string> MR801LDPParams => new List<string>();
        public static List<string> MR801Params => new List<string>();
        public static List<string> MR902Neispr => new List<string>();
        public static List<string> MR902NeisprV203 => new List<string>();
        public static List<string> MR902Params => new List<string>();
        public static List<string> MRUniversalNeispr => new List<string>();
        public static List<string> Mr550Signals => new List<string>();
        public static List<string> Mr5SignalsBase1V55 => new List<string>();
        public static List<string> Mr5SignalsBase1V75_01 => new List<string>();
        public static List<string> Mr5SignalsBase1V75 => new List<string>();
        public static List<string> Mr5SignalsBase2V55 => new List<string>();
        public static List<string> Mr5SignalsBase2V60 => new List<string>();
        public static List<string> Mr5SignalsBase2V70 => new List<string>();
        public static List<string> Mr5SignalsBase2V73 => new List<string>();
        public static List<string> Mr5SignalsBase2V75 => new List<string>();
        public static List<string> Mr5SignalsV60 => new List<string>();
        public static List<string> Mr5SygnalsV73 => new List<string>();
        public static List<string> Mr801DvgSignals => new List<string>();
        public static List<string> Mr902NewParams => new List<string>();
        public static List<string> TZLSignals => new List<string>();
        public static List<string> UDZTNeispr => new List<string>();
        public static List<string> UDZTParams => new List<string>();
        public static List<string> DZHNeispr => new List<string>();
        public static Dictionary<int, string> DZHParams => new Dictionary<int, string>();
        public static Dictionary<int, string> MR761ObrNewFault => new Dictionary<int, string>();
        public static List<string> MR761BitsV3(double deviceVersion) => new List<string>();
        public static List<string> MR761Foult4T4H(string devicePlant) => new List<string>();
        public static List<string> MR771Bits(double deviceVersion) => new List<string>();
        public static List<string> MR771Params(double deviceVersion) => new List<string>();
        public static List<string> MR801Neispr(double deviceVersion) => new List<string>();
        public static List<string> MR801LDPNeispr(DeviceInfo deviceInfo) => new List<string>();
        public static List<string> UDZTBits(double deviceVersion) => new List<string>();
        public static List<string> DZHBits(double deviceVersion) => new List<string>();
        public static List<string> DZHNeisprV203(string devicePlant) => new List<string>();
        public static List<string> Mr901NewNeispr(string devicePlant) => new List<string>();
        public static List<string> MR902Bits(double deviceVersion) => new List<string>();
        public static List<string> Mr902NewNeispr(string devicePlant) => new List<string>();
        public static List<string> MRUniversalControlSignals() => new List<string>();
        public static Dictionary<int, string> Mr5SignalsV50(double deviceVersion) => new Dictionary<int, string>();
        public static Dictionary<int, string> Mr5SignalsBase2V50(double deviceVersion) => new Dictionary<int, string>();
        public static Dictionary<int, string> Mr5SygnalsV70(double deviceVersion) => new Dictionary<int, string>();
        public static Dictionary<int, string> MR801BitSignals(string devicePlant, double deviceVersion) => new Dictionary<int, string>();
        public static Dictionary<int, string> MR801ControlSignalsNEW(string devicePlant, double deviceVersion) => new Dictionary<int, string>();
        public static Dictionary<int, string> MR801LDPBitSignals(DeviceInfo deviceInfo) => new Dictionary<int, string>();
        public static Dictionary<int, string> MR801LDPControlSignals(DeviceInfo deviceInfo) => new Dictionary<int, string>();
        public static Dictionary<int, string> MR901SignalsBig(string devicePlant) => new Dictionary<int, string>();
        public static Dictionary<int, string> Mr901NewSignals(DeviceInfo deviceInfo, string devicePlant) => new Dictionary<int, string>();
        public static Dictionary<int, string> MR902SignalsBig(string devicePlant) => new Dictionary<int, string>();
        public static Dictionary<int, string> Mr902NewSignals(DeviceInfo deviceInfo) => new Dictionary<int, string>();
        public static Dictionary<int, string> MR761OBRNewBits(string devicePlant) => new Dictionary<int, string>();
        public static Dictionary<int, string> MR90xControlSignalsNEW() => new Dictionary<int, string>();
    }
}
