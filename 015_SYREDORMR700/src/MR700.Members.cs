global using SYREDOR.Forms.Structures;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml.Serialization;
using SYREDOR.Devices;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Devices.Structures;
using SYREDOR.Forms.Old;
using SYREDOR.MBServer;
using Unicon.Common.Connection;

// Named only in a using of AlarmJournalRecordStruct.cs; no type of it is called.
namespace SYREDOR.Devices.Structures.AttributesEditor { }

namespace SYREDOR.MR700
{
    /// <summary>
    /// The part of МР700 the first commit lacks: constants, slots, setting objects, events, the
    /// constructors and the loads the handler answers. The first commit shows no address of the
    /// device's memory: the slots below are laid out in the family's МР600 order (date-time 0x200,
    /// group select 0x400, settings from 0x1000, analog 0x1800, journals 0x2000/0x2800); the sizes
    /// are the word counts the code copies.
    /// </summary>
    public partial class MR700
    {
        public const int SYSTEMJOURNAL_RECORD_CNT = 128;
        public const int ALARMJOURNAL_RECORD_CNT = 32;
        public const int OUTPUTLOGIC_BITS_CNT = 96;

        private slot _datetime = new slot(0x200, 0x207);
        private slot _constraintSelector = new slot(0x400, 0x401);
        private slot _oscCrush = new slot(0x401, 0x402);
        private slot _tokDefensesMain = new slot(0x1000, 0x1040);
        private slot _tokDefensesReserve = new slot(0x1040, 0x1080);
        private slot _voltageDefensesMain = new slot(0x1080, 0x10C0);
        private slot _voltageDefensesReserve = new slot(0x10C0, 0x1100);
        private slot _frequenceDefensesMain = new slot(0x1100, 0x1100 + ALARMJOURNAL_RECORD_CNT);
        private slot _frequenceDefensesReserve = new slot(0x1120, 0x1120 + ALARMJOURNAL_RECORD_CNT);
        private slot _externalDefenses = new slot(0x1140, 0x1170);
        private slot _inputSignals = new slot(0x1180, 0x11A0);
        private slot _outputSignals = new slot(0x1200, 0x1270);
        private slot _engineDefenses = new slot(0x1280, 0x1293);
        private slot _automaticsPage = new slot(0x12A0, 0x12C0);
        private slot _tokDefenses2Main = new slot(0x12C0, 0x12D0);
        private slot _tokDefenses2Reserve = new slot(0x12D0, 0x12E0);
        private slot _konfCount = new slot(0x12E0, 0x12E1);
        private slot _diagnostic = new slot(0x1700, 0x1710);
        private slot _analog = new slot(0x1800, 0x1820);
        private slot[] _systemJournal = new slot[SYSTEMJOURNAL_RECORD_CNT];
        private slot[] _alarmJournal = new slot[ALARMJOURNAL_RECORD_CNT];
        private BitArray _bits = new BitArray(8);
        private bool _stopSystemJournal;
        private bool _stopAlarmJournal;

        private CExternalDefenses _cexternalDefenses = new CExternalDefenses();
        private CTokDefenses _ctokDefensesMain = new CTokDefenses();
        private CTokDefenses _ctokDefensesReserve = new CTokDefenses();
        private CVoltageDefenses _cvoltageDefensesMain = new CVoltageDefenses();
        private CVoltageDefenses _cvoltageDefensesReserve = new CVoltageDefenses();
        private CFrequenceDefenses _cFrequenceDefensesMain = new CFrequenceDefenses();
        private CFrequenceDefenses _cFrequenceDefensesReserve = new CFrequenceDefenses();
        private CEngingeDefenses _cengineDefenses = new CEngingeDefenses();
        private COutputRele _outputRele = new COutputRele();
        private COutputIndicator _outputIndicator = new COutputIndicator();
        private CSystemJournal _systemJournalRecords = new CSystemJournal();
        private CAlarmJournal _alarmJournalRecords;
        private Oscilloscope _oscilloscope;
        private Mr700DeviceV2 _mr700DeviceV2;

        public MR700()
        {
            this.Init();
        }

        public MR700(Modbus mb)
        {
            this.MB = mb;
        }

        /// <summary>
        /// Setting MB creates the slots, the oscilloscope and the V2 entities before the exchange
        /// handler is subscribed, so the handler finds its oscilloscope.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public override Modbus MB
        {
            get { return this.mb; }
            set
            {
                if (null == value) return;
                this.mb = value;
                this.Init();
                this.mb.CompleteExchange += this.mb_CompleteExchange;
            }
        }

