/*
 * Holds one RS trigger as four ushort words and presents three of them as text for binding and
 * XML: the trigger type and the R and S input signals. Each property uses Validator to convert
 * between a stored code and a name from a StringsConfigNew list.
 */
using System.Xml.Serialization;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.ValidatingClasses;

namespace SYREDOR.MR761Obr.OBRNEW.Configuration.Structures.RSTriggers
{
    public class RsTriggersStruct : StructBase
    {
        #region [Private fields]
        [Layout(0)] private ushort _set;
        [Layout(1)] private ushort _reset;
        [Layout(2)] private ushort _config;
        /// <summary>
        /// No property exposes this word, but it still takes the fourth Layout position.
        /// </summary>
        [Layout(3)] private ushort _rez;
        #endregion [Private fields]
        
        #region [Properties]
        [XmlAttribute(AttributeName = "Тип")]
        [BindingProperty(0)]
        public string TypeRs
        {
            get { return Validator.Get(this._config, StringsConfigNew.RSPriority); }
            set { this._config = Validator.Set(value, StringsConfigNew.RSPriority); }
        }

        [XmlAttribute(AttributeName = "Вход_R")]
        [BindingProperty(1)]
        public string InputR
        {
            // The reset and set inputs both use the RelaySignals list, so one signal name maps to
            // the same code in either word.
            get { return Validator.Get(this._reset, StringsConfigNew.RelaySignals); }
            set { this._reset = Validator.Set(value, StringsConfigNew.RelaySignals); }
        }

        [XmlAttribute(AttributeName = "Вход_S")]
        [BindingProperty(2)]
        public string InputS
        {
            get { return Validator.Get(this._set, StringsConfigNew.RelaySignals); }
            set { this._set = Validator.Set(value, StringsConfigNew.RelaySignals); }
        }
        #endregion [Properties]
    }
}
