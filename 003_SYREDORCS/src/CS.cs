/*
 * Models one device reached over a Modbus connection and turns its register blocks into values for
 * forms, events and a settings image. Init creates the memory entities and applies the version at
 * once, so addresses can be chosen before any reply arrives. Reading the version again calls
 * VersionLoaded, which calls PrepareSlots to pick the pre-9 or 9+ addresses for the time and
 * alarm-journal slots. Every Modbus reply returns through mb_CompleteExchange, which matches the
 * query name and either raises an Ok/Fail event pair or appends journal words. The alarm journal
 * needs two steps in order: LoadJournalInfo fills the settings slot, then ReadJournal sizes and
 * reads the record slots. Deserialize is separate: it rebuilds a flat byte image from an XML
 * settings file.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using AssemblyResourses;
using Unicon;
using Unicon.Common.Connection;
using Unicon.Common.Connection.Queries;
using Unicon.Common.Connection.Interfaces;
using Unicon.Common.Connection.CRC;
using SYREDOR.Devices;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Forms;
using SYREDOR.Framework.BusinessLogic;
using SYREDOR.Interfaces;
using SYREDOR.MBServer;
using SYREDOR.CS.Structures;
using SYREDOR.Devices.Structures;

namespace SYREDOR.CS
{
    /// <summary>
    /// Query names built from DeviceNumber link each request to its handling in
    /// mb_CompleteExchange, so every name used here must match exactly in both places.
    /// </summary>
    public class CS : Device, IDeviceView, INodeView, IDeviceVersion
    {
        #region Fields
        /// <summary>
        /// Null until ReadJournal runs; mb_CompleteExchange uses it for every journal slot reply.
        /// </summary>
        private AlarmJournal journal;
        /// <summary>
        /// Allocated by the AlarmJournal constructor through its ref parameter, one slot per block
        /// of up to 64 words of journal data.
        /// </summary>
        private slot[] _alarmJounal;

        /// <summary>
        /// Replaced by PrepareSlots with a versioned address range; AlarmJournalInfo reads word 0
        /// as the current record and word 1 as the record count.
        /// </summary>
        private slot _alarmJounalSettings = new slot();
        private MemoryEntity<VersionStruct> _version;
        private MemoryEntity<ConfigurationStruct> _configuration;
        private MemoryEntity<ConfigurationStructNew> _configurationNew;
        private MemoryEntity<ConfigurationStruct915> _configuration915;
        private MemoryEntity<OneWordStruct> _command;
        private MemoryEntity<DiagnosticIndicators> _diagnosticIndicators;
        /// <summary>
        /// Number of 10-bit input groups that GetDiskretInputs accepts (index 0 to 3).
        /// </summary>
        public const int DISKRETINPUTS_CNT = 4;
        public const int KISINPUTS_CNT = 6;
        /// <summary>
        /// Counted in words; GetKISInputs multiplies it by sizeof(ushort), giving byte offset 16.
        /// </summary>
        public const int KISINPUTS_OFFSET = 8;
        /// <summary>
        /// Labels a user can pick in Versions; SwitchVersion maps each one to a concrete three-part
        /// version number.
        /// </summary>
        private const string OLD_VERSION = "6.8.03 и меньше";
        private const string MID_VERSION = "6.8.04 - 8.1.00";
        private const string UNDER915_VERSION = "8.1.00 - 9.1.05";
        private const string V915_VERSION = "9.1.05 и выше";

        #endregion

        /// <summary>
        /// Журнал аварий
        /// </summary>
        public AlarmJournal Journal
        {
            get { return this.journal; }
        }

        /// <summary>
        /// AlarmJournalLoadOk/Fail fire once per journal slot reply; AllAlarmJournalLoadOk fires
        /// once, after the whole journal is assembled.
        /// </summary>
        public event Handler AlarmJournalLoadOk;
        public event Handler AlarmJournalLoadFail;
        public event Handler AllAlarmJournalLoadOk;
        public event Handler AllAlarmJournalLoadFail;
        public event Handler AlarmJournalInfoLoadOk;
        public event Handler AlarmJournalInfoLoadFail;


        /// <summary>
        /// Читать журнал аварий
        /// </summary>
        public void ReadJournal()
        {
            // Needs a finished LoadJournalInfo (the record count comes from the settings slot) and
            // a loaded version. The constructor replaces _alarmJounal through ref, so the slot
            // array exists before LoadJournalSlots walks it.
            this.journal = new AlarmJournal(this._alarmJounalSettings.Value, ref this._alarmJounal, this._version.Value.Version1);
            // RecordsReady fires from AddValues when the last expected word arrives.
            this.journal.RecordsReady += new Handler(this.CS_RecordsReady);
            this.LoadJournalSlots();
            
        }

        void CS_RecordsReady(object sender)
        {
            if (this.AllAlarmJournalLoadOk != null)
            {
                this.AllAlarmJournalLoadOk(this);
            }
        }

        private void LoadJournalSlots()
        {
            for (int i = 0; i < this._alarmJounal.Length; i++)
            {
                // The suffix after ':' is the slot index, which mb_CompleteExchange parses back;
                // for device 3 and slot 2 the name is "LoadJournalSlot3:2". AddValues appends in
                // arrival order, so the journal image follows slot order only when replies come
                // back in the order they were queued.
                LoadSlot(DeviceNumber, _alarmJounal[i], "LoadJournalSlot" + DeviceNumber + ":" + i, this);
            }
        }

        /// <summary>
        /// Читать Информацию о журнале аварий
        /// </summary>
        public void LoadJournalInfo()
        {
            // The reply lands in _alarmJounalSettings and raises AlarmJournalInfoLoadOk; this must
            // complete before ReadJournal.
            LoadSlot(DeviceNumber, _alarmJounalSettings, "LoadJournalInfo" + DeviceNumber, this);
        }

        #region Diagnostic

        public event Handler DiagnosticLoadOk;
        public event Handler DiagnosticLoadFail;

        public void LoadDiagnosticCycle()
        {
            // Starts a repeating read under a name shared with MakeDiagnosticQuick,
            // MakeDiagnosticSlow, RemoveDiagnostic and mb_CompleteExchange.
            LoadSlotCycle(DeviceNumber, this._diagnostic, "ТЦС100 №" + DeviceNumber + " чтение диагностики", new TimeSpan(100), 10, this);
        }

        public void MakeDiagnosticQuick()
        {
            MakeQueryQuick("ТЦС100 №" + DeviceNumber + " чтение диагностики");
        }

        public void MakeDiagnosticSlow()
        {
            MakeQuerySlow("ТЦС100 №" + DeviceNumber + " чтение диагностики");
        }

        public void RemoveDiagnostic()
        {
            this.MB.RemoveQuery("ТЦС100 №" + DeviceNumber + " чтение диагностики");
        }

        /// <summary>
        /// Получает значения дискретных входов
        /// </summary>
        /// <param name="index">0 - DI1-4; 1 - DI5-8; 2 - DI9-12; 3 - DI13-16. </param>
        public BitArray GetDiskretInputs(int index)
        {
            // Only the upper bound is checked; a negative index fails later in the BitArray
            // indexer, which throws ArgumentOutOfRangeException.
            if (index >= DISKRETINPUTS_CNT)
                throw new ArgumentOutOfRangeException("index", DISKRETINPUTS_CNT, "Diskret inputs index must be less than " + DISKRETINPUTS_CNT);
            // BitArray numbers bits from the least significant bit of each byte in turn, so group
            // n covers flat bit positions n*10 to n*10+9; for index 1 that is bits 10 to 19, which
            // cross from the second byte into the third.
            byte[] temp = Common.TOBYTES(this._diagnostic.Value, false);
            BitArray _inputs = new BitArray(temp);
            BitArray diskretInputs = new BitArray(10);
            int toogle = 0;
            for (int i = index * 10; i < (index*10+10); i++)
            {
                diskretInputs[toogle++] = _inputs[i];
            }
            return diskretInputs;
        }
        
        /// <summary>
        /// Получает значения дискретных выходов 
        /// </summary>
        public BitArray GetDiskretOutputs()
        {
            // Eight bits from the low byte of diagnostic word 4, least significant bit first.
            return new BitArray(new byte[] { Common.LOBYTE(this._diagnostic.Value[4]) });
        }

        public byte[] GetKISInputs()
        {
            byte[] result = new byte[KISINPUTS_CNT];
            // Byte offset 8 * 2 = 16 is the start of diagnostic word 8; six bytes span words 8, 9
            // and 10.
            Array.ConstrainedCopy(Common.TOBYTES(this._diagnostic.Value, false), KISINPUTS_OFFSET * sizeof(ushort), result, 0, KISINPUTS_CNT);
            return result;
        }


        #endregion

        #region Constructors

        /// <summary>
        /// Leaves MB and the memory entities unset; Init reads MB.BaudeRate, so MB must be assigned
        /// before calling Init.
        /// </summary>
        public CS()
        {
            this.HaveVersion = true;
        }

        public CS(Modbus mb)
        {
            // Assigning MB first subscribes to CompleteExchange before Init queues any reads.
            this.MB = mb;
            this.HaveVersion = true;
            this.Init();
        }

        public void Init()
        {
            // AllReadOk leads to VersionLoaded, so each successful version read applies the
            // version and rechooses slot addresses.
            this._version = new MemoryEntity<VersionStruct>("version", this, 0x10, 64);
            this._version.AllReadOk += HandlerHelper.CreateReadArrayHandler(VersionLoaded);
            this._version.AllReadFail += HandlerHelper.CreateReadArrayHandler(() => TreeManager.OnDeviceVersionLoadFail(this));
            // At 19200 baud the three configuration entities get 8 instead of 64 as their last
            // constructor argument.
            int count = 64; if (this.MB.BaudeRate == 19200) count = 8;
            this._diagnosticIndicators = new MemoryEntity<DiagnosticIndicators>("Диагностика", this, 19, 0x40);
            this._configuration915 = new MemoryEntity<ConfigurationStruct915>("Конфигурация915 ТЦС100", this, 0x100, count);
            this._configuration = new MemoryEntity<ConfigurationStruct>("Конфигурация ТЦС100", this, 0x300, count);
            // Shares address 0x300 with _configuration, giving two struct layouts over one
            // register range; _configuration915 sits at 0x100, the same base that Deserialize uses
            // for version 9 and later.
            this._configurationNew = new MemoryEntity<ConfigurationStructNew>("КонфигурацияNew ТЦС100", this, 0x300, count);
            this._command = new MemoryEntity<OneWordStruct>("Логические комманды", this, 13, 64);
            // Runs before any reply, using whatever the version struct holds, so Info and the slot
            // addresses are set up front; a later successful read runs it again.
            this.VersionLoaded();
        }

        [XmlIgnore]
        public override Modbus MB
        {
            get
            {
                return this.mb;
            }
            set
            {
                // Each non-null assignment adds a CompleteExchange subscription; assigning null
                // only clears the field.
                this.mb = value;
                if (this.mb != null)
                {
                    this.mb.CompleteExchange += this.mb_CompleteExchange;
                }
            }
        }
        #endregion [Constructors]

        public override string DeviceVersion
        {
            get
            {
                return base.DeviceVersion;
            }
        }

        /// <summary>
        /// The label is mapped first, then a three-part result is written into the version struct;
        /// "9.1.05 и выше" becomes "9.1.05", stored as 9, 1, 5. Convert.ToUInt16 throws
        /// FormatException if a part is not numeric. PrepareSlots runs last so the addresses follow
        /// the new major number.
        /// </summary>
        private void SetDeviceVersion(string value)
        {
            string checkedVersion = this.SwitchVersion(value);
            var ver = checkedVersion.Split('.');
            if (_version != null && ver.Length == 3)
            {
                this._version.Value.SetVersion(Convert.ToUInt16(ver[0]), Convert.ToUInt16(ver[1]), Convert.ToUInt16(ver[2]));
            }

            this.Info.Version = checkedVersion;
            this.PrepareSlots();
        }

        public override void LoadVersion(object deviceObj)
        {
            // Asynchronous: the outcome arrives through the AllReadOk or AllReadFail handlers
            // attached in Init.
            this._version.LoadStruct();
        }

        #region [Memory Entities]
        public MemoryEntity<VersionStruct> Version
        {
            get { return this._version; }
        }
        public MemoryEntity<ConfigurationStruct> Configuration
        {
            get { return this._configuration; }
        }
        public MemoryEntity<ConfigurationStructNew> ConfigurationNew
        {
            get { return this._configurationNew; }
        }
        public MemoryEntity<ConfigurationStruct915> Configuration915
        {
            get { return this._configuration915; }
        }
        public MemoryEntity<OneWordStruct> Command
        {
            get { return this._command; }
        }
        public MemoryEntity<DiagnosticIndicators> DiagnosticIndicators
        {
            get { return this._diagnosticIndicators; }
        }

        #endregion [Memory Entities]
        /// <summary>
        /// The version is applied, which also prepares the slots, before LoadVersionOk, so
        /// listeners see the matching addresses.
        /// </summary>
        void VersionLoaded()
        {
            this.SetDeviceVersion(this._version.Value.VersionFull);
            this.Info.Name = "ТЦС100";
            this.LoadVersionOk();
        }

        /// <summary>
        /// Diagnostic block polled by LoadDiagnosticCycle; GetDiskretInputs, GetDiskretOutputs and
        /// GetKISInputs all read this slot's words.
        /// </summary>
        slot _diagnostic = new slot(0x00, 0x0C);

        #region Datetime

        public event Handler TimeLoadOk;
        public event Handler TimeLoadFail;

        /// <summary>
        /// Replaced by PrepareSlots: 16 words at 0x200 before version 9, 8 words at 0x1000 from
        /// version 9.
        /// </summary>
        slot _datetime = new slot();
        public void LoadTimeCycle()
        {
            LoadSlotCycle(DeviceNumber, this._datetime, "LoadDateTime" + DeviceNumber, new TimeSpan(1000), 10, this);
        }

        public void WriteTime()
        {
            // Writes whatever _datetime holds, so set the TIME_ properties first.
            SaveSlot(DeviceNumber, _datetime, "SaveTime" + DeviceNumber, this);
        }

        public void StopReadingTime()
        {
            this.MB.RemoveQuery("LoadDateTime" + DeviceNumber);
        }


        /// <summary>
        /// Word 0 holds the year in both layouts.
        /// </summary>
        public ushort TIME_YEAR
        {
            get { return this._datetime.Value[0]; }
            set { this._datetime.Value[0] = value; }
        }

        /// <summary>
        /// The major number is parsed from the version string on every access, and a non-numeric
        /// major throws FormatException. From major 9, fields are consecutive words (month 1, date
        /// 2, hour 4, minutes 5, seconds 6, ms 7). Before that they sit on even words (2, 4, 8, 10,
        /// 12, 14). For "9.1.05" the month is word 1; for "7.0.01" it is word 2.
        /// </summary>
        public ushort TIME_MONTH
        {
            get
            {
                return Convert.ToInt32(_version.DeviceVersion.Split('.')[0]) >= 9 ? this._datetime.Value[1] : this._datetime.Value[2];
            }
            set
            {
                if (Convert.ToInt32(_version.DeviceVersion.Split('.')[0]) >= 9)
                    this._datetime.Value[1] = value;
                else
                    this._datetime.Value[2] = value;
            }
        }

        /// <summary>
        /// Date is word 2 from major 9, otherwise word 4.
        /// </summary>
        public ushort TIME_DATE
        {
            get
            {
                return Convert.ToInt32(_version.DeviceVersion.Split('.')[0]) >= 9 ? this._datetime.Value[2] : this._datetime.Value[4];
            }
            set
            {
                if (Convert.ToInt32(_version.DeviceVersion.Split('.')[0]) >= 9)
                    this._datetime.Value[2] = value;
                else
                    this._datetime.Value[4] = value;
            }
        }

        /// <summary>
        /// Hour is word 4 or word 8; words 3 and 6 are skipped by these accessors in their layouts.
        /// </summary>
        public ushort TIME_HOUR
        {
            get
            {
                return Convert.ToInt32(_version.DeviceVersion.Split('.')[0]) >= 9 ? this._datetime.Value[4] : this._datetime.Value[8];
            }
            set
            {
                if (Convert.ToInt32(_version.DeviceVersion.Split('.')[0]) >= 9)
                    this._datetime.Value[4] = value;
                else
                    this._datetime.Value[8] = value;
            }
        }

        public ushort TIME_MINUTES
        {
            get
            {
                return Convert.ToInt32(_version.DeviceVersion.Split('.')[0]) >= 9 ? this._datetime.Value[5] : this._datetime.Value[10];
            }
            set
            {
                if (Convert.ToInt32(_version.DeviceVersion.Split('.')[0]) >= 9)
                    this._datetime.Value[5] = value;
                else
                    this._datetime.Value[10] = value;
            }
        }

        public ushort TIME_SECONDS
        {
            get
            {
                return Convert.ToInt32(_version.DeviceVersion.Split('.')[0]) >= 9 ? this._datetime.Value[6] : this._datetime.Value[12];
            }
            set
            {
                if (Convert.ToInt32(_version.DeviceVersion.Split('.')[0]) >= 9)
                    this._datetime.Value[6] = value;
                else
                    this._datetime.Value[12] = value;
            }
        }

        /// <summary>
        /// Milliseconds are the last field: word 7 in the 8-word layout, word 14 in the 16-word
        /// one.
        /// </summary>
        public ushort TIME_MSECONDS
        {
            get
            {
                return Convert.ToInt32(_version.DeviceVersion.Split('.')[0]) >= 9 ? this._datetime.Value[7] : this._datetime.Value[14];
            }
            set
            {
                if (Convert.ToInt32(_version.DeviceVersion.Split('.')[0]) >= 9)
                    this._datetime.Value[7] = value;
                else
                    this._datetime.Value[14] = value;
            }
        }

        #endregion Datetime

        /// <summary>
        /// The returned image is 768 words (1536 bytes): 256 discrete-input words, 256 relay words,
        /// 32 KIS words, 64 for Коммутация, 64 for Блокировки and 96 zero words.
        /// </summary>
        public byte[] Deserialize(string binFileName)
        {
            var xmldoc = new XmlDocument();
            try
            {
                // Only XmlException becomes FileLoadException; a missing or unreadable file raises
                // its own exception.
                xmldoc.Load(binFileName);
            }
            catch (XmlException)
            {
                throw new FileLoadException("Файл уставок ТЦС100 поврежден", binFileName);
            }
            // These slots serve only as buffers here: DeserializeSlot replaces their Value, and
            // their addresses take no part in building the image.
            slot komConfig = new slot(0x520, 0x560);
            slot stjConfig = new slot(0x560, 0x5a0);
            slot disConfig1 = new slot(0x300, 0x340);
            slot disConfig2 = new slot(0x340, 0x380);
            slot disConfig3 = new slot(0x380, 0x3c0);
            slot disConfig4 = new slot(0x3c0, 0x400);
            slot kisConfig = new slot(0x500, 0x520);
            slot rele = new slot(0x400, 0x420);
            // From major 9 the ranges change; the KIS range 0x300–0x31f holds 31 words, which is
            // why the KIS copy below limits its length.
            if (_version.Value.Version1 >= 9)
            {
                komConfig = new slot(0x31f, 0x35f);
                stjConfig = new slot(0x35f, 0x39f);
                disConfig1 = new slot(0x100, 0x140);
                disConfig2 = new slot(0x140, 0x180);
                disConfig3 = new slot(0x180, 0x1c0);
                disConfig4 = new slot(0x1c0, 0x200);
                kisConfig = new slot(0x300, 0x31f);
                rele = new slot(0x200, 0x2ff);
            }
            
            List<ushort> values = new List<ushort>();
            try
            {
                this.DeserializeSlot(xmldoc, "/CS/Коммутация", komConfig);
                this.DeserializeSlot(xmldoc, "/CS/Блокировки", stjConfig);
                this.DeserializeSlot(xmldoc, "/CS/Дискрет_конфиг1", disConfig1);
                this.DeserializeSlot(xmldoc, "/CS/Дискрет_конфиг2", disConfig2);
                this.DeserializeSlot(xmldoc, "/CS/Дискрет_конфиг3", disConfig3);
                this.DeserializeSlot(xmldoc, "/CS/Дискрет_конфиг4", disConfig4);
                this.DeserializeSlot(xmldoc, "/CS/Кис_конфиг", kisConfig);
                this.DeserializeSlot(xmldoc, "/CS/Реле", rele);
            }
            catch (NullReferenceException)
            {
                throw new FileLoadException("Файл уставок ТЦС100 поврежден", binFileName);
            }
            var diss = new ushort[256];
            // The four discrete blocks are packed back to back at word offsets 0, 0x40, 0x80 and
            // 0xC0; ConstrainedCopy throws ArgumentException if a decoded block is shorter than
            // 0x40 words.
            Array.ConstrainedCopy(disConfig1.Value, 0, diss, 0, 0x40);
            Array.ConstrainedCopy(disConfig2.Value, 0, diss, 0x0040, 0x40);
            Array.ConstrainedCopy(disConfig3.Value, 0, diss, 0x0080, 0x40);
            Array.ConstrainedCopy(disConfig4.Value, 0, diss, 0x00C0, 0x40);
            values.AddRange(diss);
            var rels = new ushort[256];
            // Only the first six relay words are taken; the remaining 250 stay zero.
            Array.ConstrainedCopy(rele.Value, 0, rels, 0, 6);
            values.AddRange(rels);
            var kiss = new ushort[0x20];
            // Math.Min allows a shorter KIS block: 31 decoded words fill words 0–30 and leave word
            // 31 zero.
            Array.ConstrainedCopy(kisConfig.Value, 0, kiss, 0, Math.Min(kisConfig.Value.Length, 0x20));
            values.AddRange(kiss);

            var kom = new ushort[40];
            // Coммутация is split into the first 40 words and a second block of words 40–45,
            // zero-padded to 24.
            Array.ConstrainedCopy(komConfig.Value, 0x0, kom, 0, 40);
            values.AddRange(kom);

            var kom0 = new ushort[24];
            Array.ConstrainedCopy(komConfig.Value, 40, kom0, 0, 6);
            values.AddRange(kom0);

            var stj = new ushort[40];
            Array.ConstrainedCopy(stjConfig.Value, 0x0, stj, 0, 40);
            values.AddRange(stj);

            // Блокировки is split the same way: 40 words, then six words padded to 24.
            var stj0 = new ushort[24];
            Array.ConstrainedCopy(stjConfig.Value, 40, stj0, 0, 6);
            values.AddRange(stj0);

            // 0x60 = 96 zero words close the image.
            values.AddRange(new ushort[0x60]);
            return Common.TOBYTES(values.ToArray(), false);
        }


        /// <summary>
        /// A missing node leaves the slot's existing Value unchanged rather than failing.
        /// </summary>
        private void DeserializeSlot(XmlDocument doc, string nodePath, slot slot)
        {
            XmlNode node = doc.SelectSingleNode(nodePath);
            if (node != null) 
                slot.Value = Common.TOWORDS(Convert.FromBase64String(node.InnerText), true);
        }


        #region Остальные команды

        /// <summary>
        /// Written as its ordinal: START 0, STOP 1, CVIT 2, END 3.
        /// </summary>
        public enum LogicCommand
        {
            START,
            STOP,
            CVIT,
            END
        }

        public event Handler CvitCommandSaveOk;
        public event Handler CvitCommandSaveFail;

        /// <summary>
        /// Single-word command register at 0x0D.
        /// </summary>
        slot _commandSlot = new slot(0x0D, 0x0E);
        public void SendCvitCommand(LogicCommand command)
        {
            _commandSlot.Value[0] = (ushort)command;
            // The outcome comes back under this name as CvitCommandSaveOk or CvitCommandSaveFail.
            SaveSlot(DeviceNumber, _commandSlot, "ТЦС100 №" + DeviceNumber + " квит.команда", this);
        }

        public void RemoveLogicCommand()
        {
            this.MB.RemoveQuery("ТЦС100 №" + DeviceNumber + " лог.команда.чтение");
        }

        #endregion

        /// <summary>
        /// Independent ifs test every name in turn. Names without ':' still split into a
        /// one-element array, so type[0] is then the whole name. Base handling runs last for every
        /// query.
        /// </summary>
        protected override void mb_CompleteExchange(object sender, Query query)
        {
            if (query.name == "LoadDateTime" + DeviceNumber)
            {
                Raise(query, TimeLoadOk, TimeLoadFail, ref _datetime);
            }
            if (query.name == "ТЦС100 №" + DeviceNumber + " квит.команда")
            {
                Raise(query, CvitCommandSaveOk, CvitCommandSaveFail);
            }

            if (query.name == "ТЦС100 №" + DeviceNumber + " чтение диагностики")
            {
                this.Raise(query, this.DiagnosticLoadOk, this.DiagnosticLoadFail, ref this._diagnostic);
            }

            if (query.name == "LoadJournalInfo" + DeviceNumber)
            {
                this.Raise(query, this.AlarmJournalInfoLoadOk, this.AlarmJournalInfoLoadFail, ref this._alarmJounalSettings);
            }
            // "LoadJournalSlot5:3" splits into "LoadJournalSlot5" and "3", where 3 selects
            // _alarmJounal[3].
            string[] type = query.name.Split(':');

            if (type[0] == "LoadJournalSlot" + DeviceNumber)
            {
                // Zero means success: reply words are copied into the matching slot and appended
                // to the journal, and each slot raises its own event.
                if (query.fail == 0)
                {
                    Array.ConstrainedCopy(Common.TOWORDS(query.readBuffer, true), 0, this._alarmJounal[Convert.ToInt32(type[1])].Value, 0,
                        this._alarmJounal[Convert.ToInt32(type[1])].Value.Length);
                    this.journal.AddValues(this._alarmJounal[Convert.ToInt32(type[1])].Value);
                    if (this.AlarmJournalLoadOk != null)
                    {
                        this.AlarmJournalLoadOk(this);
                    }
                }
                else
                {
                    if (this.AlarmJournalLoadFail != null)
                    {
                        this.AlarmJournalLoadFail(this);
                    }
                }
            }
            base.mb_CompleteExchange(sender, query);
        }
        /// <summary>
        /// Major below 9 uses a 4-word info block at 0x600 and a 16-word clock at 0x200; otherwise
        /// 15 words at 0x1100 and 8 words at 0x1000, matching the TIME_ word layouts.
        /// </summary>
        private void PrepareSlots()
        {
            if (this.Version.Value.Version1 < 9)
            {
                this._alarmJounalSettings = new slot(0x600, 0x604); //old 1536-1540
                this._datetime = new slot(0x200, 0x210);
            }
            else
            {
                this._alarmJounalSettings = new slot(0x1100, 0x110F);
                this._datetime = new slot(0x1000, 0x1008);
            }
        }
        /// <summary>
        /// Decodes one 32-word record: words 0–3 discrete, 4–7 relay, 8–11 KIS, 13 message type, 14
        /// value, 16–23 time; Initialize does not read words 12, 15 and 24–31.
        /// </summary>
        public class AlarmJournalRecord
        {
            ushort[] diskret = new ushort[4];
            private ushort journalType;
            private ushort journalVol;
            ushort[] rele = new ushort[4];
            ushort[] kis = new ushort[4];
            ushort[] time = new ushort[8]; 
            private string[] discrets;
            string relay = string.Empty;
            string kiss = string.Empty;
            const int kisLength = 6;
            public static readonly int RECORD_LENGTH = 32;
            

            /// <summary>
            /// Shown as day.month.year from time words 2, 1, 0, then hours, minutes, seconds and
            /// milliseconds from words 4–7; time {24,5,17,0,9,3,7,42} gives "17.05.24
            /// 09:03:07.042".
            /// </summary>
            public string Time
            {
                get { return time[2].ToString("00") +"." + time[1].ToString("00") + "." + time[0].ToString("00") + "  " + time[4].ToString("00") + ":" +
                       time[5].ToString("00") + ":" + time[6].ToString("00") + "." + time[7].ToString("000") ; }
            }

            public string Message
            {
                get
                {
                    // A type beyond the message list yields "ОШИБКА" instead of throwing.
                    return Strings.JournalMessList.Count > journalType ? Strings.JournalMessList[journalType] : "ОШИБКА";
                }
            }

            /// <summary>
            /// Null until Initialize has run.
            /// </summary>
            public string Discret_1
            {
                get { return this.discrets[0]; }
            }

            public string Discret_2
            {
                get { return this.discrets[1]; }
            }

            public string Discret_3
            {
                get { return this.discrets[2]; }
            }

            public string Discret_4
            {
                get { return this.discrets[3]; }
            }

            public string Relay
            {
                get { return this.relay; }
            }

            public string Kis
            {
                get { return this.kiss; }
            }

            public string Value
            {
                get
                {
                    // Initialize stores the raw word plus one, so raw 0 shows "1"; the ushort cast
                    // turns 65535 into 0.
                    return this.journalVol.ToString();
                }
            }

            

            /// <summary>
            /// Needs at least 24 values, because the time block is copied from index 16.
            /// </summary>
            public void Initialize(ushort[] values)
            {
                Array.Copy(values, 0, this.diskret, 0, this.diskret.Length);
                Array.Copy(values, 4, this.rele, 0, this.rele.Length);
                Array.Copy(values, 8, this.kis, 0, this.kis.Length);
                this.journalType = values[13];
                this.journalVol = (ushort)(values[14] + 1);
                Array.Copy(values, 16, this.time, 0, this.time.Length);

                this.PrepareDiscrets();
                this.PrepareRelay();
                this.PrepareKiss();
            }

            /// <summary>
            /// Five bytes give 40 bits, least significant bit first, which are split into four
            /// strings of 10 characters; bit 10 starts discrets[1]. Only words 0, 1 and the low
            /// byte of word 2 are used.
            /// </summary>
            private void PrepareDiscrets()
            {
                this.discrets = new string[4];
                BitArray bits = new BitArray(new byte[]
                    {
                        Common.LOBYTE(this.diskret[0]), Common.HIBYTE(this.diskret[0]), 
                        Common.LOBYTE(this.diskret[1]), Common.HIBYTE(this.diskret[1]),
                        Common.LOBYTE(this.diskret[2])
                    });
                string binBits = this.BitsToString(bits);
                int l = 0;
                for (int i = 0; i < binBits.Length; i++)
                {
                    // At every multiple of 10 except 0 the target string advances before the
                    // character is appended.
                    if (i % 10 == 0 && i != 0)
                    {
                        l++;
                        this.discrets[l] += binBits[i].ToString();
                    }
                    else
                    {
                        this.discrets[l] += binBits[i].ToString();
                    }
                }
            }

            /// <summary>
            /// Only the low byte of relay word 0 is used; eight bits become eight 4-character
            /// cells, 32 characters in total, which leaves both length adjustments in AddZeroMass
            /// without effect for this caller.
            /// </summary>
            private void PrepareRelay()
            {
                byte lowByte = Common.LOBYTE(this.rele[0]);
                BitArray bits = new BitArray(new byte[1] {lowByte});
                this.relay = this.AddZeroMass(bits, 8);
            }

            /// <summary>
            /// Each bit becomes a 4-character cell, " 1  " or " 0  ".
            /// </summary>
            private string AddZeroMass(BitArray bits, int numCount)
            {
                string addBits = "";
                
                for (int i = 0; i < bits.Count; i++)
                {
                    addBits += bits[i] ? " 1  " : " 0  ";
                }

                if (addBits.Length < numCount * 5)
                {
                    for (int i = addBits.Length; i < numCount; i++)
                    {
                        addBits += " 0  ";
                    }
                }
                if (addBits.Length > numCount * 5)
                {
                    addBits = addBits.Remove(numCount * 5 - 1);
                    addBits = addBits.Remove(numCount * 5);
                }
                return addBits;
            }

            /// <summary>
            /// Takes the first six bytes of the KIS words as decimal numbers, space-separated; from
            /// the second byte on the digits are reversed, so 12 then 34 gives "12 43". The +=
            /// means each call appends to the existing text.
            /// </summary>
            private void PrepareKiss()
            {
                byte[] lowByte = Common.TOBYTES(this.kis, false);

                this.kiss += lowByte[0].ToString("0");
                for (int i = 1; i < kisLength; i++)
                {
                    string s = lowByte[i].ToString("0");
                    char[] charArray = s.ToCharArray();
                    Array.Reverse(charArray);
                    s = new string(charArray);
                    this.kiss += " " + s;

                }
            }

            /// <summary>
            /// Characters follow BitArray order, least significant bit of each byte first.
            /// </summary>
            private string BitsToString(BitArray bits)
            {
                string addBits = "";
                
                for (int i = 0; i < bits.Count; i++)
                {
                    addBits += bits[i] ? "1" : "0";
                }
                
                return addBits;
            }
        }

        /// <summary>
        /// Built from the settings slot: word 0 is the current record position, word 1 the total
        /// record count.
        /// </summary>
        private class AlarmJournalInfo
        {
            private int _recordsCount;
            private int _currentRecord;
            public int RecordsCount
            {
                get { return this._recordsCount; }
            }
            public int CurrentRecord
            {
                get { return this._currentRecord; }
            }
            public AlarmJournalInfo(ushort[] values)
            {
                this._currentRecord = values[0];
                this._recordsCount = values[1];
            }
        }

        public class AlarmJournal
        {
            #region [Fields]
            private AlarmJournalInfo jInfo;
            private AlarmJournalRecord[] records;
            /// <summary>
            /// Next write position in values; reset to 0 once the journal is complete.
            /// </summary>
            private int lastValIndex;
            private ushort[] values;
            public Handler RecordsReady;
            private int slotsCount;
            #endregion [Fields]

            #region [Properites]
            public AlarmJournalRecord[] Records
            {
                get { return this.records; }
            }

            public int SlotsCount
            {
                get { return this.slotsCount; }
            }
            #endregion [Properites]

            /// <summary>
            /// records must be allocated before GetSlots, which sizes the buffer from
            /// records.Length; the base address is 0x1110 from major 9, else 0x610.
            /// </summary>
            public AlarmJournal(ushort[] journalInfo, ref slot[] slots, ushort vers)
            {
                this.jInfo = new AlarmJournalInfo(journalInfo);
                this.records = new AlarmJournalRecord[this.jInfo.RecordsCount];
                slots = vers >= 9 ? this.GetSlots(0x1110) : GetSlots(0x610);
                this.slotsCount = slots.Length;
            }

            /// <summary>
            /// Splits RecordsCount * 32 words into 64-word slots, with a shorter last slot. Ten
            /// records give 320 words and five full slots; three records give 96 words, one 64-word
            /// slot and one 32-word slot at start+64. Zero records give no slots, so no reads are
            /// issued.
            /// </summary>
            private slot[] GetSlots(ushort start)
            {
                int slotSize = 64;
                int journalSize = AlarmJournalRecord.RECORD_LENGTH * this.records.Length;
                values = new ushort[journalSize];
                int slotsCount = journalSize / slotSize;
                int remainingWords = journalSize % slotSize;
                if (remainingWords > 0)
                {
                    slotsCount++;
                }
                var slots = new slot[slotsCount];
                ushort startAddress = start;
                if (remainingWords == 0)
                {
                    for (int i = 0; i < slotsCount; i++)
                    {
                        slots[i] = new slot(startAddress, (ushort)(startAddress + slotSize));
                        startAddress += (ushort)slotSize;
                    }
                }
                else
                {
                    for (int i = 0; i < slotsCount - 1; i++)
                    {
                        slots[i] = new slot(startAddress, (ushort)(startAddress + slotSize));
                        startAddress += (ushort)slotSize;
                    }
                    slots[slotsCount - 1] = new slot(startAddress, (ushort)(startAddress + remainingWords));
                }
                return slots;
            }

            /// <summary>
            /// Array.Copy throws if a reply would run past the buffer; records are built only when
            /// the buffer is exactly full.
            /// </summary>
            public void AddValues(ushort[] val)
            {
                Array.Copy(val, 0, this.values, this.lastValIndex, val.Length);
                this.lastValIndex += val.Length;

                if (this.lastValIndex == this.values.Length)
                {
                    this.InitialiseRecords();
                    this.lastValIndex = 0;
                    if (this.RecordsReady != null)
                    {
                        this.RecordsReady(null);
                    }
                }
            }
            /// <summary>
            /// The journal is a ring: records from CurrentRecord to the end move first, then those
            /// before it, and the result is reversed. With 5 records and CurrentRecord 2 the order
            /// becomes [r2,r3,r4,r0,r1], then [r1,r0,r4,r3,r2]. A CurrentRecord larger than
            /// RecordsCount gives a negative count, and Array.Copy throws.
            /// </summary>
            private void InitialiseRecords()
            {
                int l = 0;
                for (int i = 0; i < this.records.Length; i++)
                {
                    ushort[] subArray = new ushort[AlarmJournalRecord.RECORD_LENGTH];
                    Array.Copy(this.values, l, subArray, 0, subArray.Length);
                    this.records[i] = new AlarmJournalRecord();
                    this.records[i].Initialize(subArray);
                    l += subArray.Length;
                }
                if (this.jInfo.CurrentRecord != this.jInfo.RecordsCount)
                {
                    AlarmJournalRecord[] recs = new AlarmJournalRecord[this.jInfo.RecordsCount];
                    int count = this.jInfo.RecordsCount - this.jInfo.CurrentRecord;
                    int block2Length = this.jInfo.CurrentRecord;
                    int block1Index = this.jInfo.RecordsCount - count;
                    Array.Copy(this.records, block1Index, recs, 0, count);
                    Array.Copy(this.records, 0, recs, count, block2Length);
                    this.records = recs;
                }
                Array.Reverse(this.records);
            }

        }

        #region IDeviceView Members

        /// <summary>
        /// Labels offered for a manual version choice; SwitchVersion turns each into a version
        /// number.
        /// </summary>
        public List<string> Versions
        {
            get
            {
                return new List<string>
                    {
                        OLD_VERSION,
                        MID_VERSION,
                        UNDER915_VERSION,
                        V915_VERSION
                    };
            }
        }
        
        /// <summary>
        /// Any other string passes through unchanged, so "8.2.01" stays "8.2.01".
        /// </summary>
        private string SwitchVersion(string deviceVersion)
        {
            switch (deviceVersion)
            {
                case OLD_VERSION:
                    return "6.0.00";
                case MID_VERSION:
                    return "7.0.01";
                case UNDER915_VERSION:
                    return "8.1.00";
                case V915_VERSION:
                    return "9.1.05";
                default:
                    return deviceVersion;
            }
        }

        public Type[] Forms
        {
            get
            {
                // A version chosen by hand (TreeManager writes Info.Version) is applied first.
                if (this.DeviceVersion != null && this.DeviceVersion != this._version.Value.VersionFull) this.SetDeviceVersion(this.DeviceVersion);
                // Major and minor are compared separately; 8.1.00 and 9.1.05 both get the
                // four-form set. The getter can change the version and slot addresses through
                // SetDeviceVersion.
                if (this._version.Value.Version1 >= 8 && this._version.Value.Version2 >= 1)
                {
                    return new Type[] { typeof(CsConfigurationForm), typeof(CS_DiagnosticForm), typeof(CsAlarmJournalForm), typeof(PoInformationForm) };
                }
                return new Type[] { typeof(CsConfigurationForm), typeof(CS_DiagnosticForm), typeof(CsAlarmJournalForm) };
            }
        }


        [XmlIgnore, Browsable(false)]
        public Type ClassType
        {
            get
            { 
                return typeof(CS);
            }
        }
        
        [XmlIgnore, Browsable(false)]
        public bool ForceShow
        {
            get
            {
                return false;
            }
        }

        #endregion



        #region INodeView Members
        [XmlIgnore, Browsable(false)]
        public Image NodeImage
        {
            get
            {
                return Resources.picon;
            }
        }

        [Browsable(false)]
        public string NodeName
        {
            get
            {
                return "ТЦС100";
            }
        }

        /// <summary>
        /// Leaf node: no child views.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public INodeView[] ChildNodes
        {
            get
            {
                return new INodeView[0];
            }
        }

        [XmlIgnore, Browsable(false)]
        public bool Deletable
        {
            get
            {
                return true;
            }
        }
        #endregion
    }
}
