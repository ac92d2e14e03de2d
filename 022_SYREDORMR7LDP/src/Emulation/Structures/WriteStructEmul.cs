/*
 * Assembles the block written to the emulator. It consists of the TimeAndSignalStruct command
 * word, COUNT analog input records and the discrete input set, in Layout order 0, 1, 2. Each
 * property returns the stored object or array itself, so callers fill in the fields in place
 * before the block is written.
 */
using System.Xml.Serialization;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.MR7LDP.Configuration.Structures.Emulation;

namespace SYREDOR.MR7LDP.Emulation.Structures
{
    public class WriteStructEmul : StructBase
    {
        /// <summary>
        /// This value fixes how many InputAnalogData entries the layout reserves, so changing it
        /// changes the block size.
        /// </summary>
        public const int COUNT = 22;
        #region Memory
        [Layout(0)]private TimeAndSignalStruct _timeAndSignal;
        [Layout(1, Count = COUNT)]private InputAnalogData[] _inputAnalog;
        [Layout(2)]private DiscretsSignals _diskretInput; 
        #endregion
        
        public TimeAndSignalStruct TimeSignal{
            get => _timeAndSignal;
            set => _timeAndSignal = value;
        }
        /// <summary>
        /// Аналоговые сигналы
        /// </summary>
        [XmlElement(ElementName = "Аналоговые сигналы")]
        public InputAnalogData[] AllAnalogData
        {
            get => _inputAnalog;
            // The assigned array is stored as given. Its length is not compared with COUNT.
            set => _inputAnalog = value;
        }

        /// <summary>
        /// Список дискретных синалов
        /// </summary>
        [XmlElement(ElementName = "Список дискретных синалов")]
        public DiscretsSignals DiscretInputs
        {
            get => _diskretInput;
            set => _diskretInput = value;
        }
    }
}
