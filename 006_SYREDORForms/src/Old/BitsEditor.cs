/*
 * Drop-down editor for a BitArray property: it lists one check box per bit, numbered from 1, and
 * waits until the drop-down closes. It then builds a new BitArray of the same length from the
 * boxes. Any other value, or a host without the editor service, is returned untouched.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace SYREDOR.Forms.Old
{
    /// <summary>
    /// Edits a bit set in the property grid as a drop-down list of numbered check boxes.
    /// </summary>
    public class BitsEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService service = provider?.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            if (service == null || !(value is BitArray bits))
            {
                return value;
            }
            // The list is tall enough for up to 16 rows of 16 pixels plus a margin; a longer set
            // scrolls.
            CheckedListBox list = new CheckedListBox { CheckOnClick = true, BorderStyle = BorderStyle.None, Height = Math.Min(bits.Count, 16) * 16 + 4 };
            for (int i = 0; i < bits.Count; i++)
            {
                list.Items.Add((i + 1).ToString(), bits[i]);
            }
            // DropDownControl blocks until the drop-down closes, so the boxes read below hold the
            // user's choice.
            service.DropDownControl(list);
            // A fresh array is returned instead of changing bits in place.
            BitArray result = new BitArray(bits.Count);
            for (int i = 0; i < bits.Count; i++)
            {
                result[i] = list.GetItemChecked(i);
            }
            return result;
        }
    }
}
