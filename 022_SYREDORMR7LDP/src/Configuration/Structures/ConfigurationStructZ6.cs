/*
 * Describes a whole device configuration in two forms. The Layout fields at the bottom give the
 * order of its blocks at positions 0 to 22, three of which are bare ushort reserves, while XmlRoot
 * and the XmlElement attributes map the same object to an XML document rooted at МР801LDP. Each
 * non-reserve block is reached through a property that pairs an XML element name with a
 * BindingProperty index. The header properties at the top carry only XML attributes and have no
 * layout position. Binding indices run 0 to 19 without gaps, so after the first reserve they fall
 * behind the layout positions.
 */
using System;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.MR7LDP.Configuration.Structures.AntiBounce;
using SYREDOR.MR7LDP.Configuration.Structures.Apv;
using SYREDOR.MR7LDP.Configuration.Structures.AcCountLoad;
using SYREDOR.MR7LDP.Configuration.Structures.BlockInput;
using SYREDOR.MR7LDP.Configuration.Structures.CheckTn;
using SYREDOR.MR7LDP.Configuration.Structures.CheckTt;
using SYREDOR.MR7LDP.Configuration.Structures.ConfigSystem;
using SYREDOR.MR7LDP.Configuration.Structures.Commands;
using SYREDOR.MR7LDP.Configuration.Structures.Defenses;
using SYREDOR.MR7LDP.Configuration.Structures.Dzl;
using SYREDOR.MR7LDP.Configuration.Structures.Engine;
using SYREDOR.MR7LDP.Configuration.Structures.Goose;
using SYREDOR.MR7LDP.Configuration.Structures.HFL;
using SYREDOR.MR7LDP.Configuration.Structures.InputSignals;
using SYREDOR.MR7LDP.Configuration.Structures.Ls;
using SYREDOR.MR7LDP.Configuration.Structures.MeasuringTransformer;
using SYREDOR.MR7LDP.Configuration.Structures.Oscope;
using SYREDOR.MR7LDP.Configuration.Structures.Omp;
using SYREDOR.MR7LDP.Configuration.Structures.RelayInd;
using SYREDOR.MR7LDP.Configuration.Structures.Sihronizm;
using SYREDOR.MR7LDP.Configuration.Structures.Switch;
using SYREDOR.MR7LDP.Configuration.Structures.Swing;
using SYREDOR.MR7LDP.Configuration.Structures.UROV;
using SYREDOR.MR7LDP.Configuration.Structures.Vls;
using SYREDOR.MR7LDP.GraphSchemeEditor.Structures;
using System.Xml.Serialization;
using SYREDOR.MR7LDP.Configuration.Structures.Defenses.Z;
using SYREDOR.MR7LDP.Configuration.Structures.Avr;

namespace SYREDOR.MR7LDP.Configuration.Structures
{
    /// <summary>
    /// Serializable marks the type for runtime serialization, while the XML form comes from
    /// XmlSerializer, which writes only the public properties under the element names given.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "МР801LDP")]
    public class ConfigurationStructZ6 : StructBase
    {
        /// <summary>
        /// The setter drops the value, so it is always written as "МР801LDP" and the value in a
        /// loaded file never reaches this object.
        /// </summary>
        [XmlElement(ElementName = "Тип_устройства")]
        public string DeviceType { get => "МР801LDP"; set { } }
        [XmlElement(ElementName = "Версия")]
        public double DeviceVersion { get; set; }
        [XmlElement(ElementName = "Конфигурация")]
        public string Config { get; set; }
        [XmlElement(ElementName = "Номер_устройства")]
        public string DeviceNumber { get; set; }
        /// <summary>
        /// The four counts are plain integers copied to and from XML; nothing in this class checks
        /// them against the blocks below.
        /// </summary>
        [XmlElement(ElementName = "Количество_токов")]
        public int CurrentsCount { get; set; }
        [XmlElement(ElementName = "Количество_напряжений")]
        public int VoltagesCount { get; set; }
        [XmlElement(ElementName = "Количество_дискретов")]
        public int DiskretsCount { get; set; }
        [XmlElement(ElementName = "Количество_реле")]
        public int RelaysCount { get; set; }
        [XmlElement(ElementName = "Графический_редактор")]
        public bool HaveGraphicEditor { get; set; }
        /// <summary>
        /// Stored only as a value: the setpoint groups here are always the Z6 type, whatever number
        /// this holds.
        /// </summary>
        [XmlElement(ElementName = "Количество_ступеней_Z")]
        public int Zcount { get; set; }
        [XmlElement(ElementName = "Первичные_уставки")]
        public bool Primary { get; set; }
        [XmlElement(ElementName = "Размер_осциллограмы")]
        public string SizeOsc { get; set; }
        [XmlElement(ElementName = "Группа")]
        public int Group { get; set; }
        /// <summary>
        /// A null signature object is left out of the XML, since XmlSerializer omits null elements
        /// by default.
        /// </summary>
        [XmlElement(ElementName = "Подписи")]
        public SignaturesForSaveXml Signatures { get; set; }
        [XmlElement(ElementName = "Подписи_осц")]
        public SignaturesOscXml SignaturesOsc { get; set; }
        [XmlElement(ElementName = "Вывод_второго_IP")]
        public bool IsTwoIp { get; set; }

