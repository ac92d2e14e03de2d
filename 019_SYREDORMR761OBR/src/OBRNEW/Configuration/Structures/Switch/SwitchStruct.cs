/*
 * Describes a circuit breaker's settings as sixteen ushort words and exposes them to binding and
 * XML as strings, integers and one flag. Most signal words are converted through Validator against
 * the SwitchSignals list. The two times go through the ValuesConverterCommon wait-time pair. Bits
 * 0 to 5 of the shared _config word carry six separate options, so each of those setters takes the
 * current word and stores the returned word back. BindingProperty order differs from Layout order;
 * for example, OffXml is binding 0 but the third word.
 */
using System.Xml.Serialization;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.MeasuringClasses;
using SYREDOR.Forms.ValidatingClasses;
using Unicon.Common.Connection;

namespace SYREDOR.MR761Obr.OBRNEW.Configuration.Structures.Switch
{
    public class SwitchStruct : StructBase
    {
        #region [Private fields]
        /// <summary>
        /// Bits 0 and 3 use ForbiddenAllowed, bits 1 and 2 use ControlForbidden, bit 4 uses
        /// ImpDlit, and bit 5 is the SwitchYesNo flag.
        /// </summary>
        [Layout(0)] private ushort _config;       // конфигурация выключателя
        [Layout(1)] private ushort _on;           // сигнал включения выключателя
        [Layout(2)] private ushort _off;          // сигнал отключения выключателя
        [Layout(3)] private ushort _err;          // сигнал неисправности выключателя
        [Layout(4)] private ushort _block;        // сигнал блокировки выключателя
        /// <summary>
        /// The two reserve words have no property, but they keep their Layout places between _block
        /// and _timeImp.
        /// </summary>
        [Layout(5)] private ushort _rez1;         // резерв 1
        [Layout(6)] private ushort _rez2;         // резерв 2
        [Layout(7)] private ushort _timeImp;      // продолжительность импульсов включения/отключения выключателя
        [Layout(8)] private ushort _timeAcc;      // время ускорения
        [Layout(9)] private ushort _ccde;         // контроль цепей включения / отключения выключателя
        [Layout(10)] private ushort _keyOn;       // сигнал ключ управления ВКЛ
        [Layout(11)] private ushort _keyOff;      // сигнал ключ управления ВЫКЛ
        [Layout(12)] private ushort _extOn;       // внешний сигнал включения
        [Layout(13)] private ushort _extOff;      // внешний сигнал отключения
        [Layout(14)] private ushort _ccdeinp;     // контроль цепей второго соленоида выключателя
        [Layout(15)] private ushort _blockSdtu;   // блокировка СДТУ
        #endregion [Private fields]
        
        #region [Properties]
        [XmlElement(ElementName = "Отключено")]
        [BindingProperty(0)]
        public string OffXml
        {
            // The off, on, error and block signal words all decode against the same SwitchSignals
            // list.
            get => Validator.Get(this._off, StringsConfigNew.SwitchSignals);
            set => this._off = Validator.Set(value, StringsConfigNew.SwitchSignals);
        }

        [XmlElement(ElementName = "Включено")]
        [BindingProperty(1)]
        public string OnXml
        {
            get => Validator.Get(this._on, StringsConfigNew.SwitchSignals);
            set => this._on = Validator.Set(value, StringsConfigNew.SwitchSignals);
        }

        [XmlElement(ElementName = "Ошибка")]
        [BindingProperty(2)]
        public string ErrorXml
        {
            get => Validator.Get(this._err, StringsConfigNew.SwitchSignals);
            set => this._err = Validator.Set(value, StringsConfigNew.SwitchSignals);
        }

        [XmlElement(ElementName = "Блокировка")]
        [BindingProperty(3)]
        public string BlockingXml
        {
            get => Validator.Get(this._block, StringsConfigNew.SwitchSignals);
            set => this._block = Validator.Set(value, StringsConfigNew.SwitchSignals);
        }

        [XmlElement(ElementName = "Импульс")]
        [BindingProperty(4)]
        public int Pulse 
        {
            // Pulse and Acceleration share one GetWaitTime/SetWaitTime pair, so a change to that
            // conversion affects both stored words.
            get => ValuesConverterCommon.GetWaitTime(this._timeImp);
            set => this._timeImp = ValuesConverterCommon.SetWaitTime(value);
        }

        [XmlElement(ElementName = "Ускорение")]
        [BindingProperty(5)]
        public int Acceleration 
        {
            get => ValuesConverterCommon.GetWaitTime(this._timeAcc);
            set => this._timeAcc = ValuesConverterCommon.SetWaitTime(value);
        }

        [XmlElement(ElementName = "контроля_цепей_включения_отключения")]
        [BindingProperty(6)]
        public string ControlXml
        {
            // Circuit control uses the OffOn list instead of SwitchSignals.
            get => Validator.Get(this._ccde, StringsConfigNew.OffOn);
            set => this._ccde = Validator.Set(value, StringsConfigNew.OffOn);
        }
        
