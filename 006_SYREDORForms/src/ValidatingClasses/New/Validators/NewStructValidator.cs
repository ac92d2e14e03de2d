/*
 * Binds the properties of a StructBase object of type T to an ordered set of WinForms controls,
 * each described by an IControlInfo entry, and checks their contents. The constructor fills each
 * combo box from its entry's Items, wraps combos, masked text boxes and numeric spinners in
 * support objects, then calls Reset to put defaults on screen. Set pushes a struct's property
 * values into the controls and keeps that struct as the current one. Get copies the control values
 * back into that same instance and returns it. Check validates what the controls show, while
 * CheckStruct validates a given object's values; both stop at the first failure and bring the
 * failing control into view. VALIDATOR entries hold a nested IValidator, so a property that is
 * itself a structure is handled by recursing into it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SYREDOR.Devices.Structures;
using SYREDOR.Forms.ValidatingClasses.New.ColumnsInfos;
using SYREDOR.Forms.ValidatingClasses.New.ControlInfos;
using SYREDOR.Forms.ValidatingClasses.ControlsSupportClasses;

namespace SYREDOR.Forms.ValidatingClasses.New.Validators
{
    /// <summary>
    /// Pairs by position: the n-th entry yielded by a struct's Properties goes with the n-th
    /// element of _controlInfos, so the constructor's argument order must match that enumeration.
    /// Get, Set and CheckStruct skip any properties past the last control info.
    /// </summary>
    public class NewStructValidator<T> : IValidator where T : StructBase
    {
        readonly IControlInfo[] _controlInfos;
        readonly ToolTip _toolTip;
        /// <summary>
        /// Starts as a fresh T, which needs a public parameterless constructor. After Set it is the
        /// caller's own object, so later Get calls write into that object rather than into a copy.
        /// </summary>
        T _currentStruct = Activator.CreateInstance<T>();
        /// <summary>
        /// These lists are filled only in the constructor, with one helper per combo box, masked
        /// text box and numeric spinner, each built with the shared tool tip.
        /// </summary>
        readonly List<ComboboxSupport> _comboboxSupports = new List<ComboboxSupport>();
        readonly List<TextboxSupport> _textboxSupports = new List<TextboxSupport>();
        readonly List<NumericUpDownSupport> _numericUpDownSupports = new List<NumericUpDownSupport>();
        public NewStructValidator(ToolTip toolTip, params IControlInfo[] controlInfos)
        {
            this._controlInfos = controlInfos;
            this._toolTip = toolTip;
            foreach (IControlInfo info in this._controlInfos)
            {
                // COLOR, VALIDATOR and CHEACK entries need no setup and continue straight to the
                // next entry. Column types without a case here, such as DEPENDENT_COMBO, get no
                // support object.
                switch (info.ColumnType)
                {
                    case ColumnsType.COLOR:
                        { }; continue;
                    case ColumnsType.VALIDATOR:
                        { }; continue;
                    case ColumnsType.CHEACK:
                        { }; continue;
                    case ColumnsType.COMBO:
                        {
                            ComboBox combo = (ComboBox)info.CurrentControl;
                            // Clearing first leaves the list holding exactly the entries of
                            // info.Items, in that order, before the support object attaches.
                            combo.Items.Clear();
                            combo.Items.AddRange(info.Items.ToArray());
                            this._comboboxSupports.Add(new ComboboxSupport(combo, info, toolTip));
                        }
                        break;
                    case ColumnsType.COMBO_MASTER:
                        {
                            ComboBox combo = (ComboBox)info.CurrentControl;
                            combo.Items.Clear();
                            combo.Items.AddRange(info.Items.ToArray());
                            // IndexDependentInStruct is an index into this same _controlInfos
                            // array, and the entry there must be a ControlInfoComboDependent or
                            // the cast throws. The support object receives both the dependent info
                            // and the master info.
                            this._comboboxSupports.Add(new ComboboxSupport(combo, (ControlInfoComboDependent)this._controlInfos[((ControlInfoComboMaster)info).IndexDependentInStruct], info, toolTip));
                        }
                        break;
                    case ColumnsType.MULTI_COMBO:
                        {
                            // For MULTI_COMBO, CurrentControl holds an array of combo boxes. Each
                            // box gets the same item list and its own support object.
                            ComboBox[] combo = (ComboBox[])info.CurrentControl;
                            foreach (ComboBox box in combo)
                            {
                                box.Items.Clear();
                                box.Items.AddRange(info.Items.ToArray());
                                this._comboboxSupports.Add(new ComboboxSupport(box, info, toolTip));
                            }
                        }
                        break;
                    case ColumnsType.TEXT:
                        {
                            MaskedTextBox textbox = (MaskedTextBox)info.CurrentControl;
                            this._textboxSupports.Add(new TextboxSupport(textbox,info,toolTip));
                        }
                        break;
                    case ColumnsType.UPDOWNTEXT:
                        {
                            NumericUpDown textbox = (NumericUpDown)info.CurrentControl;
                            this._numericUpDownSupports.Add(new NumericUpDownSupport(textbox, info, toolTip));
                        }
                        break;
                }
            }
            // Reset runs last, after every combo has its items, because it selects info.Items[0]
            // in each one.
            this.Reset();
        }
        /// <summary>
        /// Copies each control's value into the matching property of _currentStruct by reflection
        /// and returns that instance, not a new one. Example: with infos [TEXT, CHEACK] and a
        /// struct whose Properties yield two entries, the first property gets Rule.Parse of the box
        /// text and the second gets the check box's Checked state.
        /// </summary>
        public T Get()
        {
            int counter = 0;
            foreach (KeyValuePair<int, PropertyInfo> keyValuePair in this._currentStruct.Properties)
            {
                // Stops once properties outnumber control infos, so trailing properties keep
                // whatever value _currentStruct already had.
                if (this._controlInfos.Length <= counter)
                    break;
                // Column types without a case here, such as COLOR, leave their property untouched,
                // but counter still advances.
                switch (this._controlInfos[counter].ColumnType)
                {
                    case ColumnsType.CHEACK:
                        {
                            CheckBox box = (CheckBox)this._controlInfos[counter].CurrentControl;
                            keyValuePair.Value.SetValue(this._currentStruct, box.Checked, null);
                        }
                        break;
                    case ColumnsType.TEXT:
                        {
                            MaskedTextBox box = (MaskedTextBox)this._controlInfos[counter].CurrentControl;
                            // Converting the typed text to the property's type is left to the
                            // column's rule. SetValue throws if the parsed object does not fit the
                            // property type.
                            keyValuePair.Value.SetValue(this._currentStruct, this._controlInfos[counter].Rule.Parse(box.Text),  null);
                        }
                        break;
                    case ColumnsType.COMBO:
                    case ColumnsType.COMBO_MASTER:
                        {
                            ComboBox combo = (ComboBox)this._controlInfos[counter].CurrentControl;
                            keyValuePair.Value.SetValue(this._currentStruct,combo.SelectedItem,null);
                        }
                        break;
                    case ColumnsType.DEPENDENT_COMBO:
                        {
                            ComboBox combo = (ComboBox)this._controlInfos[counter].CurrentControl;
                            var t = combo.Text; //для принудительной установки на экран (в случае, когда задание соответствует сработке)
                            combo.SelectedItem = t;
                            // If nothing is selected after the assignment, this falls back to the
                            // first item, so a selection is present before the value is written.
                            if (combo.SelectedItem == null)
                            {
                                combo.SelectedIndex = 0;
                            }
                            keyValuePair.Value.SetValue(this._currentStruct, combo.SelectedItem);
                        }
                        break;
                    case ColumnsType.MULTI_COMBO:
                        {
                            ComboBox[] combos = (ComboBox[])this._controlInfos[counter].CurrentControl;
                            // Each box contributes its SelectedItem cast to string, in array
                            // order. A box with no selection yields null in that slot, and a
                            // non-string item makes the cast throw.
                            keyValuePair.Value.SetValue(this._currentStruct, combos.Select(combo => (String)combo.SelectedItem).ToArray());
                        }
                        break;
                    case ColumnsType.VALIDATOR:
                        {
                            IValidator validator = (IValidator)this._controlInfos[counter].CurrentControl;
                            // The nested validator builds the sub-structure, and the resulting
                            // object is assigned to this property.
                            keyValuePair.Value.SetValue(this._currentStruct, validator.Get());
                        }
                        break;
                    case ColumnsType.UPDOWNTEXT:
                        {
                            NumericUpDown numericUpDown = (NumericUpDown)this._controlInfos[counter].CurrentControl;
                            // NumericUpDown.Value is a decimal, so the property must accept a
                            // decimal for SetValue to succeed.
                            keyValuePair.Value.SetValue(this._currentStruct, numericUpDown.Value);
                        }
                        break;
                }
                counter++;
            }
            return this._currentStruct;
        }
        /// <summary>
        /// Stores data as the current struct before filling the controls, so a later Get writes
        /// back into this very object. Properties are read in the same positional order as in Get.
        /// No cast here is guarded, so a property whose type does not suit its column throws out of
        /// Set.
        /// </summary>
        public void Set(T data)
        {
            int counter = 0;
            this._currentStruct = data;
            foreach (KeyValuePair<int, PropertyInfo> keyValuePair in data.Properties)
            {
                if (this._controlInfos.Length <= counter)
                    break;
                switch (this._controlInfos[counter].ColumnType)
                {
                    case ColumnsType.CHEACK:
                        {
                            CheckBox box = (CheckBox)this._controlInfos[counter].CurrentControl;
                            // The property must hold a bool; the unboxing cast throws for any
                            // other type, including null.
                            box.Checked = (bool)keyValuePair.Value.GetValue(data,  null);
                        }
                        break;
                    case ColumnsType.TEXT:
                        {
                            MaskedTextBox box = (MaskedTextBox)this._controlInfos[counter].CurrentControl;
                            // The box shows the value's ToString form, which Get later turns back
                            // with Rule.Parse. A null property value throws here.
                            box.Text = keyValuePair.Value.GetValue(data, null).ToString();
                        }
                        break;
                    case ColumnsType.COMBO:
                    case ColumnsType.COMBO_MASTER:
                        {
                            ComboBox combo = (ComboBox)this._controlInfos[counter].CurrentControl;
                            string str = (string)keyValuePair.Value.GetValue(data, null);
                            // "XXXXX" is added to the list before it is selected, so the combo can
                            // show it even if info.Items lacks it; Check and CheckStruct reject
                            // this same value. Reset does not remove the added entry.
                            if(str == "XXXXX")
                            {
                                combo.Items.Add(str);
                            }
                            combo.SelectedItem = str;
                        }
                        break;
                    case ColumnsType.DEPENDENT_COMBO:
                        {
                            ComboBox combo = (ComboBox)this._controlInfos[counter].CurrentControl;
                            string str = (string)keyValuePair.Value.GetValue(data, null);
                            if(str == "XXXXX")
                            {
                                combo.Items.Add(str);
                            }
                            combo.SelectedItem = str;
                        }
                        break;
                    case ColumnsType.MULTI_COMBO:
                        {
                            ComboBox[] combo = (ComboBox[])this._controlInfos[counter].CurrentControl;
                            String[] strs = (String[])keyValuePair.Value.GetValue(data);
                            // The loop runs over the boxes, so the stored array needs at least as
                            // many strings as there are boxes. Box i shows strs[i].
                            for (int i = 0; i < combo.Length; i++)
                            {
                                if (strs[i] == "XXXXX")
                                {
                                    combo[i].Items.Add(strs[i]);
                                }
                                combo[i].SelectedItem = strs[i];
                            }
                        }
                        break;
                    case ColumnsType.VALIDATOR:
                        {
                            IValidator validator = (IValidator)this._controlInfos[counter].CurrentControl;
                            // At this point _currentStruct is data, so the nested validator
                            // receives this struct's sub-object.
                            validator.Set(keyValuePair.Value.GetValue(this._currentStruct, null));
                        }
                        break;
                    case ColumnsType.UPDOWNTEXT:
                        {
                            NumericUpDown box = (NumericUpDown)this._controlInfos[counter].CurrentControl;
                            // Convert.ToDecimal lets integer or floating-point properties feed the
                            // spinner. A value outside the spinner's Minimum..Maximum makes the
                            // Value setter throw.
                            box.Value = Convert.ToDecimal(keyValuePair.Value.GetValue(data, null));
                        }
                        break;
                }
                counter++;
            }
        }
        /// <summary>
        /// Reached through the IValidator interface, for example from a parent validator's
        /// VALIDATOR entry. It returns the same T instance as Get.
        /// </summary>
        object IValidator.Get()
        {
            return this.Get();
        }
        /// <summary>
        /// The cast throws InvalidCastException when data is not a T. Unlike Reset and the checks,
        /// nothing here catches it.
        /// </summary>
        public void Set(object data)
        {
	    this.Set((T) data);
        }
        /// <summary>
        /// Puts every control back to its default: check boxes unchecked, the rule's Min in text
        /// boxes and spinners, and the first item of info.Items in every combo. Nested validators
        /// reset themselves. Entries are handled in array order, and _currentStruct is left
        /// unchanged.
        /// </summary>
        public void Reset()
        {
            try
            {
                foreach (IControlInfo info in this._controlInfos)
                {
                    switch (info.ColumnType)
                    {
                        case ColumnsType.CHEACK:
                            {
                                CheckBox box = (CheckBox)info.CurrentControl;
                                box.Checked = false;
                            }
                            break;
                        case ColumnsType.TEXT:
                            {
                                MaskedTextBox box = (MaskedTextBox)info.CurrentControl;
                                // Example: a rule with Min 5 makes the box show "5".
                                box.Text = info.Rule.Min.ToString();
                            }
                            break;
                        case ColumnsType.COMBO:
                            {
                                ComboBox combo = (ComboBox)info.CurrentControl;
                                // Needs at least one item. An empty info.Items throws here, the
                                // catch below swallows it, and this control and every later one
                                // keep their previous state.
                                combo.SelectedItem = info.Items[0];
                            }
                            break;
                        case ColumnsType.COMBO_MASTER:
                            {
                                ComboBox combo = (ComboBox)info.CurrentControl;
                                combo.SelectedItem = info.Items[0];
                            }
                            break;
                        case ColumnsType.DEPENDENT_COMBO:
                            {
                                ComboBox combo = (ComboBox)info.CurrentControl;
                                combo.SelectedItem = info.Items[0];
                            }
                            break;
                        case ColumnsType.MULTI_COMBO:
                            {
                                ComboBox[] combo = (ComboBox[])info.CurrentControl;
                                foreach (ComboBox box in combo)
                                {
                                    box.SelectedItem = info.Items[0];
                                }
                            }
                            break;
                        case ColumnsType.VALIDATOR:
                            {
                                IValidator validator = (IValidator)info.CurrentControl;
                                validator.Reset();
                            }
                            break;
                        case ColumnsType.UPDOWNTEXT:
                            {
                                NumericUpDown box = (NumericUpDown)info.CurrentControl;
                                // A Min outside the spinner's Minimum..Maximum throws, which
                                // likewise ends the reset early.
                                box.Value = Convert.ToDecimal(info.Rule.Min);
                            }
                            break;
                    }
                }
            }
            catch (Exception)
            {
                // Failures are reported only when Validator.DEBUG is true; otherwise Reset returns
                // silently.
                if (Validator.DEBUG)
                    MessageBox.Show($"Ошибка в StructValidator.{nameof(this.Reset)}() для класса {typeof(T)}");
            }
        }
        /// <summary>
        /// Overload that discards any message produced by nested validators.
        /// </summary>
        public bool Check(bool write = true)
        {
            string message;
            return this.Check(out message, write);
        }
        /// <summary>
        /// Checks what the controls currently show, entry by entry in array order. It returns false
        /// at the first invalid entry after passing that control to Validator.ShowControl. message
        /// is set only by a nested validator; this level leaves it null, and write is only passed
        /// on to nested validators. Any exception, such as a combo with no selection, is caught and
        /// turned into false.
        /// </summary>
        public bool Check(out string message, bool write)
        {
            message = null;
            try
            {
                foreach (IControlInfo controlInfo in _controlInfos)
                {
                    switch (controlInfo.ColumnType)
                    {
                        case ColumnsType.CHEACK:
                            {
                            }; break;
                        case ColumnsType.TEXT:
                            {
                                // Example: with Min 0 and Max 100, text that Rule.IsValid rejects
                                // turns the box red and shows the tool tip "Диапазон 0 .. 100"
                                // just below the control, offset by its height.
                                if (!controlInfo.Rule.IsValid(((MaskedTextBox)controlInfo.CurrentControl).Text))
                                {
                                    var control = (Control)controlInfo.CurrentControl;
                                    control.BackColor = System.Drawing.Color.Red;
                                    Validator.ShowControl(control);
                                    this._toolTip.Show(string.Empty, control, 0);
                                    this._toolTip.Show($"Диапазон {controlInfo.Rule.Min} .. {controlInfo.Rule.Max}", control, 0, control.Height);
                                    return false;
                                }
                            }; break;
                        case ColumnsType.COMBO:
                        case ColumnsType.COMBO_MASTER:
                            {
                                // SelectedItem is null when nothing is selected, so ToString
                                // throws and the catch returns false.
                                string value = ((ComboBox)controlInfo.CurrentControl).SelectedItem.ToString();
                                if (value == "XXXXX")
                                {
                                    Validator.ShowControl((Control)controlInfo.CurrentControl);
                                    return false;
                                }
                            } break;
                        case ColumnsType.DEPENDENT_COMBO:
                            {
                                var control = (ComboBox)controlInfo.CurrentControl;
                                var text = control.Text;
                                // Tests the typed text, not SelectedItem, so the text must equal
                                // one of the list's items.
                                if (!control.Items.Contains(text))
                                {
                                    Validator.ShowControl((Control)controlInfo.CurrentControl);
                                    return false;
                                }
                                if (text == "XXXXX")
                                {
                                    Validator.ShowControl((Control)controlInfo.CurrentControl);
                                    return false;
                                }
                            }
                            break;
                        case ColumnsType.MULTI_COMBO:
                            {
                                ComboBox[] combos = (ComboBox[])controlInfo.CurrentControl;
                                string[] values = combos.Select(combo => (String)combo.SelectedItem).ToArray();
                                // The first box holding "XXXXX" is the one brought into view.
                                // Boxes with no selection give null and pass.
                                for (int i = 0; i < values.Length; i++)
                                {
                                    if (values[i] == "XXXXX")
                                    {
                                        Validator.ShowControl((Control)combos[i]);
                                        return false;
                                    }
                                }
                            }
                            break;
                        case ColumnsType.VALIDATOR:
                            {
                                IValidator validator = (IValidator)controlInfo.CurrentControl;
                                // The nested validator's message goes straight into this method's
                                // out parameter, and a failure there stops the loop.
                                var isValid = validator.Check(out message, write);
                                if (!isValid)
                                {
                                    return false;
                                }
                            } break;
                    }
                }
                // Reaching here means no entry failed; CHEACK entries and column types without a
                // case never fail.
                return true;
            }
            catch (Exception)
            {
                if (Validator.DEBUG)
                    MessageBox.Show($"Ошибка в {nameof(NewStructValidator<T>)}.{nameof(CheckStruct)}(object data)");
                return false;
            }
        }
        /// <summary>
        /// Validates the property values of data rather than what the controls show, pairing
        /// properties with control infos by position as Get does; controls serve only to mark where
        /// a failure is. visible is not read at this level; it is only passed to nested validators
        /// along with write. A data that is not a T, or a null value in a TEXT column, throws and
        /// is reported as false.
        /// </summary>
        public bool CheckStruct(object data, bool write, bool visible)
        {
            try
            {
                int counter = 0;
                T t = (T)data;
                foreach (KeyValuePair<int, PropertyInfo> keyValuePair in t.Properties)
                {
                    if (counter >= this._controlInfos.Length)
                        break;
                    switch (this._controlInfos[counter].ColumnType)
                    {
                        case ColumnsType.CHEACK:
                            { }; break;
                        case ColumnsType.TEXT:
                            {
                                // The property value is validated in its ToString form, the same
                                // text that Set would put into the box.
                                if (!this._controlInfos[counter].Rule.IsValid(keyValuePair.Value.GetValue(data, null).ToString()))
                                {
                                    Control control = (Control)this._controlInfos[counter].CurrentControl;
                                    Validator.ShowControl(control);
                                    // Uses the same red background and range tool tip as Check,
                                    // placed on the control paired with this property, whatever
                                    // that control currently shows.
                                    control.BackColor = System.Drawing.Color.Red;
                                    this._toolTip.Show(string.Empty, control, 0);
                                    this._toolTip.Show($"Диапазон {this._controlInfos[counter].Rule.Min} .. {this._controlInfos[counter].Rule.Max}", control, 0, control.Height);
                                    return false;
                                }
                            }; break;
                        case ColumnsType.COMBO:
                        // Unlike Check, a DEPENDENT_COMBO is only tested against "XXXXX" here;
                        // membership in the combo's list is not checked.
                        case ColumnsType.DEPENDENT_COMBO:
                        case ColumnsType.COMBO_MASTER:
                            {
                                string value = (string)keyValuePair.Value.GetValue(data, null);
                                if (value == "XXXXX")
                                {
                                    Validator.ShowControl((Control)this._controlInfos[counter].CurrentControl);
                                    return false;
                                }
                            }
                            break;
                        case ColumnsType.MULTI_COMBO:
                            {
                                ComboBox[] combos = (ComboBox[])this._controlInfos[counter].CurrentControl;
                                // This branch reads the values in data; the boxes only show where an error is.
                                string[] values = (String[])keyValuePair.Value.GetValue(data, null);
                                // Stops at the first "XXXXX", and its index selects which box is
                                // brought into view.
                                for (int i = 0; i < values.Length; i++)
                                {
                                    if (values[i] == "XXXXX")
                                    {
                                        Validator.ShowControl((Control)combos[i]);
                                        return false;
                                    }
                                }
                            }
                            break;
                        case ColumnsType.VALIDATOR:
                            {
                                IValidator validator = (IValidator)this._controlInfos[counter].CurrentControl;
                                // The nested value is taken from data.
                                bool isValid = validator.CheckStruct(keyValuePair.Value.GetValue(data, null), write, visible);
                                if (!isValid)
                                {
                                    return false;
                                }
                            } break;
                    }
                    // counter advances for every property, including CHEACK and column types
                    // without a case, which keeps the pairing with _controlInfos in step.
                    counter++;
                }
                return true;
            }
            catch (Exception)
            {
                if (Validator.DEBUG)
                    MessageBox.Show($"Ошибка в {nameof(NewStructValidator<T>)}.{nameof(CheckStruct)}(object data)");
                return false;
            }
        }

    }
}
