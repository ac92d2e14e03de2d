using System;
using SYREDOR.Devices.Structures;

namespace SYREDOR.MR7.Osc.Structures
{
    // Oscillograph structures. No file of the first commit shows their words, so they hold only the
    // members that CountingList and the oscilloscope page use, as plain values.

    /// <summary>Запись журнала осциллографа</summary>
    public class OscJournalStruct : StructBase
    {
        /// <summary>Длина осциллограммы, отсчётов</summary>
        public int Len { get; set; }

        /// <summary>Отсчётов после аварии</summary>
        public int After { get; set; }

        public string Stage { get; set; }

        public string GetDate { get; set; }

        public string GetTime { get; set; }

        /// <summary>Начало осциллограммы в строке cfg COMTRADE: "дата,время"</summary>
        public string GetFormattedDateTime => this.GetDate + "," + this.GetTime;

        /// <summary>Момент аварии: начало плюс alarm мс</summary>
        public string GetFormattedDateTimeAlarm(int alarm)
        {
            DateTime start;
            return DateTime.TryParse(this.GetDate + " " + this.GetTime, out start)
                ? this.GetDate + "," + start.AddMilliseconds(alarm).ToString("HH:mm:ss.fff")
                : this.GetFormattedDateTime;
        }
    }

    /// <summary>Журнал осциллографа, читаемый целиком</summary>
    public class AllOscJournalStruct : StructBase { }

    /// <summary>Параметры осциллографа: отсчёт (слов) и число токов, напряжений, дискретов, каналов</summary>
    public class OscSettintsStruct : StructBase
    {
        public int SizeCounting { get; set; }
        public int CurrentsCount { get; set; }
        public int VoltagesCount { get; set; }
        public int DiscretsCount { get; set; }
        public int ChannelsCount { get; set; }
    }
}
