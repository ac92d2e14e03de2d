using SYREDOR.Devices.Structures;

// Блоки памяти МР5 v70. Первый коммит называет каждый только типом одного из MemoryEntity
// устройства (адреса - в MR5Device.InitMemoryV70) и не показывает ни одного его слова, поэтому
// ни один не держит членов: никто их не вызывает.

namespace SYREDOR.MR5.v70.AlarmJournal.Structures
{
    public class AlarmJournalStructV70 : StructBase
    {
    }
}

namespace SYREDOR.MR5.v70.Configuration.Structures
{
    public class ConfigurationStructV70 : StructBase
    {
    }

    public class GroupSetpointBaseStructV70 : StructBase
    {
    }
}

namespace SYREDOR.MR5.v70.Configuration.Structures.MeasuringTransformer
{
    public class MeasureTransStructV70 : StructBase
    {
    }
}

namespace SYREDOR.MR5.v70.Configuration.StructuresNew
{
    public class ConfigurationStructV70New : StructBase
    {
    }
}

namespace SYREDOR.MR5.v70.Measuring.Structures
{
    public class AnalogDataBaseStructV70 : StructBase
    {
    }

    public class DiscretDataBaseStructV70 : StructBase
    {
    }

    public class LinerAnalogBaseStruct : StructBase
    {
    }
}

namespace SYREDOR.MR5.v70.Oscilloscope.Structures
{
    public class OscJournalStructV70 : StructBase
    {
    }
}

namespace SYREDOR.MR5.v70.SystemJournal.Structures
{
    public class SystemJournalStructV70 : StructBase
    {
    }
}
