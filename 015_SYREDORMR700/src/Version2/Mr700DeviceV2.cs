using System.Collections.Generic;
using SYREDOR.Devices;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.FreeLogicStructures;
using SYREDOR.MR700.Version1.AlarmJournal.Structures;
using SYREDOR.MR700.Version2.AlarmJournal.Structures;
using SYREDOR.MR700.Version2.Configuration.Structures;
using SYREDOR.MR700.Version2.Configuration.Structures.MeasuringTransformer;
using SYREDOR.MR700.Version2.Measuring.Structures;
using SYREDOR.MR700.Version2.SystemJournal.Structures;

namespace SYREDOR.MR700
{
    public partial class MR700
    {
        /// <summary>
        /// The entities of МР700 from version 2.0. The first commit shows none of their addresses;
        /// they follow the V1 slots (date-time 0x200, settings 0x1000, measuring 0x1800/0x1900,
        /// journals 0x2000/0x2800, alarm records 28 words every 64 as AlarmJournalStruct lays them).
        /// </summary>
        public partial class Mr700DeviceV2
        {
            public Mr700DeviceV2(Device device)
            {
                this._device = device;
                this._dateTime = new MemoryEntity<DateTimeStruct>("Дата и время", device, 0x200);
                this._discretDataBase = new MemoryEntity<DiscretDataBaseStruct>("Дискретная база данных", device, 0x1900);
                this._analogDataBase = new MemoryEntity<AnalogDataBaseStruct>("Аналоговая база данных", device, 0x1800);
                this._measureTrans = new MemoryEntity<MeasureTransStruct>("Измерительный трансформатор", device, 0x1180);
                this._configurationV1 = new MemoryEntity<ConfigurationStructV2>("Конфигурация", device, 0x1000);
                this._systemJournal = new MemoryEntity<SystemJournalStruct>("Журнал системы", device, 0x2000);
                this._oldAlarmJournal = new MemoryEntity<OldAlarmJournalStruct>("Журнал аварий", device, 0x2800);
                this._measureTransAj = new MemoryEntity<MeasureTransStruct>("Трансформатор журнала аварий", device, 0x1180);
                this._alarmRecord = new MemoryEntity<AlarmJournalStruct>("Журнал аварий", device, 0x2800);
                this._sourceProgramStruct = new MemoryEntity<SourceProgramStruct>("Программа СПЛ", device, 0x4000);
                this._programStartStruct = new MemoryEntity<StartStruct>("Запуск СПЛ", device, 0x0D00);
                this._programStorageStruct = new MemoryEntity<ProgramStorageStruct>("Хранилище СПЛ", device, 0xC000);
                this._programSignalsStruct = new MemoryEntity<ProgramSignalsStruct>("Сигналы СПЛ", device, 0x4100);
                this._stopSpl = new MemoryEntity<OneWordStruct>("Останов СПЛ", device, 0x0D0C);
                this._startSpl = new MemoryEntity<OneWordStruct>("Пуск СПЛ", device, 0x0D0D);
                this._stateSpl = new MemoryEntity<OneWordStruct>("Состояние СПЛ", device, 0x0D0E);
            }

            public MemoryEntity<DateTimeStruct> DateTime => this._dateTime;
            public MemoryEntity<DiscretDataBaseStruct> DiscretDataBase => this._discretDataBase;
            public MemoryEntity<AnalogDataBaseStruct> AnalogDataBase => this._analogDataBase;
            public MemoryEntity<MeasureTransStruct> MeasureTrans => this._measureTrans;
            public MemoryEntity<ConfigurationStructV2> Configuration => this._configurationV1;
            public MemoryEntity<SystemJournalStruct> SystemJournal => this._systemJournal;
            public MemoryEntity<MeasureTransStruct> MeasureTransAj => this._measureTransAj;
            public MemoryEntity<AlarmJournalStruct> AlarmRecord => this._alarmRecord;
        }
    }
}

namespace SYREDOR.MR700.Version2.Measuring.Structures
{
    // No file of the first commit shows the fields of these structures: only the device class
    // names them as MemoryEntity types. They hold no words here.
    public class DiscretDataBaseStruct : StructBase { }

    public class AnalogDataBaseStruct : StructBase { }
}

namespace SYREDOR.MR700.Version2.Configuration.Structures
{
    public class ConfigurationStructV2 : StructBase { }
}

namespace SYREDOR.MR700.Version2.SystemJournal.Structures
{
    public class SystemJournalStruct : StructBase { }
}

namespace SYREDOR.MR700.Version1.AlarmJournal.Structures
{
    public class OldAlarmJournalStruct : StructBase { }
}

namespace SYREDOR.MR700.Version2.Configuration.Structures.MeasuringTransformer
{
    /// <summary>
    /// The transformer ratios that ValueParametr scales with. No line shows the words that hold
    /// them, so they are plain values (1 by default).
    /// </summary>
    public class MeasureTransStruct : StructBase
    {
        public ushort Tt { get; set; } = 1;
        public ushort Ttnp { get; set; } = 1;
        public double Tn { get; set; } = 1;
        public double Tnnp { get; set; } = 1;
    }
}

namespace SYREDOR.MR700.Version2.AlarmJournal.Structures
{
    /// <summary>
    /// Texts of the V2 alarm record. The first commit names the lists, not their texts: the
    /// message list is the family's МР600 one; the others are empty, so Validator shows each code
    /// as its number or as unknown.
    /// </summary>
    public static class AjStrings
    {
        public static List<string> Message => new List<string> { "Журнал пуст", "Сигнализация", "Авария" };
        public static List<string> Stage => new List<string>();
        public static List<string> AlarmJournalSetpointsGroup => new List<string>();
        public static List<string> Parametr => new List<string>();
    }
}
