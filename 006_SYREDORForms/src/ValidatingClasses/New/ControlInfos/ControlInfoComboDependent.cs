/*
 * Describes a combo box whose choices depend on a master selection. The supplied function is
 * called with SelectedMasterString, so changing that property changes what Items returns.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SYREDOR.Forms.ValidatingClasses.New.ColumnsInfos;
using SYREDOR.Forms.ValidatingClasses.Rules.ComboBox;

namespace SYREDOR.Forms.ValidatingClasses.New.ControlInfos
{
    public class ControlInfoComboDependent : IControlInfo
    {
        private readonly Func<string, List<string>> _funcGetItems;
        private ComboBox _control;

        public ControlInfoComboDependent(
            string selectedMasterString,
            ComboBox comboBoxDependent,
            Func<string, List<string>> funcGetItems)
        {
            _control = comboBoxDependent;
            _funcGetItems = funcGetItems;
            SelectedMasterString = selectedMasterString;
        }

        public object CurrentControl => _control;

        public ColumnsType ColumnType => ColumnsType.DEPENDENT_COMBO;

        public string SelectedMasterString { get; set; }

        /// <summary>
        /// Computed on every read, so each access calls the function again; no list is cached.
        /// </summary>
        public List<string> Items => _funcGetItems(SelectedMasterString);

        /// <summary>
        /// Also builds a new ComboBoxValidateRule on every read.
        /// </summary>
        public IValidatingRule Rule => new ComboBoxValidateRule();
    }
}
