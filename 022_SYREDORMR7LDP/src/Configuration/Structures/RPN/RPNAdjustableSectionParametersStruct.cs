/*
 * Holds the settings of one regulated section as fourteen 16-bit words and presents each one as a
 * Double. Every getter converts its stored word through a ValuesConverterCommon Get method, and
 * every setter converts the Double back through the matching Set method, so no Double is ever
 * stored. Layout indices 0 to 13 on the fields and BindingProperty indices 0 to 13 on the
 * properties run in the same order, so word n backs property n. Thirteen properties use the
 * Ustavka256 pair, and Imax alone uses the Ustavka40 pair.
 */
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.MeasuringClasses;
using System;
using System.Xml.Serialization;

namespace SYREDOR.MR7LDP.Configuration.Structures.RPN
{
    /// <summary>
    /// RPNStructV305 holds two instances of this type, at Layout 4 and 5, so any change here
    /// applies to both regulated sections at once.
    /// </summary>
    public class RPNAdjustableSectionParametersStruct : StructBase
    {
        /// <summary>
        /// Layout numbers run from 0 to 13 with no gaps and mirror the BindingProperty numbers
        /// below, so adding or reordering a field means renumbering both sets together.
        /// </summary>
        [Layout(0)] private ushort _Up;
        [Layout(1)] private ushort _Up1;
        [Layout(2)] private ushort _Up2;
        [Layout(3)] private ushort _Up3;
        [Layout(4)] private ushort _dU;
        [Layout(5)] private ushort _dUblk;
        [Layout(6)] private ushort _Uminauto;
        [Layout(7)] private ushort _Uminmanual;
        [Layout(8)] private ushort _Umax;
        [Layout(9)] private ushort _U2;
        [Layout(10)] private ushort _Un;
        /// <summary>
        /// This word is read and written through GetUstavka40 and SetUstavka40 rather than the 256
        /// pair, so its raw value does not convert to the same Double as a voltage word with the
        /// same bits.
        /// </summary>
        [Layout(11)] private ushort _Imax;
        [Layout(12)] private ushort _Uk;
        [Layout(13)] private ushort _Ukmax;

        #region [Public properties]

