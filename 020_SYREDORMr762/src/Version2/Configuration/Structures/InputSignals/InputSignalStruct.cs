/*
 * Holds two input assignments: the emergency setpoint-group input and the indication-reset input.
 * Validator turns each whole 16-bit word into a name from StringsConfig.SwitchSignals and back.
 */
using System.Xml.Serialization;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.ValidatingClasses;

namespace SYREDOR.Mr762.Version2.Configuration.Structures.InputSignals
{
    public class InputSignalStruct : StructBase
    {
        [Layout(0)] private ushort _groopUst;
        [Layout(1)] private ushort _clrInd;

        /// <summary>
        /// Binding index 0 is the group input and index 1 the reset input, matching the Layout
        /// order of the two words.
        /// </summary>
        [BindingProperty(0)]
        [XmlElement(ElementName = "вход_аварийная_группа_уставок")]
        public string CrashXml
        {
            get { return Validator.Get(this._groopUst, StringsConfig.SwitchSignals); }
            set { this._groopUst = Validator.Set(value, StringsConfig.SwitchSignals); }
        }
        [BindingProperty(1)]
        [XmlElement(ElementName = "вход_сброс_индикации")]
        public string ResetIndicationXml
        {
            get { return Validator.Get(this._clrInd, StringsConfig.SwitchSignals); }
            set { this._clrInd = Validator.Set(value, StringsConfig.SwitchSignals); }
        }
    }
}
