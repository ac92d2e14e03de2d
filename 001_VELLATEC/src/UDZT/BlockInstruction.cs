/*
 * Encodes UDZT logic blocks into device program words and decodes them back from a device image. A
 * block gets its pins and user properties from schematic XML through InstructionInit, reserves
 * _blockSize code words through Locate, and GenerateBin turns each pin into the data address of
 * the variable named after segment and pin in the MemManager. Decoding reads the same word
 * layouts, and PinFromWord names each address in a static map shared by all blocks until
 * SetDefaultSize clears it. Pins and user data must be filled before GenerateBin, and unallocated
 * variables encode as 0xFFFF.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using SchemeEditorSystem.descriptors;
using VELLATEC.HelperClasses;

namespace VELLATEC.UDZT
{
    /// <summary>
    /// Тип блока: младший байт первого слова блока.
    /// No file of the first commit gives these values. The word layouts of the UDZT blocks are the
    /// ones of the MR771 encoders beside them, so the codes are too: In 2/In_NE 3/In_PE 4 (the input
    /// bases 0-2), Digit 0x0B (RST; high byte 1 = SRT), Timer 0x0C, Mux 0x0D, Less 0x1E, Mux16 0x1F,
    /// Decod16 0x20 are written in the MR771 files; the others follow the order in which
    /// SourceInstruction.GetSubinstruction lists the types, one code after another between those
    /// known values (Out..Not after the inputs, Sjournal..More counting back from Less).
    /// </summary>
    enum BlockTypeDef : byte
    {
        /// <summary>
        /// Only the low byte holds the type; encoders put counts, shifts, timer types or the mask
        /// and addr fields in the higher bits of the same first word.
        /// </summary>
        In = 0x02,
        In_NE = 0x03,
        In_PE = 0x04,
        Out = 0x05,
        And = 0x06,
        Or = 0x07,
        Xor = 0x08,
        Not = 0x09,
        Digit = 0x0B,
        Timer = 0x0C,
        Mux = 0x0D,
        Sjournal = 0x11,
        Ajournal = 0x12,
        In16 = 0x13,
        In16_NE = 0x14,
        In16_PE = 0x15,
        Out16 = 0x16,
        Plus = 0x17,
        Minus = 0x18,
        Mul = 0x19,
        Div = 0x1A,
        Max = 0x1B,
        Min = 0x1C,
        More = 0x1D,
        Less = 0x1E,
        Mux16 = 0x1F,
        Decod16 = 0x20
    }

    /// <summary>
    /// Базовый класс функционального блока программы: пины (переменные), пользовательские данные,
    /// кодирование в слова программы и обратное чтение из образа устройства.
    /// </summary>
    class BlockInstruction : InstructionsBase
    {
        /// <summary>
        /// Marks an unconnected pin or a variable the memory manager does not know; decoding turns
        /// it back into no pin.
        /// </summary>
        private const ushort NoAddress = 0xFFFF;
        /// <summary>
        /// Bit 15 flags an inverse connection, leaving 15 bits for the data address.
        /// </summary>
        private const ushort Inverse = 0x8000;

        /// <summary>
        /// Имена переменных, найденных при чтении образа, по их адресу в памяти данных.
        /// </summary>
        private static readonly Dictionary<ushort, string> _varNames = new Dictionary<ushort, string>();

        protected SchematicSystem _schematicBSBGL;
        /// <summary>
        /// Words reserved by Locate; the blocks that build an array of this size write exactly this
        /// many words.
        /// </summary>
        protected int _blockSize;
        /// <summary>
        /// Keyed by pin number from the XML; encoders expect numbers starting at 1.
        /// </summary>
        protected Dictionary<int, PinData> inputs = new Dictionary<int, PinData>();
        protected Dictionary<int, PinData> outputs = new Dictionary<int, PinData>();
        /// <summary>
        /// Property values stay strings; UserWord turns them into words when encoding.
        /// </summary>
        protected Dictionary<string, string> _userData = new Dictionary<string, string>();

        /// <summary>
        /// AsmName is used only in the assembler text; TypeElem, PropType and Caption go into the
        /// library description.
        /// </summary>
        protected string AsmName = "";
        protected string TypeElem = "";
        protected string PropType = "";
        protected string Caption = "";

        public BlockInstruction(string sName, SchematicSystem schem) : base(sName)
        {
            _schematicBSBGL = schem;
        }

        /// <summary>
        /// Gives out the live map, not a copy.
        /// </summary>
        public static IDictionary<ushort, string> VarNames
        {
            get { return _varNames; }
        }

        /// <summary>
        /// Сброс перед чтением нового образа: переменные прошлого чтения забываются, размеры блоков
        /// задаются заново по кодам блоков.
        /// </summary>
        public static void SetDefaultSize()
        {
            // Clears only the shared variable-name map.
            _varNames.Clear();
        }

        /// <summary>
        /// Имена переменных образа в порядке их адресов.
        /// </summary>
        public static List<string> GetVarNamesList()
        {
            // Sorting by address puts var18 (address 18) before var256 (address 256), whatever the
            // order they were met while decoding.
            return new SortedDictionary<ushort, string>(_varNames).Values.ToList();
        }

        public int GetBlockSize()
        {
            return _blockSize;
        }

        /// <summary>
        /// Размер блока с переменным числом входов: код, выход и входы.
        /// </summary>
        public virtual void InitBlockSize(int inputsCount)
        {
            // Three inputs give 5 words: the code word, the output and three inputs.
            _blockSize = inputsCount + 2;
        }

        public virtual void RevreshConst()
        {
        }

        public virtual void InstructionInit(XmlNode blockNode)
        {
            // Attributes are read by position: the block's first attribute is its name; a pin's
            // are name, number, side and option in that order.
            instructionName = blockNode.Attributes[0].Value;
            foreach (XmlNode pinList in blockNode.SelectNodes("PinData"))
            {
                foreach (XmlNode pin in pinList.SelectNodes("Pin"))
                {
                    var pinData = new PinData(pin.Attributes[0].Value, pin.Attributes[3].Value);
                    // Pins on the left side are inputs, all others outputs; Add throws on a
                    // repeated pin number.
                    if (pin.Attributes[2].Value == "left")
                        inputs.Add(Convert.ToInt32(pin.Attributes[1].Value), pinData);
                    else
                        outputs.Add(Convert.ToInt32(pin.Attributes[1].Value), pinData);
                }
            }
            foreach (XmlNode userData in blockNode.SelectNodes("UserData"))
            {
                foreach (XmlNode prop in userData.SelectNodes("Prop"))
                {
                    // A repeated property key throws from Add.
                    _userData.Add(prop.Attributes[0].Value, prop.Attributes[1].Value);
                }
            }
        }

        public override void Locate(ref MemManager mm)
        {
            // The object is named segment_instruction and sized by _blockSize, so the size must be
            // set before this call.
            _memObject = mm.Allocate(MEMTYPE.CODE, _blockSize, segmentName + "_" + instructionName);
        }

        public override int GetBinSize()
        {
            // Valid only after Locate.
            return _memObject.Size;
        }

        /// <summary>
        /// Адрес переменной пина, с битом 15 для инверсного подключения.
        /// </summary>
        protected ushort PinWord(MemManager mm, PinData pinData, bool withInverse = true)
        {
            // Variables are looked up by the segment-qualified pin name.
            MemObject obj = mm.FindObject(segmentName + "_" + pinData._name);
            ushort address = obj != null ? (ushort)obj.Addr : NoAddress;
            // Only connected pins with an option other than the non-inverse one get bit 15:
            // address 0x0012 inverted gives 0x8012.
            if (withInverse && address != NoAddress && pinData._option != PinData.Option[false])
            {
                address |= Inverse;
            }
            return address;
        }

        /// <summary>
        /// Пин по слову образа: переменная по адресу (bit 15 - инверсия); null для неподключенного.
        /// </summary>
        protected static PinData PinFromWord(ushort word)
        {
            // 0xFFFF decodes as no pin; 0x8012 decodes as address 0x0012, named var18 if that
            // address is new, with the inverse option.
            if (word == NoAddress) return null;
            ushort address = (ushort)(word & ~Inverse);
            string name;
            // An address already seen keeps its first name, so pins sharing a variable stay
            // joined.
            if (!_varNames.TryGetValue(address, out name))
            {
                name = "var" + address;
                _varNames.Add(address, name);
            }
            return new PinData(name, PinData.Option[(word & Inverse) != 0]);
        }

        /// <summary>
        /// An unconnected word leaves any existing entry for that pin number unchanged.
        /// </summary>
        protected static void SetPin(Dictionary<int, PinData> pins, int number, ushort word)
        {
            PinData pin = PinFromWord(word);
            if (pin != null) pins[number] = pin;
        }

        public override string GenerateAsm(MemManager mm)
        {
            var args = new List<string>();
            // Inputs in pin order come first, then outputs, so a block at 0x0040 prints as CODE
            // 0x0040: AND(!a:0x0012,b:0x0013,y:0x0010); the printed address never carries bit 15.
            foreach (var pin in inputs.OrderBy(p => p.Key).Concat(outputs.OrderBy(p => p.Key)))
            {
                args.Add((pin.Value._option != PinData.Option[false] ? "!" : "") + pin.Value._name + ":0x" +
                         (PinWord(mm, pin.Value, false)).ToString("X4"));
            }
            // User properties follow the pins as key:value pairs.
            args.AddRange(_userData.Select(u => u.Key + ":" + u.Value));
            return "CODE 0x" + _memObject.Addr.ToString("X4") + ": " + AsmName + "(" + string.Join(",", args) + ");\n";
        }

        /// <summary>
        /// The base decodes nothing; each block type overrides it with its own word layout.
        /// </summary>
        public virtual void InstructionInitFromBin(ushort[] bin)
        {
        }

        /// <summary>
        /// Описание блока для схемы.
        /// </summary>
        public BlockDesc GetBlockDescOnInstruction(string device, double vers, string deviceConfig)
        {
            string name = Caption;
            // With an inOutType property the name becomes the caption followed by that value in
            // brackets, such as caption[5].
            if (_userData.ContainsKey("inOutType"))
            {
                name = string.Format("{0}[{1}]", Caption, _userData["inOutType"]);
            }
            // Only in/out and 16-bit in/out blocks get a group; the description holds its own copy
            // of the properties.
            return new BlockDesc
            {
                name = name,
                TypeElem = TypeElem,
                propType = PropType,
                description = Caption,
                group = PropType == "InOutElements" || PropType == "InOut16Elements" ? "Разъёмы" : string.Empty,
                userData = new Dictionary<string, string>(_userData)
            };
        }

        protected ushort UserWord(string key)
        {
            // Throws when the key is missing, the text is not a number, or the number is outside 0
            // to 65535.
            return Convert.ToUInt16(_userData[key]);
        }
    }

    #region Входы и выходы
    /// <summary>
    /// Вход: код по базе (0-2), номер сигнала, адрес переменной.
    /// </summary>
    class InInstruction : BlockInstruction
    {
        public InInstruction(string sName, SchematicSystem schem) : base(sName, schem)
        {
            _blockSize = 3;
            AsmName = "LDIN";
            TypeElem = "in";
            PropType = "InOutElements";
            Caption = "Вход";
        }

        public override ushort[] GenerateBin(MemManager mm)
        {
            // baseNum 0 to 2 selects code 2 to 4; the output address is written without the
            // inverse bit.
            return new[] { (ushort)((ushort)BlockTypeDef.In + UserWord("baseNum")), UserWord("inOutType"), PinWord(mm, outputs[1], false) };
        }

        public override void InstructionInitFromBin(ushort[] bin)
        {
            // Code 4 decodes as baseNum 2.
            _userData["baseNum"] = (bin[0] - (ushort)BlockTypeDef.In).ToString();
            _userData["inOutType"] = bin[1].ToString();
            SetPin(outputs, 1, bin[2]);
        }
    }

    /// <summary>
    /// Выход: код, номер сигнала, адрес переменной.
    /// </summary>
    class OutInstruction : BlockInstruction
    {
        public OutInstruction(string sName, SchematicSystem schem) : base(sName, schem)
        {
            _blockSize = 3;
            AsmName = "SVOUT";
            TypeElem = "out";
            PropType = "InOutElements";
            Caption = "Выход";
        }

        public override ushort[] GenerateBin(MemManager mm)
        {
            // The input address is written without the inverse bit.
            return new[] { (ushort)BlockTypeDef.Out, UserWord("inOutType"), PinWord(mm, inputs[1], false) };
        }

        public override void InstructionInitFromBin(ushort[] bin)
        {
            _userData["inOutType"] = bin[1].ToString();
            SetPin(inputs, 1, bin[2]);
        }
    }

    /// <summary>
    /// Запись в журнал: код, адрес переменной, номер сообщения, 1.
    /// </summary>
    class SysJournalInstruction : BlockInstruction
    {
        /// <summary>
        /// Assigned by the field initialiser and replaced in AlmJournalInstruction's constructor,
        /// which runs after it.
        /// </summary>
        protected BlockTypeDef Code = BlockTypeDef.Sjournal;

        public SysJournalInstruction(string sName, SchematicSystem schem) : base(sName, schem)
        {
            _blockSize = 4;
            AsmName = "SYSJOURNAL";
            TypeElem = "journal";
            PropType = "InOutElements";
            Caption = "Журнал системы";
        }

        public override ushort[] GenerateBin(MemManager mm)
        {
            // The last word is always 1; decoding does not read it.
            return new[] { (ushort)Code, PinWord(mm, inputs[1], false), UserWord("inOutType"), (ushort)1 };
        }

        public override void InstructionInitFromBin(ushort[] bin)
        {
            SetPin(inputs, 1, bin[1]);
            _userData["inOutType"] = bin[2].ToString();
        }
    }

    class AlmJournalInstruction : SysJournalInstruction
    {
        public AlmJournalInstruction(string sName, SchematicSystem schem) : base(sName, schem)
        {
            // Only the code and the labels differ; the word layout is inherited.
            Code = BlockTypeDef.Ajournal;
            AsmName = "ALMJOURNAL";
            TypeElem = "journalA";
            Caption = "Журнал аварий";
        }
    }

    /// <summary>
    /// 16-разрядный вход: код по базе (0-2), номер сигнала или константа (база 2), адрес.
    /// </summary>
    class In16Instruction : BlockInstruction
    {
        public In16Instruction(string sName, SchematicSystem schem) : base(sName, schem)
        {
            _blockSize = 3;
            AsmName = "LDIN16";
            TypeElem = "in16";
            PropType = "InOut16Elements";
            Caption = "Вход16";
        }

        private string ValueKey
        {
            // Base 2 stores a constant under const; other bases store a signal number under
            // inOutType.
            get { return _userData["baseNum"] == "2" ? "const" : "inOutType"; }
        }

        public override ushort[] GenerateBin(MemManager mm)
        {
            // baseNum 0 to 2 selects codes 0x13 to 0x15.
            return new[] { (ushort)((ushort)BlockTypeDef.In16 + UserWord("baseNum")), UserWord(ValueKey), PinWord(mm, outputs[1], false) };
        }

        public override void InstructionInitFromBin(ushort[] bin)
        {
            // baseNum has to be stored before ValueKey is read on the next line, or the lookup
            // throws.
            _userData["baseNum"] = (bin[0] - (ushort)BlockTypeDef.In16).ToString();
            _userData[ValueKey] = bin[1].ToString();
            SetPin(outputs, 1, bin[2]);
        }
    }

    class Out16Instruction : BlockInstruction
    {
        public Out16Instruction(string sName, SchematicSystem schem) : base(sName, schem)
        {
            _blockSize = 3;
            AsmName = "SVOUT16";
            TypeElem = "out16";
            PropType = "InOut16Elements";
            Caption = "Выход16";
        }

        public override ushort[] GenerateBin(MemManager mm)
        {
            // Same layout as the discrete output, with the 16-bit code.
            return new[] { (ushort)BlockTypeDef.Out16, UserWord("inOutType"), PinWord(mm, inputs[1], false) };
        }

        public override void InstructionInitFromBin(ushort[] bin)
        {
            _userData["inOutType"] = bin[1].ToString();
            SetPin(inputs, 1, bin[2]);
        }
    }
    #endregion

    #region Логические и арифметические блоки
    /// <summary>
    /// Блок с N входами: код + N * 0x100, выход, входы по номерам пинов.
    /// </summary>
    class SimpleLogicInstruction : BlockInstruction
    {
        /// <summary>
        /// Set by each subclass constructor.
        /// </summary>
        protected BlockTypeDef Code;

        public SimpleLogicInstruction(string sName, SchematicSystem schem) : base(sName, schem)
        {
            // No size here: InstructionInit derives it from the number of inputs.
            PropType = "MultInp2Out";
        }

        public override void InstructionInit(XmlNode blockNode)
        {
            base.InstructionInit(blockNode);
            // Runs after the base has filled inputs, so the count is known.
            InitBlockSize(inputs.Count);
        }

        protected virtual ushort FirstWord()
        {
            // An AND with three inputs gives 0x06 + 0x300 = 0x0306.
            return (ushort)((ushort)Code + inputs.Count * 0x100);
        }

        public override ushort[] GenerateBin(MemManager mm)
        {
            ushort[] ret = new ushort[_blockSize];
            ret[0] = FirstWord();
            // Output and inputs carry bit 15 when inverted.
            ret[1] = PinWord(mm, outputs[1]);
            // Inputs must be numbered 1 to Count without gaps, or the lookup throws.
            for (int i = 1; i <= inputs.Count; i++)
            {
                ret[1 + i] = PinWord(mm, inputs[i]);
            }
            return ret;
        }

        public override void InstructionInitFromBin(ushort[] bin)
        {
            SetPin(outputs, 1, bin[1]);
            // The input count comes from the word count: a 5-word block gives inputs 1 to 3.
            for (int i = 2; i < bin.Length; i++)
            {
                SetPin(inputs, i - 1, bin[i]);
            }
        }
    }

    class AndInstruction : SimpleLogicInstruction
    {
        public AndInstruction(string sName, SchematicSystem schem) : base(sName, schem)
        {
            Code = BlockTypeDef.And;
            AsmName = "AND";
            TypeElem = Caption = "&";
        }
    }

    class OrInstruction : SimpleLogicInstruction
    {
        public OrInstruction(string sName, SchematicSystem schem) : base(sName, schem)
        {
            Code = BlockTypeDef.Or;
            AsmName = "OR";
            TypeElem = Caption = "|";
        }
    }

    class XorInstruction : SimpleLogicInstruction
    {
        public XorInstruction(string sName, SchematicSystem schem) : base(sName, schem)
        {
            Code = BlockTypeDef.Xor;
            AsmName = "XOR";
            TypeElem = Caption = "^";
        }
    }

    class PlusInstruction : SimpleLogicInstruction
    {
        public PlusInstruction(string sName, SchematicSystem schem) : base(sName, schem)
        {
            Code = BlockTypeDef.Plus;
            AsmName = "ADD";
            TypeElem = Caption = "+";
        }
    }

    class MinusInstruction : SimpleLogicInstruction
    {
        public MinusInstruction(string sName, SchematicSystem schem) : base(sName, schem)
        {
            Code = BlockTypeDef.Minus;
            AsmName = "SUB";
            TypeElem = Caption = "-";
        }
    }

    class MaxInstruction : SimpleLogicInstruction
    {
        public MaxInstruction(string sName, SchematicSystem schem) : base(sName, schem)
        {
            Code = BlockTypeDef.Max;
            AsmName = "MAX";
            TypeElem = Caption = "max";
        }
    }

    class MinInstruction : SimpleLogicInstruction
    {
        public MinInstruction(string sName, SchematicSystem schem) : base(sName, schem)
        {
            Code = BlockTypeDef.Min;
            AsmName = "MIN";
            TypeElem = Caption = "min";
        }
    }

    /// <summary>
    /// Умножение: сдвиг результата вправо (shiftR) в старшем байте кода.
    /// </summary>
    class MulInstruction : SimpleLogicInstruction
    {
        public MulInstruction(string sName, SchematicSystem schem) : base(sName, schem)
        {
            Code = BlockTypeDef.Mul;
            AsmName = "MUL";
            TypeElem = Caption = "MUL";
            PropType = "MulDiv";
        }

        protected override ushort FirstWord()
        {
            // The shift replaces the input count in the high byte: shiftR 4 gives 0x0419.
            return (ushort)((ushort)Code + UserWord("shiftR") * 0x100);
        }

        public override void InstructionInitFromBin(ushort[] bin)
        {
            base.InstructionInitFromBin(bin);
            // The high byte of the code word is read back as the shift.
            _userData["shiftR"] = (bin[0] >> 8).ToString();
        }
    }

    class DivInstruction : SimpleLogicInstruction
    {
        public DivInstruction(string sName, SchematicSystem schem) : base(sName, schem)
        {
            Code = BlockTypeDef.Div;
            AsmName = "DIV";
            TypeElem = Caption = "DIV";
            PropType = "MulDiv";
        }

        protected override ushort FirstWord()
        {
            // The high byte stays zero; GenerateBin still writes every input.
            return (ushort)Code;
        }
    }

    /// <summary>
    /// Инверсия: код, выход с битом 15, вход.
    /// </summary>
    class NotInstruction : BlockInstruction
    {
        public NotInstruction(string sName, SchematicSystem schem) : base(sName, schem)
        {
            _blockSize = 3;
            AsmName = "MOV";
            TypeElem = Caption = "~";
            PropType = "Fixed";
        }

        public override ushort[] GenerateBin(MemManager mm)
        {
            // The output word always has bit 15 set and the input never does, whatever the pin
            // options.
            return new[] { (ushort)BlockTypeDef.Not, (ushort)(PinWord(mm, outputs[1], false) | 0x8000), PinWord(mm, inputs[1], false) };
        }

        public override void InstructionInitFromBin(ushort[] bin)
        {
            // Bit 15 is cleared before decoding the output, so it comes back non-inverted.
            SetPin(outputs, 1, (ushort)(bin[1] & 0x7FFF));
            SetPin(inputs, 1, bin[2]);
        }
    }

    /// <summary>
    /// Сравнение: код + shiftR * 0x100, выход, два входа, уставка возврата, 0.
    /// </summary>
    class MoreInstruction : BlockInstruction
    {
        /// <summary>
        /// Replaced in LessInstruction's constructor.
        /// </summary>
        protected BlockTypeDef Code = BlockTypeDef.More;

        public MoreInstruction(string sName, SchematicSystem schem) : base(sName, schem)
        {
            _blockSize = 6;
            AsmName = "MORE";
            TypeElem = Caption = ">";
            PropType = "MoreLes";
        }

        public override ushort[] GenerateBin(MemManager mm)
        {
            // Pins here keep their inverse bit, unlike the in/out blocks.
            return new[]
            {
                (ushort)((ushort)Code + UserWord("shiftR") * 0x100), PinWord(mm, outputs[1]),
                PinWord(mm, inputs[1]), PinWord(mm, inputs[2]), UserWord("ustavkaVozvr"), (ushort)0
            };
        }

        public override void InstructionInitFromBin(ushort[] bin)
        {
            _userData["shiftR"] = (bin[0] >> 8).ToString();
            SetPin(outputs, 1, bin[1]);
            SetPin(inputs, 1, bin[2]);
            SetPin(inputs, 2, bin[3]);
            // The trailing zero word is not read back.
            _userData["ustavkaVozvr"] = bin[4].ToString();
        }
    }

    class LessInstruction : MoreInstruction
    {
        public LessInstruction(string sName, SchematicSystem schem) : base(sName, schem)
        {
            Code = BlockTypeDef.Less;
            AsmName = "LESS";
            TypeElem = Caption = "<";
        }
    }
    #endregion

    #region Триггеры, таймер, мультиплексоры
    /// <summary>
    /// Таймер: код + тип * 0x100, выход, вход, время в сотых, 0, 0.
    /// </summary>
    class TimerInstruction : BlockInstruction
    {
        public TimerInstruction(string sName, SchematicSystem schem) : base(sName, schem)
        {
            _blockSize = 6;
            AsmName = "Timer";
            TypeElem = Caption = "T";
            PropType = "TimeInverseInOut";
        }

        public override ushort[] GenerateBin(MemManager mm)
        {
            // The time property is multiplied by 100 and rounded, so 1.25 becomes 125 and a word
            // holds at most 655.35; the last two words are zero.
            return new[]
            {
                (ushort)((ushort)BlockTypeDef.Timer + UserWord("timerType") * 0x100), PinWord(mm, outputs[1]),
                PinWord(mm, inputs[1]), (ushort)Math.Round(Unicon.Common.Connection.Common.ToDouble(_userData["time"]) * 100.0), (ushort)0, (ushort)0
            };
        }

        public override void InstructionInitFromBin(ushort[] bin)
        {
            _userData["timerType"] = (bin[0] >> 8).ToString();
            SetPin(outputs, 1, bin[1]);
            SetPin(inputs, 1, bin[2]);
            // Decoding divides by 100 and writes the text with the invariant culture, so 125 comes
            // back as 1.25.
            _userData["time"] = (bin[3] / 100.0).ToString(CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// RS-триггер: код, выход, вход 2 (сброс), вход 1, 0. SRT отличается 1 в старшем байте кода.
    /// </summary>
    class RstInstruction : BlockInstruction
    {
        /// <summary>
        /// A word rather than the enum, so SrtInstruction can add 1 in the high byte.
        /// </summary>
        protected ushort Code = (ushort)BlockTypeDef.Digit;

        public RstInstruction(string sName, SchematicSystem schem) : base(sName, schem)
        {
            _blockSize = 5;
            AsmName = "Rst";
            TypeElem = Caption = "RST";
            PropType = "Fixed";
        }

        public override ushort[] GenerateBin(MemManager mm)
        {
            // Input 2 is written before input 1; the decoder reads them in the same order.
            return new[] { Code, PinWord(mm, outputs[1]), PinWord(mm, inputs[2]), PinWord(mm, inputs[1]), (ushort)0 };
        }

        public override void InstructionInitFromBin(ushort[] bin)
        {
            SetPin(outputs, 1, bin[1]);
            SetPin(inputs, 2, bin[2]);
            SetPin(inputs, 1, bin[3]);
        }
    }

    class SrtInstruction : RstInstruction
    {
        public SrtInstruction(string sName, SchematicSystem schem) : base(sName, schem)
        {
            // 0x0100 + 0x0B gives 0x010B.
            Code = (ushort)(0x0100 + (ushort)BlockTypeDef.Digit);
            AsmName = "Srt";
            TypeElem = Caption = "SRT";
        }
    }

    /// <summary>
    /// Мультиплексор: код, выход, вход 3 (выбор), входы 1 и 2.
    /// </summary>
    class MuxInstruction : BlockInstruction
    {
        public MuxInstruction(string sName, SchematicSystem schem) : base(sName, schem)
        {
            _blockSize = 5;
            AsmName = "Mux";
            TypeElem = Caption = "MS";
            PropType = "MS";
        }

        public override ushort[] GenerateBin(MemManager mm)
        {
            // The select input, pin 3, comes before the two data inputs.
            return new[] { (ushort)BlockTypeDef.Mux, PinWord(mm, outputs[1]), PinWord(mm, inputs[3]), PinWord(mm, inputs[1]), PinWord(mm, inputs[2]) };
        }

        public override void InstructionInitFromBin(ushort[] bin)
        {
            SetPin(outputs, 1, bin[1]);
            SetPin(inputs, 3, bin[2]);
            SetPin(inputs, 1, bin[3]);
            SetPin(inputs, 2, bin[4]);
        }
    }

    /// <summary>
    /// 16-разрядный мультиплексор: код + mask * 0x100 + addr * 0x1000, последний вход (выбор),
    /// выход, остальные входы. Размер по образу: mask считается числом входов данных (поле mask -
    /// единственное поле кода, из которого можно взять число слов).
    /// </summary>
    class Mux16Instruction : BlockInstruction
    {
        protected ushort Code = (ushort)BlockTypeDef.Mux16;

        public Mux16Instruction(string sName, SchematicSystem schem) : base(sName, schem)
        {
            AsmName = "Mux16";
            TypeElem = Caption = "MS16";
            PropType = "MS16";
        }

        /// <summary>
        /// From the schematic: all inputs, the select one among them, plus code and output; four
        /// inputs give 6 words.
        /// </summary>
        public override void RevreshConst()
        {
            _blockSize = inputs.Count + 2;
        }

        public override void InitBlockSize(int code)
        {
            // From the image: the mask in bits 8 to 11, plus 3; mask 3 gives 6 words.
            _blockSize = ((code >> 8) & 0x0F) + 3;
        }

        public override ushort[] GenerateBin(MemManager mm)
        {
            ushort[] ret = new ushort[_blockSize];
            // mask fills bits 8 to 11 and addr bits 12 to 15: mask 3 with addr 1 gives 0x1F +
            // 0x300 + 0x1000 = 0x131F.
            ret[0] = (ushort)(Code + 0x100 * UserWord("mask") + 0x1000 * UserWord("addr"));
            // The highest-numbered input is the select input and goes first, before the output.
            int last = inputs.Keys.Max();
            ret[1] = PinWord(mm, inputs[last], false);
            ret[2] = PinWord(mm, outputs[1], false);
            int counter = 3;
            // The other inputs follow in ascending pin order from word 3.
            foreach (var item in inputs.Where(i => i.Key != last).OrderBy(i => i.Key))
            {
                ret[counter++] = PinWord(mm, item.Value, false);
            }
            return ret;
        }

        public override void InstructionInitFromBin(ushort[] bin)
        {
            _userData["mask"] = ((bin[0] >> 8) & 0x0F).ToString();
            _userData["addr"] = (bin[0] >> 12).ToString();
            // The select input gets the number one above the data inputs: a 6-word block has data
            // inputs 1 to 3 at words 3 to 5 and select input 4.
            SetPin(inputs, bin.Length - 2, bin[1]);
            SetPin(outputs, 1, bin[2]);
            for (int i = 3; i < bin.Length; i++)
            {
                SetPin(inputs, i - 2, bin[i]);
            }
        }
    }

    /// <summary>
    /// Дешифратор: код + mask * 0x100 + addr * 0x1000, вход (регистр), выходы. Размер по образу:
    /// mask считается числом выходов.
    /// </summary>
    class Decod16Instruction : BlockInstruction
    {
        public Decod16Instruction(string sName, SchematicSystem schem) : base(sName, schem)
        {
            AsmName = "Decod16";
            TypeElem = Caption = "D";
            PropType = "D";
        }

        public override void RevreshConst()
        {
            // From the schematic: one input word, the outputs, plus the code word.
            _blockSize = outputs.Count + 2;
        }

        public override void InitBlockSize(int code)
        {
            // From the image: mask plus 2; mask 4 gives 6 words, so 4 outputs.
            _blockSize = ((code >> 8) & 0x0F) + 2;
        }

        public override ushort[] GenerateBin(MemManager mm)
        {
            ushort[] ret = new ushort[_blockSize];
            ret[0] = (ushort)((ushort)BlockTypeDef.Decod16 + 0x100 * UserWord("mask") + 0x1000 * UserWord("addr"));
            // The register input is written without the inverse bit; outputs keep theirs.
            ret[1] = PinWord(mm, inputs[1], false);
            int counter = 2;
            foreach (var item in outputs.OrderBy(o => o.Key))
            {
                ret[counter++] = PinWord(mm, item.Value);
            }
            return ret;
        }

        public override void InstructionInitFromBin(ushort[] bin)
        {
            _userData["mask"] = ((bin[0] >> 8) & 0x0F).ToString();
            _userData["addr"] = (bin[0] >> 12).ToString();
            SetPin(inputs, 1, bin[1]);
            // Outputs are numbered from word 2: a 6-word block gives outputs 1 to 4.
            for (int i = 2; i < bin.Length; i++)
            {
                SetPin(outputs, i - 1, bin[i]);
            }
        }
    }
    #endregion
}
