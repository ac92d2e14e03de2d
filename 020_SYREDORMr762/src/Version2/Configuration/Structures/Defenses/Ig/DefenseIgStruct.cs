using SYREDOR.Devices.Structures;

namespace SYREDOR.Mr762.Version2.Configuration.Structures.Defenses.Ig
{
    /// <summary>
    /// A setpoint block of the МР762 protections (firmware 2.xx). The first commit names it only as a
    /// field type and shows none of its words, so it holds no members: nothing calls any.
    /// </summary>
    public class DefenseIgStruct : StructBase
    {
    }
}
