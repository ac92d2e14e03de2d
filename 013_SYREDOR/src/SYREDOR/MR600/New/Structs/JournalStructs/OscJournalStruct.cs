using System;
using SYREDOR.Devices.Structures;

namespace SYREDOR.MR600.New.Structs.JournalStructs
{
    /// <summary>
    /// Запись журнала осциллографа (версии от 3.0). The first commit shows none of its words, so it
    /// holds only the members that OscJournalLoader, OscPageLoader and CountingList call, as plain
    /// values.
    /// </summary>
    public class OscJournalStruct : StructBase
    {
        /// <summary>
        /// Position in the journal of the record being cloned; OscJournalLoader sets it before Clone.
        /// </summary>
        public static int RecordIndex { get; set; }

        /// <summary>
        /// Первая страница осциллограммы в кольце страниц
        /// </summary>
        public int OscStartIndex { get; set; }

        /// <summary>
        /// Адрес первого слова осциллограммы в кольце (в словах)
        /// </summary>
        public int Point { get; set; }

        /// <summary>
        /// Адрес момента срабатывания в кольце (в словах)
        /// </summary>
        public int Begin { get; set; }

        /// <summary>
        /// Размер осциллограммы в отсчётах
        /// </summary>
        public int Len { get; set; }

        /// <summary>
        /// Отсчётов после срабатывания
        /// </summary>
        public int After { get; set; }

        /// <summary>
        /// Размер отсчёта в словах
        /// </summary>
        public int SizeReference { get; set; }

        public string Stage { get; set; }

        /// <summary>
        /// Дата записи, "dd/MM/yyyy"
        /// </summary>
        public string GetDate { get; set; }

        /// <summary>
        /// Время записи, "HH:mm:ss.fff"
        /// </summary>
        public string GetTime { get; set; }

        /// <summary>
        /// A record with no samples ends the journal.
        /// </summary>
        public bool IsEmpty => this.Len == 0;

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
