/*
 * Two classes describe a device's full configuration as one object that can be written as an XML
 * document and also laid out as an ordered run of blocks. Each class starts with header properties
 * that carry no Layout attribute: version, device identity, group flags, channel counts and
 * signature sets. These are followed by twenty private fields numbered 0–19 by Layout attributes,
 * three of which are reserve ushort arrays. Public properties numbered 0–16 by BindingProperty
 * wrap the seventeen non-reserve fields in the same order, skipping the reserves. FirstPartSize
 * and SecondPartSize add up GetSize over two consecutive runs of these blocks, and the two classes
 * differ only in the type of the setpoint-group block.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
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
using SYREDOR.MRUNIVERSAL.Configuration.Structures.Defenses.Ls;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.MeasuringTransformer;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.Defenses.Apv;

namespace SYREDOR.MRUNIVERSAL.Configuration.Structures
{
    /// <summary>
    /// Full configuration whose setpoint block is AllGroupSetpointStructOBR. It shares the root
    /// element name with ConfigurationStruct771, so the XML root alone does not show which of the
    /// two classes a file matches.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "МР_Все")]
    public class ConfigurationStructOBR : StructBase, IConfigurationCommon
    {
        /// <summary>
        /// The header properties from here to RelaysCount are not in the Layout numbering;
        /// XmlSerializer writes each one as a child element under the name in its XmlElement
        /// attribute.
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
        /// Group1 to Group6 are six independent flags; this class neither checks nor combines them.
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
        /// <summary>
        /// Signatures and SignaturesOsc are reference types; if either is null, XmlSerializer omits
        /// its element rather than writing an empty one.
        /// </summary>
        [XmlElement(ElementName = "Подписи")]
        public SignaturesForSaveXml Signatures { get; set; }
        [XmlElement(ElementName = "Подписи_осц")]
        public SignaturesOscXml SignaturesOsc { get; set; }
        [XmlElement(ElementName = "Вывод_второго_IP")]
        public bool IsTwoIp { get; set; }
        /// <summary>
        /// The four channel counts are plain ints with no range check in this class.
        /// </summary>
        [XmlElement(ElementName = "Количество_токов")]
        public int CurrentsCount { get; set; }
        [XmlElement(ElementName = "Количество_напряжений")]
        public int VoltagesCount { get; set; }
        [XmlElement(ElementName = "Количество_дискрет")]
        public int DiskretsCount { get; set; }
        [XmlElement(ElementName = "Количество_релле")]
        public int RelaysCount { get; set; }

        #region [Private fields]
        /// <summary>
        /// Layout indices run 0–19 without gaps in declaration order, and the BindingProperty
        /// numbers below follow the same order with the reserves left out, so inserting a block
        /// changes both numberings.
        /// </summary>
        [Layout(0)] AllGroupSetpointStructOBR _allGroupSetpoints;
        [Layout(1)] SwitchStruct _sw;
        [Layout(2)] InputSignalStruct _impsg;
        [Layout(3)] OscopeStruct _osc;
        [Layout(4)] AutomaticsParametersStruct _automatics;
        [Layout(5)] ConfigRs485Struct _configNet1;
        [Layout(6)] ConfigIpStruct _configIPStruct;
        [Layout(7)] ConfigRs485PultStruct _configNet2;
        [Layout(8)] ConfigNetAddStruct _configNetAddStruct;
        /// <summary>
        /// Reserve of 112 ushort values between the extra Ethernet block and ConfigAdd; it is
        /// marked Ignore and has no property, so it gets no XML element and no BindingProperty
        /// number.
        /// </summary>
        [Layout(9, Count = 112, Ignore = true)] private ushort[] _res;
        [Layout(10)] ConfigAddStruct _cnfAdd;
        [Layout(11)] UrovStruct _urov;
        [Layout(12)] GooseConfig _gooseConfig;
        [Layout(13)] AllOutputLogicSignalStruct _outputLogicSignal;
        [Layout(14)] AllAntiBounce _allAntiBounce;
        [Layout(15)] AllComands _allCommands;
        [Layout(16)] ButtonsGEStruct _customButtons;
        /// <summary>
        /// Two reserves follow each other here, 104 and then 10 ushort values (114 in all), between
        /// the F-button block and BlockInput, and neither has a property.
        /// </summary>
        [Layout(17, Count = 104, Ignore = true)] private ushort[] _reservs;    
        [Layout(18, Count = 10, Ignore = true)] private ushort[] _rez0;
        /// <summary>
        /// BlockInput is the last block at Layout 19 and is wrapped by BindingProperty 16, because
        /// all three reserves lie before it.
        /// </summary>
        [Layout(19)] BlockInputStruct _blockInput;
        #endregion


        /// <summary>
        /// From AllGroupSetpoints through ConfigNetAddStruct, each BindingProperty number equals
        /// its field's Layout number (0 to 8).
        /// </summary>
        [XmlElement(ElementName = "Конфигурация_всех_групп_уставок")]
        [BindingProperty(0)]
        public AllGroupSetpointStructOBR AllGroupSetpoints
        {
            get { return this._allGroupSetpoints; }
            set { this._allGroupSetpoints = value; }
        }

        [XmlElement(ElementName = "Конфигурация_выключателя")]
        [BindingProperty(1)]
        public SwitchStruct Sw
        {
            get { return this._sw; }
            set { this._sw = value; }
        }

        [XmlElement(ElementName = "Конфигурация_входных_сигналов")]
        [BindingProperty(2)]
        public InputSignalStruct Impsg
        {
            get { return this._impsg; }
            set { this._impsg = value; }
        }

        [XmlElement(ElementName = "Конфигурация_осцилографа")]
        [BindingProperty(3)]
        public OscopeStruct Osc
        {
            get { return this._osc; }
            set { this._osc = value; }
        }

        [XmlElement(ElementName = "Конфигурация_реле,индикаторов,неисправностей")]
        [BindingProperty(4)]
        public AutomaticsParametersStruct Automatics
        {
            get { return this._automatics; }
            set { this._automatics = value; }
        }

        [XmlElement(ElementName = "Для_протокола_Modbus_485_1")]
        [BindingProperty(5)]
        public ConfigRs485Struct ConfigRS485_1
        {
            get { return this._configNet1; }
            set { this._configNet1 = value; }
        }

        [XmlElement(ElementName = "IP")]
        [BindingProperty(6)]
        public ConfigIpStruct ConfigIPStruct
        {
            get { return _configIPStruct; }
            set { _configIPStruct = value; }
        }

        [XmlElement(ElementName = "Для_протокола_Modbus_485_2")]
        [BindingProperty(7)]
        public ConfigRs485PultStruct ConfigRS485_2
        {
            get { return this._configNet2; }
            set { this._configNet2 = value; }
        }
        /// <summary>
        /// ConfigNetAddStruct at Layout 8 is the last block before the 112-value reserve, and it is
        /// not counted in FirstPartSize.
        /// </summary>
        [XmlElement(ElementName = "Дополнительная_конфигурация_ethernet")]
        [BindingProperty(8)]
        public ConfigNetAddStruct ConfigNetAddStruct
        {
            get { return _configNetAddStruct; }
            set { _configNetAddStruct = value; }
        }
        
        /// <summary>
        /// From ConfigAdd on, each BindingProperty number is one below its field's Layout number,
        /// because the reserve at Layout 9 has no property; for example, ConfigAdd is Layout 10 but
        /// BindingProperty 9.
        /// </summary>
        [XmlElement(ElementName = "Вход_опорного_канала")]
        [BindingProperty(9)]
        public ConfigAddStruct ConfigAdd
        {
            get { return this._cnfAdd; }
            set { this._cnfAdd = value; }
        }

        [XmlElement(ElementName = "УРОВ")]
        [BindingProperty(10)]
        public UrovStruct Urov
        {
            get { return this._urov; }
            set { this._urov = value; }
        }

        [XmlElement(ElementName = "Гусы")]
        [BindingProperty(11)]
        public GooseConfig GooseConfig
        {
            get { return this._gooseConfig; }
            set { this._gooseConfig = value; }
        }

        [XmlElement(ElementName = "Выходные_логические_сигналы")]
        [BindingProperty(12)]
        public AllOutputLogicSignalStruct OutputLogicSignal
        {
            get { return this._outputLogicSignal; }
            set { this._outputLogicSignal = value; }
        }

        [XmlElement(ElementName = "Антидребезги")]
        [BindingProperty(13)]
        public AllAntiBounce AllAntiBounce
        {
            get { return _allAntiBounce; }
            set { _allAntiBounce = value; }
        }

        [XmlElement(ElementName = "Комманды")]
        [BindingProperty(14)]
        public AllComands AllComands
        {
            get { return _allCommands; }
            set { _allCommands = value; }
        }

        [XmlElement(ElementName = "F-кнопки")]
        [BindingProperty(15)]
        public ButtonsGEStruct ButtonsGE
        {
            get { return _customButtons; }
            set { _customButtons = value; }
        }

        [XmlElement(ElementName = "Блокировка_конфигурации")]
        [BindingProperty(16)]
        public BlockInputStruct BlockInput
        {
            get { return _blockInput; }
            set { _blockInput = value; }
        }

        /// <summary>
        /// Adds GetSize of the eight blocks at Layout 0 through 7, AllGroupSetpoints up to
        /// ConfigRS485_2, and subtracts 4; ConfigNetAddStruct and the reserve after it are left
        /// out. If those eight blocks reported 1000 in total, the result would be 996. Each getter
        /// is called, so a null block makes this throw NullReferenceException, and as a get-only
        /// property it is not written by XmlSerializer.
        /// </summary>
        public int FirstPartSize => AllGroupSetpoints.GetSize() + this.Sw.GetSize() + this.Impsg.GetSize() +
                                    this.Osc.GetSize() +
                                    this.Automatics.GetSize() + this.ConfigRS485_1.GetSize() + this.ConfigIPStruct.GetSize() + this.ConfigRS485_2.GetSize() - 4;

        /// <summary>
        /// Adds GetSize of the six blocks at Layout 10 through 15, ConfigAdd up to AllComands, with
        /// no offset; ButtonsGE, the reserves and BlockInput are not counted. The anti-bounce block
        /// is read through the field _allAntiBounce, which is the same object the AllAntiBounce
        /// property returns.
        /// </summary>
        public int SecondPartSize => this.ConfigAdd.GetSize() + this.Urov.GetSize() + this.GooseConfig.GetSize() + this.OutputLogicSignal.GetSize() +
                                     this._allAntiBounce.GetSize() + this.AllComands.GetSize();

    }
    
    /// <summary>
    /// Has the same block order, XML names and size sums as ConfigurationStructOBR, except that
    /// Layout 0 holds an AllGroupSetpointStruct771. Nothing in the code links the two classes, so a
    /// change to one block order does not carry over to the other.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "МР_Все")]
    public class ConfigurationStruct771 : StructBase, IConfigurationCommon
    {
        /// <summary>
        /// The header properties repeat those of ConfigurationStructOBR under the same element
        /// names, so the header part of an XML file reads the same way into either class.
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
        [XmlElement(ElementName = "Количество_токов")]
        public int CurrentsCount { get; set; }
        [XmlElement(ElementName = "Количество_напряжений")]
        public int VoltagesCount { get; set; }
        [XmlElement(ElementName = "Количество_дискрет")]
        public int DiskretsCount { get; set; }
        [XmlElement(ElementName = "Количество_релле")]
        public int RelaysCount { get; set; }

        #region [field]

        /// <summary>
        /// This is the only field whose type differs from the other class; its GetSize result is
        /// the first term of FirstPartSize.
        /// </summary>
        [Layout(0)] private AllGroupSetpointStruct771 _allGroupSetpoints;

        [Layout(1)] private SwitchStruct _sw;

        [Layout(2)] private InputSignalStruct _impsg;

        [Layout(3)] private OscopeStruct _osc;

        [Layout(4)] private AutomaticsParametersStruct _automatics;

        [Layout(5)] private ConfigRs485Struct _configNet1;

        [Layout(6)] private ConfigIpStruct _configIPStruct;

        [Layout(7)] private ConfigRs485PultStruct _configNet2;

        [Layout(8)] private ConfigNetAddStruct _configNetAddStruct;

        /// <summary>
        /// Reserve of 112 ushort values at Layout 9; it has no property, which is why
        /// BindingProperty numbers from ConfigAdd on are one below their Layout numbers.
        /// </summary>
        [Layout(9, Count = 112, Ignore = true)]
        private ushort[] _res;

        [Layout(10)] private ConfigAddStruct _cnfAdd;

        [Layout(11)] private UrovStruct _urov;

        [Layout(12)] private GooseConfig _gooseConfig;

        [Layout(13)] private AllOutputLogicSignalStruct _outputLogicSignal;

        [Layout(14)] private AllAntiBounce _allAntiBounce;

        [Layout(15)] private AllComands _allCommands;

        [Layout(16)] private ButtonsGEStruct _customButtons;

        /// <summary>
        /// The reserves at Layout 17 and 18 (104 and 10 ushort values) lie between ButtonsGE and
        /// BlockInput, and neither has a property.
        /// </summary>
        [Layout(17, Count = 104, Ignore = true)]
        private ushort[] _reservs;

        [Layout(18, Count = 10, Ignore = true)]
        private ushort[] _rez0;

        [Layout(19)] private BlockInputStruct _blockInput;

        #endregion [field]

        /// <summary>
        /// BindingProperty 0 to 8 match Layout 0 to 8 one to one, up to ConfigNetAddStruct.
        /// </summary>
        [XmlElement(ElementName = "Конфигурация_всех_групп_уставок")]
        [BindingProperty(0)]
        public AllGroupSetpointStruct771 AllGroupSetpoints
        {
            get { return this._allGroupSetpoints; }
            set { this._allGroupSetpoints = value; }
        }

        [XmlElement(ElementName = "Конфигурация_выключателя")]
        [BindingProperty(1)]
        public SwitchStruct Sw
        {
            get { return this._sw; }
            set { this._sw = value; }
        }

        [XmlElement(ElementName = "Конфигурация_входных_сигналов")]
        [BindingProperty(2)]
        public InputSignalStruct Impsg
        {
            get { return this._impsg; }
            set { this._impsg = value; }
        }

        [XmlElement(ElementName = "Конфигурация_осцилографа")]
        [BindingProperty(3)]
        public OscopeStruct Osc
        {
            get { return this._osc; }
            set { this._osc = value; }
        }

        [XmlElement(ElementName = "Конфигурация_реле,индикаторов,неисправностей")]
        [BindingProperty(4)]
        public AutomaticsParametersStruct Automatics
        {
            get { return this._automatics; }
            set { this._automatics = value; }
        }

        [XmlElement(ElementName = "Для_протокола_Modbus_485_1")]
        [BindingProperty(5)]
        public ConfigRs485Struct ConfigRS485_1
        {
            get { return this._configNet1; }
            set { this._configNet1 = value; }
        }

        [XmlElement(ElementName = "IP")]
        [BindingProperty(6)]
        public ConfigIpStruct ConfigIPStruct
        {
            get { return _configIPStruct; }
            set { _configIPStruct = value; }
        }

        [XmlElement(ElementName = "Для_протокола_Modbus_485_2")]
        [BindingProperty(7)]
        public ConfigRs485PultStruct ConfigRS485_2
        {
            get { return this._configNet2; }
            set { this._configNet2 = value; }
        }
        [XmlElement(ElementName = "Дополнительная_конфигурация_ethernet")]
        [BindingProperty(8)]
        public ConfigNetAddStruct ConfigNetAddStruct
        {
            get { return _configNetAddStruct; }
            set { _configNetAddStruct = value; }
        }
        
        [XmlElement(ElementName = "Вход_опорного_канала")]
        [BindingProperty(9)]
        public ConfigAddStruct ConfigAdd
        {
            get { return this._cnfAdd; }
            set { this._cnfAdd = value; }
        }

        [XmlElement(ElementName = "УРОВ")]
        [BindingProperty(10)]
        public UrovStruct Urov
        {
            get { return this._urov; }
            set { this._urov = value; }
        }

        [XmlElement(ElementName = "Гусы")]
        [BindingProperty(11)]
        public GooseConfig GooseConfig
        {
            get { return this._gooseConfig; }
            set { this._gooseConfig = value; }
        }

        [XmlElement(ElementName = "Выходные_логические_сигналы")]
        [BindingProperty(12)]
        public AllOutputLogicSignalStruct OutputLogicSignal
        {
            get { return this._outputLogicSignal; }
            set { this._outputLogicSignal = value; }
        }

        [XmlElement(ElementName = "Антидребезги")]
        [BindingProperty(13)]
        public AllAntiBounce AllAntiBounce
        {
            get { return _allAntiBounce; }
            set { _allAntiBounce = value; }
        }

        [XmlElement(ElementName = "Комманды")]
        [BindingProperty(14)]
        public AllComands AllComands
        {
            get { return _allCommands; }
            set { _allCommands = value; }
        }

        [XmlElement(ElementName = "F-кнопки")]
        [BindingProperty(15)]
        public ButtonsGEStruct ButtonsGE
        {
            get { return _customButtons; }
            set { _customButtons = value; }
        }

        [XmlElement(ElementName = "Блокировка_конфигурации")]
        [BindingProperty(16)]
        public BlockInputStruct BlockInput
        {
            get { return _blockInput; }
            set { _blockInput = value; }
        }

        /// <summary>
        /// Same sum as ConfigurationStructOBR.FirstPartSize (the blocks at Layout 0–7, less 4),
        /// except that the AllGroupSetpointStruct771 block supplies its own size.
        /// </summary>
        public int FirstPartSize => AllGroupSetpoints.GetSize() + this.Sw.GetSize() + this.Impsg.GetSize() +
                                    this.Osc.GetSize() +
                                    this.Automatics.GetSize() + this.ConfigRS485_1.GetSize() + this.ConfigIPStruct.GetSize() + this.ConfigRS485_2.GetSize() - 4;

        /// <summary>
        /// Same six blocks at Layout 10–15 as the other class's SecondPartSize, again reading
        /// anti-bounce through its field.
        /// </summary>
        public int SecondPartSize => this.ConfigAdd.GetSize() + this.Urov.GetSize() + this.GooseConfig.GetSize() + this.OutputLogicSignal.GetSize() +
                                     this._allAntiBounce.GetSize() + this.AllComands.GetSize();
    }
}
