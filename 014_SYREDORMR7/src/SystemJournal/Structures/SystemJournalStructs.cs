using SYREDOR.Devices.Structures;

namespace SYREDOR.MR7.SystemJournal.Structures
{
    // System-journal records. No file of the first commit shows their words; nothing calls a member.

    /// <summary>Запись журнала системы</summary>
    public class SystemJournalStruct : StructBase { }

    /// <summary>Журнал системы целиком (блоки по 64 слова)</summary>
    public class FullSystemJournalStruct64 : StructBase { }

    /// <summary>Журнал системы целиком (блоки по 1024 слова)</summary>
    public class FullSystemJournalStruct1024 : StructBase { }
}
