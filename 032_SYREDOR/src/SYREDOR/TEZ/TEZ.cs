/*
 * Models a ТЭЗ-24 device on a Modbus connection. The Modbus constructor maps device memory regions
 * to typed entities. LoadVersion starts the read of one version word, and the handlers wired in
 * InitAddr either call VersionLoaded, which splits the word into digits in the shared
 * Strings.Version fields, or report failure to TreeManager. Forms parses the DeviceVersion text
 * back into those same fields and picks one of three form sets, and the remaining members describe
 * the device as a tree node.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using SYREDOR.Devices;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Devices.Structures;
using SYREDOR.Forms.Properties;
using SYREDOR.Framework.BusinessLogic;
using SYREDOR.Interfaces;
using SYREDOR.MBServer;
using SYREDOR.TEZ.Configuration;
using SYREDOR.TEZ.Configuration.Structures;
using SYREDOR.TEZ.FileSharing;
using SYREDOR.TEZ.NewConfiguration;
using SYREDOR.TEZ.POInformation;
using SYREDOR.TEZ.SupportClasses;
using SYREDOR.TEZ.SystemJournal;
using SYREDOR.TEZ.SystemJournal.Structures;
using SYREDOR.TEZ.TezStatus;
using SYREDOR.TEZ.TezStatus.Structures;
using Unicon.Common.Connection;

namespace SYREDOR.TEZ
{
    public class Tez : Device, IDeviceView, INodeView, IDeviceVersion
    {
        /// <summary>
        /// Leaves MB unset and skips InitAddr, so none of the memory entities exist after this
        /// constructor.
        /// </summary>
        public Tez()
        {
            this.HaveVersion = true;
        }

        /// <summary>
        /// Assigning through the MB property subscribes the exchange handler before InitAddr builds
        /// the entities.
        /// </summary>
        public Tez(Modbus mb)
        {
            this.MB = mb;
            this.HaveVersion = true;
            this.InitAddr();
        }

        #region [Init]
        
        /// <summary>
        /// Several entities share a start address (0x0000, 0x1000, 0x4F, 0x1100, 0x0100, 0x0053),
        /// each reading the same device memory with a different struct layout; only VersionEntity
        /// gets read handlers here.
        /// </summary>
        private void InitAddr()
        {
            this.RamMemory = new MemoryEntity<RamMemoryStruct>("RAMMEM", this, 0x0000, 64);
            this.RamMemoryV18 = new MemoryEntity<RamMemoryStructV18>("RamMemory", this, 0x0000, 64);
            this.DateAndTime = new MemoryEntity<DateTimeStruct>("DATETIME", this, 0x1000, 64);
            this.DateAndTimeV18 = new MemoryEntity<DateTimeStructV18>("DATETIME", this, 0x1000, 64);
            this.CommandProperty = new MemoryEntity<CommandStruct>("Command", this, 0x4F, 64);
            this.CommandKvit = new MemoryEntity<CommandStruct>("CommandKvit", this, 0x4F, 64);
            this.JournalV10 = new MemoryEntity<NewJournalV10Struct>("JOURNAL10", this, 0x1100, 64);
            this.JournalV12 = new MemoryEntity<NewJournalV12Struct>("JOURNAL12", this, 0x1100, 64);
            this.FlashMemoryV18 = new MemoryEntity<FlashMemoryStructV18>("Конфигурация 1.", this, 0x0100, 64);
            this.FlashMemoryNewV14 = new MemoryEntity<FlashMemoryStructNewV14>("FlashMemory", this, 0x0100, 64);
            this.FlashMemoryOld = new MemoryEntity<FlashMemoryStructOld>("FlashMemory", this, 0x0100, 64);
            this.VersionEntity = new MemoryEntity<OneWordStruct>("version", this, 0x0053, 64);
            this.VersionEntitySj = new MemoryEntity<OneWordStruct>("Версия ПО Sj", this, 0x0053, 64);
            this.UpdateEntity = new MemoryEntity<OneWordStruct>("Обновление ПО", this, 0x0054, 64);
            this.StopTime = new MemoryEntity<OneWordStruct>("Остановка времени", this, 0x0055, 64);
            this.ConfigurationStruct = new MemoryEntity<ConfigurationStruct>("Конфигурация 2.", this, 0x0334, 64);
            this.VersionEntity.AllReadOk += HandlerHelper.CreateReadArrayHandler(this.VersionLoaded);
            this.VersionEntity.AllReadFail += HandlerHelper.CreateReadArrayHandler(() => TreeManager.OnDeviceVersionLoadFail(this));
        }

        /// <summary>
        /// Each non-null assignment adds mb_CompleteExchange to that connection's CompleteExchange
        /// event; assigning null only clears the field.
        /// </summary>
        public override Modbus MB
        {
            get => this.mb;
            set
            {
                this.mb = value;
                if (this.mb != null)
                {
                    this.mb.CompleteExchange += this.mb_CompleteExchange;
                }
            }
        }
        #endregion
        
        #region [Version]
        /// <summary>
        /// Each decimal digit of the word becomes one version part: word 140 gives "140", then 1,
        /// 4, 0 and "1.4.0". Digits past the third are ignored.
        /// </summary>
        private void VersionLoaded()
        {
            string version = this.VersionEntity.Value.Word.ToString();
            // With fewer than three digits, such as word 18, version[2] throws and the message box
            // appears. Version1 and Version2 keep their new values, and Info.Version gets the raw
            // "18".
            try
            {
                Strings.Version1 = Convert.ToInt32(version[0].ToString());
                Strings.Version2 = Convert.ToInt32(version[1].ToString());
                Strings.Version3 = Convert.ToInt32(version[2].ToString());
                version = Strings.Version1.ToString() + "." + Strings.Version2.ToString() + "." + Strings.Version3.ToString();
            }
            catch (Exception)
            {
                MessageBox.Show("Ошибка чтения версии.");
            }

            this.Info.Version = version;
            this.Info.Name = "ТЭЗ-24";
            this.LoadVersionOk();
        }
        /// <summary>
        /// Turns Versions text into parts: "до 1.3.00" becomes "1.3.00" and "1.4.xx" becomes
        /// "1.4.00". Major and minor go to Common.VersionConverter, and all three parts are written
        /// to the Strings.Version fields.
        /// </summary>
        public double VersionConverterForTEZ(string version)
        {
            version = version.Replace("до ", "").Replace("xx", "00").Replace(" и выше", "");
            string[] str = version.Split('.');
            // An empty string splits into one empty part and returns 0 without touching the
            // Strings fields; a non-empty string with no dot fails at str[1].
            if (str[0] == string.Empty)
            {
                return 0;
            }
            else
            {
             
                // Only major and minor reach the numeric value; the third part is just stored and
                // is 0 when missing ("1.0", "1.4 и выше").
                double versionDouble = Common.VersionConverter(str[0] + "." + str[1]);
                Strings.Version1 = Convert.ToInt32(str[0]);
                Strings.Version2 = Convert.ToInt32(str[1]);
                Strings.Version3 = str.Length > 2 ? Convert.ToInt32(str[2]) : 0;
                return versionDouble;
            }
        }
        #endregion
       
        
        /// <summary>
        /// The argument is unused and the result arrives later through the VersionEntity handlers
        /// set in InitAddr, so this needs the entities built by the Modbus constructor.
        /// </summary>
        public override void LoadVersion(object deviceObj)
        {
            this.VersionEntity.LoadStruct();
            
        }
        
        public MemoryEntity<OneWordStruct> VersionEntity { get; private set; }
        public MemoryEntity<OneWordStruct> VersionEntitySj { get; private set; }
        public MemoryEntity<OneWordStruct> UpdateEntity { get; private set; }
        public MemoryEntity<OneWordStruct> StopTime { get; private set; }
        public MemoryEntity<FlashMemoryStructNewV14> FlashMemoryNewV14 { get; private set; }
        public MemoryEntity<FlashMemoryStructV18> FlashMemoryV18 { get; private set; }
        public MemoryEntity<FlashMemoryStructOld> FlashMemoryOld { get; private set; }
        public MemoryEntity<NewJournalV10Struct> JournalV10 { get; private set; }
        public MemoryEntity<NewJournalV12Struct> JournalV12 { get; private set; }
        public MemoryEntity<CommandStruct> CommandProperty { get; private set; }
        public MemoryEntity<CommandStruct> CommandKvit { get; private set; }
        public MemoryEntity<RamMemoryStruct> RamMemory { get; private set; }
        public MemoryEntity<RamMemoryStructV18> RamMemoryV18 { get; private set; }
        public MemoryEntity<DateTimeStruct> DateAndTime { get; private set; }
        public MemoryEntity<DateTimeStructV18> DateAndTimeV18 { get; private set; }
        public MemoryEntity<ConfigurationStruct> ConfigurationStruct { get; private set; }

        public Type[] Forms
        {
            get
            {
                // Parsing DeviceVersion overwrites the shared Strings.Version fields, and the
                // checks below read Version2 from them.
                double version = this.VersionConverterForTEZ(this.DeviceVersion);
                // Both the converted value and the minor must be low: "до 1.3.00" (minor 3) can
                // take this set, while "1.4.xx" (minor 4) falls to the next test.
                if (version < 1.4 && Strings.Version2 < 4)
                    return new Type[]
                    {
                        typeof (TezStateForm),
                        typeof (TezSystemJournalForm),
                        typeof (TezPoInformationForm),
                        typeof (TezConfigurationForm)
                    };
                else if(version < 1.8 && Strings.Version2 < 8)
                {
                    // Covers cases like "1.4.xx" to "1.6.xx"; this set adds FileSharingForm and
                    // uses the V14 configuration form.
                    return new Type[]
                    {
                        typeof (TezStateForm),
                        typeof (TezSystemJournalForm),
                        typeof (TezPoInformationForm),
                        typeof (MDOTEZConfigurationFormV14),
                        typeof(FileSharingForm)
                    };
                }
                else
                {
                    // A minor of 8 or more, as in "1.8.xx", or a converted value of at least 1.8
                    // lands here, with the V18 state and configuration forms.
                    return new Type[]
                    {
                        typeof (TezStateFormV18),
                        typeof (TezSystemJournalForm),
                        typeof (TezPoInformationForm),
                        typeof (MDOTEZConfigurationFormV18),
                        typeof (FileSharingForm)
                    };
                }
                
            }
        }

        #region [INodeView Members]
        /// <summary>
        /// Built anew on each call; the entries use the "до " and "xx" wording that
        /// VersionConverterForTEZ strips.
        /// </summary>
        public List<string> Versions => new List<string>
        {
            "до 1.3.00",
            "1.4.xx",
            "1.5.xx",
            "1.6.xx",
            "1.8.xx"
        };

        /// <summary>
        /// XmlIgnore keeps these node members out of XML serialization, and Browsable(false) hides
        /// them from property grids; NodeName is hidden but still serialized.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Type ClassType => typeof (Tez);
        [XmlIgnore]
        [Browsable(false)]
        public bool ForceShow => false;
        [XmlIgnore]
        [Browsable(false)]
        public Image NodeImage => Resources.tez;
        [Browsable(false)]
        public string NodeName => "ТЭЗ-24";
        [XmlIgnore]
        [Browsable(false)]
        public INodeView[] ChildNodes => new INodeView[0];
        [XmlIgnore]
        [Browsable(false)]
        public bool Deletable => true;
        #endregion [INodeView Members]
    }
}
