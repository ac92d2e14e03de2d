/*
 * Keeps a WinForms TreeView in step with the program's devices: the first root node is the project
 * node, each device node sits under a parent, and each device node carries one child node per form
 * type. AddDeviceNode attaches a node and subscribes to the device's events. It then either starts
 * a version load or labels the node at once. The version success and failure handlers switch to
 * the tree's thread and take _synsObj. They may ask the user for a version, rebuild the form
 * children through ChangeNode, and relabel the node through ReplaceText, which always writes on
 * the tree's thread. Removal closes the device's forms, may save the log, releases its Modbus link
 * through CloseModbus and unlists it. Tree must be assigned before any member that touches it is
 * called.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using SYREDOR.Devices;
using SYREDOR.Forms;
using SYREDOR.Interfaces;
using SYREDOR.MBServer;
using Unicon.CompositionRoot;
using Unicon.Common.Logging;

namespace SYREDOR.Framework.BusinessLogic
{
    /// <summary>
    /// Класс для работы с деревом
    /// </summary>
    public static class TreeManager
    {
        /// <summary>
        /// Devices added by AddDeviceNode and unlisted by RemoveDeviceNode. CloseModbus searches it
        /// for other devices on the same port number. No duplicate check is made, so adding the
        /// same device twice lists it twice.
        /// </summary>
        private static List<Device> _devices = new List<Device>();
        /// <summary>
        /// Lock shared by both version handlers and OnPortLoadOk, so version and port
        /// initialisation of devices do not interleave. OnDeviceVersionLoadFailWithoutLock does not
        /// take it.
        /// </summary>
        private static object _synsObj = new object();

        /// <summary>
        /// Поля для устройств, если не получается считать с устройства номер
        /// </summary>
        private static int _deviceNumberOffline;
        /// <summary>
        /// Backing field for ActiveNode; only the setter changes it, so font highlighting and the
        /// change event stay together.
        /// </summary>
        private static TreeNode _activeNode = null;

        /// <summary>
        /// Raised on every assignment to ActiveNode, including null and re-assigning the same node.
        /// </summary>
        public static event ActiveNodeChangedHandler ActiveNodeChanged;

        /// <summary>
        /// Дерево
        /// </summary>
        public static TreeView Tree { get; set; }

        /// <summary>
        /// Set to true by tree edits and ActiveNode changes; nothing in this class sets it back to
        /// false.
        /// </summary>
        public static bool IsTreeChanged { get; set; } = false;

        /// <summary>
        /// Надо показывать форму выбора версии
        /// </summary>
        public static bool NeedShowForm { get; set; }

        /// <summary>
        /// Активный узел
        /// </summary>
        public static TreeNode ActiveNode
        {
            get
            {
                return _activeNode;
            }
            // Demotes the previous node to the regular 8.25 pt font and promotes the new one to
            // bold. It then marks the tree changed and notifies subscribers. Assigning the same
            // node again makes it regular and then bold again, and still raises the event.
            set
            {
                if (_activeNode != null)
                {
                    _activeNode.NodeFont = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 8.25F, System.Drawing.FontStyle.Regular);

                    // Writing the same text back makes the TreeView lay the label out again with
                    // the new font width.
                    _activeNode.Text = _activeNode.Text;
                }

                _activeNode = value;

                if (_activeNode != null)

                {
                    _activeNode.NodeFont = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 8.25F, System.Drawing.FontStyle.Bold);

                    _activeNode.Text = _activeNode.Text;
                    _activeNode = value;
                }
                // The flag and the event are set even when the value is null, as happens when
                // RemoveDeviceNode clears the active node.
                IsTreeChanged = true;
                ActiveNodeChangedEventArgs e = new ActiveNodeChangedEventArgs(_activeNode);
                ActiveNodeChanged?.Invoke(e);
            }
        }

        /// <summary>
        /// Обработчик события удаления узла
        /// </summary>
        /// <param name="node">Узел</param>
        public static void OnRemoveNode(TreeNode node)
        {
            // Device nodes are removed only after the user answers OK, and then with their
            // children, link and list entry through RemoveDeviceNode. Other nodes are only
            // detached from their parent. Any exception is swallowed: the root node has a null
            // Parent, so trying to remove it does nothing.
            try
            {
                if (node.IsDeviceNode())
                {
                    if (System.Windows.Forms.DialogResult.OK == MessageBox.Show("Удалить устройство " + (node.Tag as INodeView)?.NodeName + "?", "УниКон", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation))
                    {
                        RemoveDeviceNode(node, true);
                    }
                }
                else
                {
                    node.Parent.Nodes.Remove(node);
                    IsTreeChanged = true;
                }

            }
            catch
            {

            }
           
        }
        
        /// <summary>
        /// Builds the label "№{DeviceNumber} {NodeName} ({status})", or "№{DeviceNumber} {NodeName}
        /// [{Caption}] ({status})" when a caption is set, then writes it through the string
        /// overload. Returns at once for a null node. Example: device 3, node name N, connected
        /// over RTU, Info.Name A, HaveVersion with DeviceVersion 2.0 and no caption gives "№3 N (A
        /// ver.2.0)".
        /// </summary>
        public static void ReplaceText(TreeNode node, Device device)
        {
            if (node == null) return;

            string txt;
            // The live status is used only when the device is connected and its dialog info is in
            // connection mode. Every other case takes the offline text in the else branch below.
            if (device.IsConnect && device.DeviceDlgInfo.IsConnectionMode)
            {
                if (device.MB.ModbusType == ModbusType.ModbusRtu)
                {
                    // When Info.Version contains "МЛК", the version string itself becomes the
                    // status instead of the device name.
                    if (
                        device.Info.Version.IndexOf("МЛК", StringComparison.Ordinal) !=
                        -1)
                    {
                        txt = device.IsConnect ? $"{device.Info.Version}" : $"нет связи с {device.Info.Version}";
                    }
                    else
                    {
                        txt = device.IsConnect ? $"{device.Info.Name}" : "нет связи с устройством";

                        // The internal name RZT110N is shown as the display name "РЗT-110".
                        if (txt == "RZT110N")
                        {
                            txt = "РЗT-110";
                        }
                        
                        if (device.HaveVersion)
                            txt = $"{txt} ver.{device.DeviceVersion}";

                        // For nodes whose name contains "МР-сеть" the status is emptied, so the
                        // label built below has no parentheses.
                        if (((INodeView)device).NodeName.Contains("МР-сеть"))
                        {
                            txt = string.Empty;
                        }
                    }
                }
                else if ((device.MB.ModbusType == ModbusType.ModbusTcp || device.MB.ModbusType == ModbusType.ModbusOnTcp) && device.MB.NetworkEnabled)
                {
                    if (
                        device.Info.Version.IndexOf("МЛК", StringComparison.Ordinal) !=
                        -1)
                    {
                        {
                            txt = device.IsConnect ? $"{device.Info.Version} (TCP)" : $"нет связи с {device.Info.Version}";
                        }
                    }
                    else
                    {
                        txt = device.IsConnect ? $"{device.Info.Name}" : "нет связи с устройством";

                        if (txt == "RZT110N")
                        {
                            txt = "РЗT-110";
                        }

                        // The " (TCP)" suffix is added only together with a version. A TCP device
                        // without HaveVersion shows just its name.
                        if (device.HaveVersion)
                            txt = $"{txt} ver.{device.DeviceVersion} (TCP)";

                        if (((INodeView)device).NodeName.Contains("МР-сеть"))
                        {
                            txt = string.Empty;
                        }
                    }
                }
                else
                {
                    // The device is connected in connection mode, but its Modbus type is neither
                    // RTU nor an enabled network, so it is labelled as offline.
                    txt = "оффлайн-режим";
                    if (device.HaveVersion)
                    {
                        // The type name is compared through ToString; only that type gets
                        // DeviceType in front of the offline text.
                        if (device.ToString() == "SYREDOR.MRUNIVERSAL.MRUniversal")
                        {
                            txt = $"{device.DeviceType} оффлайн-режим ver.{device.Info.Version}";
                        }
                        else
                        {
                            txt = $"{txt} ver.{device.Info.Version}";
                        }
                    }
                }
                // Without a caption, an empty status leaves no parentheses, e.g. "№5 N " for an
                // "МР-сеть" node. With a caption the status is always wrapped, so an empty one
                // shows as "()".
                txt = string.IsNullOrEmpty(device.Caption)
                        ? $"№{device.DeviceNumber} {((INodeView)node.Tag).NodeName} {(string.IsNullOrEmpty(txt) ? string.Empty : $"({txt})")}"
                          : $"№{device.DeviceNumber} {((INodeView)node.Tag).NodeName} [{device.Caption}] ({txt})";
            }
            else
            {
                txt = "оффлайн-режим";
                if (device.HaveVersion)
                {
                    if (device.ToString() == "SYREDOR.MRUNIVERSAL.MRUniversal")
                    {
                        txt = $"{device.DeviceType} оффлайн-режим ver.{device.Info.Version}";
                    }
                    else
                    {
                        txt = $"{txt} ver.{device.Info.Version}";
                    }
                }
                txt = string.IsNullOrEmpty(device.Caption)
                        ? $"№{device.DeviceNumber} {((INodeView)node.Tag).NodeName} {(string.IsNullOrEmpty(txt) ? string.Empty : $"({txt})")}"
                        : $"№{device.DeviceNumber} {((INodeView)node.Tag).NodeName} [{device.Caption}] ({txt})";
            }

            if (txt.Contains("MPZ-03"))
            {
                string s = txt.Replace("МР5", "МПЗ");
                var ts = node;
                ts.Text = node.Text.Replace("МР5", "МПЗ");
                ReplaceText(ts, s);
            }
            else
                ReplaceText(node, txt);
        }
        /// <summary>
        /// Делегат для изменения свойства текст в форме потока
        /// </summary>
        /// <param name="node">Узел</param>
        /// <param name="text">Текст</param>
        public static void ReplaceText(TreeNode node, string text)
        {
            // Control.Invoke runs ReplaceTextImpl on the thread that owns Tree and blocks the
            // caller until it finishes, so worker threads can call this. The tree's handle must
            // already exist.
            Tree.Invoke(new ReplaceTextHandler(ReplaceTextImpl), node, text);
        }

        private static void ReplaceTextImpl(TreeNode node, string text)
        {
            node.Text = text;
        }


        /// <summary>
        /// Добавляет узел проекта
        /// </summary>
        public static void AddProjectNode()
        {
            // Callers assume this node is Tree.Nodes[0]: AddDeviceNode uses it as the default
            // parent, and GetNode and ChangeNode start from it.
            Tree.Nodes.Add(NodeManager.CreateProjectNode());
            IsTreeChanged = true;
        }

        /// <summary>
        ///  Добавляет узел устройства
        /// </summary>
        /// <param name="device">Добавляемое устройство</param>
        /// <param name="parentNode">Родительский узел</param>
        public static void AddDeviceNode(Device device, TreeNode parentNode, bool bSaveChanges)
        {
            // Guarantees a project node at index 0 before anything reads Tree.Nodes[0] below.
            if (Tree.Nodes.Count == 0)
            {
                AddProjectNode();
            }
            TreeNode deviceNode = NodeManager.CreateDeviceNode(device);
            // Marks the label while a version load is expected; a later ReplaceText overwrites the
            // whole text.
            if (device.IsConnect && device.DeviceDlgInfo.IsConnectionMode && device.HaveVersion)
            {
                deviceNode.Text += "(подключение...)";
            }
            try
            {
                try
                {
                    // IDeviceVersion devices list their own form types; other devices get the
                    // types DllLoader finds for the device's class.
                    Type[] forms = device is IDeviceVersion ? ((IDeviceVersion)device).Forms : DllLoader.GetFormTypes(device.GetType());
                    TreeNode[] formNodes = NodeManager.CreateFormNodes(forms).ToArray();
                    string nodeName = string.Empty;
                    if (deviceNode.Tag is INodeView)
                    {
                        nodeName = (deviceNode.Tag as INodeView).NodeName;
                    }
                    // Form children are attached only when the node name is one of DllLoader's
                    // device names. Otherwise the node starts without children, and the version
                    // handlers can still fill them through ChangeNode.
                    if (DllLoader.GetDeviceNames().Contains(nodeName))
                    {
                        deviceNode.Nodes.AddRange(formNodes);
                    }
                }
                catch (Exception)
                {
                    // On failure the method returns before the node is attached, any event is
                    // subscribed, or the device is listed.
                    MessageBox.Show("Тип устройства не определен!", "Внимание!", MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);
                    return;
                }


                // Если родительский узел не указывается,
                // то устройство добавляется в конец дерева
                if (parentNode == null)
                {
                    // The first root node is the project node.
                    parentNode = Tree.Nodes[0];
                }
                // The node must be in the tree before the version handlers or ReplaceText run,
                // because they find it by searching from the project node.
                parentNode.Nodes.Add(deviceNode);
                device.DeviceNumberChanged += DeviceManager.OnDeviceNumberChanged;
                device.DeviceConnectStateChanged += DeviceConnectStateChanged;
                if (device.HaveVersion)
                {
                    // Static and overwritten by each versioned device added, so the last one
                    // decides whether the failure handlers show a dialog. Example: DeviceType
                    // "mr5" upper-cases to "MR5", so NeedShowForm becomes false.
                    NeedShowForm = !device.DeviceType.ToUpper().StartsWith("MR");
                    device._versionOk += OnDeviceVersionLoadOk;
                    device._versionFail += OnDeviceVersionLoadFail;
                    if (device.MB != null)
                    {
                        // A version is read only from a connected device whose RTU connection
                        // exists and has a non-zero port number, or has networking enabled.
                        // Example: PortNum 0 with NetworkEnabled false goes to the failure handler
                        // at once. So does a null RtuConnection, even with networking enabled.
                        if ((device.MB.RtuConnection == null || (device.MB.RtuConnection.PortNum == 0 && !device.MB.NetworkEnabled)) || !device.IsConnect)
                        {
                            OnDeviceVersionLoadFail(device);
                        }
                        else
                        {
                            device.LoadVersion(device);
                        }
                    }
                    else
                    {
                        OnDeviceVersionLoadFail(device);
                    }
                }
                else
                {
                    // Devices without versions are labelled straight away; the node just attached
                    // is looked up again through the tree's thread.
                    ReplaceText(GetDeviceNode(device), device);
                }
                // Lets the device rename its own node later through
                // TreeManager_CustomNodeTextChanged.
                if (device is ICustomizeNode)
                {
                    ((ICustomizeNode)device).CustomNodeTextChanged += TreeManager_CustomNodeTextChanged;
                }
                Tree.Nodes[0].Expand();
                deviceNode.Expand();


                // The device is listed only when every step above completed. An exception reported
                // below skips this, even if the node was already attached and events subscribed.
                _devices.Add(device);
                IsTreeChanged = true;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }
        /// <summary>
        /// Возвращает узел устройства
        /// </summary>
        /// <param name="device">Устройство</param>
        /// <returns>Узел дерева</returns>
        public static TreeNode GetDeviceNode(Device device)
        {
            // Runs GetNode from the project node on the tree's thread. The device is matched by
            // reference to the node Tag. Returns null when no node holds it or the tree has no
            // nodes.
            return (TreeNode)Tree.Invoke(new GetNodeHandler(GetNode), device, null);
        }

        /// <summary>
        /// Called when the connection state changes; a lost connection releases the Modbus link
        /// through CloseModbus before the label is redrawn.
        /// </summary>
        public static void DeviceConnectStateChanged(Device device)
        {
            // The node can be null when the device is not in the tree; ReplaceText then returns
            // without changing anything.
            TreeNode node = GetDeviceNode(device);

            if (!device.IsConnect)
            {
                CloseModbus(device);
            }
            ReplaceText(node, device);
        }

        /// <summary>
        /// Joins the first two parts, with every "T" removed, using the current culture's decimal
        /// separator, drops "до ", and parses with the current culture. Example: ["2T", "05"] gives
        /// "2.05" or "2,05" and returns 2.05. A null array returns 0.0. Fewer than two parts, or
        /// text that does not parse, also returns 0.0 through the catch.
        /// </summary>
        public static double ConvertVersionFromString(string[] version)
        {
            if (version != null)
            {
                try
                {
                    string str = (version[0].Replace("T", string.Empty) + System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator + version[1].Replace("T", string.Empty));
                    str = str.Replace("до ", string.Empty);
                    return Convert.ToDouble(str);
                }
                catch
                {
                    return 0.0;
                }
            }
            return 0.0;
        }


        /// <summary>
        /// The search starts at Tree.TopNode, the topmost visible node, and covers only its
        /// subtree. When TopNode is null, GetNode starts at the project node. sender is typed as
        /// object, so the Tag-reference overload is used.
        /// </summary>
        private static void TreeManager_CustomNodeTextChanged(object sender, CustomNodeTextEventArgs e)
        {
            var node = GetNode(sender, Tree.TopNode);
            if (node != null)
            {
                node.Text = e.Text;
            }
        }
        /// <summary>
        /// Обработчик события ошибки при получении версии
        /// </summary>
        /// <param name="sender">Устройство</param>
        public static void OnDeviceVersionLoadFail(object sender)
        {
            // Runs on the tree's thread, so a link thread never holds the lock while it waits for
            // that thread (which may itself be waiting for the lock).
            if (Tree.InvokeRequired)
            {
                // Invoke re-enters this method synchronously on the tree's thread and returns only
                // after it has finished there.
                Tree.Invoke(new Action<object>(OnDeviceVersionLoadFail), sender);
                return;
            }
            lock (_synsObj)
            {
                Device device = (Device)sender;
                // A missing version is stored as an empty string. The empty-version check further
                // down then turns the device's version into "1.0".
                if (device.DeviceVersion == null)
                {
                    device.Info.Version = string.Empty;
                }
                // Skipped when the tree has no handle yet or has been disposed, because
                // GetDeviceNode and ChangeNode marshal through it.
                if (Tree.IsHandleCreated && !Tree.IsDisposed)
                {
                    TreeNode node = GetDeviceNode(device);
                    try
                    {
                        Type[] forms;
                        if (device is IDeviceVersion)
                        {
                            // Dialogs appear only when NeedShowForm is set. A non-MR device
                            // chooses from its version list. An MR device replaces its whole Info
                            // from the name-and-type dialog. Cancel keeps the previous values.
                            if (NeedShowForm)
                            {
                                if (!device.Info.IsMr)
                                {
                                    ChooseVersion chooseVersion = new ChooseVersion(((IDeviceVersion)device).Versions, ((INodeView)device).NodeName);
                                    if (DialogResult.OK == chooseVersion.ShowDialog())
                                    {
                                        device.Info.Version = chooseVersion.Vers;
                                    }
                                }
                                else
                                {
                                    ChoiseDeviceNameAndType choise = new ChoiseDeviceNameAndType(device);
                                    if (DialogResult.OK == choise.ShowDialog())
                                    {
                                        device.Info = choise.Info;
                                    }
                                }
                            }
                            forms = ((IDeviceVersion)device).Forms;
                            
                        }
                        else
                        {
                            forms = DllLoader.GetFormTypes(device.GetType());
                        }
                        TreeNode[] formNodes = NodeManager.CreateFormNodes(forms).ToArray();
                        // Replaces the device node's children with fresh form nodes and returns
                        // that node. Because this already runs on the tree's thread, Invoke calls
                        // ChangeNode directly. If it throws, the catch keeps the node found
                        // earlier.
                        node = (TreeNode)Tree.Invoke(new ChangeNodeHandler(ChangeNode), sender, null, formNodes);
                    }
                    catch
                    {
                    }
                    // Relabels only when a node was found and its Tag is a node view.
                    if (node?.Tag is INodeView)
                    {
                        if (device.DeviceVersion == string.Empty)
                        {
                            device.Info.Version = "1.0";
                        }
                        ReplaceText(node, device);
                    }
                }
            }
        }
        /// <summary>
        /// Обработчик события ошибки при получении версии без владения объектом синхронизации
        /// </summary>
        /// <param name="sender">Устройство</param>
        public static void OnDeviceVersionLoadFailWithoutLock(object sender)
        {
            // Performs the same steps as OnDeviceVersionLoadFail, but without the lock or the
            // switch to the tree's thread. Here an MR device is recognised by a case-sensitive
            // "MR" prefix on DeviceType instead of Info.IsMr. Its Info is taken from the dialog
            // whatever the user answers.
            Device device = (Device)sender;
            if (device.DeviceVersion == null)
            {
                device.Info.Version = string.Empty;
            }
            if (Tree.IsHandleCreated && !Tree.IsDisposed)
            {
                TreeNode node = GetDeviceNode(device);
                try
                {
                    Type[] forms;
                    if (device is IDeviceVersion)
                    {
                        if (NeedShowForm)
                        {
                            if (device.DeviceType.StartsWith("MR"))
                            {
                                ChoiseDeviceNameAndType form = new ChoiseDeviceNameAndType(device);
                                form.ShowDialog();
                                device.Info = form.Info;

                            }
                            else
                            {
                                ChooseVersion chooseVersion = new ChooseVersion(((IDeviceVersion)device).Versions, ((INodeView)device).NodeName);
                                if (DialogResult.OK == chooseVersion.ShowDialog())
                                {
                                    device.Info.Version = chooseVersion.Vers;
                                }
                            }
                        }
                        forms = ((IDeviceVersion)device).Forms;
                    }
                    else
                    {
                        forms = DllLoader.GetFormTypes(device.GetType());
                    }
                    TreeNode[] formNodes = NodeManager.CreateFormNodes(forms).ToArray();
                    node = (TreeNode)Tree.Invoke(new ChangeNodeHandler(ChangeNode), sender, null, formNodes);
                }
                catch
                {
                }
                if (node?.Tag is INodeView)
                {
                    if (device.DeviceVersion == string.Empty)
                    {
                        device.Info.Version = "1.0";
                    }
                    ReplaceText(node, device);
                }
            }
        }
        /// <summary>
        /// Обработчик события успешьной загрузки порта
        /// </summary>
        /// <param name="sender">Устройство</param>
        public static void OnPortLoadOk(object sender)
        {
            // Port initialisation takes the same lock as version handling, so it waits while a
            // version dialog is open.
            lock (_synsObj)
            {
                Device device = (Device)sender;
                device.InitPort();
            }
        }
        /// <summary>
        /// Обработчик события неуспешьной загрузки порта
        /// </summary>
        /// <param name="sender">Устройство</param>
        public static void OnPortLoadFail(object sender)
        {

        }

        /// <summary>
        /// Обработчик события успешьной загрузки версии
        /// </summary>
        /// <param name="sender">Устройство</param>
        public static void OnDeviceVersionLoadOk(object sender)
        {
            // Runs on the tree's thread, as the failure handler does.
            if (Tree.InvokeRequired)
            {
                // Marshalled the same way as the failure handler, so dialogs and node edits run on
                // the tree's thread.
                Tree.Invoke(new Action<object>(OnDeviceVersionLoadOk), sender);
                return;
            }

                    lock (_synsObj)
                    {
                        Device device = (Device)sender;
                        // Saves the version held before InitVersion so a mismatch with the version
                        // read from the device can be reported.
                        string selectedVersion = device.Info.Version;
                        // Устанавливаем версию
                        device.InitVersion();

                        // Получим ноду для устройства
                        TreeNode  deviceNode = (TreeNode)Tree.Invoke(new GetNodeHandler(GetNode), sender, null);
                        // Dereferenced outside any try, so the device's node must already be in
                        // the tree when this handler runs.
                        string nodeName = (deviceNode.Tag as INodeView).NodeName;
                        // Nodes named КЛ27 always get version 1.00 and the name КЛ27.
                        if (nodeName == "КЛ27")
                        {
                            device.Info.Version = "1.00";
                            device.Info.Name = "КЛ27";
                        }

                        // Warns only when both versions are non-empty and differ. Example: "2.0"
                        // selected and "3.0" read shows the message, while an empty selection
                        // shows nothing. The single & evaluates both tests but gives the same
                        // result as &&.
                        if (!string.IsNullOrEmpty(device.DeviceVersion) & !string.IsNullOrEmpty(selectedVersion) && selectedVersion != device.DeviceVersion)
                        {
                            MessageBox.Show(string.Format("Для устройства {0} версия не совпадает. Будет загружена версия из устройства", device.DeviceNumber));
                        }
                        try
                        {
                            // Формируем список дочерних нод
                            Type[] forms;
                            if (device is IDeviceVersion)
                            {
                                // When the device reports no version, the user picks one from the
                                // device's list in a dialog centred on its parent.
                                if (device.DeviceVersion == string.Empty)
                                {
                                    ChooseVersion chooseVersion = new ChooseVersion(((IDeviceVersion)device).Versions, ((INodeView)device).NodeName);
                                    chooseVersion.StartPosition = FormStartPosition.CenterParent;
                                    DialogResult d = chooseVersion.ShowDialog();
                                    if (d == DialogResult.OK)
                                    {
                                        device.Info.Version = chooseVersion.Vers;
                                    }
                                }
                                forms = ((IDeviceVersion)device).Forms;
                            }
                            else
                            {
                                forms = DllLoader.GetFormTypes(device.GetType());
                            }
                            TreeNode[] formNodes = NodeManager.CreateFormNodes(forms).ToArray();
                            // Добавляем формы
                            deviceNode = (TreeNode)Tree.Invoke(new ChangeNodeHandler(ChangeNode), sender, null, formNodes);
                        }
                        catch
                        {
                            // Any failure while building or attaching the form nodes clears
                            // Info.Version.
                            device.Info.Version = string.Empty;
                        }
                        try
                        {
                            string typeDevice = (deviceNode.Tag as INodeView)?.NodeName;
                            List<string> listNames = DllLoader.GetDeviceNames();

                            string message = string.Format("Подключенное устройство №{0} ", device.DeviceNumber);
                            // Only a known node type with a non-empty Info.Name is relabelled and
                            // announced. The text names the model and version only for RZT110N and
                            // MR801; other devices get just the number prefix.
                            if (listNames.Contains(typeDevice) && device.Info.Name != string.Empty)
                            {
                                ReplaceText(deviceNode, device);
                                if (device.Info.Name == "RZT110N")
                                {
                                    message = message + "РЗT-110 ПО В" + device.Info.Version;

                                }
                                else if (device.Info.Name == "MR801")
                                {
                                    message = message + "МР801 В." + device.Info.Version;
                                }
                                Framework.MainWindow.InvokeAction(new Action(
                                        () => MessageBox.Show(Framework.MainWindow, message, "Устройство")));
                            }
                            // A node type unknown to DllLoader is treated as a different device on
                            // the port. Its node is detached, but the device stays in _devices and
                            // its Modbus link stays open on this path.
                            if (!listNames.Contains(typeDevice))
                            {
                                deviceNode.Remove();
                                MessageBox.Show(string.Format("К порту №{0} подключено другое устройство.", device.PortNum), 
                                    "Конфликт устройства " + typeDevice + ".", MessageBoxButtons.OK,
                                    MessageBoxIcon.Hand);
                            }
                        }
                        catch
                        {
                            // Failures here, for example a node that is no longer in any tree, are
                            // only traced.
                            Debug.WriteLine("НЕТ ДЕРЕВА");
                        }
                    }
        }

        /// <summary>
        /// Удаляет узел из дерева
        /// </summary>
        /// <param name="node">Удаляемый узел</param>
        /// <param name="saveChanges">Если true, то сохраняет изменения в дочерних узлах, если false, то не</param>
        public static void RemoveDeviceNode(TreeNode node, bool saveChanges)
        {
            // For a device node, this closes its forms, saves the log when logging is on or the
            // log is not empty, releases the link and unlists the device. device.MB must not be
            // null here.
            if (node.IsDeviceNode())
            {
                Device device = node.Tag as Device;
                FormManager.Close(device);
                if (device.MB.Logging || !Logger.LogIsEmpty)
                {
                    Logger.SaveLog();
                }
                // CloseModbus ignores the device itself when looking for devices sharing its port,
                // so unlisting afterwards does not change its result. Example: with two devices on
                // port 3, removing one leaves the shared link open for the other.
                CloseModbus(device);
                _devices.Remove(device);
            }

            // Each recursive call detaches node.Nodes[i], so i-- keeps the index at 0 until the
            // collection is empty. Example: with three children, index 0 is removed three times.
            // Children are removed with saveChanges false.
            for (int i = 0; i < node.Nodes.Count; i++)
            {
                RemoveDeviceNode(node.Nodes[i], false);
                i--;
            }
            // Clears the highlight first so ActiveNode never refers to a detached node, and
            // subscribers get null.
            if (node == ActiveNode)
            {
                ActiveNode = null;
            }
            node.Remove();
            IsTreeChanged = true;
        }
        /// <summary>
        /// Высвобождение порта
        /// </summary>
        /// <param name="node">Удаляемый узел</param>
        public static void FreePort(TreeNode node)
        {
            // Does the same device cleanup as RemoveDeviceNode, but the node stays in the tree and
            // the device stays listed. Other devices on that port still count it as a sharer in
            // CloseModbus.
            if (node.IsDeviceNode())
            {
                Device device = node.Tag as Device;
                FormManager.Close(device);
                if (device.MB.Logging || !Logger.LogIsEmpty)
                {
                    Logger.SaveLog();
                }
                CloseModbus(device);
            }
        }

        public static void FreePortEmul(TreeNode node)
        {
            // Works like FreePort but leaves the device's forms open.
            if (node.IsDeviceNode())
            {
                Device device = node.Tag as Device;
                if (device.MB.Logging || !Logger.LogIsEmpty)
                {
                    Logger.SaveLog();
                }
                CloseModbus(device);
            }
        }

        /// <summary>
        /// Закрывает модбас
        /// </summary>
        public static void CloseModbus(Device device)
        {
            // A serial link is disposed only when no other listed device has the same port number;
            // network links, or devices with no RTU connection, are always disposed. This method
            // itself does not take the device out of _devices.
            if (device.MB.RtuConnection == null || !_devices.Any(d => d.PortNum == device.PortNum && d != device) || device.MB.NetworkEnabled)
                device.MB.Dispose();

        }

        /// <summary>
        /// Удаляет узел
        /// </summary>
        /// <param name="node">Удаляемый узел</param>
        /// <param name="parentNode">Узел, среди дочерних которого содержится удаляемый узел</param>
        public static void RemoveNode(TreeNode node, TreeNode parentNode)
        {
            // Searches the whole subtree below parentNode and detaches the node wherever it is
            // found by reference. IsTreeChanged is set only when a match is removed. Device
            // cleanup is not done here.
            for (int i = 0; i < parentNode.Nodes.Count; i++)
            {
                if (node == parentNode.Nodes[i])
                {
                    parentNode.Nodes.Remove(node);
                    IsTreeChanged = true;
                }
                else
                {
                    RemoveNode(node, parentNode.Nodes[i]);
                }
            }
        }
        /// <summary>
        /// Удаляет все узлы проекта
        /// </summary>
        public static void RemoveProjectNode()
        {
            // Drops every root node when the tree shows any. Devices stay in _devices, links stay
            // open, and ActiveNode is not reset.
            if (Tree.TopNode != null)
            {
                Tree.Nodes.Clear();
            }
        }

        /// <summary>
        /// Находит устройство в заданном узле
        /// </summary>
        /// <param name="node">Заданный узел</param>
        /// <returns>Устройство</returns>
        public static Device FindDevice(TreeNode node)
        {
            // Walks up through parents to the nearest node whose Tag is a Device, so a form node
            // resolves to its device. Returns null once it passes the root without finding one.
            if (node == null)
            {
                return null;
            }
            else if (node.Tag is Device)
            {
                return node.Tag as Device;
            }
            else
            {
                return FindDevice(node.Parent);
            }
        }

        /// <summary>
        /// Возвращает узел по устройству
        /// </summary>
        /// <param name="Tag">Устройство</param>
        /// <param name="node">Нода</param>
        public static TreeNode GetNode(object Tag, TreeNode node)
        {
            // Depth-first preorder search that returns the first node whose Tag is the same object
            // reference. A null start means the project node. On an empty tree, Nodes[0] throws,
            // and the catch returns null.
            try
            {
                TreeNode foundNode = null;

                if (node == null)
                {
                    node = Tree.Nodes[0];
                }

                if (node.Tag == Tag)
                {
                    foundNode = node;
                }
                else
                {
                    for (int i = 0; i < node.Nodes.Count; i++)
                    {
                        foundNode = GetNode(Tag, node.Nodes[i]);
                        if (foundNode != null)
                        {
                            return foundNode;
                        }
                    }
                }

                return foundNode;
            }
            catch
            {
                Debug.WriteLine("НЕТ ДЕРЕВА");
                return null;
            }
        }

        /// <summary>
        /// Возвращает узел по устройству
        /// </summary>
        /// <param name="Tag">Устройство</param>
        /// <param name="node">Нода</param>
        public static TreeNode ChangeNode(object Tag, TreeNode node, TreeNode[] formNodes)
        {
            // Uses the same search as GetNode(object, TreeNode), but on the first match it
            // replaces that node's children with formNodes. There is no catch, so an empty tree
            // throws to the caller, and every caller here wraps it in a try.
            TreeNode foundNode = null;
            if (node == null)
            {
                node = Tree.Nodes[0];
            }
            if (node.Tag == Tag)
            {
                foundNode = node;
                foundNode.Nodes.Clear();
                foundNode.Nodes.AddRange(formNodes);

            }
            else
            {
                for (int i = 0; i < node.Nodes.Count; i++)
                {
                    foundNode = ChangeNode(Tag, node.Nodes[i], formNodes);
                    if (foundNode != null)
                    {
                        return foundNode;
                    }
                }
            }

            return foundNode;
        }

        /// <summary>
        /// Возвращает узел по представлению
        /// </summary>
        /// <param name="view">Представление</param>
        /// <param name="parentNode">Нода</param>
        public static TreeNode GetNode(INodeView view, TreeNode parentNode)
        {
            // Match is decided by NodeManager.IsNodesEqual instead of Tag reference. There is no
            // fallback to the project node, so parentNode must not be null. An argument typed
            // INodeView selects this overload; an argument typed object selects the Tag search.
            TreeNode foundNode = null;

            if (NodeManager.IsNodesEqual(view, parentNode))
            {
                foundNode = parentNode;
            }
            else
            {
                for (int i = 0; i < parentNode.Nodes.Count; i++)
                {
                    foundNode = GetNode(view, parentNode.Nodes[i]);
                    if (foundNode != null)
                    {
                        return foundNode;
                    }
                }
            }

            return foundNode;
        }

    }
}
