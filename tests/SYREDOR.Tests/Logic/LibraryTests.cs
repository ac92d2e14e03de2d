using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SchemeEditorSystem;
using SchemeEditorSystem.descriptors;
using SchemeEditorSystem.managers;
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
        /// Opens the properties of a library input block on the device's page, picks the signal at
        /// position pick (if the list offers it) and returns the offered signals.
        /// </summary>
        private static List<string> PickInputSignal(string device, string version, int pick, out BlockDesc desc)
        {
            desc = LibraryBox.ReadBlocks(null).First(b => b.TypeElem == "in");
            var manager = new PropertiesManager(new Device { Info = new DeviceInfo { Name = device, Version = version } });
            Form form = manager.GetPropForm(desc);
            var offered = new List<string>();
            form.Shown += (s, e) =>
            {
                var signals = (ComboBox)form.Controls["comboBoxType"];
                offered.AddRange(signals.Items.Cast<string>());
                if (pick >= offered.Count)
                {
                    form.Close();
                    return;
                }
                signals.SelectedIndex = pick;
                ((Button)form.Controls["Ok"]).PerformClick();
            };
            manager.OpenPropertyForm(desc);
            return offered;
        }

        [Fact]
        public void InputDialogOffersTheNumberedSignalsOfTheDevice()
        {
            BlockDesc desc;
            List<string> offered = PickInputSignal("MR801", "3.05", 7, out desc);

            Assert.Equal(512, offered.Count);
            Assert.Equal("7", desc.userData["inOutType"]);
            Assert.EndsWith("[ 7]", desc.name);
        }

        [Fact]
        public void InputDialogOpensOnAnEmptyListWithoutLooping()
        {
            BlockDesc desc;
            Assert.Empty(PickInputSignal("KL27", "1.00", 0, out desc));
            Assert.Equal("0", desc.userData["inOutType"]);
        }
    }
}
