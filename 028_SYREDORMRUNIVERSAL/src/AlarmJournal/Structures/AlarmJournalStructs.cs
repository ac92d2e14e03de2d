using SYREDOR.Devices.Structures;

namespace SYREDOR.MRUNIVERSAL.AlarmJournal.Structures
{
    // Alarm-journal blocks. No file of the first commit shows their words; nothing calls a member.

    /// <summary>Запись журнала аварий</summary>
    public class AlarmJournalStruct : StructBase { }

    /// <summary>Журнал аварий, читаемый целиком</summary>
    public class AllAlarmJournalStruct : StructBase { }
}
