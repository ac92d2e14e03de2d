/*
 * Carries a port number's old and new values for event handlers; both are set once in the
 * constructor and cannot change.
 */
using System;

namespace SYREDOR.Devices
{
    public class PortNumberChangedEventArgs : EventArgs
    {
        public int OldNumber { get; }
        public int NewNumber { get; }

        public PortNumberChangedEventArgs( int oldValue, int newValue )
        {
            this.OldNumber = oldValue;
            this.NewNumber = newValue;
        }
    }
}
