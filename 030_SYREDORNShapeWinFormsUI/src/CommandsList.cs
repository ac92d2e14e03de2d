// Written for the build: the signal lists of the display editor's dialogs (ListForm, CommandsPropsForm)
// and of the graphics-scheme structures (028 ElementsGE). Only Bases is known from the first commit; the
// device's signal names that fill the other lists are not in it, and the dialogs select entry 0 of them,
// so their entries are named by their number: 64 per base (ElementsGE holds 64 discrete inputs) and 24
// analog signals (its 24 analog inputs).
using System.Collections.Generic;
using SYREDOR.Devices;

namespace SYREDOR.NShape.WinFormsUI
{
    /// <summary>
    /// Signal lists of the connected device. The index of a base in Bases is the number stored for it
    /// (028 ElementsGE.SetBDNumber), and InitInList of the dialogs maps that index to RelaysSignals,
    /// Faults, Parameters and Gooses in this order.
    /// </summary>
    public static class CommandsList
    {
        public static List<string> Bases { get; } = new List<string> { "Битовых величин", "Неисправностей", "Параметров", "Входных GOOSE" };

        public static List<string> RelaysSignals { get; } = NumberedTexts.List(64);

        public static List<string> Faults { get; } = NumberedTexts.List(64);

        public static List<string> Parameters { get; } = NumberedTexts.List(64);

        public static List<string> Gooses { get; } = NumberedTexts.List(64);

        public static List<string> AnalogSignals { get; } = NumberedTexts.List(24);

        /// <summary>
        /// Device whose lists these are; set by the device before its pages are built.
        /// </summary>
        public static DeviceInfo Info { get; private set; }

        public static void InitDeviceInfo(DeviceInfo info)
        {
            Info = info;
        }
    }
}
