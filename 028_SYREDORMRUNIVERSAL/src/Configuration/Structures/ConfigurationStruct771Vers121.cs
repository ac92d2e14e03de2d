/*
 * Gathers one whole device configuration as a chain of sub-structures, with two reserve word
 * arrays placed between them; Layout indices fix the order of the whole chain. Each sub-structure
 * is exposed through a property whose BindingProperty index and XML element name tie it to binding
 * and XML saving. Descriptive properties such as version, type and channel counts have no Layout
 * field behind them and are written only as XML elements. FirstPartSize and SecondPartSize add up
 * GetSize for two runs of the laid-out members.
 */
using System;
using System.Xml.Serialization;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.MRUNIVERSAL.Configuration.Structures;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.AntiBounce;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.BlockInput;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.Commands;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.ConfigSystem;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.Defenses.InputSignals;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.Goose;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.Oscope;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.RelayInd;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.Switch;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.UROV;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.Vls;
using SYREDOR.MRUNIVERSAL.GraphSchemeEditor.Structures;
using SYREDOR.MRUNIVERSAL.Properties;

namespace SYREDOR.MRUNIVERSAL.Configuration.Structures
{
    /// <summary>
    /// XmlSerializer uses this root element name when writing and expects it when reading back into
    /// this type.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "МР_Все")]
    public class ConfigurationStruct771Vers121 : StructBase, IConfigurationCommon
    {
        #region [Private field]
        /// <summary>
        /// Layout indices run from 0 to 19 in declaration order with no gaps.
        /// </summary>
        [Layout(0)] private AllGroupSetpointStruct771Vers121 _allGroupSetpoints; //группы уставок
        [Layout(1)] private SwitchStruct _sw; //выключатель
        [Layout(2)] private InputSignalStruct _impsg; //входные сигналы
        [Layout(3)] private OscopeStruct _osc; // осциллограф
        [Layout(4)] private AutomaticsParametersStruct _automatics; //реле,индикаторы,неиспрости

        [Layout(5)] private ConfigIpStruct _configIPStruct; //IP
        /// <summary>
        /// Both serial ports share ConfigRs485Struct. They differ only by field, layout index and
        /// XML element name.
        /// </summary>
        [Layout(6)] private ConfigRs485Struct _configNet1; //485
        [Layout(7)] private ConfigRs485Struct _configNet2; //485_2
        [Layout(8)] private ConfigNetAddStruct _configNetAddStruct; //доп конфигурация ethernet
        [Layout(9)] private ConfigChooseStruct _configChooseStruct; // выбор интерфейса

        /// <summary>
        /// A block of 112 reserve words between the interface structures and _cnfAdd. It has no
        /// property, so it is neither bound nor written to XML. Because it takes a layout index but
        /// no binding index, each member from _cnfAdd on has a BindingProperty one lower than its
        /// Layout (Layout 11 maps to BindingProperty 10).
        /// </summary>
        [Layout(10, Count = 112)] private ushort[] _res;

        [Layout(11)] private ConfigAddStruct _cnfAdd; //вход опорного канала
        [Layout(12)] private UrovStruct _urov; //усторйства резервирования отключения выключателя УРОВ
        [Layout(13)] private GooseConfig _gooseConfig; // конфигурация цепей GOOSE
        [Layout(14)] private AllOutputLogicSignalStruct _outputLogicSignal; // Выходные логические сигналы
        [Layout(15)] private AllAntiBounce _allAntiBounce; //Антидребезг
        [Layout(16)] private AllComands _allCommands;// Пользовательские команды
        [Layout(17)] private ButtonsGEStruct _customButtons;// Кнопки управления выключателем на визуализации
        /// <summary>
        /// A second reserve block of 90 words, also without a property. After it the gap widens to
        /// two, so _blockInput has Layout 19 but BindingProperty 17.
        /// </summary>
        [Layout(18, Count = 90)] private ushort[] _rezervs;
        [Layout(19)] private BlockInputStruct _blockInput;
        #endregion [Private field]

