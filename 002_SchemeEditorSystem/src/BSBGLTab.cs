/*
 * Hosts one logic sheet per tab and the helpers around it. A BSBGLTab wraps a SchematicSystem in a
 * scrolling panel. InitializeBSBGLSheet stores the device and docking manager, and the later list
 * and signal calls do nothing, or report success, while these are null. Checking derives error
 * flags from where pins sit relative to the link points of lines, and stops at the first sheet
 * that fails. LibraryBox parses Block elements into descriptions that stay index-aligned with its
 * list for drag-and-drop, and the dialogs collect a sheet name and format, PDF targets, or a new
 * name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Crownwood.Magic.Collections;
using Crownwood.Magic.Docking;
using SchemeEditorSystem.BlockS;
using SchemeEditorSystem.compiler;
using SchemeEditorSystem.descriptors;
using SchemeEditorSystem.LineS;
using SchemeEditorSystem.ResourceLibs;
using SYREDOR.Devices;

namespace SchemeEditorSystem
{
    /// <summary>
    /// Формат нового листа схемы.
    /// </summary>
    public enum SheetFormat
    {
        /// <summary>
        /// Member order matters: NewSchematicForm fills its combo box from Enum.GetNames and casts
        /// the selected index back, so index 0 must stay New and index 1 ELHAM.
        /// </summary>
        New,
        ELHAM
    }

    /// <summary>
    /// Вкладка редактора логики: один лист схемы (SchematicSystem) на прокручиваемой панели.
    /// </summary>
    public class BSBGLTab : Crownwood.Magic.Controls.TabPage
    {
        /// <summary>
        /// Stays null for a sheet without a device; UpdateLists and RemoveDeletedBlocksFromLists
        /// then do nothing.
        /// </summary>
        private Device _device;
        /// <summary>
        /// When null, CheckInputsOutputs reports success without checking anything.
        /// </summary>
        private DockingManager _manager;

        public BSBGLTab()
        {
            // Created here so Schematic is never null, even before InitializeBSBGLSheet runs.
            this.Schematic = new SchematicSystem();
            // AutoScroll lets a schematic larger than the tab be scrolled instead of clipped.
            Panel scroll = new Panel { Dock = DockStyle.Fill, AutoScroll = true, BackColor = SystemColors.AppWorkspace };
            scroll.Controls.Add(this.Schematic);
            this.Controls.Add(scroll);
        }

        public SchematicSystem Schematic { get; private set; }

        /// <summary>
        /// Имя листа: имя схемы в проекте и в программе устройства.
        /// </summary>
        public string TabName { get; private set; }

        /// <summary>
        /// Лист с именем (или файлом документа), форматом, устройством и окнами редактора.
        /// </summary>
        public void InitializeBSBGLSheet(string name, SheetFormat format, Device device, DockingManager manager)
        {
            // A null name becomes an empty string; a file path such as dir/sheet.xml yields just
            // sheet, so the title and scheme name never carry a folder or extension.
            this.TabName = Path.GetFileNameWithoutExtension(name ?? string.Empty);
            this._device = device;
            this._manager = manager;
            if (device != null)
            {
                this.Schematic.BlockManager.SetDeviceToPropManager(device);
                // Окно свойств журнала пишет подписи в списки устройства: страница, что их не
                // завела, получает пустые.
                if (!PropFormsStrings.JournalDictionary.ContainsKey(device)) PropFormsStrings.JournalDictionary.Add(device, PropFormsStrings.GetNewJournalList());
                // Each dictionary gets an entry only once per device, so a second sheet of the
                // same device reuses the lists that earlier sheets already filled.
                if (!PropFormsStrings.AlarmDictionary.ContainsKey(device)) PropFormsStrings.AlarmDictionary.Add(device, PropFormsStrings.GetNewAlarmList());
            }
            else
            {
                // Without a device the property manager still gets a value, here an empty string.
                this.Schematic.BlockManager.SetDeviceToPropManager(string.Empty);
            }
            // Must come after TabName is set, because the title is copied from it.
            this.UpdateTitle();
        }

        public void UpdateTitle()
        {
            this.Title = this.TabName;
        }

        /// <summary>
        /// Подписи журналов блоков листа - в общие списки устройства.
        /// </summary>
        public void UpdateLists()
        {
            if (this._device != null) this.Schematic.BlockManager.UpdateLists(this._device);
        }

        public void RemoveDeletedBlocksFromLists()
        {
            if (this._device != null) this.Schematic.BlockManager.RemoveDeletedBlocksFromLists(this._device);
        }

        /// <summary>
        /// Разъёмы, чьи сигналы не подходят устройству, показываются в окне "Некорректные блоки".
        /// </summary>
        public bool CheckInputsOutputs()
        {
            // Short-circuits: with no docking manager there is no window to list the blocks in, so
            // the sheet counts as correct.
            return this._manager == null || this.Schematic.BlockManager.CheckInputsOutputs(this.Schematic.RedrawSchematic, this._manager);
        }
    }

    /// <summary>
    /// Проверка листов перед компиляцией: связи и пины блоков.
    /// </summary>
    public static class Checking
    {
        /// <summary>
        /// This overload skips the device-signal check and validates only structure.
        /// </summary>
        public static bool Check(bool showMessage, Crownwood.Magic.Controls.TabControl filler)
        {
            return Check(showMessage, filler, null);
        }

        /// <summary>
        /// True, если на листах нет ошибок; с deviceInfo еще сверяются сигналы блоков КМД.
        /// </summary>
        public static bool Check(bool showMessage, Crownwood.Magic.Controls.TabControl filler, SYREDOR.Devices.DeviceInfo deviceInfo)
        {
            // Only BSBGLTab pages are examined. The method returns at the first failing sheet, so
            // later sheets go unchecked and at most one message is shown.
            foreach (BSBGLTab tab in filler.TabPages.OfType<BSBGLTab>())
            {
                LogicErrorFlag flags = GetErrors(tab.Schematic);
                if (flags != LogicErrorFlag.NO_ERROR)
                {
                    // Only structural errors produce this message. A failed device check below
                    // returns false without showing anything here.
                    if (showMessage) MessageBox.Show(new CompileLogicException(flags, tab.TabName).Message, "Проверка схемы");
                    return false;
                }
                // The device-signal check runs only on a sheet whose structure passed.
                if (deviceInfo != null && !tab.Schematic.BlockManager.Check(deviceInfo)) return false;
            }
            return true;
        }

        /// <summary>
        /// Collects every problem into one flag set rather than stopping at the first. An empty
        /// sheet, with no blocks and no lines, yields NO_ERROR.
        /// </summary>
        public static LogicErrorFlag GetErrors(SchematicSystem scheme)
        {
            LogicErrorFlag flags = LogicErrorFlag.NO_ERROR;
            List<Block> blocks = scheme.BlockManager.GetBlockList();
            List<Connection> lines = scheme.LineManager.GetLineList();
            // One flat pin list, so position tests need not care which block a pin belongs to.
            List<Pin> pins = blocks.SelectMany(b => b.Pins).ToList();
            // Blocks with no lines at all are flagged once here; the per-line loop below then has
            // nothing to inspect.
            if (blocks.Count != 0 && lines.Count == 0) flags |= LogicErrorFlag.NO_CONNECTION;
            foreach (Connection line in lines)
            {
                // Right-side pins are block outputs that drive the line, and left-side pins are
                // inputs it feeds. For example, a line touching one output and two inputs gives
                // sources 1 and targets 2, and raises no flag.
                int sources = pins.Count(p => p.Orientation == PinOrientation.PO_RIGHT && line.LnkPointList.Any(l => l.IsAt(p.X, p.Y)));
                int targets = pins.Count(p => p.Orientation == PinOrientation.PO_LEFT && line.LnkPointList.Any(l => l.IsAt(p.X, p.Y)));
                // A line touching no pins raises only NO_IN_OUT, not NO_INPUT and NO_OUTPUT as
                // well.
                if (sources == 0 && targets == 0) flags |= LogicErrorFlag.NO_IN_OUT;
                else if (sources == 0) flags |= LogicErrorFlag.NO_INPUT;
                else if (targets == 0) flags |= LogicErrorFlag.NO_OUTPUT;
                // Two block outputs on one line raise LOTS_OF_INPUTS, even when the line also has
                // targets.
                if (sources > 1) flags |= LogicErrorFlag.LOTS_OF_INPUTS;
                // A link point with no neighbours is left dangling.
                if (line.LnkPointList.Any(l => l.NearDotsList.Count == 0)) flags |= LogicErrorFlag.POINT_IS_NOT_CONNECTED;
            }
            // Every pin must lie under some point of some line. The test is a nested scan over
            // pins, lines and points.
            if (pins.Any(p => !lines.Any(line => line.LnkPointList.Any(l => l.IsAt(p.X, p.Y))))) flags |= LogicErrorFlag.PIN_IS_NOT_CONNECTED;
            // Each unordered pair is compared once (j starts at i + 1), so two overlapping pins
            // raise PIN_INTO_PIN without a duplicate comparison.
            for (int i = 0; i < pins.Count; i++)
            {
                for (int j = i + 1; j < pins.Count; j++)
                {
                    if (pins[i].IsAt(pins[j].X, pins[j].Y)) flags |= LogicErrorFlag.PIN_INTO_PIN;
                }
            }
            return flags;
        }
    }

    /// <summary>
    /// Окно сообщений редактора.
    /// </summary>
    public class OutputWindow : UserControl
    {
        /// <summary>
        /// Read-only, so the user can copy messages but not edit them.
        /// </summary>
        private readonly TextBox _text = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };

        public OutputWindow()
        {
            this.Controls.Add(this._text);
        }

        public void AddMessage(string message)
        {
            // AppendText adds no line break, so callers include their own.
            this._text.AppendText(message);
        }
    }

    /// <summary>
    /// Библиотека блоков: описания блоков (элементы Block библиотеки устройства) перетаскиваются на
    /// лист. Страница без своей библиотеки (null или пустая строка) получает общую (BlockLib.xml).
    /// </summary>
    public class LibraryBox : UserControl
    {
        private readonly ListBox _list = new ListBox { Dock = DockStyle.Fill };
        /// <summary>
        /// Kept in the same order as the list items; ListMouseDown relies on this to map a clicked
        /// index to its description.
        /// </summary>
        private readonly List<BlockDesc> _blocks;

        public LibraryBox(string blockLib, SYREDOR.Devices.DeviceInfo info)
        {
            this.Controls.Add(this._list);
            this._blocks = ReadBlocks(blockLib);
            // An item reads "group: description", or just the description when the group is empty.
            this._list.Items.AddRange(this._blocks.Select(b => (object)(b.group.Length != 0 ? b.group + ": " + b.description : b.description)).ToArray());
            this._list.MouseDown += this.ListMouseDown;
        }

        /// <summary>
        /// Общая библиотека блоков: по блоку на каждый тип, который читают компиляторы.
        /// </summary>
        public static string SharedLibrary
        {
            get
            {
                // The resource is read again on every access; a wrong resource name makes
                // GetManifestResourceStream return null and the reader fail.
                using (StreamReader reader = new StreamReader(typeof(LibraryBox).Assembly.GetManifestResourceStream("SchemeEditorSystem.BlockLib.xml")))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Описания блоков библиотеки в том виде, в каком их получает лист.
        /// </summary>
        public static List<BlockDesc> ReadBlocks(string blockLib)
        {
            List<BlockDesc> blocks = new List<BlockDesc>();
            // A null or empty library falls back to the shared one. WhitespaceHandling.None drops
            // whitespace nodes, so Read lands only on meaningful nodes.
            using (XmlTextReader reader = new XmlTextReader(new StringReader(string.IsNullOrEmpty(blockLib) ? SharedLibrary : blockLib)) { WhitespaceHandling = WhitespaceHandling.None })
            {
                while (reader.Read())
                {
                    // Picks every Block element at any depth, in document order.
                    if (reader.NodeType != XmlNodeType.Element || reader.Name != "Block") continue;
                    BlockDesc desc = new BlockDesc();
                    desc.PropertiesFromXML(reader);
                    blocks.Add(desc);
                }
            }
            return blocks;
        }

        private void ListMouseDown(object sender, MouseEventArgs e)
        {
            int index = this._list.IndexFromPoint(e.Location);
            // A click below the last item returns -1, and no drag starts.
            if (index < 0) return;
            // A clone is dragged, so the dropped block never shares the library's description
            // object.
            this._list.DoDragDrop(this._blocks[index].Clone(), DragDropEffects.Copy);
        }
    }

    /// <summary>
    /// Новый лист: имя (не совпадающее с открытыми) и формат.
    /// </summary>
    public class NewSchematicForm : Form
    {
        private readonly TextBox _name = new TextBox { Width = 200 };
        private readonly ComboBox _format = new ComboBox { Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly TabPageCollection _pages;

        public NewSchematicForm(TabPageCollection pages)
        {
            this._pages = pages;
            this.Text = "Новый лист схемы";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(230, 120);
            this._format.Items.AddRange(Enum.GetNames(typeof(SheetFormat)));
            this._format.SelectedIndex = 0;
            // Finds the first free default name. If the sheets Схема1 and Схема2 exist, the box
            // starts at Схема3.
            int number = 1;
            while (pages.Any(p => p.Title == "Схема" + number)) number++;
            this._name.Text = "Схема" + number;
            Button ok = new Button { Text = "Ок" };
            // The OK button has no DialogResult, so OkClick can keep the dialog open when the name
            // is rejected.
            ok.Click += this.OkClick;
            Button cancel = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel };
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill };
            panel.Controls.AddRange(new Control[] { this._name, this._format, ok, cancel });
            this.Controls.Add(panel);
            this.AcceptButton = ok;
            this.CancelButton = cancel;
        }

        public string NameOfSchema => this._name.Text.Trim();

        public SheetFormat SheetFormat => (SheetFormat)this._format.SelectedIndex;

        private void OkClick(object sender, EventArgs e)
        {
            // A name that trims to empty, or matches an open sheet's title, is refused.
            if (this.NameOfSchema.Length == 0 || this._pages.Any(p => p.Title == this.NameOfSchema))
            {
                MessageBox.Show("Лист с таким именем уже есть или имя пустое");
                return;
            }
            this.DialogResult = DialogResult.OK;
        }
    }

    /// <summary>
    /// Выбор листов и папки для сохранения в PDF.
    /// </summary>
    public class SavePdfListForm : Form
    {
        private readonly CheckedListBox _list = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };

        public SavePdfListForm(TabPageCollection pages)
        {
            this.Text = "Сохранение в PDF";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(260, 260);
            foreach (Crownwood.Magic.Controls.TabPage page in pages)
            {
                // Items follow the page order and start checked, so Indexes gives positions in the
                // same page collection.
                this._list.Items.Add(page.Title, true);
            }
            Button ok = new Button { Text = "Ок" };
            ok.Click += this.OkClick;
            Button cancel = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            this.Controls.Add(this._list);
            this.Controls.Add(buttons);
            this.CancelButton = cancel;
        }

        /// <summary>
        /// Номера выбранных листов.
        /// </summary>
        public IEnumerable<int> Indexes => this._list.CheckedIndices.Cast<int>().ToList();

        public string Path { get; private set; }

        private void OkClick(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                // Cancelling the folder dialog keeps the form open and leaves Path unchanged.
                if (dialog.ShowDialog() != DialogResult.OK) return;
                this.Path = dialog.SelectedPath;
            }
            this.DialogResult = DialogResult.OK;
        }
    }
}

namespace SchemeEditorSystem.ResourceLibs
{
    /// <summary>
    /// Новое имя листа.
    /// </summary>
    public class RenameForm : Form
    {
        private readonly TextBox _name = new TextBox { Width = 200 };

        public RenameForm(string name)
        {
            this.Text = "Переименовать";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(230, 70);
            this._name.Text = name;
            // OK closes the dialog directly with no validation, so the caller must check NewName
            // for emptiness or clashes.
            Button ok = new Button { Text = "Ок", DialogResult = DialogResult.OK };
            Button cancel = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel };
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill };
            panel.Controls.AddRange(new Control[] { this._name, ok, cancel });
            this.Controls.Add(panel);
            this.AcceptButton = ok;
            this.CancelButton = cancel;
        }

        /// <summary>
        /// Trimmed, so surrounding spaces never reach the sheet name.
        /// </summary>
        public string NewName => this._name.Text.Trim();
    }
}
