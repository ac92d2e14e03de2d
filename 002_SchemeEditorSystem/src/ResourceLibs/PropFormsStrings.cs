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
    /// table for them that this assembly can read), so each list the dialogs offer for a device with
    /// a logic page names its entries by their number (NumberedTexts), in the shape its callers use:
    /// a list is indexed by combo position, a dictionary by the signal key. Lists of devices without
    /// a logic page stay empty.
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
            return Keyed(BitsUniversal);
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
        /// <summary>
        /// Размеры списков - сколько бит в соответствующей части дискретной базы данных устройства
        /// (слов * 16): база битовых величин, неисправностей (16 слов) и параметров (16 слов), биты
        /// сигналов управления и входных GOOSE, как их показывают структуры дискретной БД в папках
        /// устройств. Discrete devices (МР5, МР550, МР600) show no words of their base: their lists
        /// hold the 96 signals of one input set of the discrete compiler (opcode 2 below 96, 3 from
        /// 96), МР5 one set per base and МР550/МР600 both sets in one list. The universal family
        /// (МР771, МР76x от 3.09) shows no words either: its lists take the sizes of МР761 в.3.xx.
        /// </summary>
        private const int Set = 96;
        private const int AlarmBits = 16 * 16;
        private const int ParamBits = 16 * 16;
        private const int Bits801 = 32 * 16;
        private const int Bits801Ldp = 34 * 16;
        private const int Bits901 = 18 * 16;
        private const int Bits90xNew = 32 * 16;
        private const int Bits902V303 = 34 * 16;
        private const int BitsUniversal = 24 * 16;
        private const int Control801 = 15;
        private const int Control90x = 10;
        private const int ControlUniversal = 15;
        private const int GooseBits = 18 * 16;

        private static List<string> Texts(int count) => NumberedTexts.List(count);
        private static Dictionary<int, string> Keyed(int count) => NumberedTexts.Dictionary(count);

        public static List<string> KL27Signals => new List<string>();
        public static List<string> MR500Signals => new List<string>();
        public static List<string> MR600SignalsBeforeV3_02 => Texts(2 * Set);
        public static List<string> MR600SignalsAfterV3_02 => Texts(2 * Set);
        public static List<string> MR700Signals => new List<string>();
        public static List<string> MR750Signals => new List<string>();
        public static List<string> MR761Bits => new List<string>();
        public static List<string> MR761BitsV2 => new List<string>();
        public static List<string> MR761BitsV204 => new List<string>();
        public static List<string> MR761ControlSignals => Texts(ControlUniversal);
        public static List<string> MR761Neispr => new List<string>();
        public static List<string> MR761OBRBits => new List<string>();
        public static List<string> MR761OBRNeispr => new List<string>();
        public static List<string> MR761Params => Texts(ParamBits);
        public static List<string> MR762Params => Texts(ParamBits);
        public static List<string> MR763Params => Texts(ParamBits);
        public static List<string> MR76xGooseSignals => Texts(GooseBits);
        public static List<string> MR76xNeispr => Texts(AlarmBits);
        public static List<string> MR771ControlSignals => Texts(ControlUniversal);
        public static List<string> MR771GooseSignals => Texts(GooseBits);
        public static List<string> MR771Neispr => Texts(AlarmBits);
        public static List<string> MR801DvgAlarm => new List<string>();
        public static List<string> MR801DvgParams => new List<string>();
        public static List<string> MR801LDPParams => Texts(ParamBits);
        public static List<string> MR801Params => Texts(ParamBits);
        public static List<string> MR902Neispr => Texts(AlarmBits);
        public static List<string> MR902NeisprV203 => Texts(AlarmBits);
        public static List<string> MR902Params => Texts(ParamBits);
        public static List<string> MRUniversalNeispr => Texts(AlarmBits);
        public static List<string> Mr550Signals => Texts(2 * Set);
        public static List<string> Mr5SignalsBase1V55 => Texts(Set);
        public static List<string> Mr5SignalsBase1V75_01 => Texts(Set);
        public static List<string> Mr5SignalsBase1V75 => Texts(Set);
        public static List<string> Mr5SignalsBase2V55 => Texts(Set);
        public static List<string> Mr5SignalsBase2V60 => Texts(Set);
        public static List<string> Mr5SignalsBase2V70 => Texts(Set);
        public static List<string> Mr5SignalsBase2V73 => Texts(Set);
        public static List<string> Mr5SignalsBase2V75 => Texts(Set);
        public static List<string> Mr5SignalsV60 => Texts(Set);
        public static List<string> Mr5SygnalsV73 => Texts(Set);
        public static List<string> Mr801DvgSignals => new List<string>();
        public static List<string> Mr902NewParams => Texts(ParamBits);
        public static List<string> TZLSignals => new List<string>();
        public static List<string> UDZTNeispr => Texts(AlarmBits);
        public static List<string> UDZTParams => Texts(ParamBits);
        public static List<string> DZHNeispr => Texts(AlarmBits);
        public static Dictionary<int, string> DZHParams => Keyed(ParamBits);
        public static Dictionary<int, string> MR761ObrNewFault => Keyed(AlarmBits);
        public static List<string> MR761BitsV3(double deviceVersion) => Texts(BitsUniversal);
        public static List<string> MR761Foult4T4H(string devicePlant) => new List<string>();
        public static List<string> MR771Bits(double deviceVersion) => Texts(BitsUniversal);
        public static List<string> MR771Params(double deviceVersion) => Texts(ParamBits);
        public static List<string> MR801Neispr(double deviceVersion) => Texts(AlarmBits);
        public static List<string> MR801LDPNeispr(DeviceInfo deviceInfo) => Texts(AlarmBits);
        public static List<string> UDZTBits(double deviceVersion) => Texts(Bits801);
        public static List<string> DZHBits(double deviceVersion) => Texts(Bits901);
        public static List<string> DZHNeisprV203(string devicePlant) => Texts(AlarmBits);
        public static List<string> Mr901NewNeispr(string devicePlant) => Texts(AlarmBits);
        public static List<string> MR902Bits(double deviceVersion) => Texts(Bits90xNew);
        public static List<string> Mr902NewNeispr(string devicePlant) => Texts(AlarmBits);
        public static List<string> MRUniversalControlSignals() => Texts(ControlUniversal);
        public static Dictionary<int, string> Mr5SignalsV50(double deviceVersion) => Keyed(Set);
        public static Dictionary<int, string> Mr5SignalsBase2V50(double deviceVersion) => Keyed(Set);
        public static Dictionary<int, string> Mr5SygnalsV70(double deviceVersion) => Keyed(Set);
        public static Dictionary<int, string> MR801BitSignals(string devicePlant, double deviceVersion) => Keyed(Bits801);
        public static Dictionary<int, string> MR801ControlSignalsNEW(string devicePlant, double deviceVersion) => Keyed(Control801);
        public static Dictionary<int, string> MR801LDPBitSignals(DeviceInfo deviceInfo) => Keyed(Bits801Ldp);
        public static Dictionary<int, string> MR801LDPControlSignals(DeviceInfo deviceInfo) => Keyed(Control801);
        public static Dictionary<int, string> MR901SignalsBig(string devicePlant) => Keyed(Bits901);
        public static Dictionary<int, string> Mr901NewSignals(DeviceInfo deviceInfo, string devicePlant) => Keyed(Bits90xNew);
        public static Dictionary<int, string> MR902SignalsBig(string devicePlant) => Keyed(Bits90xNew);
        public static Dictionary<int, string> Mr902NewSignals(DeviceInfo deviceInfo) => Keyed(deviceInfo.VersionDouble >= 3.03 ? Bits902V303 : Bits90xNew);
        public static Dictionary<int, string> MR761OBRNewBits(string devicePlant) => Keyed(BitsUniversal);
        public static Dictionary<int, string> MR90xControlSignalsNEW() => Keyed(Control90x);
    }
}
