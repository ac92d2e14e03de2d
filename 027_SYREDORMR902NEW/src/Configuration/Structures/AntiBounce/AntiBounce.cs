/*
 * Holds one anti-bounce setting as two raw codes and offers each to data binding and XML as text,
 * mapping between code and text with Validator against a list from Strings.
 */
using System.Xml.Serialization;
using SYREDOR.Devices.Structures;

using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.ValidatingClasses;

namespace SYREDOR.MR902NEW.Configuration.Structures.AntiBounce
{
    public class AntiBounce : StructBase
    {
        [BindingProperty(0)]
        [XmlAttribute(AttributeName = "Тип")]
        public string TypeAntiBounce
        {
            get { return Validator.Get(this.AntiBounceType, Strings.ModeAntiBounce); }
            set { this.AntiBounceType = Validator.Set(value, Strings.ModeAntiBounce); }
        }

        [BindingProperty(1)]
        [XmlAttribute(AttributeName = "Значение")]
        public string ValueAntiBounce
        {
            get { return Validator.Get(this.AntiBounceValue,Strings.CountAntiBounce); }
            set { this.AntiBounceValue = Validator.Set(value,Strings.CountAntiBounce); }
        }

        /// <summary>
        /// The display properties read and write these two numbers, so setting either code changes
        /// the text its matching property returns.
        /// </summary>
        public ushort AntiBounceType { get; set; }
        public ushort AntiBounceValue { get; set; }
    }
}
