/*
 * Groups the emulator's write-side data into one structure: the time-and-signal words, ten analog
 * input blocks, the discrete inputs and the relay bits, laid out in slots 0 to 3 in that order.
 * Each property only passes its field through, giving each part its own XML element or array name.
 */
using System;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;

namespace SYREDOR.MRUNIVERSAL.Emulation.Structures
{
    using System.Xml.Serialization;

    [Serializable]
    public class WriteStructEmul : StructBase
    {
        public const int COUNT = 10;
        
        [Layout(0)]
        private TimeAndSignalStruct _timeAndSignal;
        
        /// <summary>
        /// COUNT fixes the declared length of the analog block at ten entries, while an array
        /// assigned through AllAnalogData is stored as it is.
        /// </summary>
        [Layout(1, Count = COUNT)]
        private InputAnalogData[] _inputAnalog;
        
        [Layout(2)]
        private DiscretsSignals _diskretInput;

        [Layout(3)] 
        private RelaysSignals _relaysSignals;
        
        #region [Properties]

        [XmlElement(ElementName = "TIME_SIGNAL_DATA")]
        public TimeAndSignalStruct TimeSignal
        {
            get { return this._timeAndSignal; }
            set { this._timeAndSignal = value; }
        }
        
        [XmlArray("ANALOG_DATA")]
        [XmlArrayItem(Type = typeof(InputAnalogData))]
        public InputAnalogData[] AllAnalogData
        {
            get { return this._inputAnalog; }
            set { this._inputAnalog = value; }
        }
        
        [XmlElement(ElementName = "DISKRETS_DATA")]
        public DiscretsSignals DiscretInputs
        {
            get { return this._diskretInput; }
            set { this._diskretInput = value; }
        }
        
        [XmlElement(ElementName = "RELAY_DATA")]
        public RelaysSignals RelaysSignals
        {
            get { return this._relaysSignals; }
            set { this._relaysSignals = value; }
        }
        
        #endregion [Properties]
    }
}
