using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Devices.Structures;
using SYREDOR.MR600.New.Configuration.ConfigStruct;
using SYREDOR.MR600.New.Structs.JournalStructs;

namespace SYREDOR.MR600.New
{
    /// <summary>
    /// Блоки памяти МР600 от версии 3.0, которые читает страница осциллограмм через OscJournalLoader и
    /// OscPageLoader. The first commit shows no address of these blocks: they stand at 0 as
    /// placeholders, and their real address must be set (StartAddress) before any read or write.
    /// </summary>
    public class Mr600DeviceV2
    {
        public Mr600DeviceV2(MR600 device)
        {
            this.OscJournal = new MemoryEntity<OscJournalStruct>("Журнал осциллографа", device, 0);
            this.RefreshOscJournal = new MemoryEntity<OneWordStruct>("Номер записи журнала осциллографа", device, 0);
            this.SetOscStartPage = new MemoryEntity<OneWordStruct>("Номер страницы осциллограммы", device, 0);
            this.OscPage = new MemoryEntity<OscPage>("Страница осциллограммы", device, 0);
            this.RomMeasuring = new MemoryEntity<RomMeasuringStruct>("Коэффициенты осциллограммы", device, 0);
        }

        public MemoryEntity<OscJournalStruct> OscJournal { get; }

        public MemoryEntity<OneWordStruct> RefreshOscJournal { get; }

        public MemoryEntity<OneWordStruct> SetOscStartPage { get; }

        public MemoryEntity<OscPage> OscPage { get; }

        public MemoryEntity<RomMeasuringStruct> RomMeasuring { get; }
    }
}
