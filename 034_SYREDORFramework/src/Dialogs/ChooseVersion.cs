/*
 * Dialog with one fixed drop-down of the given versions that preselects the last one. Vers returns
 * the selected text, or an empty string when the list was empty.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace SYREDOR.Framework
{
    /// <summary>
    /// Выбор версии устройства, когда её не удалось прочитать
    /// </summary>
    public class ChooseVersion : DialogBase
    {
        private readonly ComboBox _versions;

        public ChooseVersion(List<string> versions, string deviceName) : base("Выбор версии " + deviceName)
        {
            _versions = AddField("Версия", new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList });
            _versions.Items.AddRange(versions.ToArray());
            if (_versions.Items.Count != 0)
            {
                // For versions {"1.0","2.0"} index 1 preselects "2.0"; an empty list leaves
                // nothing selected, which Vers turns into an empty string.
                _versions.SelectedIndex = _versions.Items.Count - 1;
            }
        }

        /// <summary>
        /// Выбранная версия
        /// </summary>
        public string Vers => _versions.SelectedItem as string ?? string.Empty;
    }
}
