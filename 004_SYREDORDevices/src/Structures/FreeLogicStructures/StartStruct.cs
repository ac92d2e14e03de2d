using SYREDOR.Devices.Structures.Attributes;

namespace SYREDOR.Devices.Structures.FreeLogicStructures
{
    /// <summary>
    /// Слово запуска программы свободной логики
    /// </summary>
    public class StartStruct : StructBase
    {
        [Layout(0)] private ushort _start;
    }
}
