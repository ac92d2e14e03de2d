/*
 * Gives the picon bitmap from the "SYREDOR.CS.Resources" resource set through one shared
 * ResourceManager.
 */
using System.Drawing;
using System.Resources;

namespace AssemblyResourses
{
    /// <summary>
    /// Картинки сборки ТЦС100 (Resources.resx)
    /// </summary>
    internal class Resources
    {
        private static readonly ResourceManager ResourceManager = new ResourceManager("SYREDOR.CS.Resources", typeof(Resources).Assembly);

        /// <summary>
        /// Each access looks the object up again; a missing resource gives null.
        /// </summary>
        internal static Bitmap picon => (Bitmap)ResourceManager.GetObject("picon");
    }
}
