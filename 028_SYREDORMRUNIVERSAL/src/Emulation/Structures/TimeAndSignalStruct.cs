/*
 * Holds two layout words, a status word and a signal code, and exposes them for XML and binding.
 * Several properties only write flags into the status word. StatusTime set to true resets the
 * whole word, so it has to run before IsRestart if bit 15 is to survive.
 */
namespace SYREDOR.MRUNIVERSAL.Emulation.Structures
{
    using System.Xml.Serialization;
    using Unicon.Common.Connection;
    using SYREDOR.Devices.Structures;
    using SYREDOR.Devices.Structures.Attributes;
    using SYREDOR.Forms.ValidatingClasses;

    public class TimeAndSignalStruct : StructBase
    {
        [Layout(0)]
        private ushort _statusTime;

        [Layout(1)]
        private ushort _signal;

        [XmlElement(ElementName = "FOR_RESET_SETPOINTS_VALUE")]
        public bool IsRestart
        {
            // The getter always returns true, whatever bit 15 holds, and only the setter touches
            // the word.
            get { return true; }
            set
            {
                this._statusTime = Common.SetBit(this._statusTime, 15, value);
            }
        }

        [XmlIgnore]
        public bool StopTime
        {
            set
            {
                if (value)
                {
                    // Only a true value changes the word, while false leaves _statusTime as it
                    // was.
                    this._statusTime = Common.SetBits(this._statusTime, new ushort(), 0, 1);
                }
            }
            get { return true; }
        }

        [XmlIgnore]
        public bool WriteTimeOk
        {
            set
            {
                this._statusTime = Common.SetBits(this._statusTime, (ushort) 2, 0);
            }
        }

        [BindingProperty(0)]
        [XmlElement(ElementName = "STATUS_FOR_CALCULATION_TIME_VALUE")]
        public bool StatusTime
        {
            get
            {
                return Common.GetBit(this._statusTime, 0);
            }
            set
            {
                if (value)
                {
                    // Zeroing first drops every other flag, so with bit 15 set (0x8000), setting
                    // true leaves just bit 0, value 1.
                    this._statusTime = 0;
                    this._statusTime = Common.SetBit(this._statusTime, 0, true);
                }
            }
        }

        [BindingProperty(1)]
        [XmlElement(ElementName = "STOP_TIMING_SIGNAL_VALUE")]
        public string Signal
        {
            // Maps the stored code to one of the Strings.RelaySignals entries through Validator,
            // and the setter maps a listed string back to a code.
            get { return Validator.Get(this._signal, Strings.RelaySignals); }
            set { this._signal = Validator.Set(value, Strings.RelaySignals); }
        }
    }
}
