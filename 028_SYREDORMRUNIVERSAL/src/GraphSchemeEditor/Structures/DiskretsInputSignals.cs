/*
 * Pairs a base name with a signal name, both as display strings, for one discrete input of the
 * scheme.
 */
namespace SYREDOR.MRUNIVERSAL.GraphSchemeEditor.Structures
{
    public struct DiskretsInputSignals
    {
        public string NumberBD { get; }
        public string DiskretsSignals { get; }

        public DiskretsInputSignals(string numberBd, string diskretsSignals)
        {
            this.NumberBD = numberBd;
            this.DiskretsSignals = diskretsSignals;
        }
    }
}
