/*
 * Represents one device on a Modbus link as a set of MemoryEntity register blocks plus tree-node
 * and view metadata. Only the Modbus constructor creates the blocks. Assigning MB through its
 * setter hooks the exchange-complete handler. Reading the device version goes from LoadVersion to
 * the Version block, then to OnVersionReadOk on success or to TreeManager on failure.
 * OnVersionReadOk fills Version1–3 and Info before calling LoadVersionOk.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using SYREDOR.Devices;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Devices.Structures;
using SYREDOR.Framework.BusinessLogic;
using SYREDOR.Interfaces;
using SYREDOR.MBServer;
using SYREDOR.Forms;
using SYREDOR.Forms.Properties;
using SYREDOR.ITKZ_3U0.Calibrate;
using SYREDOR.ITKZ_3U0.Structures;
using System.Drawing;
using System.ComponentModel;

namespace SYREDOR.ITKZ_3U0
{
    public class ItkzDeviceU0 : Device, IDeviceView, INodeView, IDeviceVersion
    {
        #region [Constructor]
        /// <summary>
        /// Sets only HaveVersion, so every MemoryEntity property stays null until the Modbus
        /// constructor is used instead.
        /// </summary>
        public ItkzDeviceU0()
        {
            this.HaveVersion = true;
        }

        #endregion [Constructor]


        #region [MemoryEntity]
        public MemoryEntity<OneWordStruct> Version { get; private set; }
        public MemoryEntity<Blinker> Blinker { get; private set; }
        public MemoryEntity<UstavkiStruct> Ustavki { get; private set; }
        public MemoryEntity<UstavkiU0> UstavkiU0 { get; private set; }
        public MemoryEntity<ConfigStruct> Config { get; private set; }
        public MemoryEntity<OneWordStruct> Accept { get; private set; }
        public MemoryEntity<ItkzMeasuringStruct> Measuring { get; private set; }
        public MemoryEntity<OneWordStruct> Command { get; private set; }
        public MemoryEntity<OneWordStruct> AutoKvit { get; private set; }
        public MemoryEntity<OneWordStruct> StatusAngles { get; private set; }
        public MemoryEntity<OneWordStruct> UpdateParamKvit { get; private set; }
        public MemoryEntity<Status> StatusU0 { get; private set; }
        public MemoryEntity<Status> StatusU0Config { get; private set; }
        public MemoryEntity<ItkzMeasuringU0> MeasuringU0 { get; private set; }
        public MemoryEntity<ReleConfig> ReleConfig { get; private set; }
        public MemoryEntity<ReleConfig> ReleConfigMeasuring { get; private set; }
        public MemoryEntity<TimeUstavka> TimeUstavka { get; private set; }
        public MemoryEntity<OneWordStruct> ConfigurationCommand { get; set; }
        public MemoryEntity<OneWordStruct> UpdateFirmware { get; set; }
        #endregion [MemoryEntity]

        /// <summary>
        /// MB is assigned through its property setter, so CompleteExchange is subscribed before any
        /// entity is built. Measuring, ReleConfig and ReleConfigMeasuring receive the same third
        /// argument (0x0D), as do StatusU0 and StatusU0Config (0x2C). They are still separate
        /// objects with their own values.
        /// </summary>
        public ItkzDeviceU0(Modbus mb)
        {
            this.HaveVersion = true;
            this.MB = mb;
            this.Version = new MemoryEntity<OneWordStruct>("version", this, 0x3F, 64);
            // Success and failure of the version read are both routed through HandlerHelper
            // wrappers. A successful read ends in LoadVersionOk and a failed one reports the
            // device to TreeManager.
            this.Version.AllReadOk += HandlerHelper.CreateReadArrayHandler(this.OnVersionReadOk);
            this.Version.AllReadFail += HandlerHelper.CreateReadArrayHandler(() => { TreeManager.OnDeviceVersionLoadFail(this); });

            this.Config = new MemoryEntity<ConfigStruct>("Конфигурация усройства", this, 0x0B, 64);
            this.Accept = new MemoryEntity<OneWordStruct>("Команда подтверждение", this, 0, 64);
            this.AutoKvit = new MemoryEntity<OneWordStruct>("Команда автоквитирование", this, 0, 64);
            this.StatusAngles = new MemoryEntity<OneWordStruct>("Команда ширины сектора", this, 0, 64);
            this.UpdateParamKvit = new MemoryEntity<OneWordStruct>("Команда обновления аварийных параметров при квитировании", this, 0, 64);
            this.Ustavki = new MemoryEntity<UstavkiStruct>("ИТКЗ уставки", this, 1, 64);
            this.UstavkiU0 = new MemoryEntity<UstavkiU0>("ИТКЗ уставки U0", this, 45, 64);
            this.Measuring = new MemoryEntity<ItkzMeasuringStruct>("ИТКЗ измерения", this, 0x0D, 64);
            this.Blinker = new MemoryEntity<Blinker>("Блинкер аварий", this, 0x1E, 64);
            this.ReleConfig = new MemoryEntity<ReleConfig>("Конфигурация реле аварий", this, 0x0D, 64);
            this.ReleConfigMeasuring = new MemoryEntity<ReleConfig>("Конфигурация реле аварий", this, 0x0D, 64);
            this.TimeUstavka = new MemoryEntity<TimeUstavka>("Уставка управления выключателем", this, 0x1D, 64);
            this.ConfigurationCommand = new MemoryEntity<OneWordStruct>("Команды конфигурации", this, 0, 64);
            this.Command = new MemoryEntity<OneWordStruct>("Команда ввода/вывода ступеней", this, 0, 64);
            this.StatusU0 = new MemoryEntity<Status>("Состояние напряжения U0", this, 0x2C, 64);
            this.StatusU0Config = new MemoryEntity<Status>("Состояние напряжения U0 конфигурации", this, 0x2C, 64);
            this.MeasuringU0 = new MemoryEntity<ItkzMeasuringU0>("Измерения дополнительные", this, 0x31, 64);
            this.UpdateFirmware = new MemoryEntity<OneWordStruct>("Обновление прошивки", this, 0, 64);
        }

        #region [Properties]

        /// <summary>
        /// Formats the version word in hex and takes each hex character as one version part. For
        /// example, a word of 0x526 gives "526", then [5,2,6], then "5.2.6".
        /// </summary>
        private void OnVersionReadOk()
        {
            string vers = this.Version.Value.Word.ToString("X");
            int[] versInt = vers.Select(x => int.Parse(x.ToString())).ToArray();
            // A zero word is shown as version 1.0.0 and labelled with the first entry of Versions
            // instead of a dotted number.
            if (vers == "0")
            {
                Version1 = 1;
                Version2 = 0;
                Version3 = 0;
                Info.Version = Versions[0];
            }
            else
            {
                Version1 = versInt[0];
                Version2 = versInt[1];
                Version3 = versInt[2];
                Info.Version = $"{Version1}.{Version2}.{Version3}";
            }
            Info.Name = "ITKZ_3U0";
            // Runs only after Version1–3, Info.Version and Info.Name are all set.
            LoadVersionOk();
        }
        public int Version1 { get; private set; }
        public int Version2 { get; private set; }
        public int Version3 { get; private set; }

        /// <summary>
        /// Keeps only the digit characters of DeviceVersion and parses them as one number, so
        /// "5.2.6" becomes 526.
        /// </summary>
        public int VersionInIntType => int.Parse(
                    new string(this.DeviceVersion.Where(char.IsDigit).ToArray())
                    );

        /// <summary>
        /// The argument is ignored. The result arrives later through the Version block's read
        /// events wired in the constructor.
        /// </summary>
        public override void LoadVersion(object deviceObj)
        {
            this.Version.LoadStruct();
        }

        /// <summary>
        /// Builds a new list on every get. Index 0 is the label that OnVersionReadOk uses for a
        /// zero version word.
        /// </summary>
        public List<string> Versions
        {
            get { return new List<string> { "до 5.2.5", "5.2.5", "5.2.6", "5.2.7", "5.2.8", "5.2.9", "5.3.0", "5.3.1", "5.4.0" }; }
        }

        [XmlIgnore]
        public override Modbus MB
        {
            // Each non-null Modbus assigned here gets mb_CompleteExchange added to its
            // CompleteExchange event. Assigning null just clears the field.
            set
            {
                this.mb = value;
                if (this.mb != null)
                {
                    this.mb.CompleteExchange += mb_CompleteExchange;
                }
            }
            get
            {
                return this.mb;
            }
        }

        /// <summary>
        /// Returns the form types opened for this device: configuration, calibration and measuring.
        /// </summary>
        public System.Type[] Forms => new System.Type[]
        {
            typeof(ItkzConfigurationForm),
            typeof(CalibrateForm),
            typeof(ItkzMeasuringForm)
        };
        [XmlIgnore]
        [Browsable(false)]
        public Type ClassType
        {
            get { return typeof(ItkzDeviceU0); }
        }
        [XmlIgnore]
        [Browsable(false)]
        public bool ForceShow
        {
            get { return false; }
        }
        [XmlIgnore]
        [Browsable(false)]
        public Image NodeImage => Resources.itkz;
        [Browsable(false)]
        public string NodeName => "ИТКЗ исполнение 2 (с U0)";
        [XmlIgnore]
        [Browsable(false)]
        public INodeView[] ChildNodes
        {
            // Returns an empty array, which makes this node a leaf in the tree.
            get { return new INodeView[0]; }
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool Deletable
        {
            // Always true, so the node may be removed from the tree.
            get { return true; }
        }

        #endregion [Properties]
    }
}
