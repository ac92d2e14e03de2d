using System;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace SYREDOR.Forms.Old
{
    /// <summary>
    /// The collection editor of the property grid with a Russian caption.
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
    }
}
