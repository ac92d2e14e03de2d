/*
 * Binds the shared diagram designer form to MRUniversal; both constructors pass straight through,
 * and FormDevice reports the device type.
 */
using System;
using SYREDOR.Forms.DevicePages;

namespace SYREDOR.MRUNIVERSAL.GraphSchemeEditor
{
    /// <summary>
    /// Редактор графического меню МР (DiagramDesignerBaseForm)
    /// </summary>
    public class DiagramDesignerMainForm : DiagramDesignerBaseForm
    {
        public DiagramDesignerMainForm() { }

        public DiagramDesignerMainForm(MRUniversal device) : base(device) { }

        public override Type FormDevice => typeof(MRUniversal);
    }
}
