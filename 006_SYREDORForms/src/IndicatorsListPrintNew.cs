/*
 * Edits and prints paper inserts that hold indicator captions, for up to three sheets. The grid
 * shows one sheet at a time; the other sheets wait in indicatorsLists. Before switching sheets,
 * printing or saving, PackData copies the grid and the format controls into an IndicatorsList, and
 * UnpackData later puts a stored sheet back into the controls. The chosen device sets how many
 * indicators a sheet has, with two grid rows per indicator, and together with the font size it
 * sets the character limit per row. Printing draws every sheet that has names side by side on one
 * page over a background picture for its device, and all sheets can be saved to or loaded from an
 * XML file.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using SYREDOR.Forms.Properties;

namespace SYREDOR.Forms
{
    public partial class IndicatorsListPrintNew : Form
    {
        /// <summary>
        /// Id of the sheet now shown in the grid (0 to 2, the same as the sheet combo's index);
        /// PackData stores the grid under this id.
        /// </summary>
        private int _currentListId;
        /// <summary>
        /// Indicator count for the chosen device; the grid holds twice as many rows.
        /// </summary>
        private int _sizeIndicators;
        /// <summary>
        /// Maximum characters per name row, set by IndicatorLengthChange from the font size and
        /// device, and applied by NameCheck and the name column's MaxInputLength.
        /// </summary>
        private int _textLenth;
        /// <summary>
        /// Device combo items; an item's position is the device type stored in IndicatorsList.Type,
        /// written to XML and switched on when printing, with 0 meaning no device.
        /// </summary>
        private List<string> deviceTypes = new List<string> {
            "Нет",
            "Mr5",
            "Mr700-е",
            "Mr700-е с графическим редактором"
        };
        /// <summary>
        /// Holds exactly three sheets with ids 0, 1 and 2; code that finds a sheet by Id relies on
        /// those ids being present.
        /// </summary>
        private List<IndicatorsList> indicatorsLists;

        #region [C_tors]

        public IndicatorsListPrintNew()
        {
            this.InitializeComponent();
            this.indicatorsLists = new List<IndicatorsList>();
            this._deviceCombo.DataSource = deviceTypes;

            // The font collection is disposed as soon as the family names are copied into the
            // combo.
            using (System.Drawing.Text.InstalledFontCollection fontsCollection = new System.Drawing.Text.InstalledFontCollection())
            {
                foreach (FontFamily fontFamily in fontsCollection.Families)
                {
                    this._fontComboBox.Items.Add(fontFamily.Name);
                }
            }

            for (int i = 1; i <= 3; i++)
            {
                this._listNumber.Items.Add(i.ToString());
            }

            // Sizes 5 to 16 match the cases in IndicatorLengthChange; any other typed size leaves
            // the character limit unchanged.
            for (int i = 5; i <= 16; i++)
            {
                this._fontSizeComboBox.Items.Add(i.ToString());
            }

            for (int id = 0; id <= 2; id++)
            {
                this.indicatorsLists.Add(new IndicatorsList(id));
            }

            // The format controls are filled before the sheet index is set, because that index
            // change runs PackData, and GetSettings calls int.Parse on the size text, which throws
            // on empty text.
            this._fontComboBox.Text = "Times New Roman";
            this._fontSizeComboBox.Text = "10";
            this._boldFontCheckBox.Checked = false;
            this._italicFontCheckBox.Checked = false;
            // The right-hand assignment runs first, so _currentListId is 0 before the change
            // handler packs the grid under it.
            this._listNumber.SelectedIndex = this._currentListId = 0;

            // Called only here, so the print-page handler is attached once and the preview toolbar
            // is changed once.
            this.PrintSubscription();
        }

        #endregion

        #region [Event Handlers]

        private void IndicatorsListPrintForm_Load(object sender, EventArgs e)
        {
            // Clears the grid, so the form opens with no indicator rows.
            this._sizeIndicators = 0;
            this.CreateTable(this._sizeIndicators);
        }

        /// <summary>
        /// Builds size pairs of rows: the first row of each pair shows the number i + 1, and the
        /// second is an extra text line for the same indicator. For example, size 8 gives 16 rows,
        /// numbered 1 to 8 on rows 0, 2, ..., 14.
        /// </summary>
        private void CreateTable(int size)
        {
            this._indicatorsGridView.Rows.Clear();
            for (int i = 0; i < size; i++)
            {
                this._indicatorsGridView.Rows.Add(i + 1, "");
                ((DataGridViewTextBoxColumn)(this._indicatorsGridView.Columns[1])).MaxInputLength = this._textLenth;
                this._indicatorsGridView.Rows.Add("", "");
                ((DataGridViewTextBoxColumn)(this._indicatorsGridView.Columns[1])).MaxInputLength = this._textLenth;
            }
        }

        /// <summary>
        /// Prepares portrait printing and puts its own button in the preview dialog's toolbar,
        /// replacing the first item there, so that printing from the preview goes through
        /// SelectPrinterAfterPreview.
        /// </summary>
        private void PrintSubscription()
        {
            this.printDocument.DefaultPageSettings.Landscape = false;

            this.printDocument.PrintPage += new PrintPageEventHandler(PrintPageHandler);
            this.printPreviewDialog.Document = this.printDocument;

            ToolStripButton tsb = new ToolStripButton();
            tsb.Image = Resources.print;
            tsb.DisplayStyle = ToolStripItemDisplayStyle.Image;
            tsb.ImageTransparentColor = Color.Magenta;
            tsb.Click += new EventHandler(this.SelectPrinterAfterPreview);
            // The preview toolbar is looked up by type: Mono's preview has a ToolBar and no ToolStrip,
            // and there its own print button stays.
            ToolStrip previewToolStrip = this.printPreviewDialog.Controls.OfType<ToolStrip>().FirstOrDefault();
            previewToolStrip?.Items.RemoveAt(0);
            previewToolStrip?.Items.Insert(0, tsb);
        }

        /// <summary>
        /// Packs the visible sheet first, so the preview draws the current edits and not the sheet
        /// as it was last stored.
        /// </summary>
        private void _printButton_Click(object sender, EventArgs e)
        {
            this.indicatorsLists[this.indicatorsLists.FindIndex(x => x.Id == this._currentListId)] = this.PackData();
            this.printPreviewDialog.ShowDialog();
        }

        /// <summary>
        /// Runs from the preview toolbar button: when the printer dialog returns OK, its settings
        /// are copied to the document and Print runs PrintPageHandler again for the real page.
        /// </summary>
        private void SelectPrinterAfterPreview(object sender, EventArgs e)
        {
            if (this.printDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.printDocument.PrinterSettings = this.printDialog.PrinterSettings;
                this.printDocument.DocumentName = "Список имен индикаторов";
                this.printDocument.Print();
            }
        }

        /// <summary>
        /// Draws all three sheets on one page, each moved right by its index times 270 or 280 units
        /// depending on the device. The stored strings are the grid rows, two per indicator, so
        /// each string gets its own line with a dashed rule under it.
        /// </summary>
        private void PrintPageHandler(object sender, PrintPageEventArgs e)
        {
            for (int listIndex = 0; listIndex < this.indicatorsLists.Count; listIndex++)
            {
                FontStyle style = FontStyle.Regular;
                // Sheets with no names, such as sheets with no device, are skipped.
                if (this.indicatorsLists[listIndex].Indicators == null) { continue; }
                // The combined check comes last, so bold plus italic gives both styles instead of
                // only italic.
                if (this.indicatorsLists[listIndex].Settings.FontBold) { style = FontStyle.Bold; }
                if (this.indicatorsLists[listIndex].Settings.FontItalic) { style = FontStyle.Italic; }
                if (this.indicatorsLists[listIndex].Settings.FontBold && this.indicatorsLists[listIndex].Settings.FontItalic) { style = FontStyle.Bold | FontStyle.Italic; }
                switch (this.indicatorsLists[listIndex].Type)
                {
                    // For example, sheet 1, string 3: the rule goes at x 298 and y 738 + 69 + 1 =
                    // 808, and the text at x 303 and y 800, 8 units above its rule. Integer i / 2
                    // adds one unit after every two rows.
                    case 1:
                        e.Graphics.DrawImage(
                            Resources.SampleSmall,
                            new Point(10 + 270 * listIndex, -5));
                        for (int i = 0; i < this.indicatorsLists[listIndex].Indicators.Count; i++)
                        {
                            e.Graphics.DrawString(
                                "----------------------------------",
                                new Font("Times New Roman", 14, FontStyle.Regular),
                                Brushes.Black,
                                28 + 270 * listIndex,
                                738 + 23 * i + (i / 2));

                            e.Graphics.DrawString(
                                this.indicatorsLists[listIndex].Indicators[i],
                                new Font(this.indicatorsLists[listIndex].Settings.Font, this.indicatorsLists[listIndex].Settings.FontSize, style),
                                Brushes.Black,
                                33 + 270 * listIndex,
                                730 + 23 * i + (i / 2));
                        }
                        break;
                    // Same layout as case 1, with a 24-unit step between lines, starting near y
                    // 530.
                    case 2:
                        e.Graphics.DrawImage(
                            Resources.SampleMiddle,
                            new Point(20 + 270 * listIndex, 20));
                        for (int i = 0; i < this.indicatorsLists[listIndex].Indicators.Count; i++)
                        {
                            e.Graphics.DrawString(
                                "------------------------------------",
                                new Font("Times New Roman", 14, FontStyle.Regular),
                                Brushes.Black,
                                19 + 270 * listIndex,
                                538 + 24 * i + (i / 2));

                            e.Graphics.DrawString(
                                this.indicatorsLists[listIndex].Indicators[i],
                                new Font(this.indicatorsLists[listIndex].Settings.Font, this.indicatorsLists[listIndex].Settings.FontSize, style),
                                Brushes.Black,
                                30 + 270 * listIndex,
                                530 + 24 * i + (i / 2));
                        }
                        break;
                    // The largest device has 20 indicators, packed as 40 strings, which are drawn
                    // in two blocks: strings 0 to 19 under the label "1", and strings 20 to 39
                    // under the label "2".
                    case 3:
                        e.Graphics.DrawImage(
                            Resources.SampleBig,
                            new Point(30 + 280 * listIndex, -30));
                        // The fixed count of 20 means this case needs at least 20 stored strings.
                        for (int i = 0; i < 20; i++)
                        {
                            e.Graphics.DrawString(
                                "-----------------------",
                                new Font("Times New Roman", 14, FontStyle.Regular),
                                Brushes.Black,
                                52 + 280 * listIndex,
                                147 + 19 * i + (i / 2));
                            e.Graphics.DrawString(
                                this.indicatorsLists[listIndex].Indicators[i],
                                new Font(this.indicatorsLists[listIndex].Settings.Font, (float)this.indicatorsLists[listIndex].Settings.FontSize, style),
                                Brushes.Black,
                                60 + 280 * listIndex,
                                142 + 19 * i + (i / 2));
                        }
                        e.Graphics.DrawString(
                            "1",
                            new Font("Times New Roman", 10, FontStyle.Regular),
                            Brushes.Black,
                            120 + 280 * listIndex,
                            570);

                        // For string 20: the rule goes at y 255 + 380 + 10 = 645, and the text at
                        // y 441 + 190 + 10 = 641.
                        for (int i = 20; i < this.indicatorsLists[listIndex].Indicators.Count; i++)
                        {
                            e.Graphics.DrawString(
                                "-----------------------",
                                new Font("Times New Roman", 14, FontStyle.Regular),
                                Brushes.Black,
                                52 + 280 * listIndex,
                                255 + 19 * i + (i / 2));
                            e.Graphics.DrawString(
                                this.indicatorsLists[listIndex].Indicators[i],
                                new Font(this.indicatorsLists[listIndex].Settings.Font, (float)this.indicatorsLists[listIndex].Settings.FontSize, style),
                                Brushes.Black,
                                60 + 280 * listIndex,
                                441 + 19 * (i - 10) + (i / 2));
                        }
                        e.Graphics.DrawString(
                            "2",
                            new Font("Times New Roman", 10, FontStyle.Regular),
                            Brushes.Black,
                            120 + 280 * listIndex,
                            1070);
                        break;
                    // Any other device type uses the middle picture with case 2's spacing, on the
                    // 280-unit sheet offset.
                    default:
                        e.Graphics.DrawImage(
                            Resources.SampleMiddle,
                            new Point(10 + 280 * listIndex, 20));
                        for (int i = 0; i < this.indicatorsLists[listIndex].Indicators.Count; i++)
                        {
                            e.Graphics.DrawString(
                                "------------------------------------",
                                new Font("Times New Roman", 14, FontStyle.Regular),
                                Brushes.Black,
                                7 + 280 * listIndex,
                                538 + 24 * i + (i / 2));

                            e.Graphics.DrawString(
                                this.indicatorsLists[listIndex].Indicators[i],
                                new Font(this.indicatorsLists[listIndex].Settings.Font, this.indicatorsLists[listIndex].Settings.FontSize, style),
                                Brushes.Black,
                                65 + 280 * listIndex,
                                530 + 23 * i + (i / 2));
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// When the size changes, this recomputes the limit, cuts every name row down to it and
        /// applies it to new typing; the label then shows the limit.
        /// </summary>
        private void _fontSizeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.IndicatorLengthChange();
            for (int i = 0; i < this._indicatorsGridView.Rows.Count; i++)
            {
                this._indicatorsGridView.Rows[i].Cells[1].Value = this.NameCheck(this._indicatorsGridView.Rows[i].Cells[1].Value.ToString());
                ((DataGridViewTextBoxColumn)(this._indicatorsGridView.Columns[1])).MaxInputLength = this._textLenth;
            }
            this._textLengthLabel.Text = this._textLenth.ToString();
        }

        /// <summary>
        /// Maps font size to characters per row, with a smaller limit for device 3. For example,
        /// size 10 allows 10 characters on device 3 and 14 on the others. Empty size text keeps the
        /// previous limit, and non-numeric text makes int.Parse throw.
        /// </summary>
        private void IndicatorLengthChange()
        {
            if (this._fontSizeComboBox.Text == string.Empty) { return; }
            switch (int.Parse(this._fontSizeComboBox.Text))
            {
                case 5:
                    this._textLenth = this._deviceCombo.SelectedIndex == 3 ? 20 : 29;
                    break;
                case 6:
                    this._textLenth = this._deviceCombo.SelectedIndex == 3 ? 16 : 25;
                    break;
                case 7:
                    this._textLenth = this._deviceCombo.SelectedIndex == 3 ? 14 : 21;
                    break;
                case 8:
                    this._textLenth = this._deviceCombo.SelectedIndex == 3 ? 12 : 19;
                    break;
                case 9:
                    this._textLenth = this._deviceCombo.SelectedIndex == 3 ? 12 : 17;
                    break;
                case 10:
                    this._textLenth = this._deviceCombo.SelectedIndex == 3 ? 10 : 14;
                    break;
                case 11:
                    this._textLenth = this._deviceCombo.SelectedIndex == 3 ? 9 : 13;
                    break;
                case 12:
                    this._textLenth = this._deviceCombo.SelectedIndex == 3 ? 8 : 12;
                    break;
                case 13:
                case 14:
                    this._textLenth = this._deviceCombo.SelectedIndex == 3 ? 7 : 11;
                    break;
                case 15:
                case 16:
                    this._textLenth = this._deviceCombo.SelectedIndex == 3 ? 6 : 10;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Returns the name unchanged when it fits, or else its first _textLenth characters. For
        /// example, with a limit of 14, a 16-character name keeps its first 14. While the limit is
        /// 0, every non-empty name becomes empty.
        /// </summary>
        private string NameCheck(string name)
        {
            return name.Length <= this._textLenth ? name : name.Substring(0, this._textLenth);
        }

        private void _saveListBtn_Click(object sender, EventArgs e)
        {
            // The visible sheet is packed before the check and the write, so its latest edits are
            // included.
            this.indicatorsLists[this.indicatorsLists.FindIndex(x => x.Id == this._currentListId)] = this.PackData();
            if (!this.DataGridCheck()) { return; }
            System.Windows.Forms.SaveFileDialog saveDialog = new System.Windows.Forms.SaveFileDialog();
            saveDialog.Title = "Сохранить лист индикаторов лицевой панели";
            saveDialog.Filter = "Лист индикаторов (*.xml) | *.xml";
            saveDialog.FileName = "Лист индикаторов лицевой панели " + this._deviceCombo.Text + ".xml";
            if (saveDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    XmlDocument doc = new XmlDocument();
                    List<string> lstNames = new List<string>();
                    // Layout: a root Lists element, one IndicatorsList_n per sheet with the device
                    // and font attributes, and inside it Indicator_1, Indicator_2 and so on, one
                    // per stored row string.
                    XmlElement elmRoot = doc.CreateElement("Lists");
                    for (int i = 0; i < this.indicatorsLists.Count; i++)
                    {
                        XmlElement elmNew = doc.CreateElement(string.Format("IndicatorsList_{0}", (i + 1)));
                        elmNew.SetAttribute("device", this.indicatorsLists[i].Type.ToString());
                        elmNew.SetAttribute("font", this.indicatorsLists[i].Settings.Font);
                        elmNew.SetAttribute("fontSize", this.indicatorsLists[i].Settings.FontSize.ToString());
                        // bool.ToString writes True or False, which bool.Parse in the loader reads
                        // back.
                        elmNew.SetAttribute("fontBold", this.indicatorsLists[i].Settings.FontBold.ToString());
                        elmNew.SetAttribute("fontItalic", this.indicatorsLists[i].Settings.FontItalic.ToString());
                        // A sheet without names is written with its attributes only and no child
                        // elements.
                        if (this.indicatorsLists[i].Indicators == null)
                        {
                            elmRoot.AppendChild(elmNew);
                            continue;
                        }
                        for (int j = 0; j < this.indicatorsLists[i].Indicators.Count; j++)
                        {
                            XmlElement newName = doc.CreateElement(string.Format("Indicator_{0}", (j + 1)));
                            XmlText newText = doc.CreateTextNode(this.indicatorsLists[i].Indicators[j]);
                            newName.AppendChild(newText);
                            elmNew.AppendChild(newName);
                        }
                        elmRoot.AppendChild(elmNew);
                    }
                    doc.AppendChild(elmRoot);
                    doc.Save(saveDialog.FileName);
                }
                catch (Exception error)
                {
                    MessageBox.Show(error.Message);
                }
            }
        }

        /// <summary>
        /// Reads sheets back in order: file sheet n fills indicatorsLists[n - 1] by position, and
        /// each Indicator_n is found by name. Any failure ends the load silently, and the sheets
        /// read before that point keep their new values.
        /// </summary>
        private void _loadListBtn_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.OpenFileDialog openDialog = new System.Windows.Forms.OpenFileDialog();
            openDialog.Title = "Загрузить лист индикаторов лицевой панели";
            openDialog.Filter = "Лист индикаторов (*.xml) | *.xml";
            openDialog.FileName = "Лист индикаторов лицевой панели " + this._deviceCombo.Text + ".xml";
            if (System.Windows.Forms.DialogResult.OK == openDialog.ShowDialog())
            {
                try
                {
                    XmlDocument doc = new XmlDocument();
                    // With no resolver, the document does not fetch external DTDs or entities that
                    // the file refers to.
                    doc.XmlResolver = null;
                    doc.Load(openDialog.FileName);
                    XmlNode root = doc.SelectSingleNode("Lists");
                    for (int i = 0; i < root.ChildNodes.Count; i++)
                    {
                        XmlNode elm = root.SelectSingleNode("IndicatorsList_" + (i + 1).ToString());
                        this.indicatorsLists[i].Type = int.Parse(elm.Attributes["device"].Value);
                        this.indicatorsLists[i].Settings.Font = elm.Attributes["font"].Value;
                        this.indicatorsLists[i].Settings.FontSize = int.Parse(elm.Attributes["fontSize"].Value);
                        this.indicatorsLists[i].Settings.FontBold = bool.Parse(elm.Attributes["fontBold"].Value);
                        this.indicatorsLists[i].Settings.FontItalic = bool.Parse(elm.Attributes["fontItalic"].Value);
                        // Device 0 means an empty sheet, so its names are dropped and its child
                        // elements are ignored.
                        if (this.indicatorsLists[i].Type == 0) { this.indicatorsLists[i].Indicators = null; continue; }
                        this.indicatorsLists[i].Indicators = new List<string>();
                        for (int j = 0; j < elm.ChildNodes.Count; j++)
                        {
                            XmlNode elmPoint = elm.SelectSingleNode("Indicator_" + (j + 1).ToString());
                            if (this.indicatorsLists[i].Indicators.Count > j)
                            {
                                this.indicatorsLists[i].Indicators[j] = elmPoint.InnerText;
                            }
                            else
                            {
                                this.indicatorsLists[i].Indicators.Add(elmPoint.InnerText);
                            }
                        }
                    }
                    // Shows the loaded data: the device comes from the list at position
                    // _currentListId, and the names come from the sheet whose Id matches the
                    // selected sheet number.
                    this._deviceCombo.SelectedIndex = this.indicatorsLists[this._currentListId].Type;
                    this.UnpackData(this.indicatorsLists.Where(x => x.Id == this._listNumber.SelectedIndex).First());
                }
                catch (Exception)
                {
                    ;
                }
            }
        }

        private void _deviceCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.UpadteFormList();
        }

        /// <summary>
        /// Device 0 clears the grid and returns before the limit is recomputed; the other devices
        /// set 8, 12 or 20 indicators, and any other index, such as -1, falls back to 12. The grid
        /// is then rebuilt empty at the new size.
        /// </summary>
        private void UpadteFormList()
        {
            switch (this._deviceCombo.SelectedIndex)
            {
                case 0:
                    this._sizeIndicators = 0;
                    this._indicatorsGridView.Rows.Clear();
                    return;
                case 1:
                    this._sizeIndicators = 8;
                    break;
                case 2:
                    this._sizeIndicators = 12;
                    break;
                case 3:
                    this._sizeIndicators = 20;
                    break;
                default:
                    this._sizeIndicators = 12;
                    break;
            }
            this.IndicatorLengthChange();
            this.CreateTable(this._sizeIndicators);
        }

        /// <summary>
        /// Merges each number cell with the blank cell below it. The bottom border is removed from
        /// every cell, and the top border is removed only on the second row of a pair in column 0.
        /// For example, in rows "1", "", "2": row 1 loses its top border, and row 2 keeps it.
        /// </summary>
        private void _indicatorsGridView_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            e.AdvancedBorderStyle.Bottom = DataGridViewAdvancedCellBorderStyle.None;
            // Row 0 has no row above it to compare, and the header row (index -1) is excluded as
            // well.
            if (e.RowIndex < 1 || e.ColumnIndex > 2)
            {
                return;
            }

            if (this.IsTheSameCellValue(e.ColumnIndex, e.RowIndex) && (e.ColumnIndex != 2))
            {
                e.AdvancedBorderStyle.Top = DataGridViewAdvancedCellBorderStyle.None;
            }
            else
            {
                e.AdvancedBorderStyle.Top = this._indicatorsGridView.AdvancedCellBorderStyle.Top;
            }
        }

        /// <summary>
        /// True only in column 0 when this cell is empty and the one above is not, which is the
        /// second row of an indicator pair.
        /// </summary>
        private bool IsTheSameCellValue(int column, int row)
        {
            if (column != 0) { return false; }
            DataGridViewCell firstCell = this._indicatorsGridView[column, row];
            DataGridViewCell secondCell = this._indicatorsGridView[column, row - 1];
            if (firstCell.Value.ToString() == string.Empty && secondCell.Value.ToString() != string.Empty)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Saving needs at least one sheet with names; if every sheet has null Indicators, this
        /// shows a message and returns false.
        /// </summary>
        private bool DataGridCheck()
        {
            if (this.indicatorsLists.All(x => x.Indicators == null))
            {
                MessageBox.Show("Выберите устройство");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Stores the grid under the old id before _currentListId moves to the new sheet, so no
        /// sheet's edits are lost or stored under the wrong id. A sheet without names resets the
        /// device to 0, which clears the grid.
        /// </summary>
        private void _listNumber_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                this.indicatorsLists[this.indicatorsLists.FindIndex(x => x.Id == this._currentListId)] = this.PackData();
                IndicatorsList currentList = this.indicatorsLists.Where(x => x.Id == this._listNumber.SelectedIndex).First();
                if (currentList.Indicators == null) { this._deviceCombo.SelectedIndex = 0; }
                this._currentListId = this._listNumber.SelectedIndex;
                this.UnpackData(currentList);
            }
            catch (Exception error)
            {
                MessageBox.Show(error.Message);
            }
        }

        #endregion

        #region[Help data funcions]

        private void UnpackData(IndicatorsList obj)
        {
            // Setting the device fires UpadteFormList, which rebuilds an empty grid first. The
            // names are then cut to the limit of this sheet's font size, which SetSettings
            // restores first.
            this._deviceCombo.SelectedIndex = obj.Type;
            this.SetSettings(obj.Settings);
            this.IndicatorLengthChange();
            if (obj.Indicators != null)
            {
                // Stored strings are two per indicator, so the count is halved. For example, 16
                // strings give 8 pairs, or 16 rows. Math.Min drops any string that has no row,
                // such as the last one of an odd count.
                this.CreateTable(obj.Indicators.Count / 2);
                for (int i = 0; i < Math.Min(this._indicatorsGridView.Rows.Count, obj.Indicators.Count); i++)
                {

                    this._indicatorsGridView.Rows[i].Cells[1].Value = this.NameCheck(obj.Indicators[i]);
                }
            }
            else
            {
                this._indicatorsGridView.Rows.Clear();
            }
        }

        /// <summary>
        /// Copies the visible sheet into a new IndicatorsList. Names are taken from every row, both
        /// lines of each pair, and are assigned only when the grid has rows. GetSettings needs a
        /// whole number in the size combo.
        /// </summary>
        private IndicatorsList PackData()
        {
            IndicatorsList obj = new IndicatorsList();
            obj.Id = this._currentListId;
            obj.Type = this._deviceCombo.SelectedIndex;
            if (this._indicatorsGridView.Rows.Count > 0)
            {
                List<string> names = new List<string>();
                for (int i = 0; i < this._indicatorsGridView.Rows.Count; i++)
                {
                    names.Add(this._indicatorsGridView.Rows[i].Cells[1].Value.ToString());
                }
                obj.Indicators = names;
            }
            obj.Settings = this.GetSettings();
            return obj;
        }

        /// <summary>
        /// Puts a stored sheet's format back into the controls; UnpackData calls this before
        /// recomputing the limit, so the limit follows the sheet's own size.
        /// </summary>
        private void SetSettings(PrintSettings settings)
        {
            this._fontComboBox.Text = settings.Font;
            this._fontSizeComboBox.Text = settings.FontSize.ToString();
            this._boldFontCheckBox.Checked = settings.FontBold;
            this._italicFontCheckBox.Checked = settings.FontItalic;
        }

        /// <summary>
        /// int.Parse throws when the size text is empty or not a whole number.
        /// </summary>
        private PrintSettings GetSettings()
        {
            PrintSettings settings = new PrintSettings();
            settings.Font = this._fontComboBox.Text;
            settings.FontSize = int.Parse(this._fontSizeComboBox.Text);
            settings.FontBold = this._boldFontCheckBox.Checked;
            settings.FontItalic = this._italicFontCheckBox.Checked;
            return settings;
        }
        #endregion
    }
}
