using SYREDOR.Devices.Structures;

// Блоки памяти МР5 v55. Первый коммит называет каждый только типом одного из MemoryEntity
// устройства (адреса - в MR5Device.InitMemoryV55) и не показывает ни одного его слова, поэтому
// ни один не держит членов: никто их не вызывает.

namespace SYREDOR.MR5.v55.AlarmJournal.Structures
{
    public class AlarmJournalStructV55 : StructBase
    {
    }
}

namespace SYREDOR.MR5.v55.Configuration.Structures
{
    public class ConfigurationStructV55 : StructBase
    {
    }

    public class GroupSetpointBaseStructV55 : StructBase
    {
    }
}

namespace SYREDOR.MR5.v55.Configuration.Structures.MeasuringTransformer
{
    public class MeasureTransStructV55 : StructBase
    {
    }
}

namespace SYREDOR.MR5.v55.Measuring.Structures
{
    public class AnalogDataBaseStructV55 : StructBase
    {
    }

    public class DiscretDataBaseStructV55 : StructBase
    {
    }
}

namespace SYREDOR.MR5.v55.Osc.Structures
{
    public class OscJournalStructV55 : StructBase
    {
    }
}

namespace SYREDOR.MR5.v55.SystemJournal.Structures
{
    public class SystemJournalStructV55 : StructBase
    {
    }
}
