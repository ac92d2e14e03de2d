using SYREDOR.Devices.Structures;

namespace SYREDOR.CS.Structures
{
    /// <summary>
    /// Индикаторы диагностики ТЦС100 (с 19): ни одна строка не показывает их слов и ничто их не читает
    /// </summary>
    public class DiagnosticIndicators : StructBase
    {
    }
}
