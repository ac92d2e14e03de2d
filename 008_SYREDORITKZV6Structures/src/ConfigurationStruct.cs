using System.Collections;
using System.Xml.Serialization;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using Unicon.Common.Connection;

namespace SYREDOR.ITKZ_V6.Structures
{
    /// <summary>
    /// Конфигурация 
    /// </summary>
    public class ConfigurationStruct : StructBase
    {
        #region [Private fields]
        /// <summary>
        /// Уставка фазаА
        /// </summary>
        [Layout(0)] private ushort _iaLimit;
        /// <summary>
        /// Уставка фазаB
        /// </summary>
        [Layout(1)] private ushort _ibLimit;
        /// <summary>
        /// Уставка фазаС
        /// </summary>
        [Layout(2)] private ushort _icLimit;
        /// <summary>
        /// Уставка фазаN
        /// </summary>
        [Layout(3)] private ushort _inLimit;
        /// <summary>
        /// Уставка фазаN5
        /// </summary>
        [Layout(4)] private ushort _in5Limit;
        /// <summary>
        /// Уставка U0
        /// </summary>
        [Layout(5)] private ushort _u0Limit;
        /// <summary>
        /// Уставка фазовый сдвиг
        /// </summary>
        [Layout(6)] private ushort _phShiftLimit;
        /// <summary>
        /// Время срабатывания фазы А
        /// </summary>
        [Layout(7)] private ushort _iaTime;
        /// <summary>
        /// Время срабатывания фазы B
        /// </summary>
        [Layout(8)] private ushort _ibTime;
        /// <summary>
        /// Время срабатывания фазы С
        /// </summary>
        [Layout(9)] private ushort _icTime;
        /// <summary>
        /// Время срабатывания фазы N
        /// </summary>
        [Layout(10)] private ushort _inTime;
        /// <summary>
        /// Время срабатывания фазы 5N
        /// </summary>
        [Layout(11)] private ushort _in5Time;
        /// <summary>
        /// Время срабатывания U0
        /// </summary>
        [Layout(12)] private ushort _u0Time;
        /// <summary>
        /// Количество дискрет
        /// </summary>
        [Layout(13)] private Settings _settings;
        /// <summary>
        /// Время фиксации дискрет
        /// </summary>
        [Layout(14)] private TimeSettings _timeSettings;
        /// <summary>
        /// Длительность импульса реле
        /// </summary>
        [Layout(15)] private ushort _releOutputTime;
        /// <summary>
        /// Уставка энергии
        /// </summary>
        [Layout(16)] private ushort _energyLimit;
        #endregion [Private fields]

