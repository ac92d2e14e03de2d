/*
 * Attaches a validating rule to a masked text box through four events. PreviewKeyDown notes a
 * Ctrl+Z/X/C/V shortcut, and KeyPress lets that one keystroke through but otherwise asks the rule
 * whether to block the key. TextChanged recolours the field and shows or hides the rule's message
 * under it, and LostFocus hides the message. The shortcut flag is the only state the key handlers
 * share.
 */
using System.Drawing;
using System.Windows.Forms;
using SYREDOR.Forms.ValidatingClasses.New.ControlInfos;

namespace SYREDOR.Forms.ValidatingClasses.ControlsSupportClasses
{
    /// <summary>
    /// Wires a text box to its rule: colours the field red and shows the rule's message while the
    /// text is invalid, filters typed keys and lets Ctrl+Z/X/C/V through.
    /// </summary>
    public class TextboxSupport
    {
        private readonly MaskedTextBox _textBox;
        private readonly IControlInfo _controlInfo;
        private readonly ToolTip _toolTip;
        /// <summary>
        /// Set by PreviewKeyDown for an undo or clipboard shortcut and cleared by the next
        /// KeyPress, so the key filter skips the control character that shortcut produces.
        /// </summary>
        private bool _comandFlag;

        public TextboxSupport(MaskedTextBox textBox, IControlInfo controlInfo, ToolTip toolTip)
        {
            this._textBox = textBox;
            this._controlInfo = controlInfo;
            this._toolTip = toolTip;
            this._textBox.PreviewKeyDown += this.textBox_PreviewKeyDown;
            this._textBox.KeyPress += this.textBox_KeyPress;
            this._textBox.TextChanged += this.textBox_TextChanged;
            this._textBox.LostFocus += this.textBox_LostFocus;
        }

        private void textBox_LostFocus(object sender, System.EventArgs e)
        {
            this._toolTip.Hide(this._textBox);
        }

        private void textBox_TextChanged(object sender, System.EventArgs e)
        {
            if (this._controlInfo.Rule.IsValid(this._textBox.Text))
            {
                this._textBox.BackColor = Color.White;
                this._toolTip.Hide(this._textBox);
            }
            else
            {
                this._textBox.BackColor = Color.Red;
                this._toolTip.Show(string.Empty, this._textBox, 0);
                // The message appears just below the box, offset by its height.
                this._toolTip.Show(this._controlInfo.Rule.ErrorMessage, this._textBox, 0, this._textBox.Height);
            }
        }

        private void textBox_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            this._comandFlag = e.Control && (e.KeyCode == Keys.Z || e.KeyCode == Keys.X || e.KeyCode == Keys.C || e.KeyCode == Keys.V);
        }

        private void textBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (this._comandFlag)
            {
                this._comandFlag = false;
                return;
            }
            // IsValidKey returns true for a key to block, so its result goes straight into Handled
            // and drops that character; pasted text bypasses this filter but is still checked by
            // TextChanged.
            e.Handled = this._controlInfo.Rule.IsValidKey(e.KeyChar);
        }
    }
}
