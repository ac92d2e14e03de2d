/*
 * Holds three string lists that XmlSerializer writes with Russian element names. Because
 * XmlElement is placed on each list, every string becomes its own element of that name directly
 * under the parent, with no wrapping list element.
 */
using System.Collections.Generic;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;

namespace SYREDOR.MRUNIVERSAL.Configuration.Structures
{
    public class SignaturesForSaveXml
    {
        [System.Xml.Serialization.XmlElement(ElementName = "Базовые_сигналы")]
        public List<string> DefaultSignals { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "Сигналы_на_устройстве")]
        public List<string> DeviceSignals { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "Сигналы_для_записи")]
        public List<string> UserSignals { get; set; }
    }
}
