using SYREDOR.Devices.Structures;

namespace SYREDOR.MR550.Version2.AlarmJournal.Structures
{
    /// <summary>
    /// Alarm journal at 0x2800. No file of the first commit shows its fields: it holds no words here.
    /// </summary>
    public class AlarmJournalStruct : StructBase
    {
    }
}
