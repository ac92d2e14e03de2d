/*
 * Maps twelve consecutive 16-bit words (Layout 0–11) of the line differential protection settings
 * onto properties. Each property carries a BindingProperty order number and an XML element name.
 * Four string properties share the single _config word, each reading and writing its own bits
 * through Validator and a StringsConfig list. The relay outputs are whole-word lookups in
 * InpSignals. The two asymmetry values pass through unchanged, and Xc turns _rCompens into a
 * double through a converter. The input, delay and reserve words have no property here and keep
 * whatever value they were given.
 */
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.MeasuringClasses;
using SYREDOR.Forms.ValidatingClasses;
using System.Xml.Serialization;


namespace SYREDOR.MR7LDP.Configuration.Structures.Dzl
{
    /// <summary>
    /// структура "Дифф. защита линий"
    /// </summary>
    public class LineDiffStruct : StructBase
    {
        /// <summary>
        /// Конфигурация защиты
        /// </summary>
        [Layout(0)] private ushort _config;

        /// <summary>
        /// Ввод реле Ia
        /// </summary>
        [Layout(1)] private ushort _inputIa;

        /// <summary>
        /// Ввод реле Ib
        /// </summary>
        [Layout(2)] private ushort _inputIb;

        /// <summary>
        /// Ввод реле Ic
        /// </summary>
        [Layout(3)] private ushort _inputIc;

        /// <summary>
        /// Вывод реле Ia
        /// </summary>
       [Layout(4)] private ushort _outputIa;

        /// <summary>
        /// Вывод реле Ib
        /// </summary>
        [Layout(5)] private ushort _outputIb;

        /// <summary>
        /// Вывод реле Ic
        /// </summary>
        [Layout(6)] private ushort _outputIc;

        /// <summary>
        /// Несимметрия грубо
        /// </summary>
        [Layout(7)] private ushort _noSimetrMs;

        /// <summary>
        /// Несимметрия точно
        /// </summary>
        [Layout(8)] private ushort _noSimetrMks;

        /// <summary>
        /// Задержка согласования/самовозврата выходов
        /// </summary>
        [Layout(9)] private ushort _tDelayAnswer;

        /// <summary>
        /// Компенсация
        /// </summary>
        [Layout(10)] private ushort _rCompens;

        /// <summary>
        /// Резервное место структуры
        /// </summary>
        [Layout(11)] private ushort _rez;

        /// <summary>
        /// Тип устройства
        /// </summary>
        [BindingProperty(0)]
        [XmlElement(ElementName = "Тип устройства")]
        public string TypeDevice
        {
            // TypeDevice owns only bit 2 of _config. The setter hands Validator.Set the current
            // _config because Synchronization (bits 0–1), Kompensation (bit 4) and
            // SynchronizationTime (bit 5) live in the same word.
            get { return Validator.Get(this._config, StringsConfig.TypeDevice, 2); }
            set { this._config = Validator.Set(value, StringsConfig.TypeDevice, this._config, 2); }
        }

        /// <summary>
        /// Синхронизация
        /// </summary>
        [BindingProperty(1)]
        [XmlElement(ElementName = "Синхронизация")]
        public string Synchronization
        {
            // Two bits, 0 and 1, give room for up to four Synchronization codes. Bit 3 of _config
            // is not read by any property in this class.
            get { return Validator.Get(this._config, StringsConfig.Synchronization, 0, 1); }
            set { this._config = Validator.Set(value, StringsConfig.Synchronization, this._config, 0, 1); }
        }

        /// <summary>
        /// Выход Ia
        /// </summary>
        [BindingProperty(2)]
        [XmlElement(ElementName = "Выход_Ia")]
        public string OutputIa
        {
            // Unlike the _config properties, this setter passes no current word, so the whole of
            // _outputIa becomes the code that Validator.Set returns for the chosen InpSignals
            // string.
            get { return Validator.Get(this._outputIa, StringsConfig.InpSignals); }
            set { this._outputIa = Validator.Set(value, StringsConfig.InpSignals); }
        }

        /// <summary>
        /// Выход Ib
        /// </summary>
        [BindingProperty(3)]
        [XmlElement(ElementName = "Выход_Ib")]
        public string OutputIb
        {
            // Same whole-word mapping as OutputIa, applied to _outputIb.
            get { return Validator.Get(this._outputIb, StringsConfig.InpSignals); }
            set { this._outputIb = Validator.Set(value, StringsConfig.InpSignals); }
        }

        /// <summary>
        /// Выход Ic
        /// </summary>
        [BindingProperty(4)]
        [XmlElement(ElementName = "Выход_Ic")]
        public string OutputIc
        {
            // Same whole-word mapping as OutputIa, applied to _outputIc.
            get { return Validator.Get(this._outputIc, StringsConfig.InpSignals); }
            set { this._outputIc = Validator.Set(value, StringsConfig.InpSignals); }
        }

        /// <summary>
        /// Несимметрия грубо
        /// </summary>
        [BindingProperty(5)]
        [XmlElement(ElementName = "Несим_грубо")]
        public ushort NesimGrubo
        {
            // The raw word is exposed with no scaling, so the value stored is exactly the number
            // entered, from 0 to 65535.
            get { return this._noSimetrMs; }
            set { this._noSimetrMs = value; }
        }

        /// <summary>
        /// Несимметрия точно
        /// </summary>
        [BindingProperty(6)]
        [XmlElement(ElementName = "Несим_точно")]
        public ushort NesimTochno
        {
            // Like NesimGrubo, this is a raw passthrough of _noSimetrMks with no conversion or
            // range check in this class.
            get { return this._noSimetrMks; }
            set { this._noSimetrMks = value; }
        }

        /// <summary>
        /// Синхронизация времени
        /// </summary>
        [BindingProperty(7)]
        [XmlElement(ElementName = "Синхр. время")]
        public string SynchronizationTime
        {
            // Bit 5 uses the same two-way BeNo list as Kompensation on bit 4, so time
            // synchronization and current compensation can be switched independently.
            get { return Validator.Get(this._config, StringsConfig.BeNo, 5); }
            set { this._config = Validator.Set(value, StringsConfig.BeNo, this._config, 5); }
        }

        /// <summary>
        /// Компенсация тока
        /// </summary>
        [BindingProperty(8)]
        [XmlElement(ElementName = "Компенсация_тока")]
        public string Kompensation
        {
            get { return Validator.Get(this._config, StringsConfig.BeNo, 4); }
            set { this._config = Validator.Set(value, StringsConfig.BeNo, this._config, 4); }
        }

        /// <summary>
        /// This property has no XmlElement attribute, so XmlSerializer writes it under its property
        /// name Xc, unlike the named elements above.
        /// </summary>
        [BindingProperty(9)]
        public double Xc
        {
            // The double is recomputed from _rCompens on every read, and only the ushort from
            // SetUstavka256 is stored. A value read back therefore comes from that word, not from
            // the double that was assigned.
            get { return ValuesConverterCommon.GetUstavka256(this._rCompens); }
            set { this._rCompens = ValuesConverterCommon.SetUstavka256(value); }
        }
    }
}
