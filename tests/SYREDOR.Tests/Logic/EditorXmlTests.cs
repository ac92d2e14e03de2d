/*
 * Checks that the editor's XML paths keep a scheme intact. Selected blocks and lines are copied
 * and pasted onto the same sheet. A whole sheet is written to XML and read into a new
 * SchematicSystem, and the two are compared by block names, line point counts and the compile data
 * each produces.
 */
using System.IO;
using System.Linq;
using System.Xml;
using SchemeEditorSystem.LineS;
using Xunit;

namespace SYREDOR.Tests.Logic
{
    public class EditorXmlTests
    {
        [Fact]
        public void CopiedBlocksAndLinesArePastedShiftedAndSelected()
        {
            SchematicSystem scheme = SchemeBuilder.Build();
            // The rectangle takes in1 at (20,20) and AND at (200,20). in2 starts at y = 100, so it
            // stays out.
            scheme.BlockManager.AreaSelection(0, 0, 300, 90);   // in1 and AND
            // The point (140,40) lies on the line from in1 to AND, so that line is added to the
            // selection.
            scheme.LineManager.Select(140, 40);                 // the line between them

            scheme.CopyFromXML();
            scheme.PasteFromXML(2);

            var blocks = scheme.BlockManager.GetBlockList();
            // The 7 built blocks plus the 2 pasted ones. The pasted blocks come last, at indexes 7
            // and 8, in the order they were copied.
            Assert.Equal(9, blocks.Count);
            Assert.Equal(new[] { "in", "&" }, blocks.Skip(7).Select(b => b.GetDescription().TypeElem));
            Assert.All(blocks.Skip(7), b => Assert.True(b.Selected));
            // The argument 2 shifts each pasted block by 2 × 10 = 20, so in1's x of 20 becomes 40.
            Assert.Equal(20 + 2 * 10, blocks[7].GetDescription().posX);
            Assert.Equal(blocks[0].GetDescription().userData, blocks[7].GetDescription().userData);

            Connection pasted = scheme.LineManager.GetLineList().Last();
            // The six built lines plus the pasted one. The pasted line is the last in the list,
            // and its ends lie at x 100 and 220.
            Assert.Equal(7, scheme.LineManager.GetLineList().Count);
            Assert.True(pasted.IsSelected());
            Assert.Equal(new[] { 100, 220 }, pasted.LnkPointList.Select(p => p.X).OrderBy(x => x));
        }

        [Fact]
        public void SheetWrittenToXmlReadsBackTheSameScheme()
        {
            SchematicSystem scheme = SchemeBuilder.Build();
            var text = new StringWriter();
            using (var writer = new XmlTextWriter(text) { Formatting = Formatting.Indented })
            {
                // The sheet is wrapped in a Source element. The reader below is moved onto that
                // element before ReadXml is given it.
                writer.WriteStartElement("Source");
                scheme.WriteXml(writer, "MR771");
                writer.WriteEndElement();
            }

            var copy = new SchematicSystem();
            using (var reader = new XmlTextReader(new StringReader(text.ToString())) { WhitespaceHandling = WhitespaceHandling.None })
            {
                reader.Read();
                Assert.True(copy.ReadXml(reader, "MR771", true));
            }

            Assert.Equal(scheme.BlockManager.GetBlockList().Select(b => b.GetDescription().name),
                copy.BlockManager.GetBlockList().Select(b => b.GetDescription().name));
            Assert.Equal(scheme.LineManager.GetLineList().Select(l => l.LnkPointList.Count),
                copy.LineManager.GetLineList().Select(l => l.LnkPointList.Count));
            // The compile data of the original and of the copy must be identical as text. The
            // read-back must therefore keep what the compiler uses, not only names and point
            // counts.
            var compileData = new StringWriter[2];
            for (int i = 0; i < 2; i++)
            {
                compileData[i] = new StringWriter();
                using (var writer = new XmlTextWriter(compileData[i]))
                {
                    (i == 0 ? scheme : copy).GetCompileData(writer);
                }
            }
            Assert.Equal(compileData[0].ToString(), compileData[1].ToString());
        }
    }
}