        /// <summary>
        /// Binding index 0 and layout position 0 both point at the setpoint groups; indices and
        /// positions stay equal up to ConfigChooseStruct at 10.
        /// </summary>
        [XmlElement(ElementName = "Конфигурация_всех_групп_уставок")]
        [BindingProperty(0)]
        public AllGroupSetpointStructZ6 AllGroupSetpointsStruct
        {
            get => this._allGroupSetpointsStruct;
            set => this._allGroupSetpointsStruct = value;
        }

        [XmlElement(ElementName = "Конфигурация_выходных_сигналов")]
        [BindingProperty(1)]
        public AllOutputLogicSignalStruct AllOutputStruct
        {
            get => this._allOutputSignalsStruct;
            set => this._allOutputSignalsStruct = value;
        }

        [XmlElement(ElementName = "Конфигурация_выключателя")]
        [BindingProperty(2)]
        public SwitchStruct SwitchStruct
        {
            get => this._switchStruct;
            set => this._switchStruct = value;
        }
        
        [XmlElement(ElementName = "Конфигурация_входных_сигналов")]
        [BindingProperty(3)]
        public InputSignalStruct InputStruct
        {
            get => this._inputSignalsStruct;
            set => this._inputSignalsStruct = value;
        }
        
        [XmlElement(ElementName = "Конфигурация_осцилографа")]
        [BindingProperty(4)]
        public OscopeStruct OscStruct
        {
            get => this._oscStruct;
            set => this._oscStruct = value;
        }

        [XmlElement(ElementName = "Конфигурация_реле,индикаторов,неисправностей")]
        [BindingProperty(5)]
        public  AutomaticsParametersStructV305 AutomaticsStruct
        {
            get => this._automaticsStruct;
            set => this._automaticsStruct = value;
        }

        [XmlElement(ElementName = "IP")]
        [BindingProperty(6)]
        public ConfigIPStruct ConfigIPStruct
        {
            get => this._configIPStruct;
            set => this._configIPStruct = value;
        }

        /// <summary>
        /// ConfigRS485_1 and ConfigRS485_2 share one type, so only their layout positions 7 and 8,
        /// their binding indices and their element names tell the two blocks apart.
        /// </summary>
        [XmlElement(ElementName = "Для_протокола_Modbus_485_1")]
        [BindingProperty(7)]
        public ConfigRS485Struct ConfigRS485_1
        {
            get => this._configNetStruct1;
            set => this._configNetStruct1 = value;
        }

        [XmlElement(ElementName = "Для_протокола_Modbus_485_2")]
        [BindingProperty(8)]
        public ConfigRS485Struct ConfigRS485_2
        {
            get => this._configNetStruct2;
            set => this._configNetStruct2 = value;
        }

        [XmlElement(ElementName = "Дополнительная_конфигурация_ethernet")]
        [BindingProperty(9)]
        public ConfigNetAddStruct ConfigNetAddStruct
        {
            get => this._configNetAddStruct;
            set => this._configNetAddStruct = value;
        }

        [XmlElement(ElementName = "Выбор_интерфейса")]
        [BindingProperty(10)]
        public ConfigChooseStruct ConfigChooseStruct
        {
            get => this._configChooseStruct;
            set => this._configChooseStruct = value;
        }

        /// <summary>
        /// Binding index 11 maps to layout position 12, because the reserve at position 11 has no
        /// property; from here each index is one below its field's position, for example binding 13
        /// to layout 14.
        /// </summary>
        [XmlElement(ElementName = "Вход_опорного_канала")]
        [BindingProperty(11)]
        public ConfigAddStruct ConfigAddStruct
        {
            get => this._cnfAddStruct;
            set => this._cnfAddStruct = value;
        }

        [XmlElement(ElementName = "УРОВ")]
        [BindingProperty(12)]
        public UrovStruct UrovStruct
        {
            get => this._urovStruct;
            set => this._urovStruct = value;
        }

        [XmlElement(ElementName = "Гусы")]
        [BindingProperty(13)]
        public GooseConfigStruct GooseConfigStruct
        {
            get => this._gooseConfigStruct;
            set => this._gooseConfigStruct = value;
        }
        
