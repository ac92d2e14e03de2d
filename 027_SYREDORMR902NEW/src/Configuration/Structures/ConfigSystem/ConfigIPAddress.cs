/*
 * Maps a ten-register block of network settings to bound properties. The device IP and the SNTP
 * server IP are each stored as two words, and each word is split into two byte-sized properties.
 * One configuration word carries both the test mode (bits 0–1) and the reserve mode (bits 2–3).
 * The update period is kept as a raw number, and the time zone is a six-bit choice. The binding
 * indices order the properties, and that order differs from the register order.
 */
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using System.Xml.Serialization;
using SYREDOR.Forms.ValidatingClasses;
using Unicon.Common.Connection;

namespace SYREDOR.MR902NEW.Configuration.Structures.ConfigSystem
{
    /// <summary>
    /// Конфигурация IP протокола устройства.
    /// </summary>
    public class ConfigIPAddress : StructBase
    {
        /// <summary>
        /// The address is spread over two words. IpLo1, IpLo2, IpHi1 and IpHi2 each expose one byte
        /// of it, taking the low byte of a word before its high byte.
        /// </summary>
        [Layout(0)]private ushort _ipLo;
        [Layout(1)]private ushort _ipHi;
        [Layout(2)]private ushort _sntpip_lo;
        [Layout(3)]private ushort _sntpip_hi;
        /// <summary>
        /// Shared by Reserve and Test. Each setter passes the current word to Validator.Set along
        /// with only its own bit pair.
        /// </summary>
        [Layout(4)]private ushort _config;
        [Layout(5)]private ushort _mac_lo;
        [Layout(6)]private ushort _mac_md;
        [Layout(7)]private ushort _mac_hi;
        /// <summary>
        /// TUpdate reads and writes this word unscaled.
        /// </summary>
        [Layout(8)]private ushort _period;
        [Layout(9)]private ushort _timezone;

        [BindingProperty(0)]
        public ushort IpLo1
        {
            get => Common.GetBits(this._ipLo, 0, 1, 2, 3, 4, 5, 6, 7);
            set => this._ipLo = Common.SetBits(this._ipLo, value, 0, 1, 2, 3, 4, 5, 6, 7);
        }

        [BindingProperty(1)]
        public ushort IpLo2
        {
            // The shift brings bits 8–15 down to the 0–255 range. Example: _ipLo 0x0AC0 gives
            // IpLo1 = 192 and IpLo2 = 10.
            get => (ushort) (Common.GetBits(this._ipLo, 8, 9, 10, 11, 12, 13, 14, 15) >> 8);
            set => this._ipLo = Common.SetBits(this._ipLo, value, 8, 9, 10, 11, 12, 13, 14, 15);
        }

        [BindingProperty(2)]
        public ushort IpHi1
        {
            get => Common.GetBits(this._ipHi, 0, 1, 2, 3, 4, 5, 6, 7);
            set => this._ipHi = Common.SetBits(this._ipHi, value, 0, 1, 2, 3, 4, 5, 6, 7);
        }

        [BindingProperty(3)]
        public ushort IpHi2
        {
            get => (ushort) (Common.GetBits(this._ipHi, 8, 9, 10, 11, 12, 13, 14, 15) >> 8);
            set => this._ipHi = Common.SetBits(this._ipHi, value, 8, 9, 10, 11, 12, 13, 14, 15);
        }

        [XmlElement(ElementName = "Резервирование")]
        [BindingProperty(4)]
        public string Reserve
        {
            get => Validator.Get(this._config, Strings.Reserve, 2, 3);
            set => this._config = Validator.Set(value, Strings.Reserve, this._config, 2, 3);
        }

        [BindingProperty(5)]
        public ushort SntpLo1
        {
            // The SNTP address uses the same byte split as the device IP, applied to its own two
            // words.
            get => Common.GetBits(this._sntpip_lo, 0, 1, 2, 3, 4, 5, 6, 7);
            set => this._sntpip_lo = Common.SetBits(this._sntpip_lo, value, 0, 1, 2, 3, 4, 5, 6, 7);
        }

        [BindingProperty(6)]
        public ushort SntpLo2
        {
            get => (ushort) (Common.GetBits(this._sntpip_lo, 8, 9, 10, 11, 12, 13, 14, 15) >> 8);
            set => this._sntpip_lo = Common.SetBits(this._sntpip_lo, value, 8, 9, 10, 11, 12, 13, 14, 15);
        }

        [BindingProperty(7)]
        public ushort SntpHi1
        {
            get => Common.GetBits(this._sntpip_hi, 0, 1, 2, 3, 4, 5, 6, 7);
            set => this._sntpip_hi = Common.SetBits(this._sntpip_hi, value, 0, 1, 2, 3, 4, 5, 6, 7);
        }

        [BindingProperty(8)]
        public ushort SntpHi2
        {
            get => (ushort) (Common.GetBits(this._sntpip_hi, 8, 9, 10, 11, 12, 13, 14, 15) >> 8);
            set => this._sntpip_hi = Common.SetBits(this._sntpip_hi, value, 8, 9, 10, 11, 12, 13, 14, 15);
        }

        [XmlElement(ElementName = "Часовой пояс")]
        [BindingProperty(9)]
        public string TimeZone
        {
            // Six bits (0–5) index the Strings.TimeZone list, which allows up to 64 entries.
            get => Validator.Get(this._timezone, Strings.TimeZone, 0, 1, 2, 3, 4, 5);
            set
            {
                this._timezone = Validator.Set(value, Strings.TimeZone, this._timezone, 0, 1, 2, 3, 4, 5);
            }
        }

        [XmlElement(ElementName = "Время обновления")]
        [BindingProperty(10)]
        public ushort TUpdate
        {
            get => this._period;
            set => this._period = value;
        }

        [BindingProperty(11)]
        public string Test
        {
            // Uses bits 0–1 of the same _config word that Reserve reads at bits 2–3.
            get => Validator.Get(this._config, Strings.Test, 0, 1);
            set => this._config = Validator.Set(value, Strings.Test, this._config, 0, 1);
        }
    }
}
