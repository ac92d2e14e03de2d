/*
 * Presents a file-handling form for an MR761 device as a fixed entry in the navigation tree. The
 * device constructor hands the device to the inherited form. The properties return constant node
 * data: label, icon, no children, not deletable and not forced open.
 */
using System;
using System.Windows.Forms;
using SYREDOR.Devices.Structures;
using SYREDOR.Forms.FileSharing;
using SYREDOR.Devices;
using SYREDOR.Forms;
using SYREDOR.Forms.Structures;
using SYREDOR.Interfaces;

namespace SYREDOR.MR761.Version300.FilesSharing
{
    public class FilesSharingForm : SYREDOR.Forms.FileSharing.FileSharing, IFormView, INodeView
    {
        public FilesSharingForm()
        {

        }

        public FilesSharingForm(MR761 device) : base(device)
        {


        }

        public Type ClassType => typeof (FilesSharingForm);
        public bool ForceShow => false;
        public System.Drawing.Image NodeImage => SYREDOR.Forms.Properties.Resources.filecervice;
        public string NodeName => "Работа с файлами";
        public INodeView[] ChildNodes => new INodeView[] { };
        public bool Deletable => false;
        public Type FormDevice => typeof(MR761);
        /// <summary>
        /// The setter is private and nothing in this class assigns it, so this stays false.
        /// </summary>
        public bool Multishow { get; private set; }
    }
}
