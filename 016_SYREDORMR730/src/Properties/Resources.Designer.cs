namespace SYREDOR.MR730.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SYREDOR.MR730.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static global::System.Drawing.Icon config
        {
            get
            {
                object obj = ResourceManager.GetObject("config", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap ja
        {
            get
            {
                object obj = ResourceManager.GetObject("ja", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap js
        {
            get
            {
                object obj = ResourceManager.GetObject("js", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Icon measuring
        {
            get
            {
                object obj = ResourceManager.GetObject("measuring", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap mr100
        {
            get
            {
                object obj = ResourceManager.GetObject("mr100", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static string MR730Main
        {
            get
            {
                return ResourceManager.GetString("MR730Main", resourceCulture);
            }
        }

        internal static string MR730Res
        {
            get
            {
                return ResourceManager.GetString("MR730Res", resourceCulture);
            }
        }

        internal static global::System.Drawing.Icon oscilloscope
        {
            get
            {
                object obj = ResourceManager.GetObject("oscilloscope", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
    }
}
