namespace SYREDOR.MR5.v70.Configuration
{
    /// <summary>
    /// Строки конфигурации МР5 v70. Первый коммит показывает только версию, которую MR5Device.Forms
    /// задаёт перед страницами v70 (70.2 для "70.20").
    /// </summary>
    public static class StringsConfig
    {
        public static double Version { get; set; }
    }
}
