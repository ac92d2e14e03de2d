/*
 * Builds the main window's device menus and turns menu clicks into devices added to the project
 * tree. DllLoader supplies the device types, names and images, and GetDeviceItems groups them into
 * submenus by the prefix of their display name. Device items route clicks to OnAddDeviceItemClick,
 * which creates the device directly or, for the MR relay item, runs MrClick. MrClick reads the
 * version over Modbus, retrying once with a narrower range, or falls back to an offline dialog,
 * and either way hands over to AddDeviceInProject. The two static events bracket every add
 * attempt, and CreateDeviceNodeMenu builds the per-device context menu.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Threading.Tasks;
using SYREDOR.Devices;
using SYREDOR.Forms;
using SYREDOR.Framework.Properties;
using SYREDOR.Interfaces;
using SYREDOR.MBServer;
using Unicon.Common.Configuration;
using Unicon.Common.Connection;
using Unicon.Common.DependencyInjection;
using Unicon.Common.Logging;

namespace SYREDOR.Framework.BusinessLogic
{
    public static class MenuManager
    {
        /// <summary>
        /// Set to false at the start of each MrClick and to true by the first version-load failure,
        /// so OnDeviceVersionLoadFail retries at most once per MrClick.
        /// </summary>
        private static bool _loadVersion;
        /// <summary>
        /// One dialog instance is created when the class is initialised and reused by every
        /// OfflineMode call.
        /// </summary>
        private static ChoiseDeviceNameAndType _offlineForm = new ChoiseDeviceNameAndType();

        /// <summary>
        /// Raised before a device is created, with a null device and a true flag; both
        /// OnAddDeviceItemClick and AddDeviceInProject raise it.
        /// </summary>
        public static event DeviceAddHandler DeviceAddBegin;

        /// <summary>
        /// Raised once per attempt that got past DeviceAddBegin: with the new device and true on
        /// success, or with null and false when creation failed or was cancelled.
        /// </summary>
        public static event DeviceAddHandler DeviceAddEnd;

        /// <summary>
        /// Убирает из контекстного меню все пункты, соответствующие типам устройст из deviceTypes.
        /// </summary>
        public static void RemoveDeviceItems(ContextMenuStrip curMenu, List<Type> deviceTypes)
        {
            // Types missing from either the name or the image table are skipped, and so are types
            // with no matching item in the menu.
            foreach (Type deviceType in deviceTypes)
            {
                string text;
                Image image;

                try
                {
                    text = DllLoader.DeviceNameHash[deviceType];
                    image = DllLoader.DeviceImageHash[deviceType];
                }
                catch (KeyNotFoundException)
                {
                    continue;
                }

                // The item is built only to get the display text that the menu is matched on.
                var tempItem = new ToolStripMenuItem(text, image);

                if (IsMenuAdded(curMenu.Items, tempItem))
                {
                    // The loop runs backwards so that RemoveAt does not shift items the loop has
                    // yet to visit, and every item with this text is removed, not only the first.
                    for (int i = curMenu.Items.Count - 1; i >= 0; i--)
                    {
                        if (curMenu.Items[i].Text == tempItem.Text)
                            curMenu.Items.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the ToolStripMenuItem overload, this one does not clear the button's drop-down
        /// first, so new groups are appended after the existing items.
        /// </summary>
        public static void AddDeviceItems(ToolStripDropDownButton button)
        {
            GetDeviceItems(button);
        }

        public static void AddDeviceItems(ContextMenuStrip curMenu)
        {
            // Adds one flat item per loaded device type, tagged with its Type so
            // OnAddDeviceItemClick can create it; a text already in the menu is not added twice.
            foreach (Type deviceType in DllLoader.DeviceTypes)
            {
                string text;
                Image image;

                try
                {
                    text = DllLoader.DeviceNameHash[deviceType];
                    image = DllLoader.DeviceImageHash[deviceType];
                }
                catch (KeyNotFoundException)
                {
                    continue;
                }

                ToolStripMenuItem tempItem = new ToolStripMenuItem(text, image, OnAddDeviceItemClick);
                tempItem.Tag = deviceType;

                if (IsMenuAdded(curMenu.Items, tempItem)) continue;

                curMenu.Items.Add(tempItem);
            }
        }

        /// <summary>
        /// Проверка, есть ли уже пункт item в меню menuColl
        /// </summary>
        private static bool IsMenuAdded(ToolStripItemCollection menuColl, ToolStripMenuItem item)
        {
            bool result = false;
            // Matching is by text only, and the loop keeps going after a match; the result is true
            // if any item shares the text.
            foreach (ToolStripMenuItem menu in menuColl)
            {
                if (menu.Text == item.Text)
                    result = true;
            }

            return result;
        }

        private static void GetDeviceItems(ToolStripDropDownItem rootItem)
        {
            List<ToolStripMenuItem> allMenu = new List<ToolStripMenuItem>();
            List<ToolStripMenuItem> protectionMenu = new List<ToolStripMenuItem>();
            List<ToolStripMenuItem> tcsMenu = new List<ToolStripMenuItem>();
            List<ToolStripMenuItem> itkzMenu = new List<ToolStripMenuItem>();
            List<ToolStripMenuItem> myak = new List<ToolStripMenuItem>();
            List<ToolStripMenuItem> mdoMenu = new List<ToolStripMenuItem>();
            ToolStripMenuItem mrNetMenu = null;

            // These three fixed entries go into the "Защиты" group. The MR item has no Tag because
            // OnAddDeviceItemClick recognises it by its text and runs MrClick. The other two get
            // their Tag from the loop below.
            ToolStripMenuItem mrMenu = new ToolStripMenuItem("Микропроцессорные реле МР", Resources.mrBig, OnAddDeviceItemClick);
            ToolStripMenuItem rztMenu = new ToolStripMenuItem("РЗТ-110", Resources.rzt110, OnAddDeviceItemClick);
            ToolStripMenuItem mtzMenu = new ToolStripMenuItem("МТЗ-610.3(МР300)", Resources.mr301, OnAddDeviceItemClick);

            foreach (Type deviceType in DllLoader.DeviceTypes)
            {                
                // The Tag lookup matches the type's class name and runs before the name lookup, so
                // it happens even for types that have no display name.
                if (deviceType.Name == "RztDevice")
                {
                    rztMenu.Tag = deviceType;
                }
                if (deviceType.Name == "MR300")
                {
                    mtzMenu.Tag = deviceType;
                }

                string text;
                Image image;

                try
                {
                    text = DllLoader.DeviceNameHash[deviceType];
                    image = DllLoader.DeviceImageHash[deviceType];
                }
                catch (KeyNotFoundException)
                {
                    continue;
                }
                
                ToolStripMenuItem tempItem = new ToolStripMenuItem(text, image, OnAddDeviceItemClick);
                tempItem.Tag = deviceType;

                // Only items already in rootItem before this call are checked, because the new
                // groups are added after the loop.
                if (IsMenuAdded(rootItem.DropDownItems, tempItem)) continue;

                // The order of the tests matters: "МР-сеть" has to be caught by the exact match
                // before the "МР" prefix test. Any text that matches no prefix ends up at the
                // root.
                if (text == "МР-сеть")
                    mrNetMenu = tempItem;
                else if (text.StartsWith("КИС") || text.StartsWith("ТЦС"))
                    tcsMenu.Add(tempItem);
                else if (text.StartsWith("МР") || text.StartsWith("РЗТ"))
                    protectionMenu.Add(tempItem);
                else if (text.StartsWith("МЛК"))
                    myak.Add(tempItem);
                else if (text.StartsWith("ИТКЗ"))
                    itkzMenu.Add(tempItem);
                else if (text.StartsWith("МДО") | text == "ТЭЗ-24")
                    mdoMenu.Add(tempItem);
                else
                    allMenu.Add(tempItem);
            }

            ToolStripMenuItem swap;
            //Перестановка элементов в ИТКЗ.
            try
            {
                // Needs at least four ИТКЗ items. With items A,B,C,D: swap=B, then A,D,C,D, then
                // A,D,C,C, then A,D,B,C, and after Reverse C,B,D,A. With fewer than four, the
                // index read throws before anything is written, the message box shows, and the
                // list keeps its loader order.
                swap = itkzMenu[1];
                itkzMenu[1] = itkzMenu[3];
                itkzMenu[3] = itkzMenu[2];
                itkzMenu[2] = swap;
                itkzMenu.Reverse();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }

            ToolStripMenuItem[] myakMenu = myak.ToArray();
            // DefCompare puts texts starting with "РЗТ" first and sorts the rest by ordinal
            // comparison.
            Array.Sort(myakMenu, new DefCompare());

            // The resulting root order is "МР-сеть" (if present), "Защиты" with the arc-protection
            // subgroup, "МЛК", "ИТКЗ", "ТЦС", and then the uncategorised devices.
            if (mrNetMenu != null) rootItem.DropDownItems.Add(mrNetMenu);

            ToolStripMenuItem protection = new ToolStripMenuItem("Защиты", null, mrMenu, rztMenu, mtzMenu);
            protection.DropDownItems.Add(new ToolStripMenuItem("Дуговая защита", null, mdoMenu.ToArray()));
            rootItem.DropDownItems.Add(protection);

            rootItem.DropDownItems.Add(new ToolStripMenuItem("МЛК", null, myakMenu));
            rootItem.DropDownItems.Add(new ToolStripMenuItem("ИТКЗ", null, itkzMenu.ToArray()));
            rootItem.DropDownItems.Add(new ToolStripMenuItem("ТЦС", null, tcsMenu.ToArray()));
            // вывод устройств без категорий прямо в корень (САМЫЙ НИЗ).
            rootItem.DropDownItems.AddRange(allMenu.ToArray());
        }

        public static void AddDeviceItems(ToolStripMenuItem rootItem)
        {
            // Clearing first lets this overload rebuild the menu from scratch on every call.
            rootItem.DropDownItems.Clear();
            GetDeviceItems(rootItem);
        }

        public static void OnAddDeviceItemClick(object sender, EventArgs e)
        {
            ToolStripMenuItem tempMenu = (ToolStripMenuItem)sender;
            // The MR relay item has no fixed type, so it goes through the number dialog and
            // version detection in MrClick instead of the direct creation path below.
            if (tempMenu.Text == "Микропроцессорные реле МР")
            {
                MrClick();
            }
            else
            {
                DeviceAddBegin?.Invoke(new DeviceAddEventArgs(null, tempMenu.Text, true));
                Device device;
                // A new device node is placed under the first root node, or at the top level when
                // the tree is empty.
                TreeNode node = TreeManager.Tree.Nodes.Count == 0 ? null : TreeManager.Tree.Nodes[0];
                Type deviceType = (Type)tempMenu.Tag;

                try
                {
                    // CreateDevice is given the Type stored in the item's Tag. Any exception is
                    // shown to the user and reported through DeviceAddEnd with a false flag, so
                    // listeners always get a matching end.
                    device = DeviceManager.CreateDevice(deviceType);
                }
                catch (Exception exc)
                {
                    MessageBox.Show(exc.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    DeviceAddEnd?.Invoke(new DeviceAddEventArgs(null, tempMenu.Text, false));
                    return;
                }

                // A null device (the connection dialog cancelled) ends the add as failed.
                if (device == null)
                {
                    DeviceAddEnd?.Invoke(new DeviceAddEventArgs(null, tempMenu.Text, false));
                    return;
                }

                // Order: the tree node is added first, then the log entry, then DeviceAddEnd
                // signals success with the created device.
                TreeManager.AddDeviceNode(device, node, true);
                Framework.Log.AddDevice(device);
                DeviceAddEnd?.Invoke(new DeviceAddEventArgs(device, tempMenu.Text, true));
            }
        }

        public static void MrClick()
        {
            _loadVersion = false;
            // A null result means the number dialog was dismissed, and nothing is created.
            DeviceDlgInfo deviceDlgInfo = DeviceManager.ShowDeviceNumberDlg();
            if (deviceDlgInfo == null)
                return;

            Device tempDevice;

            try
            {
                tempDevice = DeviceManager.CreateDevice(deviceDlgInfo);
            }
            catch (Exception e)
            {
                MessageBox.Show("Не удалось создать устройство!\n" + e.Message, "Внимание!",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Without connection mode or a live connection, version detection is skipped and the
            // user picks the type offline.
            if (!tempDevice.DeviceDlgInfo.IsConnectionMode || !tempDevice.IsConnect)
            {
                OfflineMode(tempDevice, deviceDlgInfo);
            }
            else
            {
                if (FeaturesConfigHelpers.IsEnabled(FeaturesConfig.ComparePortQuery))
                {
                    // With the ComparePortQuery feature on, 700 is passed to SetMaxTimeoutIfLess
                    // for the device's port before the version read.
                    var rtuService = StaticContainer.Container.Resolve<IRtuConnectionService>();
                    rtuService.SetMaxTimeoutIfLess(tempDevice.PortNum, 700);
                }

                // The failure handler is subscribed before the first load so that a failed read at
                // 0x500–0x520 can be retried with 0x500–0x510.
                tempDevice._versionTaskFail += OnDeviceVersionLoadFail;
                tempDevice._infoSlot = new Device.slot(0x500, 0x520);
                if (FeaturesConfigHelpers.IsEnabled(FeaturesConfig.ComparePortQuery))
                {
                    // Either way the version load completes before the checks below run. With the
                    // feature on it runs on the calling thread; otherwise it runs on the thread
                    // pool and WaitAll blocks until it finishes.
                    tempDevice.LoadVersionTask(tempDevice);
                }
                else
                {
                    Task loadVersionTask = Task.Run(() => tempDevice.LoadVersionTask(tempDevice));
                    Task.WaitAll(loadVersionTask);
                }

                if (FeaturesConfigHelpers.IsEnabled(FeaturesConfig.ComparePortQuery)
                    && FeaturesConfigHelpers.IsEnabled(FeaturesConfig.LoggingData))
                {
                    Logger.SaveLog();
                }

                // The connection is checked again because the version read may have dropped it.
                // Answering No leaves the device out of the project and keeps the Modbus
                // connection as it is.
                if (!deviceDlgInfo.IsConnectionMode || !tempDevice.IsConnect)
                {
                    if (MessageBox.Show("Не удалось подключиться к устройству! \nПодключиться оффлайн?",
                            "Внимание!",
                            MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                    {
                        TreeManager.CloseModbus(tempDevice);
                        OfflineMode(tempDevice, deviceDlgInfo);
                    }
                }
                else
                {
                    // Reads the version and device information, then adds the detected concrete
                    // device to the project.
                    GetDeviceVersionAndType(tempDevice);

                    if (FeaturesConfigHelpers.IsEnabled(FeaturesConfig.ComparePortQuery))
                    {
                        StaticContainer.Container.Resolve<IRtuConnectionService>()
                            .TryUpdateExistingPortsConfiguration(new List<string> { "COM" + tempDevice.PortNum });
                    }
                }
            }
        }

        private static void OnDeviceVersionLoadFail(object sender)
        {
            // The flag makes only the first failure after MrClick retry, so a failure of the
            // retried load does not start another one.
            if (!_loadVersion)
            {
                _loadVersion = true;
                Device tempDevice = (Device)sender;

                if (FeaturesConfigHelpers.IsEnabled(FeaturesConfig.ComparePortQuery)
                    && FeaturesConfigHelpers.IsEnabled(FeaturesConfig.LoggingData))
                    Logger.AddMessageToLog(
                        "Попытка чтения версии по адресу: [" + tempDevice._infoSlot.Start.ToString("X") + "," +
                        tempDevice._infoSlot.End.ToString("X") +
                        "] не удалась. Следующая будет по адресу: [0x500, 0x510]");

                tempDevice._infoSlot = new Device.slot(0x500, 0x510);
                // The query is registered under "version on task" plus the device number; it is
                // removed before LoadVersionTask is called again with the narrower range.
                tempDevice.MB.RemoveQuery("version on task" + tempDevice.DeviceNumber);
                tempDevice.LoadVersionTask(tempDevice);
            }
        }

        private static void GetDeviceVersionAndType(Device device)
        {
            // InitVersion runs before InitGE, and the Info they set up is what AddDeviceInProject
            // later uses to choose the concrete type.
            device?.InitVersion();
            device?.InitGE();
            AddDeviceInProject(device);
        }

        private static void OfflineMode(Device device, DeviceDlgInfo deviceDlgInfo)
        {
            // Cancelling adds nothing. Otherwise the number from the first dialog and the Info
            // chosen in the offline form replace the device's own values.
            if (_offlineForm.ShowDialog() == DialogResult.Cancel)
                return;

            device.DeviceNumber = deviceDlgInfo.DeviceNumber;
            device.Info = _offlineForm.Info;
            AddDeviceInProject(device);
        }

        /// <summary>
        /// The device passed in is only a carrier: a new device of the concrete type is created and
        /// reuses its dialog settings and its Modbus object.
        /// </summary>
        public static void AddDeviceInProject(Device oldDevice)
        {
            DeviceAddBegin?.Invoke(new DeviceAddEventArgs(null, oldDevice.DeviceType, true));
            Device device;
            TreeNode node = TreeManager.Tree.Nodes.Count == 0 ? null : TreeManager.Tree.Nodes[0];
            try
            {
                // The concrete type comes from the detected or chosen Info; a null type shows a
                // message and ends the add as failed.
                Type type = oldDevice.Info.GetDeviceType();
                // A null type shows a message and reports failure through DeviceAddEnd before
                // returning.
                if (type == null)
                {
                    MessageBox.Show("Тип устройства не определен.");
                    DeviceAddEnd?.Invoke(new DeviceAddEventArgs(null, oldDevice.DeviceType, false));
                    return;
                }
                device = DeviceManager.CreateDeviceMR(oldDevice.Info.GetDeviceType(), oldDevice.DeviceDlgInfo, oldDevice.MB);
                device.Info = oldDevice.Info;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                DeviceAddEnd?.Invoke(new DeviceAddEventArgs(null, oldDevice.DeviceType, false));
                return;
            }

            TreeManager.AddDeviceNode(device, node, true);
            Framework.Log.AddDevice(device);
            DeviceAddEnd?.Invoke(new DeviceAddEventArgs(device, oldDevice.DeviceType, true));
            // Expands the first root node so the new device is visible; this relies on
            // AddDeviceNode having left at least one node in the tree.
            TreeManager.Tree.Nodes[0].Expand();
        }

        private class DefCompare : IComparer
        {
            /// <summary>
            /// Compares the items' ToString values. If x starts with "РЗТ", it sorts first (-1)
            /// unless both are equal (0). Otherwise, if y starts with "РЗТ", x sorts after it (1).
            /// All other pairs use ordinal string order.
            /// </summary>
            public int Compare(object x, object y)
            {
                if (x.ToString().StartsWith("РЗТ") && x.ToString() == y.ToString())
                    return 0;

                if (x.ToString().StartsWith("РЗТ") && x.ToString() != y.ToString())
                    return -1;

                if (y.ToString().StartsWith("РЗТ") && x.ToString() != y.ToString())
                        return 1;
                return String.CompareOrdinal(x.ToString(), y.ToString());
            }
        }

        public static ContextMenuStrip AddDeleteItem(ContextMenuStrip menu)
        {
            // A separator is added only when items already exist, so a menu never starts with one.
            // The same menu is returned so calls can be chained.
            if (menu.Items.Count > 0)
            {
                menu.Items.Add(new ToolStripSeparator());
            }

            menu.Items.Add("Удалить", Resources.delete, OnDeleteItemClick);

            return menu;
        }

        private static void OnDeleteItemClick(object sender, EventArgs e)
        {
            // The delete action acts on the tree's selected node, not on the node the menu was
            // built for.
            TreeManager.OnRemoveNode(TreeManager.Tree.SelectedNode);
        }

        public static ContextMenuStrip CreateDeviceNodeMenu(TreeNodeMouseClickEventArgs e)
        {
            // Nodes that are not device nodes get an empty menu. Every action below is run through
            // MainWindow.InvokeAction.
            ContextMenuStrip contextMenu = new ContextMenuStrip();

            if (NodeManager.IsDeviceNode(e.Node))
            {
                Device currentDevice = (Device)e.Node.Tag;

                contextMenu.Items.Add("Подключиться", new Bitmap(10, 10),
                    (sender, args) => Framework.MainWindow.InvokeAction(() =>
                    {
                        DeviceManager.ModbusInit();
                        // An empty baud-rate list with capacity 256 and a bus rate of 1 are passed
                        // to the connection form.
                        List<int> pBaudRate = new List<int>(256);
                        byte busRate = 1;
                        string nodeName = string.Empty;
                        try
                        {
                            // Any exception while reading the node name is ignored, and the form
                            // then gets the empty-string default.
                            nodeName = (currentDevice as INodeView)?.NodeName;
                        }
                        catch (Exception)
                        {
                        }

                        SYREDOR.Forms.DeviceConnectionForm.DeviceConnectionForm form =
                            new SYREDOR.Forms.DeviceConnectionForm.DeviceConnectionForm(
                                nodeName, DeviceManager.PortNumbers,
                                pBaudRate, true, busRate);
                        DeviceDlgInfo dlg = form.ShowDialog(currentDevice.DeviceDlgInfo);

                        if (!dlg.IsOkPressed)
                            return;

                        // The new dialog settings are stored before connecting, so they stay on
                        // the device even if the connection attempt below returns early or throws.
                        currentDevice.DeviceDlgInfo = dlg;

                        if (!dlg.IsConnectionMode)
                        {
                            // Choosing offline disposes the connection, sets NeedShowForm, and
                            // hands the device to TreeManager's own version-failure handler, not
                            // the one in this class.
                            currentDevice.MB.Dispose();
                            TreeManager.NeedShowForm = true;
                            TreeManager.OnDeviceVersionLoadFail(currentDevice);
                        }
                        else
                        {
                            try
                            {
                                // The old connection is disposed before the new transport is
                                // attached to the same MB object.
                                currentDevice.MB.Dispose();
                                if (dlg.ModbusType == ModbusType.ModbusRtu)
                                {
                                    currentDevice.MB.SetNewRtuConnection(RtuConnectionResolver.CreateRtuConnectionByPortNum(dlg.PortNumber));
                                    currentDevice.MB.SetModbusType(ModbusType.ModbusRtu);
                                }
                                else if (dlg.ModbusType == ModbusType.ModbusTcp)
                                {
                                    TcpConnection tcp = new TcpConnection(dlg.Ip, dlg.TcpPort, dlg.ReceiveTimeout);
                                    tcp.SocketConnection();
                                    // This loop waits for the TCP connect while still pumping
                                    // window messages with Application.DoEvents. A null socket
                                    // afterwards means the connection failed.
                                    while (!tcp.Complite)
                                    {
                                        Application.DoEvents();
                                    }

                                    if (tcp.Socket == null)
                                    {
                                        MessageBox.Show("Отсутствует устройство в сети", "Статус связи",
                                            MessageBoxButtons.OK);
                                        return;
                                    }

                                    currentDevice.MB.SetModbusType(ModbusType.ModbusTcp);
                                    currentDevice.MB.SetNetworkConnection(tcp.Socket, dlg.ModbusType);
                                }
                                else
                                {
                                    // Any other Modbus type uses the same TCP socket but sets the
                                    // RTU Modbus type, and a failed connect here returns without a
                                    // message.
                                    TcpConnection tcp = new TcpConnection(dlg.Ip, dlg.TcpPort, dlg.ReceiveTimeout);
                                    tcp.SocketConnection();
                                    while (!tcp.Complite)
                                    {
                                        Application.DoEvents();
                                    }

                                    if (tcp.Socket == null)
                                    {
                                        return;
                                    }

                                    currentDevice.MB.SetModbusType(ModbusType.ModbusRtu);
                                    currentDevice.MB.SetNetworkConnection(tcp.Socket, dlg.ModbusType);
                                }

                                // Once the transport is set, the device number is updated and the
                                // version and port are loaded. Any exception in this block is
                                // swallowed and the menu action just ends.
                                currentDevice.DeviceNumber = dlg.DeviceNumber;
                                currentDevice.LoadVersion(currentDevice);
                                currentDevice.LoadPort(currentDevice);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }));

                // This check, and the later ones on Info.IsMr, NetworkEnabled and Logging, use the
                // state at the moment the menu is built, not when an item is clicked.
                if (currentDevice.MB.RtuConnection.Opened)
                {
                    contextMenu.Items.Add("Освободить порт", new Bitmap(10, 10),
                        (sender, args) => Framework.MainWindow.InvokeAction(() =>
                        {
                            // The port is freed through the tree node, then the connection is
                            // disposed and the device's forms are closed.
                            TreeNode deviceNode = TreeManager.GetDeviceNode(currentDevice);
                            TreeManager.FreePort(deviceNode);
                            currentDevice.MB.Dispose();
                            FormManager.Close(currentDevice);
                        }));
                }

                try
                {
                    // Any exception while checking Info leaves the information item out instead of
                    // failing the whole menu.
                    if (currentDevice.Info.IsMr)
                    {
                        contextMenu.Items.Add("Посмотреть информацию об устройстве", new Bitmap(10, 10),
                            (sender, args) => Framework.MainWindow.InvokeAction(() =>
                            {
                                SYREDOR.Forms.AboutDevice form = new SYREDOR.Forms.AboutDevice(currentDevice);
                                form.ShowDialog();
                            }));
                    }
                }
                catch (Exception)
                {
                }

                if (currentDevice.MB.NetworkEnabled)
                {
                    contextMenu.Items.Add("Отключиться", new Bitmap(10, 10),
                        (sender, args) => Framework.MainWindow.InvokeAction(() =>
                        {
                            currentDevice.MB.Dispose();
                            FormManager.Close(currentDevice);
                        }));
                }

                contextMenu.Items.Add("Сменить подпись устройства", new Bitmap(10, 10),
                    (sender, args) => Framework.MainWindow.InvokeAction(() =>
                    {
                        ChangeDeviceCaptionForm form = new ChangeDeviceCaptionForm(currentDevice.Caption);
                        if (form.ShowDialog(Framework.MainWindow) == DialogResult.OK)
                        {
                            // The new caption is written to the device first, so ReplaceText can
                            // refresh the node from the device.
                            currentDevice.Caption = form.Caption;
                            TreeNode currentNode = TreeManager.GetDeviceNode(currentDevice);
                            TreeManager.ReplaceText(currentNode, currentDevice);
                        }
                    }));

                // The caption and check mark show the logging state when the menu is built.
                // Clicking toggles it, and switching it off also saves the log.
                string itemText = currentDevice.MB.Logging
                    ? "Отключить логгирование"
                    : "Включить логгирование";
                ToolStripMenuItem loggingMenuItem = new ToolStripMenuItem(itemText, null,
                    (sender, args) => Framework.MainWindow.InvokeAction(() =>
                    {
                        currentDevice.MB.Logging = !currentDevice.MB.Logging;
                        if(!currentDevice.MB.Logging)
                        {
                            Logger.SaveLog();
                        }
                    }));
                loggingMenuItem.Checked = currentDevice.MB.Logging;

                contextMenu.Items.Add(loggingMenuItem);
            }

            return contextMenu;
        }
    }
}
