/*
 * Main MDI window that ties the static managers together. It registers itself as MainWindow and as
 * FormManager's MDI parent, and fills the shared image list with the project image first, then
 * device and page images. It hands the tree to TreeManager and builds the project, device and
 * settings menus. Project commands first go through AskSave, then release the old devices' windows
 * and ports; opening a project keeps the old devices when ProjectLoader breaks off. Settings
 * toggles are pushed into Device and saved at once, and saved again when the window closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SYREDOR.Devices;
using SYREDOR.Framework.BusinessLogic;
using SYREDOR.Framework.Properties;

namespace SYREDOR.Framework
{
    /// <summary>
    /// Главное окно: дерево проекта, меню добавления устройств, окна страниц, сообщения обменов
    /// </summary>
    public class Framework : Form
    {
        /// <summary>
        /// Filter for both the open and save dialogs: project XML files first, then all files.
        /// </summary>
        private const string ProjectFilter = "Проект УниКон (*.xml)|*.xml|Все файлы (*.*)|*.*";

        /// <summary>
        /// HideSelection false keeps the selected node highlighted while a page window has focus.
        /// </summary>
        private readonly TreeView _tree = new TreeView { Dock = DockStyle.Left, Width = 300, HideSelection = false };
        /// <summary>
        /// Shared with NodeManager.Images and ProjectLoader; the order of the Add calls in the
        /// constructor fixes each type's index.
        /// </summary>
        private readonly ImageList _images = new ImageList { ColorDepth = ColorDepth.Depth32Bit, ImageSize = new Size(16, 16) };
        private readonly ToolStripMenuItem _addDeviceItem = new ToolStripMenuItem("Добавить устройство");
        private readonly ToolStripStatusLabel _status = new ToolStripStatusLabel { Spring = true, TextAlign = ContentAlignment.MiddleLeft };
        private readonly ToolStripProgressBar _progress = new ToolStripProgressBar { Visible = false };
        /// <summary>
        /// Null until a project is opened or saved. While it is null, Save falls back to asking for
        /// a name, and AskSave skips autosave.
        /// </summary>
        private string _projectFile;

        /// <summary>
        /// Главное окно программы
        /// </summary>
        public static Framework MainWindow { get; private set; }

        /// <summary>
        /// Идёт загрузка проекта
        /// </summary>
        public static bool IsProjectOpening { get; set; }

        /// <summary>
        /// Список сообщений обменов
        /// </summary>
        public static ExchangeLog Log { get; private set; }

        /// <summary>
        /// ExchangeLog handlers read ShowOk and ShowFail through MainWindow on every exchange, so a
        /// toggle takes effect without subscribing the devices again.
        /// </summary>
        public bool ShowOk { get; set; }
        public bool ShowFail { get; set; }
        public bool Autosave { get; set; }
        /// <summary>
        /// Starts from Device's current static values; ApplySettings pushes the values back into
        /// Device after LoadSettings.
        /// </summary>
        public bool AutoLoadSetpoints { get; set; } = Device.AutoloadConfig;
        public bool UpdateWeb { get; set; }
        public DateTime LastVersionTime { get; set; }
        public bool IsEnableSignatures { get; set; } = Device.IsEnableSignatures;

        public Framework()
        {
            // Set first, because ExchangeLog handlers read the settings through MainWindow.
            MainWindow = this;
            this.Text = "УниКон";
            this.Size = new Size(1024, 700);
            this.IsMdiContainer = true;
            // Page windows that FormManager.Show opens become MDI children of this window.
            FormManager.MdiParent = this;

            // OpenProject subscribes each loaded device's exchanges to this list.
            Log = new ExchangeLog { Dock = DockStyle.Bottom, Height = 110 };

            // Index 0 is the project image; device and page types follow.
            _images.Images.Add(Resources.project);
            NodeManager.Images = new ImageIndexHash(_images);
            // Device types with a null image map to index 0, the project image. Others take the
            // next free index, so two device images become indexes 1 and 2.
            foreach (KeyValuePair<Type, Image> pair in DllLoader.DeviceImageHash)
            {
                NodeManager.Images.Add(pair.Key, pair.Value);
            }
            // Form images are matched to FormNameHash keys by position, so the list must follow
            // the same order and hold at least as many items, or formImages[i++] throws.
            List<Image> formImages = DllLoader.GetFormImages();
            int i = 0;
            foreach (Type formType in DllLoader.FormNameHash.Keys)
            {
                NodeManager.Images.Add(formType, formImages[i++]);
            }
            _tree.ImageList = _images;
            // A right click opens context menus; a double click opens page windows.
            _tree.NodeMouseClick += OnTreeNodeMouseClick;
            _tree.NodeMouseDoubleClick += OnTreeNodeMouseDoubleClick;
            TreeManager.Tree = _tree;

            MenuStrip menu = new MenuStrip();
            ToolStripMenuItem project = new ToolStripMenuItem("Проект");
            project.DropDownItems.Add("Новый", null, (s, e) => NewProject());
            project.DropDownItems.Add("Открыть...", null, (s, e) => OpenProject());
            project.DropDownItems.Add("Сохранить", null, (s, e) => SaveProject(_projectFile));
            project.DropDownItems.Add("Сохранить как...", null, (s, e) => SaveProject(null));
            project.DropDownItems.Add(new ToolStripSeparator());
            project.DropDownItems.Add("Выход", null, (s, e) => Close());
            ToolStripMenuItem devices = new ToolStripMenuItem("Устройства", null, _addDeviceItem);
            ToolStripMenuItem settings = new ToolStripMenuItem("Настройки");
            // The settings menu is rebuilt each time it drops down, so its check marks match the
            // current property values.
            settings.DropDownOpening += (s, e) => FillSettingsMenu(settings);
            FillSettingsMenu(settings);
            menu.Items.AddRange(new ToolStripItem[] { project, devices, settings });
            this.MainMenuStrip = menu;

            StatusStrip statusStrip = new StatusStrip();
            statusStrip.Items.AddRange(new ToolStripItem[] { _status, _progress });

            // Docked controls lay out in reverse order of adding. The status strip and menu take
            // the edges first, then the log, then the tree, with the splitter beside it.
            this.Controls.Add(new Splitter { Dock = DockStyle.Left });
            this.Controls.Add(_tree);
            this.Controls.Add(Log);
            this.Controls.Add(menu);
            this.Controls.Add(statusStrip);

            MenuManager.DeviceAddBegin += e => _status.Text = "Добавление устройства " + e.DeviceName + "...";
            MenuManager.DeviceAddEnd += e => _status.Text = e.Success ? "Устройство добавлено: " + e.DeviceName : "Устройство не добавлено: " + e.DeviceName;
            // The progress bar counts device nodes while a project loads; OpenProject's finally
            // block hides it again.
            ProjectLoader.DeviceNodesCount += count =>
            {
                _progress.Maximum = count;
                _progress.Value = 0;
                _progress.Visible = true;
            };
            // Capped at Maximum, because setting Value above Maximum throws.
            ProjectLoader.AddDeviceTreeNodeInTree += () => _progress.Value = Math.Min(_progress.Value + 1, _progress.Maximum);

            // Settings are loaded before ApplySettings, so Device gets the stored values.
            ProjectLoader.LoadSettings(this);
            ApplySettings();
            // The tree needs its window handle before any Tree.Invoke from the managers.
            IntPtr handle = _tree.Handle;
            // The project node becomes the tree root; Devices reads device nodes from its
            // children.
            TreeManager.AddProjectNode();
            // Adding the root is not a user change, so a new, empty project does not ask to be
            // saved.
            TreeManager.IsTreeChanged = false;
        }

        protected override void OnLoad(EventArgs e)
        {
            // The device submenu is filled when the window loads; the project node's context menu
            // is filled the same way on every right click.
            MenuManager.AddDeviceItems(_addDeviceItem);
            base.OnLoad(e);
        }

        /// <summary>
        /// Выполняет действие в потоке окна
        /// </summary>
        public void InvokeAction(Action action)
        {
            // Runs synchronously: from another thread, the caller waits until the window thread
            // has run the action.
            if (this.InvokeRequired)
                this.Invoke(action);
            else
                action();
        }

        private void FillSettingsMenu(ToolStripMenuItem settings)
        {
            // Cleared first, so that rebuilding on every drop-down does not duplicate items.
            settings.DropDownItems.Clear();
            AddSetting(settings, "Показывать успешные обмены", ShowOk, v => ShowOk = v);
            AddSetting(settings, "Показывать ошибочные обмены", ShowFail, v => ShowFail = v);
            AddSetting(settings, "Автосохранение проекта", Autosave, v => Autosave = v);
            AddSetting(settings, "Автозагрузка уставок", AutoLoadSetpoints, v => AutoLoadSetpoints = v);
            AddSetting(settings, "Подписи сигналов", IsEnableSignatures, v => IsEnableSignatures = v);
        }

        private void AddSetting(ToolStripMenuItem settings, string text, bool value, Action<bool> set)
        {
            // CheckOnClick flips Checked, which raises CheckedChanged. That handler writes the
            // value through the setter, reapplies the Device values and saves the settings at
            // once.
            ToolStripMenuItem item = new ToolStripMenuItem(text) { Checked = value, CheckOnClick = true };
            item.CheckedChanged += (s, e) =>
            {
                set(item.Checked);
                ApplySettings();
                ProjectLoader.SaveSettings(this);
            };
            settings.DropDownItems.Add(item);
        }

        private void ApplySettings()
        {
            // Only these two settings live on Device; the other settings are read directly from
            // this window.
            Device.SetAutiloadSetpoint(AutoLoadSetpoints);
            Device.SetEnableSignatures(IsEnableSignatures);
        }

        private List<Device> Devices()
        {
            // Only direct children of the root that carry a Device in Tag count; an empty tree
            // gives an empty list.
            return _tree.Nodes.Count == 0
                ? new List<Device>()
                : _tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Tag).OfType<Device>().ToList();
        }

        private void OnTreeNodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
                return;
            // A right click does not change SelectedNode in a TreeView by itself, so the node is
            // selected here before the menu uses it.
            _tree.SelectedNode = e.Node;
            ContextMenuStrip contextMenu;
            // The root node gets the add-device items. Other nodes get the device menu, plus a
            // delete item when they are deletable.
            if (NodeManager.IsProjectNode(e.Node))
            {
                contextMenu = new ContextMenuStrip();
                MenuManager.AddDeviceItems(contextMenu);
            }
            else
            {
                contextMenu = MenuManager.CreateDeviceNodeMenu(e);
                if (NodeManager.IsDeletable(e.Node))
                {
                    MenuManager.AddDeleteItem(contextMenu);
                }
            }
            // Menus with no items are not shown.
            if (contextMenu.Items.Count != 0)
            {
                contextMenu.Show(_tree, e.Location);
            }
        }

        private void OnTreeNodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Only page nodes open windows; their Tag holds the page's form type.
            if (!NodeManager.IsPageNode(e.Node))
                return;
            try
            {
                FormManager.Show(TreeManager.FindDevice(e.Node), (Type)e.Node.Tag);
                // ActiveNode is set only after the window opened without an exception.
                TreeManager.ActiveNode = e.Node;
            }
            catch (Exception exc)
            {
                // Activator.CreateInstance wraps constructor failures in
                // TargetInvocationException, so the inner message is shown when there is one.
                MessageBox.Show(this, (exc.InnerException ?? exc).Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Освобождает устройства проекта: закрывает их окна и порты
        /// </summary>
        private static void ReleaseDevices(List<Device> devices)
        {
            // For each device, its windows are closed before its port.
            foreach (Device device in devices)
            {
                FormManager.Close(device);
                TreeManager.CloseModbus(device);
            }
        }

        /// <summary>
        /// Спрашивает о сохранении изменённого проекта; false - отмена
        /// </summary>
        private bool AskSave()
        {
            // An unchanged tree needs no question.
            if (!TreeManager.IsTreeChanged)
                return true;
            // With Autosave on and a known file, the project is saved without asking; a failed
            // save returns false, the same as Cancel.
            if (Autosave && _projectFile != null)
                return SaveProject(_projectFile);
            // Yes saves, asking for a name when there is no file yet; No discards the changes;
            // Cancel or closing the box returns false.
            switch (MessageBox.Show(this, "Сохранить изменения в проекте?", "УниКон", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
            {
                case DialogResult.Yes:
                    return SaveProject(_projectFile);
                case DialogResult.No:
                    return true;
                default:
                    return false;
            }
        }

        private void NewProject()
        {
            if (!AskSave())
                return;
            // Old devices are released before the tree is rebuilt, because Devices reads them from
            // the tree.
            ReleaseDevices(Devices());
            TreeManager.ActiveNode = null;
            TreeManager.RemoveProjectNode();
            TreeManager.AddProjectNode();
            TreeManager.IsTreeChanged = false;
            _projectFile = null;
            UpdateTitle();
        }

        private void OpenProject()
        {
            if (!AskSave())
                return;
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = ProjectFilter })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                OpenProject(dialog.FileName);
            }
        }

        /// <summary>
        /// Открывает проект из файла
        /// </summary>
        public void OpenProject(string fileName)
        {
            // Old devices are captured before LoadProject changes the tree, and released only when
            // ProjectLoader.Break is false.
            List<Device> oldDevices = Devices();
            // IsProjectOpening stays true for the whole load; the finally block resets it and
            // hides the progress bar, even after an exception.
            IsProjectOpening = true;
            try
            {
                TreeManager.ActiveNode = null;
                ProjectLoader.LoadProject(fileName, _tree, _images);
                if (!ProjectLoader.Break)
                {
                    ReleaseDevices(oldDevices);
                    foreach (Device device in Devices())
                    {
                        // Routes each loaded device's exchanges into the message list.
                        Log.AddDevice(device);
                    }
                    _projectFile = fileName;
                    UpdateTitle();
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, "Не удалось открыть проект " + fileName + "\n" + exc.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                IsProjectOpening = false;
                _progress.Visible = false;
            }
        }

        /// <summary>
        /// Сохраняет проект в файл; без имени файла спрашивает его
        /// </summary>
        public bool SaveProject(string fileName)
        {
            // A null name asks for one; cancelling the dialog returns false and leaves the file
            // name and the changed flag as they were.
            if (fileName == null)
            {
                using (SaveFileDialog dialog = new SaveFileDialog { Filter = ProjectFilter })
                {
                    if (dialog.ShowDialog(this) != DialogResult.OK)
                        return false;
                    fileName = dialog.FileName;
                }
            }
            // When saving fails, _projectFile and IsTreeChanged keep their values, and the false
            // result makes AskSave's callers cancel.
            if (!ProjectLoader.SaveProject(fileName, _tree, _images))
                return false;
            _projectFile = fileName;
            TreeManager.IsTreeChanged = false;
            UpdateTitle();
            return true;
        }

        private void UpdateTitle()
        {
            this.Text = _projectFile == null ? "УниКон" : "УниКон - " + _projectFile;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Cancelling the save question keeps the window open.
            if (!AskSave())
            {
                e.Cancel = true;
                return;
            }
            base.OnFormClosing(e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Runs only when closing was not cancelled. Settings are saved, then ProjectLoader is
            // closed, then the devices' windows and ports are released.
            ProjectLoader.SaveSettings(this);
            ProjectLoader.Close();
            ReleaseDevices(Devices());
            base.OnFormClosed(e);
        }
    }
}
