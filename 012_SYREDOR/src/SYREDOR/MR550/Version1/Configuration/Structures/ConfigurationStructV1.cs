using SYREDOR.Devices.Structures;

namespace SYREDOR.MR550.Version1.Configuration.Structures
{
    // No file of the first commit shows the fields of these V1 structures (firmware 1.0): only the
    // device class names them, as MemoryEntity<T> at 0x1000. They hold no words here.

    public class ConfigurationStructV1 : StructBase
    {
    }
}

namespace SYREDOR.MR550.Version1.Configuration.Structures.MeasuringTransformer
{
    public class MeasureTransStruct : StructBase
    {
    }
}
