using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Devices.Structures;
using SYREDOR.MR901.Old.Configuration.Structures.Connections;

// Structures of the МР901 (до в.2.13) that Mr901Device maps. No file of the first commit shows
// their words, so each is written with only the members its callers use, and takes no room in the
// image until its words are known.

namespace SYREDOR.MR901.Old.Configuration.Structures { public class ConfigurationStruct : StructBase { } }
namespace SYREDOR.MR901.Old.ConfigurationV203.Structures { public class ConfigurationStructV203 : StructBase { } }
namespace SYREDOR.MR901.Big.Configuration.Structures
{
    public class ConfigurationStructBigV210 : StructBase { }
    public class ConfigurationStructBigV213 : StructBase { }
}
namespace SYREDOR.MR901.Big.Configuration.Structures.Osc { public class OscilloscopeSettingsBigStruct213 : StructBase { } }
namespace SYREDOR.MR901.Old.Configuration.Structures.Osc { public class OscilloscopeSettingsStruct : StructBase { } }
namespace SYREDOR.MR901.Old.Configuration.Structures.Connections { public class AllConnectionStruct : StructBase { } }
namespace SYREDOR.MR901.Old.AlarmJournal.Structures { public class AlarmJournalRecordStruct : StructBase { } }
namespace SYREDOR.MR901.Old.Osc.Structures
{
    public class OscJournalStruct : StructBase { }
    public class OscOptionsStruct : StructBase { }
}
namespace SYREDOR.MR901.Old.SystemJournal
{
    /// <summary>Запись журнала системы; версия устройства общая для всех записей</summary>
    public class SystemJournalStruct : StructBase
    {
        public static double CurrentVersion { get; set; }
    }
}
namespace SYREDOR.MR901.Old.HelpClasses
{
    /// <summary>Общие сведения об устройстве, которые Forms задаёт при выборе набора окон</summary>
    public static class Strings
    {
        public static double Version { get; set; }
        public static string DeviceType { get; set; }
    }

    /// <summary>Параметры измерительных трансформаторов для журнала аварий</summary>
    public class CurrentOptionsLoader
    {
        public CurrentOptionsLoader(MemoryEntity<AllConnectionStruct> connections)
        {
            this.Connections = connections;
        }

        public MemoryEntity<AllConnectionStruct> Connections { get; }
    }
}
