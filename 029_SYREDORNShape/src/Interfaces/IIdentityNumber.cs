namespace SYREDOR.NShape.Interfaces
{
    /// <summary>
    /// Shape bound to a number template by its id.
    /// </summary>
    public interface IIdentityNumber
    {
        ushort IdNumberTemplate { get; set; }
    }
}
