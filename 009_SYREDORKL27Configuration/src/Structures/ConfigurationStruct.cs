/*
 * Holds the whole КЛ27 device configuration as one object made of sub-structures. The private
 * fields carry [Layout] numbers 0 to 16 in declaration order, and four of them are plain ushort
 * arrays with a fixed Count of 16, 20, 32 and 4. The public properties carry [BindingProperty]
 * numbers 0 to 12 and Russian XML element names. XmlSerializer writes only public read/write
 * members, so the XML consists of the thirteen wrapped sub-structures plus DeviceVersion and
 * DeviceNumber. DeviceType, being get-only, is left out.
 */
using System.Xml.Serialization;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.KL27.Configuration.Structures.CurrentDefenses;
using SYREDOR.KL27.Configuration.Structures.ExternalDefenses;
using SYREDOR.KL27.Configuration.Structures.ExternalSignals;
using SYREDOR.KL27.Configuration.Structures.FaultSignal;
using SYREDOR.KL27.Configuration.Structures.FrequencyDefenses;
using SYREDOR.KL27.Configuration.Structures.Indicators;
using SYREDOR.KL27.Configuration.Structures.Keys;
using SYREDOR.KL27.Configuration.Structures.MeasuringTransformer;
using SYREDOR.KL27.Configuration.Structures.OscConfig;
using SYREDOR.KL27.Configuration.Structures.Switch;
using SYREDOR.KL27.Configuration.Structures.Vls;
using SYREDOR.KL27.Configuration.Structures.VoltageDefenses;

namespace SYREDOR.KL27.Configuration.Structures
{
    /// <summary>
    /// XmlRoot fixes the root element name to "КЛ27", so renaming the class leaves the XML
    /// unchanged. Likewise, each property keeps its XML name through its XmlElement attribute.
    /// </summary>
    [XmlRoot(ElementName = "КЛ27")]
    public class ConfigurationStruct : StructBase
    {
        #region [Private fields]

        [Layout(0)] private MeasureTransStruct _measureTrans; //измерительный трансформатор
        [Layout(1)] private KeysStruct _keys; //ключи
        [Layout(2)] private ExternalSignalStruct _externalSignal; // внешние сигналы
        [Layout(3)] private FaultStruct _fault; //реле неисправности
        [Layout(4, Count = 16)] private ushort[] _inputLogicSignal;
        [Layout(5)] private SwitchStruct _switch; //ВЫКЛ
        [Layout(6, Count = 20)] private ushort[] _ApvAvrLzsh; //арв, авр, лзш
        [Layout(7)] private AllExternalDefensesStruct _allExternalDefenses; //внешние защиты
        [Layout(8)] private AllSetpointsStruct _allSetpoints;
        [Layout(9)] private AllAddSetpointsStruct _allAddSetpoints;
        [Layout(10)] private FrequencySetpointsStruct _allFrequency;
        [Layout(11)] private VoltageSetpointsStruct _allVoltage;
        [Layout(12)] private OutputLogicSignalStruct _vls;
        [Layout(13, Count = 32)] private ushort[] _relay;
        [Layout(14)] private AllIndicatorsStruct _indicators;
        [Layout(15, Count = 4, Ignore = true)] private ushort[] _reserve3;
        [Layout(16)] private OscConfigStruct _oscConfig;//осциллограф


        #endregion [Private fields]
        /// <summary>
        /// An auto-property with no Layout field behind it. XmlSerializer still writes it, as an
        /// element named DeviceVersion, because no XmlElement attribute renames it.
        /// </summary>
        public string DeviceVersion
        {
            get;
            set;
        }

        /// <summary>
        /// Written to XML as DeviceNumber, for the same reason as DeviceVersion.
        /// </summary>
        public string DeviceNumber
        {
            get;
            set;
        }

        /// <summary>
        /// Always returns "КЛ27", the same text as the XML root name. With no setter, XmlSerializer
        /// skips it.
        /// </summary>
        public string DeviceType
        {
            get { return "КЛ27"; }
        }

        /// <summary>
        /// BindingProperty numbers run 0 to 12 in declaration order. From Switch on they differ
        /// from the Layout number of the same field; for example, Switch is binding 4 but layout 5,
        /// and AllExternalDefenses is binding 5 but layout 7.
        /// </summary>
        [BindingProperty(0)]
        [XmlElement(ElementName = "Измерительный_трансформатор")]
        public MeasureTransStruct MeasureTrans { get { return _measureTrans; } set { _measureTrans = value; } }

        [BindingProperty(1)]
        [XmlElement(ElementName = "Ключи")]
        public KeysStruct Keys { get { return _keys; } set { _keys = value; } }

        [BindingProperty(2)]
        [XmlElement(ElementName = "Внешние_сигналы")]
        public ExternalSignalStruct ExternalSignal { get { return _externalSignal; } set { _externalSignal = value; } }

        [BindingProperty(3)]
        [XmlElement(ElementName = "Реле_неисправности")]
        public FaultStruct Fault { get { return _fault; } set { _fault = value; } }

        [BindingProperty(4)]
        [XmlElement(ElementName = "Конфигурация_выключателя")]
        public SwitchStruct Switch { get { return _switch; } set { _switch = value; } }

        [BindingProperty(5)]
        [XmlElement(ElementName = "Внешние")]
        public AllExternalDefensesStruct AllExternalDefenses { get { return _allExternalDefenses; } set { _allExternalDefenses = value; } }

        [BindingProperty(6)]
        [XmlElement(ElementName = "Токовые")]
        public AllSetpointsStruct AllSetpoints { get { return _allSetpoints; } set { _allSetpoints = value; } }

        [BindingProperty(7)]
        [XmlElement(ElementName = "Токовые_дополнительные")]
        public AllAddSetpointsStruct AllAddSetpoints { get { return _allAddSetpoints; } set { _allAddSetpoints = value; } }
       
        [BindingProperty(8)]
        [XmlElement(ElementName = "Частотные")]
        public FrequencySetpointsStruct AllFrequency { get { return _allFrequency; } set { _allFrequency = value; } }

        [BindingProperty(9)]
        [XmlElement(ElementName = "Напряжения")]
        public VoltageSetpointsStruct AllVoltage { get { return _allVoltage; } set { _allVoltage = value; } }

        [BindingProperty(10)]
        [XmlElement(ElementName = "Все_ВЛС")]
        public OutputLogicSignalStruct Vls { get { return _vls; } set { _vls = value; } }

        [BindingProperty(11)]
        [XmlElement(ElementName = "Индикаторы")]
        public AllIndicatorsStruct Indicators { get { return _indicators; } set { _indicators = value; } }

        /// <summary>
        /// Named SystemConfig but wraps _oscConfig and appears in the XML as "Осц". Renaming the
        /// property keeps the XML the same, because XmlElement fixes the name.
        /// </summary>
        [BindingProperty(12)]
        [XmlElement(ElementName = "Осц")]
        public OscConfigStruct SystemConfig { get { return _oscConfig; } set { _oscConfig = value; } }

    }
}
