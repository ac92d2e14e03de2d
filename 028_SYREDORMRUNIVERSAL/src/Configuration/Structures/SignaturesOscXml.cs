/*
 * Holds three string lists under the same element names as SignaturesForSaveXml. Because
 * XmlElement is placed on each list, XmlSerializer writes every string as a separate element with
 * no wrapper.
 */
using System.Collections.Generic;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;

namespace SYREDOR.MRUNIVERSAL.Configuration.Structures
{
    public class SignaturesOscXml
    {
        [System.Xml.Serialization.XmlElement(ElementName = "Базовые_сигналы")]
        public List<string> DefaultSignals { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "Сигналы_на_устройстве")]
        public List<string> DeviceSignals { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "Сигналы_для_записи")]
        public List<string> UserSignals { get; set; }
    }
}
