/*
 * Holds the settings of a device or connection dialog, with defaults set by the constructor, and
 * moves them to and from XML. ToXml writes every property as a child element of a "DeviceDlgInfo"
 * element. FromXml reads those children back by element name, so a round trip through both
 * restores all eight values. Children missing from the XML leave the current value, and unknown
 * children are ignored.
 */
using System;
using System.Xml;
using SYREDOR.Interfaces;
using SYREDOR.MBServer;

namespace SYREDOR.Devices
{
    [Serializable]
    public class DeviceDlgInfo : INodeSerializable
    {
        #region Свойства

        /// <summary>
        /// Режим работы диалога true - подключение, false - устройство
        /// </summary>
        public bool IsConnectionMode { get; set; }

        /// <summary>
        /// Если режим подключения мультикаст-номер устройства, если не мультикаст - номер порта
        /// </summary>
        public byte DeviceNumber { get; set; }
        /// <summary>
        /// Номер порта
        /// </summary>
        public int PortNumber { get; set; }
        /// <summary>
        /// Если диалог закрылся с результатом "ОК"
        /// </summary>
        public bool IsOkPressed { get; set; }

        /// <summary>
        /// Тип мдбас
        /// </summary>
        public ModbusType ModbusType { get; set; }
        /// <summary>
        /// IP-адрес
        /// </summary>
        public string Ip { get; set; }
        /// <summary>
        /// Tcp-порт
        /// </summary>
        public int TcpPort { get; set; }

        /// <summary>
        /// Время ожидания ответа
        /// </summary>
        public int ReceiveTimeout { get; set; }

        #endregion


        #region Конструкторы

        /// <summary>
        /// FromXml only overwrites properties whose elements are present, so these values remain
        /// for any element the XML lacks.
        /// </summary>
        public DeviceDlgInfo()
        {
            this.IsConnectionMode = true;
            this.DeviceNumber = 0;
            this.PortNumber = 0;
            this.IsOkPressed = false;
            this.ModbusType = ModbusType.ModbusRtu;
            this.Ip = string.Empty;
            // 502 is the port registered for Modbus TCP.
            this.TcpPort = 502;
            this.ReceiveTimeout = 3000;
        }


        #endregion


        #region ISerializable Members

        /// <summary>
        /// The element is created by doc but not attached to it, so the caller appends it where it
        /// belongs. Values are written with ToString, so booleans appear as "True"/"False" and
        /// ModbusType as its enum member name, which are the forms FromXml parses back.
        /// </summary>
        public XmlElement ToXml(XmlDocument doc)
        {
            var rootElement = doc.CreateElement("DeviceDlgInfo");
            var modKindElement = doc.CreateElement("IsConnectionMode");
            modKindElement.InnerText = this.IsConnectionMode.ToString();
            rootElement.AppendChild(modKindElement);
            var modNumElement = doc.CreateElement("DeviceNumber");
            modNumElement.InnerText = this.DeviceNumber.ToString();
            rootElement.AppendChild(modNumElement);
            var porNumElement = doc.CreateElement("PortNumber");
            porNumElement.InnerText = this.PortNumber.ToString();
            rootElement.AppendChild(porNumElement);
            var isOkPressedElement = doc.CreateElement("IsOkPressed");
            isOkPressedElement.InnerText = this.IsOkPressed.ToString();
            rootElement.AppendChild(isOkPressedElement);
            var modbusType = doc.CreateElement("ModbusType");
            modbusType.InnerText = this.ModbusType.ToString();
            rootElement.AppendChild(modbusType);
            // The element is named "IP", not "Ip", and FromXml matches this exact, case-sensitive
            // name.
            var ip = doc.CreateElement("IP");
            ip.InnerText = this.Ip;
            rootElement.AppendChild(ip);
            var tcpPort = doc.CreateElement("TcpPort");
            tcpPort.InnerText = this.TcpPort.ToString();
            rootElement.AppendChild(tcpPort);
            var receiveTimeout = doc.CreateElement("ReceiveTimeout");
            receiveTimeout.InnerText = this.ReceiveTimeout.ToString();
            rootElement.AppendChild(receiveTimeout);
            return rootElement;
        }

        /// <summary>
        /// The foreach casts every child node to XmlElement, so a comment or text node directly
        /// under element throws InvalidCastException. Matching is by exact element name, and a
        /// repeated element overwrites the earlier one, so the last one wins.
        /// </summary>
        public void FromXml(XmlElement element)
        {
            foreach (XmlElement el in element.ChildNodes)
            {
                switch (el.Name)
                {
                    case "IsConnectionMode":
                        this.IsConnectionMode = Convert.ToBoolean(el.InnerText);
                        break;
                    case "DeviceNumber":
                        // Convert.ToByte throws OverflowException for values outside 0..255 and
                        // FormatException for non-numeric text. The exception leaves the
                        // properties read before it already changed.
                        this.DeviceNumber = Convert.ToByte(el.InnerText);
                        break;
                    case "PortNumber":
                        this.PortNumber = Convert.ToInt32(el.InnerText);
                        break;
                    case "IsOkPressed":
                        this.IsOkPressed = Convert.ToBoolean(el.InnerText);
                        break;
                    case "ModbusType":
                        // Enum.Parse is case-sensitive here and throws ArgumentException for a
                        // name that ModbusType lacks.
                        this.ModbusType = (ModbusType)Enum.Parse(typeof(ModbusType), el.InnerText);
                        break;
                    case "IP":
                        this.Ip = el.InnerText;
                        break;
                    case "TcpPort":
                        this.TcpPort = Convert.ToInt32(el.InnerText);
                        break;
                    case "ReceiveTimeout":
                        this.ReceiveTimeout = Convert.ToInt32(el.InnerText);
                        break;
                }
            }
		}
        #endregion Члены ISerializable

    }
}
