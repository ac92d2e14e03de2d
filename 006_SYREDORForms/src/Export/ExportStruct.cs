namespace SYREDOR.Forms.Export
{
    /// <summary>
    /// Which setpoint groups to export.
    /// </summary>
    public enum ExportStruct
    {
        ALL,
        GROUP1,
        GROUP2,
        GROUP3,
        GROUP4,
        GROUP5,
        GROUP6
    }

    /// <summary>
    /// Export the main group alone or the main and the reserve groups.
    /// </summary>
    public enum ExportGroup
    {
        MAIN,
        MAIN_RESERVE
    }
}
