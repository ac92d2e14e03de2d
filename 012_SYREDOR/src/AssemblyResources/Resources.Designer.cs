namespace AssemblyResources
{
    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCode]
    internal class Resources
    {
        private static System.Resources.ResourceManager resourceMan;
        private static System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("SYREDOR.MR550.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string BlockLib
        {
            get { return ResourceManager.GetString("BlockLib", resourceCulture); }
        }

        internal static System.Drawing.Icon config
        {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("config", resourceCulture); }
        }

        internal static System.Drawing.Bitmap copy
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("copy", resourceCulture); }
        }

        internal static System.Drawing.Bitmap cut
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("cut", resourceCulture); }
        }

        internal static System.Drawing.Bitmap delete
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("delete", resourceCulture); }
        }

        internal static System.Drawing.Bitmap filenew
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("filenew", resourceCulture); }
        }

        internal static System.Drawing.Bitmap fileopen
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("fileopen", resourceCulture); }
        }

        internal static System.Drawing.Bitmap fileopenproject
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("fileopenproject", resourceCulture); }
        }

        internal static System.Drawing.Bitmap filesave
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("filesave", resourceCulture); }
        }

        internal static System.Drawing.Bitmap filesaveproject
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("filesaveproject", resourceCulture); }
        }

        internal static System.Drawing.Bitmap go
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("go", resourceCulture); }
        }

        internal static System.Drawing.Bitmap ja
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("ja", resourceCulture); }
        }

        internal static System.Drawing.Bitmap js
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("js", resourceCulture); }
        }

        internal static System.Drawing.Icon measuring
        {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("measuring", resourceCulture); }
        }

        internal static System.Drawing.Bitmap mr100
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("mr100", resourceCulture); }
        }

        internal static string MR550AJ
        {
            get { return ResourceManager.GetString("MR550AJ", resourceCulture); }
        }

        internal static string MR550AllV1_XX
        {
            get { return ResourceManager.GetString("MR550AllV1_XX", resourceCulture); }
        }

        internal static string MR550MainV1_XX
        {
            get { return ResourceManager.GetString("MR550MainV1_XX", resourceCulture); }
        }

        internal static string MR550SJ
        {
            get { return ResourceManager.GetString("MR550SJ", resourceCulture); }
        }

        internal static System.Drawing.Bitmap openfromdevicebmp
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("openfromdevicebmp", resourceCulture); }
        }

        internal static System.Drawing.Icon oscilloscope
        {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("oscilloscope", resourceCulture); }
        }

        internal static System.Drawing.Icon programming
        {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("programming", resourceCulture); }
        }

        internal static System.Drawing.Bitmap resize1
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("resize1", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Wire
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Wire", resourceCulture); }
        }

        internal static System.Drawing.Bitmap zoomin
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("zoomin", resourceCulture); }
        }

        internal static System.Drawing.Bitmap zoomout
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("zoomout", resourceCulture); }
        }
    }
}