        #region[Public properties]
        /// <summary>
        /// These properties are plain auto-properties with no Layout field, so they reach XML as
        /// the named elements but take no place in the laid-out chain.
        /// </summary>
        [XmlElement(ElementName = "Версия")]
        public decimal DeviceVersion { get; set; }
        [XmlElement(ElementName = "Номер_устройства")]
        public string DeviceNumber { get; set; }
        [XmlElement(ElementName = "Тип_устройства")]
        public string DeviceType { get; set; }
        [XmlElement(ElementName = "Аппаратная_часть")]
        public string DevicePlant { get; set; }
        [XmlElement(ElementName = "Первичные_уставки")]
        public bool Primary { get; set; }
        [XmlElement(ElementName = "Размер_осциллограмы")]
        public string SizeOsc { get; set; }
        /// <summary>
        /// Six group flags, one for each of the GROUP_COUNT groups that
        /// AllGroupSetpointStruct771Vers121 holds.
        /// </summary>
        [XmlElement(ElementName = "Группа_1")]
        public bool Group1 { get; set; }
        [XmlElement(ElementName = "Группа_2")]
        public bool Group2 { get; set; }
        [XmlElement(ElementName = "Группа_3")]
        public bool Group3 { get; set; }
        [XmlElement(ElementName = "Группа_4")]
        public bool Group4 { get; set; }
        [XmlElement(ElementName = "Группа_5")]
        public bool Group5 { get; set; }
        [XmlElement(ElementName = "Группа_6")]
        public bool Group6 { get; set; }
        [XmlElement(ElementName = "Коэффициент")]
        public double Koef { get; set; }
        [XmlElement(ElementName = "Подписи")]
        public SignaturesForSaveXml Signatures { get; set; }
        [XmlElement(ElementName = "Подписи_осц")]
        public SignaturesOscXml SignaturesOsc { get; set; }
        [XmlElement(ElementName = "Вывод_второго_IP")]
        public bool IsTwoIp { get; set; }

        /// <summary>
        /// Channel counts stored as ints. Nothing in this type checks them against the
        /// sub-structures.
        /// </summary>
        [XmlElement(ElementName = "Количество_токов")]
        public int CurrentsCount { get; set; }
        [XmlElement(ElementName = "Количество_напряжений")]
        public int VoltagesCount { get; set; }
        [XmlElement(ElementName = "Количество_дискрет")]
        public int DiskretsCount { get; set; }
        [XmlElement(ElementName = "Количество_релле")]
        public int RelaysCount { get; set; }

        /// <summary>
        /// Each property below reads and writes its private field directly, so assigning one
        /// replaces the whole sub-structure held in the chain. BindingProperty indices run from 0
        /// to 17 in the same order as the fields.
        /// </summary>
        [XmlElement(ElementName = "Конфигурация_всех_групп_уставок")]
        [BindingProperty(0)]
        public AllGroupSetpointStruct771Vers121 AllGroupSetpoints
        {
            get { return _allGroupSetpoints; }
            set { _allGroupSetpoints = value; }
        } //группы уставок

        [XmlElement(ElementName = "Конфигурация_выключателя")]
        [BindingProperty(1)]
        public SwitchStruct Sw
        {
            get { return _sw; }
            set { _sw = value; }
        } //выключатель

        [XmlElement(ElementName = "Конфигурация_входных_сигналов")]
        [BindingProperty(2)]
        public InputSignalStruct Impsg
        {
            get { return _impsg; }
            set { _impsg = value; }
        } //входные сигналы

        [XmlElement(ElementName = "Конфигурация_осцилографа")]
        [BindingProperty(3)]
        public OscopeStruct Osc
        {
            get { return _osc; }
            set { _osc = value; }
        } // осциллограф

        [XmlElement(ElementName = "Конфигурация_реле,индикаторов,неисправностей")]
        [BindingProperty(4)]
        public AutomaticsParametersStruct Automatics
        {
            get { return _automatics; }
            set { _automatics = value; }
        } //реле,индикаторы,неисправности

        [XmlElement(ElementName = "IP")]
        [BindingProperty(5)]
        public ConfigIpStruct ConfigIPStruct
        {
            get { return _configIPStruct; }
            set { _configIPStruct = value; }
        } //IP

        /// <summary>
        /// This property and ConfigRS485_2 have the same type. Only their fields and XML element
        /// names tell the two ports apart.
        /// </summary>
        [XmlElement(ElementName = "Для_протокола_Modbus_485_1")]
        [BindingProperty(6)]
        public ConfigRs485Struct ConfigRS485_1
        {
            get { return _configNet1; }
            set { _configNet1 = value; }
        } //485

