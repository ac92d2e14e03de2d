using SYREDOR.Devices.Structures;

namespace SYREDOR.MR7.Emulation.Structures
{
    // Emulation blocks at 0x5800 (write) and 0x584E/0x5854 (read). No file of the first commit shows
    // their words; nothing calls a member.

    /// <summary>Запись аналоговых и дискретных сигналов эмуляции</summary>
    public class WriteStructEmul : StructBase { }

    /// <summary>Запись сигналов эмуляции с управлением реле (от 3.03)</summary>
    public class WriteStructEmulIncludeRele : StructBase { }

    /// <summary>Чтение времени и статуса эмуляции</summary>
    public class ReadStructEmul : StructBase { }
}
