/*
 * Represents one command row: a numeric type code plus password and JS flags. TypeCommand shows
 * the code as text from Strings.ImpDlit through Validator. The two bool properties pass straight
 * through to their backing values, which AllComands packs into the device words and reads back out
 * of them.
 */
using System.Xml.Serialization;
using SYREDOR.Devices.Structures;

using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.ValidatingClasses;

namespace SYREDOR.MR902NEW.Configuration.Structures.Commands
{
    public class Command : StructBase
    {
        [BindingProperty(0)]
        [XmlAttribute(AttributeName = "Тип")]
        public string TypeCommand
        {
            get { return Validator.Get(this.CommandType, Strings.ImpDlit); }
            set { this.CommandType = Validator.Set(value, Strings.ImpDlit); }
        }

        [BindingProperty(1)]
        [XmlAttribute(AttributeName = "Пароль")]
        public bool PasswordCommand
        {
            get { return this.PasswordCommandValue; }
            set { this.PasswordCommandValue = value; }
        }

        [BindingProperty(2)]
        [XmlAttribute(AttributeName = "ЖС")]
        public bool JSCommand
        {
            get { return this.JSCommandValue; }
            set { this.JSCommandValue = value; }
        }

        /// <summary>
        /// This is the raw index into Strings.ImpDlit, and AllComands sets it directly when
        /// unpacking a word.
        /// </summary>
        public ushort CommandType { get; set; }
        public bool PasswordCommandValue { get; set; }
        public bool JSCommandValue { get; set; }

    }
}
