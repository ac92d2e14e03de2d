using System;
using System.Collections.Generic;

namespace SYREDOR.Forms.ValidatingClasses.Rules.ComboBox
{
    /// <summary>
    /// Rule of a combo box: the text must be one of its items (case ignored).
    /// </summary>
    public class ComboBoxValidateRule : IValidatingRule
    {
        /// <summary>
        /// Index of the item that matches the text, -1 when none does.
        /// </summary>
        public int IsValid(string text, List<string> items)
        {
            return items.FindIndex(item => string.Equals(item, text?.Trim(), StringComparison.CurrentCultureIgnoreCase));
        }

        public object Parse(string value) => value;
        public object Min => null;
        public object Max => null;

        public bool IsValid(string value) => value != Validator.UNKNOWN;

        /// <summary>
        /// Blocks punctuation; letters, digits, spaces and control keys pass.
        /// </summary>
        public bool IsValidKey(char key)
        {
            return !(char.IsLetterOrDigit(key) || char.IsWhiteSpace(key) || char.IsControl(key));
        }

        public string ErrorMessage => "Значение отсутствует в списке";
    }
}
