namespace SYREDOR.MR600.Old.HelpClasses
{
    /// <summary>
    /// Логическое состояние
    /// </summary>
    public enum LogicState : int
    {
        /// <summary>
        /// Нет
        /// </summary>
        Нет = 0,

        /// <summary>
        /// Да
        /// </summary>
        Да = 1,

        /// <summary>
        /// Инверс
        /// </summary>
        Инверс = 2
    }
}
