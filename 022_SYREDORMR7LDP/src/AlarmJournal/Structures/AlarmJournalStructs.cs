using System.Collections.Generic;
using System.Linq;
using SYREDOR.Devices.Structures;

namespace SYREDOR.MR7LDP.AlarmJournal.Structures
{
    // Alarm-journal records and the differential settings read per group. No file of the first
    // commit shows their words, so they hold only the members their callers use.

    /// <summary>Запись журнала аварий</summary>
    public class AlarmJournalRecordStruct : StructBase
    {
        /// <summary>Пустая запись (все слова 0) заканчивает журнал</summary>
        public bool IsEmpty => this.GetValues().All(w => w == 0);
    }


    /// <summary>Журнал аварий, читаемый целиком</summary>
    public class AllAlarmJournalStruct : StructBase
    {
        public List<AlarmJournalRecordStruct> AllJournalRecords { get; set; } = new List<AlarmJournalRecordStruct>();
    }


    /// <summary>Параметры дифф. защиты группы уставок</summary>
    public class DiffStruct : StructBase { }
}
