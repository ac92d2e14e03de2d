/*
 * Graphic menu editor page: DiagramDesignerBaseForm does the work with the given device, and
 * FormDevice ties the page to Mr7.
 */
using System;
using SYREDOR.Forms.DevicePages;

namespace SYREDOR.MR7.GraphSchemeEditor
{
    /// <summary>
    /// Редактор графического меню МР801 (DiagramDesignerBaseForm)
    /// </summary>
    public class DiagramDesignerMainForm : DiagramDesignerBaseForm
    {
        public DiagramDesignerMainForm() { }

        public DiagramDesignerMainForm(Mr7 device) : base(device) { }

        public override Type FormDevice => typeof(Mr7);
    }
}
