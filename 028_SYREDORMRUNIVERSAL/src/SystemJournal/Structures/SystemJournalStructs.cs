using SYREDOR.Devices.Structures;

namespace SYREDOR.MRUNIVERSAL.SystemJournal.Structures
{
    // System-journal blocks. No file of the first commit shows their words; nothing calls a member.

    /// <summary>Журнал системы (блоки по 1024 байта)</summary>
    public class AllSystemJournalStruct1024 : StructBase { }

    /// <summary>Журнал системы (блоки по 64 байта)</summary>
    public class AllSystemJournalStruct64 : StructBase { }
}
