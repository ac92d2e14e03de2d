/*
 * Measuring page of Mr7LDP. MeasuringBaseForm reads the analog and discrete bases, and the
 * constructor adds the РПН and date/time entities. On each analog read, AnalogRows stores the
 * snapshot in a history of up to ten samples. It first builds the frequency, cos φ and difference
 * rows, then the current rows of up to four sides and the voltage rows of up to four channels.
 * Each of those values comes from an AnalogDataBaseStruct Get method that is looked up by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYREDOR.Forms.DevicePages;
using SYREDOR.MR7LDP.Configuration.Structures.MeasuringTransformer;
using SYREDOR.MR7LDP.Measuring.Structures;

namespace SYREDOR.MR7LDP.Measuring
{
    /// <summary>
    /// Измерения МР801LDP: аналоговая и дискретная БД в цикле, база РПН и часы. The analog values are
    /// averaged over the last samples and scaled by the sides and voltage channels of the
    /// measuring-transformer settings; currents below Imin (0xFC05) show as not measured.
    /// </summary>
    public class Mr7LDPMeasuringForm : MeasuringBaseForm<AnalogDataBaseStruct, DiscretDataBaseStruct>
    {
        private static readonly string[] SideCurrents = { "Ia", "Ib", "Ic", "In", "I0", "I2", "I1" };
        private static readonly string[] Voltages = { "Ua", "Ub", "Uc", "Uab", "Ubc", "Uca", "U1", "U2", "U0" };
        private static readonly string[] Voltages2 = { "U2a", "U2b", "U2c", "U2ab", "U2bc", "U2ca", "U21", "U22", "U20" };
        /// <summary>
        /// History of analog samples shared by all AnalogRows calls; every Get method receives it
        /// as its first argument.
        /// </summary>
        private readonly List<AnalogDataBaseStruct> _list = new List<AnalogDataBaseStruct>();
        private readonly Mr7LDP _mr7;

        public Mr7LDPMeasuringForm() { }

        public Mr7LDPMeasuringForm(Mr7LDP device) : base(device, device.AnalogDataBase, device.DiscretDataBase)
        {
            this._mr7 = device;
            this.AddEntity(device.RPNDataBase, "РПН");
            this.AddEntity(device.DateTime, "Дата и время");
        }

        protected override IEnumerable<(string Name, string Value)> AnalogRows(AnalogDataBaseStruct a)
        {
            this._list.Add(a.Clone<AnalogDataBaseStruct>());
            // More than ten entries drop the oldest, so the 11th read removes the 1st and the
            // history stays at ten.
            if (this._list.Count > 10) this._list.RemoveAt(0);
            MeasureTransStruct measure = this._mr7.MeasureTrans.Value;
            // The raw Imin word is passed only to the side-current methods.
            int iMin = this._mr7.Imin.Value.Word;
            List<(string, string)> rows = new List<(string, string)>
            {
                ("F", a.GetF(this._list)), ("cos φ", a.GetCosF(this._list)),
                ("dU", a.GetdU(this._list)), ("dφ", a.GetdFi(this._list)), ("dF", a.GetdF(this._list))
            };
            // At most four sides are used; with two sides only the S1 and S2 rows appear, for
            // example "IaS1", which calls GetIaS1.
            for (int s = 0; s < Math.Min(4, measure.Sides.Length); s++)
            {
                rows.AddRange(this.Call(a, SideCurrents, "S" + (s + 1), measure.Sides[s], iMin));
            }
            // Channel 0 gives Ua…U0, channel 1 gives U2a…U20, channel 2 gives Un, and channel 3
            // gives Un1; any further channels are ignored.
            if (measure.Uabc.Length > 0) rows.AddRange(this.Call(a, Voltages, "", measure.Uabc[0]));
            if (measure.Uabc.Length > 1) rows.AddRange(this.Call(a, Voltages2, "", measure.Uabc[1]));
            if (measure.Uabc.Length > 2) rows.AddRange(this.Call(a, new[] { "Un" }, "", measure.Uabc[2]));
            if (measure.Uabc.Length > 3) rows.AddRange(this.Call(a, new[] { "Un1" }, "", measure.Uabc[3]));
            return rows;
        }

        /// <summary>Get{name}{suffix}(list, args...) of the analog base for each name</summary>
        private IEnumerable<(string, string)> Call(AnalogDataBaseStruct a, string[] names, string suffix, params object[] args)
        {
            // The history goes first, followed by the caller's arguments; for a side the call gets
            // (list, side, iMin), for a voltage channel (list, channel).
            object[] callArgs = new object[] { this._list }.Concat(args).ToArray();
            // A name with no matching public method makes GetMethod return null and the call
            // fails. ToList builds every row now, against the current history.
            return names.Select(n => (n + suffix, (string)typeof(AnalogDataBaseStruct).GetMethod("Get" + n + suffix).Invoke(a, callArgs))).ToList();
        }

        public override Type FormDevice => typeof(Mr7LDP);
    }
}
