using SYREDOR.Devices.Structures;

namespace SYREDOR.MR550.Version2.Configuration.Structures
{
    // No file of the first commit shows the fields of these V2 structures: only the device class
    // names them, as MemoryEntity<T> at 0x1000. They hold no words here.

    public class ConfigurationStructV2 : StructBase
    {
    }
}

namespace SYREDOR.MR550.Version2.Configuration.Structures.MeasuringTransformer
{
    public class MeasureTransStruct : StructBase
    {
    }
}
