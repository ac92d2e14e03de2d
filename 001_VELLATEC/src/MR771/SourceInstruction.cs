/*
 * Builds the instruction list for one scheme from the Schematic object's compile data, and
 * afterwards keeps variable values in step with it. SourceInstruction serializes that data to an
 * XML string, reloads it, and appends one VarInstruction per variable. It then appends one block
 * instruction per recognised block type, in XML order. Variables and blocks receive the same
 * segment name, which is how block pins later find variable addresses in memory. PinData holds one
 * pin's signal name and its direct or inverted option.
 */
using System.Xml;
using VELLATEC.HelperClasses;
using VELLATEC;
using System.IO;

namespace VELLATEC.MR771
{
    class SourceInstruction : InstructionsBase
    {
        /// <summary>
        /// Source of the compile data and target of value updates; it is handed to every child
        /// instruction.
        /// </summary>
        private SchematicSystem _schematicBSBGL;
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="sName">Имя схемы</param>
        /// <param name="schem">Объект Схематик</param>
        public SourceInstruction(string sName, SchematicSystem schem)
            : base(sName)
        {
            _schematicBSBGL = schem;
        }

        /// <summary>
        /// Инициализавия схемы, считывание информации о переменных и функциональных элементах
        /// </summary>
        /// <param name="nm">Имя схемы</param>
        public override void InstructionInit(string nm)
        {
            // Base initialisation runs before any child is added.
            base.InstructionInit(nm);
            // Для XML записей Схематика
            XmlDocument doc = new XmlDocument();
            // The compile data is written through an XmlTextWriter into an in-memory string.
            StringWriter sw = new StringWriter();
            XmlTextWriter xw = new XmlTextWriter(sw);

            _schematicBSBGL.GetCompileData(xw);

            // Flush and Close push all buffered XML into the StringWriter. Reading it earlier
            // could give an incomplete document that LoadXml rejects.
            xw.Flush();
            xw.Close();

            sw.Flush();
            // Malformed output from GetCompileData makes LoadXml throw XmlException before any
            // child is added.
            doc.LoadXml(sw.ToString());

            XmlNode sourceNode = doc.DocumentElement;
            //------------------------------- Работа с переменными ---------------------------
            XmlNodeList nl = sourceNode.SelectNodes("VariableList");
            XmlNodeList nlb = sourceNode.SelectNodes("BlockList");
            //Список переменных 
            foreach (XmlNode node in nl) //переменные
            {
                XmlNodeList varNodeList = node.SelectNodes("variable");
                foreach (XmlNode varNode in varNodeList) //Отдельные переменные
                {
                    // Each variable later gets one DATA word in Locate, named by the first
                    // attribute of its node. Variables are added before blocks, so they come first
                    // in the list.
                    VarInstruction vi = new VarInstruction(_segmentName, _schematicBSBGL);
                    vi.InstructionInit(varNode);
                    _subInstructions.Add(vi);
                }
            }
            //Список элементов // В этом месте можно просто пропустить элементы которые не реализуем, так как все что требуется для выполнения функций все равно находится в переменных
            foreach (XmlNode nodeb in nlb) //блоки
            {
                //Отдельные block-элементы
                XmlNodeList blockNodeList = nodeb.SelectNodes("block");
                foreach (XmlNode blockNode in blockNodeList) //Отдельные блоки
                {
                    //Определяем блок по типу и заносим в список выполняемых инструкций
                    string typeNode = blockNode.Attributes[0].Value;
                    // Each case creates the matching instruction, lets it read its pins and user
                    // data, and appends it, so block order in the list follows the XML.
                    switch (typeNode)
                    {
                        case "&":
                            AndInstruction ani = new AndInstruction(_segmentName, _schematicBSBGL);
                            ani.InstructionInit(blockNode);
                            _subInstructions.Add(ani);
                            break;

                        case "|":
                            OrInstruction ori = new OrInstruction(_segmentName, _schematicBSBGL);
                            ori.InstructionInit(blockNode);
                            _subInstructions.Add(ori);
                            break;

                        case "^":
                            XorInstruction xori = new XorInstruction(_segmentName, _schematicBSBGL);
                            xori.InstructionInit(blockNode);
                            _subInstructions.Add(xori);
                            break;

                        case "in":
                            InInstruction ini = new InInstruction(_segmentName, _schematicBSBGL);
                            ini.InstructionInit(blockNode);
                            _subInstructions.Add(ini);
                            break;

                        case "out":
                            OutInstruction outi = new OutInstruction(_segmentName, _schematicBSBGL);
                            outi.InstructionInit(blockNode);
                            _subInstructions.Add(outi);
                            break;

                        case "in16":
                            In16Instruction in16i = new In16Instruction(_segmentName, _schematicBSBGL);
                            in16i.InstructionInit(blockNode);
                            _subInstructions.Add(in16i);
                            break;

                        case "out16":
                            Out16Instruction out16i = new Out16Instruction(_segmentName, _schematicBSBGL);
                            out16i.InstructionInit(blockNode);
                            _subInstructions.Add(out16i);
                            break;

                        case "journal":
                             JournalInstruction jori = new JournalInstruction(_segmentName, _schematicBSBGL);
                             jori.InstructionInit(blockNode);
                             _subInstructions.Add(jori);
                            break;
                        case "journalA":
                            AvaryJournalInstruction ajori = new AvaryJournalInstruction(_segmentName, _schematicBSBGL);
                            ajori.InstructionInit(blockNode);
                            _subInstructions.Add(ajori);
                            break;

                        case "T":
                            TimerInstruction ti = new TimerInstruction(_segmentName, _schematicBSBGL);
                            ti.InstructionInit(blockNode);
                            _subInstructions.Add(ti);
                            break;

                        case "~":
                            NotInstruction noti = new NotInstruction(_segmentName, _schematicBSBGL);
                            noti.InstructionInit(blockNode);
                            _subInstructions.Add(noti);
                            break;

                        case "+":
                            PlusInstruction pi = new PlusInstruction(_segmentName, _schematicBSBGL);
                            pi.InstructionInit(blockNode);
                            _subInstructions.Add(pi);
                            break;

                        case "-":
                            MinusInstruction mi = new MinusInstruction(_segmentName, _schematicBSBGL);
                            mi.InstructionInit(blockNode);
                            _subInstructions.Add(mi);
                            break;

                        case ">":
                            MoreInstruction bi = new MoreInstruction(_segmentName, _schematicBSBGL);
                            bi.InstructionInit(blockNode);
                            _subInstructions.Add(bi);
                            break;

                        case "<":
                            LessInstruction li = new LessInstruction(_segmentName, _schematicBSBGL);
                            li.InstructionInit(blockNode);
                            _subInstructions.Add(li);
                            break;


                        case "RST": //16 bit SR trigger
                            RstInstruction rsti = new RstInstruction(_segmentName, _schematicBSBGL);
                            rsti.InstructionInit(blockNode);
                            _subInstructions.Add(rsti);
                            break;

                        case "SRT": //SR trigger
                            SrtInstruction srti = new SrtInstruction(_segmentName, _schematicBSBGL);
                            srti.InstructionInit(blockNode);
                            _subInstructions.Add(srti);
                            break;

                        case "MS": //Select 
                            MuxInstruction msi = new MuxInstruction(_segmentName, _schematicBSBGL);
                            msi.InstructionInit(blockNode);
                            _subInstructions.Add(msi);
                            break;

                        case "max": //max 
                            MaxInstruction maxi = new MaxInstruction(_segmentName, _schematicBSBGL);
                            maxi.InstructionInit(blockNode);
                            _subInstructions.Add(maxi);
                            break;

                        case "min": //min 
                            MinInstruction mini = new MinInstruction(_segmentName, _schematicBSBGL);
                            mini.InstructionInit(blockNode);
                            _subInstructions.Add(mini);
                            break;

                        case "MUL": //mul 
                            MulInstruction muli = new MulInstruction(_segmentName, _schematicBSBGL);
                            muli.InstructionInit(blockNode);
                            _subInstructions.Add(muli);
                            break;

                        case "DIV": //div 
                            DivInstruction divi = new DivInstruction(_segmentName, _schematicBSBGL);
                            divi.InstructionInit(blockNode);
                            _subInstructions.Add(divi);
                            break;

                        case "MS16": //Select 
                            Mux16Instruction ms16i = new Mux16Instruction(_segmentName, _schematicBSBGL);
                            ms16i.InstructionInit(blockNode);
                            // RevreshConst runs only after InstructionInit has loaded the block's
                            // pins and user data; only MS16 and D blocks get this step.
                            ms16i.RevreshConst();
                            _subInstructions.Add(ms16i);
                            break;

                        case "D": //Дешифратор
                            DeshInstruction di = new DeshInstruction(_segmentName, _schematicBSBGL);
                            di.InstructionInit(blockNode);
                            di.RevreshConst();
                            _subInstructions.Add(di);
                            break;

                        // A type string with no case adds nothing, so that block produces no code.
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Passes the update to every child in list order. For VarInstruction this copies the value
        /// of its allocated memory cell to the schematic variable of the same name, so Locate must
        /// have run first.
        /// </summary>
        public override void UpdateValue()
        {
            foreach (var inst in _subInstructions)
            {
                inst.UpdateValue();
            }
        }
    }

    /// <summary>
    /// Класс для хранения информации о подключении функционального элемента к входам или выходам
    /// </summary>
    class PinData
    {
        /// <summary>
        /// Signal name; GetAddress prefixes it with the segment name to find the memory object.
        /// </summary>
        public string _name;     // имя сигнала
        /// <summary>
        /// Compared with "direct". Any other text, including null, makes the generators set bit 15
        /// or print "!".
        /// </summary>
        public string _option;   // прямой или инверсный выход

        /// <summary>
        /// dir receives the fourth Pin attribute read in BlockInstruction.InstructionInit.
        /// </summary>
        public PinData(string name, string dir) // Конструктор
        {
            _name = name;
            _option = dir;
        }
    }
}
