namespace SYREDOR.Forms.ValidatingClasses.New
{
    /// <summary>
    /// A record made of rows shown in a grid.
    /// </summary>
    public interface IDgvRowsContainer<T>
    {
        T[] Rows { get; set; }
    }
}
