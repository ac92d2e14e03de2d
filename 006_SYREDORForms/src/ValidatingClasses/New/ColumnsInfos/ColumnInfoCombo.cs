/*
 * Describes a combo-box column: its items, its kind (COMBO unless the caller passes another) and a
 * combo rule; a dictionary of texts becomes the item list sorted by key.
 */
using System.Collections.Generic;
using System.Linq;
using SYREDOR.Forms.ValidatingClasses.Rules.ComboBox;

namespace SYREDOR.Forms.ValidatingClasses.New.ColumnsInfos
{
    public class ColumnInfoCombo : IColumnInfo
    {
        public ColumnInfoCombo(List<string> items, ColumnsType columnType = ColumnsType.COMBO)
        {
            this.Items = items;
            this.ColumnType = columnType;
            // Each column gets its own rule instance.
            this.Rule = new ComboBoxValidateRule();
        }

        /// <summary>
        /// The dictionary texts in key order make the list.
        /// </summary>
        public ColumnInfoCombo(Dictionary<ushort, string> items) : this(items.OrderBy(pair => pair.Key).Select(pair => pair.Value).ToList())
        {
        }

        public ColumnsType ColumnType { get; }
        public List<string> Items { get; }
        public IValidatingRule Rule { get; }
    }
}
