namespace SYREDOR.NShape.WinFormsUI
{
	partial class NewDiagramForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SourceNameTextBox = new System.Windows.Forms.TextBox();
			this.OkButton = new System.Windows.Forms.Button();
			this.CancelButton = new System.Windows.Forms.Button();
			this.labelSchematicName = new System.Windows.Forms.Label();
			this.labelFormat = new System.Windows.Forms.Label();
			this.sheetFormatCombo = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// SourceNameTextBox
			// 
			this.SourceNameTextBox.Location = new System.Drawing.Point(112, 5);
			this.SourceNameTextBox.Name = "SourceNameTextBox";
			this.SourceNameTextBox.Size = new System.Drawing.Size(158, 20);
			this.SourceNameTextBox.TabIndex = 0;
			// 
			// OkButton
			// 
			this.OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OkButton.Location = new System.Drawing.Point(10, 58);
			this.OkButton.Name = "OkButton";
			this.OkButton.Size = new System.Drawing.Size(125, 23);
			this.OkButton.TabIndex = 1;
			this.OkButton.Text = "Создать";
			this.OkButton.UseVisualStyleBackColor = true;
			this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
			// 
			// CancelButton
			// 
			this.CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelButton.Location = new System.Drawing.Point(146, 58);
			this.CancelButton.Name = "CancelButton";
			this.CancelButton.Size = new System.Drawing.Size(127, 23);
			this.CancelButton.TabIndex = 2;
			this.CancelButton.Text = "Отмена";
			this.CancelButton.UseVisualStyleBackColor = true;
			this.CancelButton.Click += new System.EventHandler(this.CancelButton_Click);
			// 
			// labelSchematicName
			// 
			this.labelSchematicName.AutoSize = true;
			this.labelSchematicName.Location = new System.Drawing.Point(16, 9);
			this.labelSchematicName.Name = "labelSchematicName";
			this.labelSchematicName.Size = new System.Drawing.Size(93, 13);
			this.labelSchematicName.TabIndex = 3;
			this.labelSchematicName.Text = "Название схемы";
			// 
			// labelFormat
			// 
			this.labelFormat.AutoSize = true;
			this.labelFormat.Location = new System.Drawing.Point(16, 32);
			this.labelFormat.Name = "labelFormat";
			this.labelFormat.Size = new System.Drawing.Size(84, 13);
			this.labelFormat.TabIndex = 4;
			this.labelFormat.Text = "Формат листа ";
			this.labelFormat.Visible = false;
			// 
			// sheetFormatCombo
			// 
			this.sheetFormatCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.sheetFormatCombo.FormattingEnabled = true;
			this.sheetFormatCombo.Items.AddRange(new object[] {
            "A4 - Альбомный",
            "A4 - Портретный",
            "A3 - Альбомный",
            "A3 - Портретный",
            "A2 - Альбомный",
            "A2 - Портретный",
            "A1 - Альбомный",
            "A1 - Портретный",
            "A0 - Альбомный",
            "A0 - Портретный"});
			this.sheetFormatCombo.Location = new System.Drawing.Point(112, 32);
			this.sheetFormatCombo.Name = "sheetFormatCombo";
			this.sheetFormatCombo.Size = new System.Drawing.Size(158, 21);
			this.sheetFormatCombo.TabIndex = 5;
			this.sheetFormatCombo.Visible = false;
			// 
			// NewDiagramForm
			// 
			this.AcceptButton = this.OkButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.ClientSize = new System.Drawing.Size(282, 88);
			this.ControlBox = false;
			this.Controls.Add(this.sheetFormatCombo);
			this.Controls.Add(this.labelFormat);
			this.Controls.Add(this.labelSchematicName);
			this.Controls.Add(this.CancelButton);
			this.Controls.Add(this.OkButton);
			this.Controls.Add(this.SourceNameTextBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "NewDiagramForm";
			this.Text = "Новый документ";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.TextBox SourceNameTextBox;
		private System.Windows.Forms.Button OkButton;
		private System.Windows.Forms.Button CancelButton;
		private System.Windows.Forms.Label labelSchematicName;
		private System.Windows.Forms.Label labelFormat;
		private System.Windows.Forms.ComboBox sheetFormatCombo;

	}
}
