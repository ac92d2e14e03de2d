namespace SYREDOR.Devices.Structures
{
    /// <summary>
    /// Дата и время устройства. Поля в первом коммите не показаны, поэтому структура пуста.
    /// </summary>
    public class DateTimeStruct : StructBase
    {
    }
}
