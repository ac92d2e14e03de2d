using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;

// Structures of firmware 3.00-3.08 that Mr761DeviceV2 and JournalLoader name. No file of the first
// commit shows their words, so they hold only the members that are called (invent no device layout).

namespace SYREDOR.MR761.Version300.AlarmJournal.Structures
{
    public class AlarmJournalRecordStructV3 : StructBase { }

    public class AllAlarmJournalStruct : StructBase { }
}

namespace SYREDOR.MR761.Version300.Configuration.Structures
{
    public class ConfigurationStructV300 : StructBase { }

    public class ConfigurationStructV303 : StructBase { }

    public class ConfigurationStruct304 : StructBase { }

    public class ConfigurationStruct307 : StructBase { }
}

namespace SYREDOR.MR761.Version300.Configuration.Structures.MeasuringTransformer
{
    public class MeasureTransStructV3 : StructBase { }

    public class MeasureTransN5Struct : StructBase { }
}

namespace SYREDOR.MR761.Version300.Configuration.Structures.Oscope
{
    public class OscopeAllChannelsStruct : StructBase { }
}

namespace SYREDOR.MR761.Version300.Diagnostic
{
    public class ConfigDiagnosticStruct : StructBase { }

    public class ConfigDiagnosticReadOnlyStruct : StructBase { }
}

namespace SYREDOR.MR761.Version300.Measuring.Structures
{
    public class AnalogDataBaseStructV300 : StructBase { }
}

namespace SYREDOR.MR761.Version300.Oscilloscope
{
    public class OscJournalStructV3 : StructBase { }
}

namespace SYREDOR.MR761.Version300.SystemJournal.Structures
{
    /// <summary>Запись журнала системы v3</summary>
    public class SystemJournalStructV3 : StructBase
    {
        [XmlIgnore]
        [Browsable(false)]
        public List<string> MessagesList { get; set; }

        /// <summary>Пустая запись - все слова нулевые</summary>
        public bool IsEmpty => this.GetValues().All(w => w == 0);
    }

    /// <summary>Одна запись журнала системы, читаемая по номеру</summary>
    public class SystemJournalStruct : StructBase
    {
        [Layout(0)] private SystemJournalStructV3 _record;

        public SystemJournalStructV3 Record => this._record;
    }

    /// <summary>Журнал системы, читаемый блоками по 1024 слова</summary>
    public class AllSystemJournalStruct1024 : StructBase
    {
        public SystemJournalStructV3[] Records { get; } = new SystemJournalStructV3[0];
    }

    /// <summary>Журнал системы, читаемый блоками по 64 слова</summary>
    public class AllSystemJournalStruct64 : StructBase
    {
        public SystemJournalStructV3[] Records { get; } = new SystemJournalStructV3[0];
    }
}
