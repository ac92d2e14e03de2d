/*
 * Exposes six function-key assignments stored in two 16-bit device words as text choices from
 * Strings.ListCommands. Each word packs three 5-bit fields: buttons 1–3 share _buttons1 and
 * buttons 4–6 share _buttons2, each button using bits 0–4, 5–9 or 10–14. Getters and setters go
 * through Validator with the same bit indices, so a property reads and writes only its own field's
 * position, and bit 15 of either word belongs to no button.
 */
using System.Xml.Serialization;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms;
using SYREDOR.Forms.ValidatingClasses;

namespace SYREDOR.MRUNIVERSAL.GraphSchemeEditor.Structures
{
    public class ButtonsGEStruct : StructBase
    {
        #region [Private fields]
        /// <summary>
        /// Layout order fixes which word comes first in the device block; _buttons1 sits at
        /// position 0, _buttons2 at position 1.
        /// </summary>
        [Layout(0)]
        private ushort _buttons1;
        [Layout(1)] 
        private ushort _buttons2;
        #endregion [Private fields]

        #region [Properties]
        /// <summary>
        /// BindingProperty indices 0–5 follow button numbers, while the XmlElement names give the
        /// serialized element names.
        /// </summary>
        [BindingProperty(0)]
        [XmlElement(ElementName = "F-кнопка_1")]
        public string Button1
        {
            get => Validator.Get(this._buttons1, Strings.ListCommands,0,1,2,3,4);
            // The current word is passed in along with the bit indices, and Validator's result
            // replaces the whole word; buttons 2 and 3 write the same field with other indices.
            set => this._buttons1 = Validator.Set(value, Strings.ListCommands,
                this._buttons1, 0, 1, 2, 3, 4);
        }

        [BindingProperty(1)]
        [XmlElement(ElementName = "F-кнопка_2")]
        public string Button2
        {
            get => Validator.Get(this._buttons1, Strings.ListCommands,5, 6, 7, 8, 9);
            set => this._buttons1 = Validator.Set(value, Strings.ListCommands,
                this._buttons1, 5, 6, 7, 8, 9);
        }

        [BindingProperty(2)]
        [XmlElement(ElementName = "F-кнопка_3")]
        public string Button3
        {
            get => Validator.Get(this._buttons1, Strings.ListCommands, 10, 11, 12, 13, 14);
            set => this._buttons1 = Validator.Set(value, Strings.ListCommands,
                this._buttons1, 10, 11, 12, 13, 14);
        }

        [BindingProperty(3)]
        [XmlElement(ElementName = "F-кнопка_4")]
        public string Button4
        {
            // Button 4 restarts at bits 0–4, but in the second word.
            get => Validator.Get(this._buttons2, Strings.ListCommands, 0, 1, 2, 3, 4);
            set => this._buttons2 = Validator.Set(value, Strings.ListCommands,
                this._buttons2, 0, 1, 2, 3, 4);
        }

        [BindingProperty(4)]
        [XmlElement(ElementName = "F-кнопка_5")]
        public string Button5
        {
            get => Validator.Get(this._buttons2, Strings.ListCommands,5, 6, 7, 8, 9);
            set => this._buttons2 = Validator.Set(value, Strings.ListCommands,
                this._buttons2, 5, 6, 7, 8, 9);
        }

        [BindingProperty(5)]
        [XmlElement(ElementName = "F-кнопка_6")]
        public string Button6
        {
            get => Validator.Get(this._buttons2, Strings.ListCommands, 10, 11, 12, 13, 14);
            set => this._buttons2 = Validator.Set(value, Strings.ListCommands,
                this._buttons2, 10, 11, 12, 13, 14);
        }
        #endregion [Properties]
    }
}
