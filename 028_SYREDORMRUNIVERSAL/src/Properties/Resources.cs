using System.Drawing;
using R = SYREDOR.Forms.Properties.Resources;

namespace SYREDOR.MRUNIVERSAL.Properties
{
    /// <summary>
    /// Ресурсы МР7хх. The first commit has no resource file for this assembly; its images are the
    /// ones 006 holds under the same (or the nearest) name. The block library (BlockLib) is not in
    /// the first commit: null gives the logic editor the shared library of 002 (LibraryBox).
    /// </summary>
    internal static class Resources
    {
        internal static string BlockLib => null;
        internal static Bitmap startemul => R.startEmul;
        internal static Bitmap openfromdevice => R.OpenFromDeviceBmp;
        internal static Bitmap go => R.go;
        internal static Bitmap stop => R.stop;
        internal static Bitmap stop1 => R.stop1;
        internal static Bitmap filenew => R.filenew;
        internal static Bitmap fileopen => R.fileopen;
        internal static Bitmap fileopenproject => R.fileopenproject;
        internal static Bitmap filesave => R.filesave;
        internal static Bitmap filesaveproject => R.filesaveproject;
        internal static Bitmap print => R.print;
        internal static Bitmap undo => R.undo;
        internal static Bitmap redo => R.redo;
        internal static Bitmap cut => R.cut;
        internal static Bitmap copy => R.copy;
        internal static Bitmap paste => R.paste;
        internal static Bitmap compileanddownload => R.compileanddownload;
        internal static Bitmap resize1 { get; } = new Bitmap(16, 16);
        internal static Icon calculator => R.calculator;
        internal static Icon programming => R.programming;
        internal static Icon emulation => R.emulation;
        internal static Bitmap graphicMenu { get; } = new Bitmap(16, 16);
    }
}
