/*
 * Turns a schematic's compile data into a tree of instruction objects, and that tree into a flat
 * array of 16-bit words. DiskretProjectInstruction adds one SourceInstruction per schematic, and
 * each source serializes its schematic to XML. From that XML it creates one VarInstruction per
 * variable and one BlockInstruction subclass per recognised block type. Blocks read their pins and
 * properties from the XML. After Locate has reserved memory for the whole tree, each block's
 * GenerateBin writes a first word followed by the addresses of the variables its pins name, found
 * under the key segment name, underscore, pin name.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using BSBGL;
using System.IO;
using System.Windows;
using System.Linq;
using VELLATEC.HelperClasses;

namespace VELLATEC.СompilationScheme.Instructions
{
    /// <summary>
    /// Root of the tree: holds one source child per added schematic and numbers them so each gets
    /// its own segment name.
    /// </summary>
    class DiskretProjectInstruction : InstructionsBase
    {
        /// <summary>
        /// Appended to each source name to form its segment name; starts at 0 and rises by one per
        /// AddInstruction call, so adding a source called Main twice gives segments Main0 and Main1
        /// and keeps their memory keys apart.
        /// </summary>
        private int _segmentConuter;

        public DiskretProjectInstruction(string sName) : base(sName)
        {
            _segmentConuter = 0;
        }

        public override void Clear()
        {
            base.Clear();
            // Reset together with the child list so a rebuilt tree numbers its segments from 0
            // again.
            _segmentConuter = 0;
        }

   
        /// <summary>
        /// The new source's segment name carries the counter, while InstructionInit gives it the
        /// bare sourceName as its name.
        /// </summary>
        public void AddInstruction(string sourceName, SchematicSystem schem)
        {
            SourceInstruction sourceIns = new SourceInstruction(sourceName + _segmentConuter.ToString(), schem);
            sourceIns.InstructionInit(sourceName);
            subInstructions.Add(sourceIns);
            _segmentConuter++;
        }
    }

    /// <summary>
    /// One schematic's instructions; its children all share its segment name, which prefixes every
    /// memory key they allocate or look up.
    /// </summary>
    class SourceInstruction : InstructionsBase
    {
        protected SchematicSystem _schematicBSBGL;
        public SourceInstruction(string sName, SchematicSystem schem) : base(sName)
        {
            _schematicBSBGL = schem;
        }

        public override void InstructionInit(string nm)
        {
            base.InstructionInit(nm);
            // Compile data is written as XML text into a string and then parsed, so the writer is
            // flushed and closed before the string is read; reading earlier could hand LoadXml
            // incomplete XML.
            XmlDocument doc = new XmlDocument();
            StringWriter sw = new StringWriter();
            XmlTextWriter tx = new XmlTextWriter(sw);
            _schematicBSBGL.GetCompileData(tx);
            tx.Flush();
            tx.Close();
            sw.Flush();
            doc.LoadXml(sw.ToString());

            XmlNode root = doc.DocumentElement;

            // Only direct children of the root named VariableList and BlockList are read.
            // Variables are added before any block, so blocks follow all variables in the child
            // list and keep document order, which is the order their words are emitted.
            XmlNodeList varList = root.SelectNodes("VariableList");
            XmlNodeList blockList = root.SelectNodes("BlockList");

            foreach (XmlNode item in varList)
            {
                XmlNodeList vars = item.SelectNodes("variable");
                foreach (XmlNode varNode in vars)
                {
                    // Variables get the source's segment name so their memory key matches the one
                    // blocks build from pin names.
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
                    // The block type is the node's first attribute by position, not by name, so
                    // attribute order in the XML matters; a type matching no case adds no child
                    // and raises no error.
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
                            InInstruction inIns = new InInstruction(_segmentName, _schematicBSBGL);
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
        /// <summary>
        /// Forwards to every child; only variables write anything back, and only once Locate has
        /// given them memory objects, since blocks have no children of their own.
        /// </summary>
        public override void UpdateValue()
        {
            foreach (InstructionsBase item in subInstructions)
            {
                item.UpdateValue();
            }
        }
    }
    /// <summary>
    /// Pairs the name of the variable a pin is wired to with its option string, which generators
    /// compare against direct to decide bit 15 of the address word.
    /// </summary>
    class PinData
    {
        public PinData(string name, string dir)
        {
            Name = name;
            Option = dir;
        }
        public string Name { get; set; }
        public string Option { get; set; }
    }

    /// <summary>
    /// Has no children, so the inherited GetBinSize returns 0 and the inherited GenerateBin an
    /// empty array: a variable occupies one data slot but adds no code words.
    /// </summary>
    class VarInstruction : InstructionsBase
    {
        protected SchematicSystem _schematicBSBGL;
        public VarInstruction(string sName, SchematicSystem schem) : base(sName)
        {
            _schematicBSBGL = schem;
        }
        public void InstructionInit(XmlNode varNode)
        {
            // The variable name is the node's first attribute by position.
            name = varNode.Attributes[0].Value;
        }

        public override void Locate(ref MemManager mm)
        {
            // The key segment_name must equal what blocks build from their pin names, or block
            // lookups fall back to 0xFFFF.
            _memObject = mm.Allocate(MEMTYPE.DATA, 1, _segmentName + "_" + name); //define data size and variables arrays
            
        }

        public override void UpdateValue()
        {
            // Requires Locate to have run first, because _memObject is null until then.
            _schematicBSBGL.SetVarableValue(name, _memObject.Value);
        }
    }

    /// <summary>
    /// Base for one schematic block; subclasses set _blockSize and override GenerateBin to return
    /// exactly that many words.
    /// </summary>
    class BlockInstruction : InstructionsBase
    {
        protected SchematicSystem _schematicBSBGL;
        protected int _blockSize;
        /// <summary>
        /// Keyed by each pin's numeric index attribute; generators fetch pins by fixed indexes such
        /// as 1, 2 or 3, so a missing index throws KeyNotFoundException only at generation time.
        /// </summary>
        protected Dictionary<int, PinData> inputs = new Dictionary<int, PinData>();
        protected Dictionary<int, PinData> outputs = new Dictionary<int, PinData>();
        /// <summary>
        /// Block properties by key; generators read keys such as inOutType, timerType and time, and
        /// a missing key throws KeyNotFoundException.
        /// </summary>
        protected Dictionary<string, string> _userData = new Dictionary<string, string>();
        public BlockInstruction(string sName, SchematicSystem schem) : base(sName)
        {
            _blockSize = 0;
            _schematicBSBGL = schem;
        }

        public override void Locate(ref MemManager mm)
        {
            // Reserves _blockSize code words, which GetBinSize later reports back, so _blockSize
            // must be final before Locate; SimpleLogicInstruction fixes it in InstructionInit,
            // which runs earlier.
            _memObject = mm.Allocate(MEMTYPE.CODE, _blockSize, _segmentName + "_" + name);

        }

        public override string GenerateAsm(MemManager mm)
        {
            // The address is printed as four hex digits, for example 0x012C for address 300.
            string s = "DATA 0x" + _memObject.Addr.ToString("X4") + "  Variable - " + name + ";\n";
            return s;
        }

        public virtual void InstructionInit(XmlNode blockNode)
        {
            XmlNodeList pins = blockNode.SelectNodes("PinData");
            foreach (XmlNode pinNode in pins)
            {

                XmlNodeList pin = pinNode.SelectNodes("Pin");
                foreach (XmlNode item in pin)
                {
                    // Pin attributes are read by position: name, index, side, option. A side of
                    // left makes an input and any other value an output; a repeated index on the
                    // same side throws ArgumentException from Dictionary.Add.
                    if(item.Attributes[2].Value == "left")
                    {
                        inputs.Add(Convert.ToInt32(item.Attributes[1].Value), new PinData(item.Attributes[0].Value, item.Attributes[3].Value));
                    }
                    else
                    {
                        outputs.Add(Convert.ToInt32(item.Attributes[1].Value), new PinData(item.Attributes[0].Value, item.Attributes[3].Value));
                    }
                        
                }
            }

            XmlNodeList userData = blockNode.SelectNodes("UserData");
            foreach (XmlNode item in userData)
            {
                XmlNodeList prop = item.SelectNodes("Prop");
                foreach (XmlNode temp in prop)
                {
                    // Attribute 0 is the key and attribute 1 the value; a repeated key throws
                    // ArgumentException.
                    _userData.Add(temp.Attributes[0].Value, temp.Attributes[1].Value);
                }
            }
        }

        public override int GetBinSize()
        {
            // Reads the size reserved in Locate, so calling it before Locate fails with a null
            // reference.
            return _memObject.Size;
        }
    }

    /// <summary>
    /// Three words: first word, inOutType value and the address of the variable on output pin 1.
    /// </summary>
    class InInstruction : BlockInstruction
    {
        public InInstruction(string sName, SchematicSystem schem) : base(sName, schem)
        {
            _blockSize = 3;
        }
        public override ushort[] GenerateBin(MemManager mm)
        {
            ushort[] bin = new ushort[_blockSize];
            // Values below 96 go out unchanged after first word 2; from 96 up, the first word is 3
            // and the value has 96 subtracted. For example, 100 gives words 3 and 4, and 95 gives
            // 2 and 95. A non-numeric value throws FormatException.
            if (Convert.ToUInt16(_userData["inOutType"]) < 96)
            {
                bin[0] = 2;
                bin[1] = Convert.ToUInt16(_userData["inOutType"]);
            }
            else
            {
                bin[0] = 3;
                bin[1] = (ushort)(Convert.ToUInt16(_userData["inOutType"]) - 96);
            }
            // If FindObject finds nothing under segment_pinName, the address word becomes 0xFFFF;
            // every generator below resolves pin addresses the same way and needs all variables
            // located first.
            ushort address =  mm.FindObject(_segmentName + "_" + outputs[1].Name) == null ? (ushort)0xffff : (ushort)mm.FindObject(_segmentName + "_" + outputs[1].Name).Addr;
            bin[2] = address;
            return bin;
        }
       
    }

    class OutInstruction : BlockInstruction
    {
        public OutInstruction(string sName, SchematicSystem schem) : base(sName, schem)
        {
            _blockSize = 3;
        }
        public override ushort[] GenerateBin(MemManager mm)
        {
            ushort[] bin = new ushort[_blockSize];
            // First word 4, inOutType unchanged, then the address of input pin 1's variable;
            // unlike the in block there is no split at 96.
            bin[0] = 4;
            bin[1] = Convert.ToUInt16(_userData["inOutType"]);
            ushort address = mm.FindObject(_segmentName + "_" + inputs[1].Name) == null ? (ushort)0xffff : (ushort)mm.FindObject(_segmentName + "_" + inputs[1].Name).Addr;
            bin[2] = address;
            return bin;
        }
        
    }

    class JournalInstruction : BlockInstruction
    {
        public JournalInstruction(string sName, SchematicSystem schem) : base(sName, schem)
        {
            _blockSize = 4;
        }

        public override ushort[] GenerateBin(MemManager mm)
        {
            ushort[] bin = new ushort[_blockSize];
            // Four words: first word 0xF, the address of input pin 1's variable, inOutType, and a
            // fixed last word 0x80.
            bin[0] = 0xF;
            ushort address = mm.FindObject(_segmentName + "_" + inputs[1].Name) == null ? (ushort)0xffff : (ushort)mm.FindObject(_segmentName + "_" + inputs[1].Name).Addr;
            bin[1] = address;
            bin[2] = Convert.ToUInt16(_userData["inOutType"]);
            bin[3] = 0x80;
            return bin;
        }
    }

    /// <summary>
    /// Shared generator for gates whose size depends on how many inputs they have.
    /// </summary>
    class SimpleLogicInstruction : BlockInstruction
    {
        protected string _asmCode = "";
        protected ushort _binCode = 0;

        public SimpleLogicInstruction(string sName, SchematicSystem schem) : base(sName,schem)
        {
            _blockSize = 0;
        }

        public override void InstructionInit(XmlNode blockNode)
        {
            base.InstructionInit(blockNode);
            // Size is known only once pins are read: one first word, one output address and one
            // word per input, so a three-input gate takes 5 words.
            _blockSize = inputs.Count + 2;
        }

        public override ushort[] GenerateBin(MemManager mm)
        {
            ushort[] bin = new ushort[_blockSize];
            // The input count goes in the high byte and the gate code in the low byte, so an And
            // gate (0x05) with 3 inputs gives 0x0305.
            bin[0] = (ushort)(_binCode + inputs.Count * 0x100);
            ushort address = mm.FindObject(_segmentName + "_" + outputs[1].Name) == null ? (ushort)0xffff : (ushort)mm.FindObject(_segmentName + "_" + outputs[1].Name).Addr;
            bin[1] = address;
            // Any option other than exactly direct sets bit 15, so address 0x0010 becomes 0x8010,
            // while 0xFFFF stays 0xFFFF.
            if (outputs[1].Option != "direct")
            {
                bin[1] |= 0x8000;
            }
            // Inputs are fetched by indexes 1 to Count and input i lands in word 1+i, so pin
            // indexes must run 1..N without gaps; inputs numbered 1, 2 and 4 throw
            // KeyNotFoundException at index 3.
            for (int i = 1; i <= inputs.Count; i++)
            {
                address = mm.FindObject(_segmentName + "_" + inputs[i].Name) == null ? (ushort)0xffff : (ushort)mm.FindObject(_segmentName + "_" + inputs[i].Name).Addr;
                bin[1 + i] = address;
                if (inputs[i].Option != "direct")
                {
                    bin[1 + i] |= 0x8000;
                }
            }
            return bin;
        }

    }

    class AndInstruction : SimpleLogicInstruction
    {
        public AndInstruction(string sName, SchematicSystem schem) : base(sName,schem)
        {
            _asmCode = "And";
            // Low byte of the first word; GenerateBin fills the high byte with the input count.
            _binCode = 0x05;
        }
    }

    class OrInstruction : SimpleLogicInstruction
    {
        public OrInstruction(string sName, SchematicSystem schem) : base(sName, schem)
        {
            _asmCode = "Or";
            _binCode = 0x06;
        }
    }

    class XorInstruction : SimpleLogicInstruction
    {
        public XorInstruction(string sName, SchematicSystem schem) : base(sName, schem)
        {
            _asmCode = "Xor";
            _binCode = 0x07;
        }
    }

    /// <summary>
    /// Fixed three words: first word 8, the output address and the input address.
    /// </summary>
    class NotInstruction : BlockInstruction
    {
        public NotInstruction(string sName, SchematicSystem schem) : base(sName,schem)
        {
            _blockSize = 3;
        }
        public override ushort[] GenerateBin(MemManager mm)
        {
            ushort[] bin = new ushort[_blockSize];
            bin[0] = 0x08;
            ushort address = mm.FindObject(_segmentName + "_" + outputs[1].Name) == null ? (ushort)0xffff : (ushort)mm.FindObject(_segmentName + "_" + outputs[1].Name).Addr;
            bin[1] = address;
            // The output address always gets bit 15 and the input address never does; neither
            // pin's option string is consulted here.
            bin[1] |= 0x8000;
            address = mm.FindObject(_segmentName + "_" + inputs[1].Name) == null ? (ushort)0xffff : (ushort)mm.FindObject(_segmentName + "_" + inputs[1].Name).Addr;
            bin[2] = address;

            return bin;
        }
    }

    class TimerInstruction : BlockInstruction
    {
        public TimerInstruction(string sName, SchematicSystem schem) : base(sName, schem)
        {
            _blockSize = 6;
        }
        public override ushort[] GenerateBin(MemManager mm)
        {
            ushort[] bin = new ushort[_blockSize];
            // timerType fills the high byte, so type 2 gives 0x020B.
            bin[0] = (ushort)(0x0B + Convert.ToUInt16(_userData["timerType"]) * 0x100);
            // Output, then input 1, each with bit 15 set when its option is not direct; words 4
            // and 5 are zero.
            ushort address = mm.FindObject(_segmentName + "_" + outputs[1].Name) == null ? (ushort)0xffff : (ushort)mm.FindObject(_segmentName + "_" + outputs[1].Name).Addr;
            bin[1] = address;
            if (outputs[1].Option != "direct")
            {
                bin[1] |= 0x8000;
            }
            address = mm.FindObject(_segmentName + "_" + inputs[1].Name) == null ? (ushort)0xffff : (ushort)mm.FindObject(_segmentName + "_" + inputs[1].Name).Addr;
            bin[2] = address;
            if (inputs[1].Option != "direct")
            {
                bin[2] |= 0x8000;
            }
            // The time is stored in hundredths, rounded: 1,5 read as 1.5 gives 150. A result above
            // 65535 or below zero, such as a time of 700, makes Convert.ToUInt16 throw
            // OverflowException.
            string timeStr = _userData["time"].Trim();
            if (Double.TryParse(timeStr, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.GetCultureInfo("ru-RU"), out double value))
                bin[3] = Convert.ToUInt16(Math.Round(value * 100));
            else if (Double.TryParse(timeStr, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.GetCultureInfo("en-US"), out value))
                bin[3] = Convert.ToUInt16(Math.Round(value * 100));
            else
                bin[3] = Convert.ToUInt16(Math.Round(Convert.ToDouble(_userData["time"]) * 100));
            bin[4] = 0;
            bin[5] = 0;

            return bin;
        }
    }

    class RstInstruction : BlockInstruction
    {
        public RstInstruction(string sName, SchematicSystem schem) : base(sName,schem)
        {
            _blockSize = 5;
        }
        public override ushort[] GenerateBin(MemManager mm)
        {
            ushort[] bin = new ushort[_blockSize];
            // Five words: first word 0x0A, the output address, then input 2 before input 1, then a
            // zero word; each address gets bit 15 when its option is not direct.
            bin[0] = 0x0A;
            ushort address = mm.FindObject(_segmentName + "_" + outputs[1].Name) == null ? (ushort)0xffff : (ushort)mm.FindObject(_segmentName + "_" + outputs[1].Name).Addr;
            bin[1] = address;
            if (outputs[1].Option != "direct")
            {
                bin[1] |= 0x8000;
            }
            address = mm.FindObject(_segmentName + "_" + inputs[2].Name) == null ? (ushort)0xffff : (ushort)mm.FindObject(_segmentName + "_" + inputs[2].Name).Addr;
            bin[2] = address;
            if (inputs[2].Option != "direct")
            {
                bin[2] |= 0x8000;
            }
            address = mm.FindObject(_segmentName + "_" + inputs[1].Name) == null ? (ushort)0xffff : (ushort)mm.FindObject(_segmentName + "_" + inputs[1].Name).Addr;
            bin[3] = address;
            if (inputs[1].Option != "direct")
            {
                bin[3] |= 0x8000;
            }
            bin[4] = 0;
            return bin;
        }
    }

    class SrtInstruction : BlockInstruction
    {
        public SrtInstruction(string sName, SchematicSystem schem) : base(sName, schem)
        {
            _blockSize = 5;
        }
        public override ushort[] GenerateBin(MemManager mm)
        {
            ushort[] bin = new ushort[_blockSize];
            // Same layout as the RST block; only the first word differs, with 1 in its high byte.
            bin[0] = 0x010A;
            ushort address = mm.FindObject(_segmentName + "_" + outputs[1].Name) == null ? (ushort)0xffff : (ushort)mm.FindObject(_segmentName + "_" + outputs[1].Name).Addr;
            bin[1] = address;
            if (outputs[1].Option != "direct")
            {
                bin[1] |= 0x8000;
            }
            address = mm.FindObject(_segmentName + "_" + inputs[2].Name) == null ? (ushort)0xffff : (ushort)mm.FindObject(_segmentName + "_" + inputs[2].Name).Addr;
            bin[2] = address;
            if (inputs[2].Option != "direct")
            {
                bin[2] |= 0x8000;
            }
            address = mm.FindObject(_segmentName + "_" + inputs[1].Name) == null ? (ushort)0xffff : (ushort)mm.FindObject(_segmentName + "_" + inputs[1].Name).Addr;
            bin[3] = address;
            if (inputs[1].Option != "direct")
            {
                bin[3] |= 0x8000;
            }
            bin[4] = 0;
            return bin;
        }
    }

    class MuxInstruction : BlockInstruction
    {
        public MuxInstruction(string sName, SchematicSystem schem) : base(sName, schem)
        {
            _blockSize = 5;
        }
        public override ushort[] GenerateBin(MemManager mm)
        {
            ushort[] bin = new ushort[_blockSize];
            // Five words: first word 0x0C, then the output, then inputs in the order 3, 1, 2, each
            // with bit 15 set when its option is not direct; all three input indexes must exist.
            bin[0] = 0x0C;
            ushort address = mm.FindObject(_segmentName + "_" + outputs[1].Name) == null ? (ushort)0xffff : (ushort)mm.FindObject(_segmentName + "_" + outputs[1].Name).Addr;
            bin[1] = address;
            if (outputs[1].Option != "direct")
            {
                bin[1] |= 0x8000;
            }
            address = mm.FindObject(_segmentName + "_" + inputs[3].Name) == null ? (ushort)0xffff : (ushort)mm.FindObject(_segmentName + "_" + inputs[3].Name).Addr;
            bin[2] = address;
            if (inputs[3].Option != "direct")
            {
                bin[2] |= 0x8000;
            }
            address = mm.FindObject(_segmentName + "_" + inputs[1].Name) == null ? (ushort)0xffff : (ushort)mm.FindObject(_segmentName + "_" + inputs[1].Name).Addr;
            bin[3] = address;
            if (inputs[1].Option != "direct")
            {
                bin[3] |= 0x8000;
            }
            address = mm.FindObject(_segmentName + "_" + inputs[2].Name) == null ? (ushort)0xffff : (ushort)mm.FindObject(_segmentName + "_" + inputs[2].Name).Addr;
            bin[4] = address;
            if (inputs[2].Option != "direct")
            {
                bin[4] |= 0x8000;
            }
            return bin;
        }
    }
}
