/*
 * Wraps the connection block and exposes the transformer settings stored in the two rows just
 * after the active connections. Two rows of six words give the twelve words of ConfigTnStruct. The
 * getter copies those rows into a new object, and the setter copies an object back into them.
 */
using System.Linq;
using System.Xml.Serialization;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.MR902NEW.Configuration.Structures.ConfigTn;
using Unicon.Common.Connection;

namespace SYREDOR.MR902NEW.Configuration.Structures.Connections
{
    public class ConnectionsAndTransformer : StructBase
    {
        #region Поля

        [Layout(0)]
        private AllConnectionStruct _connections;

        #endregion Поля

        #region Свойства

        /// <summary>
        /// Присоединения
        /// </summary>
        [BindingProperty(0)]
        [XmlElement(ElementName = "Присоединения")]
        public AllConnectionStruct Connections
        {
            get => this._connections;
            set => this._connections = value;
        }


        [BindingProperty(1)]
        [XmlElement(ElementName = "Параметры_ТН")]
        public ConfigTnStruct TN
        {
            get
            {
                // Returns null when the count exceeds 20. The counts set by
                // SetDeviceConnectionsType are 4–8, so both row indices fit in the 24 rows.
                if (AllConnectionStruct.ConnectionsCount > 20)
                {
                    return null;
                }
                ConfigTnStruct tn = new ConfigTnStruct();
                ushort[] val1 = _connections.Rows[AllConnectionStruct.ConnectionsCount].GetValues();
                ushort[] val2 = _connections.Rows[AllConnectionStruct.ConnectionsCount + 1].GetValues();
                var data = val1.Concat(val2).ToList();
                // The result is a fresh copy, so changing its properties does not alter the rows.
                // Assign it back through the setter.
                tn.InitStruct(Common.TOBYTES(data, false));
                return tn;
            }
            set
            {
                byte[] data = Common.TOBYTES(value.GetValues(),false);
                // The first 12 bytes (six words) fill the first row, and the remaining bytes fill
                // the second.
                this._connections.Rows[AllConnectionStruct.ConnectionsCount].InitStruct(data.Take(12).ToArray());
                this._connections.Rows[AllConnectionStruct.ConnectionsCount + 1].InitStruct(data.Skip(12).ToArray());
            }
        }


        #endregion Свойства
    }
}
