/*
 * Contract for writing an object to an XML element and restoring it from one.
 */
using System.Xml;

namespace SYREDOR.Interfaces
{
    public interface INodeSerializable
    {
        XmlElement ToXml(XmlDocument doc);
        void FromXml(XmlElement element);
    }
}