        #region [Public properties]
        /// <summary>
        /// Уставка фазаА
        /// </summary>
        [XmlElement(ElementName = "Уставка_фазы_А")]
        [BindingProperty(0)]
        public double IaLimit
        {
            // Current thresholds are stored in hundredths: 12.34 is stored as 1234. The range is 0
            // to 655.35. The ushort cast does not check the range, so values outside it wrap.
            get { return this._iaLimit/100.0; }
            set { this._iaLimit = (ushort)System.Math.Round(value * 100);}
        }
        /// <summary>
        /// Уставка фазаB
        /// </summary>
        [XmlElement(ElementName = "Уставка_фазы_B")]
        [BindingProperty(1)]
        public double IbLimit
        {
            get { return this._ibLimit/100.0; }
            set { this._ibLimit = (ushort)System.Math.Round(value * 100); }
        }
        /// <summary>
        /// Уставка фазаС
        /// </summary>
        [XmlElement(ElementName = "Уставка_фазы_C")]
        [BindingProperty(2)]
        public double IcLimit
        {
            get { return this._icLimit/100.0; }
            set { this._icLimit = (ushort)System.Math.Round(value * 100); }
        }
        /// <summary>
        /// Уставка фазаN
        /// </summary>
        [XmlElement(ElementName = "Уставка_фазы_N")]
        [BindingProperty(3)]
        public double InLimit
        {
            get { return this._inLimit /100.0; }
            set { this._inLimit= (ushort)System.Math.Round(value * 100); }
        }
        /// <summary>
        /// Уставка фазаN5
        /// </summary>
        [XmlElement(ElementName = "Уставка_фазы_N5")]
        [BindingProperty(4)]
        public double In5Limit
        {
            // Same x100 scaling as the phase thresholds.
            get { return this._in5Limit / 100.0; }
            set { this._in5Limit = (ushort)System.Math.Round(value * 100); }
        }
        /// <summary>
        /// Уставка U0
        /// </summary>
        [XmlElement(ElementName = "Уставка_фазы_U0")]
        [BindingProperty(5)]
        public double U0Limit
        {
            // Same x100 scaling: 0.5 is stored as 50.
            get { return this._u0Limit /100.0; }
            set { this._u0Limit = (ushort)System.Math.Round(value * 100); }
        }
        /// <summary>
        /// Уставка фазовый сдвиг
        /// </summary>
        [XmlElement(ElementName = "Уставка_угла_фазового_сдвига")]
        [BindingProperty(6)]
        public ushort PhaseShiftLimit
        {
            get { return this._phShiftLimit; }
            set { this._phShiftLimit = value; }
        }
        /// <summary>
        /// Время срабатывания фазы А
        /// </summary>
        [XmlElement(ElementName = "Уставка_времени_фазы_A")]
        [BindingProperty(7)]
        public ushort IaTime
        {
            get { return this._iaTime; }
            set { this._iaTime = value; }
        }
        /// <summary>
        /// Время срабатывания фазы B
        /// </summary>
        [XmlElement(ElementName = "Уставка_времени_фазы_B")]
        [BindingProperty(8)]
        public ushort IbTime
        {
            get { return this._ibTime; }
            set { this._ibTime = value; }
        }
        /// <summary>
        /// Время срабатывания фазы С
        /// </summary>
        [XmlElement(ElementName = "Уставка_времени_фазы_C")]
        [BindingProperty(9)]
        public ushort IcTime
        {
            get { return this._icTime; }
            set { this._icTime = value; }
        }
        /// <summary>
        /// Время срабатывания фазы N
        /// </summary>
        [XmlElement(ElementName = "Уставка_времени_фазы_N")]
        [BindingProperty(10)]
        public ushort InTime
        {
            get { return this._inTime; }
            set { this._inTime = value; }
        }
        /// <summary>
        /// Время срабатывания фазы 5N
        /// </summary>
        [XmlElement(ElementName = "Уставка_времени_фазы_N5")]
        [BindingProperty(11)]
        public ushort In5Time
        {
            get { return this._in5Time; }
            set { this._in5Time = value; }
        }
        /// <summary>
        /// Время срабатывания U0
        /// </summary>
        [XmlElement(ElementName = "Уставка_времени_фазы_U0")]
        [BindingProperty(12)]
        public ushort U0Time
        {
            get { return this._u0Time; }
            set { this._u0Time = value; }
        }
        /// <summary>
        /// Количество дискрет
        /// </summary>
        [BindingProperty(13)]
        public Settings SettingsConfiguration
        {
            get { return this._settings; }
            set { this._settings = value; }
        }
        /// <summary>
        /// Время фиксации дискрет
        /// </summary>
        [BindingProperty(14)]
        public TimeSettings TimeSettingsConfiguration
        {
            get { return this._timeSettings; }
            set { this._timeSettings = value; }
        }
        /// <summary>
        /// Длительность импульса реле
        /// </summary>
        [BindingProperty(15)]
        public ushort ReleOutputTime
        {
            get { return this._releOutputTime; }
            set { this._releOutputTime = value; }
        }
        /// <summary>
        /// Уставка по энергии
        /// </summary>
        [BindingProperty(16)]
        public int EnergyLimit
        {
            // The word holds a 16-bit two's-complement value. Values above 32767 are negative:
            // 0xFFFF reads as -1, and 0x8000 reads as -32768.
            get
            {
                if (this._energyLimit > 32767)
                {
                    // Negation is done by inverting the bits and adding one, which gives the
                    // magnitude of the negative value.
                    var temp = new BitArray(Common.GetBitsArray(this._energyLimit));
                    var inv = temp.Not();                  
                    var b = Common.BitsToUshort(inv);
                    b++;
                    return -b;
                }
                return this._energyLimit;
            }
            set
            {
                // Negative input is stored as two's complement: -1 becomes 0xFFFF, and -100
                // becomes 0xFF9C. The valid range is -32768 to 32767.
                if (value < 0)
                {
                    var temp = new BitArray(Common.GetBitsArray((ushort)-value));

                    var inv = temp.Not();
                    var b = Common.BitsToUshort(inv);
                    b=++b;
                    this._energyLimit = b;
                }
                // Non-negative values are stored as they are. Values above 32767 would read back
                // as negative.
                if (value >= 0)
                {
                    this._energyLimit =(ushort) value;
                }
            }
        }
        #endregion [Public properties]
    }
}
