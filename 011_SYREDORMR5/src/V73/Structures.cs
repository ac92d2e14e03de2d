using SYREDOR.Devices.Structures;

// Блоки памяти МР5 V73. Первый коммит называет каждый только типом одного из MemoryEntity
// устройства (адреса - в MR5Device.InitMemoryV73) и не показывает ни одного его слова, поэтому
// ни один не держит членов: никто их не вызывает.

namespace SYREDOR.MR5.V73.AlarmJournal.Structures
{
    public class AlarmJournalStructV73 : StructBase
    {
    }
}

namespace SYREDOR.MR5.V73.Configuration.StructuresNew
{
    public class ConfigurationStructV73 : StructBase
    {
    }

    public class GroupSetpointBaseStructV73 : StructBase
    {
    }
}

namespace SYREDOR.MR5.V73.Configuration.Structures.MeasuringTransformer
{
    public class MeasureTransStructV73 : StructBase
    {
    }
}

namespace SYREDOR.MR5.V73.Measuring.Structures
{
    public class AnalogDataBaseStructV73 : StructBase
    {
    }

    public class DiscretDataBaseStructV73 : StructBase
    {
    }

    public class LinerAnalogBaseStruct73 : StructBase
    {
    }
}

namespace SYREDOR.MR5.V73.Oscilloscope.Structures
{
    public class OscJournalStructV73 : StructBase
    {
    }
}

namespace SYREDOR.MR5.V73.SystemJournal.Structures
{
    public class SystemJournalStructV73 : StructBase
    {
    }
}
