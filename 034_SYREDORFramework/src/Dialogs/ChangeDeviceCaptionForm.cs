/*
 * Dialog with a single text box that starts with the given caption. After the dialog closes, the
 * caller reads Caption, which returns whatever the box holds then.
 */
using System.Windows.Forms;

namespace SYREDOR.Framework
{
    /// <summary>
    /// Смена подписи устройства в дереве
    /// </summary>
    public class ChangeDeviceCaptionForm : DialogBase
    {
        private readonly TextBox _caption;

        public ChangeDeviceCaptionForm(string caption) : base("Подпись устройства")
        {
            _caption = AddField("Подпись", new TextBox { Text = caption });
        }

        public string Caption => _caption.Text;
    }
}
