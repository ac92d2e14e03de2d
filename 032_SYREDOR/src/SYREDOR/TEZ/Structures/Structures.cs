using System.Collections.Generic;
using SYREDOR.Devices.Structures;

// Structures of the ТЭЗ-24 that Tez maps. No file of the first commit shows their words, so each is
// written with only the members its callers use, and takes no room in the image until its words are known.
// DateTimeStruct is the shared one of SYREDOR.Devices.Structures (004).

namespace SYREDOR.TEZ.TezStatus.Structures
{
    public class RamMemoryStruct : StructBase { }
    public class RamMemoryStructV18 : StructBase { }
    public class DateTimeStructV18 : StructBase { }
    public class CommandStruct : StructBase { }
}
namespace SYREDOR.TEZ.SystemJournal.Structures
{
    public class NewJournalV10Struct : StructBase { }
    public class NewJournalV12Struct : StructBase { }
}
namespace SYREDOR.TEZ.NewConfiguration
{
    public class FlashMemoryStructOld : StructBase { }
    public class FlashMemoryStructNewV14 : StructBase { }
    public class FlashMemoryStructV18 : StructBase { }
}
namespace SYREDOR.TEZ.Configuration.Structures
{
    public class ConfigurationStruct : StructBase { }
}
namespace SYREDOR.TEZ.SupportClasses
{
    /// <summary>Части версии, которые задаёт разбор версии в Tez, и список скоростей обмена</summary>
    public static class Strings
    {
        public static int Version1 { get; set; }
        public static int Version2 { get; set; }
        public static int Version3 { get; set; }
        /// <summary>The speed texts of the device are not in the first commit</summary>
        public static List<string> Speed { get; } = new List<string>();
    }
}
