using System.Collections.Generic;
using SYREDOR.Devices.Structures;

// Structures of firmware 2.x that Mr761DeviceV2 names. No file of the first commit shows their words,
// so they hold no layout (invent no device layout); each page shows what the device returns for them.

namespace SYREDOR.MR761.Version2.Configuration.Structures
{
    public class ConfigurationStruct : StructBase { }
}

namespace SYREDOR.MR761.Version2.Configuration.Structures.MeasuringTransformer
{
    public class MeasureTransStruct : StructBase { }
}

namespace SYREDOR.MR761.Version2.Configuration.Structures.Oscope
{
    public class OscopeStruct : StructBase { }
}

namespace SYREDOR.MR761.Version2.Measuring.Structures
{
    public class AnalogDataBaseStruct : StructBase { }

    public class DiscretDataBaseStruct : StructBase { }
}

namespace SYREDOR.MR761.Version2.Osc.Structures
{
    public class OscOptionsStruct : StructBase { }

    public class OscJournalStructV2 : StructBase { }
}

namespace SYREDOR.MR761.Version2.SystemJournal.Structures
{
    public class SystemJournalStructV2 : StructBase { }
}

namespace SYREDOR.MR761.Version201.Configuration.Structures
{
    public class ConfigurationStructV201 : StructBase { }
}

namespace SYREDOR.MR761.Version201.Measuring
{
    public class AnalogDataBaseStructV201 : StructBase { }
}

namespace SYREDOR.MR761.Version204.Configuration.Structures
{
    public class ConfigurationStructV204 : StructBase { }
}

namespace SYREDOR.MR761.Version2.AlarmJournal
{
    /// <summary>
    /// Тексты журнала аварий v2. Их тексты не приведены ни в одном файле, поэтому списки пусты и
    /// AlarmJournalRecordStruct показывает коды числами, как он делает для кодов вне таблиц.
    /// </summary>
    public static class AjStringsV2
    {
        public static List<string> Stage { get; } = new List<string>();
        public static List<string> Message { get; } = new List<string>();
        public static List<string> Parametr { get; } = new List<string>();
        public static List<string> AlarmJournalSetpointsGroup { get; } = new List<string>();
    }
}
