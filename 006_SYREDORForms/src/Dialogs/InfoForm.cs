/*
 * Shows one message with an OK button in a fixed window, and holds the texts of messages for the
 * logic-program pages.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SYREDOR.Forms
{
    /// <summary>
    /// A window with one message and an OK button.
    /// </summary>
    public class InfoForm : Form
    {
        public InfoForm(string message)
        {
            // The label has a fixed 360x60 size, so long text wraps and whatever exceeds the
            // height is clipped.
            Label label = new Label { Text = message, Location = new Point(12, 12), Size = new Size(360, 60) };
            Button okButton = new Button { Text = "OK", Location = new Point(297, 78), Size = new Size(75, 23), DialogResult = DialogResult.OK };
            // DialogResult only closes a modal dialog; the explicit Close also closes a window
            // opened with Show.
            okButton.Click += (sender, e) => this.Close();
            this.Controls.AddRange(new Control[] { label, okButton });
            this.AcceptButton = okButton;
            this.ClientSize = new Size(384, 110);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Информация";
        }
    }

    /// <summary>
    /// Messages shown by the logic-program pages.
    /// </summary>
    public static class Message
    {
        /// <summary>
        /// Constants, so pages share one wording of each message.
        /// </summary>
        public const string SoftSignalNotGot767NoFblock = "Обмен логической программой через порт USB невозможен. Используйте другой порт устройства.";
        public const string SoftSignalNotGotAsuTP = "Обмен логической программой через порт АСУ ТП возможен только на скорости 921600 бод.";
    }
}
