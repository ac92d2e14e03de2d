/*
 * Keeps the RPN measuring and mode settings in three 16-bit words and exposes each one as a string
 * chosen from a StringsConfig list. Each property owns a group of bits inside a shared word.
 * _measurements is divided completely between two sections, with bits 0–7 for section 1 and bits
 * 8–15 for section 2. _measurements1 carries the two Uabc groups and the Iсв input, and _mode
 * carries single-bit flags in bits 4–15. Every setter passes the current word to Validator.Set
 * because neighbouring properties store their bits in that same word.
 */
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.ValidatingClasses;
using System.Xml.Serialization;

namespace SYREDOR.MR7LDP.Configuration.Structures.RPN
{
    /// <summary>
    /// Layout numbers 0–2 fix the word order as _measurements, _measurements1, _mode.
    /// </summary>
    public class RPNParamMeasureStruct : StructBase
    {
        /// <summary>
        /// Bit use: 0–2 section-1 channel, 3–5 section-1 measurement 1, 6–7 section-1 measurement
        /// 2, then 8–10, 11–13 and 14–15 for section 2. No bit of this word is left free.
        /// </summary>
        [Layout(0)] private ushort _measurements;
        /// <summary>
        /// Bits 0–1 and 2–3 hold the Uabc group for each section, and bits 8–11 hold the Iсв input.
        /// Bits 4–7 and 12–15 are not referenced by any property here.
        /// </summary>
        [Layout(1)] private ushort _measurements1;
        /// <summary>
        /// Bits 4 through 15 are each a one-bit setting. Bits 0–3 are not referenced by any
        /// property in this class.
        /// </summary>
        [Layout(2)] private ushort _mode;
        [BindingProperty(0)]
        [XmlElement(ElementName = "Секция_1")]
        public string MeasureBinding1
        {
            // Three bits leave room for eight codes. Section 2 reuses the same KanalUside list at
            // bits 8–10, so both sections offer the same channel choices.
            get => Validator.Get(this._measurements, StringsConfig.KanalUside, 0, 1, 2);
            set => this._measurements = Validator.Set(value, StringsConfig.KanalUside, this._measurements, 0, 1, 2);
        }
        [BindingProperty(1)]
        [XmlElement(ElementName = "Группа_Uabc1")]
        public string GroupUabc1
        {
            get => Validator.Get(this._measurements1, StringsConfig.PolarisUabc, 0, 1);
            set => this._measurements1 = Validator.Set(value, StringsConfig.PolarisUabc, this._measurements1, 0, 1);
        }
        [BindingProperty(2)]
        [XmlElement(ElementName = "Измерения_1_секции_1")]
        public string Measure1Section1
        {
            // Measurement 1 of section 1 takes bits 3–5, directly above the channel bits 0–2 and
            // below measurement 2 at bits 6–7.
            get => Validator.Get(this._measurements, StringsConfig.Maasurment1Section, 3, 4, 5);
            set => this._measurements = Validator.Set(value, StringsConfig.Maasurment1Section, this._measurements, 3, 4, 5);
        }
        [BindingProperty(3)]
        [XmlElement(ElementName = "Измерения_2_секции_1")]
        public string Measure2Section1
        {
            // Two bits give up to four Maasurment2Section codes, against eight for measurement 1.
            get => Validator.Get(this._measurements, StringsConfig.Maasurment2Section, 6, 7);
            set => this._measurements = Validator.Set(value, StringsConfig.Maasurment2Section, this._measurements, 6, 7);
        }
        [BindingProperty(4)]
        [XmlElement(ElementName = "Секция_2")]
        public string MeasureBinding2
        {
            // Section 2 repeats section 1's layout shifted up by 8 bits. For example, the channel
            // moves from bits 0–2 to 8–10, measurement 1 from 3–5 to 11–13, and measurement 2 from
            // 6–7 to 14–15.
            get => Validator.Get(this._measurements, StringsConfig.KanalUside, 8, 9, 10);
            set => this._measurements = Validator.Set(value, StringsConfig.KanalUside, this._measurements, 8, 9, 10);
        }
        [BindingProperty(5)]
        [XmlElement(ElementName = "Группа_Uabc2")]
        public string GroupUabc2
        {
            // The second Uabc group sits at bits 2–3 of _measurements1, directly after the first,
            // not shifted by 8 as in _measurements.
            get => Validator.Get(this._measurements1, StringsConfig.PolarisUabc, 2, 3);
            set => this._measurements1 = Validator.Set(value, StringsConfig.PolarisUabc, this._measurements1, 2, 3);
        }
        [BindingProperty(6)]
        [XmlElement(ElementName = "Измерения_1_секции_2")]
        public string Measure1Section2
        {
            get => Validator.Get(this._measurements, StringsConfig.Maasurment1Section, 11, 12, 13);
            set => this._measurements = Validator.Set(value, StringsConfig.Maasurment1Section, this._measurements, 11, 12, 13);
        }

