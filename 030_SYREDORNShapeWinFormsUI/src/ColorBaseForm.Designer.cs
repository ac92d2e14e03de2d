namespace SYREDOR.NShape.WinFormsUI
{
	partial class ColorBaseForm
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button Cancel;
		private System.Windows.Forms.Button Ok;
		private System.Windows.Forms.ColorDialog colorDialog;
		private System.Windows.Forms.TextBox _colorBackground;
		private System.Windows.Forms.TextBox _colorLine;
		private System.Windows.Forms.TextBox _colorText;
		private System.Windows.Forms.TextBox _colorOff;
		private System.Windows.Forms.TextBox _colorOn;
		private System.Windows.Forms.TextBox _colorInterPos;
		private System.Windows.Forms.Button _colorInterPosButton;
		private System.Windows.Forms.Button _colorOnButton;
		private System.Windows.Forms.Button _colorOffButton;
		private System.Windows.Forms.Button _colorTextButton;
		private System.Windows.Forms.Button _colorLineButton;
		private System.Windows.Forms.Button _colorBackgroundButton;
		private System.Windows.Forms.ComboBox _baseComboBox;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Button _defaultButton;

		/// <summary>
		/// Обязательная переменная конструктора.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Освободить все используемые ресурсы.
		/// </summary>
		/// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Код, автоматически созданный конструктором форм Windows

		/// <summary>
		/// Обязательный метод для поддержки конструктора - не изменяйте
		/// содержимое данного метода при помощи редактора кода.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this._colorInterPosButton = new System.Windows.Forms.Button();
			this._colorOnButton = new System.Windows.Forms.Button();
			this._colorOffButton = new System.Windows.Forms.Button();
			this._colorTextButton = new System.Windows.Forms.Button();
			this._colorLineButton = new System.Windows.Forms.Button();
			this._colorBackgroundButton = new System.Windows.Forms.Button();
			this._colorLine = new System.Windows.Forms.TextBox();
			this._colorText = new System.Windows.Forms.TextBox();
			this._colorOff = new System.Windows.Forms.TextBox();
			this._colorOn = new System.Windows.Forms.TextBox();
			this._colorInterPos = new System.Windows.Forms.TextBox();
			this._colorBackground = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.Cancel = new System.Windows.Forms.Button();
			this.Ok = new System.Windows.Forms.Button();
			this.colorDialog = new System.Windows.Forms.ColorDialog();
			this._baseComboBox = new System.Windows.Forms.ComboBox();
			this.label7 = new System.Windows.Forms.Label();
			this._defaultButton = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this._colorInterPosButton);
			this.groupBox1.Controls.Add(this._colorOnButton);
			this.groupBox1.Controls.Add(this._colorOffButton);
			this.groupBox1.Controls.Add(this._colorTextButton);
			this.groupBox1.Controls.Add(this._colorLineButton);
			this.groupBox1.Controls.Add(this._colorBackgroundButton);
			this.groupBox1.Controls.Add(this._colorLine);
			this.groupBox1.Controls.Add(this._colorText);
			this.groupBox1.Controls.Add(this._colorOff);
			this.groupBox1.Controls.Add(this._colorOn);
			this.groupBox1.Controls.Add(this._colorInterPos);
			this.groupBox1.Controls.Add(this._colorBackground);
			this.groupBox1.Controls.Add(this.label6);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Location = new System.Drawing.Point(12, 36);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(444, 162);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			// 
			// _colorInterPosButton
			// 
			this._colorInterPosButton.Location = new System.Drawing.Point(342, 131);
			this._colorInterPosButton.Name = "_colorInterPosButton";
			this._colorInterPosButton.Size = new System.Drawing.Size(96, 23);
			this._colorInterPosButton.TabIndex = 23;
			this._colorInterPosButton.Tag = "InterPos";
			this._colorInterPosButton.Text = "Установить";
			this._colorInterPosButton.UseVisualStyleBackColor = true;
			this._colorInterPosButton.Click += new System.EventHandler(this._colorButton_Click);
			// 
			// _colorOnButton
			// 
			this._colorOnButton.Location = new System.Drawing.Point(342, 107);
			this._colorOnButton.Name = "_colorOnButton";
			this._colorOnButton.Size = new System.Drawing.Size(96, 23);
			this._colorOnButton.TabIndex = 22;
			this._colorOnButton.Tag = "On";
			this._colorOnButton.Text = "Установить";
			this._colorOnButton.UseVisualStyleBackColor = true;
			this._colorOnButton.Click += new System.EventHandler(this._colorButton_Click);
			// 
			// _colorOffButton
			// 
			this._colorOffButton.Location = new System.Drawing.Point(342, 83);
			this._colorOffButton.Name = "_colorOffButton";
			this._colorOffButton.Size = new System.Drawing.Size(96, 23);
			this._colorOffButton.TabIndex = 21;
			this._colorOffButton.Tag = "Off";
			this._colorOffButton.Text = "Установить";
			this._colorOffButton.UseVisualStyleBackColor = true;
			this._colorOffButton.Click += new System.EventHandler(this._colorButton_Click);
			// 
			// _colorTextButton
			// 
			this._colorTextButton.Location = new System.Drawing.Point(342, 59);
			this._colorTextButton.Name = "_colorTextButton";
			this._colorTextButton.Size = new System.Drawing.Size(96, 23);
			this._colorTextButton.TabIndex = 20;
			this._colorTextButton.Tag = "Text";
			this._colorTextButton.Text = "Установить";
			this._colorTextButton.UseVisualStyleBackColor = true;
			this._colorTextButton.Click += new System.EventHandler(this._colorButton_Click);
			// 
			// _colorLineButton
			// 
			this._colorLineButton.Location = new System.Drawing.Point(342, 35);
			this._colorLineButton.Name = "_colorLineButton";
			this._colorLineButton.Size = new System.Drawing.Size(96, 23);
			this._colorLineButton.TabIndex = 19;
			this._colorLineButton.Tag = "Line";
			this._colorLineButton.Text = "Установить";
			this._colorLineButton.UseVisualStyleBackColor = true;
			this._colorLineButton.Click += new System.EventHandler(this._colorButton_Click);
			// 
			// _colorBackgroundButton
			// 
			this._colorBackgroundButton.Location = new System.Drawing.Point(342, 11);
			this._colorBackgroundButton.Name = "_colorBackgroundButton";
			this._colorBackgroundButton.Size = new System.Drawing.Size(96, 23);
			this._colorBackgroundButton.TabIndex = 18;
			this._colorBackgroundButton.Tag = "Background";
			this._colorBackgroundButton.Text = "Установить";
			this._colorBackgroundButton.UseVisualStyleBackColor = true;
			this._colorBackgroundButton.Click += new System.EventHandler(this._colorButton_Click);
			// 
			// _colorLine
			// 
			this._colorLine.Enabled = false;
			this._colorLine.Location = new System.Drawing.Point(313, 37);
			this._colorLine.Name = "_colorLine";
			this._colorLine.ReadOnly = true;
			this._colorLine.Size = new System.Drawing.Size(23, 20);
			this._colorLine.TabIndex = 17;
			this._colorLine.Tag = "2";
			// 
			// _colorText
			// 
			this._colorText.Enabled = false;
			this._colorText.Location = new System.Drawing.Point(313, 61);
			this._colorText.Name = "_colorText";
			this._colorText.ReadOnly = true;
			this._colorText.Size = new System.Drawing.Size(23, 20);
			this._colorText.TabIndex = 16;
			this._colorText.Tag = "3";
			// 
			// _colorOff
			// 
			this._colorOff.Enabled = false;
			this._colorOff.Location = new System.Drawing.Point(313, 85);
			this._colorOff.Name = "_colorOff";
			this._colorOff.ReadOnly = true;
			this._colorOff.Size = new System.Drawing.Size(23, 20);
			this._colorOff.TabIndex = 15;
			this._colorOff.Tag = "4";
			// 
			// _colorOn
			// 
			this._colorOn.Enabled = false;
			this._colorOn.Location = new System.Drawing.Point(313, 109);
			this._colorOn.Name = "_colorOn";
			this._colorOn.ReadOnly = true;
			this._colorOn.Size = new System.Drawing.Size(23, 20);
			this._colorOn.TabIndex = 14;
			this._colorOn.Tag = "5";
			// 
			// _colorInterPos
			// 
			this._colorInterPos.Enabled = false;
			this._colorInterPos.Location = new System.Drawing.Point(313, 133);
			this._colorInterPos.Name = "_colorInterPos";
			this._colorInterPos.ReadOnly = true;
			this._colorInterPos.Size = new System.Drawing.Size(23, 20);
			this._colorInterPos.TabIndex = 13;
			this._colorInterPos.Tag = "6";
			// 
			// _colorBackground
			// 
			this._colorBackground.Enabled = false;
			this._colorBackground.Location = new System.Drawing.Point(313, 13);
			this._colorBackground.Name = "_colorBackground";
			this._colorBackground.ReadOnly = true;
			this._colorBackground.Size = new System.Drawing.Size(23, 20);
			this._colorBackground.TabIndex = 12;
			this._colorBackground.Tag = "1";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(6, 136);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(223, 13);
			this.label6.TabIndex = 5;
			this.label6.Text = "Цвет 3 - цвет состояния \"Промежуточное\"";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(6, 112);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(192, 13);
			this.label5.TabIndex = 4;
			this.label5.Text = "Цвет 2 - цвет состояния \"Включено\"";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(6, 88);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(198, 13);
			this.label4.TabIndex = 3;
			this.label4.Text = "Цвет 1 - цвет состояния \"Отключено\"";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(6, 64);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(281, 13);
			this.label3.TabIndex = 2;
			this.label3.Text = "Цвет - цвет состояния \"Неисправность\" (цвет текста)";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(6, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(61, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "Цвет фона";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(6, 40);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(277, 13);
			this.label2.TabIndex = 0;
			this.label2.Text = "Цвет - цвет состояния \"Неисправность\" (цвет линий)";
			// 
			// Cancel
			// 
			this.Cancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Cancel.Location = new System.Drawing.Point(150, 204);
			this.Cancel.Name = "Cancel";
			this.Cancel.Size = new System.Drawing.Size(80, 24);
			this.Cancel.TabIndex = 21;
			this.Cancel.Text = "Отмена";
			this.Cancel.UseVisualStyleBackColor = true;
			this.Cancel.Click += new System.EventHandler(this.Cancel_Click);
			// 
			// Ok
			// 
			this.Ok.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.Ok.Location = new System.Drawing.Point(236, 204);
			this.Ok.Name = "Ok";
			this.Ok.Size = new System.Drawing.Size(80, 24);
			this.Ok.TabIndex = 20;
			this.Ok.Text = "Принять";
			this.Ok.UseVisualStyleBackColor = true;
			this.Ok.Click += new System.EventHandler(this.Ok_Click);
			// 
			// _baseComboBox
			// 
			this._baseComboBox.FormattingEnabled = true;
			this._baseComboBox.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8"});
			this._baseComboBox.Location = new System.Drawing.Point(75, 9);
			this._baseComboBox.Name = "_baseComboBox";
			this._baseComboBox.Size = new System.Drawing.Size(33, 21);
			this._baseComboBox.TabIndex = 22;
			this._baseComboBox.SelectedIndexChanged += new System.EventHandler(this._baseComboBox_SelectedIndexChanged);
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(18, 12);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(51, 13);
			this.label7.TabIndex = 23;
			this.label7.Text = "№ Базы:";
			// 
			// _defaultButton
			// 
			this._defaultButton.Location = new System.Drawing.Point(325, 204);
			this._defaultButton.Name = "_defaultButton";
			this._defaultButton.Size = new System.Drawing.Size(125, 24);
			this._defaultButton.TabIndex = 24;
			this._defaultButton.Text = "Цвета по умолчанию";
			this._defaultButton.UseVisualStyleBackColor = true;
			this._defaultButton.Click += new System.EventHandler(this._defaultButton_Click);
			// 
			// ColorBaseForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(468, 240);
			this.Controls.Add(this._defaultButton);
			this.Controls.Add(this.label7);
			this.Controls.Add(this._baseComboBox);
			this.Controls.Add(this.Cancel);
			this.Controls.Add(this.Ok);
			this.Controls.Add(this.groupBox1);
			this.Name = "ColorBaseForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "База цветов";
			this.Load += new System.EventHandler(this.ColorBaseForm_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
