namespace SYREDOR.Forms.FileOperations
{
    partial class FileOperationsForm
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
            this._filesOperationsGroupBox = new System.Windows.Forms.GroupBox();
            this._progressBar = new System.Windows.Forms.ProgressBar();
            this._filesInDeviceCheckedListBox = new System.Windows.Forms.CheckedListBox();
            this._diskInfoBtn = new System.Windows.Forms.Button();
            this._clearBtn = new System.Windows.Forms.Button();
            this._deleteFileBtn = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this._helpReadBtn = new System.Windows.Forms.Button();
            this._catalogPathTextBox = new System.Windows.Forms.TextBox();
            this._openCatalogBtn = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this._readFileFromDeviceBtn = new System.Windows.Forms.Button();
            this._readFileNamesInDeviceBtn = new System.Windows.Forms.Button();
            this._openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this._folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this._openFileDialogFirmware = new System.Windows.Forms.OpenFileDialog();
            this._closeButton = new System.Windows.Forms.Button();
            this._filesOperationsGroupBox.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // _filesOperationsGroupBox
            // 
            this._filesOperationsGroupBox.Controls.Add(this._closeButton);
            this._filesOperationsGroupBox.Controls.Add(this._progressBar);
            this._filesOperationsGroupBox.Controls.Add(this._filesInDeviceCheckedListBox);
            this._filesOperationsGroupBox.Controls.Add(this._diskInfoBtn);
            this._filesOperationsGroupBox.Controls.Add(this._clearBtn);
            this._filesOperationsGroupBox.Controls.Add(this.groupBox3);
            this._filesOperationsGroupBox.Controls.Add(this._readFileNamesInDeviceBtn);
            this._filesOperationsGroupBox.Location = new System.Drawing.Point(12, 12);
            this._filesOperationsGroupBox.Name = "_filesOperationsGroupBox";
            this._filesOperationsGroupBox.Size = new System.Drawing.Size(550, 317);
            this._filesOperationsGroupBox.TabIndex = 2;
            this._filesOperationsGroupBox.TabStop = false;
            this._filesOperationsGroupBox.Text = "Файлы в устройстве";
            // 
            // _progressBar
            // 
            this._progressBar.Location = new System.Drawing.Point(274, 283);
            this._progressBar.Name = "_progressBar";
            this._progressBar.Size = new System.Drawing.Size(269, 25);
            this._progressBar.Step = 1;
            this._progressBar.TabIndex = 29;
            // 
            // _filesInDeviceCheckedListBox
            // 
            this._filesInDeviceCheckedListBox.CheckOnClick = true;
            this._filesInDeviceCheckedListBox.FormattingEnabled = true;
            this._filesInDeviceCheckedListBox.Location = new System.Drawing.Point(6, 19);
            this._filesInDeviceCheckedListBox.Name = "_filesInDeviceCheckedListBox";
            this._filesInDeviceCheckedListBox.Size = new System.Drawing.Size(261, 289);
            this._filesInDeviceCheckedListBox.TabIndex = 13;
            // 
            // _diskInfoBtn
            // 
            this._diskInfoBtn.Location = new System.Drawing.Point(411, 159);
            this._diskInfoBtn.Name = "_diskInfoBtn";
            this._diskInfoBtn.Size = new System.Drawing.Size(132, 27);
            this._diskInfoBtn.TabIndex = 28;
            this._diskInfoBtn.Text = "Информация о диске";
            this._diskInfoBtn.UseVisualStyleBackColor = true;
            this._diskInfoBtn.Click += new System.EventHandler(this._diskInfoBtn_Click);
            // 
            // _clearBtn
            // 
            this._clearBtn.Location = new System.Drawing.Point(275, 159);
            this._clearBtn.Name = "_clearBtn";
            this._clearBtn.Size = new System.Drawing.Size(130, 27);
            this._clearBtn.TabIndex = 12;
            this._clearBtn.Text = "Очистить список";
            this._clearBtn.UseVisualStyleBackColor = true;
            this._clearBtn.Click += new System.EventHandler(this._clearBtn_Click);
            // 
            // _deleteFileBtn
            // 
            this._deleteFileBtn.Location = new System.Drawing.Point(7, 73);
            this._deleteFileBtn.Name = "_deleteFileBtn";
            this._deleteFileBtn.Size = new System.Drawing.Size(189, 26);
            this._deleteFileBtn.TabIndex = 9;
            this._deleteFileBtn.Text = "Удалить выбранныe файлы";
            this._deleteFileBtn.UseVisualStyleBackColor = true;
            this._deleteFileBtn.Click += new System.EventHandler(this._deleteButton_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this._helpReadBtn);
            this.groupBox3.Controls.Add(this._catalogPathTextBox);
            this.groupBox3.Controls.Add(this._openCatalogBtn);
            this.groupBox3.Controls.Add(this.label3);
            this.groupBox3.Controls.Add(this._deleteFileBtn);
            this.groupBox3.Controls.Add(this._readFileFromDeviceBtn);
            this.groupBox3.Location = new System.Drawing.Point(275, 13);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(268, 106);
            this.groupBox3.TabIndex = 26;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Чтение файла";
            // 
            // _helpReadBtn
            // 
            this._helpReadBtn.Location = new System.Drawing.Point(202, 43);
            this._helpReadBtn.Name = "_helpReadBtn";
            this._helpReadBtn.Size = new System.Drawing.Size(61, 57);
            this._helpReadBtn.TabIndex = 27;
            this._helpReadBtn.Text = "Справка";
            this._helpReadBtn.UseVisualStyleBackColor = true;
            this._helpReadBtn.Click += new System.EventHandler(this._helpRead_Click);
            // 
            // _catalogPathTextBox
            // 
            this._catalogPathTextBox.Enabled = false;
            this._catalogPathTextBox.Location = new System.Drawing.Point(101, 18);
            this._catalogPathTextBox.Name = "_catalogPathTextBox";
            this._catalogPathTextBox.Size = new System.Drawing.Size(138, 20);
            this._catalogPathTextBox.TabIndex = 25;
            // 
            // _openCatalogBtn
            // 
            this._openCatalogBtn.Location = new System.Drawing.Point(245, 17);
            this._openCatalogBtn.Name = "_openCatalogBtn";
            this._openCatalogBtn.Size = new System.Drawing.Size(18, 21);
            this._openCatalogBtn.TabIndex = 26;
            this._openCatalogBtn.Text = "С";
            this._openCatalogBtn.UseVisualStyleBackColor = true;
            this._openCatalogBtn.Click += new System.EventHandler(this._openCatalogBtn_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(4, 21);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(91, 13);
            this.label3.TabIndex = 24;
            this.label3.Text = "Путь к каталогу:";
            // 
            // _readFileFromDeviceBtn
            // 
            this._readFileFromDeviceBtn.Location = new System.Drawing.Point(7, 43);
            this._readFileFromDeviceBtn.Name = "_readFileFromDeviceBtn";
            this._readFileFromDeviceBtn.Size = new System.Drawing.Size(189, 25);
            this._readFileFromDeviceBtn.TabIndex = 18;
            this._readFileFromDeviceBtn.Text = "Сохранить выбранные файлы";
            this._readFileFromDeviceBtn.UseVisualStyleBackColor = true;
            this._readFileFromDeviceBtn.Click += new System.EventHandler(this._readFileFromDeviceBtn_Click);
            // 
            // _readFileNamesInDeviceBtn
            // 
            this._readFileNamesInDeviceBtn.Location = new System.Drawing.Point(275, 126);
            this._readFileNamesInDeviceBtn.Name = "_readFileNamesInDeviceBtn";
            this._readFileNamesInDeviceBtn.Size = new System.Drawing.Size(268, 27);
            this._readFileNamesInDeviceBtn.TabIndex = 3;
            this._readFileNamesInDeviceBtn.Text = "Получить файлы архива осциллограмм";
            this._readFileNamesInDeviceBtn.UseVisualStyleBackColor = true;
            this._readFileNamesInDeviceBtn.Click += new System.EventHandler(this.readFileNamesInDevice_Click);
            // 
            // _openFileDialog
            // 
            this._openFileDialog.FileName = "_openFileDialog";
            this._openFileDialog.Filter = "XML files(*.xml)|*.xml|BIN files(*.bin)|*.bin|OBJECT files(*.obj)|*.obj";
            // 
            // _openFileDialogFirmware
            // 
            this._openFileDialogFirmware.Filter = "OBJECT files(*.obj)|*.obj";
            // 
            // _closeButton
            // 
            this._closeButton.Location = new System.Drawing.Point(275, 192);
            this._closeButton.Name = "_closeButton";
            this._closeButton.Size = new System.Drawing.Size(268, 27);
            this._closeButton.TabIndex = 30;
            this._closeButton.Text = "Завершить работу";
            this._closeButton.UseVisualStyleBackColor = true;
            this._closeButton.Click += new System.EventHandler(this._closeButton_Click);
            // 
            // FileOperationsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(574, 340);
            this.Controls.Add(this._filesOperationsGroupBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FileOperationsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Работа с файлами ";
            this._filesOperationsGroupBox.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox _filesOperationsGroupBox;
        private System.Windows.Forms.Button _readFileNamesInDeviceBtn;
        private System.Windows.Forms.Button _deleteFileBtn;
        private System.Windows.Forms.Button _readFileFromDeviceBtn;
        private System.Windows.Forms.OpenFileDialog _openFileDialog;
        private System.Windows.Forms.Button _clearBtn;
        private System.Windows.Forms.FolderBrowserDialog _folderBrowserDialog;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.TextBox _catalogPathTextBox;
        private System.Windows.Forms.Button _openCatalogBtn;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button _diskInfoBtn;
        private System.Windows.Forms.Button _helpReadBtn;
        private System.Windows.Forms.OpenFileDialog _openFileDialogFirmware;
        private System.Windows.Forms.ProgressBar _progressBar;
        private System.Windows.Forms.CheckedListBox _filesInDeviceCheckedListBox;
        private System.Windows.Forms.Button _closeButton;
    }
}
