/*
 * Tests of the main window's project saving, settings, add-device menu, page handling and device
 * links, run against one device plug-in compiled from C# source. The Lazy Load compiles the
 * plug-in into Devices/ and an empty Device.dll into a temp folder. It then makes that folder the
 * current directory and calls DllLoader.LoadDllData, all on the first test only, so every test
 * finds TestDevice and TestPage through DllLoader. Each test instance creates a Framework window
 * in its constructor. Dispose disposes that window, clears TreeManager.Tree and restores the
 * previous directory. The link tests start a Slave on a local TCP port and join Modbus objects to
 * it.
 */
using System;
using System.CodeDom.Compiler;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Reflection;
using System.Threading;
using System.Xml;
using DeviceStandIn;
using Microsoft.CSharp;
using SYREDOR.Devices;
using SYREDOR.Framework.BusinessLogic;
using SYREDOR.MBServer;
using SYREDOR.MR5;
using Unicon.Common.Connection;
using Xunit;

namespace SYREDOR.Tests.Framework
{
    /// <summary>
    /// The program's start with one device plug-in: a tiny device type and its page are compiled
    /// into Devices/ of a scratch folder, which is the current directory DllLoader reads.
    /// </summary>
    [Collection("Framework")]
    public class FrameworkTests : IDisposable
    {
        /// <summary>
        /// TestDevice derives from Device and implements INodeView, with a parameterless
        /// constructor and one taking a Modbus. TestPage is a Form implementing IFormView, with
        /// TestDevice as its FormDevice and Multishow false. The two node names are the texts the
        /// menu and tree tests assert on.
        /// </summary>
        private const string PluginSource = @"
using System; using System.Drawing; using System.Windows.Forms;
using SYREDOR.Devices; using SYREDOR.Interfaces; using SYREDOR.MBServer;
namespace FrameworkTestPlugin {
  public class TestDevice : Device, INodeView {
    public TestDevice() {}
    public TestDevice(Modbus mb) : base(mb) {}
    public Type ClassType { get { return typeof(TestDevice); } }
    public bool ForceShow { get { return false; } }
    public Image NodeImage { get { return new Bitmap(16, 16); } }
    public string NodeName { get { return ""Тестовое устройство""; } }
    public INodeView[] ChildNodes { get { return new INodeView[0]; } }
    public bool Deletable { get { return true; } }
  }
  public class TestPage : Form, IFormView {
    public TestPage() {}
    public TestPage(TestDevice device) {}
    public Type FormDevice { get { return typeof(TestDevice); } }
    public bool Multishow { get { return false; } }
    public Type ClassType { get { return typeof(TestPage); } }
    public bool ForceShow { get { return false; } }
    public Image NodeImage { get { return new Bitmap(16, 16); } }
    public string NodeName { get { return ""Тестовая страница""; } }
    public INodeView[] ChildNodes { get { return new INodeView[0]; } }
    public bool Deletable { get { return false; } }
  }
}";

