/*
 * Stores nineteen 16-bit words, one for each discrete input function of the regulator, and
 * presents each one as a string. Every getter passes its word and the
 * StringsConfig.ExternalDafenseSrab list to Validator.Get, and every setter passes the string and
 * the same list to Validator.Set, so all nineteen inputs choose from one shared set of entries.
 * Layout indices 0 to 18 and BindingProperty indices 0 to 18 follow the same order, so field n
 * backs property n. XmlSerializer writes only the public string properties, so saved XML holds the
 * text form, not the raw words.
 */
using System.Xml.Serialization;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.ValidatingClasses;

namespace SYREDOR.MR7LDP.Configuration.Structures.RPN
{
    /// <summary>
    /// Contains no logic beyond the property pairs. Until a setter runs, each ushort field holds
    /// the C# default of zero, and its getter returns whatever Validator.Get yields for that word.
    /// </summary>
    public class RPNInputSignalsStruct : StructBase
    {
        #region [Private fields]
        
        /// <summary>
        /// The trailing Russian comments name each input's function, and the XmlElement names below
        /// repeat them.
        /// </summary>
        [Layout(0)] private ushort _disableAdd;//Запрет приб
        [Layout(1)] private ushort _disableSub;//Запрет убав
        [Layout(2)] private ushort _blkI;//Блокировка по току
        [Layout(3)] private ushort _blkt;//Блокировка по t
        [Layout(4)] private ushort _blkExt;//Внешняя блокировка
        [Layout(5)] private ushort _blkAuto;//Блокировка авт и дист
        [Layout(6)] private ushort _add;//Прибавить
        [Layout(7)] private ushort _sub;//Убавить
        [Layout(8)] private ushort _ctrlSection;//Контроль 2х секций
        [Layout(9)] private ushort _clrBlk;//Сброс блокировки
        [Layout(10)] private ushort _switchSec;//Переключение
        [Layout(11)] private ushort _section1;//Секция 1
        [Layout(12)] private ushort _section2;//Секция 2
        [Layout(13)] private ushort _automode;//Автоматический режим
        /// <summary>
        /// Fields 14 to 16 have no trailing comment. Their inputs are identified only by the XML
        /// element names Uп1, Uп2 and Uп3 on InpUp1 to InpUp3.
        /// </summary>
        [Layout(14)] private ushort _inp_up1;
        [Layout(15)] private ushort _inp_up2;
        [Layout(16)] private ushort _inp_up3;
        /// <summary>
        /// Layout 17 and 18 follow the three unnamed inputs. Inserting a field earlier would shift
        /// both of them along with every BindingProperty index after it.
        /// </summary>
        [Layout(17)] private ushort _ctrlPower;//Контроль питания привода
        [Layout(18)] private ushort _clrSignal;//Сброс сигнализации
       
        #endregion [Private fields]
        

        #region [Public properties]

