/*
 * Holds the emulation state read back from the device. The two int counters and the ushort status
 * are laid out in Layout order 0, 1, 2, and they are exposed for binding and XML as display
 * strings and a numeric status. The counters are formatted as text on every read, and only Status
 * can be written.
 */
using System;
using System.Xml.Serialization;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;

namespace SYREDOR.MR7LDP.Emulation.Structures
{
    public class ReadStructEmul : StructBase
    {
        #region Memory
        [Layout(0)] private int _timesignal;
        [Layout(1)] private int _time;
        [Layout(2)] private ushort _status;
        #endregion

        /// <summary>
        /// Время с момента подачи команды
        /// </summary>
        [BindingProperty(0)]
        [XmlElement(ElementName = "время с момента подачи команды")]
        public string TimeSignal => _timesignal.ToString() + " мс";

        /// <summary>
        /// Время режима эмуляции
        /// </summary>
        [BindingProperty(1)]
        [XmlElement(ElementName = "время режима эмуляции")]
        public string Time => ConvertToTime(_time);

        /// <summary>
        /// Статус
        /// </summary>
        [BindingProperty(2)]
        [XmlElement(ElementName = "статус 0 - остановлен, 1 - без блокировки реле, 2 - с блокировкой реле")]
        public  int Status
        {
            get => _status;
            // The setter narrows the int to the 16-bit stored field. Status codes 0 to 2 fit.
            set => _status = (ushort)value;
        }

        /// <summary>
        /// Преобразование времени из мс в МИН:СЕК:МС
        /// </summary>
        private string ConvertToTime(int t)
        {
            TimeSpan ts = TimeSpan.FromMilliseconds(t);
            // For example, t = 75250 gives 1 min 15 s 250 ms, which is "1:15,250". ts.Minutes is
            // only the minutes component, so whole hours do not appear.
            string time = string.Format("{0:D1}:{1:D2},{2:D3}", ts.Minutes, ts.Seconds, ts.Milliseconds);

            return time;
        }

        /// <summary>
        /// This member is static and has no Layout attribute, so one value is shared by all
        /// instances.
        /// </summary>
        public static bool IsStatus{ get; set; }
    }
}