        private void Init()
        {
            this.HaveVersion = true;
            this._alarmJournalRecords = new CAlarmJournal(this);
            this._oscilloscope = new Oscilloscope(this);
            this._mr700DeviceV2 = new Mr700DeviceV2(this);
            for (int i = 0; i < SYSTEMJOURNAL_RECORD_CNT; i++)
            {
                this._systemJournal[i] = new slot((ushort)(0x2000 + i * 16), (ushort)(0x2000 + i * 16 + 8));
            }
            for (int i = 0; i < ALARMJOURNAL_RECORD_CNT; i++)
            {
                this._alarmJournal[i] = new slot((ushort)(0x2800 + i * 64), (ushort)(0x2800 + i * 64 + 28));
            }
        }

        #region Events
        public event Handler InputSignalsLoadOK, InputSignalsLoadFail, InputSignalsSaveOK, InputSignalsSaveFail;
        public event Handler OutputSignalsLoadOK, OutputSignalsLoadFail, OutputSignalsSaveOK, OutputSignalsSaveFail;
        public event Handler ExternalDefensesLoadOK, ExternalDefensesLoadFail, ExternalDefensesSaveOK, ExternalDefensesSaveFail;
        public event Handler TokDefensesLoadOK, TokDefensesLoadFail, TokDefensesSaveOK, TokDefensesSaveFail;
        public event Handler KonfCountLoadOK, KonfCountLoadFail, KonfCountSaveOK, KonfCountSaveFail;
        public event Handler AutomaticsPageLoadOK, AutomaticsPageLoadFail, AutomaticsPageSaveOK, AutomaticsPageSaveFail;
        public event Handler DiagnosticLoadOk, DiagnosticLoadFail, DateTimeLoadOk, DateTimeLoadFail, AnalogSignalsLoadOK, AnalogSignalsLoadFail;
        public event IndexHandler SystemJournalLoadOk, SystemJournalRecordLoadOk, SystemJournalRecordLoadFail;
        public event Handler AlarmJournalLoadOk;
        public event IndexHandler AlarmJournalRecordLoadOk, AlarmJournalRecordLoadFail;
        #endregion

        [Browsable(false), XmlIgnore]
        public CSystemJournal SystemJournal
        {
            get { return this._systemJournalRecords; }
            set { this._systemJournalRecords = value; }
        }

        [Browsable(false), XmlIgnore]
        public CAlarmJournal AlarmJournal
        {
            get { return this._alarmJournalRecords; }
            set { this._alarmJournalRecords = value; }
        }

        [Browsable(false), XmlIgnore]
        public ushort[] Analog => this._analog.Value;

        [Browsable(false), XmlIgnore]
        public ushort[] Diagnostic => this._diagnostic.Value;

        // The transformer ratios scale the alarm-journal values; the first commit shows no word
        // that holds them, so they are settings of the device object.
        [XmlElement("ТТ"), DisplayName("ТТ"), Category("Параметры тока и напряжений")]
        public ushort TT { get; set; } = 1;

        [XmlElement("ТТНП"), DisplayName("ТТНП"), Category("Параметры тока и напряжений")]
        public ushort TTNP { get; set; } = 1;

        [XmlElement("ТН"), DisplayName("ТН"), Category("Параметры тока и напряжений")]
        public double TN { get; set; } = 1;

        [XmlElement("ТННП"), DisplayName("ТННП"), Category("Параметры тока и напряжений")]
        public double TNNP { get; set; } = 1;

        [XmlIgnore, DisplayName("Выходные реле"), Category("Выходные сигналы")]
        [Editor(typeof(RussianCollectionEditor), typeof(UITypeEditor)), TypeConverter(typeof(RussianExpandableObjectConverter))]
        public COutputRele OutputRele => this._outputRele;

        [XmlIgnore, DisplayName("Индикаторы"), Category("Выходные сигналы")]
        [Editor(typeof(RussianCollectionEditor), typeof(UITypeEditor)), TypeConverter(typeof(RussianExpandableObjectConverter))]
        public COutputIndicator OutputIndicator => this._outputIndicator;

        [XmlIgnore, DisplayName("Дополнительные сигналы АВР"), Category("Автоматика")]
        [Editor(typeof(BitsEditor), typeof(UITypeEditor)), TypeConverter(typeof(RussianObjectConverter))]
        public BitArray AVR_Add_Signals
        {
            get { return this._bits; }
            set
            {
                this._bits = value;
                this._automaticsPage.Value[8] = Common.BitsToUshort(value);
            }
        }

