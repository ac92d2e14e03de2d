namespace SYREDOR.Devices.Structures.FreeLogicStructures
{
    // Эти структуры в первом коммите встречаются только как аргументы MemoryEntity<T>: их поля не показаны.

    public class ProgramSignalsStruct : StructBase
    {
    }

    public class ProgramPageStruct : StructBase
    {
    }

    public class ProgramStorageStruct : StructBase
    {
    }
}
