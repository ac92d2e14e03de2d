/*
 * Presents a ten-word network block as bindable properties. Each of ip_lo, ip_hi, ip2_lo, ip2_hi,
 * sntpip_lo and sntpip_hi is split into a low-byte and a high-byte property, giving four
 * byte-sized parts per address. period is passed through unchanged. config, config2 and timezone
 * are decoded as bit groups into text. Several properties share config, so each of their setters
 * passes the current word along and changes only its own bits.
 */
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.ValidatingClasses;
using Unicon.Common.Connection;

namespace SYREDOR.MRUNIVERSAL.Configuration.Structures.ConfigSystem
{
    public class ConfigIpStruct : StructBase
    {
        [Layout(0)] private ushort ip_lo;
        [Layout(1)] private ushort ip_hi;
        [Layout(2)] private ushort sntpip_lo;
        [Layout(3)] private ushort sntpip_hi;
        [Layout(4)] private ushort config;
        [Layout(5)] private ushort ip2_lo;
        [Layout(6)] private ushort ip2_hi;
        [Layout(7)] private ushort config2;
        [Layout(8)] private ushort period;
        [Layout(9)] private ushort timezone;

        [BindingProperty(0)]
        public ushort Ip1Lo1
        {
            // Bits 0–7 already sit at the bottom of the word, so no shift is needed. For ip_lo =
            // 0xA8C0 this returns 0xC0 = 192.
            get { return Common.GetBits(this.ip_lo, 0, 1, 2, 3, 4, 5, 6, 7); }
            set { this.ip_lo = Common.SetBits(this.ip_lo, value, 0, 1, 2, 3, 4, 5, 6, 7); }
        }

        [BindingProperty(1)]
        public ushort Ip1Lo2
        {
            // GetBits leaves the high byte in place, so the result is shifted right by 8 to land
            // in 0–255. For ip_lo = 0xA8C0 the mask gives 0xA800 and the shift yields 0xA8 = 168.
            get { return (ushort) (Common.GetBits(this.ip_lo, 8, 9, 10, 11, 12, 13, 14, 15) >> 8); }
            set { this.ip_lo = Common.SetBits(this.ip_lo, value, 8, 9, 10, 11, 12, 13, 14, 15); }
        }

        [BindingProperty(2)]
        public ushort Ip1Hi1
        {
            get { return Common.GetBits(this.ip_hi, 0, 1, 2, 3, 4, 5, 6, 7); }
            set { this.ip_hi = Common.SetBits(this.ip_hi, value, 0, 1, 2, 3, 4, 5, 6, 7); }
        }

        [BindingProperty(3)]
        public ushort Ip1Hi2
        {
            get { return (ushort) (Common.GetBits(this.ip_hi, 8, 9, 10, 11, 12, 13, 14, 15) >> 8); }
            set { this.ip_hi = Common.SetBits(this.ip_hi, value, 8, 9, 10, 11, 12, 13, 14, 15); }
        }

        [BindingProperty(4)]
        public ushort Ip2Lo1
        {
            // The second address uses the same low/high byte split, applied to ip2_lo and ip2_hi.
            get { return Common.GetBits(this.ip2_lo, 0, 1, 2, 3, 4, 5, 6, 7); }
            set { this.ip2_lo = Common.SetBits(this.ip2_lo, value, 0, 1, 2, 3, 4, 5, 6, 7); }
        }

        [BindingProperty(5)]
        public ushort Ip2Lo2
        {
            get { return (ushort) (Common.GetBits(this.ip2_lo, 8, 9, 10, 11, 12, 13, 14, 15) >> 8); }
            set { this.ip2_lo = Common.SetBits(this.ip2_lo, value, 8, 9, 10, 11, 12, 13, 14, 15); }
        }

        [BindingProperty(6)]
        public ushort Ip2Hi1
        {
            get { return Common.GetBits(this.ip2_hi, 0, 1, 2, 3, 4, 5, 6, 7); }
            set { this.ip2_hi = Common.SetBits(this.ip2_hi, value, 0, 1, 2, 3, 4, 5, 6, 7); }
        }

        [BindingProperty(7)]
        public ushort Ip2Hi2
        {
            get { return (ushort) (Common.GetBits(this.ip2_hi, 8, 9, 10, 11, 12, 13, 14, 15) >> 8); }
            set { this.ip2_hi = Common.SetBits(this.ip2_hi, value, 8, 9, 10, 11, 12, 13, 14, 15); }
        }

