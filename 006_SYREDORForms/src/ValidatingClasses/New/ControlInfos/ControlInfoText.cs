/*
 * A text-field description bound to its MaskedTextBox: the kind is always TEXT, there is no item
 * list, and the caller's rule checks the typed text.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using SYREDOR.Forms.ValidatingClasses.New.ColumnsInfos;

namespace SYREDOR.Forms.ValidatingClasses.New.ControlInfos
{
    public class ControlInfoText : IControlInfo
    {
        private readonly MaskedTextBox _control;

        public ControlInfoText(MaskedTextBox control, IValidatingRule rule)
        {
            this._control = control;
            this.Rule = rule;
        }

        public object CurrentControl => this._control;
        public ColumnsType ColumnType => ColumnsType.TEXT;
        public List<string> Items => null;
        public IValidatingRule Rule { get; }
    }
}
