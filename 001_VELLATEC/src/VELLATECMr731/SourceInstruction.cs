/*
 * Turns one schematic into a segment of child instructions. InstructionInit asks the schematic for
 * its compile data as XML text and parses it. It creates a VarInstruction for every variable, then
 * one block instruction per recognised block kind; each child reads its own pins and properties
 * from its XML node. All children share this node's segment name, which later lets a block find
 * its pins' variables under the name segment_pin in the DATA space. Variables come first in the
 * list, so the listing shows DATA lines before CODE blocks. Variables add no words to the binary,
 * because they have no children.
 */
using VELLATEC.MR771;

namespace VELLATEC.VELLATECMr731
{
	class SourceInstruction : InstructionsBase
	{
        /// <summary>
        /// This schematic supplies the compile data and is also handed to every child, so variables
        /// can push their values back to it.
        /// </summary>
        protected SchematicSystem   _schematicBSBGL;
        
		/// <summary>
        /// Конструктор
        /// </summary>        
        public SourceInstruction(string sName, SchematicSystem schem)
            : base(sName)
		{
            _schematicBSBGL = schem;
        }

        public override void InstructionInit(string nm)
        {
            // Sets name. The segment name came from the constructor, and ProjectInstruction passes
            // the same numbered string for both.
            base.InstructionInit(nm);

            System.Xml.XmlDocument logicXmlDoc = new System.Xml.XmlDocument();

            // The data is serialized to a string first and then reloaded, so it can be queried
            // with SelectNodes.
            System.IO.StringWriter stringWriter = new System.IO.StringWriter();
            System.Xml.XmlTextWriter xmlTextWriter = new System.Xml.XmlTextWriter(stringWriter);
            _schematicBSBGL.GetCompileData(xmlTextWriter);
            // Flushing and closing before reading the string ensures all buffered text reaches
            // what LoadXml sees.
            xmlTextWriter.Flush();
            xmlTextWriter.Close();
            stringWriter.Flush();
            // LoadXml throws XmlException on malformed text, and the caller of AddSource receives
            // it.
            logicXmlDoc.LoadXml(stringWriter.ToString());
            System.Xml.XmlNode logicXmlNode = logicXmlDoc.DocumentElement;

            // Only direct children of the document element with these names are read; deeper or
            // differently named nodes are ignored.
            System.Xml.XmlNodeList varListNodes = logicXmlNode.SelectNodes("VariableList");
            System.Xml.XmlNodeList blockListNodes = logicXmlNode.SelectNodes("BlockList");

            // Each variable node becomes a one-word DATA entry once Locate runs.
            foreach (System.Xml.XmlNode item in varListNodes)
            {
                //variableList
                System.Xml.XmlNodeList varNodes = item.SelectNodes("variable");
                foreach (System.Xml.XmlNode varNode in varNodes)
                {
                    // Variables get this segment's name, which matches the prefix blocks use when
                    // looking them up.
                    VarInstruction varInstruction = new VarInstruction(_segmentName, _schematicBSBGL);
                    varInstruction.InstructionInit(varNode);
                    subInstructions.Add(varInstruction);
                }
            }
            // Blocks are added in document order, which is also the order their CODE ranges are
            // allocated and their words appear in the binary.
            foreach (System.Xml.XmlNode item in blockListNodes)
            {
                //blokList
                System.Xml.XmlNodeList blockNodes = item.SelectNodes("block");
                foreach (System.Xml.XmlNode blockNode in blockNodes)
                {
                    // The block kind comes from the first attribute by position, not by attribute
                    // name.
                    string blockName = blockNode.Attributes[0].Value;

                    // Matching is exact and case-sensitive. A kind not listed here creates no
                    // instruction and raises no error, so that block is left out of the program.
                    switch (blockName)
                    {
                        // Every case follows the same pattern: construct with this segment and
                        // schematic, let the instruction read its node, then append it.
                        case "&":
                            {
                                AndInstruction andInstruction = new AndInstruction(_segmentName, _schematicBSBGL);
                                andInstruction.InstructionInit(blockNode);
                                subInstructions.Add(andInstruction);
                            }
                            break;
                        case "|":
                            {
                                OrInstruction orInstruction = new OrInstruction(_segmentName, _schematicBSBGL);
                                orInstruction.InstructionInit(blockNode);
                                subInstructions.Add(orInstruction);
                            }
                            break;
                        case "^":
                            {
                                XorInstruction xorInstruction = new XorInstruction(_segmentName, _schematicBSBGL);
                                xorInstruction.InstructionInit(blockNode);
                                subInstructions.Add(xorInstruction);
                            }
                            break;
                        case "~":
                            {
                                NotInstruction notInstruction = new NotInstruction(_segmentName, _schematicBSBGL);
                                notInstruction.InstructionInit(blockNode);
                                subInstructions.Add(notInstruction);
                            }
                            break;
                        // Six-word timer block; its time property is stored in hundredths.
                        case "T":
                            {
                                TimerInstruction timerInstruction = new TimerInstruction(_segmentName, _schematicBSBGL);
                                timerInstruction.InstructionInit(blockNode);
                                subInstructions.Add(timerInstruction);
                            }
                            break;
                        case "journal":
                            {
                                JournalInstruction jourInstruction = new JournalInstruction(_segmentName, _schematicBSBGL);
                                jourInstruction.InstructionInit(blockNode);
                                subInstructions.Add(jourInstruction);
                            }
                            break;
                        case "journalA":
                            {
                                AvaryJournalInstruction jourInstruction = new AvaryJournalInstruction(_segmentName, _schematicBSBGL);
                                jourInstruction.InstructionInit(blockNode);
                                subInstructions.Add(jourInstruction);
                            }
                            break;
                        case "out16":
                            {
                                Out16Instruction jourInstruction = new Out16Instruction(_segmentName, _schematicBSBGL);
                                jourInstruction.InstructionInit(blockNode);
                                subInstructions.Add(jourInstruction);
                            }
                            break;
                        case "+":
                            {
                                PlusInstruction plusInstruction = new PlusInstruction(_segmentName, _schematicBSBGL);
                                plusInstruction.InstructionInit(blockNode);
                                subInstructions.Add(plusInstruction);
                            }
                            break;
                        case "-":
                            {
                                MinusInstruction minusInstruction = new MinusInstruction(_segmentName, _schematicBSBGL);
                                minusInstruction.InstructionInit(blockNode);
                                subInstructions.Add(minusInstruction);
                            }
                            break;
                        case ">":
                            {
                                MoreInstruction moreInstruction = new MoreInstruction(_segmentName, _schematicBSBGL);
                                moreInstruction.InstructionInit(blockNode);
                                subInstructions.Add(moreInstruction);
                            }
                            break;
                        // Six-word comparison block whose return constant comes from the
                        // ustavkaVozvr property.
                        case "<":
                            {
                                LessInstruction lessInstruction = new LessInstruction(_segmentName, _schematicBSBGL);
                                lessInstruction.InstructionInit(blockNode);
                                subInstructions.Add(lessInstruction);
                            }
                            break;
                        // Three-word input block; baseNum must be 0, 1 or 2 to get a non-zero
                        // opcode.
                        case "in":
                            {
                                InInstruction inInstruction = new InInstruction(_segmentName, _schematicBSBGL);
                                inInstruction.InstructionInit(blockNode);
                                subInstructions.Add(inInstruction);
                            }
                            break;
                        case "out":
                            {
                                OutInstruction outInstruction = new OutInstruction(_segmentName, _schematicBSBGL);
                                outInstruction.InstructionInit(blockNode);
                                subInstructions.Add(outInstruction);
                            }
                            break;
                        case "in16":
                            {
                                In16Instruction inInstruction = new In16Instruction(_segmentName, _schematicBSBGL);
                                inInstruction.InstructionInit(blockNode);
                                subInstructions.Add(inInstruction);
                            }
                            break;                                                       
                        // Five words with opcode 0x0B.
                        case "RST":
                            {
                                RstInstruction rstinstruction = new RstInstruction(_segmentName, _schematicBSBGL);
                                rstinstruction.InstructionInit(blockNode);
                                subInstructions.Add(rstinstruction);
                            }
                            break;
                        // Same layout as RST, with opcode 0x010B.
                        case "SRT":
                            {
                                SrtInstruction srtinstruction = new SrtInstruction(_segmentName, _schematicBSBGL);
                                srtinstruction.InstructionInit(blockNode);
                                subInstructions.Add(srtinstruction);
                            }
                            break;
                        // Five-word block that needs input keys 1 to 3.
                        case "MS":
                            {
                                MuxInstruction mxinstruction = new MuxInstruction(_segmentName, _schematicBSBGL);
                                mxinstruction.InstructionInit(blockNode);
                                subInstructions.Add(mxinstruction);
                            }
                            break;
                        case "max":
                            {
                                MaxInstruction mxinstruction = new MaxInstruction(_segmentName, _schematicBSBGL);
                                mxinstruction.InstructionInit(blockNode);
                                subInstructions.Add(mxinstruction);
                            }
                            break;
                        case "min":
                            {
                                MinInstruction mnstruction = new MinInstruction(_segmentName, _schematicBSBGL);
                                mnstruction.InstructionInit(blockNode);
                                subInstructions.Add(mnstruction);
                            }
                            break;
                        case "MUL":
                            {
                                MulInstruction mulInstruction = new MulInstruction(_segmentName, _schematicBSBGL);
                                mulInstruction.InstructionInit(blockNode);
                                subInstructions.Add(mulInstruction);
                            }
                            break; 
                        case "DIV":
                            {
                                DivInstruction divInstruction = new DivInstruction(_segmentName, _schematicBSBGL);
                                divInstruction.InstructionInit(blockNode);
                                subInstructions.Add(divInstruction);
                            }
                            break;
                        // The size depends on the input count, so RevreshConst must follow
                        // InstructionInit; without it the block stays at 2 words.
                        case "MS16":
                            {
                                Mux16Instruction ms16Instruction = new Mux16Instruction(_segmentName, _schematicBSBGL);
                                ms16Instruction.InstructionInit(blockNode);
                                ms16Instruction.RevreshConst();
                                subInstructions.Add(ms16Instruction);
                            }
                            break;
                        // The size likewise comes from the output count, so RevreshConst runs
                        // after the pins are read.
                        case "D":
                            {
                                DeshInstruction deshInstruction = new DeshInstruction(_segmentName, _schematicBSBGL);
                                deshInstruction.InstructionInit(blockNode);
                                deshInstruction.RevreshConst();
                                subInstructions.Add(deshInstruction);
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Перечитывает память значения переменных
        /// </summary>
        public override void UpdateValue()
        {
            // Walks the children as the base does, so each VarInstruction pushes its current value
            // to the schematic.
            foreach (var item in subInstructions)
            {
                item.UpdateValue();
            }
        }
		
	}
}
