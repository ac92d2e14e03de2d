/*
 * Describes a second configuration record, saved under the same XML root МР801. Its layout runs
 * from field 0 to 17. Four of those slots are reserve or unbound fields marked Ignore, and only
 * fourteen fields are wrapped by properties, bound 0 to 13. The file also defines
 * GroupSetpointStructV305, the thirteen parts of one setpoint group, used by the four-group
 * container. It also defines AllGroupSetpointStruct, a two-group container of GroupSetpointStruct
 * whose setter copies incoming groups into its stored array. XmlSerializer reads and writes only
 * the public properties, so the Ignore slots and the MAC words never appear in the XML.
 */
using System;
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
    /// Shares the root name МР801 with ConfigurationStructV305, so the root element alone does not
    /// tell the two layouts apart in a saved file.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "МР801")]
    public class ConfigurationStructV305neisp : StructBase
    {
        [Layout(0)] private AllGroupSetpointStructV305 _allGroupSetpointsStruct;
        [Layout(1)] private SwitchStruct _switchStruct;
        [Layout(2)] private InputSignalStruct _impsgStruct;
        [Layout(3)] private OscopeStruct _oscStruct;
        [Layout(4)] private AutomaticsParametersStructV305 _automaticsStruct;
        /// <summary>
        /// Ignored RS485 slot with no property. From here the binding index falls behind the layout
        /// index: ConfigIPStruct sits at Layout 6 but is bound as 5.
        /// </summary>
        [Layout(5, Ignore = true)] private ConfigRS485Struct _configNetStruct;
        [Layout(6)] private ConfigIPStruct _configIPStruct;
        /// <summary>
        /// Eight ushort words for a MAC, marked Ignore and unbound. Together with the 126-word
        /// reserve after them, they put the binding index three behind the layout index:
        /// _cnfAddStruct is Layout 9 but BindingProperty 6.
        /// </summary>
        [Layout(7, Count = 8, Ignore = true)] private ushort[] _mac;
        [Layout(8, Count = 126, Ignore = true)] private ushort[] _res;
        [Layout(9)] private ConfigAddStruct _cnfAddStruct;
        [Layout(10)] private UrovStruct _urovStruct;
        [Layout(11)] private GooseConfigStruct _gooseConfigStruct;
        [Layout(12)] private RPNStructV305 _rpnStruct;
        [Layout(13)] private AllAntiBounceStruct _allAntiBounceStruct;
        [Layout(14)] private AllComandsStruct _allComandsStruct;
        [Layout(15)] private ButtonsGE _customButtons;
        [Layout(16)] private BlockInputStruct _blockInputStruct;
        /// <summary>
        /// Trailing reserve of 104 words after the last bound field. BlockInputStruct ends the
        /// bound data at Layout 16 and BindingProperty 13.
        /// </summary>
        [Layout(17, Count = 104, Ignore = true)] private ushort[] _reservs;

        [XmlElement(ElementName = "Версия")]
        public double DeviceVersion { get; set; }
        [XmlElement(ElementName = "Номер_устройства")]
        public string DeviceNumber { get; set; }
        /// <summary>
        /// The getter always returns МР801 and the empty setter drops whatever the file holds, so
        /// this element is written on save but never changes on load.
        /// </summary>
        [XmlElement(ElementName = "Тип_устройства")]
        public string DeviceType
        {
            get => "МР801";
            set { }
        }
        [XmlElement(ElementName = "Количество_токов")]
        public int CurrentsCount { get; set; }
        [XmlElement(ElementName = "Количество_напряжений")]
        public int VoltagesCount { get; set; }
        [XmlElement(ElementName = "Количество_дискретов")]
        public int DiskretsCount { get; set; }
        [XmlElement(ElementName = "Количество_реле")]
        public int RelaysCount { get; set; }
        /// <summary>
        /// This class has no graphic editor, caption or second-IP properties. By default
        /// XmlSerializer skips unknown elements, so a file that carries those elements still loads,
        /// without them.
        /// </summary>
        [XmlElement(ElementName = "Первичные_уставки")]
        public bool Primary { get; set; }
        [XmlElement(ElementName = "Размер_осциллограмы")]
        public string SizeOsc { get; set; }
        [XmlElement(ElementName = "Группа")]
        public int Group { get; set; }
        [XmlElement(ElementName = "Конфигурация")]
        public string Config { get; set; }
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
        /// <summary>
        /// Uses the ConfigIPStruct type under the same IP element name that the other record uses
        /// for ConfigIPVers306Struct. The element name is shared, but the two types are different.
        /// </summary>
        [XmlElement(ElementName = "IP")]
        [BindingProperty(5)]
        public ConfigIPStruct ConfigIPStruct
        {
            get => this._configIPStruct;
            set => this._configIPStruct = value;
        }

        [XmlElement(ElementName = "Вход_опорного_канала")]
        [BindingProperty(6)]
        public ConfigAddStruct ConfigAddStruct
        {
            get => this._cnfAddStruct;
            set => this._cnfAddStruct = value;
        }

        [XmlElement(ElementName = "УРОВ")]
        [BindingProperty(7)]
        public UrovStruct UrovStruct
        {
            get => this._urovStruct;
            set => this._urovStruct = value;
        }

        [XmlElement(ElementName = "Гусы")]
        [BindingProperty(8)]
        public GooseConfigStruct GooseConfigStruct
        {
            get => this._gooseConfigStruct;
            set => this._gooseConfigStruct = value;
        }

        [XmlElement(ElementName = "РПН")]
        [BindingProperty(9)]
        public RPNStructV305 RPNStruct
        {
            get => this._rpnStruct;
            set => this._rpnStruct = value;
        }

        [XmlElement(ElementName = "Антидребезги")]
        [BindingProperty(10)]
        public AllAntiBounceStruct AllAntiBounceStruct
        {
            get => this._allAntiBounceStruct;
            set => this._allAntiBounceStruct = value;
        }

        [XmlElement(ElementName = "Команды")]
        [BindingProperty(11)]
        public AllComandsStruct AllComandsStruct
        {
            get => this._allComandsStruct;
            set => this._allComandsStruct = value;
        }

        [XmlElement(ElementName = "F-кнопки")]
        [BindingProperty(12)]
        public ButtonsGE ButtonsGE
        {
            get => this._customButtons;
            set => this._customButtons = value;
        }

        [XmlElement(ElementName = "Блокировка_конфигурации")]
        [BindingProperty(13)]
        public BlockInputStruct BlockInputStruct
        {
            get => this._blockInputStruct;
            set => this._blockInputStruct = value;
        }
    }

    //версия 0x1305
    public class GroupSetpointStructV305 : StructBase
    {
        /// <summary>
        /// One setpoint group is these thirteen parts in this order, at Layout 0 to 12. Each part's
        /// BindingProperty index matches its Layout index one for one.
        /// </summary>
        [Layout(0)] private DefensesSetpointsStruct _defensesSetpoints;
        [Layout(1)] private AvrStruct _avr;
        [Layout(2)] private ResistanceStruct _resistance;
        [Layout(3)] private OpfStruct _opf;
        [Layout(4)] private AcCountLoadStruct _acCountLoad;
        [Layout(5)] private CheckTnStruct _checkTn;
        [Layout(6)] private SwingStruct _swing;
        [Layout(7)] private ApvStructV305 _apv;
        [Layout(8)] private TermConfigStruct _termConfig;
        [Layout(9)] private AllInputLogicStruct _inputLogicSignal; //все ЛС
        [Layout(10)] private AllOutputLogicSignalStruct _outputLogicSignal;
        [Layout(11)] private SinhronizmStruct _sinhronizm;
        [Layout(12)] private MeasureTransStructV305 _measureTrans;

        /// <summary>
        /// These properties have no XmlElement attribute, so XmlSerializer writes each one under
        /// its property name, for example DefensesSetpoints, inside each group element.
        /// </summary>
        [BindingProperty(0)]
        public DefensesSetpointsStruct DefensesSetpoints
        {
            get { return this._defensesSetpoints; }
            set { this._defensesSetpoints = value; }
        }

        [BindingProperty(1)]
        public AvrStruct Avr
        {
            get { return this._avr; }
            set { this._avr = value; }
        }

        [BindingProperty(2)]
        public ResistanceStruct Resistance
        {
            get { return this._resistance; }
            set { this._resistance = value; }
        }

        [BindingProperty(3)]
        public OpfStruct Opf
        {
            get { return this._opf; }
            set { this._opf = value; }
        }

        [BindingProperty(4)]
        public AcCountLoadStruct AcCountLoad
        {
            get { return this._acCountLoad; }
            set { this._acCountLoad = value; }
        }

        [BindingProperty(5)]
        public CheckTnStruct CheckTn
        {
            get { return this._checkTn; }
            set { this._checkTn = value; }
        }

        [BindingProperty(6)]
        public SwingStruct Swing
        {
            get { return this._swing; }
            set { this._swing = value; }
        }

        [BindingProperty(7)]
        public ApvStructV305 Apv
        {
            get { return this._apv; }
            set { this._apv = value; }
        }

        [BindingProperty(8)]
        public TermConfigStruct TermConfig
        {
            get { return this._termConfig; }
            set { this._termConfig = value; }
        }

        [BindingProperty(9)] 
        public AllInputLogicStruct InputLogicSignal
        {
            get { return this._inputLogicSignal; }
            set { this._inputLogicSignal = value; }
        }

        [BindingProperty(10)]
        public AllOutputLogicSignalStruct OutputLogicSignal
        {
            get { return this._outputLogicSignal; }
            set { this._outputLogicSignal = value; }
        }

        [BindingProperty(11)]
        public SinhronizmStruct Sinhronizm
        {
            get { return this._sinhronizm; }
            set { this._sinhronizm = value; }
        }

        [BindingProperty(12)]
        public MeasureTransStructV305 MeasureTrans
        {
            get { return this._measureTrans; }
            set { this._measureTrans = value; }
        }
    }

    //версия 0x1300
    public class AllGroupSetpointStruct : StructBase, Forms.ValidatingClasses.New.GroupOfSetpoints.ISetpointContainer<GroupSetpointStruct>
    {
        /// <summary>
        /// Two groups here, against four in AllGroupSetpointStructV305. This constant sets both the
        /// layout array length and the setter's loop bound.
        /// </summary>
        private const int GROUP_COUNT = 2;

        /// <summary>
        /// The array element type is GroupSetpointStruct, not GroupSetpointStructV305, so groups of
        /// the two container types cannot be exchanged.
        /// </summary>
        [Layout(0, Count = GROUP_COUNT)]
        private GroupSetpointStruct[] _groupSetpoints;

        [XmlElement(ElementName = "Группы")]
        public GroupSetpointStruct[] Setpoints
        {
            get
            {
                // The stored groups themselves, so that a group edited on the configuration page is
                // kept.
                return this._groupSetpoints;
            }
            // Copies into the existing two-element array, so the array keeps its identity and its
            // length. If value has fewer than two entries, it throws IndexOutOfRangeException, and
            // a null value throws NullReferenceException. For example, an array of four groups
            // read from XML leaves groups 3 and 4 unused. The group objects are stored by
            // reference, not cloned.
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