        [BindingProperty(7)]
        [XmlElement(ElementName = "Измерения_2_секции_2")]
        public string Measure2Section2
        {
            get => Validator.Get(this._measurements, StringsConfig.Maasurment2Section, 14, 15);
            set => this._measurements = Validator.Set(value, StringsConfig.Maasurment2Section, this._measurements, 14, 15);
        }
        [BindingProperty(8)]
        [XmlElement(ElementName = "Регулирование_ручной")]
        public string ModeManual
        {
            // Bit 4 is the lowest _mode bit in use. It takes its text from RegulationControl,
            // while the other one-bit flags use ForbiddenAllowed, OffOn, YesNo or DirectionSwitch.
            get => Validator.Get(this._mode, StringsConfig.RegulationControl, 4);
            set => this._mode = Validator.Set(value, StringsConfig.RegulationControl, this._mode, 4);
        }
        [BindingProperty(9)]
        [XmlElement(ElementName = "Регулирование_дистанционный")]
        public string ModeDist
        {
            get => Validator.Get(this._mode, StringsConfig.ForbiddenAllowed, 5);
            set => this._mode = Validator.Set(value, StringsConfig.ForbiddenAllowed, this._mode, 5);
        }
        [BindingProperty(10)]
        [XmlElement(ElementName = "Регулирование_dU_Блок")]
        public string ModeDUBlock
        {
            get => Validator.Get(this._mode, StringsConfig.OffOn, 6);
            set => this._mode = Validator.Set(value, StringsConfig.OffOn, this._mode, 6);
        }
        [BindingProperty(11)]
        [XmlElement(ElementName = "Ввод_логометра")]
        public string ModeSwitchRatiometr
        {
            get => Validator.Get(this._mode, StringsConfig.YesNo, 7);
            set => this._mode = Validator.Set(value, StringsConfig.YesNo, this._mode, 7);
        }
        [BindingProperty(12)]
        [XmlElement(ElementName = "Направление_счета_при_переключениях")]
        public string ModeSwitchDirect
        {
            // Bit 8 picks the counting direction from the DirectionSwitch list.
            get => Validator.Get(this._mode, StringsConfig.DirectionSwitch, 8);
            set => this._mode = Validator.Set(value, StringsConfig.DirectionSwitch, this._mode, 8);
        }
        [BindingProperty(13)]
        [XmlElement(ElementName = "Фикс_блок_привод_непошел")]
        public string FaultDriveFixDriveNotGO
        {
            // Bits 9–11 hold the fixing flags for the three drive faults, in the order not
            // started, stuck and run. Bits 12–14 hold the disconnect-action flags for the same
            // three faults in the same order.
            get => Validator.Get(this._mode, StringsConfig.YesNo, 9);
            set => this._mode = Validator.Set(value, StringsConfig.YesNo, this._mode, 9);
        }
        [BindingProperty(14)]
        [XmlElement(ElementName = "Фикс_блок_привод_застрял")]
        public string FaultDriveFixDriveStuck
        {
            get => Validator.Get(this._mode, StringsConfig.YesNo, 10);
            set => this._mode = Validator.Set(value, StringsConfig.YesNo, this._mode, 10);
        }
        [BindingProperty(15)]
        [XmlElement(ElementName = "Фикс_блок_привод_побежал")]
        public string FaultDriveFixRun
        {
            get => Validator.Get(this._mode, StringsConfig.YesNo, 11);
            set => this._mode = Validator.Set(value, StringsConfig.YesNo, this._mode, 11);
        }
        [BindingProperty(16)]
        [XmlElement(ElementName = "Действие_на_отключение_привод_непошел")]
        public string DisconnectDriveFixDriveNotGO
        {
            // This is the disconnect-action counterpart of bit 9; the pairs are 9↔12, 10↔13 and
            // 11↔14.
            get => Validator.Get(this._mode, StringsConfig.YesNo, 12);
            set => this._mode = Validator.Set(value, StringsConfig.YesNo, this._mode, 12);
        }
        [BindingProperty(17)]
        [XmlElement(ElementName = "Действие_на_отключение_привод_застрял")]
        public string DisconnectDriveFixDriveStuck
        {
            get => Validator.Get(this._mode, StringsConfig.YesNo, 13);
            set => this._mode = Validator.Set(value, StringsConfig.YesNo, this._mode, 13);
        }
        [BindingProperty(18)]
        [XmlElement(ElementName = "Действие_на_отключение_привод_побежал")]
        public string DisconnectDriveFixRun
        {
            get => Validator.Get(this._mode, StringsConfig.YesNo, 14);
            set => this._mode = Validator.Set(value, StringsConfig.YesNo, this._mode, 14);
        }
        [BindingProperty(19)]
        [XmlElement(ElementName = "Вход_Iсв")]
        public string MeasureIsv
        {
            // Four bits, 8 to 11, give room for up to sixteen NumberInputI codes.
            get => Validator.Get(this._measurements1, StringsConfig.NumberInputI, 8, 9, 10, 11);
            set => this._measurements1 = Validator.Set(value, StringsConfig.NumberInputI, this._measurements1, 8, 9, 10, 11);
        }
        [BindingProperty(20)]
        [XmlElement(ElementName = "РПН_режим")]
        public string RPNMode
        {
            // The highest bit of _mode, bit 15, switches RPN mode through the OffOn list.
            get => Validator.Get(this._mode, StringsConfig.OffOn, 15);
            set => this._mode = Validator.Set(value, StringsConfig.OffOn, this._mode, 15);
        }
    }
}
