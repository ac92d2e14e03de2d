/*
 * Maps one block of six 16-bit words of synchronism settings to typed properties. It is used twice
 * by SihronizmStruct, once for manual and once for automatic settings. The first word is a bit
 * field whose bits feed four list-backed string properties. Three other words go through
 * converters or are passed through raw, and one word has no property.
 */
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.MeasuringClasses;
using Unicon.Common.Connection;

namespace SYREDOR.Mr763.Version1.Configuration.Structures
{
    public class SihronizmMaddStruct : StructBase
    {
        /// <summary>
        /// _config packs four flags. Bit 0 is Mode, bit 1 is NoYes, bit 2 is YesNo and bit 3 is
        /// NoNo.
        /// </summary>
        [Layout(0)] private ushort _config;
        [Layout(1)] private ushort _ustUdelta;
        [Layout(2)] private ushort _fs;
        [Layout(3)] private ushort _cs;
        [Layout(4)] private ushort _fa;
        /// <summary>
        /// _rez1 has no property and only fills Layout index 5.
        /// </summary>
        [Layout(5)] private ushort _rez1;

        /// <summary>
        /// DfSinhr is stored in _fs at index 2, while DfNosinhr is stored in _fa at index 4. Both
        /// pass through the same GetU/SetU pair that DUmax uses.
        /// </summary>
        public double DfSinhr
        {
            get => ValuesConverterCommon.GetU(this._fs);
            set => this._fs = ValuesConverterCommon.SetU(value);
        }

        public double DfNosinhr
        {
            get => ValuesConverterCommon.GetU(this._fa);
            set => this._fa = ValuesConverterCommon.SetU(value);
        }

        /// <summary>
        /// Dfi is _cs at index 3, given as the raw number with no conversion.
        /// </summary>
        public ushort Dfi
        {
            get { return this._cs; }
            set { this._cs = value; }
        }

        public string NoNo
        {
            get
            {
                // The shift brings bit 3 down so the result is 0 or 1, used as the index into
                // YesNo. For example, _config = 0x0009 gives 8 >> 3 = 1.
                var num = (Common.GetBits(this._config, 3) >> 3);
                return StringsConfig.YesNo[(int)num];
            }
            set
            {
                // The setter hands SetBits the unshifted list index together with the bit number,
                // unlike the getter, which shifts.
                var input = (ushort) StringsConfig.YesNo.IndexOf(value);
                this._config = Common.SetBits(this._config, input, 3);
            }
        }

        public string YesNo
        {
            get
            {
                var num = (Common.GetBits(this._config, 2) >> 2);
                return StringsConfig.YesNo[(int)num];
            }
            set
            {
                var input = (ushort) StringsConfig.YesNo.IndexOf(value);
                this._config = Common.SetBits(this._config, input, 2);
            }
        }

        public string NoYes
        {
            get
            {
                var num = (Common.GetBits(this._config, 1) >> 1);
                return StringsConfig.YesNo[(int)num];
            }
            set
            {
                var input = (ushort) StringsConfig.YesNo.IndexOf(value);
                this._config = Common.SetBits(this._config, input, 1);
            }
        }

        public double DUmax
        {
            get => ValuesConverterCommon.GetU(this._ustUdelta);
            set => this._ustUdelta = ValuesConverterCommon.SetU(value);
        }

        public string Mode
        {
            get
            {
                // Bit 0 needs no shift, and its index goes into OffOn rather than YesNo.
                var num = Common.GetBits(this._config, 0);
                return StringsConfig.OffOn[(int)num];
            }
            set
            {
                var input = (ushort) StringsConfig.OffOn.IndexOf(value);
                this._config = Common.SetBits(this._config, input, 0);
            }
        }
    }
}
