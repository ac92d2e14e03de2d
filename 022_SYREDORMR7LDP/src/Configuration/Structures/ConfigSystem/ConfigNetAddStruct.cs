/*
 * Holds four values, each stored as a lo word and a hi word, and exposes each 8-bit half of every
 * word as its own bindable property, giving sixteen properties for eight words. Getters take bits
 * 0 to 7 or bits 8 to 15 of one word through Common.GetBits. The getters for bits 8 to 15 also
 * shift the result right by 8. Setters pass the current word, the new value and the same bit list
 * to Common.SetBits, and store the word it returns. A write to one half therefore starts from the
 * word as it stands, and the other half's bits come from that word.
 */
using Unicon.Common.Connection;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;

namespace SYREDOR.MR7LDP.Configuration.Structures.ConfigSystem
{
    public class ConfigNetAddStruct : StructBase
    {
        #region [Private fields]
        /// <summary>
        /// The words come in lo/hi pairs, one pair per value: Layout 0–1, 2–3, 4–5 and 6–7.
        /// </summary>
        [Layout(0)] private ushort _gatewayip1_lo;
        [Layout(1)] private ushort _gatewayip1_hi;
        [Layout(2)] private ushort _gatewayip2_lo;
        [Layout(3)] private ushort _gatewayip2_hi;
        [Layout(4)] private ushort _sntpiprez_lo;
        [Layout(5)] private ushort _sntpiprez_hi;
        [Layout(6)] private ushort _ipdiag_lo;
        [Layout(7)] private ushort _ipdiag_hi;
        #endregion

        #region [Public Properties]
        /// <summary>
        /// BindingProperty indices 0 to 15 follow the field order, two per word, with bits 0 to 7
        /// first.
        /// </summary>
        [BindingProperty(0)]
        public ushort GatewayIp1Lo1
        {
            // A low-half getter reads bits 0 to 7 directly, so a word of 0xC0A8 gives 0xA8, which
            // is 168.
            get { return Common.GetBits(this._gatewayip1_lo, 0, 1, 2, 3, 4, 5, 6, 7); }
            set { this._gatewayip1_lo = Common.SetBits(this._gatewayip1_lo, value, 0, 1, 2, 3, 4, 5, 6, 7); }
        }
        [BindingProperty(1)]
        public ushort GatewayIp1Lo2
        {
            // The shift moves bits 8 to 15 down into the low byte, so a word of 0xC0A8 gives 0xC0,
            // which is 192.
            get { return (ushort)(Common.GetBits(this._gatewayip1_lo, 8, 9, 10, 11, 12, 13, 14, 15) >> 8); }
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
            get { return (ushort)(Common.GetBits(this._gatewayip1_hi, 8, 9, 10, 11, 12, 13, 14, 15) >> 8); }
            set { this._gatewayip1_hi = Common.SetBits(this._gatewayip1_hi, value, 8, 9, 10, 11, 12, 13, 14, 15); }
        }
        [BindingProperty(4)]
        public ushort GatewayIpLo1
        {
            // GatewayIpLo1 to GatewayIpHi2 read and write the second pair, _gatewayip2_lo and
            // _gatewayip2_hi, at indices 4 to 7, even though their names have no 2.
            get { return Common.GetBits(this._gatewayip2_lo, 0, 1, 2, 3, 4, 5, 6, 7); }
            set { this._gatewayip2_lo = Common.SetBits(this._gatewayip2_lo, value, 0, 1, 2, 3, 4, 5, 6, 7); }
        }
        [BindingProperty(5)]
        public ushort GatewayIpLo2
        {
            get { return (ushort)(Common.GetBits(this._gatewayip2_lo, 8, 9, 10, 11, 12, 13, 14, 15) >> 8); }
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
            get { return (ushort)(Common.GetBits(this._gatewayip2_hi, 8, 9, 10, 11, 12, 13, 14, 15) >> 8); }
            set { this._gatewayip2_hi = Common.SetBits(this._gatewayip2_hi, value, 8, 9, 10, 11, 12, 13, 14, 15); }
        }
        [BindingProperty(8)]
        public ushort SntpIpRezLo1
        {
            // SntpIpRezLo1 to SntpIpRezHi2 cover the _sntpiprez pair at binding indices 8 to 11.
            get { return Common.GetBits(this._sntpiprez_lo, 0, 1, 2, 3, 4, 5, 6, 7); }
            set { this._sntpiprez_lo = Common.SetBits(this._sntpiprez_lo, value, 0, 1, 2, 3, 4, 5, 6, 7); }
        }
        [BindingProperty(9)]
        public ushort SntpIpRezLo2
        {
            get { return (ushort)(Common.GetBits(this._sntpiprez_lo, 8, 9, 10, 11, 12, 13, 14, 15) >> 8); }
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
            get { return (ushort)(Common.GetBits(this._sntpiprez_hi, 8, 9, 10, 11, 12, 13, 14, 15) >> 8); }
            set { this._sntpiprez_hi = Common.SetBits(this._sntpiprez_hi, value, 8, 9, 10, 11, 12, 13, 14, 15); }
        }
        [BindingProperty(12)]
        public ushort IpDiagLo1
        {
            // The IpDiag properties cover the last pair, at binding indices 12 to 15 and Layout 6
            // to 7.
            get { return Common.GetBits(this._ipdiag_lo, 0, 1, 2, 3, 4, 5, 6, 7); }
            set { this._ipdiag_lo = Common.SetBits(this._ipdiag_lo, value, 0, 1, 2, 3, 4, 5, 6, 7); }
        }
        [BindingProperty(13)]
        public ushort IpDiagLo2
        {
            get { return (ushort)(Common.GetBits(this._ipdiag_lo, 8, 9, 10, 11, 12, 13, 14, 15) >> 8); }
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
            get { return (ushort)(Common.GetBits(this._ipdiag_hi, 8, 9, 10, 11, 12, 13, 14, 15) >> 8); }
            set { this._ipdiag_hi = Common.SetBits(this._ipdiag_hi, value, 8, 9, 10, 11, 12, 13, 14, 15); }
        }
        #endregion [Public Properties]
    }
}
