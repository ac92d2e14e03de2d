/*
 * Builds the command word and stop signal sent to the emulator. _statusTime is a bit field edited
 * through the Common bit helpers. _signal stores the value that Validator maps to an entry of
 * StringsConfig.RelaySignals. Setting StatusTime to true clears the whole word before raising bit
 * 0, so flags set by IsRestart or StopTime before that assignment are discarded.
 */
using System;
using System.Xml.Serialization;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.ValidatingClasses;
using SYREDOR.MR7LDP.Configuration;
using Unicon.Common.Connection;

namespace SYREDOR.MR7LDP.Emulation.Structures
{
    public class TimeAndSignalStruct : StructBase
    {
        #region Memory
        [Layout(0)]private ushort _statusTime;
        [Layout(1)]private ushort _signal;
        #endregion

        /// <summary>
        /// Для сброса уставок
        /// </summary>
        [XmlElement(ElementName = "Для сброса уставок")]
        public bool IsRestart {
            // The getter reports true without reading bit 15. The setter sets or clears bit 15
            // according to value.
            get => true;
            set => _statusTime = Common.SetBit(_statusTime, 15, value);
        }

        [XmlIgnore]
        public bool StopTime {
            get => true;
            set
            {
                // Only true changes the word. Assigning false leaves it as it is.
                if (value)
                    _statusTime = Common.SetBits(_statusTime, 0, 0, 1);
            }
        }

        [XmlIgnore]
        public bool WriteTimeOk {
            // The assigned value is not used, so every assignment makes the same SetBits call on
            // bit 2.
            set => _statusTime = Common.SetBits(_statusTime, 2, 0);
        }

        /// <summary>
        /// Cтатус для расчета времени
        /// </summary>
        [XmlElement(ElementName = "Cтатус для расчета времени")]
        [BindingProperty(0)]
        public bool StatusTime {
            // Reading this property reflects only bit 0, whichever way it was set.
            get => Common.GetBit(_statusTime, 0);
            set
            {
                //true -разрешить отчет времени счетчику
                if (value)
                {
                    // Zeroing the word first means that after enabling the counter, only bit 0 is
                    // set.
                    _statusTime = 0;
                    _statusTime = Common.SetBit(_statusTime, 0, true);
                }
            }
        }

        /// <summary>
        /// Сигнал остановки отсчета времени
        /// </summary>
        [XmlElement(ElementName = "Сигнал остановки отсчета времени")]
        [BindingProperty(1)]
        public string Signal {
            // The stored ushort and the list entry are converted in both directions against the
            // same StringsConfig.RelaySignals list.
            get => Validator.Get( _signal, StringsConfig.RelaySignals);
            set => _signal = Validator.Set(value, StringsConfig.RelaySignals);
        }
    }
}
