/*
 * Prompts for a scene name and its length in milliseconds; the caller reads NameScene and Time
 * after the dialog closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SYREDOR.Forms
{
    /// <summary>
    /// Asks for the name of an emulation scene and how long it lasts, in ms.
    /// </summary>
    public class ScenesForm : Form
    {
        private readonly TextBox _nameBox;
        private readonly NumericUpDown _timeBox;

        public ScenesForm()
        {
            Label nameLabel = new Label { Text = "Название сценария:", Location = new Point(12, 12), AutoSize = true };
            // A default name so that OK works without typing.
            this._nameBox = new TextBox { Location = new Point(12, 30), Size = new Size(220, 20), Text = "Сценарий" };
            Label timeLabel = new Label { Text = "Время, мс:", Location = new Point(12, 58), AutoSize = true };
            // The range is 1 to 3600000 ms, one hour, with a default of 1000 ms.
            this._timeBox = new NumericUpDown { Location = new Point(12, 76), Size = new Size(220, 20), Minimum = 1, Maximum = 3600000, Value = 1000 };
            Button okButton = new Button { Text = "OK", Location = new Point(76, 106), Size = new Size(75, 23), DialogResult = DialogResult.OK };
            Button cancelButton = new Button { Text = "Отмена", Location = new Point(157, 106), Size = new Size(75, 23), DialogResult = DialogResult.Cancel };
            this.Controls.AddRange(new Control[] { nameLabel, this._nameBox, timeLabel, this._timeBox, okButton, cancelButton });
            this.AcceptButton = okButton;
            this.CancelButton = cancelButton;
            this.ClientSize = new Size(244, 140);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Новый сценарий";
        }

        /// <summary>
        /// The text is returned as typed: not trimmed, and possibly empty.
        /// </summary>
        public string NameScene => this._nameBox.Text;

        /// <summary>
        /// The box shows no decimal places, and the maximum 3600000 fits in an int, so the
        /// conversion does not overflow.
        /// </summary>
        public int Time => Convert.ToInt32(this._timeBox.Value);
    }
}
