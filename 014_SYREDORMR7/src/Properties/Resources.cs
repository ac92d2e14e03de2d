using System.Drawing;

namespace SYREDOR.MR7.Properties
{
    /// <summary>
    /// Ресурсы МР801. The first commit has no resource file for this assembly; its one image,
    /// filecervice, is the one 006 holds under the same name.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap filecervice => SYREDOR.Forms.Properties.Resources.filecervice;
    }
}