        [BindingProperty(8)]
        public string Reserve1
        {
            // Reserve1 decodes bits 2–3 of config. The setter is handed the current config so the
            // Test, GOOSE port, Mek103 and SntpPort bits can be carried over.
            get { return Validator.Get(this.config, Strings.Reserve, 2, 3); }
            set { this.config = Validator.Set(value, Strings.Reserve, this.config, 2, 3); }
        }

        [BindingProperty(9)]
        public string Reserve2
        {
            // This is the same bit pair 2–3, but in config2, which no other property here touches.
            get { return Validator.Get(this.config2, Strings.Reserve, 2, 3); }
            set { this.config2 = Validator.Set(value, Strings.Reserve, this.config2, 2, 3); }
        }

        [BindingProperty(10)]
        public ushort SntpLo1
        {
            // The time-server address in sntpip_lo and sntpip_hi uses the same byte split. Its
            // binding indices 10–13 come after the reserve fields, not in field layout order.
            get { return Common.GetBits(this.sntpip_lo, 0, 1, 2, 3, 4, 5, 6, 7); }
            set { this.sntpip_lo = Common.SetBits(this.sntpip_lo, value, 0, 1, 2, 3, 4, 5, 6, 7); }
        }

        [BindingProperty(11)]
        public ushort SntpLo2
        {
            get { return (ushort) (Common.GetBits(this.sntpip_lo, 8, 9, 10, 11, 12, 13, 14, 15) >> 8); }
            set { this.sntpip_lo = Common.SetBits(this.sntpip_lo, value, 8, 9, 10, 11, 12, 13, 14, 15); }
        }

        [BindingProperty(12)]
        public ushort SntpHi1
        {
            get { return Common.GetBits(this.sntpip_hi, 0, 1, 2, 3, 4, 5, 6, 7); }
            set { this.sntpip_hi = Common.SetBits(this.sntpip_hi, value, 0, 1, 2, 3, 4, 5, 6, 7); }
        }

        [BindingProperty(13)]
        public ushort SntpHi2
        {
            get { return (ushort) (Common.GetBits(this.sntpip_hi, 8, 9, 10, 11, 12, 13, 14, 15) >> 8); }
            set { this.sntpip_hi = Common.SetBits(this.sntpip_hi, value, 8, 9, 10, 11, 12, 13, 14, 15); }
        }

        [BindingProperty(14)]
        public string TimeZone
        {
            // Six bits, 0–5, allow up to 64 codes from Strings.TimeZone. Set receives the current
            // timezone word so the bits outside 0–5 can be carried over.
            get { return Validator.Get(this.timezone, Strings.TimeZone, 0, 1, 2, 3, 4, 5); }
            set { this.timezone = Validator.Set(value, Strings.TimeZone, this.timezone, 0, 1, 2, 3, 4, 5); }
        }

        [BindingProperty(15)]
        public ushort TUpdate
        {
            // period is bound as a raw number, with no conversion or range check here.
            get { return this.period; }
            set { this.period = value; }
        }

        [BindingProperty(16)]
        public string Test
        {
            // config bit map as used here: 0–1 Test, 2–3 Reserve1, 4–5 GoosePortIn, 6–7
            // GoosePortOut, 14 Mek103, 15 SntpPort. No property exposes bits 8–13.
            get { return Validator.Get(this.config, Strings.Test, 0, 1); }
            set { this.config = Validator.Set(value, Strings.Test, this.config, 0, 1); }
        }

        [BindingProperty(17)]
        public string GoosePortIn
        {
            get { return Validator.Get(this.config, Strings.GoosePorts, 4, 5); }
            set { this.config = Validator.Set(value, Strings.GoosePorts, this.config, 4, 5); }
        }

        [BindingProperty(18)]
        public string GoosePortOut
        {
            get { return Validator.Get(this.config, Strings.GoosePorts, 6, 7); }
            set { this.config = Validator.Set(value, Strings.GoosePorts, this.config, 6, 7); }
        }

        [BindingProperty(19)]
        public bool Mek103
        {
            // This is a plain flag at bit 14 of config. SetBit gets the old word so the
            // neighbouring bit groups are kept.
            get { return Common.GetBit(this.config, 14); }
            set { this.config = Common.SetBit(this.config, 14, value); }
        }

        [BindingProperty(20)]
        public string SntpPort
        {
            // This is a single bit, so Strings.PortSNTP supplies the text for codes 0 and 1.
            get { return Validator.Get(this.config, Strings.PortSNTP, 15); }
            set { this.config = Validator.Set(value, Strings.PortSNTP, this.config, 15); }
        }
    }
}
