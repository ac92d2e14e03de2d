namespace SYREDOR.Forms
{
    partial class IndicatorsListPrintNew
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IndicatorsListPrintNew));
            this._indicatorsGridView = new System.Windows.Forms.DataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.indicatorsName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._printButton = new System.Windows.Forms.Button();
            this.printDialog = new System.Windows.Forms.PrintDialog();
            this.printDocument = new System.Drawing.Printing.PrintDocument();
            this.printPreviewDialog = new System.Windows.Forms.PrintPreviewDialog();
            this._fontComboBox = new System.Windows.Forms.ComboBox();
            this._fontLabel = new System.Windows.Forms.Label();
            this._fontSizeLabel = new System.Windows.Forms.Label();
            this._fontSizeComboBox = new System.Windows.Forms.ComboBox();
            this._boldFontCheckBox = new System.Windows.Forms.CheckBox();
            this._italicFontCheckBox = new System.Windows.Forms.CheckBox();
            this._settingsGroupBox = new System.Windows.Forms.GroupBox();
            this._textLengthLabel = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this._saveListBtn = new System.Windows.Forms.Button();
            this._loadListBtn = new System.Windows.Forms.Button();
            this._deviceCombo = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this._listNumber = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this._indicatorsGridView)).BeginInit();
            this._settingsGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // _indicatorsGridView
            // 
            this._indicatorsGridView.AllowUserToAddRows = false;
            this._indicatorsGridView.AllowUserToDeleteRows = false;
            this._indicatorsGridView.AllowUserToResizeColumns = false;
            this._indicatorsGridView.AllowUserToResizeRows = false;
            this._indicatorsGridView.BackgroundColor = System.Drawing.SystemColors.ButtonFace;
            this._indicatorsGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._indicatorsGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.indicatorsName});
            this._indicatorsGridView.Location = new System.Drawing.Point(3, 36);
            this._indicatorsGridView.MultiSelect = false;
            this._indicatorsGridView.Name = "_indicatorsGridView";
            this._indicatorsGridView.RowHeadersVisible = false;
            this._indicatorsGridView.Size = new System.Drawing.Size(330, 287);
            this._indicatorsGridView.TabIndex = 0;
            this._indicatorsGridView.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this._indicatorsGridView_CellPainting);
            // 
            // Column1
            // 
            this.Column1.HeaderText = "№";
            this.Column1.Name = "Column1";
            this.Column1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Column1.Width = 30;
            // 
            // indicatorsName
            // 
            this.indicatorsName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.indicatorsName.HeaderText = "Название индикатора";
            this.indicatorsName.MaxInputLength = 30;
            this.indicatorsName.MinimumWidth = 20;
            this.indicatorsName.Name = "indicatorsName";
            this.indicatorsName.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.indicatorsName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // _printButton
            // 
            this._printButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._printButton.AutoSize = true;
            this._printButton.Location = new System.Drawing.Point(243, 430);
            this._printButton.Name = "_printButton";
            this._printButton.Size = new System.Drawing.Size(90, 23);
            this._printButton.TabIndex = 32;
            this._printButton.Text = "Печать";
            this._printButton.UseVisualStyleBackColor = true;
            this._printButton.Click += new System.EventHandler(this._printButton_Click);
            // 
            // printDialog
            // 
            this.printDialog.UseEXDialog = true;
            // 
            // printPreviewDialog
            // 
            this.printPreviewDialog.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.printPreviewDialog.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.printPreviewDialog.ClientSize = new System.Drawing.Size(400, 300);
            this.printPreviewDialog.Enabled = true;
            this.printPreviewDialog.Icon = ((System.Drawing.Icon)(resources.GetObject("printPreviewDialog.Icon")));
            this.printPreviewDialog.Name = "printPreviewDialog";
            this.printPreviewDialog.Visible = false;
            // 
            // _fontComboBox
            // 
            this._fontComboBox.FormattingEnabled = true;
            this._fontComboBox.Location = new System.Drawing.Point(55, 19);
            this._fontComboBox.Name = "_fontComboBox";
            this._fontComboBox.Size = new System.Drawing.Size(245, 21);
            this._fontComboBox.TabIndex = 33;
            // 
            // _fontLabel
            // 
            this._fontLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._fontLabel.AutoSize = true;
            this._fontLabel.Location = new System.Drawing.Point(4, 22);
            this._fontLabel.Name = "_fontLabel";
            this._fontLabel.Size = new System.Drawing.Size(41, 13);
            this._fontLabel.TabIndex = 34;
            this._fontLabel.Text = "Шрифт";
            // 
            // _fontSizeLabel
            // 
            this._fontSizeLabel.AutoSize = true;
            this._fontSizeLabel.Location = new System.Drawing.Point(4, 49);
            this._fontSizeLabel.Name = "_fontSizeLabel";
            this._fontSizeLabel.Size = new System.Drawing.Size(46, 13);
            this._fontSizeLabel.TabIndex = 35;
            this._fontSizeLabel.Text = "Размер";
            // 
            // _fontSizeComboBox
            // 
            this._fontSizeComboBox.FormattingEnabled = true;
            this._fontSizeComboBox.Location = new System.Drawing.Point(55, 46);
            this._fontSizeComboBox.Name = "_fontSizeComboBox";
            this._fontSizeComboBox.Size = new System.Drawing.Size(35, 21);
            this._fontSizeComboBox.TabIndex = 36;
            this._fontSizeComboBox.SelectedIndexChanged += new System.EventHandler(this._fontSizeComboBox_SelectedIndexChanged);
            // 
            // _boldFontCheckBox
            // 
            this._boldFontCheckBox.AutoSize = true;
            this._boldFontCheckBox.Location = new System.Drawing.Point(105, 48);
            this._boldFontCheckBox.Name = "_boldFontCheckBox";
            this._boldFontCheckBox.Size = new System.Drawing.Size(69, 17);
            this._boldFontCheckBox.TabIndex = 37;
            this._boldFontCheckBox.Text = "Жирный";
            this._boldFontCheckBox.UseVisualStyleBackColor = true;
            // 
            // _italicFontCheckBox
            // 
            this._italicFontCheckBox.AutoSize = true;
            this._italicFontCheckBox.Location = new System.Drawing.Point(180, 48);
            this._italicFontCheckBox.Name = "_italicFontCheckBox";
            this._italicFontCheckBox.Size = new System.Drawing.Size(82, 17);
            this._italicFontCheckBox.TabIndex = 38;
            this._italicFontCheckBox.Text = "Курсивный";
            this._italicFontCheckBox.UseVisualStyleBackColor = true;
            // 
            // _settingsGroupBox
            // 
            this._settingsGroupBox.Controls.Add(this._textLengthLabel);
            this._settingsGroupBox.Controls.Add(this.label2);
            this._settingsGroupBox.Controls.Add(this.label1);
            this._settingsGroupBox.Controls.Add(this._fontComboBox);
            this._settingsGroupBox.Controls.Add(this._italicFontCheckBox);
            this._settingsGroupBox.Controls.Add(this._boldFontCheckBox);
            this._settingsGroupBox.Controls.Add(this._fontSizeComboBox);
            this._settingsGroupBox.Controls.Add(this._fontLabel);
            this._settingsGroupBox.Controls.Add(this._fontSizeLabel);
            this._settingsGroupBox.Location = new System.Drawing.Point(3, 329);
            this._settingsGroupBox.Name = "_settingsGroupBox";
            this._settingsGroupBox.Size = new System.Drawing.Size(330, 99);
            this._settingsGroupBox.TabIndex = 39;
            this._settingsGroupBox.TabStop = false;
            this._settingsGroupBox.Text = "Форматирование таблицы";
            // 
            // _textLengthLabel
            // 
            this._textLengthLabel.AutoSize = true;
            this._textLengthLabel.Location = new System.Drawing.Point(127, 77);
            this._textLengthLabel.Name = "_textLengthLabel";
            this._textLengthLabel.Size = new System.Drawing.Size(13, 13);
            this._textLengthLabel.TabIndex = 41;
            this._textLengthLabel.Text = "0";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(152, 77);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(43, 13);
            this.label2.TabIndex = 40;
            this.label2.Text = "знаков";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(4, 77);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(115, 13);
            this.label1.TabIndex = 39;
            this.label1.Text = "Длина одной записи:";
            // 
            // _saveListBtn
            // 
            this._saveListBtn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._saveListBtn.AutoSize = true;
            this._saveListBtn.Location = new System.Drawing.Point(122, 430);
            this._saveListBtn.Name = "_saveListBtn";
            this._saveListBtn.Size = new System.Drawing.Size(90, 23);
            this._saveListBtn.TabIndex = 40;
            this._saveListBtn.Text = "Сохранить";
            this._saveListBtn.UseVisualStyleBackColor = true;
            this._saveListBtn.Click += new System.EventHandler(this._saveListBtn_Click);
            // 
            // _loadListBtn
            // 
            this._loadListBtn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._loadListBtn.AutoSize = true;
            this._loadListBtn.Location = new System.Drawing.Point(3, 430);
            this._loadListBtn.Name = "_loadListBtn";
            this._loadListBtn.Size = new System.Drawing.Size(90, 23);
            this._loadListBtn.TabIndex = 41;
            this._loadListBtn.Text = "Загрузить";
            this._loadListBtn.UseVisualStyleBackColor = true;
            this._loadListBtn.Click += new System.EventHandler(this._loadListBtn_Click);
            // 
            // _deviceCombo
            // 
            this._deviceCombo.FormattingEnabled = true;
            this._deviceCombo.Location = new System.Drawing.Point(183, 9);
            this._deviceCombo.Name = "_deviceCombo";
            this._deviceCombo.Size = new System.Drawing.Size(150, 21);
            this._deviceCombo.TabIndex = 42;
            this._deviceCombo.SelectedIndexChanged += new System.EventHandler(this._deviceCombo_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(107, 12);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(70, 13);
            this.label3.TabIndex = 43;
            this.label3.Text = "Устройство:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 12);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(49, 13);
            this.label4.TabIndex = 45;
            this.label4.Text = "Лист №:";
            // 
            // _listNumber
            // 
            this._listNumber.FormattingEnabled = true;
            this._listNumber.Location = new System.Drawing.Point(58, 9);
            this._listNumber.Name = "_listNumber";
            this._listNumber.Size = new System.Drawing.Size(40, 21);
            this._listNumber.TabIndex = 44;
            this._listNumber.SelectedIndexChanged += new System.EventHandler(this._listNumber_SelectedIndexChanged);
            // 
            // IndicatorsListPrintNew
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(336, 456);
            this.Controls.Add(this.label4);
            this.Controls.Add(this._listNumber);
            this.Controls.Add(this.label3);
            this.Controls.Add(this._deviceCombo);
            this.Controls.Add(this._loadListBtn);
            this.Controls.Add(this._saveListBtn);
            this.Controls.Add(this._settingsGroupBox);
            this.Controls.Add(this._indicatorsGridView);
            this.Controls.Add(this._printButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "IndicatorsListPrintForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Редактор вкладыша подписей индикаторов";
            this.Load += new System.EventHandler(this.IndicatorsListPrintForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this._indicatorsGridView)).EndInit();
            this._settingsGroupBox.ResumeLayout(false);
            this._settingsGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.DataGridView _indicatorsGridView;
        private System.Windows.Forms.Button _printButton;
        private System.Windows.Forms.PrintDialog printDialog;
        private System.Drawing.Printing.PrintDocument printDocument;
        private System.Windows.Forms.PrintPreviewDialog printPreviewDialog;
        private System.Windows.Forms.ComboBox _fontComboBox;
        private System.Windows.Forms.Label _fontLabel;
        private System.Windows.Forms.Label _fontSizeLabel;
        private System.Windows.Forms.ComboBox _fontSizeComboBox;
        private System.Windows.Forms.CheckBox _boldFontCheckBox;
        private System.Windows.Forms.CheckBox _italicFontCheckBox;
        private System.Windows.Forms.GroupBox _settingsGroupBox;
        private System.Windows.Forms.Label _textLengthLabel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button _saveListBtn;
        private System.Windows.Forms.Button _loadListBtn;
        private System.Windows.Forms.ComboBox _deviceCombo;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn indicatorsName;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox _listNumber;
    }
}
