/*
 * Holds eight VoltageDefenseStruct entries under Layout 0 and exposes them as Rows for
 * IDgvRowsContainer. Rows returns and replaces the array itself, without checking its length.
 */
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.ValidatingClasses.New;

namespace SYREDOR.KL27.Configuration.Structures.VoltageDefenses
{
    public class AllVoltageDefensesStruct : StructBase, IDgvRowsContainer<VoltageDefenseStruct>
    {
        #region [Private fields]
        [Layout(0, Count = 8)] private VoltageDefenseStruct[] _externalDefenses;
        #endregion [Private fields]

        public VoltageDefenseStruct[] Rows
        {
            get { return this._externalDefenses; }
            set { this._externalDefenses = value; }
        }
    }
}
