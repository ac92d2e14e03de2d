/*
 * Maps two raw ushort words to bindable properties. _inp holds a single whole-word code, shown as
 * text from Strings.InpOporSignals. _general packs three flags at bits 0, 1 and 2. Getters decode
 * the stored words and setters write them back, so the raw fields are the only state.
 */
using System.Xml.Serialization;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.ValidatingClasses;
using Unicon.Common.Connection;

namespace SYREDOR.MRUNIVERSAL.Configuration.Structures.ConfigSystem
{
    public class ConfigAddStruct : StructBase
    {
        [Layout(0)] private ushort _inp;
        [Layout(1)] private ushort _general;
        /// <summary>
        /// Вход оперативного сброса индикации
        /// </summary>
        [BindingProperty(0)]
        public string InputAdd
        {
            get { return Validator.Get(_inp,Strings.InpOporSignals); }
            // The two-argument Validator.Set gets no old value, so it replaces all of _inp with
            // the chosen code instead of a bit range.
            set { _inp = Validator.Set(value,Strings.InpOporSignals); }
        }


        /// <summary>
        /// Сброс по входу в журнал системы
        /// </summary>
        [BindingProperty(1)]
        [XmlAttribute(AttributeName = "Сброс_по_входу_в_журнал_системы")]
        public bool ResetSystem
        {
            get { return Common.GetBit(this._general, 0); }
            // SetBit is given the current _general, so bits 1 and 2 keep their values when bit 0
            // changes.
            set { this._general = Common.SetBit(this._general, 0, value); }
        }

        /// <summary>
        /// Сброс по входу в журнал аварий
        /// </summary>
        [BindingProperty(2)]
        [XmlAttribute(AttributeName = "Сброс_по_входу_в_журнал_аварий")]
        public bool ResetAlarm
        {
            get { return Common.GetBit(this._general, 1); }
            set { this._general = Common.SetBit(this._general, 1, value); }
        }

        /// <summary>
        /// Фиксация неисправности от частоты
        /// </summary>
        [BindingProperty(3)]
        [XmlAttribute(AttributeName = "Работа_частоты")]
        public bool FixErrorF
        {
            // This flag is inverted: true is stored as bit 2 cleared. Example: _general = 0b100
            // reads false, and setting true makes it 0b000.
            get { return !Common.GetBit(this._general, 2); }
            set { this._general = Common.SetBit(this._general, 2, !value); }
        }
    }
}
