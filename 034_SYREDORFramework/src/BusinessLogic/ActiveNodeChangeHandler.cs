namespace SYREDOR.Framework.BusinessLogic
{
    /// <summary>
    /// обработчик смены активного узла
    /// </summary>
    public delegate void ActiveNodeChangedHandler(ActiveNodeChangedEventArgs e);
}
