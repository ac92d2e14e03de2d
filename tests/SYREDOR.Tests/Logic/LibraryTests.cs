using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SchemeEditorSystem;
using SchemeEditorSystem.descriptors;
using SchemeEditorSystem.managers;
using SchemeEditorSystem.ResourceLibs;
using SYREDOR.Devices;
using VELLATEC.HelperClasses;
using VELLATEC.MR771;
using UdztProject = VELLATEC.UDZT.ProjectInstruction;
using VELLATEC.СompilationScheme.Compilers;
using Xunit;

namespace SYREDOR.Tests.Logic
{
    public class LibraryTests : System.IDisposable
    {
        public void Dispose()
        {
            string dir = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
            System.IO.File.Delete(dir + "\\logic.asm");
            System.IO.File.Delete(dir + "\\logic.bin");
        }

        /// <summary>
        /// Every block of the library a page gets (it hands over null), dropped on a sheet as the
        /// sheet takes a dragged block: connectors through AddInOutBlock, the others through AddBlock.
        /// </summary>
        private static SchematicSystem SheetOfLibrary()
        {
            var scheme = new SchematicSystem();
            int y = 20;
            foreach (BlockDesc desc in LibraryBox.ReadBlocks(null))
            {
                desc.posX = 20;
                desc.posY = y;
                y += 80;
                if (desc.group == "Разъёмы") scheme.BlockManager.AddInOutBlock(desc);
                else scheme.BlockManager.AddBlock(desc);
            }
            return scheme;
        }

        private static ushort[] UdztImage(SchematicSystem scheme)
        {
            var udzt = new UdztProject("ROOTSEG");
            udzt.AddInstruction("Схема", scheme);
            udzt.AddHeaderAndExitInstruction("MR801", 2.0);
            var memory = new MemManager();
            udzt.Locate(ref memory);
            return udzt.GenerateBin(memory);
        }

        [Fact]
        public void LibraryBlocksCompileThroughEachCompilerFamily()
        {
            var mr771 = new NewLogicCompiler("MR771");
            mr771.AddSource("Схема", SheetOfLibrary());
            mr771.Make("MR771", 1.21);
            // Header 32, in/out/in16/out16 3 each, journals 4 each, &|^ + - max min MUL DIV 4 each,
            // ~ 3, T 6, RST SRT 5 each, MS 5, MS16 4, D 4, > < 6 each, EXIT 1.
            Assert.Equal(32 + 12 + 8 + 36 + 3 + 6 + 10 + 5 + 4 + 4 + 12 + 1, mr771.Binarysize);

            // The discrete compilers take in, out, journal, & | ^ ~ T RST SRT MS and skip the others.
            foreach (string device in new[] { "MR5", "MR550" })
            {
                var discrete = new Compiler(device);
                discrete.AddSource("Схема", SheetOfLibrary());
                discrete.Make();
                Assert.Equal(3 + 3 + 4 + 12 + 3 + 6 + 10 + 5, discrete.Binarysize);
            }

            // UDZT takes every type: the library's blocks give the same 100 words as for MR771.
            Assert.Equal(100, UdztImage(SheetOfLibrary()).Length - UdztImage(new SchematicSystem()).Length);
        }

        /// <summary>
        /// A sheet of the device's logic page with one library block of the type dropped on it.
        /// </summary>
        private static BSBGLTab SheetWith(Device device, string type)
        {
            var tab = new BSBGLTab();
            tab.InitializeBSBGLSheet("Схема1", SheetFormat.New, device, null);
            BlockDesc desc = LibraryBox.ReadBlocks(null).First(b => b.TypeElem == type);
            desc.posX = desc.posY = 20;
            tab.Schematic.BlockManager.AddInOutBlock(desc);
            return tab;
        }

        private static Device Device(string name, string version)
        {
            return new Device { Info = new DeviceInfo { Name = name, Version = version } };
        }

        /// <summary>
        /// Opens the block's properties as a double click does; user acts on the shown dialog.
        /// Returns the block's description after the dialog.
        /// </summary>
        internal static BlockDesc OpenProperties(BSBGLTab tab, System.Action<Form> user, int block = 0)
        {
            BlockManager blocks = tab.Schematic.BlockManager;
            BlockDesc desc = blocks.GetBlockList()[block].GetDescription();
            Form form = blocks.GetpropertyManager.GetPropForm(desc);
            form.Shown += (s, e) => user(form);
            blocks.OpenProperties(desc.posX + 10, desc.posY + 10);
            return blocks.GetBlockList()[block].GetDescription();
        }

        private static void Pick(Form form, string combo, int index)
        {
            ((ComboBox)form.Controls[combo]).SelectedIndex = index;
        }

        [Fact]
        public void InputDialogOffersTheNumberedSignalsOfTheDevice()
        {
            var offered = new List<string>();
            BlockDesc desc = OpenProperties(SheetWith(Device("MR801", "3.05"), "in"), form =>
            {
                offered.AddRange(((ComboBox)form.Controls["comboBoxType"]).Items.Cast<string>());
                Pick(form, "comboBoxType", 7);
                ((Button)form.Controls["Ok"]).PerformClick();
            });

            Assert.Equal(512, offered.Count);
            Assert.Equal("7", desc.userData["inOutType"]);
            Assert.EndsWith("[ 7]", desc.name);
            // MR761 3.00 is of the third generation: it offers the V3 signals.
            Assert.Equal(PropFormsStrings.MR761BitsV3(3.0), SchemeEditorSystem.ResourceLibs.PropForms.InOutProps.InitInList("MR761", 0, 3.0));
        }

        [Fact]
        public void InputDialogOpensOnAnEmptyListWithoutLooping()
        {
            int offered = -1;
            OpenProperties(SheetWith(Device("KL27", "1.00"), "in"), form =>
            {
                offered = ((ComboBox)form.Controls["comboBoxType"]).Items.Count;
                ((Button)form.Controls["Cancel"]).PerformClick();
            });

            Assert.Equal(0, offered);
        }

        [Fact]
        public void JournalCaptionOfAPageGoesToTheDevicesList()
        {
            Device device = Device("MR801", "3.05");
            BlockDesc desc = OpenProperties(SheetWith(device, "journal"), form =>
            {
                Pick(form, "comboBoxType", 2);
                form.Controls["captionOfSygnal"].Text = "Пуск";
                ((Button)form.Controls["Ok"]).PerformClick();
            });

            Assert.Equal("2", desc.userData["inOutType"]);
            Assert.Equal("Пуск", PropFormsStrings.JournalDictionary[device][2].Trim());
        }
    }
}
