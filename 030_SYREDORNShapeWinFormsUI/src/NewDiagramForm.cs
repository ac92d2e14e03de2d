/*
 * Dialog that asks for a new diagram name; both buttons hide the form and carry a DialogResult, so
 * the caller reads NameOfSchema after ShowDialog returns.
 */
using System;
using System.Windows.Forms;

namespace SYREDOR.NShape.WinFormsUI
{
	public partial class NewDiagramForm : Form
	{
		public NewDiagramForm()
		{
			this.InitializeComponent();
			this.OkButton.DialogResult = DialogResult.OK;
			this.CancelButton.DialogResult = DialogResult.Cancel;
			this.sheetFormatCombo.SelectedIndex = 0;
		}

		private string _nameOfSchema;

		public string NameOfSchema
		{
			get { return this._nameOfSchema; }
			set { this._nameOfSchema = value; }
		}

		private void CancelButton_Click(object sender, EventArgs e)
		{
			this.Hide();
		}

		private void OkButton_Click(object sender, EventArgs e)
		{
			this._nameOfSchema = this.SourceNameTextBox.Text;
			// A blank or whitespace-only name falls back to "Диаграмма".
			if(this._nameOfSchema.Trim() == "")
			{
				this._nameOfSchema = "Диаграмма";
			}
			this.Hide();
		}
	}
}