        /// <summary>
        /// Both accessors pass StringsConfig.ExternalDafenseSrab. Keep them matched if the list
        /// ever changes, since the word stored by Set is the one Get later turns back into text.
        /// </summary>
        [BindingProperty(0)]
        [XmlElement(ElementName = "Запрет_приб")]
        public string ВisableAdd
        {
            get { return Validator.Get(this._disableAdd, StringsConfig.ExternalDafenseSrab); }
            set { this._disableAdd = Validator.Set(value, StringsConfig.ExternalDafenseSrab); }
        }
        [BindingProperty(1)]
        [XmlElement(ElementName = "Запрет_убав")]
        public string ВisableSub
        {
            get { return Validator.Get(this._disableSub, StringsConfig.ExternalDafenseSrab); }
            set { this._disableSub = Validator.Set(value, StringsConfig.ExternalDafenseSrab); }
        }
        /// <summary>
        /// The blocking inputs at indices 2 to 5 are plain signal selections like the rest, and
        /// this class applies no rule linking them to each other.
        /// </summary>
        [BindingProperty(2)]
        [XmlElement(ElementName = "Блокировка_по_току")]
        public string BlkI
        {
            get { return Validator.Get(this._blkI, StringsConfig.ExternalDafenseSrab); }
            set { this._blkI = Validator.Set(value, StringsConfig.ExternalDafenseSrab); }
        }
        [BindingProperty(3)]
        [XmlElement(ElementName = "Блокировка_по_t")]
        public string BlkT
        {
            get { return Validator.Get(this._blkt, StringsConfig.ExternalDafenseSrab); }
            set { this._blkt = Validator.Set(value, StringsConfig.ExternalDafenseSrab); }
        }
        [BindingProperty(4)]
        [XmlElement(ElementName = "Внешняя_блокировка")]
        public string BlkExt
        {
            get { return Validator.Get(this._blkExt, StringsConfig.ExternalDafenseSrab); }
            set { this._blkExt = Validator.Set(value, StringsConfig.ExternalDafenseSrab); }
        }
        [BindingProperty(5)]
        [XmlElement(ElementName = "Блокировка_авт_и_дист")]
        public string BlkAuto
        {
            get { return Validator.Get(this._blkAuto, StringsConfig.ExternalDafenseSrab); }
            set { this._blkAuto = Validator.Set(value, StringsConfig.ExternalDafenseSrab); }
        }
        /// <summary>
        /// Add and Sub are separate words, and nothing here stops both from being assigned the same
        /// entry.
        /// </summary>
        [BindingProperty(6)]
        [XmlElement(ElementName = "Прибавить")]
        public string Add
        {
            get { return Validator.Get(this._add, StringsConfig.ExternalDafenseSrab); }
            set { this._add = Validator.Set(value, StringsConfig.ExternalDafenseSrab); }
        }
        [BindingProperty(7)]
        [XmlElement(ElementName = "Убавить")]
        public string Sub
        {
            get { return Validator.Get(this._sub, StringsConfig.ExternalDafenseSrab); }
            set { this._sub = Validator.Set(value, StringsConfig.ExternalDafenseSrab); }
        }
        /// <summary>
        /// The section-control input is stored with the same list as every other input.
        /// </summary>
        [BindingProperty(8)]
        [XmlElement(ElementName = "Контроль_2х_секций")]
        public string CtrlSection
        {
            get { return Validator.Get(this._ctrlSection, StringsConfig.ExternalDafenseSrab); }
            set { this._ctrlSection = Validator.Set(value, StringsConfig.ExternalDafenseSrab); }
        }
        [BindingProperty(9)]
        [XmlElement(ElementName = "Сброс_блокировки")]
        public string СlrBlk
        {
            get { return Validator.Get(this._clrBlk, StringsConfig.ExternalDafenseSrab); }
            set { this._clrBlk = Validator.Set(value, StringsConfig.ExternalDafenseSrab); }
        }
        [BindingProperty(10)]
        [XmlElement(ElementName = "Переключение")]
        public string SwitchSec
        {
            get { return Validator.Get(this._switchSec, StringsConfig.ExternalDafenseSrab); }
            set { this._switchSec = Validator.Set(value, StringsConfig.ExternalDafenseSrab); }
        }
        /// <summary>
        /// Section1 and Section2 are independent selections at indices 11 and 12.
        /// </summary>
        [BindingProperty(11)]
        [XmlElement(ElementName = "Секция_1")]
        public string Section1
        {
            get { return Validator.Get(this._section1, StringsConfig.ExternalDafenseSrab); }
            set { this._section1 = Validator.Set(value, StringsConfig.ExternalDafenseSrab); }
        }
        [BindingProperty(12)]
        [XmlElement(ElementName = "Секция_2")]
        public string Section2
        {
            get { return Validator.Get(this._section2, StringsConfig.ExternalDafenseSrab); }
            set { this._section2 = Validator.Set(value, StringsConfig.ExternalDafenseSrab); }
        }
        [BindingProperty(13)]
        [XmlElement(ElementName = "Автоматический_режим")]
        public string Automode
        {
            get { return Validator.Get(this._automode, StringsConfig.ExternalDafenseSrab); }
            set { this._automode = Validator.Set(value, StringsConfig.ExternalDafenseSrab); }
        }
        /// <summary>
        /// InpUp1 to InpUp3 sit at indices 14 to 16, directly after Automode.
        /// </summary>
        [BindingProperty(14)]
        [XmlElement(ElementName = "Uп1")]
        public string InpUp1
        {
            get { return Validator.Get(this._inp_up1, StringsConfig.ExternalDafenseSrab); }
            set { this._inp_up1 = Validator.Set(value, StringsConfig.ExternalDafenseSrab); }
        }
        [BindingProperty(15)]
        [XmlElement(ElementName = "Uп2")]
        public string InpUp2
        {
            get { return Validator.Get(this._inp_up2, StringsConfig.ExternalDafenseSrab); }
            set { this._inp_up2 = Validator.Set(value, StringsConfig.ExternalDafenseSrab); }
        }
        [BindingProperty(16)]
        [XmlElement(ElementName = "Uп3")]
        public string InpUp3
        {
            get { return Validator.Get(this._inp_up3, StringsConfig.ExternalDafenseSrab); }
            set { this._inp_up3 = Validator.Set(value, StringsConfig.ExternalDafenseSrab); }
        }
        /// <summary>
        /// CtrlPower and ClrSignal close the layout at indices 17 and 18.
        /// </summary>
        [BindingProperty(17)]
        [XmlElement(ElementName = "Контроль_питания_привода")]
        public string CtrlPower
        {
            get { return Validator.Get(this._ctrlPower, StringsConfig.ExternalDafenseSrab); }
            set { this._ctrlPower = Validator.Set(value, StringsConfig.ExternalDafenseSrab); }
        }
        [BindingProperty(18)]
        [XmlElement(ElementName = "Сброс_сигнализации")]
        public string ClrSignal
        {
            get { return Validator.Get(this._clrSignal, StringsConfig.ExternalDafenseSrab); }
            set { this._clrSignal = Validator.Set(value, StringsConfig.ExternalDafenseSrab); }
        }
        
        #endregion [Public properties]
    }
}
