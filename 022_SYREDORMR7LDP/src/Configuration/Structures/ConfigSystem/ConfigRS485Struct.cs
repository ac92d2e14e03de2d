/*
 * Lays out four raw ushort words at Layout 0 to 3 and declares no properties, so none of them is
 * bound or converted here.
 */
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
namespace SYREDOR.MR7LDP.Configuration.Structures.ConfigSystem
{
    public class ConfigRS485Struct : StructBase
    {
        [Layout(0)] private ushort _adr;
        [Layout(1)] private ushort _spd;
        [Layout(2)] private ushort _pause;
        [Layout(3)] private ushort _rez;
    }
}
