using System.Collections.Generic;

namespace SYREDOR.Forms.ValidatingClasses.New.ColumnsInfos
{
    /// <summary>
    /// A check box column: no list, no rule.
    /// </summary>
    public class ColumnInfoCheck : IColumnInfo
    {
        public ColumnsType ColumnType => ColumnsType.CHEACK;
        public List<string> Items => null;
        public IValidatingRule Rule => null;
    }
}
