// Blank placeholder images: every name below points at src/Resources/blank.png (see Resources.resx).
namespace SYREDOR.Framework.Properties
{
    using System.Drawing;
    using System.Resources;

    /// <summary>
    /// Строго типизированный класс ресурсов главного окна.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("SYREDOR.Framework.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static Bitmap project => (Bitmap)ResourceManager.GetObject("project");

        internal static Bitmap mrBig => (Bitmap)ResourceManager.GetObject("mrBig");

        internal static Bitmap rzt110 => (Bitmap)ResourceManager.GetObject("rzt110");

        internal static Bitmap mr301 => (Bitmap)ResourceManager.GetObject("mr301");

        internal static Bitmap delete => (Bitmap)ResourceManager.GetObject("delete");
    }
}
