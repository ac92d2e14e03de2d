/*
 * Holds four more addresses, each as a _lo and _hi ushort pair: _gatewayip1, _gatewayip2,
 * _sntpiprez and _ipdiag. Every word is exposed as two byte-sized properties, so each address
 * becomes four bound values. The binding indices 0–15 are consecutive and follow the field layout
 * order. The class keeps no other state and does no validation. Byte values are read and written
 * only through Common.GetBits and Common.SetBits.
 */
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.ValidatingClasses;
using Unicon.Common.Connection;

namespace SYREDOR.MRUNIVERSAL.Configuration.Structures.ConfigSystem
{
    public class ConfigNetAddStruct : StructBase
    {
        /// <summary>
        /// Layout indices 0–7 fix the word order: _gatewayip1, _gatewayip2, _sntpiprez, then
        /// _ipdiag, with the low word before the high word in each pair.
        /// </summary>
        [Layout(0)] private ushort _gatewayip1_lo;
        [Layout(1)] private ushort _gatewayip1_hi;
        [Layout(2)] private ushort _gatewayip2_lo;
        [Layout(3)] private ushort _gatewayip2_hi;
        [Layout(4)] private ushort _sntpiprez_lo;
        [Layout(5)] private ushort _sntpiprez_hi;
        [Layout(6)] private ushort _ipdiag_lo;
        [Layout(7)] private ushort _ipdiag_hi;

        [BindingProperty(0)]
        public ushort GatewayIp1Lo1
        {
            // Low byte: bits 0–7 are read in place, so _gatewayip1_lo = 0x010A gives 0x0A = 10.
            get { return Common.GetBits(this._gatewayip1_lo, 0, 1, 2, 3, 4, 5, 6, 7); }
            // SetBits gets the current word, so the high byte set through GatewayIp1Lo2 is not
            // lost when the low byte changes.
            set { this._gatewayip1_lo = Common.SetBits(this._gatewayip1_lo, value, 0, 1, 2, 3, 4, 5, 6, 7); }
        }

        [BindingProperty(1)]
        public ushort GatewayIp1Lo2
        {
            // High byte: the masked bits stay at positions 8–15, so the getter shifts right by 8.
            // The word 0x010A masks to 0x0100 and returns 1.
            get { return (ushort) (Common.GetBits(this._gatewayip1_lo, 8, 9, 10, 11, 12, 13, 14, 15) >> 8); }
            set { this._gatewayip1_lo = Common.SetBits(this._gatewayip1_lo, value, 8, 9, 10, 11, 12, 13, 14, 15); }
        }

        [BindingProperty(2)]
        public ushort GatewayIp1Hi1
        {
            get { return Common.GetBits(this._gatewayip1_hi, 0, 1, 2, 3, 4, 5, 6, 7); }
            set { this._gatewayip1_hi = Common.SetBits(this._gatewayip1_hi, value, 0, 1, 2, 3, 4, 5, 6, 7); }
        }

        [BindingProperty(3)]
        public ushort GatewayIp1Hi2
        {
            get { return (ushort) (Common.GetBits(this._gatewayip1_hi, 8, 9, 10, 11, 12, 13, 14, 15) >> 8); }
            set { this._gatewayip1_hi = Common.SetBits(this._gatewayip1_hi, value, 8, 9, 10, 11, 12, 13, 14, 15); }
        }

        [BindingProperty(4)]
        public ushort GatewayIpLo1
        {
            // The second gateway's properties are named GatewayIpLo1 through GatewayIpHi2, without
            // a 2, but they read and write _gatewayip2_lo and _gatewayip2_hi.
            get { return Common.GetBits(this._gatewayip2_lo, 0, 1, 2, 3, 4, 5, 6, 7); }
            set { this._gatewayip2_lo = Common.SetBits(this._gatewayip2_lo, value, 0, 1, 2, 3, 4, 5, 6, 7); }
        }

        [BindingProperty(5)]
        public ushort GatewayIpLo2
        {
            get { return (ushort) (Common.GetBits(this._gatewayip2_lo, 8, 9, 10, 11, 12, 13, 14, 15) >> 8); }
            set { this._gatewayip2_lo = Common.SetBits(this._gatewayip2_lo, value, 8, 9, 10, 11, 12, 13, 14, 15); }
        }

