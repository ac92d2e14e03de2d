namespace SYREDOR.Devices.StructHelperClasses.Interfaces
{
    /// <summary>
    /// Структура, которая знает свой размер и делит свой адрес на слоты.
    /// </summary>
    public interface IStruct
    {
        StructInfo GetStructInfo(int len);

        /// <summary>
        /// Возвращает Device.slot, если slotArray == false, иначе Device.slot[].
        /// </summary>
        object GetSlots(ushort start, bool slotArray, int slotLength);
    }

    /// <summary>
    /// Структура, которая строится из байтов памяти и отдаёт свои слова.
    /// </summary>
    public interface IStructInit
    {
        void InitStruct(byte[] array);

        ushort[] GetValues();
    }

    public enum RW
    {
        NONE,
        Read,
        Write
    }
}
