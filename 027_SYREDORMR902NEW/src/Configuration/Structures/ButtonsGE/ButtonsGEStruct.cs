/*
 * Packs the eight function-button assignments into three layout words, five bits per button, and
 * exposes each button as a text property for binding and XML. Each getter pulls its five-bit field
 * out of a word and turns it into an entry of Strings.ListCommands through Validator. Each setter
 * hands Validator the chosen text, the current word and the same bit positions, and stores the
 * word it returns. The first two words each hold three buttons, so the bit lists of neighbouring
 * properties must not overlap.
 */
using System.Xml.Serialization;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.ValidatingClasses;


namespace SYREDOR.MR902NEW.Configuration.Structures.ButtonsGE
{
    public class ButtonsGEStruct : StructBase
    {
        [Layout(0)] private ushort _buttons1;                //1-я группа _кнопок ( 0-4:F1, 5-9:F2, 10-14:F3)
        [Layout(1)] private ushort _buttons2;                //2-я группа _кнопок ( 0-4:F4, 5-9:F5, 10-14:F6)
        [Layout(2)] private ushort _buttons3;                //3-я группа _кнопок ( 0-4:F7, 5-9:F8)
        [Layout(3)] private ushort _buttons4;

        [BindingProperty(0)]
        [XmlElement(ElementName = "F-кнопка_1")]
        public string Button1 { get { return Validator.Get(this._buttons1, Strings.ListCommands, 0, 1, 2, 3, 4); } set { this._buttons1 = Validator.Set(value, Strings.ListCommands, this._buttons1, 0, 1, 2, 3, 4); } }
        
        [BindingProperty(1)]
        [XmlElement(ElementName = "F-кнопка_2")]
        public string Button2 { get { return Validator.Get(this._buttons1, Strings.ListCommands, 5, 6, 7, 8, 9); } set { this._buttons1 = Validator.Set(value, Strings.ListCommands, this._buttons1, 5, 6, 7, 8, 9); } }
        
        [BindingProperty(2)]
        [XmlElement(ElementName = "F-кнопка_3")]
        public string Button3 { get { return Validator.Get(this._buttons1, Strings.ListCommands, 10, 11, 12, 13, 14); } set { this._buttons1 = Validator.Set(value, Strings.ListCommands, this._buttons1, 10, 11, 12, 13, 14); } }
        
        [BindingProperty(3)]
        [XmlElement(ElementName = "F-кнопка_4")]
        public string Button4 { get { return Validator.Get(this._buttons2, Strings.ListCommands, 0, 1, 2, 3,4); } set { this._buttons2 = Validator.Set(value, Strings.ListCommands, this._buttons2, 0, 1, 2, 3,4); } }
        
        [BindingProperty(4)]
        [XmlElement(ElementName = "F-кнопка_5")]
        public string Button5 { get { return Validator.Get(this._buttons2, Strings.ListCommands, 5, 6, 7, 8, 9); } set { this._buttons2 = Validator.Set(value, Strings.ListCommands, this._buttons2, 5, 6, 7, 8,9); } }
        
        [BindingProperty(5)]
        [XmlElement(ElementName = "F-кнопка_6")]
        public string Button6 { get { return Validator.Get(this._buttons2, Strings.ListCommands, 10, 11, 12, 13, 14); } set { this._buttons2 = Validator.Set(value, Strings.ListCommands, this._buttons2, 10, 11, 12, 13, 14); } }
        
        [BindingProperty(6)]
        [XmlElement(ElementName = "F-кнопка_7")]
        public string Button7 { get { return Validator.Get(this._buttons3, Strings.ListCommands, 0, 1, 2, 3, 4); } set { this._buttons3 = Validator.Set(value, Strings.ListCommands, this._buttons3, 0, 1, 2, 3, 4); } }
        
        [BindingProperty(7)]
        [XmlElement(ElementName = "F-кнопка_8")]
        public string Button8 { get { return Validator.Get(this._buttons3, Strings.ListCommands, 5, 6, 7, 8, 9); } set { this._buttons3 = Validator.Set(value, Strings.ListCommands, this._buttons3, 5, 6, 7, 8,9); } }
    }
}
