using SYREDOR.Devices.Structures;

namespace SYREDOR.KL27.Configuration.Structures.CurrentDefenses
{
    /// <summary>
    /// A block of the КЛ27 configuration. The first commit names it only as a field type and
    /// shows none of its words, so it holds no members: nothing calls any.
    /// </summary>
    public class AllSetpointsStruct : StructBase
    {
    }
}
