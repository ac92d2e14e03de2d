/*
 * Adapts the inherited FileSharing form to the IFormView contract for the Mr7 device. It reports
 * Mr7 as its device type and itself as its class type, and gives a fixed node name and image. It
 * has no child nodes and is neither deletable nor force-shown.
 */
using System;
using System.Drawing;
using SYREDOR.Forms.FileSharing;
using SYREDOR.Interfaces;
using SYREDOR.MR7.Properties;

namespace SYREDOR.MR7.FileSharingService
{
    public class FileSharingForm : FileSharing, IFormView
    {
        public FileSharingForm()
        {
        }

        public FileSharingForm(Mr7 device) : base(device)
        {
        }

        public Type FormDevice => typeof(Mr7);

       public bool Multishow { get; private set; }

        public INodeView[] ChildNodes => new INodeView[] { };

        public Type ClassType => typeof(FileSharingForm);

        public bool Deletable => false;

        public bool ForceShow => false;

        public Image NodeImage => Resources.filecervice;
        public string NodeName => "Работа с файлами";
    }
}
