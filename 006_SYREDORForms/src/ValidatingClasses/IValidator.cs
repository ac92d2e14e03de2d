namespace SYREDOR.Forms.ValidatingClasses
{
    /// <summary>
    /// A validator that binds a record to controls: Get reads the controls into the record, Set
    /// shows a record, Check tests the controls and CheckStruct tests a record.
    /// </summary>
    public interface IValidator
    {
        object Get();
        void Set(object data);
        void Reset();
        bool Check(out string message, bool write);
        bool CheckStruct(object data, bool write, bool visible);
    }

    /// <summary>
    /// Marker of a column/control description passed to table validators.
    /// </summary>
    public interface IDataInfo
    {
    }
}
