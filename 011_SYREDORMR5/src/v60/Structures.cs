using SYREDOR.Devices.Structures;

// Блоки памяти МР5 v60. Первый коммит называет каждый только типом одного из MemoryEntity
// устройства (адреса - в MR5Device.InitMemoryV60) и не показывает ни одного его слова, поэтому
// ни один не держит членов: никто их не вызывает.

namespace SYREDOR.MR5.v60.Configuration.Structures.ConfigStruct
{
    public class RamMemoryStruct60 : StructBase
    {
    }
}

namespace SYREDOR.MR5.v60.Configuration.Structures.ConfigStruct.OscConfig
{
    public class OscConfigStruct60 : StructBase
    {
    }
}

namespace SYREDOR.MR5.v60.Measuring.Structures
{
    public class LinerAnalogBaseStruct60 : StructBase
    {
    }
}

namespace SYREDOR.MR5.v60.Structs.JournalStructs
{
    public class SystemJournalStruct60 : StructBase
    {
    }

    public class AlarmJournalStruct60 : StructBase
    {
    }

    public class OscJournalStruct60 : StructBase
    {
    }
}

namespace SYREDOR.MR5.v60.Structs.MeasuringStructs
{
    public class DiscretBdStruct60 : StructBase
    {
    }

    public class RomMeasuringStruct60 : StructBase
    {
    }

    public class AnalogBdStruct60 : StructBase
    {
    }
}
