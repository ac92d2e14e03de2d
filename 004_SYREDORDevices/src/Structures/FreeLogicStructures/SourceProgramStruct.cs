using SYREDOR.Devices.Structures.Attributes;

namespace SYREDOR.Devices.Structures.FreeLogicStructures
{
    /// <summary>
    /// Страница программы свободной логики (1024 слова)
    /// </summary>
    public class SourceProgramStruct : StructBase
    {
        [Layout(0, Count = 1024)] private ushort[] _values;
    }
}