        /// <summary>
        /// A write followed by a read is a round trip through a ushort. The setter keeps only
        /// SetUstavka256(value), and the getter returns GetUstavka256 of that word, so reading back
        /// can give a different Double than the one written, because a ushort holds far fewer
        /// distinct values than a Double.
        /// </summary>
        [BindingProperty(0)]
        [XmlElement(ElementName = "Уставка_напряжения_поддержания")]
        public Double Up
        {
            get
            {
                // Converts on every read, so the Double is never cached and always reflects the
                // current word.
                return ValuesConverterCommon.GetUstavka256(this._Up);
            }
            set
            {
                this._Up = ValuesConverterCommon.SetUstavka256(value);
            }
        }
        /// <summary>
        /// Up1, Up2 and Up3 repeat the Up pattern at binding indices 1 to 3, and each one touches
        /// only its own word.
        /// </summary>
        [BindingProperty(1)]
        [XmlElement(ElementName = "Уставка_напряжения_поддержания_1")]
        public Double Up1
        {
            get
            {
                return ValuesConverterCommon.GetUstavka256(this._Up1);
            }
            set
            {
                this._Up1 = ValuesConverterCommon.SetUstavka256(value);
            }
        }
        [BindingProperty(2)]
        [XmlElement(ElementName = "Уставка_напряжения_поддержания_2")]
        public Double Up2
        {
            get
            {
                return ValuesConverterCommon.GetUstavka256(this._Up2);
            }
            set
            {
                this._Up2 = ValuesConverterCommon.SetUstavka256(value);
            }
        }
        [BindingProperty(3)]
        [XmlElement(ElementName = "Уставка_напряжения_поддержания_3")]
        public Double Up3
        {
            get
            {
                return ValuesConverterCommon.GetUstavka256(this._Up3);
            }
            set
            {
                this._Up3 = ValuesConverterCommon.SetUstavka256(value);
            }
        }
        /// <summary>
        /// The XmlElement names are fixed, so a C# property can be renamed without changing saved
        /// XML, but changing an ElementName stops XmlSerializer from matching elements in files
        /// saved before the change.
        /// </summary>
        [BindingProperty(4)]
        [XmlElement(ElementName = "Уставка_напряжения_зоны_нечувствительности")]
        public Double DU
        {
            get
            {
                return ValuesConverterCommon.GetUstavka256(this._dU);
            }
            set
            {
                this._dU = ValuesConverterCommon.SetUstavka256(value);
            }
        }
        [BindingProperty(5)]
        [XmlElement(ElementName = "Уставка_блокировки_по_изменению_напряжения")]
        public Double DUblk
        {
            get
            {
                return ValuesConverterCommon.GetUstavka256(this._dUblk);
            }
            set
            {
                this._dUblk = ValuesConverterCommon.SetUstavka256(value);
            }
        }
        /// <summary>
        /// Uminauto and Uminmanual are stored as two independent words with the same conversion,
        /// and nothing in this class orders them against each other or against Umax.
        /// </summary>
        [BindingProperty(6)]
        [XmlElement(ElementName = "Уставка_минимального_напряжения_для_автоматического_режима")]
        public Double Uminauto
        {
            get
            {
                return ValuesConverterCommon.GetUstavka256(this._Uminauto);
            }
            set
            {
                this._Uminauto = ValuesConverterCommon.SetUstavka256(value);
            }
        }
        [BindingProperty(7)]
        [XmlElement(ElementName = "Уставка_минимального_напряжения_для_ручного_и_дистанционного_режима")]
        public Double Uminmanual
        {
            get
            {
                return ValuesConverterCommon.GetUstavka256(this._Uminmanual);
            }
            set
            {
                this._Uminmanual = ValuesConverterCommon.SetUstavka256(value);
            }
        }
        [BindingProperty(8)]
        [XmlElement(ElementName = "Уставка_максимального_напряжения")]
        public Double Umax
        {
            get
            {
                return ValuesConverterCommon.GetUstavka256(this._Umax);
            }
            set
            {
                this._Umax = ValuesConverterCommon.SetUstavka256(value);
            }
        }
        [BindingProperty(9)]
        [XmlElement(ElementName = "Уставка_срабатывания_блокировки_по_напряжению_U2")]
        public Double U2
        {
            get
            {
                return ValuesConverterCommon.GetUstavka256(this._U2);
            }
            set
            {
                this._U2 = ValuesConverterCommon.SetUstavka256(value);
            }
        }
        [BindingProperty(10)]
        [XmlElement(ElementName = "Уставка_срабатывания_блокировки_по_напряжению_Un")]
        public Double Un
        {
            get
            {
                return ValuesConverterCommon.GetUstavka256(this._Un);
            }
            set
            {
                this._Un = ValuesConverterCommon.SetUstavka256(value);
            }
        }
        /// <summary>
        /// The only property converted with the Ustavka40 pair. Switching it to the 256 pair would
        /// change which Double every existing stored Imax word maps to.
        /// </summary>
        [BindingProperty(11)]
        [XmlElement(ElementName = "Уставка_срабатывания_блокировки_по_току")]
        public Double Imax
        {
            get
            {
                return ValuesConverterCommon.GetUstavka40(this._Imax);
            }
            set
            {
                this._Imax = ValuesConverterCommon.SetUstavka40(value);
            }
        }
        /// <summary>
        /// Uk and Ukmax are separate words with the same conversion, and no check here keeps Uk at
        /// or below Ukmax.
        /// </summary>
        [BindingProperty(12)]
        [XmlElement(ElementName = "Напряжение_для_расчета_коррекции_по_току")]
        public Double Uk
        {
            get
            {
                return ValuesConverterCommon.GetUstavka256(this._Uk);
            }
            set
            {
                this._Uk = ValuesConverterCommon.SetUstavka256(value);
            }
        }
        [BindingProperty(13)]
        [XmlElement(ElementName = "Максимальное_напряжение_для_расчета_коррекции_по_току")]
        public Double Ukmax
        {
            get
            {
                return ValuesConverterCommon.GetUstavka256(this._Ukmax);
            }
            set
            {
                this._Ukmax = ValuesConverterCommon.SetUstavka256(value);
            }
        }

        #endregion [Public properties]
    }
}
