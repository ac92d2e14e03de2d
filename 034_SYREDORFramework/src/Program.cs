using System;
using System.IO;
using System.Windows.Forms;
using SYREDOR.Devices;
using Unicon.CompositionRoot;

namespace SYREDOR.Framework
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            // DllLoader reads Devices/ and writes cache.xml relative to the current directory.
            Directory.SetCurrentDirectory(Application.StartupPath);
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // The services MenuManager and Device resolve: IRtuConnectionService, IDataProviderFactory.
            Bootstrapper.Register();
            DllLoader.LoadDllData();
            Application.Run(new Framework());
        }
    }
}
