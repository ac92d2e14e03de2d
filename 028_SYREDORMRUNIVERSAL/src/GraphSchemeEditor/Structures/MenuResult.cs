/*
 * Reserves 256 words in the device layout; no member reads or writes them.
 */
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;

namespace SYREDOR.MRUNIVERSAL.GraphSchemeEditor.Structures
{
    public class MenuResult : StructBase
    {
        #region [Private fields]
        [Layout(0, Count = 256)] private ushort[] _menuResult;

        #endregion [Private fields]
    }
}
