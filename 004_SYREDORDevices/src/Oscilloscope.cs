using System.Collections;
using System.Collections.Generic;
using Unicon.Common.Connection;
using Unicon.Common.Connection.Queries;

namespace SYREDOR.Devices
{
    /// <summary>
    /// Основа осциллографа старых устройств (МР600, МР700, МР730, ТЗЛ). Наследник задаёт в Initialize
    /// число каналов, размеры и слот журнала и разбирает данные в CreateJournal и PrepareData.
    /// Здесь только члены, которые вызывают наследники и устройства: адреса уставок и данных
    /// осциллографа в первом коммите не показаны.
    /// </summary>
    public class Oscilloscope
    {
        protected int _analogChannelsCnt;

        protected int _uAnalogChannelsCnt;

        protected int _diskretChannelsCnt;

        protected int _exchangeCnt;

        protected int _oscilloscopeSize;

        protected int _pointCount;

        protected int _journalLength;

        protected Device.slot _oscJournal;

        protected Device.slot _oscSettings;

        protected byte[] _BUF;

        protected ushort[] _journalBuffer;

        protected Dictionary<string, string> _journal = new Dictionary<string, string>();

        protected List<BitArray> _diskretData = new List<BitArray>();

        protected double[][] _analogData;

        protected double[][] _analogUData;

        public Oscilloscope(Device device)
        {
            this.Device = device;
        }

        public Device Device { get; }

        public List<string> AnalogChannels { get; private set; } = new List<string>();

        public List<string> AnalogUChannels { get; private set; } = new List<string>();

        public List<string> DiskretChannels { get; private set; } = new List<string>();

        public string DateTime { get; set; }

        public string DeviceKtt { get; set; }

        public string DeviceKttnp { get; set; }

        public string DeviceKtn { get; set; }

        public string DeviceKtnnp { get; set; }

        public string Dev { get; set; }

        public string DeviceName { get; set; }

        public int OscilloscopeSize => this._oscilloscopeSize;

        /// <summary>
        /// Запись журнала, которую построил CreateJournal (ключ - название поля)
        /// </summary>
        public Dictionary<string, string> Journal => this._journal;

        public int PointCount
        {
            get { return this._pointCount; }
            set { this._pointCount = value; }
        }

        public int KoefAvary { get; set; }

        public int RezervAvary { get; set; }

        public int KoefZashiti { get; set; }

        public double KoefI { get; set; }

        public double KoefShkaliI { get; set; }

        public double KoefU { get; set; }

        public double KoefShkaliU { get; set; }

        public double[][] ComTradeData { get; protected set; }

        public double[][] ComTradeDataCfg { get; protected set; }

        /// <summary>
        /// Очищает каналы и журнал; наследник затем задаёт свои размеры и имена каналов.
        /// </summary>
        public virtual void Initialize()
        {
            this.AnalogChannels = new List<string>();
            this.AnalogUChannels = new List<string>();
            this.DiskretChannels = new List<string>();
            this._journal = new Dictionary<string, string>();
            this._diskretData = new List<BitArray>();
        }

        /// <summary>
        /// Читает запись журнала осциллографа (слот _oscJournal).
        /// </summary>
        public virtual void LoadOscilloscopeSettings()
        {
            this.Device.LoadSlot(this.Device.DeviceNumber, this._oscJournal, this.JournalQueryName, this);
        }

        public virtual void CreateJournal()
        {
        }

        protected virtual void PrepareData(byte[] data)
        {
        }

        protected virtual void PrepareData_OldVers(byte[] data)
        {
        }

        /// <summary>
        /// Вызывается устройством на каждый завершённый обмен: забирает прочитанную запись журнала.
        /// </summary>
        public void OnMbCompleteExchange(object sender, Query query)
        {
            if (query.name == this.JournalQueryName && query.fail == 0)
            {
                this._oscJournal.Value = Common.TOWORDS(query.readBuffer, true);
                this._oscJournal.Loaded = true;
                this._journalBuffer = this._oscJournal.Value;
            }
        }

        private string JournalQueryName => "LoadOscJournal" + this.Device.DeviceNumber;
    }
}
