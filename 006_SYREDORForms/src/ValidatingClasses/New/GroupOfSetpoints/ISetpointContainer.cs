namespace SYREDOR.Forms.ValidatingClasses.New.GroupOfSetpoints
{
    /// <summary>
    /// A record made of setpoint groups (main, reserve, ...).
    /// </summary>
    public interface ISetpointContainer<T>
    {
        T[] Setpoints { get; set; }
    }
}
