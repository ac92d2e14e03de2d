namespace SYREDOR.Framework.BusinessLogic
{
    /// <summary>
    /// Обработчик события добавления устройства в дерево
    /// </summary>
    /// <param name="e">Данные для обработчика</param>
    public delegate void DeviceAddHandler(DeviceAddEventArgs e);
}
