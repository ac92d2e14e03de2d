/*
 * Maps a block of eight ushort words, numbered by their Layout indices, onto bindable properties,
 * and serialises under the XML root named on the class. Only the raw fields hold state. Each
 * property converts between its raw word and a display value on every get and set, so reading a
 * property right after setting it gives the converted result, not the value that was passed in.
 */
using System.Xml.Serialization;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.ValidatingClasses;
using SYREDOR.Forms.MeasuringClasses;
using SYREDOR.MR7LDP.Configuration.Structures.RelayConfig;

namespace SYREDOR.MR7LDP.Configuration.Structures.CheckTt
{
    [XmlRoot(ElementName = "Контроль_цепей_ТТ")]
    public class CheckTtStruct : StructBase
    {
        #region [Private fields]
        /// <summary>
        /// Layout indices 0 to 7 number the eight words of the block; BindingProperty indices 0 to
        /// 6 number the properties.
        /// </summary>
        [Layout(0)] private ushort _config;
        [Layout(1)] private ushort _block;
        [Layout(2)] private ushort _time;
        [Layout(3)] private ushort _id;
        [Layout(4)] private ushort _it;
        [Layout(5)] private ushort _c;
        [Layout(6)] private ushort _ip;
        [Layout(7)] private ushort _rez;
        #endregion [Private fields]

        #region [Properties]
        [BindingProperty(0)]
        public string Mode
        {
            // Mode and Block go through Validator with a string list, so the text a caller sets
            // must come from that list.
            get { return Validator.Get(this._config, StringsConfig.OffOn); }
            set { this._config = Validator.Set(value, StringsConfig.OffOn); }
        }
        [BindingProperty(1)]
        public string Block
        {
            get { return Validator.Get(this._block, StringsConfig.RelaySignals); }
            set { this._block = Validator.Set(value, StringsConfig.RelaySignals); }
        }
        [BindingProperty(2)]
        public int Time
        {
            // Time goes through the shared wait-time converters, so the stored word is the
            // converted form of the int that was given.
            get { return ValuesConverterCommon.GetWaitTime(this._time); }
            set { this._time = ValuesConverterCommon.SetWaitTime(value); }
        }
        [BindingProperty(3)]
        [XmlElement(ElementName = "Iср")]
        public double Id
        {
            // Id, It and Ip all use the same setpoint converter and so share one scale; XmlElement
            // renames Id and It in the XML.
            get { return ValuesConverterCommon.GetUstavka40(this._id); }
            set { this._id = ValuesConverterCommon.SetUstavka40(value); }
        }
        [BindingProperty(4)]
        [XmlElement(ElementName = "Iб")]
        public double It
        {
            get { return ValuesConverterCommon.GetUstavka40(this._it); }
            set { this._it = ValuesConverterCommon.SetUstavka40(value); }
        }

        [BindingProperty(5)]
        public ushort C
        {
            // C is the only property that passes its word through unchanged.
            get { return this._c; }
            set { this._c = value; }
        }

        [BindingProperty(6)]
        public double Ip
        {
            get { return ValuesConverterCommon.GetUstavka40(this._ip); }
            set { this._ip = ValuesConverterCommon.SetUstavka40(value); }
        }

        #endregion [Properties]

    }
}
