/*
 * Presents a ten-word АПВ settings block as bindable, XML-serialisable properties. _config packs
 * several settings as bits, which are decoded into text or flags. _disable and _block hold
 * whole-word signal codes from Strings.SwitchSignals. The seven timer words _timeDisable,
 * _timeBlock, _ctrl and _step1 to _step4 are converted between raw words and int values by
 * ValuesConverterCommon.GetWaitTime and SetWaitTime. XmlSerializer matches elements by their
 * XmlElement names, so renaming one stops XML written earlier from loading into that property.
 */
using System.Xml.Serialization;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.MeasuringClasses;
using SYREDOR.Forms.ValidatingClasses;
using Unicon.Common.Connection;


namespace SYREDOR.MRUNIVERSAL.Configuration.Structures.Defenses.Apv
{
    public class ApvStruct : StructBase
    {
        #region [Private fields]

        /// <summary>
        /// _config bit map as used here: 0–2 mode, 3 BlockFromUrov, 4 DisableType, 8 RunXml. No
        /// property exposes bits 5–7 or 9–15.
        /// </summary>
        [Layout(0)] private ushort _config;
        [Layout(1)] private ushort _block;
        [Layout(2)] private ushort _timeBlock;
        [Layout(3)] private ushort _ctrl;
        [Layout(4)] private ushort _disable;
        [Layout(5)] private ushort _timeDisable;
        [Layout(6)] private ushort _step1;
        [Layout(7)] private ushort _step2;
        [Layout(8)] private ushort _step3;
        [Layout(9)] private ushort _step4;

        #endregion [Private fields]
        /// <summary>
        /// Режим АПВ
        /// </summary>
        [BindingProperty(0)]
        [XmlElement(ElementName = "Режим")]
        public string ModeXml
        {
            get
            {
                // Three bits allow up to eight codes to look up in Strings.ApvModes.
                return Validator.Get(_config, Strings.ApvModes, 0, 1, 2);
            }
            set
            {
                // The current _config is passed in so Set can carry over bits 3, 4 and 8, which
                // other properties own.
                _config = Validator.Set(value, Strings.ApvModes, _config, 0, 1, 2);
            }
        }

        /// <summary>
        /// Блокировка от УРОВ
        /// </summary>
        [BindingProperty(1)]
        [XmlElement(ElementName = "блокировка_от_УРОВ")]
        public bool BlockFromUrov
        {
            get { return Common.GetBit(_config, 3); }
            // SetBit also gets the old word, so the mode bits 0–2 stay intact when this flag
            // changes.
            set { _config = Common.SetBit(_config, 3, value); }
        }

        /// <summary>
        /// Вход запрета АПВ
        /// </summary>
        [BindingProperty(2)]
        [XmlElement(ElementName = "вход_запрета_АПВ")]
        public string Disable
        {
            get { return Validator.Get(_disable, Strings.SwitchSignals); }
            // This is a whole-word code: the two-argument Set overwrites all of _disable.
            set { _disable = Validator.Set(value, Strings.SwitchSignals); }
        }

        /// <summary>
        /// Время запрета АПВ
        /// </summary>
        [BindingProperty(3)]
        [XmlElement(ElementName = "время_запрета_АПВ")]
        public int TimeDisable
        {
            // GetWaitTime turns the raw word into an int and SetWaitTime turns it back. Any
            // scaling or limit lives in those methods, not here.
            get { return ValuesConverterCommon.GetWaitTime(_timeDisable); }
            set { _timeDisable = ValuesConverterCommon.SetWaitTime(value); }
        }

        /// <summary>
        /// Вид запрета АПВ
        /// </summary>
        [BindingProperty(4)]
        [XmlElement(ElementName = "вид_запрета")]
        public string DisableType
        {
            get { return Validator.Get(_config, Strings.DisableType, 4); }
            // This is one bit, so DisableType has two possible codes from Strings.DisableType.
            set { _config = Validator.Set(value, Strings.DisableType, _config, 4); }
        }

        /// <summary>
        /// Вход блокировки АПВ
        /// </summary>
        [BindingProperty(5)]
        [XmlElement(ElementName = "вход_блокировки_АПВ")]
        public string BlockingInputXml
        {
            // This is the same kind of whole-word signal code as Disable, but it is stored in
            // _block.
            get { return Validator.Get(_block, Strings.SwitchSignals); }
            set { _block = Validator.Set(value, Strings.SwitchSignals); }
        }

        /// <summary>
        /// Время блокировки АПВ
        /// </summary>
        [XmlElement(ElementName = "время_блокировки_АПВ")]
        [BindingProperty(6)]
        public int TimeBlocking
        {
            get { return ValuesConverterCommon.GetWaitTime(_timeBlock); }
            set { _timeBlock = ValuesConverterCommon.SetWaitTime(value); }
        }

        /// <summary>
        /// Время готовности АПВ
        /// </summary>
        [XmlElement(ElementName = "время_готовности_АПВ")]
        [BindingProperty(7)]
        public int TimeReady
        {
            // The ready time is kept in the word named _ctrl, with the same wait-time conversion
            // as the other timers.
            get { return ValuesConverterCommon.GetWaitTime(_ctrl); }
            set { _ctrl = ValuesConverterCommon.SetWaitTime(value); }
        }

        /// <summary>
        /// КРАТ1
        /// </summary>        
        [XmlElement(ElementName = "КРАТ1")]
        [BindingProperty(8)]
        public int OneCrat
        {
            // The four КРАТ values use _step1 to _step4 in order, each with the same wait-time
            // conversion.
            get { return ValuesConverterCommon.GetWaitTime(_step1); }
            set { _step1 = ValuesConverterCommon.SetWaitTime(value); }
        }

        /// <summary>
        /// КРАТ2
        /// </summary>
        [XmlElement(ElementName = "КРАТ2")]
        [BindingProperty(9)]
        public int TwoCrat
        {
            get { return ValuesConverterCommon.GetWaitTime(_step2); }
            set { _step2 = ValuesConverterCommon.SetWaitTime(value); }
        }

        /// <summary>
        /// КРАТ3
        /// </summary>
        [XmlElement(ElementName = "КРАТ3")]
        [BindingProperty(10)]
        public int ThreeCrat
        {
            get { return ValuesConverterCommon.GetWaitTime(_step3); }
            set { _step3 = ValuesConverterCommon.SetWaitTime(value); }
        }

        /// <summary>
        /// КРАТ4
        /// </summary>
        [XmlElement(ElementName = "КРАТ4")]
        [BindingProperty(11)]
        public int FourCrat
        {
            get { return ValuesConverterCommon.GetWaitTime(_step4); }
            set { _step4 = ValuesConverterCommon.SetWaitTime(value); }
        }

        /// <summary>
        /// запуск_АПВ_по_самопроизвольному_отключению_выключателя
        /// </summary>
        [XmlElement(ElementName = "запуск_АПВ_по_самопроизвольному_отключению_выключателя")]
        [BindingProperty(12)]
        public string RunXml
        {
            // Bit 8 alone is decoded through Strings.BeNo. Passing _config to Set lets the other
            // settings in that word be carried over.
            get { return Validator.Get(_config, Strings.BeNo, 8); }
            set { _config = Validator.Set(value, Strings.BeNo, _config, 8); }
        }
    }
}
