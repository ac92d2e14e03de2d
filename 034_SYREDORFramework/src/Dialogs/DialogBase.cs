/*
 * Base for modal dialogs. Each AddField call stacks a label and its control in a new row, then
 * moves the OK and Cancel buttons and resizes the window so they stay below the last row. Enter
 * and Escape act as OK and Cancel through AcceptButton and CancelButton.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SYREDOR.Framework
{
    /// <summary>
    /// Общая основа диалогов главного окна: подписанные поля в столбик и кнопки ОК/Отмена
    /// </summary>
    public class DialogBase : Form
    {
        private readonly Button _ok = new Button { Text = "ОК", DialogResult = DialogResult.OK, Size = new Size(75, 23) };
        private readonly Button _cancel = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel, Size = new Size(75, 23) };
        private int _rows;

        public DialogBase(string title)
        {
            this.Text = title;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.AcceptButton = _ok;
            this.CancelButton = _cancel;
            this.Controls.Add(_ok);
            this.Controls.Add(_cancel);
            PlaceButtons();
        }

        protected T AddField<T>(string label, T control) where T : Control
        {
            // Rows are 28 pixels apart, starting at 12. The third field (_rows 2) lands at y 68,
            // and its label sits 3 pixels lower to line up with the control's text.
            int y = 12 + 28 * _rows++;
            this.Controls.Add(new Label { Text = label, Location = new Point(12, y + 3), AutoSize = true });
            control.Location = new Point(120, y);
            control.Width = 220;
            this.Controls.Add(control);
            PlaceButtons();
            return control;
        }

        private void PlaceButtons()
        {
            // With two fields the buttons sit at 12+56+8 = 76 and the client height is 76+35 =
            // 111.
            int y = 12 + 28 * _rows + 8;
            _ok.Location = new Point(184, y);
            _cancel.Location = new Point(265, y);
            this.ClientSize = new Size(352, y + 35);
        }
    }
}
