using System.Collections.Generic;

namespace SYREDOR.Forms.ValidatingClasses.New.ColumnsInfos
{
    /// <summary>
    /// Kind of a column or control bound to a property. CHEACK is the check box.
    /// </summary>
    public enum ColumnsType
    {
        COLOR,
        VALIDATOR,
        CHEACK,
        COMBO,
        COMBO_MASTER,
        DEPENDENT_COMBO,
        MULTI_COMBO,
        TEXT,
        UPDOWNTEXT
    }

    /// <summary>
    /// How one property is shown: its kind, the list of a combo, the rule of a text.
    /// </summary>
    public interface IColumnInfo : IDataInfo
    {
        ColumnsType ColumnType { get; }
        List<string> Items { get; }
        IValidatingRule Rule { get; }
    }
}
