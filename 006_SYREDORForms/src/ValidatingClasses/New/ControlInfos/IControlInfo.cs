using SYREDOR.Forms.ValidatingClasses.New.ColumnsInfos;

namespace SYREDOR.Forms.ValidatingClasses.New.ControlInfos
{
    /// <summary>
    /// A column description bound to its control (a Control, a ComboBox[] or an IValidator).
    /// </summary>
    public interface IControlInfo : IColumnInfo
    {
        object CurrentControl { get; }
    }
}