        public void LoadAutomaticsPage()
        {
            this.LoadSlot(this.DeviceNumber, this._automaticsPage, "LoadAutomaticsPage" + this.DeviceNumber, this);
        }

        public void SaveAutomaticsPage()
        {
            this.SaveSlot(this.DeviceNumber, this._automaticsPage, "SaveAutomaticsPage" + this.DeviceNumber, this);
        }

        /// <summary>
        /// A block of setting words with no item layout shown in the first commit: it keeps the
        /// words it is given and gives them back.
        /// </summary>
        public class WordsBlock
        {
            private ushort[] _values;

            public WordsBlock(int length)
            {
                this._values = new ushort[length];
            }

            [DisplayName("Значения"), Category("Словный вид")]
            public ushort[] Values => this._values;

            public void SetBuffer(ushort[] buffer)
            {
                this._values = (ushort[])buffer.Clone();
            }

            public ushort[] ToUshort()
            {
                return (ushort[])this._values.Clone();
            }

            public override string ToString() => "Уставки";
        }

        public class CVoltageDefenses : WordsBlock { public CVoltageDefenses() : base(64) { } }

        public class CFrequenceDefenses : WordsBlock { public CFrequenceDefenses() : base(ALARMJOURNAL_RECORD_CNT) { } }

        public class CEngingeDefenses : WordsBlock { public CEngingeDefenses() : base(19) { } }

        /// <summary>
        /// Both current-defense blocks as one array: 64 words of the first slot, then 16 of the
        /// second. I, I0, I2 and In (the HTML report's values) lie in no word the first commit shows.
        /// </summary>
        public class CTokDefenses : WordsBlock
        {
            public CTokDefenses() : base(80) { }

            public ushort[] ToUshort1() { var result = new ushort[64]; Array.Copy(this.Values, result, 64); return result; }

            public ushort[] ToUshort2() { var result = new ushort[16]; Array.Copy(this.Values, 64, result, 0, 16); return result; }

            public ushort I { get; set; }
            public ushort I0 { get; set; }
            public ushort I2 { get; set; }
            public ushort In { get; set; }
        }

        public partial class CAlarmJournal
        {
            private Dictionary<ushort, string> _msgDictionary = new Dictionary<ushort, string>();
            private Dictionary<byte, string> _codeDictionary = new Dictionary<byte, string>();
            private Dictionary<byte, string> _typeDictionary = new Dictionary<byte, string>();
            private MR700 _device;
            private List<AlarmRecord> _messages = new List<AlarmRecord>(ALARMJOURNAL_RECORD_CNT);

            /// <summary>
            /// Messages as in the family's МР600; the type texts are the ones GetTypeValue scales,
            /// in its order; the protection codes are not in the first commit and show as numbers.
            /// </summary>
            public CAlarmJournal(MR700 device)
            {
                this._device = device;
                this._msgDictionary.Add(0x00, "Журнал пуст");
                this._msgDictionary.Add(0x01, "Сигнализация");
                this._msgDictionary.Add(0x02, "Авария");
                this._msgDictionary.Add(0x76, "Журнал пуст");
                this._msgDictionary.Add(0xFF, "Нет сообщения");
                for (byte i = 0; i < 0x80; i++)
                {
                    this._codeDictionary.Add(i, i.ToString());
                }
                string[] types = { "U0", "U1", "U2", "Ua", "Ub", "Uc", "I0", "I1", "I2", "Ia", "Ib", "Ic", "In", "Un", "Pn", "Uab", "Ubc", "Uca", "Pa", "Pb", "Pc", "P0", "P1", "P2", "I2/I1", "Ig", "Q", "F", "Обрыв провода" };
                for (int i = 0; i < types.Length; i++)
                {
                    this._typeDictionary.Add((byte)(i + 1), types[i]);
                }
            }

            public int Count => this._messages.Count;

            public AlarmRecord this[int i] => this._messages[i];

            public bool IsMessageEmpty(int i)
            {
                return "Журнал пуст" == this._messages[i].msg;
            }

            /// <summary>
            /// Swaps each word's bytes first, as МР600's CAlarmJournal does, so the bytes are in
            /// the order CreateMessage indexes.
            /// </summary>
            public void AddMessage(byte[] value)
            {
                Common.SwapArrayItems(ref value);
                this._messages.Add(this.CreateMessage(value));
            }
        }
    }
}
