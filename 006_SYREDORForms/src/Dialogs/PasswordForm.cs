/*
 * Prompts for the device password in a modal dialog; the caller reads Password after it closes.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SYREDOR.Forms
{
    /// <summary>
    /// Asks for the device password.
    /// </summary>
    public class PasswordForm : Form
    {
        private readonly TextBox _passwordBox;

        public PasswordForm()
        {
            Label label = new Label { Text = "Введите пароль:", Location = new Point(12, 12), AutoSize = true };
            // The system password character masks the typed text.
            this._passwordBox = new TextBox { Location = new Point(12, 32), Size = new Size(220, 20), UseSystemPasswordChar = true };
            // DialogResult on both buttons, with AcceptButton and CancelButton, closes the dialog
            // on click, Enter or Escape.
            Button okButton = new Button { Text = "OK", Location = new Point(76, 62), Size = new Size(75, 23), DialogResult = DialogResult.OK };
            Button cancelButton = new Button { Text = "Отмена", Location = new Point(157, 62), Size = new Size(75, 23), DialogResult = DialogResult.Cancel };
            this.Controls.AddRange(new Control[] { label, this._passwordBox, okButton, cancelButton });
            this.AcceptButton = okButton;
            this.CancelButton = cancelButton;
            this.ClientSize = new Size(244, 95);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Пароль";
            // Runs each time the window is shown, so a reused instance does not keep the previous
            // password and typing goes straight to the box.
            this.Shown += (sender, e) =>
            {
                this._passwordBox.Clear();
                this._passwordBox.Focus();
            };
        }

        /// <summary>
        /// Read after the dialog closes; when Cancel was pressed it still holds whatever was typed.
        /// </summary>
        public string Password => this._passwordBox.Text;
    }
}
