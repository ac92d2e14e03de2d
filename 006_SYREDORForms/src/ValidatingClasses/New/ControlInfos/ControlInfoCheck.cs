/*
 * Adapts a CheckBox to IControlInfo by reusing the parameterless ColumnInfoCheck base and exposing
 * the stored box as CurrentControl.
 */
using System.Windows.Forms;
using SYREDOR.Forms.ValidatingClasses.New.ColumnsInfos;

namespace SYREDOR.Forms.ValidatingClasses.New.ControlInfos
{
    public class ControlInfoCheck : ColumnInfoCheck, IControlInfo
    {
        private readonly Control _control;

        public ControlInfoCheck(CheckBox control) : base()
        {
            _control = control;
        }

        public object CurrentControl => _control;
    }
}
