/*
 * Collects names for a device's indicators, and for up to six function buttons, in two grids,
 * saves and loads them as XML, and prints them over a template image. The constructor fills the
 * font choices and decides from the device name and version whether the button grid stays visible.
 * Every later step uses that visibility as its flag for whether buttons exist. Load fixes the row
 * count and builds the tables. A font size change recomputes the length limits and truncates what
 * was typed. The print click copies grid text into lists, which the page handler then draws.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Xml;
using System.Windows.Forms;
using Crownwood.Magic.Common;
using Crownwood.Magic.Docking;
using SYREDOR.Devices;
using SYREDOR.Forms.Properties;

namespace SYREDOR.Forms
{
    /// <summary>
    /// Dialog form for one device. It is built with an optional indicator count, which its Load
    /// handler replaces when it is zero.
    /// </summary>
    public class IndicatorsListPrintOld : Form
    {
        #region [Variables]
        /// <summary>
        /// Список имён индикаторов
        /// </summary>
        private List<string> indicators;
        /// <summary>
        /// Button captions in grid order. Filled by the print click only while the button grid is
        /// visible, and read by the page handler under the same condition.
        /// </summary>
        private List<string> funcButtons;
        /// <summary>
        /// Количество индикаторов
        /// </summary>
        private int _sizeIndicators;
        /// <summary>
        /// Maximum characters per indicator name. It is used as the grid column's MaxInputLength
        /// and as the truncation limit, and it keeps 19 until the font size selection handler sets
        /// it.
        /// </summary>
        private int _indicatorTextLenth = 19;
        /// <summary>
        /// Characters per printed line of a button caption; DevideLines splits captions at this
        /// position.
        /// </summary>
        private int _funcButtonsLineLenth = 6;
        /// <summary>
        /// Maximum characters per button caption. Every font size case, and this default, sets it
        /// to twice the line length, so a caption within the limit prints as at most two lines.
        /// </summary>
        private int _funcButtonsTextLenth = 12;
        /// <summary>
        /// Source of Info.Name, Info.VersionDouble and Info.HaveGraphicEditor, which choose the
        /// visible grids, row counts, length limits and print layout.
        /// </summary>
        private Device _device;
        /// <summary>
        /// Column 0 holds the row number and column 1 the indicator name that is printed, saved and
        /// loaded.
        /// </summary>
        private DataGridView _indicatorsGridView;
        private Button _printButton;
        /// <summary>
        /// Shown only from the replacement toolbar button of the preview, before the real print.
        /// </summary>
        private PrintDialog printDialog;
        private PrintDocument printDocument;
        private PrintPreviewDialog printPreviewDialog;
        private ComboBox _fontComboBox;
        private Label _fontLabel;
        private Label _fontSizeLabel;
        private ComboBox _fontSizeComboBox;
        private CheckBox _boldFontCheckBox;
        private CheckBox _italicFontCheckBox;
        private GroupBox _settingsGroupBox;
        private Label _indicatorTextLengthLabel;
        private Label label2;
        private Label label1;
        private DataGridViewTextBoxColumn Column1;
        private DataGridViewTextBoxColumn indicatorsName;
        private Button _saveListBtn;
        private Button _loadListBtn;
        private DataGridView _funcButtonsGridView;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private Label _funcButtonsTextLengthLabel;
        private Label label4;
        private Label label5;
        /// <summary>
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #endregion

        #region Конструкторы

        /// <summary>
        /// A count of 0 leaves the choice to the Load handler: 12 rows, 20 with a graphic editor,
        /// or 8 for the device named Mr5/MR5, which forces 8 whatever count is passed.
        /// </summary>
        public IndicatorsListPrintOld(Device device, int indicatorsNumber = 0)
        {
            this.InitializeComponent();

            this._device = device;
            this._sizeIndicators = indicatorsNumber;

            // Lists every installed font family by name; the using block disposes the collection
            // once the names are copied.
            using (System.Drawing.Text.InstalledFontCollection fontsCollection = new System.Drawing.Text.InstalledFontCollection())
            {
                foreach (FontFamily family in fontsCollection.Families)
                {
                    this._fontComboBox.Items.Add(family.Name);
                }
            }

            // Offers sizes 5 to 20, the same range the size-change switch handles.
            for (int i = 5; i <= 20; i++)
            {
                this._fontSizeComboBox.Items.Add(i.ToString());
            }

            // Starting print format: Times New Roman, 14, neither bold nor italic. These values
            // are read directly from the controls when a page is drawn.
            this._fontComboBox.Text = "Times New Roman";
            this._fontSizeComboBox.Text = "14";
            this._boldFontCheckBox.Checked = false;
            this._italicFontCheckBox.Checked = false;

            // Must run before Load, because CreateTable only builds button rows when the button
            // grid is still visible.
            this.HideElements();
        }
        #endregion

        /// <summary>
        /// Hides the function button part for listed device names below a version threshold. Names
        /// not listed keep the button grid. For MR901/MR902 the test is "&lt;= 3", so version 3
        /// itself also hides it.
        /// </summary>
        private void HideElements()
        {
            switch (this._device.Info.Name)
            {
                case "MR761":
                case "MR762":
                case "MR763":
                    if (this._device.Info.VersionDouble < 3.15)
                    {
                        this.HideFunctionalButtons();
                    }
                    break;
                case "MR771":
                    if (this._device.Info.VersionDouble < 1.20)
                    {
                        this.HideFunctionalButtons();
                    }
                    break;
                case "MR801":
                    if (this._device.Info.VersionDouble < 3.05)
                    {
                        this.HideFunctionalButtons();
                    }
                    break;
                case "MR901":
                case "MR902":
                    if (this._device.Info.VersionDouble <= 3)
                    {
                        this.HideFunctionalButtons();
                    }
                    break;
            }
        }

        /// <summary>
        /// Besides hiding the grid and its length labels, it shrinks the form and settings box so
        /// the empty space on the right disappears. For the device named Mr5/MR5, Load later sets
        /// its own size and layout.
        /// </summary>
        private void HideFunctionalButtons()
        {
            this._funcButtonsGridView.Visible = false;
            this._funcButtonsTextLengthLabel.Visible = false;
            this.label4.Visible = false;
            this.label5.Visible = false;
            this.Size = new Size(331, 460);
            this._settingsGroupBox.Size = new Size(309, 98);
        }

        /// <summary>
        /// Rebuilds the indicator grid with size rows numbered from 1 and empty names. It applies
        /// the current length limit to the name column. Rows start as "" rather than null.
        /// </summary>
        private void CreateTable(int size)
        {
            this._indicatorsGridView.Rows.Clear();
            ((DataGridViewTextBoxColumn)this._indicatorsGridView.Columns[1]).MaxInputLength = this._indicatorTextLenth;
            for (int i = 0; i < size; i++)
            {
                this._indicatorsGridView.Rows.Add(i + 1, "");
            }
            
            // The button grid always gets exactly six rows, one per button cell drawn on the page.
            if (this._funcButtonsGridView.Visible)
            {
                this._funcButtonsGridView.Rows.Clear();
                ((DataGridViewTextBoxColumn)this._funcButtonsGridView.Columns[1]).MaxInputLength = this._funcButtonsTextLenth;
                for (int j = 0; j < 6; j++)
                {
                    this._funcButtonsGridView.Rows.Add(j + 1, "");
                }
            }
        }

        /// <summary>
        /// Snapshots the grids into the lists before the preview renders, so the page handler reads
        /// fixed data rather than live cells.
        /// </summary>
        private void _printButton_Click(object sender, EventArgs e)
        {
            indicators = new List<string>();
            for (int i = 0; i < this._indicatorsGridView.Rows.Count; i++)
            {
                indicators.Add(this._indicatorsGridView.Rows[i].Cells[1].Value.ToString());
            }

            if (this._funcButtonsGridView.Visible)
            {
                funcButtons = new List<string>();
                for (int j = 0; j < this._funcButtonsGridView.Rows.Count; j++)
                {
                    funcButtons.Add(this._funcButtonsGridView.Rows[j].Cells[1].Value.ToString());
                }
            }

            // The page coordinates used by the handler assume portrait orientation.
            this.printDocument.DefaultPageSettings.Landscape = false;
            // Removed first, so the page is drawn once however many times Print is clicked.
            this.printDocument.PrintPage -= new PrintPageEventHandler(this.PrintPageHandler);
            this.printDocument.PrintPage += new PrintPageEventHandler(this.PrintPageHandler);
            this.printPreviewDialog.Document = this.printDocument;

            ToolStripButton printButton = new ToolStripButton
            {
                Image = Resources.print,
                DisplayStyle = ToolStripItemDisplayStyle.Image,
                ImageTransparentColor = Color.Magenta
            };
            // The preview's first toolbar item is replaced with this button, so printing from the
            // preview always opens the printer choice dialog first. The preview toolbar is looked
            // up by type: Mono's preview has a ToolBar and no ToolStrip, and there its own print
            // button stays. Each click removes the item at index 0 again, so only one such button
            // is ever shown.
            printButton.Click += new EventHandler(SelectPrinterAfterPreview);
            ToolStrip previewToolStrip = this.printPreviewDialog.Controls.OfType<ToolStrip>().FirstOrDefault();
            previewToolStrip?.Items.RemoveAt(0);
            previewToolStrip?.Items.Insert(0, printButton);

            this.printPreviewDialog.ShowDialog();
        }

        /// <summary>
        /// Runs from the replacement preview button. Printing happens only if the user confirms a
        /// printer; the chosen settings replace those of the shared document before Print renders
        /// the pages again through PrintPageHandler.
        /// </summary>
        private void SelectPrinterAfterPreview(object sender, EventArgs e)
        {
            if (this.printDialog.ShowDialog() == DialogResult.OK)
            {
                this.printDocument.PrinterSettings = this.printDialog.PrinterSettings;
                this.printDocument.DocumentName = "Список имен индикаторов";
                this.printDocument.Print();
            }
        }

        /// <summary>
        /// Draws one page: the template image, the indicator names at fixed offsets for that
        /// template, then, if buttons are visible, a six-cell strip with their captions. A new Font
        /// is built from the combo box text for each string drawn.
        /// </summary>
        private void PrintPageHandler(object sender, PrintPageEventArgs e)
        {
            // Bold and italic combine only when both boxes are checked; otherwise the last
            // matching check wins.
            FontStyle fontStyle = FontStyle.Regular;

            if (this._boldFontCheckBox.Checked)
                fontStyle = FontStyle.Bold;
            if (this._italicFontCheckBox.Checked)
                fontStyle = FontStyle.Italic;
            if (this._boldFontCheckBox.Checked && this._italicFontCheckBox.Checked)
                fontStyle = FontStyle.Bold | FontStyle.Italic;

            // Small template: names go down from y=757 in 47-unit steps. For example, the third
            // name (i=2) lands at y=851.
            if (this._device.Info.Name == "Mr5" || this._device.Info.Name == "MR5")
            {
                e.Graphics.DrawImage(Resources.SampleSmall, new Point(20, 5));
                for (int i = 0; i < this.indicators.Count; i++)
                {
                    e.Graphics.DrawString(
                        this.indicators[i], new Font((string)this._fontComboBox.Text, int.Parse((string)this._fontSizeComboBox.Text), fontStyle),
                        Brushes.Black, new PointF(53, 757 + 47 * i));
                }
            }
            else if (this._device.Info.HaveGraphicEditor || this._sizeIndicators == 20)
            {
                // Big template, for graphic-editor devices or 20 rows. Names 1–10 start at y=152
                // in 39-unit steps, ending at y=503. A size-10 "1" marks that block at y=570. The
                // rest restart at y=657, so the 20th (i=19) is at 657+39*9=1008, and a "2" follows
                // at y=1070. This loop reads entries 0–9 directly.
                e.Graphics.DrawImage(Resources.SampleBig, new Point(20, -30));
                for (int i = 0; i < 10; i++)
                {
                    e.Graphics.DrawString(
                        this.indicators[i], new Font((string)this._fontComboBox.Text, int.Parse((string)this._fontSizeComboBox.Text), fontStyle),
                        Brushes.Black, new PointF(55, 152 + 39 * i));
                }
                e.Graphics.DrawString("1", new Font((string)this._fontComboBox.Text, 10, fontStyle),
                        Brushes.Black, new PointF(115, 570));
                for (int i = 10; i < this.indicators.Count; i++)
                {
                    e.Graphics.DrawString(
                        this.indicators[i], new Font((string)this._fontComboBox.Text, int.Parse((string)this._fontSizeComboBox.Text), fontStyle),
                        Brushes.Black, new PointF(55, 657 + 39 * (i - 10)));
                }
                e.Graphics.DrawString("2", new Font((string)this._fontComboBox.Text, 10, fontStyle),
                        Brushes.Black, new PointF(115, 1070));
            }
            else
            {
                // Middle template, used otherwise: names go down from y=547 in 49-unit steps. With
                // 12 rows the last one is at 547+49*11=1086.
                e.Graphics.DrawImage(Resources.SampleMiddle, new Point(60, 20));
                for (int i = 0; i < this.indicators.Count; i++)
                {
                    e.Graphics.DrawString(
                        this.indicators[i], new Font((string)this._fontComboBox.Text, int.Parse((string)this._fontSizeComboBox.Text), fontStyle),
                        Brushes.Black, new PointF(60, 547 + 49 * i));
                }
            }

            // Strip frame: vertical lines at x=75, 150, then 225 to 525 in steps of 75, and 570,
            // joined by horizontal lines at y=30 and y=70. This gives six cells, the last only 45
            // units wide.
            if (this._funcButtonsGridView.Visible)
            {
                e.Graphics.DrawLine(new Pen(Brushes.Black), 75, 30, 75, 70);
                e.Graphics.DrawLine(new Pen(Brushes.Black), 150, 30, 150, 70);
                for (int i = 1; i < 6; i++)
                {
                    e.Graphics.DrawLine(new Pen(Brushes.Black), 150 + i * 75, 30, 150 + i * 75, 70);
                }
                e.Graphics.DrawLine(new Pen(Brushes.Black), 570, 30, 570, 70);
                e.Graphics.DrawLine(new Pen(Brushes.Black), 75, 30, 570, 30);
                e.Graphics.DrawLine(new Pen(Brushes.Black), 75, 70, 570, 70);
                // k counts the printed lines of the current caption and is reset for each button.
                int k = 0;
                // Both branches place caption i at x = 80 + 75*i, which is 5 units right of its
                // cell's left line. For example, i=1 gives (1-1)*75+155 = 155. Successive lines go
                // down 19 units from y=30, so a two-line caption occupies y=30 and y=49.
                for (int i = 0; i < this.funcButtons.Count; i++)
                {
                    string[] tempString = DevideLines(this.funcButtons[i]);
                    k = 0;
                    if (i == 0)
                    {
                        foreach (string str in tempString)
                        {
                            e.Graphics.DrawString(str, new Font((string)this._fontComboBox.Text, int.Parse((string)this._fontSizeComboBox.Text), fontStyle),
                                Brushes.Black, new PointF(i * 75 + 80, k * 19 + 30));
                            k++;
                        }
                    }
                    else
                    {
                        foreach (string str in tempString)
                        {
                            e.Graphics.DrawString(str, new Font((string)this._fontComboBox.Text, int.Parse((string)this._fontSizeComboBox.Text), fontStyle),
                                Brushes.Black, new PointF((i - 1) * 75 + 155, k * 19 + 30));
                            k++;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Returns the whole string when it fits in one line; otherwise it returns two parts, the
        /// first of exactly _funcButtonsLineLenth characters and the second holding all the rest.
        /// For example, with a line length of 6, "Reset all" becomes "Reset " and "all".
        /// </summary>
        private string[] DevideLines(string line)
        {
            if (this._funcButtonsLineLenth >= line.Length)
            {
                return new string[] { line };
            }
            else
			{
                return new string[] { line.Substring(0, this._funcButtonsLineLenth), line.Substring(this._funcButtonsLineLenth, line.Length - this._funcButtonsLineLenth) };
            }
        }

        /// <summary>
        /// Settles the final row count before building the tables. A nonzero constructor count is
        /// kept, except for the device named Mr5/MR5, which always gets 8 rows and a compact layout
        /// that moves the grid, the settings and the buttons.
        /// </summary>
        private void IndicatorsListPrintOld_Load(object sender, EventArgs e)
        {
            if (this._sizeIndicators == 0)
            {
                this._sizeIndicators = 12;
                if (this._device.Info.HaveGraphicEditor)
                    this._sizeIndicators = 20;
            }

            if (this._device.Info.Name == "Mr5" || this._device.Info.Name == "MR5")
            {
                this._sizeIndicators = 8;
                this.Size = new Size(300, 376);
                this._indicatorsGridView.Size = new Size(260, 199);
                this._indicatorsGridView.Location = new Point(12, 10);
                this._settingsGroupBox.Size = new Size(277, 95);
                this._settingsGroupBox.Location = new Point(3, 212);
                this._fontComboBox.Size = new Size(210, 20);
                this._fontComboBox.Location = new Point(60, 19);
                this._fontLabel.Location = new Point(8, 22);
                this._fontSizeComboBox.Location = new Point(60, 46);
                this._fontSizeLabel.Location = new Point(8, 46);
                this._boldFontCheckBox.Location = new Point(113, 46);
                this._italicFontCheckBox.Location = new Point(191, 46);
                this._loadListBtn.Location = new Point(3, 310);
                this._saveListBtn.Location = new Point(97, 310);
                this._printButton.Location = new Point(191, 310);
            }

            // Runs last so the grid is built with the final count and the current length limit.
            this.CreateTable(this._sizeIndicators);
        }

        /// <summary>
        /// Sets the length limits for the chosen size, then truncates existing entries to them. For
        /// each size, the indicator limit with a graphic editor or 20 rows is 7 below the other
        /// limit; for example, size 10 gives 23 or 30. Sizes outside 5–20 leave the limits
        /// unchanged.
        /// </summary>
        private void _fontSizeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (int.Parse(this._fontSizeComboBox.Text))
            {
                case 5:
                case 6:
                case 7:
                    this._indicatorTextLenth = this._device.Info.HaveGraphicEditor || this._sizeIndicators == 20 ? 36 : 43;
                    this._funcButtonsLineLenth = 11;
                    this._funcButtonsTextLenth = 22;
                    break;
                case 8:
                    this._indicatorTextLenth = this._device.Info.HaveGraphicEditor || this._sizeIndicators == 20 ? 29 : 36;
                    this._funcButtonsLineLenth = 10;
                    this._funcButtonsTextLenth = 20;
                    break;
                case 9:
                    this._indicatorTextLenth = this._device.Info.HaveGraphicEditor || this._sizeIndicators == 20 ? 27 : 34;
                    this._funcButtonsLineLenth = 9;
                    this._funcButtonsTextLenth = 18;
                    break;
                case 10:
                    this._indicatorTextLenth = this._device.Info.HaveGraphicEditor || this._sizeIndicators == 20 ? 23 : 30;
                    this._funcButtonsLineLenth = 8;
                    this._funcButtonsTextLenth = 16;
                    break;
                case 11:
                    this._indicatorTextLenth = this._device.Info.HaveGraphicEditor || this._sizeIndicators == 20 ? 19 : 26;
                    this._funcButtonsLineLenth = 7;
                    this._funcButtonsTextLenth = 14;
                    break;
                case 12:
                    this._indicatorTextLenth = this._device.Info.HaveGraphicEditor || this._sizeIndicators == 20 ? 18 : 25;
                    this._funcButtonsLineLenth = 7;
                    this._funcButtonsTextLenth = 14;
                    break;
                case 13:
                    this._indicatorTextLenth = this._device.Info.HaveGraphicEditor || this._sizeIndicators == 20 ? 15 : 22;
                    this._funcButtonsLineLenth = 7;
                    this._funcButtonsTextLenth = 14;
                    break;
                case 14:
                    this._indicatorTextLenth = this._device.Info.HaveGraphicEditor || this._sizeIndicators == 20 ? 13 : 20;
                    this._funcButtonsLineLenth = 6;
                    this._funcButtonsTextLenth = 12;
                    break;
                case 15:
                    this._indicatorTextLenth = this._device.Info.HaveGraphicEditor || this._sizeIndicators == 20 ? 12 : 19;
                    this._funcButtonsLineLenth = 6;
                    this._funcButtonsTextLenth = 12;
                    break;
                case 16:
                    this._indicatorTextLenth = this._device.Info.HaveGraphicEditor || this._sizeIndicators == 20 ? 11 : 18;
                    this._funcButtonsLineLenth = 5;
                    this._funcButtonsTextLenth = 10;
                    break;
                case 17:
                    this._indicatorTextLenth = this._device.Info.HaveGraphicEditor || this._sizeIndicators == 20 ? 10 : 17;
                    this._funcButtonsLineLenth = 5;
                    this._funcButtonsTextLenth = 10;
                    break;
                case 18:
                    this._indicatorTextLenth = this._device.Info.HaveGraphicEditor || this._sizeIndicators == 20 ? 9 : 16;
                    this._funcButtonsLineLenth = 5;
                    this._funcButtonsTextLenth = 10;
                    break;
                case 19:
                    this._indicatorTextLenth = this._device.Info.HaveGraphicEditor || this._sizeIndicators == 20 ? 8 : 15;
                    this._funcButtonsLineLenth = 4;
                    this._funcButtonsTextLenth = 8;
                    break;
                case 20:
                    this._indicatorTextLenth = this._device.Info.HaveGraphicEditor || this._sizeIndicators == 20 ? 7 : 14;
                    this._funcButtonsLineLenth = 4;
                    this._funcButtonsTextLenth = 8;
                    break;
                default:
                    break;
            }

            // Existing names longer than the new limit are cut, not rejected; Convert.ToString
            // turns an empty cell into "". For example, at size 20 on a 12-row device the limit is
            // 14, so a 19-character name keeps only its first 14 characters.
            for (int i = 0; i < this._indicatorsGridView.Rows.Count; i++)
            {
                this._indicatorsGridView.Rows[i].Cells[1].Value = this.NameCheck(Convert.ToString(this._indicatorsGridView.Rows[i].Cells[1].Value), this._indicatorTextLenth);
                ((DataGridViewTextBoxColumn)this._indicatorsGridView.Columns[1]).MaxInputLength = this._indicatorTextLenth;
            }
            // The label shows the user the limit now in force.
            this._indicatorTextLengthLabel.Text = this._indicatorTextLenth.ToString();

            // A hidden button grid was never given rows by CreateTable, so for those devices this
            // loop does nothing.
            for (int i = 0; i < this._funcButtonsGridView.Rows.Count; i++)
            {
                this._funcButtonsGridView.Rows[i].Cells[1].Value = this.NameCheck(Convert.ToString(this._funcButtonsGridView.Rows[i].Cells[1].Value), this._funcButtonsTextLenth);
                ((DataGridViewTextBoxColumn)this._funcButtonsGridView.Columns[1]).MaxInputLength = this._funcButtonsTextLenth;
            }
            this._funcButtonsTextLengthLabel.Text = this._funcButtonsTextLenth.ToString();
        }

        /// <summary>
        /// Keeps the first lineSize characters of name. A name already within the limit is returned
        /// as it is.
        /// </summary>
        private string NameCheck(string name, int lineSize)
        {
            if (name.Length <= lineSize)
                return name;
            else
                return name.Substring(0, lineSize);
        }

        /// <summary>
        /// Writes a root FaceSideLists with an Indicators element holding Indicator_1..Indicator_N
        /// in grid order. When the button grid is visible, it also writes a Buttons element holding
        /// Buttons_1..Buttons_6. The suggested file name includes the device name.
        /// </summary>
        private void _saveListBtn_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveDialog = new SaveFileDialog()
            {
                Title = "Сохранить лист индикаторов лицевой панели",
                Filter = "Лист индикаторов (*.xml) | *.xml",
                FileName = "Лист индикаторов лицевой панели " + this._device.Info.Name + ".xml"
            };

            if (saveDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    XmlElement list = xmlDoc.CreateElement("FaceSideLists");
                    xmlDoc.AppendChild(list);

                    XmlElement xmlIndicators = xmlDoc.CreateElement("Indicators");
                    List<string> indicatorsList = new List<string>();
                    for (int i = 0; i < this._indicatorsGridView.RowCount; i++)
                    {
                        indicatorsList.Add((string)this._indicatorsGridView.Rows[i].Cells[1].Value);
                    }
                    for (int i = 0; i < indicatorsList.Count; i++)
                    {
                        XmlElement xmlIndicator = xmlDoc.CreateElement(string.Format("Indicator_{0}", i + 1));
                        XmlText text = xmlDoc.CreateTextNode(indicatorsList[i]);
                        xmlIndicator.AppendChild(text);
                        xmlIndicators.AppendChild(xmlIndicator);
                    }
                    list.AppendChild(xmlIndicators);
                    if (this._funcButtonsGridView.Visible)
                    {
                        List<string> funcButtonsList = new List<string>();
                        for (int i = 0; i < this._funcButtonsGridView.RowCount; i++)
                        {
                            funcButtonsList.Add((string)this._funcButtonsGridView.Rows[i].Cells[1].Value);
                        }
                        XmlElement xmlButtons = xmlDoc.CreateElement("Buttons");
                        for (int i = 0; i < funcButtonsList.Count; i++)
                        {
                            XmlElement xmlButton = xmlDoc.CreateElement(string.Format("Buttons_{0}", i + 1));
                            XmlText text = xmlDoc.CreateTextNode(funcButtonsList[i]);
                            xmlButton.AppendChild(text);
                            xmlButtons.AppendChild(xmlButton);
                        }
                        list.AppendChild(xmlButtons);
                    }

                    // An exception while building or saving the file ends the handler with an
                    // error message.
                    xmlDoc.Save(saveDialog.FileName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Не удалось сохранить файл: " + ex.Message, "Ошибка сохранения",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Reads Indicators children by position, ignoring their element names, and writes them
        /// into the grid. The button captions are handled the same way. Any exception while loading
        /// ends the handler silently; rows already written keep their new values.
        /// </summary>
        private void _loadListBtn_Click(object sender, EventArgs e)
        {
            OpenFileDialog openDialog = new OpenFileDialog()
            {
                Title = "Загрузить лист индикаторов лицевой панели",
                Filter = "Лист индикаторов (*.xml) | *.xml",
                FileName = "Лист индикаторов лицевой панели " + this._device.Info.Name + ".xml"
            };

            if (DialogResult.OK == openDialog.ShowDialog())
            {
                try
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.Load(openDialog.FileName);
                    XmlNode list = xmlDoc.SelectSingleNode("FaceSideLists");
                    XmlNode xmlIndicators = list.SelectSingleNode("Indicators");
                    List<string> indicatorsList = new List<string>();
                    for (int i = 0; i < xmlIndicators.ChildNodes.Count; i++)
                    {
                        indicatorsList.Add(xmlIndicators.ChildNodes[i].InnerText);
                    }

                    string error = "";
                    // A file with fewer names than grid rows is refused outright. One with more
                    // asks whether to load only as many as there are rows.
                    if (this._indicatorsGridView.Rows.Count > indicatorsList.Count)
                    {
                        MessageBox.Show("Список имен индикаторов в файле меньше списка в устройстве", "Нeверный размер списка",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    else if (this._indicatorsGridView.Rows.Count < indicatorsList.Count)
                        error = "Список подписей сигналов в файле больше списка в устройстве. Обрезать список и загрузить?";
                    if (error != "")
                    {
                        DialogResult res = MessageBox.Show(error, "Нeверный размер списка", MessageBoxButtons.YesNo);
                        if (res != DialogResult.Yes)
                            return;
                    }

                    // Only the first Rows.Count entries are copied, which drops the extra entries
                    // the user agreed to cut. Loaded text is placed as it is, without truncation
                    // to the current limit.
                    for (int i = 0; i < this._indicatorsGridView.Rows.Count; i++)
                    {
                        this._indicatorsGridView.Rows[i].Cells[1].Value = indicatorsList[i];
                    }
                    // Buttons are read only for devices whose button grid is visible, and their
                    // count is not compared with the six rows.
                    if (this._funcButtonsGridView.Visible) 
                    {
                        XmlNode xmlButtons = list.SelectSingleNode("Buttons");
                        List<string> getfuncButtonsList = new List<string>();
                        for (int i = 0; i < xmlButtons.ChildNodes.Count; i++)
                        {
                            getfuncButtonsList.Add(xmlButtons.ChildNodes[i].InnerText);
                        }

                        for (int i = 0; i < this._funcButtonsGridView.Rows.Count; i++)
                        {
                            this._funcButtonsGridView.Rows[i].Cells[1].Value = getfuncButtonsList[i];
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        #region Конструктор и деструктор

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose( bool disposing )
        {
            // Disposes designer-created components only on an explicit Dispose, then lets the base
            // form release its own resources.
            if( disposing && (this.components != null) )
            {
                this.components.Dispose();
            }
            base.Dispose( disposing );
        }

        #endregion

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IndicatorsListPrintOld));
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
            this._funcButtonsTextLengthLabel = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this._indicatorTextLengthLabel = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this._saveListBtn = new System.Windows.Forms.Button();
            this._loadListBtn = new System.Windows.Forms.Button();
            this._funcButtonsGridView = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this._indicatorsGridView)).BeginInit();
            this._settingsGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._funcButtonsGridView)).BeginInit();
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
            this._indicatorsGridView.Location = new System.Drawing.Point(3, 3);
            this._indicatorsGridView.MultiSelect = false;
            this._indicatorsGridView.Name = "_indicatorsGridView";
            this._indicatorsGridView.RowHeadersVisible = false;
            this._indicatorsGridView.Size = new System.Drawing.Size(309, 287);
            this._indicatorsGridView.TabIndex = 0;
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
            this._printButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._printButton.AutoSize = true;
            this._printButton.Location = new System.Drawing.Point(518, 419);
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
            this._settingsGroupBox.Controls.Add(this._funcButtonsTextLengthLabel);
            this._settingsGroupBox.Controls.Add(this.label4);
            this._settingsGroupBox.Controls.Add(this.label5);
            this._settingsGroupBox.Controls.Add(this._indicatorTextLengthLabel);
            this._settingsGroupBox.Controls.Add(this.label2);
            this._settingsGroupBox.Controls.Add(this.label1);
            this._settingsGroupBox.Controls.Add(this._fontComboBox);
            this._settingsGroupBox.Controls.Add(this._italicFontCheckBox);
            this._settingsGroupBox.Controls.Add(this._boldFontCheckBox);
            this._settingsGroupBox.Controls.Add(this._fontSizeComboBox);
            this._settingsGroupBox.Controls.Add(this._fontLabel);
            this._settingsGroupBox.Controls.Add(this._fontSizeLabel);
            this._settingsGroupBox.Location = new System.Drawing.Point(3, 295);
            this._settingsGroupBox.Name = "_settingsGroupBox";
            this._settingsGroupBox.Size = new System.Drawing.Size(309, 122);
            this._settingsGroupBox.TabIndex = 39;
            this._settingsGroupBox.TabStop = false;
            this._settingsGroupBox.Text = "Форматирование таблиц";
            // 
            // _funcButtonsTextLengthLabel
            // 
            this._funcButtonsTextLengthLabel.AutoSize = true;
            this._funcButtonsTextLengthLabel.Location = new System.Drawing.Point(219, 99);
            this._funcButtonsTextLengthLabel.Name = "_funcButtonsTextLengthLabel";
            this._funcButtonsTextLengthLabel.Size = new System.Drawing.Size(13, 13);
            this._funcButtonsTextLengthLabel.TabIndex = 44;
            this._funcButtonsTextLengthLabel.Text = "0";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(238, 99);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(43, 13);
            this.label4.TabIndex = 43;
            this.label4.Text = "знаков";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(4, 99);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(209, 13);
            this.label5.TabIndex = 42;
            this.label5.Text = "Длина записи функциональной кнопки:";
            // 
            // _indicatorTextLengthLabel
            // 
            this._indicatorTextLengthLabel.AutoSize = true;
            this._indicatorTextLengthLabel.Location = new System.Drawing.Point(158, 77);
            this._indicatorTextLengthLabel.Name = "_indicatorTextLengthLabel";
            this._indicatorTextLengthLabel.Size = new System.Drawing.Size(13, 13);
            this._indicatorTextLengthLabel.TabIndex = 41;
            this._indicatorTextLengthLabel.Text = "0";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(177, 77);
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
            this.label1.Size = new System.Drawing.Size(144, 13);
            this.label1.TabIndex = 39;
            this.label1.Text = "Длина записи индикатора:";
            // 
            // _saveListBtn
            // 
            this._saveListBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._saveListBtn.AutoSize = true;
            this._saveListBtn.Location = new System.Drawing.Point(99, 419);
            this._saveListBtn.Name = "_saveListBtn";
            this._saveListBtn.Size = new System.Drawing.Size(90, 23);
            this._saveListBtn.TabIndex = 40;
            this._saveListBtn.Text = "Сохранить";
            this._saveListBtn.UseVisualStyleBackColor = true;
            this._saveListBtn.Click += new System.EventHandler(this._saveListBtn_Click);
            // 
            // _loadListBtn
            // 
            this._loadListBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._loadListBtn.AutoSize = true;
            this._loadListBtn.Location = new System.Drawing.Point(3, 419);
            this._loadListBtn.Name = "_loadListBtn";
            this._loadListBtn.Size = new System.Drawing.Size(90, 23);
            this._loadListBtn.TabIndex = 41;
            this._loadListBtn.Text = "Загрузить";
            this._loadListBtn.UseVisualStyleBackColor = true;
            this._loadListBtn.Click += new System.EventHandler(this._loadListBtn_Click);
            // 
            // _funcButtonsGridView
            // 
            this._funcButtonsGridView.AllowUserToAddRows = false;
            this._funcButtonsGridView.AllowUserToDeleteRows = false;
            this._funcButtonsGridView.AllowUserToResizeColumns = false;
            this._funcButtonsGridView.AllowUserToResizeRows = false;
            this._funcButtonsGridView.BackgroundColor = System.Drawing.SystemColors.ButtonFace;
            this._funcButtonsGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._funcButtonsGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewTextBoxColumn2});
            this._funcButtonsGridView.Location = new System.Drawing.Point(318, 3);
            this._funcButtonsGridView.MultiSelect = false;
            this._funcButtonsGridView.Name = "_funcButtonsGridView";
            this._funcButtonsGridView.RowHeadersVisible = false;
            this._funcButtonsGridView.Size = new System.Drawing.Size(290, 155);
            this._funcButtonsGridView.TabIndex = 42;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.HeaderText = "№";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn1.Width = 30;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn2.HeaderText = "Функциональные кнопки";
            this.dataGridViewTextBoxColumn2.MaxInputLength = 30;
            this.dataGridViewTextBoxColumn2.MinimumWidth = 20;
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // IndicatorsListPrintOld
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(611, 444);
            this.Controls.Add(this._funcButtonsGridView);
            this.Controls.Add(this._loadListBtn);
            this.Controls.Add(this._saveListBtn);
            this.Controls.Add(this._settingsGroupBox);
            this.Controls.Add(this._indicatorsGridView);
            this.Controls.Add(this._printButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "IndicatorsListPrintOld";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Введите имена индикаторов";
            this.Load += new System.EventHandler(this.IndicatorsListPrintOld_Load);
            ((System.ComponentModel.ISupportInitialize)(this._indicatorsGridView)).EndInit();
            this._settingsGroupBox.ResumeLayout(false);
            this._settingsGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._funcButtonsGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
