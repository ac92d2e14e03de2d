namespace SYREDOR.MR600.Old.HelpClasses
{
    /// <summary>
    /// Коэффициент защиты
    /// </summary>
    public enum ConstraintKoefficient : int
    {
        /// <summary>
        /// 25600
        /// </summary>
        K_25600 = 25600,
        /// <summary>
        /// 10000
        /// </summary>
        K_10000 = 10000,
        /// <summary>
        /// 4000
        /// </summary>
        K_4000 = 4000,
        /// <summary>
        /// 500
        /// </summary>
        K_500 = 500,
        /// <summary>
        /// Не определён
        /// </summary>
        K_Undefine = 501
    }
}
