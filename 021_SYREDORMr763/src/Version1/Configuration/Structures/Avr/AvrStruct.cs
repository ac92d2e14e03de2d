using SYREDOR.Devices.Structures;

namespace SYREDOR.Mr763.Version1.Configuration.Structures.Avr
{
    /// <summary>
    /// A block of the МР763 configuration. The first commit names it only as a field type of
    /// ConfigurationStruct and shows none of its words, so it holds no members: nothing calls any.
    /// </summary>
    public class AvrStruct : StructBase
    {
    }
}
