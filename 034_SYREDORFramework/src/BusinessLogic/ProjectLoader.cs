/*
 * Saves the project tree to an XML file and rebuilds it from one, and keeps application options in
 * a settings file next to the executable. Saving walks the TreeView recursively, writing each
 * node's text, a Tag element chosen by node kind and its image as a string, plus window position
 * and size for page nodes. Loading may first rewrite device connection flags into an "_offline"
 * copy. It then rebuilds nodes recursively, recreating devices, registering page windows with
 * FormManager and raising events as devices load. Port errors from devices are collected and shown
 * together at the end.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using SYREDOR.Devices;
using Unicon.Common.Connection.Exceptions;

namespace SYREDOR.Framework.BusinessLogic
{
    /// <summary>
    /// Загрузчик проекта
    /// </summary>
    public static class ProjectLoader
    {
        /// <summary>
        /// The last settings writer and reader are held in fields so Close can release them; the
        /// using blocks in SaveSettings and LoadSettings already dispose them on normal exit.
        /// </summary>
        private static XmlTextWriter _writer;
        private static StreamReader _reader;
        /// <summary>
        /// Distinct InvalidPortException messages gathered by CreateDevice while a project loads;
        /// LoadProject shows them in one message box.
        /// </summary>
        private static StringCollection _exceptions = new StringCollection();

        /// <summary>
        /// Becomes true only when the user cancels the reconnect question in LoadProject, so
        /// callers can tell that nothing was loaded.
        /// </summary>
        public static bool Break { get; private set; } = false;

        /// <summary>
        /// Создает XML из дерева
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="node"></param>
        /// <param name="imageList"></param>
        /// <returns></returns>
        private static XmlElement CreateXmlTree(XmlDocument doc, TreeNode node, ImageList imageList)
        {
            // Each node becomes a TreeNode element with Text, Tag and Image children in that
            // order, followed by one nested TreeNode per child node; CreateTreeNode reads them
            // back in document order.
            var elementNode = doc.CreateElement("TreeNode");

            var text = doc.CreateElement("Text");
            text.InnerText = node.Text;

            var image = doc.CreateElement("Image");
            // The image itself is stored as a string, not its index, because loading appends each
            // image to the list and assigns new indexes.
            image.InnerText = DllLoader.ImageHelper.ToString(imageList.Images[node.ImageIndex]);

            var tag = doc.CreateElement("Tag");

            // The three checks are independent, so a tag matching more than one kind adds several
            // children; CreateTag reads only the first one.
            if (NodeManager.IsProjectNode(node))
            {
                var project = doc.CreateElement("Project");
                project.InnerText = node.Tag.ToString();
                tag.AppendChild(project);
            }
            if (node.Tag is SYREDOR.Interfaces.INodeSerializable)
            {
                tag.AppendChild((node.Tag as SYREDOR.Interfaces.INodeSerializable).ToXml(doc));
            }
            if (NodeManager.IsPageNode(node))
            {
                // The page's window is saved using the device that TreeManager.FindDevice returns
                // for the node, or null for a page not under a device.
                tag.AppendChild(CreateXmlFromForm(doc, node.Tag as Type, TreeManager.FindDevice(node)));
            }

            elementNode.AppendChild(text);           
            elementNode.AppendChild(tag);
            elementNode.AppendChild(image);

            // Only the active node gets IsActive="true"; on load that attribute makes the rebuilt
            // node active again.
            if (TreeManager.ActiveNode != null && node == TreeManager.ActiveNode)
            {
                XmlAttribute isActive = doc.CreateAttribute("IsActive");
                isActive.Value = "true";
                elementNode.Attributes.Append(isActive);
            }

            foreach (TreeNode childNode in node.Nodes)
            {
                elementNode.AppendChild(CreateXmlTree(doc, childNode, imageList));
            }
            return elementNode;
        }

        /// <summary>
        /// Создает XML вкладки
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="formType"></param>
        /// <param name="device"></param>
        /// <returns></returns>
        private static XmlElement CreateXmlFromForm(XmlDocument doc, Type formType, Device device)
        {
            var formNode = doc.CreateElement("Form");

            XmlAttribute typeattr = doc.CreateAttribute("Type");
            // The Type attribute holds the full type name and is written even with no open window,
            // so the page node can still be recreated through DllLoader.GetType.
            typeattr.InnerText = formType.ToString();

            // Under a device the window is looked up per device, so one form type open for two
            // devices saves two separate positions.
            Form form = device == null ? FormManager.GetForm(formType) : FormManager.GetForm(device, formType);

            // With no window only the Type attribute is written, and CreateTreeNode then skips
            // FormManager.Add because Location and Size are missing.
            if (form != null)
            {
                var location = doc.CreateElement("Location");
                var size = doc.CreateElement("Size");

                var x = doc.CreateElement("X");
                var y = doc.CreateElement("Y");

                var width = doc.CreateElement("Width");
                var height = doc.CreateElement("Height");

                x.InnerText = form.Location.X.ToString();
                y.InnerText = form.Location.Y.ToString();

                width.InnerText = form.Width.ToString();
                height.InnerText = form.Height.ToString();

                location.AppendChild(x);
                location.AppendChild(y);

                size.AppendChild(width);
                size.AppendChild(height);

                formNode.AppendChild(location);
                formNode.AppendChild(size);
            }

            formNode.Attributes.Append(typeattr);

            return formNode;
        }

        /// <summary>
        /// Сохраняет настройки
        /// </summary>
        /// <param name="frm"></param>
        public static void SaveSettings(Framework frm)
        {
            // Settings live in UniconSettings.ini in the executable's folder; despite the
            // extension, the content is XML written by XmlSerializer in UTF-16.
            string settingsFilePath = Application.StartupPath + @"\UniconSettings.ini";
            var settings = new UniconSettings();

            // Seven framework options are copied into the serializable object, and LoadSettings
            // copies the same seven back, so a new option has to be added in both places.
            settings.Settings.OkExchange = frm.ShowOk;
            settings.Settings.FailExchange = frm.ShowFail;
            settings.Settings.Autosave = frm.Autosave;
            settings.Settings.AutoloadSetpoints = frm.AutoLoadSetpoints;
            settings.Settings.UpdateWeb = frm.UpdateWeb;
            settings.Settings.LastVersion = frm.LastVersionTime;
            settings.Settings.WriteForSignatures = frm.IsEnableSignatures;
            
            using (_writer = new XmlTextWriter(settingsFilePath, Encoding.Unicode))
            {
                _writer.Formatting = Formatting.Indented;
                System.Xml.Serialization.XmlSerializer xsr = new System.Xml.Serialization.XmlSerializer(typeof(UniconSettings));
                xsr.Serialize(_writer, settings);
            }
        }

        /// <summary>
        /// Грузит настройки
        /// </summary>
        /// <param name="frm"></param>
        public static void LoadSettings(Framework frm)
        {
            string settingsFilePath = Application.StartupPath + @"\UniconSettings.ini";

            // When the file is missing, the framework keeps its current values; malformed content
            // makes Deserialize throw, and nothing here catches it.
            if (File.Exists(settingsFilePath))
            {
                using (_reader = new StreamReader(settingsFilePath))
                {
                    System.Xml.Serialization.XmlSerializer xsr = new System.Xml.Serialization.XmlSerializer(typeof(UniconSettings));
                    UniconSettings settings = (UniconSettings)xsr.Deserialize(_reader);

                    frm.ShowOk = settings.Settings.OkExchange;
                    frm.ShowFail = settings.Settings.FailExchange;
                    frm.Autosave = settings.Settings.Autosave;
                    frm.AutoLoadSetpoints = settings.Settings.AutoloadSetpoints;
                    frm.UpdateWeb = settings.Settings.UpdateWeb;
                    frm.LastVersionTime = settings.Settings.LastVersion;
                    frm.IsEnableSignatures = settings.Settings.WriteForSignatures;
                }
            }
        }

        /// <summary>
        /// закрывает потоки(если не закрыть то не будет каталог перезаписываться)
        /// </summary>
        public static void Close()
        {
            // Null-conditional calls let Close run even if no settings were ever read or written.
            _writer?.Close();
            _reader?.Close();
        }

        /// <summary>
        /// Сохраняет дерево в файл
        /// </summary>
        public static bool SaveProject(string fname, TreeView tree, ImageList images)
        {
            // A bare file name such as "project.xml" gives an empty directory name, so the save is
            // refused with false; a missing directory is created.
            string directoryName= Path.GetDirectoryName(fname);
            if (string.IsNullOrEmpty(directoryName))
                return false;
            if (!Directory.Exists(directoryName))
            {
                Directory.CreateDirectory(directoryName);
            }
            // Only the first root node is saved; an empty tree writes nothing and returns false.
            if (tree.Nodes.Count != 0 && tree.Nodes[0] != null)
            {
                XmlDocument doc = new XmlDocument();
                // The layout is a Unicon root with a Version attribute, one Project element and
                // the recursive TreeNode tree under it; LoadProject reads exactly these paths.
                doc.AppendChild(doc.CreateElement("Unicon"));
                
                var project = doc.CreateElement("Project");
                doc.DocumentElement.AppendChild(project);
                
                project.AppendChild(CreateXmlTree(doc, tree.Nodes[0], images));
               
                XmlAttribute version = doc.CreateAttribute("Version");
                version.Value = GetCurrentAssemblyVersion();
                doc.DocumentElement.Attributes.Append(version);

                doc.Save(fname);

                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// версия приложения
        /// </summary>
        public static string GetCurrentAssemblyVersion()
        {
            // CodeBase is a file URI of the running assembly; Uri.LocalPath below turns it into a
            // file path for GetAssemblyName.
            string codeBase = Assembly.GetExecutingAssembly().CodeBase;
            string codeBaseTemp = Regex.Replace(codeBase, "mscorlib.dll", "System.dll");
            // The local path of the file URI: stripping "file:///" alone leaves a relative path off Windows.
            codeBase = new Uri(codeBaseTemp).LocalPath;
            // The version is read from the assembly file on disk and formatted with all four
            // parts, for example 2.3.0.0.
            AssemblyName assembly = AssemblyName.GetAssemblyName(codeBase); 
            return assembly.Version.ToString(4);
        }

        /// <summary>
        /// Чтение и загрузка файла с проектом
        /// </summary>
        /// <param name="fname"></param>
        /// <param name="tree"></param>
        /// <param name="images"></param>
        public static void LoadProject(string fname, TreeView tree, ImageList images)
        {
            // Cleared so that a cancel from an earlier load does not linger.
            Break = false;
            XDocument xDocument = XDocument.Load(fname);
            // Both flags start true, so when the scan fails before parsing anything, the original
            // file is loaded as saved.
            bool mode = true; // был ли режим подключения true/false
            bool isConnect = true; // был ли подключен прибор при последнем сохранении
            try
            {
                // Scans the device elements, which are the TreeNode children of the root TreeNode;
                // the first device saved in connection mode triggers one question for the whole
                // project. If devices exist but none was in connection mode, mode ends false and
                // the offline copy is still written.
                foreach (XElement element in xDocument.Element("Unicon").Element("Project").Element("TreeNode").Elements("TreeNode"))
                {
                    mode = bool.Parse(element.Element("Tag").Element("Device").Element("DeviceDlgInfo").Element("IsConnectionMode").Value);
                    isConnect = bool.Parse(element.Element("Tag").Element("Device").Element("IsConnect").Value);
                    if (mode)
                    {
                        DialogResult result = MessageBox.Show("Восстановить подключения?", "Уведомление",
                            MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                        // Yes keeps mode true and loads the file as saved; Cancel sets Break and
                        // returns before the tree is touched; No switches to offline loading.
                        if (result == DialogResult.Yes) break;
                        if (result == DialogResult.Cancel)
                        {
                            Break = true;
                            return;
                        }
                        mode = false;
                        isConnect = false;
                        break;
                    }
                }

                // For every device, TCP, connection mode and the connected flag are set to
                // "False", and the result is saved as fname plus "_offline", leaving the original
                // file unchanged.
                if (!mode)
                {
                    foreach (XElement element in xDocument.Element("Unicon").Element("Project").Element("TreeNode").Elements("TreeNode"))
                    {
                        element.Element("Tag").Element("Device").Element("Modbus").Element("TcpEnabled").Value = "False";
                        element.Element("Tag").Element("Device").Element("DeviceDlgInfo").Element("IsConnectionMode").Value = "False";
                        element.Element("Tag").Element("Device").Element("IsConnect").Value = "False";
                    }

                    xDocument.Save(fname + "_offline");
                }
            }
            catch (Exception)
            { }

            // Any exception in the scan or rewrite above, such as a device element without a
            // Modbus or DeviceDlgInfo child, is ignored and loading continues with mode as last
            // set; the original file is loaded when reconnection was kept and the offline copy
            // otherwise.
            XmlDocument doc = new XmlDocument();
            doc.Load(mode ? fname : fname + "_offline");

            // Besides its device nodes, the root TreeNode has Text, Tag and Image children, so
            // subtracting 3 gives the device count: two devices give five children and a count of
            // 2, reported before any device is created.
            int deviceNodesCount = doc.SelectSingleNode("/Unicon/Project/TreeNode").ChildNodes.Count - 3; // кол-во нод деревьев для загрузки
            if (deviceNodesCount > 0)
            {
                DeviceNodesCount?.Invoke(deviceNodesCount);
            }

            string version = @"0.0.1.0";
            if (doc.DocumentElement.Attributes["Version"] != null)
            {
                version = doc.DocumentElement.Attributes["Version"].Value;
            }
            
            string appVersion = GetCurrentAssemblyVersion();
            Version appV = new Version(appVersion);
            // Compares the running application's version with 2.3; when it is lower, the warning
            // is shown and the tree is left unchanged.
            if (appV < new Version(2, 3))
            {
                MessageBox.Show("Версия файла " + fname + " - " + version +
                    ", не совпадает с версией программы - " + appVersion + ". Файл не может быть загружен.",
                    "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The old tree is cleared only after every early return has been passed.
            tree.Nodes.Clear();

            var node = doc.SelectSingleNode("/Unicon/Project/TreeNode");
            // Building the root recursively recreates every device and page, raising
            // AddDeviceTreeNodeInTree once per device and registering saved window positions.
            tree.Nodes.Add(CreateTreeNode(node, images));
            // Each device counts as one plus its direct children; above 28 only the root is
            // expanded and the devices stay collapsed (four devices with seven pages each give
            // 32), otherwise the whole tree is expanded.
            int nodeCount = 0;
            foreach (TreeNode treeNode in tree.Nodes[0].Nodes)
            {
                nodeCount += treeNode.Nodes.Count + 1;
            }
            if (nodeCount > 28)
            {
                tree.Nodes[0].Expand();
                foreach (TreeNode treeNode in tree.Nodes[0].Nodes)
                {
                    treeNode.Collapse();
                }
            }
            else
            {
                tree.ExpandAll();
            }
            string exceptionsString = "";
            // Collected port errors are joined one per line and shown in one box only when at
            // least one exists.
            foreach (string exc in _exceptions)
            {
                exceptionsString += exc + "\n";
            }
            if (_exceptions.Count!=0)
            {
                MessageBox.Show(exceptionsString);
            }
            // The freshly loaded tree is marked unchanged, so it does not count as unsaved.
            TreeManager.IsTreeChanged = false;
        }

        /// <summary>
        /// Создает объект
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private static object CreateTag(XmlElement node)
        {
            object result = null;

            // Only the first child of Tag decides the object: the project string, a recreated
            // Device, a page Type, or otherwise an instance of the type in its Type attribute,
            // filled through FromXml when it is INodeSerializable; an empty Tag leaves the tag
            // null.
            if (node.ChildNodes.Count != 0)
            {
                switch (node.ChildNodes[0].Name)
                {
                    case "Project":
                        result = node.ChildNodes[0].InnerText;
                        break;
                    case "Device":
                        result = CreateDevice(node);
                        AddDeviceTreeNodeInTree?.Invoke();
                        break;
                    case "Form":
                        XmlAttribute atr = node.ChildNodes[0].Attributes["Type"];
                        // A Form element without a Type attribute leaves the tag null, so the node
                        // is not treated as a page.
                        if (atr != null) result = DllLoader.GetType(atr.Value);
                        break;
                    default:
                        result = Activator.CreateInstance(DllLoader.GetType(node.ChildNodes[0].Attributes["Type"].Value));
                        if (result is SYREDOR.Interfaces.INodeSerializable)
                        {
                            (result as SYREDOR.Interfaces.INodeSerializable).FromXml(node.ChildNodes[0] as XmlElement);
                        }
                        break;
                }
            }
            return result;
        }
        /// <summary>
        /// AddDeviceTreeNodeInTree fires once for each device created during a load;
        /// DeviceNodesCount fires once beforehand with the number of devices to expect.
        /// </summary>
        public static event Action AddDeviceTreeNodeInTree;
        public static event Action<int> DeviceNodesCount;
        /// <summary>
        /// Создает устройство
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private static Device CreateDevice(XmlElement node)
        {
            // The saved XML is parsed into this first instance, then a second instance is built
            // from its MB value and takes over the fields copied below.
            Device d = Activator.CreateInstance(DllLoader.GetType(node.ChildNodes[0].Attributes["Type"].InnerText)) as Device;

            // Загружаем состояние прибора из файла
            try
            {
                d.FromXml(node.ChildNodes[0] as XmlElement);
            }
            catch (InvalidPortException e)
            {
                // A port error does not stop the load: the device keeps what FromXml set before
                // the exception, and each distinct message is recorded once.
                if (!_exceptions.Contains(e.Message))
                {
                    _exceptions.Add(e.Message);
                }
            }

            // Built through the constructor that takes MB; only IsConnect, DeviceNumber, Caption,
            // DeviceDlgInfo and Info are carried over from the parsed instance.
            Device device = Activator.CreateInstance(d.GetType(), d.MB) as Device;
            if (device != null)
            {
                device.IsConnect = d.IsConnect;
                device.DeviceNumber = d.DeviceNumber;
                device.Caption = d.Caption;
                device.DeviceDlgInfo = d.DeviceDlgInfo;
                device.Info = d.Info;

                if (device is SYREDOR.Devices.IDeviceVersion)
                {
                    Type[] forms = ((SYREDOR.Devices.IDeviceVersion)device).Forms;
                }
            
                // Connection-state and number changes are routed to TreeManager and DeviceManager
                // so the tree follows the restored device.
                device.DeviceConnectStateChanged += TreeManager.DeviceConnectStateChanged;
                device.DeviceNumberChanged += DeviceManager.OnDeviceNumberChanged;
                // Devices with a version hold back form display and subscribe to the version
                // result; the version is requested at once only when the device was saved as
                // connected and has no version yet.
                if (device.HaveVersion)
                {
                    TreeManager.NeedShowForm = false;
                    device._versionOk += TreeManager.OnDeviceVersionLoadOk;
                    device._versionFail += TreeManager.OnDeviceVersionLoadFail;
                    if (device.IsConnect && string.IsNullOrEmpty(device.DeviceVersion)) device.LoadVersion(device);
                }

                Framework.IsProjectOpening = false;
            }
            return device;
        }

        /// <summary>
        /// Создает узел дерева
        /// </summary>
        /// <param name="rootNode"></param>
        /// <param name="imageList"></param>
        /// <returns></returns>
        private static TreeNode CreateTreeNode(XmlNode rootNode, ImageList imageList)
        {
            TreeNode result = new TreeNode();

            // Children are handled in document order, so Text and Tag, written before nested
            // nodes, are already set when children are built; the Device check on result.Tag
            // depends on this.
            foreach (XmlElement node in rootNode.ChildNodes)
            {
                switch (node.Name)
                {
                    case "TreeNode":
                        TreeNode child = CreateTreeNode(node, imageList);
                        if (NodeManager.IsPageNode(child))
                        {
                            XmlNode nodex = node.SelectSingleNode("Tag/Form/Location/X");
                            XmlNode nodey = node.SelectSingleNode("Tag/Form/Location/Y");
                            XmlNode nodewidth = node.SelectSingleNode("Tag/Form/Size/Width");
                            XmlNode nodehight = node.SelectSingleNode("Tag/Form/Size/Height");

                            // A page window goes to FormManager only when the parent holds a
                            // Device and X, Y, Width and Height are all present; int.Parse throws
                            // on non-numeric text.
                            if (result.Tag is Device && nodex != null && nodey != null && nodewidth != null && nodehight != null)
                            {
                                FormManager.Add((Device)result.Tag, (Type)child.Tag, new Point(int.Parse(nodex.InnerText), int.Parse(nodey.InnerText)), new Size(int.Parse(nodewidth.InnerText), int.Parse(nodehight.InnerText)));
                            }
                        }
                        result.Nodes.Add(child);
                        // Only nested nodes are checked for IsActive, not the node passed in as
                        // rootNode.
                        if ((node.Attributes["IsActive"] != null) && ("true" == (node.Attributes["IsActive"]).Value))
                        {
                            TreeManager.ActiveNode = child;
                        }
                        break;
                    case "Text":
                        result.Text = node.InnerText;
                        break;
                    case "Image":
                        // Every loaded node appends its own image and points at the last index, so
                        // the image list grows by one entry per node on each load.
                        imageList.Images.Add(DllLoader.ImageHelper.FromString(node.InnerText));
                        result.ImageIndex = result.SelectedImageIndex = imageList.Images.Count - 1;
                        break;
                    case "Tag":
                        result.Tag = CreateTag(node);
                        break;
                }
            }

            return result;
        }
    }
}
