using System;
using SYREDOR.Devices.Structures;

namespace SYREDOR.Mr763.Version300.Oscilloscope
{
    /// <summary>
    /// Oscillogram journal record of firmware 3.xx. The first commit shows none of its words, so
    /// it holds only the members that CountingList reads, as plain values.
    /// </summary>
    public class OscJournalStructV3 : StructBase
    {
        /// <summary>
        /// Samples in the oscillogram.
        /// </summary>
        public int Len { get; set; }

        /// <summary>
        /// Samples recorded after the trigger.
        /// </summary>
        public int After { get; set; }

        public int GroupIndex { get; set; }

        public string Stage { get; set; }

        public string GetDate { get; set; }

        /// <summary>
        /// Start time of the record, "HH:mm:ss.fff".
        /// </summary>
        public string GetTime { get; set; }

        /// <summary>
        /// The start stamp of the cfg file: date, comma, time.
        /// </summary>
        public string GetFormattedDateTime => string.Format("{0},{1}", this.GetDate, this.GetTime);

        /// <summary>
        /// The trigger stamp of the cfg file: the start moved on by alarm samples of 1 ms each.
        /// </summary>
        public string GetFormattedDateTimeAlarm(int alarm)
        {
            return string.Format("{0},{1:HH:mm:ss.fff}", this.GetDate, DateTime.Parse(this.GetTime).AddMilliseconds(alarm));
        }
    }
}
