/*
 * Holds one full device configuration as sub-structures whose Layout indices 0 to 13 give their
 * order, and exposes each one as a property with a BindingProperty index and an XML element name.
 * The static DeviceModelType setter passes a model string to static setters on four sub-structure
 * classes. CountConnection and CountRelay then read those static counts back, so the counts
 * written to XML follow the last model assigned, not this instance's data. The fixed and derived
 * properties keep empty setters so that XmlSerializer still writes them, while any value read back
 * is discarded.
 */
using System.Xml.Serialization;
using SYREDOR.Devices;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;

using SYREDOR.MR902.Big.Configuration.Structures.Connections;
using SYREDOR.MR902.Big.Configuration.Structures.ConfigSystem;
using SYREDOR.MR902.Big.Configuration.Structures.Defenses;
using SYREDOR.MR902.Big.Configuration.Structures.Ls;
using SYREDOR.MR902.Big.Configuration.Structures.Osc;
using SYREDOR.MR902.Big.Configuration.Structures.RelayIndicator;
using SYREDOR.MR902.Big.Configuration.Structures.Tt;
using SYREDOR.MR902.Big.Configuration.Structures.Urov;
using SYREDOR.MR902.Big.Configuration.Structures.Vls;


namespace SYREDOR.MR902.Big.Configuration.Structures
{
    /// <summary>
    /// XmlSerializer skips static members, so DeviceModelType never appears in the output; every
    /// other public read/write property becomes a child of this root.
    /// </summary>
    [XmlRoot(ElementName = "МР902")]
    public class ConfigurationStructBigV210: StructBase
    {
        [Layout(0)] private UrovNewStruct _urov; // УРОВ
        [Layout(1)] private AllUrovConnectionBigStruct _allUrovConnection; // УровПрисоединения
        [Layout(2)] private AllConnectionBigStruct _allConnection; //Присоединения

        /// <summary>
        /// One value is shared by every instance, and this initial value is never passed to the
        /// sub-structures; their counts change only when DeviceModelType is assigned.
        /// </summary>
        private static string _deviceModelType = string.Empty;

        [XmlElement(ElementName = "Версия")]
        public double DeviceVersion { get; set; }
        
        [XmlElement(ElementName = "Номер_устройства")]
        public string DeviceNumber { get; set; }

        [XmlElement(ElementName = "Тип_устройства")]
        public string Device { get => "МР902"; set { } }

        [XmlElement(ElementName = "Аппаратная_часть")]
        public string DevicePlant { get; set; }

        [XmlElement(ElementName = "Количество_присоединений")]
        public int CountConnection { get => AllConnectionBigStruct.ConnectionsCount; set { } }
        
        [XmlElement(ElementName = "Количество_реле")]
        public int CountRelay { get => AllReleBigStruct.CurrentCount; set { } }

        [XmlElement(ElementName = "Количество_осц_мс")]
        public string OscCount { get; set; }

        public static string DeviceModelType
        {
            get => _deviceModelType;
            // Stores the model first and then updates the static model-dependent counts of the
            // discrete-input, relay, Urov-connection and connection structures; for example,
            // T24N0D40R35 sets AllUrovConnectionBigStruct.CurrentUrovConnectionCount to 8. Because
            // these counts are static, the change applies to every configuration object at once.
            set
            {
                _deviceModelType = value;
                InputLogicBigStruct.SetDeviceDiscretsType(value);
                AllReleBigStruct.SetDeviceRelaysType(value);
                AllUrovConnectionBigStruct.SetDeviceConnectionsType(value);
                AllConnectionBigStruct.SetDeviceConnectionsType(value);
            }
        }

        [XmlElement(ElementName = "Уров")]
        [BindingProperty(0)]
        public UrovNewStruct Urov
        {
            get { return this._urov; }
            set { this._urov = value; }
        }

        [XmlElement(ElementName = "Уров_Присоединения")]
        [BindingProperty(1)]
        public AllUrovConnectionBigStruct AllUrovConnection
        {
            get => this._allUrovConnection;
            set => this._allUrovConnection = value;
        }

