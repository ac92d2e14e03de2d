/*
 * Modal chooser whose two group buttons share one click handler: each button carries its
 * ExportGroup in Tag. The handler copies that value into Group and closes the dialog with OK.
 * Cancel, which Esc also triggers through CancelButton, closes with Cancel and leaves Group at its
 * default, so callers should read Group only after OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SYREDOR.Forms.Export
{
    /// <summary>
    /// Modal dialog where the operator picks the main group alone or the main and reserve groups.
    /// </summary>
    public class ExportSelectForm : Form
    {
        public ExportGroup Group { get; private set; }

        public ExportSelectForm()
        {
            Button mainButton = new Button { Text = "Основная группа", Location = new Point(12, 12), Size = new Size(260, 23), Tag = ExportGroup.MAIN };
            Button reserveButton = new Button { Text = "Основная и резервная группы", Location = new Point(12, 41), Size = new Size(260, 23), Tag = ExportGroup.MAIN_RESERVE };
            Button cancelButton = new Button { Text = "Отмена", Location = new Point(12, 70), Size = new Size(260, 23), DialogResult = DialogResult.Cancel };
            mainButton.Click += this.GroupButton_Click;
            reserveButton.Click += this.GroupButton_Click;
            this.Controls.AddRange(new Control[] { mainButton, reserveButton, cancelButton });
            this.CancelButton = cancelButton;
            this.ClientSize = new Size(284, 105);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Сохранение уставок";
        }

        private void GroupButton_Click(object sender, EventArgs e)
        {
            // The cast works only because this handler is attached to just the two buttons whose
            // Tag holds an ExportGroup; setting DialogResult on a modal form closes it.
            this.Group = (ExportGroup)((Button)sender).Tag;
            this.DialogResult = DialogResult.OK;
        }
    }
}
