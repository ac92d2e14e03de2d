using SYREDOR.Devices.Structures;

namespace SYREDOR.MR550.Version2.Measuring.Structures
{
    // No file of the first commit shows the fields of these structures: only the device class
    // names them, as MemoryEntity<T> (0x1800, 0x1900, 0x0400). They hold no words here.

    public class DiscretDataBaseStruct : StructBase
    {
    }

    public class AnalogDataBaseStruct : StructBase
    {
    }

    public class GroupSetpointBaseStruct : StructBase
    {
    }
}