        /// <summary>
        /// Binding index 14 reaches layout position 16, now two behind, since a second reserve sits
        /// at position 15.
        /// </summary>
        [XmlElement(ElementName = "Антидребезги")]
        [BindingProperty(14)]
        public AllAntiBounceStruct AllAntiBounceStruct
        {
            get => this._allAntiBounceStruct;
            set => this._allAntiBounceStruct = value;
        }

        [XmlElement(ElementName = "Команды")]
        [BindingProperty(15)]
        public AllComandsStruct AllComandsStruct
        {
            get => this._allComandsStruct;
            set => this._allComandsStruct = value;
        }
        
        /// <summary>
        /// ButtonsGE comes from the graphic scheme editor structures but is stored here like any
        /// other block, at binding 16 and layout 18.
        /// </summary>
        [XmlElement(ElementName = "F-кнопки")]
        [BindingProperty(16)]
        public ButtonsGE ButtonsGE
        {
            get => this._customButtons;
            set => this._customButtons = value;
        }

        [XmlElement(ElementName = "Блокировка_конфигурации")]
        [BindingProperty(17)]
        public BlockInputStruct BlockInputStruct
        {
            get => this._blockInputStruct;
            set => this._blockInputStruct = value;
        }

        /// <summary>
        /// Binding 18 maps to layout 21 and binding 19 to layout 22, three behind after the third
        /// reserve at position 20.
        /// </summary>
        [XmlElement(ElementName = "ДЗЛ_1")]
        [BindingProperty(18)]
        public LineDiffStruct LineDiffStruct
        {
            get => this._lineDiffStruct;
            set => this._lineDiffStruct = value;
        }

        [XmlElement(ElementName = "ДЗЛ_2")]
        [BindingProperty(19)]
        public AllOutDzlStruct AllOutDzlStruct
        {
            get => this._dzlStruct;
            set => this._dzlStruct = value;
        }

        //==============================================================
        [Layout(0)] 
        private AllGroupSetpointStructZ6 _allGroupSetpointsStruct; //набор групп уставок
        [Layout(1)]
        private AllOutputLogicSignalStruct _allOutputSignalsStruct; //выходная логика
        [Layout(2)]
        private SwitchStruct _switchStruct;//выключатель
        [Layout(3)]
        private InputSignalStruct _inputSignalsStruct; //входная логика
        [Layout(4)]
        private OscopeStruct _oscStruct; //осцилограф
        [Layout(5)]
        private AutomaticsParametersStructV305 _automaticsStruct;//реле
        [Layout(6)]
        private ConfigIPStruct _configIPStruct; //настройки
        [Layout(7)]
        private ConfigRS485Struct _configNetStruct1;
        [Layout(8)]
        private ConfigRS485Struct _configNetStruct2;
        [Layout(9)]
        private ConfigNetAddStruct _configNetAddStruct;
        [Layout(10)]
        private ConfigChooseStruct _configChooseStruct;
        /// <summary>
        /// Position 11 holds 112 ushort values with no property. No binding index points here, and
        /// XmlSerializer, which skips private fields, leaves it out of the file.
        /// </summary>
        [Layout(11, Count = 112)]
        private ushort[] _res1;
        [Layout(12)] 
        private ConfigAddStruct _cnfAddStruct;
        [Layout(13)]
        private UrovStruct _urovStruct;
        [Layout(14)] 
        private GooseConfigStruct _gooseConfigStruct;
        /// <summary>
        /// A second reserve of 64 ushort values at position 15, likewise absent from the XML and
        /// from binding.
        /// </summary>
        [Layout(15, Count = 64)]
        private ushort[] _res;
        [Layout(16)]
        private AllAntiBounceStruct _allAntiBounceStruct; //Набор структур антидребезга
        [Layout(17)]
        private AllComandsStruct _allComandsStruct; //Набор структур управляеых сигналов
        [Layout(18)] 
        private ButtonsGE _customButtons;//Ф-кнопки
        [Layout(19)]
        private BlockInputStruct _blockInputStruct;
        /// <summary>
        /// Third reserve at position 20, sized 72 plus 32, that is 104 ushort values; it is the
        /// only reserve marked Ignore.
        /// </summary>
        [Layout(20, Count = 72+32, Ignore = true)]
        private ushort[] _res2;
        [Layout(21)]
        private LineDiffStruct _lineDiffStruct;
        /// <summary>
        /// The last layout position, 22, is the second ДЗЛ block, bound as index 19.
        /// </summary>
        [Layout(22)]
        private AllOutDzlStruct _dzlStruct;
    }
}
