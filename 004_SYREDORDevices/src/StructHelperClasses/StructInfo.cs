namespace SYREDOR.Devices.StructHelperClasses
{
    /// <summary>
    /// Размер структуры в словах и признак того, что она читается несколькими слотами.
    /// </summary>
    public struct StructInfo
    {
        public ushort FullSize;

        public bool SlotsArray;
    }
}
