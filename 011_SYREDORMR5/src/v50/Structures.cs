using SYREDOR.Devices.Structures;

// Блоки памяти МР5 v50. Первый коммит называет каждый только типом одного из MemoryEntity
// устройства (адреса - в MR5Device.InitMemoryV50) и не показывает ни одного его слова, поэтому
// ни один не держит членов: никто их не вызывает.

namespace SYREDOR.MR5.v50.AlarmJournal.Structures
{
    public class AlarmJournalStructV50 : StructBase
    {
    }
}

namespace SYREDOR.MR5.v50.Configuration.Structures
{
    public class ConfigurationStructV50 : StructBase
    {
    }

    public class ConfigurationStructV50New : StructBase
    {
    }

    public class GroupSetpointBaseStructV50 : StructBase
    {
    }
}

namespace SYREDOR.MR5.v50.Configuration.Structures.Transformer
{
    public class MeasuringTransformerV50 : StructBase
    {
    }
}

namespace SYREDOR.MR5.v50.Measuring
{
    public class AnalogDataBaseV50 : StructBase
    {
    }

    public class DiscretDataBaseV50 : StructBase
    {
    }
}

namespace SYREDOR.MR5.v50.Osc.Structures
{
    public class OscJournalStructV50 : StructBase
    {
    }
}

namespace SYREDOR.MR5.v50.SystemJournal.Structures
{
    public class SystemJournalStructV50 : StructBase
    {
    }
}
