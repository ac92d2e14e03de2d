using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using SYREDOR.Devices.Structures;

// Structures that Mr761ObrDevice and the OBRNEW files name. No file of the first commit shows their
// words, so they hold only the members that are called (invent no device layout). The device class
// imports both spellings SYREDOR.MR761Obr.* and SYREDOR.MR761OBR.*; each type lives in one of them.

namespace SYREDOR.MR761Obr.AlarmJournal
{
    public class AlarmJournalRecordStruct : StructBase { }
}

namespace SYREDOR.MR761Obr.Configuration.Structures
{
    public class ConfigurationStruct : StructBase { }
}

namespace SYREDOR.MR761Obr.Configuration.Structures.Oscope
{
    public class OscopeAllChannelsStruct : StructBase { }
}

namespace SYREDOR.MR761Obr.Measuring.Structures
{
    public class DiscretDataBaseStruct : StructBase { }
}

namespace SYREDOR.MR761Obr.Osc.Structures
{
    public class OscJournalStruct : StructBase { }

    public class OscOptionsStruct : StructBase { }
}

namespace SYREDOR.MR761Obr.OBRNEW.AlarmJournal.Structures
{
    public class AllAlarmJournalStruct : StructBase { }
}

namespace SYREDOR.MR761OBR.OBRNEW.AlarmJournal.Structures
{
    public class AlarmJournalRecordStructNew : StructBase { }
}

namespace SYREDOR.MR761OBR.OBRNEW.Measuring.Structures
{
    public class DiscretDataBaseStructNew : StructBase { }
}

namespace SYREDOR.MR761OBR.OBRNEW.Emulation.Structures
{
    public class WriteStructEmul : StructBase { }

    public class ReadStructEmul : StructBase { }

    public class DiskretsSignalStruct : StructBase { }
}

namespace SYREDOR.MR761Obr.OBRNEW.Configuration.Structures
{
    public class ConfigurationStructNew : StructBase { }

    public class GroupSetpointStructNew : StructBase { }
}

namespace SYREDOR.MR761Obr.OBRNEW.Configuration.Structures.Oscope
{
    public class OscopeAllChannelsStructNew : StructBase { }
}

namespace SYREDOR.MR761Obr.OBRNEW.Configuration.Structures.RelayInd
{
    public class ReleOutputStruct : StructBase { }

    public class IndicatorsStruct : StructBase { }

    public class FaultStruct : StructBase { }
}

namespace SYREDOR.MR761Obr.OBRNEW.Osc.Structures
{
    public class OscJournalStructNew : StructBase { }

    public class OscOptionsStructNew : StructBase { }
}

namespace SYREDOR.MR761Obr.OBRNEW.SystemJournal.Structures
{
    /// <summary>Запись журнала системы (прошивка 3.xx)</summary>
    public class SystemJournalStructNew : StructBase
    {
        [XmlIgnore]
        [Browsable(false)]
        public List<string> MessagesList { get; set; }

        /// <summary>Пустая запись - все слова нулевые</summary>
        public bool IsEmpty => this.GetValues().All(w => w == 0);
    }

    /// <summary>Журнал системы, читаемый блоками по 1024 слова</summary>
    public class FullSystemJournalStruct1024 : StructBase
    {
        public SystemJournalStructNew[] Records { get; } = new SystemJournalStructNew[0];
    }

    /// <summary>Журнал системы, читаемый блоками по 64 слова</summary>
    public class FullSystemJournalStruct64 : StructBase
    {
        public SystemJournalStructNew[] Records { get; } = new SystemJournalStructNew[0];
    }
}

namespace SYREDOR.MR761Obr.OBRNEW.Configuration
{
    /// <summary>
    /// Списки подписей уставок МР761ОБР (3.xx). Их тексты не приведены ни в одном файле, поэтому списки
    /// пусты, и Validator показывает значения как неизвестные.
    /// </summary>
    public static class StringsConfigNew
    {
        /// <summary>Исполнение устройства (Info.Plant), по нему выбирается число реле</summary>
        public static string DeviceType { get; set; }

        public static List<string> RelaySignals { get; } = new List<string>();
        public static List<string> RSPriority { get; } = new List<string>();
        public static List<string> SwitchSignals { get; } = new List<string>();
        public static List<string> OffOn { get; } = new List<string>();
        public static List<string> ForbiddenAllowed { get; } = new List<string>();
        public static List<string> ControlForbidden { get; } = new List<string>();
        public static List<string> ImpDlit { get; } = new List<string>();
    }
}

namespace SYREDOR.MR761Obr.SystemJournal
{
    /// <summary>
    /// Тексты журнала системы (до 3.xx). Ни один файл их не приводит, поэтому записи названы своими кодами
    /// (NumberedTexts), столько, сколько индексирует SystemJournalStruct без проверки границы: коды ошибок
    /// модулей 7-15. Прочие коды до 499 показываются пустой строкой, коды от 500 - из MessagesList.
    /// </summary>
    public static class StringsSj
    {
        public static List<string> Message { get; } = SYREDOR.Devices.NumberedTexts.List(16);
    }
}