        /// <summary>
        /// A new GUID per process gives each run its own folder. The field is static, so every test
        /// instance uses the folder that Load filled.
        /// </summary>
        private static readonly string Folder = Path.Combine(Path.GetTempPath(), "syredor-framework-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Lazy runs Load at most once, on the first constructor call. With the default
        /// thread-safety mode, a second caller waits for the first, and an exception thrown by Load
        /// is rethrown to every later caller of Value.
        /// </summary>
        private static readonly Lazy<bool> Loaded = new Lazy<bool>(Load);

        /// <summary>
        /// Builds the plug-in and loads Devices/ once per test run (DllLoader keeps what it found).
        /// </summary>
        private static bool Load()
        {
            // CreateDirectory also creates Folder itself, so both levels exist before the compiler
            // writes into Devices.
            Directory.CreateDirectory(Path.Combine(Folder, "Devices"));
            Compile(Path.Combine(Folder, "Devices", "FrameworkTestPlugin.dll"), PluginSource);
            // DllLoader also reads Device.dll from the current directory; here it holds no types.
            Compile(Path.Combine(Folder, "Device.dll"), "namespace FrameworkTestEmpty { }");

            // The directory is switched before LoadDllData, because the loader reads relative to
            // the current directory.
            Directory.SetCurrentDirectory(Folder);
            DllLoader.LoadDllData();
            return true;
        }

        private static void Compile(string output, string source)
        {
            // OutputAssembly writes the DLL to the given path on disk; GenerateInMemory is left at
            // its default of false.
            CompilerParameters parameters = new CompilerParameters { OutputAssembly = output };
            // The plug-in source is compiled against the framework assemblies it uses and against
            // the assemblies that hold Device, Modbus and IDeviceInfo. These are taken from their
            // loaded locations, so the plug-in binds to the same builds the tests run.
            parameters.ReferencedAssemblies.AddRange(new[]
            {
                "System.dll", "System.Drawing.dll", "System.Windows.Forms.dll", "System.Xml.dll",
                typeof(Device).Assembly.Location, typeof(Modbus).Assembly.Location, typeof(Unicon.Common.Interfaces.IDeviceInfo).Assembly.Location
            });
            CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(parameters, source);
            // A compile error fails with every compiler message, one per line. Because this runs
            // inside Load, the failure reaches each test's constructor through Loaded.Value.
            Assert.False(results.Errors.HasErrors, string.Join("\n", results.Errors.Cast<CompilerError>()));
        }

        /// <summary>
        /// Field initializers run before the constructor body, so this captures the directory from
        /// before the switch to Folder, and Dispose can return to it.
        /// </summary>
        private readonly string _previousDirectory = Directory.GetCurrentDirectory();
        private readonly SYREDOR.Framework.Framework _main;

        public FrameworkTests()
        {
            Assert.True(Loaded.Value);
            // This is set again for every test, because the previous test's Dispose restored the
            // old directory. CacheThatNoLongerFitsTheTypesIsScannedAgain opens cache.xml by a
            // relative path.
            Directory.SetCurrentDirectory(Folder);
            // The main window, made on the test's thread: it sets TreeManager.Tree and NodeManager.Images.
            _main = new SYREDOR.Framework.Framework();
        }

        public void Dispose()
        {
            _main.Dispose();
            // Later tests of other areas must not reach this tree through TreeManager.
            TreeManager.Tree = null;
            Directory.SetCurrentDirectory(_previousDirectory);
        }

        /// <summary>
        /// Single throws unless exactly one loaded device type is named TestDevice.
        /// </summary>
        private static Type DeviceType => DllLoader.DeviceTypes.Single(t => t.Name == "TestDevice");

        private static Device AddDevice(byte number)
        {
            // The device is created offline with the given number on a fresh, unconnected Modbus,
            // and its node is then added through TreeManager. The tests find it as the first child
            // of the project node.
            Device device = DeviceManager.CreateDeviceMR(DeviceType, new DeviceDlgInfo { IsConnectionMode = false, DeviceNumber = number }, new Modbus());
            TreeManager.AddDeviceNode(device, null, true);
            return device;
        }

        [Fact]
        public void ProjectWithDeviceSavesToXmlAndLoadsBackIntoTree()
        {
            // Clearing removes any nodes already in the tree. After AddProjectNode the project is
            // node 0, with the device as its only child.
            TreeManager.Tree.Nodes.Clear();
            TreeManager.AddProjectNode();
            AddDevice(5);
            // The node text is built from the device, so it is kept here and must come back
            // unchanged after the reload.
            string savedText = TreeManager.Tree.Nodes[0].Nodes[0].Text;
            string file = Path.Combine(Folder, "project.xml");

            Assert.True(_main.SaveProject(file));
            TreeManager.Tree.Nodes.Clear();
            // Loading into the emptied tree means the nodes can only come from the file. The
            // asserts check the device type, number 5, the text, and a single page child whose Tag
            // is the TestPage type.
            ProjectLoader.LoadProject(file, TreeManager.Tree, TreeManager.Tree.ImageList);

            TreeNode deviceNode = TreeManager.Tree.Nodes[0].Nodes.Cast<TreeNode>().Single();
            Device loaded = Assert.IsAssignableFrom<Device>(deviceNode.Tag);
            Assert.Equal(DeviceType, loaded.GetType());
            Assert.Equal(5, loaded.DeviceNumber);
            Assert.Equal(savedText, deviceNode.Text);
            Assert.Equal("Тестовая страница", deviceNode.Nodes.Cast<TreeNode>().Single().Text);
            Assert.Equal(DllLoader.GetType("FrameworkTestPlugin.TestPage"), deviceNode.Nodes[0].Tag);
        }

        [Fact]
        public void SettingsSaveAndLoad()
        {
            DateTime time = new DateTime(2026, 12, 13, 10, 20, 30);
            // Each value set here is the opposite of the reset below, so the asserts pass only if
            // LoadSettings really reads them back.
            _main.ShowFail = true;
            _main.Autosave = true;
            _main.LastVersionTime = time;
            ProjectLoader.SaveSettings(_main);

            _main.ShowFail = false;
            _main.Autosave = false;
            _main.LastVersionTime = DateTime.MinValue;
            ProjectLoader.LoadSettings(_main);

            // SaveSettings writes UniconSettings.ini under Application.StartupPath. Deleting it
            // before the asserts means a failing assert does not leave the file behind.
            File.Delete(Application.StartupPath + @"\UniconSettings.ini");
            Assert.True(_main.ShowFail);
            Assert.True(_main.Autosave);
            Assert.Equal(time, _main.LastVersionTime);
        }

        [Fact]
        public void AddDeviceMenuListsDeviceTypesFoundInDevicesFolder()
        {
            ContextMenuStrip menu = new ContextMenuStrip();

            MenuManager.AddDeviceItems(menu);

            // The test expects exactly one item, because only the plug-in's device type was placed
            // in Devices/ and Device.dll holds no types.
            ToolStripItem item = Assert.Single(menu.Items.Cast<ToolStripItem>());
            Assert.Equal("Тестовое устройство", item.Text);
            Assert.Equal(DeviceType, item.Tag);
        }

        [Fact]
        public void AddCancelledInTheConnectionDialogEndsAsNotAdded()
        {
            // The handler keeps the event arguments so they can be checked after the blocking
            // click returns.
            DeviceAddEventArgs end = null;
            DeviceAddHandler onEnd = e => end = e;
            MenuManager.DeviceAddEnd += onEnd;
            // The connection dialog is cancelled as soon as it shows.
            System.Windows.Forms.Timer cancel = new System.Windows.Forms.Timer { Interval = 100 };
            // This is a WinForms timer, so its Tick runs on this thread, inside the modal dialog's
            // own message loop. Each tick closes every open modal form; once none is open, a tick
            // does nothing.
            cancel.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList().ForEach(f => f.Close());
            cancel.Start();

            // This acts as a click on the menu item for TestDevice, whose Tag carries the device
            // type. It blocks until the dialog it opens is closed.
            MenuManager.OnAddDeviceItemClick(new ToolStripMenuItem("Тестовое устройство") { Tag = DeviceType }, EventArgs.Empty);
            // The timer and the handler are removed before the asserts, so they cannot act in
            // later tests.
            cancel.Dispose();
            MenuManager.DeviceAddEnd -= onEnd;

            // DeviceAddEnd must be raised even when the add is cancelled, with Success false.
            Assert.NotNull(end);
            Assert.False(end.Success);
        }

        [Fact]
        public void PageOpensOnceUnlessMultishowAndRestoresSavedBounds()
        {
            // A page of a main window that is not shown does not close through FormClosed, so it opens on its own.
            FormManager.MdiParent = null;
            Device device = AddDevice(7);
            Type pageType = DllLoader.GetType("FrameworkTestPlugin.TestPage");
            // Add records the bounds for this device and page type before Show, so the page opens
            // at them.
            FormManager.Add(device, pageType, new Point(40, 30), new Size(320, 240));

            Form page = FormManager.Show(device, pageType);

            // With Multishow false, a second Show for the same device and type returns the same
            // form rather than a new one.
            Assert.Same(page, FormManager.Show(device, pageType));
            Assert.Equal(new Rectangle(40, 30, 320, 240), page.Bounds);
            // Closing the device ends its pages; GetForm then returns null for the page type.
            FormManager.Close(device);
            Assert.Null(FormManager.GetForm(device, pageType));
        }

        [Fact]
        public void DeviceAddedOfflineAfterItsLinkClosedIsNotConnected()
        {
            // The started slave listens on a local port, which is read back through slave.Port.
            Slave slave = new Slave(new Memory(), 0, 1);
            slave.Start();
            DeviceDlgInfo dlg = new DeviceDlgInfo { IsConnectionMode = true, ModbusType = ModbusType.ModbusTcp, Ip = "127.0.0.1", TcpPort = slave.Port, ReceiveTimeout = 1000, DeviceNumber = 2 };
            Device detection = DeviceManager.CreateDevice(dlg);
            // CreateDevice in connection mode must actually connect, since the test needs an open
            // link to close.
            Assert.True(detection.IsConnect);

            // As MrClick after a failed detection: the link is closed, then the chosen type is added on it.
            TreeManager.CloseModbus(detection);
            // The new device gets the old dialog info, which still says connection mode, together
            // with the closed Modbus. IsConnect must then be false.
            Device device = DeviceManager.CreateDeviceMR(DeviceType, detection.DeviceDlgInfo, detection.MB);
            slave.Dispose();

            Assert.False(device.IsConnect);
        }

        [Fact]
        public void RtuOverTcpDeviceNodeShowsItsVersion()
        {
            Slave slave = new Slave(new Memory(), 0, 1);
            Modbus mb = new Modbus();
            slave.Start();
            TcpConnection tcp = new TcpConnection("127.0.0.1", slave.Port, 1000);
            tcp.SocketConnection();
            // The socket of a TcpConnection is handed to Modbus as ModbusOnTcp.
            mb.SetNetworkConnection(tcp.Socket, ModbusType.ModbusOnTcp);
            Device device = DeviceManager.CreateDeviceMR(DeviceType, new DeviceDlgInfo { IsConnectionMode = true, DeviceNumber = 1 }, mb);
            // The version is set by hand instead of being read, so the node text depends only on
            // HaveVersion and Info.Version.
            device.HaveVersion = true;
            device.Info.Version = "3.03";
            TreeManager.AddDeviceNode(device, null, false);
            // Reading Handle creates the tree's window handle.
            Assert.NotEqual(IntPtr.Zero, TreeManager.Tree.Handle);

            TreeManager.ReplaceText(TreeManager.GetDeviceNode(device), device);
            StandInLink.Close(mb);
            slave.Dispose();

            // The node text must end with the version, followed by (TCP) for this link type.
            Assert.EndsWith("ver.3.03 (TCP))", TreeManager.GetDeviceNode(device).Text);
        }

        [Fact]
        public void VersionReadOnALinkThreadLeavesTheTreeLockFreeWhileItWaitsForTheTree()
        {
            Device device = AddDevice(8);
            Assert.NotEqual(IntPtr.Zero, TreeManager.Tree.Handle);
            // The private static _synsObj of TreeManager is read by reflection; it is the lock
            // object the test probes.
            object treeLock = typeof(TreeManager).GetField("_synsObj", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

            // As the exchange thread raises it; this (the tree's) thread pumps no messages meanwhile.
            Thread link = new Thread(() => TreeManager.OnDeviceVersionLoadOk(device));
            // Sleeping half a second gives the link thread time to reach its wait on the tree's
            // thread. Meanwhile this thread, blocked in Sleep, pumps no messages.
            link.Start();
            Thread.Sleep(500);
            // A device added now on the tree's thread (a CS answers its version there) takes the lock.
            bool free = Monitor.TryEnter(treeLock);
            if (free) Monitor.Exit(treeLock);
            // Pump keeps this thread serving the tree until the link thread has ended, so the work
            // that thread waits for can complete.
            StandInLink.Pump(() => !link.IsAlive);

            Assert.True(free);
        }

        [Fact]
        public void CacheThatNoLongerFitsTheTypesIsScannedAgain()
        {
            // One name more than the types, as after a DLL replaced under the same file name.
            XmlDocument doc = new XmlDocument();
            doc.Load("cache.xml");
            XmlNode names = doc.SelectSingleNode("/Cache/Nodes/Names");
            // Duplicating the first Names child makes the cache list one more name than
            // DllLoader.NodeTypes holds.
            names.AppendChild(names.FirstChild.CloneNode(true));
            doc.Save("cache.xml");

            // LoadCache must rewrite cache.xml to fit the types. The asserts check this by the
            // name count and by the device name read back.
            DllLoader.LoadCache();

            doc.Load("cache.xml");
            Assert.Equal(DllLoader.NodeTypes.Count, doc.SelectSingleNode("/Cache/Nodes/Names").ChildNodes.Count);
            Assert.Equal("Тестовое устройство", DllLoader.DeviceNameHash[DeviceType]);
        }

        [Fact]
        public void FixedMenuItemOfADeviceNotLoadedTellsOnlyThatItIsNotAdded()
        {
            // A null type, as a fixed menu item has when its device type was not loaded, must end
            // in an InvalidOperationException whose message starts with the not-added text.
            InvalidOperationException e = Assert.Throws<InvalidOperationException>(() => DeviceManager.CreateDevice((Type)null));
            Assert.StartsWith("Устройство не добавлено", e.Message);
        }

        [Fact]
        public void OfflineChoiceOffersTheVersionsOfTheChosenType()
        {
            // MR5Device is added by hand so the choice dialog lists MR5. The finally block removes
            // it, so later tests see only the plug-in types.
            DllLoader.DeviceTypes.Add(typeof(MR5Device));
            try
            {
                SYREDOR.Framework.ChoiseDeviceNameAndType choice = new SYREDOR.Framework.ChoiseDeviceNameAndType();
                // The dialog's name and version combo boxes are private fields, read by
                // reflection.
                ComboBox name = (ComboBox)typeof(SYREDOR.Framework.ChoiseDeviceNameAndType).GetField("_name", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(choice);
                ComboBox version = (ComboBox)typeof(SYREDOR.Framework.ChoiseDeviceNameAndType).GetField("_version", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(choice);

                // Choosing MR5 by its text must fill the version list with MR5Device.Versions and
                // set the last of them as Info.Version.
                name.SelectedItem = "MR5";

                Assert.Equal(new MR5Device().Versions, version.Items.Cast<string>());
                Assert.Equal(new MR5Device().Versions.Last(), choice.Info.Version);
            }
            finally
            {
                DllLoader.DeviceTypes.Remove(typeof(MR5Device));
            }
        }
    }
}
