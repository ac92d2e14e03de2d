/*
 * Holds the whole device configuration as one object tree that can be saved to and loaded from
 * XML. Each private field carries a Layout index and a subsection type, and a public property with
 * an XmlElement name exposes it. XmlSerializer works only through these public properties. The
 * BindingProperty indices on the properties follow a different order from the Layout indices on
 * the fields. DeviceVersion and DeviceNumber are plain XML values with no backing field marked by
 * Layout.
 */
using System;
using System.Xml.Serialization;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Mr763.Version1.Configuration.Structures.Apv;
using SYREDOR.Mr763.Version1.Configuration.Structures.Avr;
using SYREDOR.Mr763.Version1.Configuration.Structures.Defenses;
using SYREDOR.Mr763.Version1.Configuration.Structures.MeasuringTransformer;
using SYREDOR.Mr763.Version1.Configuration.Structures.Opm;
using SYREDOR.Mr763.Version1.Configuration.Structures.Oscope;
using SYREDOR.Mr763.Version1.Configuration.Structures.RelayInd;
using SYREDOR.Mr763.Version1.Configuration.Structures.Sihronizm;
using SYREDOR.Mr763.Version1.Configuration.Structures.Switch;
using SYREDOR.Mr763.Version1.Configuration.Structures.Vls;
using SYREDOR.Mr763.Version1.Configuration.Structures.Lzsh;
using SYREDOR.Mr763.Version2.Configuration.Structures.Ls;
using SYREDOR.Mr763.Version2.Configuration.Structures.InputSignals;
using SYREDOR.Mr763.Version2.Configuration.Structures.Primary;

namespace SYREDOR.Mr763.Version1.Configuration.Structures
{
    /// <summary>
    /// XmlSerializer checks the root element name when reading, so a file whose root tag differs
    /// from this name fails to load.
    /// </summary>
    [XmlRoot(ElementName = "МР76x")]
    [Serializable]
    public class ConfigurationStruct : StructBase
    {
        /// <summary>
        /// The Layout indices here do not match the BindingProperty indices on the properties: for
        /// example _paramautomat is Layout 11 but BindingProperty 0. Any change must keep each
        /// numbering in step with its own list.
        /// </summary>
        [Layout(0)] private SwitchStruct _sw; //выключатель
        [Layout(1)] private ApvStruct _apv; //апв
        [Layout(2)] private AvrStruct _avr; //авр
        [Layout(3)] private LpbStruct _lpb; //лзш
        [Layout(5)] private InputSignalStruct _impsg; //конфигурация входных сигналов
        [Layout(6)] private OscopeStruct _osc; //осциллограф
        [Layout(7)] private MeasureTransStruct _mt; //измерительный трансформатор
        [Layout(8)] private InputLogicSignalStruct _inp; //входные логические сигналы
        [Layout(9)] private OutputLogicSignalStruct _els; //выходные логические сигналы
        [Layout(10)] private AllDefensesSetpointsStruct _currentprotall; //защиты
        [Layout(11)] private AutomaticsParametersStruct _paramautomat; //параметры автоматики
        /// <summary>
        /// No property exposes _cnfsys, so XmlSerializer neither writes nor reads it.
        /// </summary>
        [Layout(12, Ignore = true)] private ConfigSystemStruct _cnfsys; //"конфигурация системы" (отображаем в другом вкладке)
        [Layout(13)] private ConfigurationOpmStruct _ompdata; //ОМП
        [Layout(14)] private SinhronizmStruct _sinhronizm; //синхронизм

        /// <summary>
        /// This value and DeviceNumber are auto-properties with no Layout attribute. They appear in
        /// the XML but not in the field list above.
        /// </summary>
        [XmlElement(ElementName = "Версия")]
        public double DeviceVersion { get; set; }

        [XmlElement(ElementName = "Номер_устройства")]
        public string DeviceNumber  { get; set; }

        /// <summary>
        /// XmlSerializer writes only properties that also have a setter; the setter keeps the type
        /// fixed, so a loaded file cannot change it.
        /// </summary>
        [XmlElement(ElementName = "Тип_устройства")]
        public string DeviceType { get => "МР763"; set { } }

        /// <summary>
        /// This is first in BindingProperty order although its field sits at Layout 11.
        /// </summary>
        [BindingProperty(0)]
        [XmlElement(ElementName = "Реле_и_индикаторы")]
        public AutomaticsParametersStruct Paramautomat
        {
            get { return _paramautomat; }
            set { _paramautomat = value; }
        }

        [BindingProperty(1)]
        [XmlElement(ElementName = "Конфигурация_выключателя")]
        public SwitchStruct Sw
        {
            get { return _sw; }
            set { _sw = value; }
        }


        [BindingProperty(2)]
        [XmlElement(ElementName = "АПВ")]
        public ApvStruct Apv
        {
            get { return _apv; }
            set { _apv = value; }
        }

        [BindingProperty(3)]
        [XmlElement(ElementName = "АВР")]
        public AvrStruct Avr
        {
            get { return _avr; }
            set { _avr = value; }
        }

        [BindingProperty(4)]
        [XmlElement(ElementName = "ЛЗШ")]
        public LpbStruct Lpb
        {
            get { return _lpb; }
            set { _lpb = value; }
        }

        [BindingProperty(5)]
        [XmlElement(ElementName = "Конфигурация_входных_сигналов")]
        public InputSignalStruct Impsg
        {
            get { return _impsg; }
            set { _impsg = value; }
        }

        [BindingProperty(6)]
        [XmlElement(ElementName = "Конфигурация_осцилографа")]
        public OscopeStruct Osc
        {
            get { return _osc; }
            set { _osc = value; }
        }

        [BindingProperty(7)]
        [XmlElement(ElementName = "Измерительный_трансформатор")]
        public MeasureTransStruct Mt
        {
            get { return _mt; }
            set { _mt = value; }
        }

        [BindingProperty(8)]
        [XmlElement(ElementName = "Входные_логические_сигналы")]
        public InputLogicSignalStruct Inp
        {
            get { return _inp; }
            set { _inp = value; }
        }

        [BindingProperty(9)]
        [XmlElement(ElementName = "ОМП")]
        public ConfigurationOpmStruct Ompdata
        {
            get { return _ompdata; }
            set { _ompdata = value; }
        }

        [BindingProperty(10)]
        [XmlElement(ElementName = "Конфигурация_синхронизма")]
        public SinhronizmStruct Sinhronizm
        {
            get { return _sinhronizm; }
            set { _sinhronizm = value; }
        }

        /// <summary>
        /// This is BindingProperty 11 while its field is Layout 9. The reorder between the two
        /// numberings matters here too.
        /// </summary>
        [BindingProperty(11)]
        [XmlElement(ElementName = "Все_ВЛС")]
        public OutputLogicSignalStruct Els
        {
            get { return _els; }
            set { _els = value; }
        }

        /// <summary>
        /// This is last in binding order while its field is Layout 10. Each property in this class
        /// only stores or returns its field, with no conversion.
        /// </summary>
        [BindingProperty(12)]
        [XmlElement(ElementName = "Защиты")]
        public AllDefensesSetpointsStruct Currentprotall
        {
            get { return _currentprotall; }
            set { _currentprotall = value; }
        }

    }
}
