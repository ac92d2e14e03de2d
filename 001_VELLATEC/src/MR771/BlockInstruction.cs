/*
 * Turns each schematic function block into 16-bit machine words and one line of assembly text for
 * the device logic program. BlockInstruction reads a block's pins and user properties from its XML
 * node. Locate reserves a CODE region of _blockSize words in MemManager, and GetAddress finds each
 * pin's signal in memory under the same segment-prefixed naming. Derived classes fix or compute
 * _blockSize, then GenerateBin writes an opcode word, parameter words and pin addresses, while
 * GenerateAsm prints the same operands as text. The calls must run in order: InstructionInit, then
 * Locate for every object, then generation, because a pin resolves to an address only once its
 * signal has been allocated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Runtime.InteropServices;
using Unicon.Common.Connection;
using VELLATEC.HelperClasses;

namespace VELLATEC.MR771
{
    /// <summary>
    /// Базовый класс для инструкций, которые ассоциируются с функциональным блоком
    /// </summary>
    internal class BlockInstruction : InstructionsBase
    {
        /// <summary>
        /// Schematic object passed in by the creator; HeaderInstruction and ExitInstruction pass
        /// null here.
        /// </summary>
        protected SchematicSystem _schematicBSBGL;  // объект Схематик
        /// <summary>
        /// Number of 16-bit words that Locate reserves and GenerateBin fills;
        /// SimpleLogicInstruction can set it only after InstructionInit has counted the inputs.
        /// </summary>
        protected int _blockSize;                   // размер функционального блока, в словах (16-разрядных словах)
        
        //Список входных и выходных пинов, содержит экземпляры PinData
        protected Dictionary<int, PinData> inputs = new Dictionary<int, PinData>();
        /// <summary>
        /// Pins are keyed by their number from the XML. The generators index them as 1..Count, so
        /// numbering must start at 1 with no gaps or a KeyNotFoundException follows. Single-signal
        /// blocks encode only pin 1.
        /// </summary>
        protected Dictionary<int, PinData> outputs = new Dictionary<int, PinData>();

        //Получение списка параметров элемента, ищутся по типу "Пользовательское данные", например константы для 16-битных функций
        protected Dictionary<string, string> _userData = new Dictionary<string, string>();

        public BlockInstruction(string sName, SchematicSystem schem)
            : base(sName)
        {
            // Subclass constructors run after this and overwrite the 0 with their own size.
            _blockSize = 0;
            _schematicBSBGL = schem;
        }
        public override void Locate(ref MemManager mm) // Размещение
        {
            // The region is named segment plus "_" plus name. GenerateAsm prints its Addr and
            // GetBinSize reports its Size, so both need this call to have run first.
            _memObject = mm.Allocate(MEMTYPE.CODE, _blockSize, _segmentName + "_" + name);
        }

        /// <summary>
        /// Fills inputs, outputs and _userData from the block's XML node. It uses Dictionary.Add,
        /// so a repeated pin number on one side, or a repeated property name, throws
        /// ArgumentException.
        /// </summary>
        public virtual void InstructionInit(XmlNode blockNode)
        {
            //Пины
            XmlNodeList nl = blockNode.SelectNodes("PinData");
            foreach (XmlNode node in nl)
            {
                // Pin attributes are read by position, not by name: 0 is the signal name, 1 the
                // pin number, 2 the side and 3 the option.
                XmlNodeList pins = node.SelectNodes("Pin");
                foreach (XmlNode pin in pins)
                {
                    //Если тип подключения "left", то добавляем в inputs, иначе в outputs
                    if (pin.Attributes[2].Value == "left")
                    {
                        // Pin number text must parse as an integer, or Convert.ToInt32 throws
                        // FormatException.
                        inputs.Add(Convert.ToInt32(pin.Attributes[1].Value), 
                            new PinData(pin.Attributes[0].Value, pin.Attributes[3].Value));
                    }
                    else
                    {
                        outputs.Add(Convert.ToInt32(pin.Attributes[1].Value), 
                            new PinData(pin.Attributes[0].Value, pin.Attributes[3].Value));
                    }
                }
            }

            // Чтение полей type="UserData"
            XmlNodeList unl = blockNode.SelectNodes("UserData");
            foreach (XmlNode node in unl)
            {
                XmlNodeList props = node.SelectNodes("Prop");
                foreach (XmlNode prop in props)
                {
                    // Attribute 0 is the property key (the subclasses read inOutType, baseNum,
                    // const, shiftR and ustavkaVozvr) and attribute 1 its value. Values are kept
                    // as text and converted only when a generator reads them.
                    _userData.Add(prop.Attributes[0].Value, prop.Attributes[1].Value);
                }
            }
        }

        // Функция возвращает адрес по пину
        protected ushort GetAddress(MemManager mm, PinData pinData)
        {
            // Builds the lookup name as segment plus "_" plus signal name, the same pattern
            // VarInstruction.Locate uses when it allocates a variable's DATA word.
            MemObject obj = mm.FindObject(_segmentName + "_" + pinData._name);
            // A signal with no allocated object yields 0xFFFF instead of an address.
            return obj != null ? (ushort)(obj.Addr) : (ushort)0xFFFF;
        }

        //Получение размера
        public override int GetBinSize()
        {
            // Reads the size of the region Locate allocated, so Locate must have run first.
            return _memObject.Size;
        }
    }

    #region HeaderInstruction
    /// <summary>
    /// Блок заголовка, генерируемый всегда в начале схемы
    /// </summary>
    class HeaderInstruction : BlockInstruction
    {
        /// <summary>
        /// Compared against version thresholds in GenerateBin to pick the signature text.
        /// </summary>
        private readonly double _version;
        private string _devName;

        public HeaderInstruction(string sName, string devName, double version)
            : base(sName, null)
        {
            _devName = devName;
            _version = version;
            // The header is 10 fixed words plus the optional header struct measured in words.
            // Marshal.SizeOf gives bytes, so it is halved; a 44-byte struct would give 10 + 22 =
            // 32 words.
            _blockSize = 10 + (ushort)(Marshal.SizeOf(typeof(AouthdrStruct)) / 2) ;  //10 заголовочных полей + 1 опциональный
        }

        /// <summary>
        /// Signature texts for the optional header, packed two ASCII characters per word.
        /// GenerateBin chooses one by device name and version.
        /// </summary>
        private const string MR771_HDR1 = "MR771 LOGIKA PROG VER. 00001 SUBVER. 00001  ";
        private const string MR771_HDR2 = "MR771 LOGIKA PROG VER. 00001 SUBVER. 00002  ";
        private const string MR761OBR_HDR = "MR761OBR LOG PROG VER. 00001 SUBVER. 00001  ";
        private const string MR761_HDR = "MR76X LOGIKA PROG VER. 00001 SUBVER. 00001  ";
        private const string MR801_HDR = "MR801 LOGIKA PROG VER. 00001 SUBVER. 00001  ";
        private const string MR901_HDR = "MR901 LOGIKA PROG VER. 00001 SUBVER. 00001  ";
        private const string MR761OBRNEW_HDR = "MR761OBR LOGIKA PROG VER. 00001 SUBVER 00002  ";

        /// <summary>
        /// Builds the header words: word 0 holds 1234, word 8 holds the optional header size in
        /// bytes, the other fixed words stay 0, and the signature text starts at word 10.
        /// </summary>
        public override ushort[] GenerateBin(MemManager mm)
        {
            ushort[] ret = new ushort[_blockSize];
            ret[0] = 1234; //идентификатор схемы I16
            ret[1] = 0;    // 32бит
            ret[2] = 0;
            ret[3] = 0;       //время компиляции
            ret[4] = 0;          //дата компиляции
            ret[5] = 0;       //контрольная сумма схемы
            ret[6] = 0;       //смещение в байтах от начала схемы логики I16
            ret[7] = 0;       //размер схемы логики I16 в байтах  
            // This byte count also sets how many signature words the loop below writes.
            ret[8] = (ushort)Marshal.SizeOf(typeof(AouthdrStruct));       //размер опционального заголовка С16
            ret[9] = 0;       // контрольная сумма С16
            // Default signature, kept for MR771 below version 1.02 and for any device name the
            // switch does not list.
            string aoutHeader = MR771_HDR1;


            switch (_devName)
            {
                case "MR771":
                    // MR771 at version 1.02 or later switches to the SUBVER 00002 text; 1.01 keeps
                    // the default.
                    if (_version >= 1.02) aoutHeader = MR771_HDR2;
                    break;
                case "MR761OBR":
                    // MR761OBR picks its text by version range. Below 3.00 (say 2.5) it gets the
                    // old OBR text, 3.12 or above gets the shared MR76X text, and 3.00 up to below
                    // 3.12 (say 3.05) gets the newer OBR text.
                    if (_version < 3.00)
                    {
                        aoutHeader = MR761OBR_HDR;
                    }  
                    else if (_version >= 3.12)
                    {
                        aoutHeader = MR761_HDR;
                    }
                    else
                    {
                        aoutHeader = MR761OBRNEW_HDR;
                    }
                        
                    break;
                // MR761, MR762, MR763 and MR741 all share the MR76X text, and MR901 and MR902
                // share the MR901 text.
                case "MR761":
                    aoutHeader = MR761_HDR;
                    break;
                case "MR762":
                    aoutHeader = MR761_HDR;
                    break;
                case "MR763":
                    aoutHeader = MR761_HDR;
                    break;
                case "MR741":
                    aoutHeader = MR761_HDR;
                    break;
                case "MR801":
                    aoutHeader = MR801_HDR;
                    break;
                case "MR901":
                    aoutHeader = MR901_HDR;
                    break;
                case "MR902":
                    aoutHeader = MR901_HDR;
                    break;
                default:
                    break;
            }

            // ASCII encoding gives one byte per character, so a 44-character signature yields 44
            // bytes.
            byte[] text_bytes = System.Text.Encoding.ASCII.GetBytes(aoutHeader);
            // Writes ret[8]/2 words after the 10 fixed words, so the byte array must hold at least
            // ret[8] bytes for the indexing below.
            for (int i = 0; i < ret[8] / 2; i++ )
            {
                // Each word combines a character pair, passing the odd-index byte first. For the
                // MR771 text, i = 0 passes 'R' (index 1) and then 'M' (index 0).
                ret[10 + i] = Common.TOWORD(text_bytes[2 * i + 1], text_bytes[2 * i]);
            }

            return ret;
        }

    }
    #endregion

    #region IN/OUT Instructions
    /// <summary>
    /// Блок входа, настраивается выбором соотвествующего Input-block из Схематика.
    /// </summary>
    class InInstruction : BlockInstruction
    {
        public InInstruction(string sName, SchematicSystem schem)
            : base(sName, schem)
        {
            _blockSize = 3;
        }
        /// <summary>
        /// Prints LDIN with each output's signal name, its address in four hex digits and the
        /// inOutType value. For example, output A at 0x0012 with inOutType 5 prints
        /// "LDIN(A:0x0012,5);".
        /// </summary>
        public override string GenerateAsm(MemManager mm)
        {
            string sLine = "CODE 0x" + _memObject.Addr.ToString("X4") + ": LDIN(";
            for (int i = 1; i <= outputs.Count; i++)
            {
                sLine += outputs[i]._name + ":0x" + GetAddress(mm, outputs[i]).ToString("X4");

                //Заполнение "номера группы "
                sLine += "," + _userData["inOutType"];
            }
            sLine += ");\n";
            return sLine;
        }

        /// <summary>
        /// Emits three words: the load opcode chosen from baseNum, the inOutType number, and the
        /// address of output pin 1. A non-numeric baseNum or inOutType throws during conversion,
        /// and a baseNum outside 0..4 leaves word 0 at 0.
        /// </summary>
        public override ushort[] GenerateBin(MemManager mm)
        {
            ushort[] ret = new ushort[_blockSize];

            switch (Convert.ToInt32(_userData["baseNum"]))
            {
                case 0:
                    ret[0] = (ushort)AoutPseLobj.LDIN;
                    break;
                case 1:
                    ret[0] = (ushort)AoutPseLobj.XLDIN;
                    break;
                case 2:
                    // For baseNum 2 and 3 the opcode depends on the device. Names containing OBR
                    // at version 3.12 or later get LDINP and XLDINP. Other devices get the literal
                    // 4 for baseNum 2 and LDINP for baseNum 3. MR761OBR at 3.12 with baseNum 3
                    // therefore gives XLDINP.
                    if (mm.DeviceName.Contains("OBR") && (mm.DeviceVersion >= 3.12))
                    {
                        ret[0] = (ushort)AoutPseLobj.LDINP; // Обработка команд ЛДИНП и ХЛДИНП
                    }
                    else
                        ret[0] = 4;
                    break;
                case 3:
                    if (mm.DeviceName.Contains("OBR") && (mm.DeviceVersion >= 3.12))
                    {
                        ret[0] = (ushort)AoutPseLobj.XLDINP; // Обработка команд ЛДИНП и ХЛДИНП
                    }
                    else
                        ret[0] = (ushort)AoutPseLobj.LDINP;
                    break;
                case 4:
                    ret[0] = (ushort)AoutPseLobj.XLDINP;
                    break;
            }
            // Convert.ToUInt16 throws OverflowException for values outside 0..65535.
            ret[1] = Convert.ToUInt16(_userData["inOutType"]);
            // Only output pin 1 is encoded.
            ret[2] = GetAddress(mm, outputs[1]);

            return ret;
        }
    }

    /// <summary>
    /// Блок выхода, настраивается выбором соотвествующего Output-block из Схематика.
    /// </summary>
    class OutInstruction : BlockInstruction
    {
        public OutInstruction(string sName, SchematicSystem schem)
            : base(sName, schem)
        {
            _blockSize = 3;
        }
        public override string GenerateAsm(MemManager mm)
        {
            // Same text layout as InInstruction, but it walks the inputs, since an output block
            // consumes a signal.
            string sLine = "CODE 0x" + _memObject.Addr.ToString("X4") + ": SVOUT(";
            for (int i = 1; i <= inputs.Count; i++)
            {
                sLine += inputs[i]._name + ":0x" + GetAddress(mm, inputs[i]).ToString("X4");
                //Заполнение "номера группы "
                sLine += "," + _userData["inOutType"];
            }
            sLine += ");\n";
            return sLine;
        }

        public override ushort[] GenerateBin(MemManager mm)
        {
            ushort[] ret = new ushort[_blockSize];

            // Mirrors InInstruction with a fixed opcode: word 1 is the inOutType number and word 2
            // the address of input pin 1.
            ret[0] = (ushort)AoutPseLobj.SVOUT;
            ret[1] = Convert.ToUInt16(_userData["inOutType"]);
            ret[2] = GetAddress(mm, inputs[1]);

            return ret;
        }
    }

    /// <summary>
    /// Вствка инструкции записи в журнал.
    /// </summary>
    class JournalInstruction : BlockInstruction
    {
        public JournalInstruction(string sName, SchematicSystem schem)
            : base(sName, schem)
        {
            _blockSize = 4;
        }
        public override string GenerateAsm(MemManager mm)
        {
            string sLine = "CODE 0x" + _memObject.Addr.ToString("X4") + ": SYSJOURNAL(";
            for (int i = 1; i <= inputs.Count; i++)
            {
                sLine += inputs[i]._name + ":0x" + GetAddress(mm, inputs[i]).ToString("X4");
                //Заполнение "номера группы "
                sLine += "," + _userData["inOutType"];
            }
            sLine += ");\n";
            return sLine;
        }

        public override ushort[] GenerateBin(MemManager mm)
        {
            ushort[] ret = new ushort[_blockSize];

            // Unlike SVOUT, the signal address comes before the inOutType number here, and a
            // fourth word holds the constant 1.
            ret[0] = (ushort)AoutPseLobj.SYSJOURNAL;
            ret[1] = GetAddress(mm, inputs[1]);
            ret[2] = Convert.ToUInt16(_userData["inOutType"]);
            ret[3] = 1;
            return ret;
        }
    }

    /// <summary>
    /// Вствка инструкции записи в Аварийный журнал.
    /// </summary>
    class AvaryJournalInstruction : BlockInstruction
    {
        public AvaryJournalInstruction(string sName, SchematicSystem schem)
            : base(sName, schem)
        {
            _blockSize = 4;
        }
        public override string GenerateAsm(MemManager mm)
        {
            string sLine = "CODE 0x" + _memObject.Addr.ToString("X4") + ": ALMJOURNAL(";
            for (int i = 1; i <= inputs.Count; i++)
            {
                sLine += inputs[i]._name + ":0x" + GetAddress(mm, inputs[i]).ToString("X4");
                //Заполнение "номера группы "
                sLine += "," + _userData["inOutType"];
            }
            sLine += ");\n";
            return sLine;
        }

        public override ushort[] GenerateBin(MemManager mm)
        {
            ushort[] ret = new ushort[_blockSize];

            // Same four-word layout as JournalInstruction; only the opcode differs.
            ret[0] = (ushort)AoutPseLobj.ALM_JOURNAL;
            ret[1] = GetAddress(mm, inputs[1]);
            ret[2] = Convert.ToUInt16(_userData["inOutType"]);
            ret[3] = 1;
            return ret;
        }
    }

    /// <summary>
    /// 16-битный вход
    /// </summary>
    class In16Instruction : BlockInstruction
    {
        public In16Instruction(string sName, SchematicSystem schem)
            : base(sName, schem)
        {
            _blockSize = 3;
        }
        public override string GenerateAsm(MemManager mm)
        {
            // The mnemonic embeds the baseNum text directly: baseNum "1" prints LDIN116 and "2"
            // prints LDIN216.
            string sLine = string.Format("CODE 0x{0}: LDIN{1}16(", _memObject.Addr.ToString("X4"), _userData["baseNum"]);
            // For baseNum 2 the operand is the const property instead of inOutType. baseNum is
            // parsed inside the loop, so a non-numeric value throws here.
            for (int i = 1; i <= outputs.Count; i++)
            {
                sLine += outputs[i]._name + ":0x" + GetAddress(mm, outputs[i]).ToString("X4");
                // Различные типы входов для 16-битных функциональных элементов 
                if (Convert.ToUInt16(_userData["baseNum"]) == 2)
                    sLine += "," + _userData["const"];
                else
                    sLine += "," + _userData["inOutType"];
            }
            sLine += ");\n";
            return sLine;
        }

        public override ushort[] GenerateBin(MemManager mm)
        {
            ushort[] ret = new ushort[_blockSize];

            // baseNum selects a channel load (0 or 1, taking inOutType) or a constant load (2,
            // taking const). Any other value leaves words 0 and 1 at 0.
            switch (Convert.ToUInt16(_userData["baseNum"]))
            {
                //Входы привязаны к каналам 
                case 0:
                    ret[0] = (ushort)AoutPseLobj.LDIN16;
                    ret[1] = Convert.ToUInt16(_userData["inOutType"]);
                    break;
                case 1:
                    ret[0] = (ushort)AoutPseLobj.XLDIN16;
                    ret[1] = Convert.ToUInt16(_userData["inOutType"]);
                    break;
                case 2:
                    //Входы задаются константами
                    try
                    {
                        // The opcode is set before the conversion. A const that fails to parse or
                        // overflows therefore still yields LDINK with a value word of 0; const
                        // "70000" gives LDINK, 0.
                        ret[0] = (ushort)AoutPseLobj.LDINK;
                        ret[1] = Convert.ToUInt16(_userData["const"]);
                    }
                    catch (Exception)
                    {
                        ret[1] = 0;
                    }
                    break;
            }
            // Output pin 1 receives the loaded 16-bit value in all three modes.
            ret[2] = GetAddress(mm, outputs[1]);

            return ret;
        }
    }

    /// <summary>
    /// 16-битный выход
    /// </summary>
    class Out16Instruction : BlockInstruction
    {
        public Out16Instruction(string sName, SchematicSystem schem)
            : base(sName, schem)
        {
            _blockSize = 3;
        }
        public override string GenerateAsm(MemManager mm)
        {
            string sLine = "CODE 0x" + _memObject.Addr.ToString("X4") + ": SVOUT16(";
            for (int i = 1; i <= inputs.Count; i++)
            {
                sLine += inputs[i]._name + ":0x" + GetAddress(mm, inputs[i]).ToString("X4");
                // Заполнение "номера группы"
                sLine += "," + _userData["inOutType"];
            }
            sLine += ");\n";
            return sLine;
        }

        public override ushort[] GenerateBin(MemManager mm)
        {
            ushort[] ret = new ushort[_blockSize];

            // Same three-word layout as OutInstruction, with the 16-bit store opcode.
            ret[0] = (ushort)AoutPseLobj.SVOUT16;
            ret[1] = Convert.ToUInt16(_userData["inOutType"]);
            ret[2] = GetAddress(mm, inputs[1]);

            return ret;
        }
    }

    #endregion

    #region Logic Instructions
    /// <summary>
    /// Вставка инструкции И. На выходе дает И для каждого входа. При практическом воспроизведении токов нет, это сделано для симметрии
    /// с уровнем Схематик.
    /// </summary>
    class SimpleLogicInstruction : BlockInstruction
    {
        /// <summary>
        /// Base opcode; GenerateBin adds the input count into the high byte.
        /// </summary>
        protected ushort BinCode;   // бинарный код данного функционального элемента
        /// <summary>
        /// Mnemonic printed by GenerateAsm. Subclasses set both this and BinCode in their
        /// constructors.
        /// </summary>
        protected string AsmCode = "";

        public SimpleLogicInstruction(string sName, SchematicSystem schem)
            : base(sName, schem)
        {
             // The real size is unknown until the XML pins are read.
             _blockSize = 0;
        }
        // Определяем размер по количеству входов, каждому входу выделяем 1 слово
        public override void InstructionInit(XmlNode blockNode)
        {
            base.InstructionInit(blockNode);
            // Adds the opcode word and the output word to one word per input. For example, 3
            // inputs give 5 words, which Locate then reserves.
            _blockSize = inputs.Count + 2;
        }
        public override string GenerateAsm(MemManager mm)
        {
            // The text form starts with the mnemonic and the input count, then lists pins, e.g.
            // "AND(2,A:0x0010,!B:0x0011,Q:0x0012);".
            string sLine = "CODE 0x" + _memObject.Addr.ToString("X4") + ": " + AsmCode
                            +"(" + inputs.Count.ToString();
            for (int i = 1; i <= inputs.Count; i++)
            {
               sLine += ",";
               if (inputs[i]._option != "direct")         // если используется инвертирование входного сигнала
               {
                   sLine += "!";
               }              
               sLine += inputs[i]._name;
               sLine += ":0x" + GetAddress(mm, inputs[i]).ToString("X4");
            }
            for (int i = 1; i <= outputs.Count; i++)
            {
                sLine += ",";
                if (outputs[i]._option != "direct")   // если используется инвертирование выходного сигнала
                {
                    sLine += "!";
                }                
                sLine += outputs[i]._name;
                sLine += ":0x" + GetAddress(mm, outputs[i]).ToString("X4"); 
            }
            sLine += ");\n";
            return sLine;
        }

        public override ushort[] GenerateBin(MemManager mm)
        {
            ushort[] ret = new ushort[_blockSize];

            // The high byte holds the input count and the low byte the base opcode, so 3 inputs
            // add 0x300.
            ret[0] = (ushort)(BinCode + inputs.Count * 0x100);
            // Word 1 is the address of output pin 1 only. Bit 15 carries the inversion flag, so
            // the address itself must fit in the lower 15 bits.
            ret[1] = GetAddress(mm, outputs[1]);
            if (outputs[1]._option != "direct")         // если используется инвертирование выходного сигнала
            {
                ret[1] |= 0x8000;
            }                
            for (int i = 1; i <= inputs.Count; i++)
            {
                // Input i goes to word 1 + i, so inputs fill words 2 through Count + 1, matching
                // the size set in InstructionInit.
                ret[1 + i] = GetAddress(mm, inputs[i]);
                if (inputs[i]._option != "direct")       // если используется инвертирование входного сигнала
                {
                    ret[1 + i] |= 0x8000;
                }                
                    
            }

            return ret;
        }
    }
    /// <summary>
    /// Инструкция И
    /// </summary>
    class AndInstruction : SimpleLogicInstruction
    {
        public AndInstruction(string sName, SchematicSystem schem)
            : base(sName, schem)
        {
            AsmCode = "AND";
            BinCode = (ushort)AoutPseLobj.AND;
        }
    }

    /// <summary>
    /// Инструкция ИЛИ
    /// </summary>
    class OrInstruction : SimpleLogicInstruction
    {
        public OrInstruction(string sName, SchematicSystem schem)
            : base(sName, schem)
        {
            AsmCode = "OR";
            BinCode = (ushort)AoutPseLobj.OR;
        }
    }

    /// <summary>
    /// Инструкция Искл. ИЛИ
    /// </summary>
    class XorInstruction : SimpleLogicInstruction
    {
        public XorInstruction(string sName, SchematicSystem schem)
            : base(sName, schem)
        {
            AsmCode = "XOR";
            BinCode = (ushort)AoutPseLobj.XOR;
        }
    }

    /// <summary>
    /// Инструкция NOT
    /// </summary>
    class NotInstruction : BlockInstruction
    {
        public NotInstruction(string sName, SchematicSystem schem)
            : base(sName, schem)
        {
            _blockSize = 3;
        }

        public override string GenerateAsm(MemManager mm)
        {
            // NOT is printed as a MOV whose destination is marked inverted.
            string sLine = "CODE 0x" + _memObject.Addr.ToString("X4") + ": MOV(";
            sLine += inputs[1]._name;
            sLine += ":0x" + GetAddress(mm, inputs[1]).ToString("X4");
            sLine += ",";
            sLine += "!";
            sLine += outputs[1]._name;
            sLine += ":0x" + GetAddress(mm, outputs[1]).ToString("X4");
            sLine += ");\n";
            return sLine;
        }

        public override ushort[] GenerateBin(MemManager mm)
        {
            ushort[] ret = new ushort[_blockSize];

            ret[0] = (ushort)AoutPseLobj.NOT;
            ret[1] = GetAddress(mm, outputs[1]);
            // Bit 15 on the output address is always set here; the pin's own option is not
            // consulted.
            ret[1] |= 0x8000;            
            ret[2] = GetAddress(mm, inputs[1]);
            return ret;
        }
    }
    /// <summary>
    /// Инструкция EXIT
    /// </summary>
    class ExitInstruction : SimpleLogicInstruction
    {
        public ExitInstruction(string sName)
            : base(sName, null)
        {
            AsmCode = "EXIT";
            BinCode = (ushort)AoutPseLobj.EXIT;
            // ProjectInstruction creates this instance without calling InstructionInit, so the
            // 1-word size set here is final and the pin lists stay empty.
            _blockSize = 1;
        }
        public override string GenerateAsm(MemManager mm)
        {
            string sLine = "CODE 0x" + _memObject.Addr.ToString("X4") + ": EXIT();\n";           
            return sLine;
        }

        public override ushort[] GenerateBin(MemManager mm)
        {
            ushort[] ret = new ushort[_blockSize];
            // A single opcode word, with no count and no operands.
            ret[0] = BinCode;
            return ret;
        }
    }
    /// <summary>
    /// Инструкция MAX
    /// </summary>
    class MaxInstruction : SimpleLogicInstruction
    {
        public MaxInstruction(string sName, SchematicSystem schem)
            : base(sName, schem)
        {
            AsmCode = "MAX";
            BinCode = (ushort)AoutPseLobj.MAX;
        }
    }
    /// <summary>
    /// Инструкция MIN
    /// </summary>
    class MinInstruction : SimpleLogicInstruction
    {
        public MinInstruction(string sName, SchematicSystem schem)
            : base(sName, schem)
        {
            AsmCode = "MIN";
            BinCode = (ushort)AoutPseLobj.MIN;
        }
    }
    /// <summary>
    /// Инструкция Сложения
    /// </summary>
    class PlusInstruction : SimpleLogicInstruction
    {
        public PlusInstruction(string sName, SchematicSystem schem)
            : base(sName, schem)
        {
            AsmCode = "ADD";
            BinCode = (ushort)AoutPseLobj.ADD;
        }
    }

    /// <summary>
    /// Инструкция Вычитания
    /// </summary>
    class MinusInstruction : SimpleLogicInstruction
    {
        public MinusInstruction(string sName, SchematicSystem schem)
            : base(sName, schem)
        {
            AsmCode = "SUB";
            BinCode = (ushort)AoutPseLobj.SUB;
        }
    }
    /// <summary>
    /// Инструкция умножения
    /// </summary>
    class MulInstruction : SimpleLogicInstruction
    {
        public MulInstruction(string sName, SchematicSystem schem)
            : base(sName, schem)
        {
            AsmCode = "MUL";
            BinCode = (ushort)AoutPseLobj.MUL;
        }

        public override ushort[] GenerateBin(MemManager mm)
        {
            ushort[] ret = new ushort[_blockSize];

            // Unlike the base class, the high byte carries the shiftR property rather than the
            // input count; shiftR 4 adds 0x400. The size still comes from the input count.
            ret[0] = (ushort)(BinCode + Convert.ToUInt16(_userData["shiftR"]) * 0x100);
            ret[1] = GetAddress(mm, outputs[1]);
            if (outputs[1]._option != "direct")         // если используется инвертирование выходного сигнала
            {
                ret[1] |= 0x8000;
            }                
            for (int i = 1; i <= inputs.Count; i++)
            {
                ret[1 + i] = GetAddress(mm, inputs[i]);
                if (inputs[i]._option != "direct")       // если используется инвертирование входного сигнала
                {
                    ret[1 + i] |= 0x8000;
                }                
            }
            return ret;
        }
    }
    /// <summary>
    /// Инструкция деления
    /// </summary>
    class DivInstruction : SimpleLogicInstruction
    {
        public DivInstruction(string sName, SchematicSystem schem)
            : base(sName, schem)
        {
            AsmCode = "DIV";
            BinCode = (ushort)AoutPseLobj.DIV;
        }
        public override ushort[] GenerateBin(MemManager mm)
        {
            ushort[] ret = new ushort[_blockSize];

            // This opcode word carries neither a count nor a shift in its high byte.
            ret[0] = BinCode;
            ret[1] = GetAddress(mm, outputs[1]);
            if (outputs[1]._option != "direct")         // если используется инвертирование выходного сигнала
            {
                ret[1] |= 0x8000;
            }  
            for (int i = 1; i <= inputs.Count; i++)
            {
                ret[1 + i] = GetAddress(mm, inputs[i]);
                if (inputs[i]._option != "direct")       // если используется инвертирование входного сигнала
                {
                    ret[1 + i] |= 0x8000;
                }  
                    
            }
            return ret;
        }
    }
    /// <summary>
    /// Инструкция сравнения
    /// </summary>
    class MoreInstruction : BlockInstruction
    {
        public MoreInstruction(string sName, SchematicSystem schem)
            : base(sName, schem)
        {
            // Six fixed words: opcode, output address, two input addresses, the ustavkaVozvr value
            // and a trailing 0. This layout holds for two inputs.
            _blockSize = 6;
        }
        public override ushort[] GenerateBin(MemManager mm)
        {
            ushort[] ret = new ushort[_blockSize];
            // shiftR goes into the high byte, as in MulInstruction.
            ret[0] = (ushort)(AoutPseLobj.MORE + Convert.ToUInt16(_userData["shiftR"]) * 0x100);
            ret[1] = GetAddress(mm, outputs[1]);
            if (outputs[1]._option != "direct")         // если используется инвертирование выходного сигнала
            {
                ret[1] |= 0x8000;
            }             
            for (int i = 1; i <= inputs.Count; i++)
            {
                ret[1 + i] = GetAddress(mm, inputs[i]);
                if (inputs[i]._option != "direct")      // если используется инвертирование входного сигнала
                {
                    ret[1 + i] |= 0x8000;
                }  
                    
            }
            // ustavkaVozvr is placed at fixed word 4 and word 5 is cleared, counted from the end
            // of the block.
            ret[_blockSize - 2] = Convert.ToUInt16(_userData["ustavkaVozvr"]);
            ret[_blockSize - 1] = 0;
            return ret;
        }
    }
    #endregion
}
