namespace SYREDOR.NShape.Interfaces
{
    /// <summary>
    /// Shape bound to two discrete inputs, each given by its base and its signal.
    /// </summary>
    public interface IDiscretsInputProp
    {
        string BaseFirst { get; set; }
        string BaseSecond { get; set; }
        string DiscretFirst { get; set; }
        string DiscretSecond { get; set; }
    }
}