        [XmlElement(ElementName = "Присоединения")]
        [BindingProperty(2)]
        public AllConnectionBigStruct AllConnection
        {
            get => this._allConnection;
            set => this._allConnection = value;
        }
        
        [Layout(3)] private InputSignalBigStruct _inputSignal;//Входные сигналы

        [XmlElement(ElementName = "Входные_сигналы")]
        [BindingProperty(3)]
        public InputSignalBigStruct InputSignal
        {
            get => this._inputSignal;
            set => this._inputSignal = value;
        }


        [Layout(4)] private OscilloscopeSettingsBigStruct _oscilloscopeSettings;// Осциллограф

        [XmlElement(ElementName = "Конфигурация_осциллографа")]
        [BindingProperty(4)]
        public OscilloscopeSettingsBigStruct OscilloscopeSettings
        {
            get => this._oscilloscopeSettings;
            set => this._oscilloscopeSettings = value;
        }

        [Layout(5)] private ControlTtUnionStruct _controlTt;
        [XmlElement(ElementName = "Цепи_ТТ")]
        [BindingProperty(5)]
        public ControlTtUnionStruct ControlTt
        {
            get => this._controlTt;
            set => this._controlTt = value;
        }


        [Layout(6)] private AllInputLogicSignalBigStruct _allInputLogicSignal;//Входные сигналы лс
        [XmlElement(ElementName = "Конфигурация_входных_сигналов")]
        [BindingProperty(6)]
        public AllInputLogicSignalBigStruct AllInputLogicSignal
        {
            get => this._allInputLogicSignal;
            set => this._allInputLogicSignal = value;
        }

    
        [Layout(7)] private AllOutputLogicSignalBigStruct _allOutputLogicSignal;//выходные сигналы лс
        [XmlElement(ElementName = "Все_ВЛС")]
        [BindingProperty(7)]
        public AllOutputLogicSignalBigStruct AllOutputLogicSignal
        {
            get => this._allOutputLogicSignal;
            set => this._allOutputLogicSignal = value;
        }
        

        [Layout(8)] private AllDefensesSetpointsNewStruct _allDefensesSetpoints;
        [XmlElement(ElementName = "Защиты")]
        [BindingProperty(8)]
        public AllDefensesSetpointsNewStruct AllDefensesSetpoints
        {
            get => this._allDefensesSetpoints;
            set => this._allDefensesSetpoints = value;
        }


        [Layout(9)] private AllReleBigStruct _allRele;
        [XmlElement(ElementName = "Реле")]
        [BindingProperty(9)]
        public AllReleBigStruct AllRele
        {
            get => this._allRele;
            set => this._allRele = value;
        }


        [Layout(10)] private AllIndicatorsBigStruct _allIndicators;
        [XmlElement(ElementName = "Индикаторы")]
        [BindingProperty(10)]
        public AllIndicatorsBigStruct AllIndicators
        {
            get => this._allIndicators;
            set => this._allIndicators = value;
        }


        [Layout(11)] private FaultStruct _fault;
        [XmlElement(ElementName = "Реле_неисправности")]
        [BindingProperty(11)]
        public FaultStruct Fault
        {
            get => this._fault;
            set => this._fault = value;
        }


        /// <summary>
        /// A word block at layout slot 12 with Ignore = true and Count = 52; it has no property, so
        /// it takes no part in binding or XML, and it sits between the Fault block and the IP block
        /// at slot 13.
        /// </summary>
        [Layout(12, Ignore = true, Count = 52)] private ushort[] rez;//(И/О) - дискреты //дискреты и аварийное реле
        [Layout(13)] private ConfigIPAddress _ipAddress;
       

        /// <summary>
        /// Uses binding index 12 although its field is layout slot 13, because the reserved slot
        /// has no property and the binding indices run 0 to 12 without a gap.
        /// </summary>
        [XmlElement(ElementName = "IP")]
        [BindingProperty(12)]
        public ConfigIPAddress IP
        {
            get { return this._ipAddress; }
            set { this._ipAddress = value; }
        }
    }
}
