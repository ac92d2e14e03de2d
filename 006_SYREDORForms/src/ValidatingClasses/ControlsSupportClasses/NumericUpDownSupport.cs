/*
 * Wires a NumericUpDown to the validation rule of an IControlInfo. The constructor subscribes four
 * event handlers and seeds Value from the rule's minimum. After that, each text change revalidates
 * the value: failing values paint the box red and show the rule's error tooltip, and passing
 * values turn it white and hide the tooltip. Ctrl+Z/X/C/V pass through unchecked, and other
 * characters are filtered through the rule.
 */
using System.Drawing;
using System.Windows.Forms;
using SYREDOR.Forms.ValidatingClasses.New.ControlInfos;

namespace SYREDOR.Forms.ValidatingClasses.ControlsSupportClasses
{
    public class NumericUpDownSupport
    {
        private NumericUpDown _numericUpDown;
        private IControlInfo _controlInfo;
        /// <summary>
        /// Set by PreviewKeyDown for Ctrl+Z/X/C/V and consumed by the next KeyPress, which then
        /// skips the rule check once.
        /// </summary>
        private bool _comandFlag;
        private ToolTip _toolTip;

        public NumericUpDownSupport(NumericUpDown numericUpDown, IControlInfo controlInfo, ToolTip toolTip)
        {
            this._numericUpDown = numericUpDown;
            this._controlInfo = controlInfo;
            this._toolTip = toolTip;
            this._numericUpDown.PreviewKeyDown += new PreviewKeyDownEventHandler(this.numericUpDown_PreviewKeyDown);
            this._numericUpDown.KeyPress += new KeyPressEventHandler(this.numericUpDown_KeyPress);
            this._numericUpDown.TextChanged += new System.EventHandler(this.numericUpDown_TextChanged);
            this._numericUpDown.LostFocus += new System.EventHandler(this.numericUpDown_LostFocus);
            // Min is converted through its text, so decimal.Parse throws if that text is not a
            // decimal. The handlers are attached first, so any TextChanged raised by this
            // assignment is already validated and coloured.
            this._numericUpDown.Value = decimal.Parse(controlInfo.Rule.Min.ToString());
        }

        private void numericUpDown_LostFocus(object sender, System.EventArgs e)
        {
            this._toolTip.Hide(this._numericUpDown);
        }

        private void numericUpDown_TextChanged(object sender, System.EventArgs e)
        {
            if (this._controlInfo.Rule.IsValid(_numericUpDown.Value.ToString()))
            {
                this._numericUpDown.BackColor = Color.White;
                this._toolTip.Hide(this._numericUpDown);
            }
            else
            {
                this._numericUpDown.BackColor = Color.Red;
                this._toolTip.Show(string.Empty, this._numericUpDown, 0);
                // The message is placed at x 0 and y equal to Height, just below the control. It
                // stays until Hide is called on valid input or on focus loss.
                this._toolTip.Show(this._controlInfo.Rule.ErrorMessage, this._numericUpDown, 0, this._numericUpDown.Height);
            }
        }

        private void numericUpDown_PreviewKeyDown(object sender, System.Windows.Forms.PreviewKeyDownEventArgs e)
        {
            if (e.Control && (e.KeyCode == Keys.Z || e.KeyCode == Keys.X || e.KeyCode == Keys.C || e.KeyCode == Keys.V))
            {
                // The flag is only cleared by the next PreviewKeyDown or KeyPress, so a shortcut
                // without a following KeyPress leaves it set until the next key.
                _comandFlag = true;
            }
            else
            {
                _comandFlag = false;
            }
        }
        private void numericUpDown_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (_comandFlag)
            {
                _comandFlag = false;
            }
            else
            {
                // Handled takes IsValidKey's result, so the character is dropped whenever that
                // method returns true.
                e.Handled = this._controlInfo.Rule.IsValidKey(e.KeyChar);
            }
        }
    }
}
