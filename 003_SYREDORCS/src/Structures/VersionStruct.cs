using System;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;

namespace SYREDOR.CS.Structures
{
    /// <summary>
    /// Версия ПО ТЦС100: три слова, как в VersionStruct ТЭЗ-24 (032) того же изготовителя
    /// </summary>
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

        /// <summary>
        /// 9, 1, 5 gives "9.1.05", the form of the version range labels.
        /// </summary>
        public string VersionFull => String.Format("{0}.{1}.{2:D2}", this._v1, this._v2, this._v3);
        public ushort Version1 => this._v1;
        public ushort Version2 => this._v2;
    }
}
