using System;
using SYREDOR.Devices.Structures;

namespace SYREDOR.MR902.Old.Structures.JournalStructures
{
    /// <summary>
    /// Запись журнала осциллографа МР902 (старые версии). The first commit shows none of its words,
    /// so it holds only the members OscJournalLoader, OscPageLoader and CountingList call, as plain values.
    /// </summary>
    public class OscJournalStruct : StructBase
    {
        /// <summary>
        /// Position of the record being cloned; OscJournalLoader sets it before Clone.
        /// </summary>
        public static int RecordIndex { get; set; }

        public int OscStartIndex { get; set; }

        public int Point { get; set; }

        public int Begin { get; set; }

        public int Len { get; set; }

        public int After { get; set; }

        public int SizeReference { get; set; }

        public string Stage { get; set; }

        /// <summary>"dd/MM/yyyy"</summary>
        public string GetDate { get; set; }

        /// <summary>"HH:mm:ss.fff"</summary>
        public string GetTime { get; set; }

        /// <summary>
        /// A record with no samples ends the journal.
        /// </summary>
        public bool IsEmpty => this.Len == 0;

        public object[] GetRecord => new object[] { RecordIndex + 1, this.GetDate, this.GetTime, this.Stage, this.Len };

        public string GetFormattedDateTime => string.Format("{0},{1}", this.GetDate, this.GetTime);

        public string GetFormattedDateTimeAlarm(int alarm)
        {
            return string.Format("{0},{1:HH:mm:ss.fff}", this.GetDate, DateTime.Parse(this.GetTime).AddMilliseconds(alarm));
        }
    }
}

namespace SYREDOR.MR902.Old.Configuration.Structures.Primary
{
    /// <summary>
    /// Уставки осциллографа: 8 каналов (K1…K8 в заголовке осциллограммы).
    /// </summary>
    public class OscilloscopeSettingsStruct : StructBase
    {
        public ushort[] Kanal { get; set; } = new ushort[8];
    }

    /// <summary>
    /// Номинальные первичные токи ТТ (одно на группу из трёх токов), set from the configuration.
    /// </summary>
    public static class CurrentConverter
    {
        public static ushort[] Factors { get; set; } = new ushort[6];
    }
}

namespace SYREDOR.MR902.Old.SystemJournal
{
    /// <summary>
    /// Запись журнала системы МР902. Its words are not in the first commit: the page shows it as raw
    /// words; the version and plant are kept for decoding.
    /// </summary>
    public class SystemJournalStruct : StructBase
    {
        public static double CurrentVersion { get; set; }

        public static string CurrentConfig { get; set; }
    }
}
