using SYREDOR.Devices.Structures;

namespace SYREDOR.MR550.Version2.Osc.Structures
{
    /// <summary>
    /// Oscillogram journal record at 0x0800. No file of the first commit shows its fields: it holds
    /// no words here.
    /// </summary>
    public class OscJournalStruct : StructBase
    {
    }
}
