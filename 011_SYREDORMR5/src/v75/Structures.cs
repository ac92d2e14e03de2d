using SYREDOR.Devices.Structures;

// Блоки памяти МР5 v75. Первый коммит называет каждый только типом одного из MemoryEntity
// устройства (адреса - в MR5Device.InitMemoryV75) и не показывает ни одного его слова, поэтому
// ни один не держит членов: никто их не вызывает.

namespace SYREDOR.MR5.v75.AlarmJournal.Structures
{
    public class AlarmJournalStruct75 : StructBase
    {
    }
}

namespace SYREDOR.MR5.v75.Configuration.StructuresNew
{
    public class ConfigurationStruct75 : StructBase
    {
    }

    public class ConfigurationStructV75new : StructBase
    {
    }

    public class GroupSetpointBaseStructV75 : StructBase
    {
    }
}

namespace SYREDOR.MR5.v75.Configuration.Structures.MeasuringTransformer
{
    public class MeasureTransStruct75 : StructBase
    {
    }
}

namespace SYREDOR.MR5.v75.Measuring.Structures
{
    public class AnalogDataBaseStruct75 : StructBase
    {
    }

    public class DiscretDataBaseStruct75 : StructBase
    {
    }
}

namespace SYREDOR.MR5.v75.Oscilloscope.Structures
{
    public class OscJournalStructV75 : StructBase
    {
    }
}

namespace SYREDOR.MR5.v75.SystemJournal.Structures
{
    public class SystemJournalStruct75 : StructBase
    {
    }
}
