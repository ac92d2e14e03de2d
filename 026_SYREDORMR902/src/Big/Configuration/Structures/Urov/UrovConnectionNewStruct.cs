/*
 * Holds one connection's Urov settings as four words, converting the current setpoint and the time
 * through ValuesConverterCommon for binding.
 */
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.MeasuringClasses;

namespace SYREDOR.MR902.Big.Configuration.Structures.Urov
{
    public class UrovConnectionNewStruct : StructBase
    {
        [Layout(0)] private ushort _ust;
        [Layout(1)] private ushort _time;
        [Layout(2)] private ushort _pusk;
        /// <summary>
        /// The fourth word has no property, so it is kept in the layout but never bound.
        /// </summary>
        [Layout(3)] private ushort _res;
        [BindingProperty(0)]
        public double UrovJoinI
        {
            get
            {
                return ValuesConverterCommon.GetIn(this._ust);
            }
            set
            {
                this._ust = ValuesConverterCommon.SetIn(value);
            }
        }

        [BindingProperty(1)]
        public int UrovJoinT
        {
            get { return ValuesConverterCommon.GetWaitTime(this._time); }
            set { this._time = ValuesConverterCommon.SetWaitTime(value); }
        }
    }
}
