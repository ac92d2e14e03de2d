using SYREDOR.Devices.Structures;

namespace SYREDOR.CS.Structures
{
    /// <summary>
    /// Уставки ТЦС100 (0x300) под именем ConfigurationNew: ни одна строка не показывает их слов и ничто их не читает
    /// </summary>
    public class ConfigurationStructNew : StructBase
    {
    }
}
