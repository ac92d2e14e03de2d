/*
 * Maps a block of synchronism settings to typed properties. The block holds two config words,
 * three voltage setpoints, three time words and two nested SihronizmMaddStruct blocks for manual
 * and automatic settings. The first config word packs two 3-bit selectors into string lists.
 * Setpoints and times go through converter pairs, Ton is passed through raw, and _config1 has no
 * property.
 */
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.MeasuringClasses;
using Unicon.Common.Connection;

namespace SYREDOR.Mr763.Version1.Configuration.Structures
{
    public class SihronizmStruct : StructBase
    {
        /// <summary>
        /// Bits 0–2 of _config select U1 and bits 3–5 select U2. Each is an index into Usinhr, so
        /// the range is 0–7.
        /// </summary>
        [Layout(0)] private ushort _config;
        [Layout(1)] private ushort _config1;
        [Layout(2)] private ushort _ustUminno;
        [Layout(3)] private ushort _ustUmin;
        [Layout(4)] private ushort _ustUmax;
        [Layout(5)] private ushort _twait;
        [Layout(6)] private ushort _ton;
        [Layout(7)] private ushort _tdelay;
        /// <summary>
        /// Both blocks share one type, so the manual and automatic settings have the same layout.
        /// </summary>
        [Layout(8)] private SihronizmMaddStruct _manual;
        [Layout(9)] private SihronizmMaddStruct _automatic;


        public string U1
        {
            get
            {
                // Bits 0–2 already start at bit 0, so no shift is needed. For example, _config =
                // 0x001D (binary 011101) gives index 5 here. For U2 the masked value 0x18 is
                // shifted right by 3, giving 3.
                var num = Common.GetBits(this._config, 0, 1, 2);
                return StringsConfig.Usinhr[(int) num];
            }
            set
            {
                var input = (ushort) StringsConfig.Usinhr.IndexOf(value);
                this._config = Common.SetBits(this._config, input, 0, 1, 2);
            }
        }

        public string U2
        {
            get
            {
                var num = (Common.GetBits(this._config, 3, 4, 5) >> 3);
                return StringsConfig.Usinhr[(int) num];
            }
            set
            {
                // The index is passed unshifted with the three bit numbers, and the getter undoes
                // the position with its shift.
                var input = (ushort) StringsConfig.Usinhr.IndexOf(value);
                this._config = Common.SetBits(this._config, input, 3, 4, 5);
            }
        }

        /// <summary>
        /// Ton is _ton at index 6, raw with no conversion, unlike the other time words.
        /// </summary>
        public ushort Ton
        {
            get => this._ton;
            set => this._ton = value;
        }


        /// <summary>
        /// Tsinhr is stored in _tdelay at index 7, and Twait in _twait at index 5. Both are
        /// converted with GetWaitTime/SetWaitTime.
        /// </summary>
        public int Tsinhr
        {
            get => ValuesConverterCommon.GetWaitTime(this._tdelay);
            set => this._tdelay =ValuesConverterCommon.SetWaitTime(value);
        }

        public int Twait
        {
            get => ValuesConverterCommon.GetWaitTime(this._twait);
            set => this._twait = ValuesConverterCommon.SetWaitTime(value);
        }

        /// <summary>
        /// UminOts maps to _ustUminno at index 2, UminNal to index 3 and UmaxNal to index 4. All
        /// use GetU/SetU.
        /// </summary>
        public double UminOts
        {
            get => ValuesConverterCommon.GetU(this._ustUminno);
            set => this._ustUminno = ValuesConverterCommon.SetU(value);
        }

        public double UminNal
        {
            get => ValuesConverterCommon.GetU(this._ustUmin);
            set => this._ustUmin = ValuesConverterCommon.SetU(value);
        }

        public double UmaxNal
        {
            get => ValuesConverterCommon.GetU(this._ustUmax);
            set => this._ustUmax = ValuesConverterCommon.SetU(value);
        }

        /// <summary>
        /// SihronizmMaddStruct is a class, so the getter returns the held instance. Changes made
        /// through it change this block directly.
        /// </summary>
        public SihronizmMaddStruct Manual
        {
            get { return this._manual; }
            set { this._manual = value; }
        }


        public SihronizmMaddStruct Automatic
        {
            get { return this._automatic; }
            set { this._automatic = value; }
        }
    }
}
