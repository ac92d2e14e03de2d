/*
 * Describes a multi-select combo column. It keeps the given item list and the enabled flags passed
 * as params, fixes the type to MULTI_COMBO and attaches its own ComboBoxValidateRule.
 */
using System.Collections.Generic;
using SYREDOR.Forms.ValidatingClasses.New;
using SYREDOR.Forms.ValidatingClasses.Rules.ComboBox;

namespace SYREDOR.Forms.ValidatingClasses.New.ColumnsInfos
{
    public class ColumnInfoMultiCombo : IColumnInfo
    {
        /// <summary>
        /// With no flags passed, Enabled is an empty array rather than null.
        /// </summary>
        public ColumnInfoMultiCombo(List<string> items, params bool[] enabled)
        {
            Items = items;
            Enabled = enabled;
            ColumnType = ColumnsType.MULTI_COMBO;
            Rule = new ComboBoxValidateRule();
        }

        public bool[] Enabled { get; }
        public ColumnsType ColumnType { get; }
        public List<string> Items { get; }
        public IValidatingRule Rule { get; }
    }
}
