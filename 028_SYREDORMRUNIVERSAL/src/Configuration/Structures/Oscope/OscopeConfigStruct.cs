/*
 * Holds the oscilloscope settings in three words and exposes them to the grid and XML. _config is
 * a bit field: the fixation mode is at position 0, the bus flags are at bits 1 and 2, the ПО flag
 * is at bit 3 and the archive flag is at bit 15. Each setter stores back the whole word that
 * SetBit or Validator returns. _size and _percent are shown as plain numbers.
 */
namespace SYREDOR.MRUNIVERSAL.Configuration.Structures.Oscope
{
    using System.Xml.Serialization;
    using SYREDOR.Devices.Structures.Attributes;
    using Forms.ValidatingClasses;
    using Unicon.Common.Connection;

    /// <summary>
    /// конфигурация осцилографа
    /// </summary>
    public class OscopeConfigStruct : Devices.Structures.StructBase
    {
        /// <summary>
        /// Percent exposes _percent, the word at layout 2, without any conversion.
        /// </summary>
        [XmlElement(ElementName = "Предзапись")]
        [BindingProperty(0)]
        public ushort Percent
        {
            get { return this._percent; }
            set { this._percent = value; }
        }

        [Layout(0)] private ushort _config ;
        [Layout(1)] private ushort _size ;
        [Layout(2)] private ushort _percent;

        [XmlElement(ElementName = ("Фиксация"))]
        [BindingProperty(1)]
        public string FixationXml
        {
            get { return Validator.Get(this._config, Strings.OscFix, 0); }
            set { this._config = Validator.Set(value, Strings.OscFix, this._config, 0); }
        }

        [XmlElement(ElementName = ("Количество_осциллограм"))]
        [BindingProperty(2)]
        public string SizeXml
        {
            get { return this._size.ToString(); }
            // ushort.Parse throws on null and on text that is not a whole number from 0 to 65535.
            // Bad XML or grid input therefore fails here rather than being clamped.
            set { this._size = ushort.Parse(value); }
        }

        /// <summary>
        /// ведется ли архив 
        /// </summary>
        [XmlElement(ElementName = ("Нужно_вести_архив"))]
        [BindingProperty(3)]
        public bool HasOscArch
        {
            // Bit 15 of _config; SetBit returns the changed word, which has to be stored back.
            get { return this._config.GetBit(15); }
            set { this._config = this._config.SetBit(15, value); }
        }
        
        /// <summary>
        /// вести осциллограмы шинка 1
        /// </summary>
        [XmlElement(ElementName = "СШ1")]
        [BindingProperty(4)]
        public bool SH1
        {
            get { return this._config.GetBit(1); }
            set { this._config = this._config.SetBit(1, value); }
        }

        /// <summary>
        /// вести осциллограмы шинка 2
        /// </summary>
        [XmlElement(ElementName = "СШ2")]
        [BindingProperty(5)]
        public bool SH2
        {
            get { return this._config.GetBit(2); }
            set { this._config = this._config.SetBit(2, value); }
        }

        /// <summary>
        /// состояние входа ПО
        /// </summary>
        [XmlElement(ElementName = "ПО")]
        [BindingProperty(6)]
        public bool PO
        {
            get { return this._config.GetBit(3); }
            set { this._config = this._config.SetBit(3, value); }
        }


        /// <summary>
        /// A constant 1024 with no Layout attribute, so it is not part of the stored words.
        /// </summary>
        public ushort PageSize { get { return 1024; } }

    }
}
