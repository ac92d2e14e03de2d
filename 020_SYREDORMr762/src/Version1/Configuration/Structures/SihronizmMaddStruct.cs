/*
 * Holds six 16-bit words of one settings block and exposes them as typed values. Voltage words
 * pass through ValuesConverterCommon.GetU and SetU, one word stays raw, and single bits of the
 * config word appear as entries of the StringsConfig.YesNo or OffOn lists. Each property reads and
 * writes only its own word or bit, so the properties can be set in any order.
 */
using SYREDOR.Devices;
using SYREDOR.Devices.Structures;
using SYREDOR.Forms.MeasuringClasses;
using Object = Unicon.Common.Connection.Common;
using SYREDOR.Devices.Structures.Attributes;

namespace SYREDOR.Mr762.Version1.Configuration.Structures
{
    public class SihronizmMaddStruct : StructBase
    {
        #region [Private fields]

        /// <summary>
        /// Bit flags: bit 0 backs Mode, and bits 1, 2 and 3 back NoYes, YesNo and NoNo.
        /// </summary>
        [Layout(0)] private ushort _config;
        [Layout(1)] private ushort _ustUdelta;
        [Layout(2)] private ushort _fs;
        [Layout(3)] private ushort _cs;
        [Layout(4)] private ushort _fa;
        [Layout(5)] private ushort _rez1;

        #endregion [Private fields]

        #region [Properties]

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
        /// Returned and stored as the raw word, with no unit conversion, unlike the other word
        /// properties.
        /// </summary>
        public ushort Dfi
        {
            get => this._cs;
            set => this._cs = value;
        }


        public string NoNo
        {
            // GetBits keeps bit 3 in its place, so the shift brings it down to 0 or 1; with bit 3
            // set, 8 >> 3 gives index 1 into YesNo.
            get => StringsConfig.YesNo[(int)(Object.GetBits(this._config, 3) >> 3)];
            // The position of value in the YesNo list is written into bit 3 of _config.
            set => this._config = Object.SetBits(this._config, (ushort)StringsConfig.YesNo.IndexOf(value), 3);
        }

        public string YesNo
        {
            get => StringsConfig.YesNo[(int)(Object.GetBits(this._config, 2) >> 2)];
            set => this._config = Object.SetBits(this._config, (ushort)StringsConfig.YesNo.IndexOf(value), 2);
        } //YesNo

        public string NoYes
        {
            get => StringsConfig.YesNo[(int)(Object.GetBits(this._config, 1) >> 1)];
            set => this._config = Object.SetBits(this._config, (ushort)StringsConfig.YesNo.IndexOf(value), 1);
        } //NoYes

        public double DUmax
        {
            get => ValuesConverterCommon.GetU(this._ustUdelta);
            set => this._ustUdelta = ValuesConverterCommon.SetU(value);
        }

        public string Mode
        {
            // No shift is needed here because bit 0 already yields 0 or 1.
            get => StringsConfig.OffOn[(int)(Object.GetBits(this._config, 0))];
            set => this._config = Object.SetBits(this._config, (ushort)StringsConfig.OffOn.IndexOf(value), 0);
        }
        #endregion [Properties]

    }
}
