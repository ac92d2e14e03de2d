/*
 * Describes a device configuration as one record that is both laid out as an ordered set of
 * sub-structures and saved as XML under the root element МР801. The private fields tagged with
 * Layout hold the device data, and each public property tagged with BindingProperty wraps exactly
 * one of them and gives it an XML element name. XmlSerializer only handles public properties, so
 * the fields reach the XML only through those wrappers. The plain properties such as version,
 * counts and signal captions carry no Layout attribute. AllGroupSetpointStructV305 holds four
 * setpoint groups and copies incoming groups into its stored array.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.MR7.Configuration.Structures.AcCountLoad;
using SYREDOR.MR7.Configuration.Structures.AntiBounce;
using SYREDOR.MR7.Configuration.Structures.Apv;
using SYREDOR.MR7.Configuration.Structures.Avr;
using SYREDOR.MR7.Configuration.Structures.BlockInput;
using SYREDOR.MR7.Configuration.Structures.CheckTn;
using SYREDOR.MR7.Configuration.Structures.Commands;
using SYREDOR.MR7.Configuration.Structures.Engine;
using SYREDOR.MR7.Configuration.Structures.Goose;
using SYREDOR.MR7.Configuration.Structures.InputSignals;
using SYREDOR.MR7.Configuration.Structures.Ls;
using SYREDOR.MR7.Configuration.Structures.MeasuringTransformer;
using SYREDOR.MR7.Configuration.Structures.Oscope;
using SYREDOR.MR7.Configuration.Structures.Opf;
using SYREDOR.MR7.Configuration.Structures.RelayInd;
using SYREDOR.MR7.Configuration.Structures.RPN;
using SYREDOR.MR7.Configuration.Structures.Sihronizm;
using SYREDOR.MR7.Configuration.Structures.Swing;
using SYREDOR.MR7.Configuration.Structures.Switch;
using SYREDOR.MR7.Configuration.Structures.UROV;
using SYREDOR.MR7.Configuration.Structures.Vls;
using SYREDOR.MR7.GraphSchemeEditor.Structures;
using SYREDOR.MR7.Configuration.Structures.Defenses;
using SYREDOR.MR7.Configuration.Structures.Defenses.Z;
using SYREDOR.MR7.Configuration.Structures.ConfigSystem;

namespace SYREDOR.MR7.Configuration.Structures
{
    /// <summary>
    /// The root name matches the text DeviceType returns, so a saved file's root element and its
    /// device type element always carry the same value.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "МР801")]
    public class ConfigurationStructV305 : StructBase
    {
        /// <summary>
        /// Layout indices run from 0 to 18 without gaps, in declaration order. Up to _res, each
        /// wrapping property's BindingProperty index equals its field's Layout index.
        /// </summary>
        [Layout(0)] private AllGroupSetpointStructV305 _allGroupSetpointsStruct;
        [Layout(1)] private SwitchStruct _switchStruct;
        [Layout(2)] private InputSignalStruct _impsgStruct;
        [Layout(3)] private OscopeStruct _oscStruct;
        [Layout(4)] private AutomaticsParametersStructV305 _automaticsStruct;
        [Layout(5)] private ConfigIPVers306Struct _configIPStruct;
        /// <summary>
        /// Two fields of the same ConfigRS485Struct type sit in slots 6 and 7. Only their position
        /// tells them apart, and they are exposed as ConfigRS485_1 and ConfigRS485_2.
        /// </summary>
        [Layout(6)] private ConfigRS485Struct _configNetStruct1;
        [Layout(7)] private ConfigRS485Struct _configNetStruct2;
        [Layout(8)] private ConfigNetAddStruct _configNetAddStruct;
        [Layout(9)] private ConfigChooseStruct _configChooseStruct;
        /// <summary>
        /// Reserve block of 112 ushort values, marked Ignore, with no wrapping property. From here
        /// on each BindingProperty index is one less than its Layout index: for example,
        /// _cnfAddStruct is at Layout 11 but is bound as 10.
        /// </summary>
        [Layout(10, Count = 112, Ignore = true)] private ushort[] _res;
        [Layout(11)] private ConfigAddStruct _cnfAddStruct;
        [Layout(12)] private UrovStruct _urovStruct;
        [Layout(13)] private GooseConfigStruct _gooseConfigStruct;
        [Layout(14)] private RPNStructV305 _rpnStruct;
        [Layout(15)] private AllAntiBounceStruct _allAntiBounceStruct;
        [Layout(16)] private AllComandsStruct _allComandsStruct;
        [Layout(17)] private ButtonsGE _customButtons;
        [Layout(18)] private BlockInputStruct _blockInputStruct;

        [XmlElement(ElementName = "Версия")]
        public double DeviceVersion { get; set; }
        [XmlElement(ElementName = "Номер_устройства")]
        public string DeviceNumber { get; set; }
        /// <summary>
        /// Fixed device type for the saved file; its setter ignores the value, so loading a file never changes
        /// it and the root element name stays in step with it.
        /// </summary>
        [XmlElement(ElementName = "Тип_устройства")]
        public string DeviceType { get => "МР801"; set { } }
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
        [XmlElement(ElementName = "Первичные_уставки")]
        public bool Primary { get; set; }
        [XmlElement(ElementName = "Размер_осциллограмы")]
        public string SizeOsc { get; set; }
        [XmlElement(ElementName = "Группа")]
        public int Group { get; set; }
        [XmlElement(ElementName = "Конфигурация")]
        public string Config { get; set; }
        /// <summary>
        /// Signatures and SignaturesOsc are separate classes with the same three lists, so each
        /// gets its own set of captions under its own element name.
        /// </summary>
        [XmlElement(ElementName = "Подписи")]
        public SignaturesForSaveXml Signatures { get; set; }
        [XmlElement(ElementName = "Подписи_осц")]
        public SignaturesOscXml SignaturesOsc { get; set; }
        [XmlElement(ElementName = "Вывод_второго_IP")]
        public bool IsTwoIp { get; set; }
        /// <summary>
        /// The setter swaps in a whole new container object, unlike
        /// AllGroupSetpointStructV305.Setpoints, which copies groups into the array it already
        /// holds.
        /// </summary>
        [XmlElement(ElementName = "Конфигурация_всех_групп_уставок")]
        [BindingProperty(0)]
        public AllGroupSetpointStructV305 AllGroupSetpointsStruct
        {
            get => this._allGroupSetpointsStruct;
            set => this._allGroupSetpointsStruct = value;
        }

        [XmlElement(ElementName = "Конфигурация_выключателя")]
        [BindingProperty(1)]
        public SwitchStruct SwitchStruct
        {
            get => this._switchStruct;
            set => this._switchStruct = value;
        }

        [XmlElement(ElementName = "Конфигурация_входных_сигналов")]
        [BindingProperty(2)]
        public InputSignalStruct ImpsgStruct
        {
            get => this._impsgStruct;
            set => this._impsgStruct = value;
        }

        [XmlElement(ElementName = "Конфигурация_осцилографа")]
        [BindingProperty(3)]
        public OscopeStruct OscStruct
        {
            get => this._oscStruct;
            set => this._oscStruct = value;
        }

        [XmlElement(ElementName = "Конфигурация_реле,индикаторов,неисправностей")]
        [BindingProperty(4)]
        public AutomaticsParametersStructV305 AutomaticsStruct
        {
            get => this._automaticsStruct;
            set => this._automaticsStruct = value;
        }
        [XmlElement(ElementName = "IP")]
        [BindingProperty(5)]
        public ConfigIPVers306Struct ConfigIPStruct
        {
            get => this._configIPStruct;
            set => this._configIPStruct = value;
        }

        /// <summary>
        /// The number suffix follows the field order: _configNetStruct1 is Layout 6 and
        /// _configNetStruct2 is Layout 7.
        /// </summary>
        [XmlElement(ElementName = "Для_протокола_Modbus_485_1")]
        [BindingProperty(6)]
        public ConfigRS485Struct ConfigRS485_1
        {
            get => this._configNetStruct1;
            set => this._configNetStruct1 = value;
        }

        [XmlElement(ElementName = "Для_протокола_Modbus_485_2")]
        [BindingProperty(7)]
        public ConfigRS485Struct ConfigRS485_2
        {
            get => this._configNetStruct2;
            set => this._configNetStruct2 = value;
        }
        [XmlElement(ElementName = "Дополнительная_конфигурация_ethernet")]
        [BindingProperty(8)]
        public ConfigNetAddStruct ConfigNetAddStruct
        {
            get => this._configNetAddStruct;
            set => this._configNetAddStruct = value;
        }
        [XmlElement(ElementName = "Выбор_интерфейса")]
        [BindingProperty(9)]
        public ConfigChooseStruct ConfigChooseStruct
        {
            get => this._configChooseStruct;
            set => this._configChooseStruct = value;
        }

        [XmlElement(ElementName = "Вход_опорного_канала")]
        [BindingProperty(10)]
        public ConfigAddStruct ConfigAddStruct
        {
            get => this._cnfAddStruct;
            set => this._cnfAddStruct = value;
        }

        [XmlElement(ElementName = "УРОВ")]
        [BindingProperty(11)]
        public UrovStruct UrovStruct
        {
            get => this._urovStruct;
            set => this._urovStruct = value;
        }

        [XmlElement(ElementName = "Гусы")]
        [BindingProperty(12)]
        public GooseConfigStruct GooseConfigStruct
        {
            get => this._gooseConfigStruct;
            set => this._gooseConfigStruct = value;
        }

        [XmlElement(ElementName = "РПН")]
        [BindingProperty(13)]
        public RPNStructV305 RPNStruct
        {
            get => this._rpnStruct;
            set => this._rpnStruct = value;
        }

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

        [XmlElement(ElementName = "F-кнопки")]
        [BindingProperty(16)]
        public ButtonsGE ButtonsGE
        {
            get => this._customButtons;
            set => this._customButtons = value;
        }

        /// <summary>
        /// This is the last binding index, 17, paired with Layout 18. No reserve field follows it
        /// in this class.
        /// </summary>
        [XmlElement(ElementName = "Блокировка_конфигурации")]
        [BindingProperty(17)]
        public BlockInputStruct BlockInputStruct
        {
            get => this._blockInputStruct;
            set => this._blockInputStruct = value;
        }
   }   

    /// <summary>
    /// Caption lists for saving: base signals, signals present on the device, and signals chosen
    /// for writing. XmlElement on a List makes XmlSerializer write each entry as a repeated element
    /// with that name, without a wrapper. A null list writes no elements.
    /// </summary>
    public class SignaturesForSaveXml
    {
        [XmlElement(ElementName = "Базовые_сигналы")]
        public List<string> DefaultSignals { get; set; }

        [XmlElement(ElementName = "Сигналы_на_устройстве")]
        public List<string> DeviceSignals { get; set; }

        [XmlElement(ElementName = "Сигналы_для_записи")]
        public List<string> UserSignals { get; set; }
    }
    /// <summary>
    /// Same shape and element names as SignaturesForSaveXml, but a distinct type, so the two cannot
    /// be assigned to each other in code.
    /// </summary>
    public class SignaturesOscXml //подписи каналов осциллограммы
    {
        [XmlElement(ElementName = "Базовые_сигналы")]
        public List<string> DefaultSignals { get; set; }

        [XmlElement(ElementName = "Сигналы_на_устройстве")]
        public List<string> DeviceSignals { get; set; }

        [XmlElement(ElementName = "Сигналы_для_записи")]
        public List<string> UserSignals { get; set; }
    }

    /// <summary>
    /// Container of exactly GROUP_COUNT setpoint groups, laid out back to back as one array whose
    /// Count is taken from the constant.
    /// </summary>
    public class AllGroupSetpointStructV305 : StructBase, Forms.ValidatingClasses.New.GroupOfSetpoints.ISetpointContainer<GroupSetpointStructV305>
    {
        /// <summary>
        /// This one value sets both the layout array length and the loop bound in the Setpoints
        /// setter, so the two cannot drift apart.
        /// </summary>
        private const int GROUP_COUNT = 4;

        [Layout(0, Count = GROUP_COUNT)]
        private GroupSetpointStructV305[] _groupSetpoints;

        [XmlElement(ElementName = "Группы")]
        public GroupSetpointStructV305[] Setpoints
        {
            get
            {
                // The stored groups themselves, so that a group edited on the configuration page is
                // kept.
                return this._groupSetpoints;
            }
            // Copies element by element into the existing array instead of replacing it, so the
            // array keeps its length of four and anyone holding it sees the new groups. The group
            // objects are stored by reference, not cloned. If value has fewer than four entries,
            // it throws IndexOutOfRangeException, and a null value throws NullReferenceException.
            // Entries past the fourth are ignored. When XmlSerializer reads the Группы elements,
            // it builds an array and hands it to this setter.
            set
            {
                for (int i = 0; i < GROUP_COUNT; i++)
                {
                    this._groupSetpoints[i] = value[i];
                }
            }
            
        }
    }
}
