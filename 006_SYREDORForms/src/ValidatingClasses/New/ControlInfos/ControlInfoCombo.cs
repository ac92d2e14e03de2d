/*
 * A combo column description bound to the ComboBox that shows it; items come from a list or from a
 * dictionary sorted by key, and the kind is always COMBO.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using SYREDOR.Forms.ValidatingClasses.New.ColumnsInfos;

namespace SYREDOR.Forms.ValidatingClasses.New.ControlInfos
{
    public class ControlInfoCombo : ColumnInfoCombo, IControlInfo
    {
        private readonly ComboBox _control;

        public ControlInfoCombo(ComboBox control, List<string> items) : base(items)
        {
            this._control = control;
        }

        public ControlInfoCombo(ComboBox control, Dictionary<ushort, string> items) : base(items)
        {
            this._control = control;
        }

        public object CurrentControl => this._control;
    }
}
