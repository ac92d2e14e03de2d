/*
 * Page for the МР801LDP graphic-menu editor: it hands the device to DiagramDesignerBaseForm and
 * binds the page to Mr7LDP.
 */
using System;
using SYREDOR.Forms.DevicePages;

namespace SYREDOR.MR7LDP.GraphSchemeEditor
{
    /// <summary>
    /// Редактор графического меню МР801LDP (DiagramDesignerBaseForm)
    /// </summary>
    public class DiagramDesignerMainForm : DiagramDesignerBaseForm
    {
        public DiagramDesignerMainForm() { }

        public DiagramDesignerMainForm(Mr7LDP device) : base(device) { }

        public override Type FormDevice => typeof(Mr7LDP);
    }
}
