namespace SYREDOR.Forms.FileSharing
{
    partial class FileSharingOld
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this._statusStrip = new System.Windows.Forms.StatusStrip();
            this._exchangeProgressBar = new System.Windows.Forms.ToolStripProgressBar();
            this._statusText = new System.Windows.Forms.ToolStripStatusLabel();
            this._pathForFileMTB = new System.Windows.Forms.TextBox();
            this._choiseFileButton = new System.Windows.Forms.Button();
            this._readFileButton = new System.Windows.Forms.Button();
            this._writeFileButton = new System.Windows.Forms.Button();
            this._statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // _statusStrip
            // 
            this._statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._exchangeProgressBar,
            this._statusText});
            this._statusStrip.Location = new System.Drawing.Point(0, 79);
            this._statusStrip.Name = "_statusStrip";
            this._statusStrip.Size = new System.Drawing.Size(324, 22);
            this._statusStrip.TabIndex = 0;
            this._statusStrip.Text = "statusStrip1";
            // 
            // _exchangeProgressBar
            // 
            this._exchangeProgressBar.Name = "_exchangeProgressBar";
            this._exchangeProgressBar.Size = new System.Drawing.Size(100, 16);
            this._exchangeProgressBar.Step = 1;
            // 
            // _statusText
            // 
            this._statusText.Name = "_statusText";
            this._statusText.Size = new System.Drawing.Size(0, 17);
            // 
            // _pathForFileMTB
            // 
            this._pathForFileMTB.Location = new System.Drawing.Point(11, 21);
            this._pathForFileMTB.Name = "_pathForFileMTB";
            this._pathForFileMTB.Size = new System.Drawing.Size(210, 20);
            this._pathForFileMTB.TabIndex = 1;
            // 
            // _choiseFileButton
            // 
            this._choiseFileButton.Location = new System.Drawing.Point(237, 19);
            this._choiseFileButton.Name = "_choiseFileButton";
            this._choiseFileButton.Size = new System.Drawing.Size(75, 23);
            this._choiseFileButton.TabIndex = 2;
            this._choiseFileButton.Text = "Выбрать";
            this._choiseFileButton.UseVisualStyleBackColor = true;
            this._choiseFileButton.Click += new System.EventHandler(this._choiseFileButton_Click);
            // 
            // _readFileButton
            // 
            this._readFileButton.Location = new System.Drawing.Point(146, 48);
            this._readFileButton.Name = "_readFileButton";
            this._readFileButton.Size = new System.Drawing.Size(75, 23);
            this._readFileButton.TabIndex = 3;
            this._readFileButton.Text = "Прочитать";
            this._readFileButton.UseVisualStyleBackColor = true;
            this._readFileButton.Click += new System.EventHandler(this._readFileButton_Click);
            // 
            // _writeFileButton
            // 
            this._writeFileButton.Location = new System.Drawing.Point(237, 48);
            this._writeFileButton.Name = "_writeFileButton";
            this._writeFileButton.Size = new System.Drawing.Size(75, 23);
            this._writeFileButton.TabIndex = 4;
            this._writeFileButton.Text = "Записать";
            this._writeFileButton.UseVisualStyleBackColor = true;
            this._writeFileButton.Click += new System.EventHandler(this._writeFileButton_Click);
            // 
            // FileSharingOld
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(324, 101);
            this.Controls.Add(this._writeFileButton);
            this.Controls.Add(this._readFileButton);
            this.Controls.Add(this._choiseFileButton);
            this.Controls.Add(this._pathForFileMTB);
            this.Controls.Add(this._statusStrip);
            this.Name = "FileSharingOld";
            this.Text = "FileSharingForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FileSharingOld_FormClosing);
            this._statusStrip.ResumeLayout(false);
            this._statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.StatusStrip _statusStrip;
        private System.Windows.Forms.ToolStripProgressBar _exchangeProgressBar;
        private System.Windows.Forms.TextBox _pathForFileMTB;
        private System.Windows.Forms.Button _choiseFileButton;
        private System.Windows.Forms.Button _readFileButton;
        private System.Windows.Forms.Button _writeFileButton;
        private System.Windows.Forms.ToolStripStatusLabel _statusText;
    }
}
