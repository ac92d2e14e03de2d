/*
 * Round-trips the test scheme through the UDZT project path. The project is laid out in memory,
 * turned into a word image, and read back into an empty SchematicSystem, where block types and
 * userData must match. An image made for one device name must be refused for another.
 */
using System.Collections.Generic;
using System.Linq;
using VELLATEC.HelperClasses;
using VELLATEC.UDZT;
using Xunit;

namespace SYREDOR.Tests.Logic
{
    public class UdztTests
    {
        [Fact]
        public void ProgramReadBackFromTheImageGivesTheSameBlocks()
        {
            SchematicSystem scheme = SchemeBuilder.Build();
            var project = new ProjectInstruction("ROOTSEG");
            project.InstructionInit("MR801PRJ");
            project.AddInstruction("Схема", scheme);
            project.AddHeaderAndExitInstruction("MR801", 2.0);
            var memory = new MemManager();
            // Locate lays out the project in memory, and GenerateBin needs that same MemManager to
            // build the image.
            project.Locate(ref memory);
            ushort[] image = project.GenerateBin(memory);

            var target = new SchematicSystem();
            // This overload reads an image back into a scheme, checking it against the device name
            // and version it is given.
            new ProjectInstruction("ROOTSEG").AddInstruction(target, image, "MR801", 2.0);

            var written = scheme.BlockManager.GetBlockList().Select(b => b.GetDescription()).ToList();
            var read = target.BlockManager.GetBlockList().Select(b => b.GetDescription()).ToList();
            Assert.Equal(written.Select(d => d.TypeElem), read.Select(d => d.TypeElem));
            for (int i = 0; i < written.Count; i++)
            {
                // userData pairs are compared in key order, so the order in which entries were
                // added does not matter.
                Assert.Equal(written[i].userData.OrderBy(p => p.Key), read[i].userData.OrderBy(p => p.Key));
            }
            // Six variables, the same count as the scheme's six lines.
            Assert.Equal(6, BlockInstruction.GetVarNamesList().Count);
        }

        [Fact]
        public void ImageOfAnotherDeviceIsRefused()
        {
            SchematicSystem scheme = SchemeBuilder.Build();
            var project = new ProjectInstruction("ROOTSEG");
            project.AddInstruction("Схема", scheme);
            project.AddHeaderAndExitInstruction("MR801", 2.0);
            var memory = new MemManager();
            project.Locate(ref memory);
            ushort[] image = project.GenerateBin(memory);

            // The image was made for MR801 and is read as MR901, which raises
            // InvalidDataException.
            Assert.Throws<System.IO.InvalidDataException>(() =>
                new ProjectInstruction("ROOTSEG").AddInstruction(new SchematicSystem(), image, "MR901", 2.0));
        }
    }
}
