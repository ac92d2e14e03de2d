/*
 * Groups four discrete-signal logic structures in a fixed layout and exposes them by index, hidden
 * from XML serialization.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using SYREDOR.Devices;
using SYREDOR.Devices.Structures.Attributes;

namespace SYREDOR.MR761OBR.OBRNEW.Emulation.Structures
{
   public class AllDiskretsSignalStruct : SYREDOR.Devices.Structures.StructBase
  {
    /// <summary>
    /// Count here and LOGIC_COUNT both give four; keep them equal.
    /// </summary>
    [Layout(0, Count = 4)]
    private DiskretsSignalStruct[] _logic;
    public const int LOGIC_COUNT = 4;
    [BindingProperty(0)]
    [XmlIgnore]
    public DiskretsSignalStruct this[int index]
    {
      // Valid indices run 0 to 3.
      get => this._logic[index];
      set => this._logic[index] = value;
    }

    public XmlSchema GetSchema() => (XmlSchema) null;

    public void ReadXml(XmlReader reader)
    {
    }
  }
}
