/*
 * Maps ten layout slots to typed synchronism settings: eight ushort words followed by two nested
 * SihronizmMaddStruct blocks reached through Manual and Automatic. Voltage words convert through
 * GetU and SetU, time words through GetWaitTime and SetWaitTime, and the low six bits of _config
 * select entries of StringsConfig.Usinhr for U1 and U2. The nested blocks are class instances, so
 * Manual and Automatic return the very objects held in the layout fields, and assigning either one
 * replaces that field.
 */
using System.Diagnostics.CodeAnalysis;
using SYREDOR.Devices;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.MeasuringClasses;
using Object = Unicon.Common.Connection.Common;

namespace SYREDOR.Mr762.Version1.Configuration.Structures
{
    public class SihronizmStruct : StructBase
    {
        #region [Private fields]

        [Layout(0)] private ushort _config;
        [Layout(1)] private ushort _config1;
        [Layout(2)] private ushort _ustUminno;
        [Layout(3)] private ushort _ustUmin;
        [Layout(4)] private ushort _ustUmax;
        [Layout(5)] private ushort _twait;
        [Layout(6)] private ushort _ton;
        [Layout(7)] private ushort _tdelay;
        /// <summary>
        /// The two nested blocks come after the eight plain words in Layout order.
        /// </summary>
        [Layout(8)] private SihronizmMaddStruct _manual;
        [Layout(9)] private SihronizmMaddStruct _automatic;

        #endregion [Private fields]

        #region [Properties]

        public string U1
        {
            // Bits 0 to 2 give a value from 0 to 7 that indexes Usinhr directly.
            get => StringsConfig.Usinhr[(int)(Object.GetBits(this._config, 0, 1, 2))];
            set => this._config = Object.SetBits(this._config, (ushort)StringsConfig.Usinhr.IndexOf(value), 0, 1, 2);
        }

        public string U2
        {
            // Bits 3 to 5 come back in place and are shifted down; for example, 010 in bits 3 to 5
            // gives 16, and 16 >> 3 = 2.
            get => StringsConfig.Usinhr[(int)(Object.GetBits(this._config, 3, 4, 5) >> 3)];
            set => this._config = Object.SetBits(this._config, (ushort)StringsConfig.Usinhr.IndexOf(value), 3, 4, 5);
        }

        public ushort Ton
        {
            // Kept as the raw word, unlike Tsinhr and Twait, which convert through the wait-time
            // helpers.
            get { return _ton; }
            set { _ton = value; }
        }

        public int Tsinhr
        {
            // Tsinhr is stored in _tdelay, not in a field of its own name.
            get => ValuesConverterCommon.GetWaitTime(this._tdelay);
            set => this._tdelay = ValuesConverterCommon.SetWaitTime(value);
        }

        public int Twait
        {
            get => ValuesConverterCommon.GetWaitTime(this._twait);
            set => this._twait = ValuesConverterCommon.SetWaitTime(value);
        }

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

        public SihronizmMaddStruct Manual
        {
            get { return _manual; }
            set { _manual = value; }
        }

        public SihronizmMaddStruct Automatic
        {
            get { return _automatic; }
            set { _automatic = value; }
        }
        #endregion [Properties]
    }
}
