/*
 * Holds three ushort version parts in layout order 0 to 2 and formats the third with two digits,
 * so SetVersion(1, 4, 5) gives "1.4.05"; IsEmptyVersion is true only when all three parts are
 * zero.
 */
using System;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;

namespace SYREDOR.TEZ
{
    public class VersionStruct : StructBase
    {
        [Layout(0)] private ushort _v1;
        [Layout(1)] private ushort _v2;
        [Layout(2)] private ushort _v3;

        public void SetVersion(ushort v1, ushort v2, ushort v3)
        {
            this._v1 = v1;
            this._v2 = v2;
            this._v3 = v3;
        }

        public string VersionFull => String.Format("{0}.{1}.{2:D2}", this._v1, this._v2, this._v3);
        public bool IsEmptyVersion => _v1 == 0 && _v2 == 0 && _v3 == 0;
        public ushort Version1 => this._v1;
        public ushort Version2 => this._v2;
        public ushort Version3 => this._v3;
    }
}
