/*
 * Links a master ComboBox to combo-column data through the ColumnInfoCombo base. It can also
 * record a slave combo box and an index for the dependent value in the struct.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using SYREDOR.Forms.ValidatingClasses.New.ColumnsInfos;

namespace SYREDOR.Forms.ValidatingClasses.New.ControlInfos
{
    public class ControlInfoComboMaster : ColumnInfoCombo, IControlInfo
    {
        private readonly Control _control;

        public ControlInfoComboMaster(
            ComboBox controlMaster,
            ComboBox controlSlave, 
            List<string> items,
            int indexDependentInStruct,
            ColumnsType columnType = ColumnsType.COMBO_MASTER) 
            : base(items, columnType)
        {
            _control = controlMaster;
            SlaveComboBox = controlSlave;
            IndexDependentInStruct = indexDependentInStruct;
        }
        
        /// <summary>
        /// This overload leaves SlaveComboBox null and IndexDependentInStruct zero and uses the
        /// base's dictionary constructor. Only the first overload takes columnType, which defaults
        /// to COMBO_MASTER.
        /// </summary>
        public ControlInfoComboMaster(
            ComboBox control,
            Dictionary<ushort, string> items)
            : base(items)
        {
            _control = control;
        }

        public object CurrentControl => _control;
        public ComboBox SlaveComboBox { get; set; }
        public int IndexDependentInStruct { get; set; }
    }
}
