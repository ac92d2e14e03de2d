using SYREDOR.Devices.Structures;

namespace SYREDOR.MR600.Old.Structures
{
    // The blocks of MR600's memory map read through MemoryEntity. The first commit names each only
    // as the type of one of the device's entities (addresses in MR600's constructor) and shows none
    // of its words, so none holds members: nothing calls any.

    /// <summary>
    /// Дискретная база данных (0x1900, до 2.06 - 0x1800)
    /// </summary>
    public class DiscretDataBase : StructBase
    {
    }

    /// <summary>
    /// Аналоговая база данных (0x1800)
    /// </summary>
    public class AnalogDataBase : StructBase
    {
    }

    /// <summary>
    /// Измерительный трансформатор (0x1180)
    /// </summary>
    public class MeasuringTransformator : StructBase
    {
    }

    /// <summary>
    /// Дата и время для записи в устройство (0x200)
    /// </summary>
    public class DateTimeStructOld : StructBase
    {
    }
}
