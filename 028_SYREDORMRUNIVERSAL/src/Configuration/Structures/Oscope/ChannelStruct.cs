/*
 * Turns oscilloscope channel words into named signals for the grid and XML. ChannelStruct maps one
 * word through the relay signal table. ChannelWithBase has no laid-out fields: it carries a base
 * number and a channel code that OscopeAllChannelsStruct fills in. It picks the signal table by
 * base, so Base must be set before ChannelStr. On MR761OBR, base 3 is shown as "Б4" and decoded
 * with table 2.
 */
namespace SYREDOR.MRUNIVERSAL.Configuration.Structures.Oscope
{
    using System.Xml.Serialization;
    using SYREDOR.Devices.Structures.Attributes;
    using Forms.ValidatingClasses;

    /// <summary>
    /// Структура, описывающая один канал осциллографа
    /// </summary>
    [XmlType(TypeName = ("Один_канал"))]
    public class ChannelStruct : Devices.Structures.StructBase
    {
        #region [Private fields]

        /// <summary>
        /// The whole word is the signal code that is looked up in Strings.RelaySignals.
        /// </summary>
        [Layout(0)] private ushort _channel;

        #endregion

        #region [Property Exposed]

        /// <summary>
        /// Канал строкой
        /// </summary>
        [XmlAttribute(AttributeName = ("Канал"))]
        [BindingProperty(0)]
        public string ChannelStr
        {
            get { return Validator.Get(this._channel, Strings.RelaySignals); }
            set { this._channel = Validator.Set(value, Strings.RelaySignals); }
        }
        #endregion [Property Exposed]
    }

    public class ChannelWithBase : Devices.Structures.StructBase
    {
        [XmlAttribute(AttributeName = ("База"))]
        [BindingProperty(0)]
        public string BaseStr
        {
            get
            {
                // On MR761OBR, base 3 is named "Б4" directly rather than looked up in OscBases.
                if (Strings.DeviceName.Equals("MR761OBR") && this.Base.Equals((byte)3)) return "Б4" ;
                else return Validator.Get((ushort)this.Base, Strings.OscBases);
            }

            set
            {
                
                // This is the reverse mapping: "Б4" becomes base 3 only on MR761OBR. Any other
                // name goes through OscBases, and the resulting code is cast to a byte.
                if (Strings.DeviceName == "MR761OBR" && value.Equals("Б4"))
                {
                    this.Base = 3;
                }
                else this.Base = (byte)Validator.Set(value, Strings.OscBases);
            }
        }
        [XmlAttribute(AttributeName = ("Канал"))]
        [BindingProperty(1)]
        public string ChannelStr
        {
            get
            {
                System.Collections.Generic.Dictionary<ushort, string> signals;
                if (Strings.DeviceName.Equals("MR761OBR") && this.Base.Equals((byte)3))
                {
                    // On MR761OBR, base 3 reuses the signal table at index 2, the same index that
                    // ReleOutputStruct computes for "Б4".
                    signals = Strings.OscChannelSignals[2];
                }
                else
                {
                    signals = Strings.OscChannelSignals[this.Base];
                }

                return Validator.Get(this.Channel, signals);
            }

            set
            {
                System.Collections.Generic.Dictionary<ushort, string> signals;
                if (Strings.DeviceName.Equals("MR761OBR") && this.Base.Equals((byte)3))
                {
                    signals = Strings.OscChannelSignals[2];
                }
                else
                {
                    signals = Strings.OscChannelSignals[this.Base];
                }

                this.Channel = Validator.Set(value, signals);
            }
        }

        /// <summary>
        /// These are plain properties with no Layout attribute; OscopeAllChannelsStruct fills them
        /// from its packed words.
        /// </summary>
        public byte Base { get; set; }
        public ushort Channel { get; set; }
    }
}
