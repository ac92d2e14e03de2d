/*
 * Presents the shared file-exchange form as a node of an MRUniversal device. The constructor hands
 * the device up as a Device, and the properties report fixed node metadata: no children, not
 * deletable, not forced open, and a fixed image and name.
 */
namespace SYREDOR.MRUNIVERSAL.FileSharingService
{
    using System;
    using System.Drawing;
    using SYREDOR.Forms.FileSharing;
    using SYREDOR.Interfaces;
    using SYREDOR.Devices;

    public class FileSharingForm : FileSharing, IFormView, INodeView
    {
        #region [Ctor's]

        /// <summary>
        /// Calls the base default constructor, so no device is attached.
        /// </summary>
        public FileSharingForm()
        {
        }

        public FileSharingForm(MRUniversal device) : base((Device)device)
        {
            
        }
        #endregion //[Ctor's]

        #region [Properties]
        /// <summary>
        /// This ties the form to the MRUniversal device type.
        /// </summary>
        public Type FormDevice
        {
            get
            {
                return typeof(MRUniversal);
            }
        }

        /// <summary>
        /// The setter is private and nothing in the class assigns it, so it reads false.
        /// </summary>
        public bool Multishow { get; private set; }

        public INodeView[] ChildNodes
        {
            // Returns a new empty array on each call; the node never has children.
            get { return new INodeView[0]; }
        }

        public Type ClassType
        {
            get { return typeof(FileSharingForm); }
        }

        public bool Deletable
        {
            get { return false; }
        }

        public bool ForceShow
        {
            get { return false; }
        }

        public Image NodeImage
        {
            // The node image comes from the shared forms resources, not from this assembly.
            get { return Forms.Properties.Resources.filecervice; }
        }

        public string NodeName
        {
            get
            {
                return "Работа с файлами";
            }
        }
        #endregion [Properties]
    }
}
