/*
 * Puts the shared FileSharing page into the MR5 device tree by implementing IFormView with fixed
 * answers: no child nodes, and Multishow, Deletable and ForceShow all false.
 */
using System;
using System.Drawing;
using SYREDOR.Forms.FileSharing;
using SYREDOR.Interfaces;

namespace SYREDOR.MR5
{
    /// <summary>
    /// Работа с файлами МР5 на общей странице FileSharing (как у МР7)
    /// </summary>
    public class FileSharingForm : FileSharing, IFormView
    {
        public FileSharingForm()
        {
        }

        public FileSharingForm(MR5Device device) : base(device)
        {
        }

        public Type FormDevice => typeof(MR5Device);

        public bool Multishow => false;

        /// <summary>
        /// Each get returns a new empty array.
        /// </summary>
        public INodeView[] ChildNodes => new INodeView[] { };

        public Type ClassType => typeof(FileSharingForm);

        public bool Deletable => false;

        public bool ForceShow => false;

        public Image NodeImage => SYREDOR.Forms.Properties.Resources.filecervice;

        public string NodeName => "Работа с файлами";
    }
}
