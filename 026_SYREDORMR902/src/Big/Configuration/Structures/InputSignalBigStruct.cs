/*
 * Holds two input-signal selections stored as words after a two-word reserve, and converts each
 * one to and from text through the InputSignalsBig table.
 */
using System.Xml.Serialization;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.ValidatingClasses;

namespace SYREDOR.MR902.Big.Configuration.Structures
{
    /// <summary>
    /// Входные параметры: Группа уставок, Сброс всех индикаторов
    /// </summary>
    public class InputSignalBigStruct : StructBase
    {
        /// <summary>
        /// Two reserved words marked Ignore = true with no property, so they never reach binding or
        /// XML.
        /// </summary>
        [Layout(0, Count = 2, Ignore = true)]
        private ushort[] _reserve;

        [Layout(1)]
        private ushort _groopUst;//Группа уставок

        [Layout(2)]
        private ushort _clrInd;

 

        [XmlElement(ElementName = "аварийная_группа")]
        [BindingProperty(0)]
        public string GrUst
        {
            get { return Validator.Get(this._groopUst, StringData.InputSignalsBig); }
            // The setter converts text back through the same table the getter uses, so a round
            // trip needs a name taken from that table.
            set { this._groopUst = Validator.Set(value, StringData.InputSignalsBig); }
        }

        [XmlElement(ElementName = "сброс_индикации")]
        [BindingProperty(1)]
        public string SbInd
        {
            get { return Validator.Get(this._clrInd, StringData.InputSignalsBig); }
            set { this._clrInd = Validator.Set(value, StringData.InputSignalsBig); }
        }
        
    }
}
