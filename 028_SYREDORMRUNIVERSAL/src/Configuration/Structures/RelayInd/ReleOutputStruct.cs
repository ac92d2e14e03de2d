/*
 * Describes one relay output as four words. _type holds the signal type at position 0 and the base
 * in bits 12–13. SignalXml decodes _signal with the signal table chosen by that base, so the base
 * must be set before the signal. Wait converts _wait through ValuesConverterCommon. On MR761OBR, a
 * base value of 3 that has no entry in OscBases is named "Б4".
 */
namespace SYREDOR.MRUNIVERSAL.Configuration.Structures.RelayInd
{
    using System;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;
    using System.Xml.Serialization;
    using SYREDOR.Devices.Structures.Attributes;
    using Forms.ValidatingClasses;
    using Forms.MeasuringClasses;
    using Unicon.Common.Connection;

    /// <summary>
    /// релейный выход
    /// </summary>
    [XmlType(TypeName = ("Одно_реле") )]
    public class ReleOutputStruct : Devices.Structures.StructBase
    {
        [Layout(0)] private ushort _signal;
        [Layout(1)] private ushort _type;
        [Layout(2)] private ushort _wait;
        [Layout(3)] private ushort _rez;

        [XmlAttribute(AttributeName = ("Тип"))]
        [BindingProperty(0)]
        public string TypeXml
        {
            get { return Validator.Get(this._type, Strings.SignalType, 0); }
            set { this._type = Validator.Set(value, Strings.SignalType, this._type, 0); }
        }

        [XmlAttribute(AttributeName = ("База"))]
        [BindingProperty(1)]
        public string Base
        {
            get
            {
                if (Strings.DeviceName == "MR761OBR")
                {
                    int[] indexes = new[] { 12, 13 };
                    // Shifting right by 12 turns bits 12–13 into a number from 0 to 3. Example:
                    // with both bits set, 0x3000 >> 12 = 3, which is shown as "Б4" when OscBases
                    // has fewer than four entries.
                    if ((ushort) (Common.GetBits(this._type, indexes)) >> indexes[0] >= (Strings.OscBases.Count))
                    {
                        return "Б4";
                    }
                }
                return Validator.Get(this._type, Strings.OscBases ,12, 13);
            }
            set
            {
                if (Strings.DeviceName == "MR761OBR" && value == "Б4")
                {
                    // Writes 3 into bits 12–13 directly, because "Б4" is not looked up in
                    // OscBases.
                    this._type = Common.SetBits(this._type, (ushort) 3, 12, 13);
                }
                else
                {
                    this._type = Validator.Set(value, Strings.OscBases, this._type, 12, 13);
                }
            }
        }

        [XmlAttribute(AttributeName = ("Сигнал"))]
        [BindingProperty(2)]
        public string SignalXml
        {
            get
            {
                // The table depends on the current Base string, so Base must be set before this
                // setter runs.
                Dictionary<ushort, string> sig = Strings.OscChannelSignals[CurrentBase(this.Base)];
                return Validator.Get(this._signal, sig);
            }
            set
            {
                var sig = Strings.OscChannelSignals[CurrentBase(this.Base)];
                this._signal = Validator.Set(value, sig);
            }
        }

        [XmlAttribute(AttributeName = ("Время"))]
        [BindingProperty(3)]
        public int Wait
        {
            get { return ValuesConverterCommon.GetWaitTime(this._wait); }
            set { this._wait = ValuesConverterCommon.SetWaitTime(value); }
        }

        private int CurrentBase(string baseString)
        {   
            // The base index is the digits in the name minus one. On MR761OBR, "Б4" instead gives
            // 4 − 2 = 2, the same table ChannelWithBase uses for base 3. A name with no digits
            // leaves an empty string, and Convert.ToInt32 throws on it.
            if (Strings.DeviceName == "MR761OBR" && baseString == "Б4") return (Convert.ToInt32(Regex.Replace(baseString, "[^\\d]+", ""))) -2;
            return (Convert.ToInt32(Regex.Replace(baseString, "[^\\d]+", ""))) -1;
        }
    }
}
