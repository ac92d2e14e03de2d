/*
 * Attaches input checks to one combo box. While typing, each character is filtered by the rule of
 * the given control info. On leaving the box, the text is checked against the item list and either
 * replaced by the matching item or reset to the text it had on entry, with a tooltip shown for
 * errors. Ctrl+Z, X, C and V skip the filter. The second constructor also makes the box a master
 * whose selection refills a dependent combo box.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using SYREDOR.Forms.ValidatingClasses.New.ControlInfos;
using SYREDOR.Forms.ValidatingClasses.New.ColumnsInfos;

namespace SYREDOR.Forms.ValidatingClasses.ControlsSupportClasses
{
   public class ComboboxSupport
    {
        private ComboBox _comboBox;
        private ToolTip _toolTip;
        private IControlInfo _controlInfo;
        /// <summary>
        /// Text the box had when it got focus; restored when the text left behind fails the check.
        /// </summary>
        private string _oldValue;
        /// <summary>
        /// Set by PreviewKeyDown for Ctrl+Z, X, C or V so that the next KeyPress skips filtering
        /// once.
        /// </summary>
        private bool _comandFlag;
        private ControlInfoComboDependent _dependentInfo;



        public ComboboxSupport(ComboBox comboBox,IControlInfo controlinfo,ToolTip toolTip)
        {
            this._toolTip = toolTip;
            this._comboBox = comboBox;
            this._controlInfo = controlinfo;
            // DropDown and KeyPress both go to handlers below.
            this._comboBox.DropDown +=_comboBox_DropDown;
            this._comboBox.KeyPress += combobox_KeyPress;
            this._comboBox.PreviewKeyDown += combobox_PreviewKeyDown;
            _comboBox.GotFocus += _combobox_GotFocus;
            _comboBox.LostFocus += _combobox_LostFocus;
            this._comboBox.KeyUp += (combobox_KeyUp);

        }

        /// <summary>
        /// Runs the first constructor first, so every base handler is attached before
        /// SelectedIndexChanged.
        /// </summary>
        public ComboboxSupport(ComboBox comboBoxMaster, ControlInfoComboDependent dependentInfo,IControlInfo controlinfo,ToolTip toolTip):this(comboBoxMaster, controlinfo, toolTip)
        {
            _dependentInfo = dependentInfo;
            _comboBox.SelectedIndexChanged += _comboBox_SelectedIndexChanged;
        }

        private void _comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The dependent box is refilled only when the control info's column type is
            // COMBO_MASTER.
            if (_controlInfo.ColumnType == ColumnsType.COMBO_MASTER)
            {
                ComboBox cb = sender as ComboBox;
                // SelectedMasterString is set before Items is read from the dependent info, and
                // the dependent box is emptied before the new items are added.
                _dependentInfo.SelectedMasterString = Convert.ToString(cb.SelectedItem);
                ComboBox cbDependent = _dependentInfo.CurrentControl as ComboBox;
                cbDependent.Items.Clear();
                cbDependent.Items.AddRange((_dependentInfo.Items).ToArray());

            }
        }

        private void _combobox_LostFocus(object sender, EventArgs e)
        {
            var rule = _controlInfo.Rule as SYREDOR.Forms.ValidatingClasses.Rules.ComboBox.ComboBoxValidateRule;
             int IsErr =  rule.IsValid(_comboBox.Text, _controlInfo.Items);
            try
            {
                // IsValid returns -1 for invalid text and otherwise an index into
                // _controlInfo.Items. The tooltip appears under the box for 1000 ms.
                if (IsErr == -1)
                {
                    _toolTip.Show(_controlInfo.Rule.ErrorMessage, _comboBox, 0, _comboBox.Height, 1000);
                    _comboBox.Text = this._oldValue;
                }
                else
                {
                     // The text is replaced by the item at that index, so index 2 gives the third
                     // item.
                     _comboBox.Text = _controlInfo.Items[IsErr];
                }
            }
            catch (Exception)
            {
               // Any exception here, such as an index outside Items, restores the text the box had
               // on entry.
               _comboBox.Text = this._oldValue;
            }

        }

        private void _combobox_GotFocus(object sender, EventArgs e)
        {
            this._oldValue = _comboBox.Text;

        }
        void _comboBox_DropDown(object sender, EventArgs e)
        {
            this._toolTip.Hide(_comboBox);
            // The "XXXXX" entry is removed on the first drop-down, and the first item is selected
            // in its place.
            if (this._comboBox.Items.Contains("XXXXX"))
            {
                this._comboBox.Items.Remove("XXXXX");
                this._comboBox.SelectedIndex = 0;
            }
        }
        private void combobox_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.Control)
            {
                if (e.KeyCode == Keys.Z || e.KeyCode == Keys.X || e.KeyCode == Keys.C ||e.KeyCode == Keys.V)
                {
                    _comandFlag = true;
                    return;
                }
            }
            _comandFlag = false;
        }
        private void combobox_KeyPress(object sender, KeyPressEventArgs e)
        {
           if (_comandFlag)
            {
                _comandFlag = false;
                return;
            }
            
            // The rule's IsValidKey result becomes Handled, so true drops the character. The
            // characters * < > - + are let through afterwards regardless.
            e.Handled = this._controlInfo.Rule.IsValidKey(e.KeyChar);
            char[] mast = "*<>-+".ToCharArray();
            if (mast.Contains(e.KeyChar))
            {
                e.Handled = false;
            }
            // Typing closes the list; KeyUp reopens it once the text becomes empty.
            _comboBox.DroppedDown = false;
        }

        private void combobox_KeyUp(object sender, KeyEventArgs e)
        {
            ComboBox c = (ComboBox)sender;
            if (string.IsNullOrEmpty(c.Text))
            {
                c.DroppedDown = true;
            }
        }
    }
}
