using SYREDOR.Devices.Structures;

namespace SYREDOR.MRUNIVERSAL.Measuring.Structures
{
    // Measuring data bases. No file of the first commit shows their words; nothing calls a member.

    /// <summary>Аналоговая база данных</summary>
    public class AnalogDataBaseStruct : StructBase { }

    /// <summary>Дискретная база данных</summary>
    public class DiscretDataBaseStruct : StructBase { }
}
