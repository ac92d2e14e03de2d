/*
 * Turns one schematic into a list of sub-instructions, working in one of two directions.
 * InstructionInit serialises the schematic's compile data to XML and adds a variable instruction
 * for each variable node and a block instruction for each block node whose type it knows.
 * InstructionInitFromBin goes the other way: it checks the header of a code image read from a
 * device and decodes block after block until the exit word. It then recreates variables from the
 * names gathered during decoding, appends an exit instruction and places the decoded blocks on the
 * schematic.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using SchemeEditorSystem.descriptors;

namespace VELLATEC.UDZT
{
    /// <summary>
    /// Класс для генерации логической программы в формате ".vcl". (Из данного формата загружается схема, code - используется для генерации кода)
    /// </summary>
    class SourceInstruction : InstructionsBase
    {
        /// <summary>
        /// Shared with every variable and block instruction created here, so value updates and
        /// block placement all land on the same schematic.
        /// </summary>
        protected SchematicSystem _schematicBSBGL; // Сама схема содержащая описание переменных и блоков и линий.
        /// <summary>
        /// Filled only by SetBlockList on the binary path and handed to the schematic by
        /// AddBlocksOnScheme.
        /// </summary>
        private readonly List<BlockDesc> _blockList; //список блоков на схеме(для подсчета занимаемого ими размера.
        /// <summary>
        /// Класс конструктор.
        /// </summary>
        /// <param name="sName">Имя сегмента.</param>
        /// <param name="schem">Схема ВКЛ.(из документа)</param>
        public SourceInstruction(string sName, SchematicSystem schem) : base(sName)
        {
            _schematicBSBGL = schem;
            _blockList = new List<BlockDesc>();
        }
        /// <summary>
        /// Инициализация класса для работы с документом.
        /// </summary>
        /// <param name="nm">Имя логической программы.</param>
        public void InstructionInit(string nm)
        {
            base.InstructionInit(nm);
            //переделываем документ в XML для работы с элементами.
            var doc = new XmlDocument();
            // The schematic writes its compile data through an XmlTextWriter into a string; the
            // writer is flushed and closed before the string is read so that the whole output is
            // present for LoadXml.
            var memory = new StringWriter();
            var xtr = new XmlTextWriter(memory);
            _schematicBSBGL.GetCompileData(xtr);
            xtr.Flush();
            xtr.Close();
            memory.Flush();
            doc.LoadXml(memory.ToString());
            var root = doc.DocumentElement;
            // SelectNodes with a bare name matches only direct children of the root, so each
            // VariableList and BlockList must sit right under it; if there are several lists of
            // either kind, all of them are processed.
            var variableNds = root.SelectNodes("VariableList");
            var blockNds = root.SelectNodes("BlockList");
            
            //проходим по всем переменным схемы  и создаем соответствующие инструкции и выделяем для них память(выделение памяти в подинструкциях)
            foreach (XmlNode varibleList in variableNds)
            {
                var variableList = varibleList.SelectNodes("variable");
                foreach (XmlNode vrb in variableList)
                {
                    // Variables are added before blocks, so their Locate calls run ahead of those
                    // of the blocks when the list is walked.
                    var v = new VarInstruction(segmentName, _schematicBSBGL);
                    // The variable's name is taken from the node's first attribute, whatever that
                    // attribute is called.
                    v.InstructionInit(vrb);
                    SubInstructions.Add(v);
                }
            }
            //проходим по всем блокам схемы  и создаем соответствующие инструкции и выделяем для них память(выделение памяти в подинструкциях)
            foreach (XmlNode blockList in blockNds)
            {
                var particularBlocks = blockList.SelectNodes("block");

                foreach (XmlNode particularBlock in particularBlocks)
                {
                    // The block type is read from the first attribute; a type without a case below
                    // adds no instruction, so that block produces no code.
                    string instructionName = particularBlock.Attributes[0].Value;

                    // Each case creates the class for the type, lets it read its own settings from
                    // the block node and appends it, so blocks keep their schematic order.
                    switch (instructionName)
                    {
                        // The XML block types are text such as in, &, T and MS, unlike the numeric
                        // type codes used when reading a code image.
                        case "in":
                            var inIns = new InInstruction(segmentName, _schematicBSBGL);
                            inIns.InstructionInit(particularBlock);
                            SubInstructions.Add(inIns);
                            break;
                        case "out":
                            var outIns = new OutInstruction(segmentName, _schematicBSBGL);
                            outIns.InstructionInit(particularBlock);
                            SubInstructions.Add(outIns);
                            break;
                        case "&":
                            var andIns = new AndInstruction(segmentName, _schematicBSBGL);
                            andIns.InstructionInit(particularBlock);
                            SubInstructions.Add(andIns);
                            break;
                        case "|":
                            var orIns = new OrInstruction(segmentName, _schematicBSBGL);
                            orIns.InstructionInit(particularBlock);
                            SubInstructions.Add(orIns);
                            break;
                        case "^":
                            var xorIns = new XorInstruction(segmentName, _schematicBSBGL);
                            xorIns.InstructionInit(particularBlock);
                            SubInstructions.Add(xorIns);
                            break;
                        case "out16":
                            var out16Ins = new Out16Instruction(segmentName, _schematicBSBGL);
                            out16Ins.InstructionInit(particularBlock);
                            SubInstructions.Add(out16Ins);
                            break;
                        case "journal":
                            var eventsIns = new SysJournalInstruction(segmentName, _schematicBSBGL);
                            eventsIns.InstructionInit(particularBlock);
                            SubInstructions.Add(eventsIns);
                            break;
                        case "journalA":
                            var eventsAIns = new AlmJournalInstruction(segmentName, _schematicBSBGL);
                            eventsAIns.InstructionInit(particularBlock);
                            SubInstructions.Add(eventsAIns);
                            break;
                        case "~":
                            var notIns = new NotInstruction(segmentName, _schematicBSBGL);
                            notIns.InstructionInit(particularBlock);
                            SubInstructions.Add(notIns);
                            break;
                        case "T":
                            var timIns = new TimerInstruction(segmentName, _schematicBSBGL);
                            timIns.InstructionInit(particularBlock);
                            SubInstructions.Add(timIns);
                            break;
                        case "RST":
                            var rstIns = new RstInstruction(segmentName, _schematicBSBGL);
                            rstIns.InstructionInit(particularBlock);
                            SubInstructions.Add(rstIns);
                            break;
                        case "SRT":
                            var srtIns = new SrtInstruction(segmentName, _schematicBSBGL);
                            srtIns.InstructionInit(particularBlock);
                            SubInstructions.Add(srtIns);
                            break;
                        case "MS":
                            var muxIns = new MuxInstruction(segmentName, _schematicBSBGL);
                            muxIns.InstructionInit(particularBlock);
                            SubInstructions.Add(muxIns);
                            break;
                        case "+":
                            var plusIns = new PlusInstruction(segmentName, _schematicBSBGL);
                            plusIns.InstructionInit(particularBlock);
                            SubInstructions.Add(plusIns);
                            break;
                        case "-":
                            var minusIns = new MinusInstruction(segmentName, _schematicBSBGL);
                            minusIns.InstructionInit(particularBlock);
                            SubInstructions.Add(minusIns);
                            break;
                        case "MUL":
                            var mulIns = new MulInstruction(segmentName, _schematicBSBGL);
                            mulIns.InstructionInit(particularBlock);
                            SubInstructions.Add(mulIns);
                            break;
                        case "DIV":
                            var divIns = new DivInstruction(segmentName, _schematicBSBGL);
                            divIns.InstructionInit(particularBlock);
                            SubInstructions.Add(divIns);
                            break;
                        case "max":
                            var maxIns = new MaxInstruction(segmentName, _schematicBSBGL);
                            maxIns.InstructionInit(particularBlock);
                            SubInstructions.Add(maxIns);
                            break;
                        case "min":
                            var minIns = new MinInstruction(segmentName, _schematicBSBGL);
                            minIns.InstructionInit(particularBlock);
                            SubInstructions.Add(minIns);
                            break;
                        case ">":
                            var moreIns = new MoreInstruction(segmentName, _schematicBSBGL);
                            moreIns.InstructionInit(particularBlock);
                            SubInstructions.Add(moreIns);
                            break;
                        case "<":
                            var lessIns = new LessInstruction(segmentName, _schematicBSBGL);
                            lessIns.InstructionInit(particularBlock);
                            SubInstructions.Add(lessIns);
                            break;
                        case "in16":
                            var iIns = new In16Instruction(segmentName, _schematicBSBGL);
                            iIns.InstructionInit(particularBlock);
                            SubInstructions.Add(iIns);
                            break;
                        case "MS16":
                            var MS16Ins = new Mux16Instruction(segmentName, _schematicBSBGL);
                            MS16Ins.InstructionInit(particularBlock);
                            // MS16 and D blocks are the only types that also call RevreshConst
                            // after reading the node.
                            MS16Ins.RevreshConst();
                            SubInstructions.Add(MS16Ins);
                            break;
                        case "D":
                             Decod16Instruction D16Ins = new Decod16Instruction(segmentName, _schematicBSBGL);
                            D16Ins.InstructionInit(particularBlock);
                            D16Ins.RevreshConst();
                            SubInstructions.Add(D16Ins);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Инициализация класса из бинарного(машинного кода)
        /// </summary>
        /// <param name="device">Имя устройства.</param>
        /// <param name="vers">Версия устройства.</param>
        /// <param name="bin">Массив памяти с кодом программы.</param>
        /// <param name="schem">Схема (необходима для добавления блоков и переменных на схему из кода)</param>
        public void InstructionInitFromBin(string device, double vers, ushort[] bin, SchematicSystem schem, string deviceConfig)
        {
            // Static BlockInstruction state is used across all the blocks decoded below, and
            // SetDefaultSize is called on it before the first one.
            BlockInstruction.SetDefaultSize();
            instructionName = device + "LogicProg";
            int barIndex = 0;

            var heaserIns = new HeaderInstruction(segmentName, device, vers);
            // CheckHeader throws on a missing magic word or on a header that differs from the one
            // expected for this device and version; otherwise it returns the header length, for
            // example 32 words, which becomes the index of the first block.
            barIndex += heaserIns.CheckHeader(bin);
            SubInstructions.Add(heaserIns);

            // Blocks are held aside so that the variables, known only once all blocks are decoded,
            // can be placed ahead of them in SubInstructions.
            var blockList = new List<InstructionsBase>();

            // Decoding stops at the first block whose first word is 0x01, the code ExitInstruction
            // writes; each block advances the index by its own size, so a 4-word block starting at
            // 32 moves the index to 36.
            while (bin[barIndex] != 0x01)
            {
                var block = GetSubinstruction(bin, barIndex, schem);
                barIndex += block.GetBlockSize();
                blockList.Add(block);
            }

            // Variable names are read from the static BlockInstruction.VarNames after all blocks
            // are decoded and copied into a SortedDictionary, so variable instructions are created
            // in ascending key order.
            var sortedVars =
                new SortedDictionary<ushort, string>(BlockInstruction.VarNames);

            foreach (var v in sortedVars)
            {
                // Each name gets a VarInstruction on the same schematic, named by the dictionary
                // value.
                var instr = new VarInstruction(segmentName, schem);
                instr.InstructionInit(v.Value);
                SubInstructions.Add(instr);
            }

            // The resulting order is header, variables, blocks, exit.
            SubInstructions.AddRange(blockList);

            var endIns = new ExitInstruction(segmentName);
            SubInstructions.Add(endIns);

            // Blocks are described for the schematic only after the list is complete.
            SetBlockList(device, vers, deviceConfig);
            AddBlocksOnScheme();
        }
        /// <summary>
        /// Метод для получения класса инструкции по ее входным параметрам.
        /// </summary>
        /// <param name="bin">Переданные из файла daf данные.</param>
        /// <param name="index">Индекс с которого стартует обработка инструкции(см структуру логической программы).</param>
        /// <param name="schem">Схема(Нужна для добавления блоков и переменных на схему при отображении инструкций).</param>
        /// <returns>Класс инструкции.</returns>
        private BlockInstruction GetSubinstruction(ushort[] bin, int index, SchematicSystem schem)
        {
            // The first word of a block carries its type in the low byte and, for several types, a
            // parameter in the high byte; the word 0x0302 gives type 0x02 and high byte 3.
            var code = bin[index];

            var type = Unicon.Common.Connection.Common.LOBYTE(code);

            switch (type)
            {
                // In, In_NE and In_PE all produce an InInstruction, and the copied block handed to
                // it still includes this first word with its type code.
                case (byte) BlockTypeDef.In:
                case (byte) BlockTypeDef.In_NE:
                case (byte) BlockTypeDef.In_PE:
                    var ins = new InInstruction(segmentName, schem);
                    InitInstructionFromData(ins, bin, index);
                    return ins;
                case (byte) BlockTypeDef.Out:
                    var outs = new OutInstruction(segmentName, schem);
                    InitInstructionFromData(outs, bin, index);
                    return outs;
                case (byte)BlockTypeDef.And:
                    var andIns = new AndInstruction(segmentName, schem);
                    // For And, Or, Xor, Plus, Minus, Max and Min the high byte is passed to
                    // InitBlockSize before the data is copied, because the copy length is taken
                    // from GetBlockSize.
                    andIns.InitBlockSize(Unicon.Common.Connection.Common.HIBYTE((int)code));
                    InitInstructionFromData(andIns, bin, index);
                    return andIns;
                case (byte) BlockTypeDef.Or:
                    var orIns = new OrInstruction(segmentName, schem);
                    orIns.InitBlockSize(Unicon.Common.Connection.Common.HIBYTE((int) code));
                    InitInstructionFromData(orIns, bin, index);
                    return orIns;
                case (byte) BlockTypeDef.Xor:
                    var xorIns = new XorInstruction(segmentName, schem);
                    xorIns.InitBlockSize(Unicon.Common.Connection.Common.HIBYTE((int) code));
                    InitInstructionFromData(xorIns, bin, index);
                    return xorIns;
                case (byte) BlockTypeDef.Not:
                    var notIns = new NotInstruction(segmentName, schem);
                    InitInstructionFromData(notIns, bin, index);
                    return notIns;
                case (byte) BlockTypeDef.Digit: 
                    BlockInstruction igitIns;
                    // One block type covers two classes: high byte 1 selects SrtInstruction, and
                    // any other value selects RstInstruction.
                    if (Unicon.Common.Connection.Common.HIBYTE((int) code) == 1)
                        igitIns = new SrtInstruction(segmentName, schem);
                    else
                        igitIns = new RstInstruction(segmentName, schem);
                    InitInstructionFromData(igitIns, bin, index);
                    return igitIns;
                case (byte) BlockTypeDef.Timer:
                    var timIns = new TimerInstruction(segmentName, schem);
                    InitInstructionFromData(timIns, bin, index);
                    return timIns;
                case (byte) BlockTypeDef.Mux:
                    var muxIns = new MuxInstruction(segmentName, schem);
                    InitInstructionFromData(muxIns, bin, index);
                    return muxIns;
                case (byte) BlockTypeDef.Sjournal:
                    var evIns = new SysJournalInstruction(segmentName, schem);
                    InitInstructionFromData(evIns, bin, index);
                    return evIns;
                case (byte) BlockTypeDef.Ajournal:
                    var evAIns = new AlmJournalInstruction(segmentName, schem);
                    InitInstructionFromData(evAIns, bin, index);
                    return evAIns;
                case (byte) BlockTypeDef.In16:
                case (byte) BlockTypeDef.In16_NE:
                case (byte) BlockTypeDef.In16_PE:
                    var in16Ins = new In16Instruction(segmentName, schem);
                    InitInstructionFromData(in16Ins, bin, index);
                    return in16Ins;
                case (byte) BlockTypeDef.Out16:
                    var out16Ins = new Out16Instruction(segmentName, schem);
                    InitInstructionFromData(out16Ins, bin, index);
                    return out16Ins;
                case (byte)BlockTypeDef.Plus:
                    var plusIns = new PlusInstruction(segmentName, schem);
                    plusIns.InitBlockSize(Unicon.Common.Connection.Common.HIBYTE((int)code));
                    InitInstructionFromData(plusIns, bin, index);
                    return plusIns;
                case (byte)BlockTypeDef.Minus:
                    var minusIns = new MinusInstruction(segmentName, schem);
                    minusIns.InitBlockSize(Unicon.Common.Connection.Common.HIBYTE((int)code));
                    InitInstructionFromData(minusIns, bin, index);
                    return minusIns;
                case (byte)BlockTypeDef.Mul:
                    var mulIns = new MulInstruction(segmentName, schem);
                    // Mul and Div always pass 2 to InitBlockSize instead of reading the high byte.
                    mulIns.InitBlockSize(2);
                    InitInstructionFromData(mulIns, bin, index);
                    return mulIns;
                case (byte)BlockTypeDef.Div:
                    var divIns = new DivInstruction(segmentName, schem);
                    divIns.InitBlockSize(2);
                    InitInstructionFromData(divIns, bin, index);
                    return divIns;
                case (byte)BlockTypeDef.Max:
                    var maxIns = new MaxInstruction(segmentName, schem);
                    maxIns.InitBlockSize(Unicon.Common.Connection.Common.HIBYTE((int)code));
                    InitInstructionFromData(maxIns, bin, index);
                    return maxIns;
                case (byte)BlockTypeDef.Min:
                    var minIns = new MinInstruction(segmentName, schem);
                    minIns.InitBlockSize(Unicon.Common.Connection.Common.HIBYTE((int)code));
                    InitInstructionFromData(minIns, bin, index);
                    return minIns;
                case (byte)BlockTypeDef.More:
                    var moreIns = new MoreInstruction(segmentName, schem);
                    InitInstructionFromData(moreIns, bin, index);
                    return moreIns;
                case (byte)BlockTypeDef.Less:
                    var lessIns = new LessInstruction(segmentName, schem);
                    InitInstructionFromData(lessIns, bin, index);
                    return lessIns;
                case (byte)BlockTypeDef.Mux16:
                    var mux16Ins = new Mux16Instruction(segmentName, schem);
                    // Mux16 and Decod16 pass the whole first word, type byte included, to
                    // InitBlockSize.
                    mux16Ins.InitBlockSize(bin[index]);
                    InitInstructionFromData(mux16Ins, bin, index);
                    return mux16Ins;
                case (byte)BlockTypeDef.Decod16:
                    var decod16Ins = new Decod16Instruction(segmentName, schem);
                    decod16Ins.InitBlockSize(bin[index]);
                    InitInstructionFromData(decod16Ins, bin, index);
                    return decod16Ins;
            }

            // A type byte without a case returns null.
            return null;
        }
        /// <summary>
        /// Метод для установки значений класса по входным параметрам.
        /// </summary>
        /// <param name="instruction">Блок инструкции.</param>
        /// <param name="bin">Массив параметров.</param>
        /// <param name="index">Индекс нужного параметра.</param>
        private void InitInstructionFromData(BlockInstruction instruction, ushort[] bin, int index)
        {
            // Copies exactly GetBlockSize words starting at index; Array.ConstrainedCopy throws if
            // the image ends before the block does, and in that case it copies nothing.
            var block = new ushort[instruction.GetBlockSize()];
            System.Array.ConstrainedCopy(bin, index, block, 0, block.Length);
            instruction.InstructionInitFromBin(block);
        }
        /// <summary>
        /// Метод для сохранения в список "_blockList" всех инструкций на схеме.(для последующего расчета их размера либо добавления на схему)
        /// </summary>
        private void SetBlockList(string device, double vers, string deviceConfig)
        {
            if (SubInstructions == null) return;

            // OfType both filters and casts, so HeaderInstruction, VarInstruction and
            // ExitInstruction entries are skipped.
            foreach (var subInstruction in SubInstructions.OfType<BlockInstruction>())
            {
                // Each description is built for the given device, version and configuration
                // string.
                _blockList.Add(subInstruction.GetBlockDescOnInstruction(device, vers, deviceConfig));
            }          
        }

        /// <summary>
        /// Метод для добавления на схему (Форма документа) блоков из бинарного кода логической программы.
        /// </summary>
        private void AddBlocksOnScheme()
        {
            // Passes the block descriptions together with the variable name list from
            // BlockInstruction in one call.
            _schematicBSBGL.AddBlockDescList(_blockList, BlockInstruction.GetVarNamesList());
        }

        /// <summary>
        /// Refreshes every sub-instruction in list order; variable instructions copy their memory
        /// cell values into the schematic.
        /// </summary>
        public override void UpdateValue()
        {
            foreach (var subins in SubInstructions)
            {
                subins.UpdateValue();
            }
        }
    }
}
