namespace SYREDOR.Forms.Structures
{
    /// <summary>
    /// One system-journal record as text.
    /// </summary>
    public struct SystemRecord
    {
        public string msg;
        public string time;
    }

    /// <summary>
    /// One alarm-journal record as text: message, protection code, fault value, the measured
    /// values at the fault and the input signals.
    /// </summary>
    public struct AlarmRecord
    {
        public string time;
        public string msg;
        public string code;
        public string type_value;
        public string Ia;
        public string Ib;
        public string Ic;
        public string I0;
        public string I1;
        public string I2;
        public string In;
        public string Ig;
        public string F;
        public string Uab;
        public string Ubc;
        public string Uca;
        public string U0;
        public string U1;
        public string U2;
        public string Un;
        public string inSignals1;
        public string inSignals2;
    }
}