        [XmlElement(ElementName = "контроля_цепей_второго_соленоида_отключения")]
        [BindingProperty(7)]
        public string ControlSolenoid
        {
            // The second-solenoid control word holds a signal choice decoded from SwitchSignals,
            // not an OffOn value like ControlXml.
            get => Validator.Get(this._ccdeinp, StringsConfigNew.SwitchSignals);
            set => this._ccdeinp = Validator.Set(value, StringsConfigNew.SwitchSignals);
        }

        [XmlElement(ElementName = "ключ_ВКЛ")]
        [BindingProperty(8)]
        public string KeyOnXml
        {
            // The control-key and external on/off inputs are signal words decoded from
            // SwitchSignals, and each one is stored in its own word.
            get => Validator.Get(this._keyOn, StringsConfigNew.SwitchSignals);
            set => this._keyOn = Validator.Set(value, StringsConfigNew.SwitchSignals);
        }

        [XmlElement(ElementName = "ключ_ВЫКЛ")]
        [BindingProperty(9)]
        public string KeyOffXml
        {
            get => Validator.Get(this._keyOff, StringsConfigNew.SwitchSignals);
            set => this._keyOff = Validator.Set(value, StringsConfigNew.SwitchSignals);
        }
        
        [XmlElement(ElementName = "вход_внеш_включить")]
        [BindingProperty(10)]
        public string InputOnXml
        {
            get => Validator.Get(this._extOn, StringsConfigNew.SwitchSignals);
            set => this._extOn = Validator.Set(value, StringsConfigNew.SwitchSignals);
        }
        
        [XmlElement(ElementName = "вход_внеш_выключить")]
        [BindingProperty(11)]
        public string InputOffXml
        {
            get => Validator.Get(this._extOff, StringsConfigNew.SwitchSignals);
            set => this._extOff = Validator.Set(value, StringsConfigNew.SwitchSignals);
        }

        [XmlElement(ElementName = "Меню")]
        [BindingProperty(12)]
        public string MenuXml
        {
            // The last argument selects bit 0. The setter passes the current _config in, and the
            // returned word replaces it.
            get => Validator.Get(this._config, StringsConfigNew.ForbiddenAllowed, 0);
            set => this._config = Validator.Set(value, StringsConfigNew.ForbiddenAllowed, this._config, 0);
        }

        [XmlElement(ElementName = "Ключ")]
        [BindingProperty(13)]
        public string KeyXml
        {
            // Bits 1 and 2 both use ControlForbidden, so changing either index would make two
            // properties share a bit.
            get => Validator.Get(this._config, StringsConfigNew.ControlForbidden, 1);
            set => this._config = Validator.Set(value, StringsConfigNew.ControlForbidden, this._config, 1);
        }
        
        [XmlElement(ElementName = "Внешнее")]
        [BindingProperty(14)]
        public string ExternalXml
        {
            get => Validator.Get(this._config, StringsConfigNew.ControlForbidden, 2);
            set => this._config = Validator.Set(value, StringsConfigNew.ControlForbidden, this._config, 2);
        }

        [XmlElement(ElementName = "СДТУ")]
        [BindingProperty(15)]
        public string SdtuXml
        {
            // Bit 3 uses ForbiddenAllowed, the same list as MenuXml at bit 0.
            get => Validator.Get(this._config, StringsConfigNew.ForbiddenAllowed, 3);
            set => this._config = Validator.Set(value, StringsConfigNew.ForbiddenAllowed, this._config, 3);
        }

        [XmlElement(ElementName = "Команда_отключения")]
        [BindingProperty(16)]
        public string ImpDlit
        {
            // Bit 4 selects the ImpDlit option.
            get => Validator.Get(this._config, StringsConfigNew.ImpDlit,4);
            set => this._config = Validator.Set(value, StringsConfigNew.ImpDlit, this._config,4);
        }

        [XmlElement(ElementName = "Блокировка_СДТУ")]
        [BindingProperty(17)]
        public string BlockSdtu 
        {
            // _blockSdtu is a full signal word, separate from the SDTU permission held in bit 3 of
            // _config.
            get => Validator.Get(this._blockSdtu, StringsConfigNew.SwitchSignals);
            set => this._blockSdtu = Validator.Set(value, StringsConfigNew.SwitchSignals);
        }

        [XmlElement(ElementName = "Выключатель_есть_нет")]
        [BindingProperty(18)]
        public bool SwitchYesNo 
        {
            // Bit 5 is read and written directly with Common.GetBit and SetBit, which gives a bool
            // instead of a list name. SetBit receives the whole _config, and its result overwrites
            // the field.
            get => Common.GetBit(this._config, 5);
            set => this._config = Common.SetBit(this._config, 5, value);
        }
        #endregion [Properties]
    }
}