        [XmlElement(ElementName = "Для_протокола_Modbus_485_2")]
        [BindingProperty(7)]
        public ConfigRs485Struct ConfigRS485_2
        {
            get { return _configNet2; }
            set { _configNet2 = value; }
        } //485_2

        [XmlElement(ElementName = "Дополнительная_конфигурация_ethernet")]
        [BindingProperty(8)]
        public ConfigNetAddStruct ConfigNetAddStruct
        {
            get { return _configNetAddStruct; }
            set { _configNetAddStruct = value; }
        } //доп конфигурация ethernet

        [XmlElement(ElementName = "Выбор_интерфейса")]
        [BindingProperty(9)]
        public ConfigChooseStruct ConfigChooseStruct
        {
            get { return _configChooseStruct; }
            set { _configChooseStruct = value; }
        } // выбор интерфейса

        [XmlElement(ElementName = "Вход_опорного_канала")]
        [BindingProperty(10)]
        public ConfigAddStruct ConfigAdd
        {
            get { return _cnfAdd; }
            set { _cnfAdd = value; }
        } //вход опорного канала

        [XmlElement(ElementName = "УРОВ")]
        [BindingProperty(11)]
        public UrovStruct Urov
        {
            get { return _urov; }
            set { _urov = value; }
        } //устрйства резервирования отключения выключателя УРОВ

        [XmlElement(ElementName = "Гусы")]
        [BindingProperty(12)]
        public GooseConfig GooseConfig
        {
            get { return _gooseConfig; }
            set { _gooseConfig = value; }
        } // конфигурация цепей GOOSE

        [XmlElement(ElementName = "Выходные_логические_сигналы")]
        [BindingProperty(13)]
        public AllOutputLogicSignalStruct OutputLogicSignal
        {
            get { return _outputLogicSignal; }
            set { _outputLogicSignal = value; }
        } // Выходные логические сигналы

        [XmlElement(ElementName = "Антидребезги")]
        [BindingProperty(14)]
        public AllAntiBounce AllAntiBounce
        {
            get { return _allAntiBounce; }
            set { _allAntiBounce = value; }
        } //Антидребезг

        [XmlElement(ElementName = "Комманды")]
        [BindingProperty(15)]
        public AllComands AllComands
        {
            get { return _allCommands; }
            set { _allCommands = value; }
        }// Пользовательские команды

        [XmlElement(ElementName = "F-кнопки")]
        [BindingProperty(16)]
        public ButtonsGEStruct ButtonsGE
        {
            get { return _customButtons; }
            set { _customButtons = value; }
        }// Кнопки управления выключателем на визуализации


        /// <summary>
        /// The last bound member: BindingProperty 17 over the field at Layout 19.
        /// </summary>
        [XmlElement(ElementName = "Блокировка_конфигурации")]
        [BindingProperty(17)]
        public BlockInputStruct BlockInput
        {
            get { return _blockInput; }
            set { _blockInput = value; }
        } //блокировка
        #endregion [Public properties]


        #region [Methods]


        /// <summary>
        /// Adds GetSize for layout members 0 to 7 (group setpoints through the second RS485 struct)
        /// and subtracts 4. ConfigNetAddStruct, ConfigChooseStruct and _res are not counted. For
        /// example, if those eight sizes total 1000, the result is 996.
        /// </summary>
        public int FirstPartSize
        {
            get
            {
                return AllGroupSetpoints.GetSize() + Sw.GetSize() + Impsg.GetSize() +
                       Osc.GetSize() + Automatics.GetSize() + ConfigRS485_1.GetSize() + ConfigIPStruct.GetSize() +
                       ConfigRS485_2.GetSize() - 4;
            }
        }
        /// <summary>
        /// Adds GetSize for layout members 11 to 16 (ConfigAdd through AllComands) with no
        /// adjustment. ButtonsGE, _rezervs and BlockInput are not counted, so if those six sizes
        /// total 500 the result is 500.
        /// </summary>
        public int SecondPartSize
        {
            get
            {
                return ConfigAdd.GetSize() + Urov.GetSize() + GooseConfig.GetSize()
                       + OutputLogicSignal.GetSize() + AllAntiBounce.GetSize() + AllComands.GetSize();
            }
        }

        #endregion [Methods]
    }
}
