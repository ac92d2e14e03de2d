/*
 * Holds one full device configuration as sub-structures whose Layout indices 0 to 15 give their
 * order. Two of those slots are reserved word blocks without properties, and the rest are exposed
 * through properties with BindingProperty indices 0 to 13 and XML element names. The static
 * DeviceModelType setter calls the same static sub-structure setters that
 * ConfigurationStructBigV210 calls. As a result, the relay and connection counts written here
 * follow whichever class assigned a model last. Fixed and derived properties keep empty setters so
 * XmlSerializer still writes them while ignoring values read back.
 */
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
using System.Xml.Serialization;

namespace SYREDOR.MR902.Big.Configuration.Structures
{
    /// <summary>
    /// Uses the same root element name as ConfigurationStructBigV210, so the root element alone
    /// does not tell which of the two layouts a file was written from.
    /// </summary>
    [XmlRoot(ElementName = "МР902")]
    public class ConfigurationStructBigV213 : StructBase
    {
        [Layout(0)] private UrovNewStruct _urov; // УРОВ
        [Layout(1)] private AllUrovConnectionBigStruct _allUrovConnection; // УровПрисоединения
        [Layout(2)] private AllConnectionBigStruct _allConnection; //Присоединения

        /// <summary>
        /// This static field is separate from ConfigurationStructBigV210's, so reading
        /// DeviceModelType here returns only what was assigned through this class, even though the
        /// sub-structure counts it drives are shared.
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

        [XmlElement(ElementName = "Количество_осц_мс")]
        public string OscCount { get; set; }


        [XmlElement(ElementName = "Количество_реле")]
        public int CountRelay { get => AllReleBigStruct.CurrentCount; set { } }

        public static string DeviceModelType
        {
            get => _deviceModelType;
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


        /// <summary>
        /// Slot 4 holds OscilloscopeSettingsBigStructV213, so code that copies or casts this block
        /// must use that type, not OscilloscopeSettingsBigStruct.
        /// </summary>
        [Layout(4)] private OscilloscopeSettingsBigStructV213 _oscilloscopeSettings;// Осциллограф

        [XmlElement(ElementName = "Конфигурация_осциллографа")]
        [BindingProperty(4)]
        public OscilloscopeSettingsBigStructV213 OscilloscopeSettings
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
        /// A 52-word block at slot 12 with Ignore = true; it has no property, so it never reaches
        /// binding or XML, and it sits between Fault and the IP block at slot 13.
        /// </summary>
        [Layout(12, Ignore = true, Count = 52)] private ushort[] rez;//(И/О) - дискреты //дискреты и аварийное реле
        [Layout(13)] private ConfigIPAddress _ipAddress;


        /// <summary>
        /// Uses binding index 12 while its field is at layout slot 13, because the reserved slot
        /// before it has no property.
        /// </summary>
        [XmlElement(ElementName = "IP")]
        [BindingProperty(12)]
        public ConfigIPAddress IP
        {
            get { return this._ipAddress; }
            set { this._ipAddress = value; }
        }
        

        /// <summary>
        /// A second reserved block of 8 words at slot 14, again without a property, placed between
        /// the IP block and the Ig block at slot 15.
        /// </summary>
        [Layout(14, Ignore = true, Count = 8)] private ushort[] rez1;
        [Layout(15)] private ConfigIgSsh _igSsh;
        /// <summary>
        /// Uses binding index 13 for layout slot 15, because the two reserved slots are skipped in
        /// the binding numbering.
        /// </summary>
        [XmlElement(ElementName = "Конфигурация_Ig")]
        [BindingProperty(13)]
        public ConfigIgSsh IgSsh
        {
            get => _igSsh;
            set => _igSsh = value;
        }
    }
}
