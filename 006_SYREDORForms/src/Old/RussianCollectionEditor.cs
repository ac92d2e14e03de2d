using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows.Forms;

namespace SYREDOR.Forms.Old
{
    /// <summary>
    /// The collection editor of the property grid with a Russian caption. It takes the items by
    /// enumerating the collection (the device collections leave ICollection.CopyTo empty) and puts
    /// them back only into a list that can take them; the items themselves are edited in place.
    /// An item is listed by its text (its ToString, "Выходное реле"), as .NET's editor lists it, and
    /// the words of an array are edited as its element type.
    /// </summary>
    public class RussianCollectionEditor : CollectionEditor
    {
        public RussianCollectionEditor(Type type) : base(type)
        {
        }

        protected override CollectionForm CreateCollectionForm()
        {
            CollectionForm form = base.CreateCollectionForm();
            form.Text = "Редактор значений";
            return form;
        }

        protected override Type CreateCollectionItemType()
        {
            return this.CollectionType.IsArray ? this.CollectionType.GetElementType() : base.CreateCollectionItemType();
        }

        protected override string GetDisplayText(object value)
        {
            string text = value == null ? null : TypeDescriptor.GetConverter(value).ConvertToString(value);
            return string.IsNullOrEmpty(text) ? base.GetDisplayText(value) : text;
        }

        protected override object[] GetItems(object editValue)
        {
            return editValue is IEnumerable items ? items.Cast<object>().ToArray() : new object[0];
        }

        protected override object SetItems(object editValue, object[] value)
        {
            if (editValue is Array array && array.Length == value.Length)
            {
                value.CopyTo(array, 0);
                return array;
            }
            return editValue is IList list && !list.IsFixedSize ? base.SetItems(editValue, value) : editValue;
        }
    }
}
