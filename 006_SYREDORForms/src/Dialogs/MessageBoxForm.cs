using System;
using System.Drawing;
using System.Windows.Forms;

namespace SYREDOR.Forms
{
    /// <summary>
    /// Progress window of a long exchange: a message, a progress bar and an OK button that appears
    /// with the result. ShowMessage shows it without blocking, ShowDialog blocks until OK.
    /// </summary>
    public class MessageBoxForm : Form
    {
        private readonly Label _messageLabel;
        private readonly ProgressBar _progressBar;
        private readonly Button _okButton;

        public MessageBoxForm()
        {
            this._messageLabel = new Label { Location = new Point(12, 9), Size = new Size(360, 60) };
            this._progressBar = new ProgressBar { Location = new Point(12, 75), Size = new Size(360, 20), Step = 1 };
            this._okButton = new Button { Text = "OK", Location = new Point(297, 104), Size = new Size(75, 23), Visible = false };
            this._okButton.Click += (sender, e) => this.Close();
            this.Controls.AddRange(new Control[] { this._messageLabel, this._progressBar, this._okButton });
            this.ClientSize = new Size(384, 136);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ControlBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
        }

        public string Caption
        {
            get { return this.Text; }
            set { this.Text = value; }
        }

        public bool OkBtnVisibility
        {
            get { return this._okButton.Visible; }
            set { this._okButton.Visible = value; }
        }

        /// <summary>
        /// Marks the coming result as an error: ShowResultMessage then writes it in red.
        /// </summary>
        public bool Fail { get; set; }

        public void SetProgressBarStyle(ProgressBarStyle style)
        {
            this._progressBar.Style = style;
            this._progressBar.Value = 0;
        }

        public void SetMaxProgramBar(int maximum)
        {
            this._progressBar.Maximum = maximum;
            this._progressBar.Value = 0;
        }

        /// <summary>
        /// One exchange done: one step of the bar.
        /// </summary>
        public void ProgramExchangeOk()
        {
            this._progressBar.PerformStep();
        }

        private void SetMessage(string message)
        {
            this._messageLabel.ForeColor = SystemColors.ControlText;
            this._messageLabel.Text = message;
        }

        /// <summary>
        /// Shows the message without blocking; an open window only gets the new text.
        /// </summary>
        public void ShowMessage(string message)
        {
            this.SetMessage(message);
            if (!this.Visible)
            {
                this.Show();
            }
            this.Refresh();
        }

        /// <summary>
        /// Shows the message and blocks until OK; an open window only gets the new text.
        /// </summary>
        public DialogResult ShowDialog(string message)
        {
            this.SetMessage(message);
            return this.Visible ? DialogResult.None : this.ShowDialog();
        }

        /// <summary>
        /// The end of the exchange: the result text, a full bar and the OK button.
        /// </summary>
        public void ShowResultMessage(string message)
        {
            this.SetMessage(message);
            if (this.Fail)
            {
                this._messageLabel.ForeColor = Color.Red;
                this.Fail = false;
            }
            this._progressBar.Style = ProgressBarStyle.Blocks;
            this._progressBar.Value = this._progressBar.Maximum;
            this._okButton.Visible = true;
            if (!this.Visible)
            {
                this.Show();
            }
        }

        /// <summary>
        /// The window is reused: closing a window shown without blocking only hides it; a modal one
        /// closes, so that ShowDialog returns and the owner windows are enabled again.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing && !this.Modal)
            {
                e.Cancel = true;
                this.Hide();
            }
            base.OnFormClosing(e);
        }
    }
}
