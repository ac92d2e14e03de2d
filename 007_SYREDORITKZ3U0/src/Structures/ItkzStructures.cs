using SYREDOR.Devices.Structures;

namespace SYREDOR.ITKZ_3U0.Structures
{
    // The blocks of ItkzDeviceU0's memory map. The first commit names each only as the type of one
    // of the device's MemoryEntity properties and shows none of its words, so none holds members:
    // nothing calls any. The addresses are in ItkzDeviceU0's constructor.

    /// <summary>
    /// Уставки ИТКЗ (адрес 1)
    /// </summary>
    public class UstavkiStruct : StructBase
    {
    }

    /// <summary>
    /// Уставки U0 (адрес 45)
    /// </summary>
    public class UstavkiU0 : StructBase
    {
    }

    /// <summary>
    /// Конфигурация устройства (адрес 0x0B)
    /// </summary>
    public class ConfigStruct : StructBase
    {
    }

    /// <summary>
    /// Измерения ИТКЗ (адрес 0x0D)
    /// </summary>
    public class ItkzMeasuringStruct : StructBase
    {
    }

    /// <summary>
    /// Блинкер аварий (адрес 0x1E)
    /// </summary>
    public class Blinker : StructBase
    {
    }

    /// <summary>
    /// Состояние напряжения U0 (адрес 0x2C)
    /// </summary>
    public class Status : StructBase
    {
    }

    /// <summary>
    /// Конфигурация реле аварий (адрес 0x0D)
    /// </summary>
    public class ReleConfig : StructBase
    {
    }

    /// <summary>
    /// Уставка управления выключателем (адрес 0x1D)
    /// </summary>
    public class TimeUstavka : StructBase
    {
    }

    /// <summary>
    /// Измерения дополнительные (адрес 0x31)
    /// </summary>
    public class ItkzMeasuringU0 : StructBase
    {
    }
}
