/*
 * Holds two XML-only types, each with three string lists, which ConfigurationStructZ6 uses for its
 * Подписи and Подписи_осц elements.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SYREDOR.MR7LDP.Configuration.Structures
{
    public class SignaturesForSaveXml
    {
        /// <summary>
        /// XmlElement on a list writes each string as its own repeated element directly under the
        /// parent, with no wrapping element.
        /// </summary>
        [XmlElement(ElementName = "Базовые_сигналы")]
        public List<string> DefaultSignals { get; set; }
        [XmlElement(ElementName = "Сигналы_на_устройстве")]
        public List<string> DeviceSignals { get; set; }
        [XmlElement(ElementName = "Сигналы_для_записи")]
        public List<string> UserSignals { get; set; }
    }

    /// <summary>
    /// Same members and element names as SignaturesForSaveXml, kept as a separate type.
    /// </summary>
    public class SignaturesOscXml
    {
        [XmlElement(ElementName = "Базовые_сигналы")]
        public List<string> DefaultSignals { get; set; }
        [XmlElement(ElementName = "Сигналы_на_устройстве")]
        public List<string> DeviceSignals { get; set; }
        [XmlElement(ElementName = "Сигналы_для_записи")]
        public List<string> UserSignals { get; set; }
    }
}
