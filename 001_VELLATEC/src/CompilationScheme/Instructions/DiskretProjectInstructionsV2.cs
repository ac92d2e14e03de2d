/*
 * Builds the same instruction tree as DiskretProjectInstruction, but through classes that differ
 * only in how an in block is encoded. DiskretProjectInstructionV2 adds one SourceInstructionV2 per
 * schematic under a counter-suffixed segment name. Each source parses its schematic's compile data
 * into variable and block children, using InInstructionV2 for in blocks and the original classes
 * for every other block type. InInstructionV2 takes its first word from a separate baseNum
 * property and writes inOutType unchanged.
 */
using System.IO;
using System.Xml;
using BSBGL;
using VELLATEC.HelperClasses;

namespace VELLATEC.СompilationScheme.Instructions
{
    /// <summary>
    /// Root of the tree; it differs from DiskretProjectInstruction only in creating
    /// SourceInstructionV2 children.
    /// </summary>
    class DiskretProjectInstructionV2 : InstructionsBase
    {
        /// <summary>
        /// Suffix for segment names, so two sources named Main give Main0 and Main1; Clear resets
        /// it to 0.
        /// </summary>
        private int _segmentConuter;

        public DiskretProjectInstructionV2(string sName) : base(sName)
        {
            _segmentConuter = 0;
        }

        public override void Clear()
        {
            base.Clear();
            _segmentConuter = 0;
        }


        public void AddInstruction(string sourceName, SchematicSystem schem)
        {
            // The segment name carries the counter, while InstructionInit gives the source the
            // bare sourceName as its name.
            SourceInstructionV2 sourceIns = new SourceInstructionV2(sourceName + _segmentConuter.ToString(), schem);
            sourceIns.InstructionInit(sourceName);
            subInstructions.Add(sourceIns);
            _segmentConuter++;
        }
    }

    /// <summary>
    /// Inherits the schematic field and UpdateValue from SourceInstruction and replaces only the
    /// parsing.
    /// </summary>
    class SourceInstructionV2 : SourceInstruction
    {
        public SourceInstructionV2(string sName, SchematicSystem schem) : base(sName, schem)
        {

        }

        public override void InstructionInit(string nm)
        {
            // Sets the name directly, as the base InstructionInit does.
            name = nm;
            XmlDocument doc = new XmlDocument();
            StringWriter sw = new StringWriter();
            XmlTextWriter tx = new XmlTextWriter(sw);
            _schematicBSBGL.GetCompileData(tx);
            // The writer must be flushed and closed before the string is read, or LoadXml may
            // receive partial XML.
            tx.Flush();
            tx.Close();
            sw.Flush();
            doc.LoadXml(sw.ToString());

            XmlNode root = doc.DocumentElement;

            XmlNodeList varList = root.SelectNodes("VariableList");
            XmlNodeList blockList = root.SelectNodes("BlockList");

            foreach (XmlNode item in varList)
            {
                XmlNodeList vars = item.SelectNodes("variable");
                foreach (XmlNode varNode in vars)
                {
                    VarInstruction varIns = new VarInstruction(_segmentName, _schematicBSBGL);
                    varIns.InstructionInit(varNode);
                    subInstructions.Add(varIns);
                }
            }
            foreach (XmlNode item in blockList)
            {
                XmlNodeList blocks = item.SelectNodes("block");
                foreach (XmlNode blockNode in blocks)
                {
                    // The block type is the first attribute by position; a type matching no case
                    // adds nothing.
                    var attr = blockNode.Attributes[0].Value;
                    switch (attr)
                    {
                        case "&":
                            AndInstruction andIns = new AndInstruction(_segmentName, _schematicBSBGL);
                            andIns.InstructionInit(blockNode);
                            subInstructions.Add(andIns);
                            break;
                        case "|":
                            OrInstruction orIns = new OrInstruction(_segmentName, _schematicBSBGL);
                            orIns.InstructionInit(blockNode);
                            subInstructions.Add(orIns);
                            break;
                        case "^":
                            XorInstruction xorIns = new XorInstruction(_segmentName, _schematicBSBGL);
                            xorIns.InstructionInit(blockNode);
                            subInstructions.Add(xorIns);
                            break;
                        case "in":
                            // The only case that differs from SourceInstruction: in blocks use the
                            // baseNum encoding.
                            InInstructionV2 inIns = new InInstructionV2(_segmentName, _schematicBSBGL);
                            inIns.InstructionInit(blockNode);
                            subInstructions.Add(inIns);
                            break;
                        case "out":
                            OutInstruction outIns = new OutInstruction(_segmentName, _schematicBSBGL);
                            outIns.InstructionInit(blockNode);
                            subInstructions.Add(outIns);
                            break;
                        case "journal":
                            JournalInstruction journalIns = new JournalInstruction(_segmentName, _schematicBSBGL);
                            journalIns.InstructionInit(blockNode);
                            subInstructions.Add(journalIns);
                            break;
                        case "~":
                            NotInstruction notIns = new NotInstruction(_segmentName, _schematicBSBGL);
                            notIns.InstructionInit(blockNode);
                            subInstructions.Add(notIns);
                            break;
                        case "T":
                            TimerInstruction tIns = new TimerInstruction(_segmentName, _schematicBSBGL);
                            tIns.InstructionInit(blockNode);
                            subInstructions.Add(tIns);
                            break;
                        case "RST":
                            RstInstruction rstIns = new RstInstruction(_segmentName, _schematicBSBGL);
                            rstIns.InstructionInit(blockNode);
                            subInstructions.Add(rstIns);
                            break;
                        case "SRT":
                            SrtInstruction srtIns = new SrtInstruction(_segmentName, _schematicBSBGL);
                            srtIns.InstructionInit(blockNode);
                            subInstructions.Add(srtIns);
                            break;
                        case "MS":
                            MuxInstruction muxIns = new MuxInstruction(_segmentName, _schematicBSBGL);
                            muxIns.InstructionInit(blockNode);
                            subInstructions.Add(muxIns);
                            break;
                    }
                }
            }
        }
    }

    class InInstructionV2 : BlockInstruction
    {
        public InInstructionV2(string sName, SchematicSystem schem) : base(sName, schem)
        {
            _blockSize = 3;
        }


        public override ushort[] GenerateBin(MemManager mm)
        {
            ushort[] bin = new ushort[_blockSize];
            // baseNum 0 selects first word 2 and baseNum 1 selects 3; any other number leaves word
            // 0 at its default of 0, and a non-numeric value throws FormatException.
            switch (System.Convert.ToInt32(_userData["baseNum"]))
            {
                case 0:
                    bin[0] = 2;
                    break;
                case 1:
                    bin[0] = 3;
                    break;
            }
            // inOutType is written with no subtraction of 96. With baseNum 1 and inOutType 4 the
            // words are 3, 4 and the address, the same first two words InInstruction emits for
            // inOutType 100.
            bin[1] = System.Convert.ToUInt16(_userData["inOutType"]);
            // Address of output pin 1's variable, or 0xFFFF when no memory object has that key.
            ushort address = mm.FindObject(_segmentName + "_" + outputs[1].Name) == null ? (ushort)0xffff : (ushort)mm.FindObject(_segmentName + "_" + outputs[1].Name).Addr;
            bin[2] = address;
            return bin;
        }

    }
}
