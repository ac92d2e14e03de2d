namespace SYREDOR.NShape.WinFormsUI
{
	partial class ListForm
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
			if (disposing && (components != null))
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
			this._discretsGroupBox = new System.Windows.Forms.GroupBox();
			this._countTextBox = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.Cancel = new System.Windows.Forms.Button();
			this.Ok = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// _discretsGroupBox
			// 
			this._discretsGroupBox.Location = new System.Drawing.Point(12, 32);
			this._discretsGroupBox.Name = "_discretsGroupBox";
			this._discretsGroupBox.Size = new System.Drawing.Size(609, 383);
			this._discretsGroupBox.TabIndex = 0;
			this._discretsGroupBox.TabStop = false;
			// 
			// _countTextBox
			// 
			this._countTextBox.Location = new System.Drawing.Point(119, 6);
			this._countTextBox.MaxLength = 2;
			this._countTextBox.Name = "_countTextBox";
			this._countTextBox.Size = new System.Drawing.Size(36, 20);
			this._countTextBox.TabIndex = 1;
			this._countTextBox.TextChanged += new System.EventHandler(this._countTextBox_TextChanged);
			this._countTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this._textBox_KeyPress);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(101, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "Количество строк:";
			// 
			// Cancel
			// 
			this.Cancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Cancel.Location = new System.Drawing.Point(229, 421);
			this.Cancel.Name = "Cancel";
			this.Cancel.Size = new System.Drawing.Size(80, 24);
			this.Cancel.TabIndex = 19;
			this.Cancel.Text = "Отмена";
			this.Cancel.UseVisualStyleBackColor = true;
			this.Cancel.Click += new System.EventHandler(this.Cancel_Click);
			// 
			// Ok
			// 
			this.Ok.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.Ok.Location = new System.Drawing.Point(315, 421);
			this.Ok.Name = "Ok";
			this.Ok.Size = new System.Drawing.Size(80, 24);
			this.Ok.TabIndex = 18;
			this.Ok.Text = "Принять";
			this.Ok.UseVisualStyleBackColor = true;
			this.Ok.Click += new System.EventHandler(this.Ok_Click);
			// 
			// ListForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(633, 450);
			this.Controls.Add(this._countTextBox);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.Cancel);
			this.Controls.Add(this.Ok);
			this.Controls.Add(this._discretsGroupBox);
			this.Name = "ListForm";
			this.Text = "ListForm";
			this.Shown += new System.EventHandler(this.ListForm_Shown);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.GroupBox _discretsGroupBox;
		private System.Windows.Forms.TextBox _countTextBox;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button Cancel;
		private System.Windows.Forms.Button Ok;


	}
}