        [BindingProperty(6)]
        public ushort GatewayIpHi1
        {
            get { return Common.GetBits(this._gatewayip2_hi, 0, 1, 2, 3, 4, 5, 6, 7); }
            set { this._gatewayip2_hi = Common.SetBits(this._gatewayip2_hi, value, 0, 1, 2, 3, 4, 5, 6, 7); }
        }

        [BindingProperty(7)]
        public ushort GatewayIpHi2
        {
            get { return (ushort) (Common.GetBits(this._gatewayip2_hi, 8, 9, 10, 11, 12, 13, 14, 15) >> 8); }
            set { this._gatewayip2_hi = Common.SetBits(this._gatewayip2_hi, value, 8, 9, 10, 11, 12, 13, 14, 15); }
        }

        [BindingProperty(8)]
        public ushort SntpIpRezLo1
        {
            // _sntpiprez uses the same byte split and is bound at indices 8–11.
            get { return Common.GetBits(this._sntpiprez_lo, 0, 1, 2, 3, 4, 5, 6, 7); }
            set { this._sntpiprez_lo = Common.SetBits(this._sntpiprez_lo, value, 0, 1, 2, 3, 4, 5, 6, 7); }
        }

        [BindingProperty(9)]
        public ushort SntpIpRezLo2
        {
            get { return (ushort) (Common.GetBits(this._sntpiprez_lo, 8, 9, 10, 11, 12, 13, 14, 15) >> 8); }
            set { this._sntpiprez_lo = Common.SetBits(this._sntpiprez_lo, value, 8, 9, 10, 11, 12, 13, 14, 15); }
        }

        [BindingProperty(10)]
        public ushort SntpIpRezHi1
        {
            get { return Common.GetBits(this._sntpiprez_hi, 0, 1, 2, 3, 4, 5, 6, 7); }
            set { this._sntpiprez_hi = Common.SetBits(this._sntpiprez_hi, value, 0, 1, 2, 3, 4, 5, 6, 7); }
        }

        [BindingProperty(11)]
        public ushort SntpIpRezHi2
        {
            get { return (ushort) (Common.GetBits(this._sntpiprez_hi, 8, 9, 10, 11, 12, 13, 14, 15) >> 8); }
            set { this._sntpiprez_hi = Common.SetBits(this._sntpiprez_hi, value, 8, 9, 10, 11, 12, 13, 14, 15); }
        }

        [BindingProperty(12)]
        public ushort IpDiagLo1
        {
            // _ipdiag uses the same byte split and is bound at indices 12–15, the last in this
            // block.
            get { return Common.GetBits(this._ipdiag_lo, 0, 1, 2, 3, 4, 5, 6, 7); }
            set { this._ipdiag_lo = Common.SetBits(this._ipdiag_lo, value, 0, 1, 2, 3, 4, 5, 6, 7); }
        }

        [BindingProperty(13)]
        public ushort IpDiagLo2
        {
            get { return (ushort) (Common.GetBits(this._ipdiag_lo, 8, 9, 10, 11, 12, 13, 14, 15) >> 8); }
            set { this._ipdiag_lo = Common.SetBits(this._ipdiag_lo, value, 8, 9, 10, 11, 12, 13, 14, 15); }
        }

        [BindingProperty(14)]
        public ushort IpDiagHi1
        {
            get { return Common.GetBits(this._ipdiag_hi, 0, 1, 2, 3, 4, 5, 6, 7); }
            set { this._ipdiag_hi = Common.SetBits(this._ipdiag_hi, value, 0, 1, 2, 3, 4, 5, 6, 7); }
        }

        [BindingProperty(15)]
        public ushort IpDiagHi2
        {
            get { return (ushort) (Common.GetBits(this._ipdiag_hi, 8, 9, 10, 11, 12, 13, 14, 15) >> 8); }
            set { this._ipdiag_hi = Common.SetBits(this._ipdiag_hi, value, 8, 9, 10, 11, 12, 13, 14, 15); }
        }
    }
}
