/*
 * Modal dialog that lets the user pick one settings group, or all groups, for export and reports
 * the choice through SelectedGroup. The numeric constructor hides the group buttons beyond the
 * requested count and, for two or four groups, moves the remaining buttons and shrinks the form.
 * Every group button and the all-groups button share one click handler, which maps the button's
 * Tag to an ExportStruct value and closes the dialog with OK; the cancel button closes it with
 * Cancel. Callers should read SelectedGroup only after ShowDialog returns OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SYREDOR.Forms.Export
{
    public class ExportGroupForm : Form
    {
        private Button button1;
        private Button button2;
        private Button button7;
        private Button button8;
        private Button button4;
        private Button button3;
        private Button button6;
        private Button button5;
        /// <summary>
        /// Keeps its default value until a group or all-groups button is clicked, so it is
        /// meaningful only when ShowDialog returned OK.
        /// </summary>
        public ExportStruct SelectedGroup { get; private set; }
        private IContainer components = null;

        public ExportGroupForm()
        {
            this.InitializeComponent();
        }

        public ExportGroupForm(int groupCount)
        {
            this.InitializeComponent();
            // Index i holds the button for group i+1, so groupCount 4 hides button5 and button6; a
            // count of six or more hides nothing.
            Button[] buttons = new Button[] { this.button1, this.button2, this.button3, this.button4, this.button5, this.button6 };
            for (int i = groupCount; i < buttons.Length; i++)
            {
                buttons[i].Visible = false;
            }
            // Only counts 2 and 4 get a compact layout; other counts keep the designer positions,
            // so for example 3 leaves the second row of group buttons empty.
            this.HideElements(groupCount);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Tag strings run from "0" (all groups) to "6"; a missing Tag converts to 0, and any
            // number outside 0..6 also falls back to ALL.
            int tag = Convert.ToInt32((sender as Button).Tag);

            switch (tag)
            {
                case 0:
                    this.SelectedGroup = ExportStruct.ALL;
                    break;
                case 1:
                    this.SelectedGroup = ExportStruct.GROUP1;
                    break;
                case 2:
                    this.SelectedGroup = ExportStruct.GROUP2;
                    break;
                case 3:
                    this.SelectedGroup = ExportStruct.GROUP3;
                    break;
                case 4:
                    this.SelectedGroup = ExportStruct.GROUP4;
                    break;
                case 5:
                    this.SelectedGroup = ExportStruct.GROUP5;
                    break;
                case 6:
                    this.SelectedGroup = ExportStruct.GROUP6;
                    break;
                default:
                    this.SelectedGroup = ExportStruct.ALL;
                    break;
            }
            // Setting DialogResult on a modally shown form closes it and makes ShowDialog return
            // OK.
            this.DialogResult = DialogResult.OK;
        }

        private void HideElements(int groupCount)
        {
            switch (groupCount)
            {
                case 2:
                    // With two groups, button2 moves next to button1, and the two wide buttons are
                    // shortened to 136 pixels and stacked below that single row.
                    this.button2.Location = new Point(83, 12);
                    this.button8.Size = new Size(136, 23);
                    this.button8.Location = new Point(12, 41);
                    this.button7.Size = new Size(136, 23);
                    this.button7.Location = new Point(12, 70);
                    this.Size = new Size(175, 140);
                    this.Text = "Сохранение гр. уст.";
                    break;
                case 4:
                    this.button2.Location = new Point(83, 12);
                    this.button3.Location = new Point(13, 40);
                    this.button4.Location = new Point(83, 40);
                    this.button8.Size = new Size(136, 23);
                    this.button8.Location = new Point(12, 70);
                    this.button7.Size = new Size(136, 23);
                    this.button7.Location = new Point(12, 100);
                    this.Size = new Size(175, 170);
                    this.Text = "Сохранение гр. уст.";
                    break;
            }
        }

        private void button7_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.button1 = new Button();
            this.button2 = new Button();
            this.button7 = new Button();
            this.button8 = new Button();
            this.button4 = new Button();
            this.button3 = new Button();
            this.button6 = new Button();
            this.button5 = new Button();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Location = new Point(12, 12);
            this.button1.Name = "button1";
            this.button1.Size = new Size(65, 23);
            this.button1.TabIndex = 0;
            this.button1.Tag = "1";
            this.button1.Text = "Группа 1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new Point(109, 12);
            this.button2.Name = "button2";
            this.button2.Size = new Size(65, 23);
            this.button2.TabIndex = 1;
            this.button2.Tag = "2";
            this.button2.Text = "Группа 2";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new EventHandler(this.button1_Click);
            // 
            // button7
            // 
            this.button7.Location = new Point(12, 99);
            this.button7.Name = "button7";
            this.button7.Size = new Size(260, 23);
            this.button7.TabIndex = 6;
            this.button7.Text = "Отмена";
            this.button7.UseVisualStyleBackColor = true;
            this.button7.Click += new EventHandler(this.button7_Click);
            // 
            // button8
            // 
            this.button8.Location = new Point(12, 70);
            this.button8.Name = "button8";
            this.button8.Size = new Size(260, 23);
            this.button8.TabIndex = 4;
            this.button8.Tag = "0";
            this.button8.Text = "Все группы уставок";
            this.button8.UseVisualStyleBackColor = true;
            this.button8.Click += new EventHandler(this.button1_Click);
            // 
            // button4
            // 
            this.button4.Location = new Point(12, 41);
            this.button4.Name = "button4";
            this.button4.Size = new Size(65, 23);
            this.button4.TabIndex = 3;
            this.button4.Tag = "4";
            this.button4.Text = "Группа 4";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new EventHandler(this.button1_Click);
            // 
            // button3
            // 
            this.button3.Location = new Point(207, 12);
            this.button3.Name = "button3";
            this.button3.Size = new Size(65, 23);
            this.button3.TabIndex = 2;
            this.button3.Tag = "3";
            this.button3.Text = "Группа 3";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new EventHandler(this.button1_Click);
            // 
            // button6
            // 
            this.button6.Location = new Point(207, 41);
            this.button6.Name = "button6";
            this.button6.Size = new Size(65, 23);
            this.button6.TabIndex = 5;
            this.button6.Tag = "6";
            this.button6.Text = "Группа 6";
            this.button6.UseVisualStyleBackColor = true;
            this.button6.Click += new EventHandler(this.button1_Click);
            // 
            // button5
            // 
            this.button5.Location = new Point(109, 41);
            this.button5.Name = "button5";
            this.button5.Size = new Size(65, 23);
            this.button5.TabIndex = 4;
            this.button5.Tag = "5";
            this.button5.Text = "Группа 5";
            this.button5.UseVisualStyleBackColor = true;
            this.button5.Click += new EventHandler(this.button1_Click);
            // 
            // ExportGroupForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(284, 133);
            this.Controls.Add(this.button7);
            this.Controls.Add(this.button6);
            this.Controls.Add(this.button8);
            this.Controls.Add(this.button5);
            this.Controls.Add(this.button4);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExportGroupForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Сохранение групп уставок";
            this.ResumeLayout(false);
        }
    }
}
