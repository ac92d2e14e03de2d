namespace SYREDOR.Forms
{
    partial class ChoiceForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Button _deviceBtn;
        private System.Windows.Forms.Button _fileBtn;
        private System.Windows.Forms.Button _lastChoiceBtn;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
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
            this._deviceBtn = new System.Windows.Forms.Button();
            this._fileBtn = new System.Windows.Forms.Button();
            this._lastChoiceBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _deviceBtn
            // 
            this._deviceBtn.Location = new System.Drawing.Point(7, 9);
            this._deviceBtn.Name = "_deviceBtn";
            this._deviceBtn.Size = new System.Drawing.Size(94, 23);
            this._deviceBtn.TabIndex = 0;
            this._deviceBtn.Text = "Из устройства";
            this._deviceBtn.UseVisualStyleBackColor = true;
            this._deviceBtn.Click += new System.EventHandler(this._deviceBtn_Click);
            // 
            // _fileBtn
            // 
            this._fileBtn.Location = new System.Drawing.Point(107, 9);
            this._fileBtn.Name = "_fileBtn";
            this._fileBtn.Size = new System.Drawing.Size(94, 23);
            this._fileBtn.TabIndex = 1;
            this._fileBtn.Text = "Из файла";
            this._fileBtn.UseVisualStyleBackColor = true;
            this._fileBtn.Click += new System.EventHandler(this._fileBtn_Click);
            // 
            // _lastChoiceBtn
            // 
            this._lastChoiceBtn.Enabled = false;
            this._lastChoiceBtn.Location = new System.Drawing.Point(207, 9);
            this._lastChoiceBtn.Name = "_lastChoiceBtn";
            this._lastChoiceBtn.Size = new System.Drawing.Size(129, 23);
            this._lastChoiceBtn.TabIndex = 2;
            this._lastChoiceBtn.Text = "Предыдущий выбор";
            this._lastChoiceBtn.UseVisualStyleBackColor = true;
            this._lastChoiceBtn.Click += new System.EventHandler(this._lastChoiceBtn_Click);
            // 
            // ChoiceForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(344, 39);
            this.Controls.Add(this._lastChoiceBtn);
            this.Controls.Add(this._fileBtn);
            this.Controls.Add(this._deviceBtn);
            this.Name = "ChoiceForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Выбор конфигурации";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
