/*
 * Holds 24 connection rows read as one block. The static ConnectionsCount, chosen from a device
 * type string, tells how many leading rows are real connections. ConnectionsAndTransformer reads
 * the two rows after them as transformer settings. The list properties build CT current lists:
 * element 0 is a maximum and the rest are each active row's Inom. SetDeviceConnectionsType must
 * run first, and the count is shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.ValidatingClasses;
using SYREDOR.Forms.ValidatingClasses.New;

namespace SYREDOR.MR902NEW.Configuration.Structures.Connections
{
    #region [AllConnectionStruct]
    /// <summary>
    /// Все присоединения
    /// </summary>
    public class AllConnectionStruct : StructBase, IDgvRowsContainer<ConnectionStruct>
    {
        #region Поля

        /// <summary>
        /// Each row is six words, so the block is 144 words.
        /// </summary>
        private const int CONNECTIONS_MEMORY_COUNT = 24; //Максимальное количество присоединений

        #endregion Поля

        #region Свойства
        [Layout(0, Count = CONNECTIONS_MEMORY_COUNT)]
        private ConnectionStruct[] _connectionStructs;
        /// <summary>
        /// Static, so it is shared by all instances. It stays 0 until SetDeviceConnectionsType
        /// runs. With 0, each Max below runs on an empty sequence and throws
        /// InvalidOperationException.
        /// </summary>
        public static int ConnectionsCount { get; private set; }

        [XmlIgnore]
        public List<int> GetAllItt
        {
            get
            {
                ushort max;
                // With six connections, the sixth row is left out of the maximum but still listed.
                // Example: Inom values 100…600 give [500, 100, 200, 300, 400, 500, 600]. The
                // one-element array's Max just returns that value.
                switch (ConnectionsCount)
                {
                    case 6:
                        max = new[] { this._connectionStructs.Take(ConnectionsCount - 1).Max(o => o.Inom) }.Max();
                        break;
                    default:
                        max = new[] { this._connectionStructs.Take(ConnectionsCount).Max(o => o.Inom) }.Max();
                        break;
                }
                List<ushort> ittUshortList = new List<ushort> { max };


                ittUshortList.AddRange(this._connectionStructs.Take(ConnectionsCount).Select(oneStruct => oneStruct.Inom));
                return ittUshortList.Select(r => (int)r).ToList();
            }
        }
        [XmlIgnore]
        public List<ushort> AllItt
        {
            get
            {
                List<ushort> ittUshortList = new List<ushort>();
                ittUshortList.Add(this._connectionStructs.Take(ConnectionsCount).Max(o => o.Inom));

                foreach (var oneStruct in this._connectionStructs.Take(ConnectionsCount).Select(oneStruct => oneStruct.Inom))
                    ittUshortList.Add(oneStruct);
                List<ushort> ittList = ittUshortList;
                return ittList;
            }
            set
            {
                // The setter expects ConnectionsCount + 1 items. Item 0 (the maximum) is ignored,
                // and items 1… are written to rows 0… in order.
                if (value.Count != ConnectionsCount + 1)
                {
                    throw new Exception("Количество коэффициентов не совпадает с количеством присоединений");
                }
                for (int i = 0; i < ConnectionsCount; i++)
                {
                    this._connectionStructs[i].Inom = value[i + 1];
                }
            }
        }

        /// <summary>
        /// Максимальный ИТТ из . исключая  привязку  к  Iдифабсолютный
        /// </summary>
        [XmlIgnore]
        public List<ushort> IttJoinMeasuring
        {
            get
            {
                List<ushort> result;
                try
                {
                    // The maximum skips rows bound to the first Join option. If every row is bound
                    // that way, Max throws and the catch falls back to the maximum over all active
                    // rows.
                    ushort max = this._connectionStructs.Take(ConnectionsCount).Where(t => t.JoinJoin != Strings.Join[0])
                        .Max(t => t.Inom);
                    List<ushort> ittList = new List<ushort> { max };
                    foreach (var s in this._connectionStructs.Take(ConnectionsCount).Select(oneStruct => oneStruct.Inom))
                    {
                        var ittU = s;
                        ittList.Add(ittU);
                    }
                    result = ittList;
                }
                catch
                {
                    List<ushort> ittList = new List<ushort> { this._connectionStructs.Take(ConnectionsCount).Max(o => o.Inom) };
                    foreach (var s in this._connectionStructs.Take(ConnectionsCount).Select(oneStruct => oneStruct.Inom))
                    {
                        var ittU = s;
                        ittList.Add(ittU);
                    }
                    result = ittList;
                }
                return result;
            }

        }

        [XmlIgnore]
        public ushort IttJoin {
            get
            {
                ushort result;
                try
                {
                    // Uses the same filter as IttJoinMeasuring but yields 0 when no row qualifies
                    // or Max throws.
                    ushort val1F0 = this._connectionStructs.Take(ConnectionsCount)
                        .Where(t => t.JoinJoin != Strings.Join[0]).Max(t => t.Inom);
                    result = val1F0;
                }
                catch
                {
                    result = 0;
                }
                return result;
            }
        }
        /// <summary>
        /// Exposes the backing array itself. Edits to its elements change this block, and assigning
        /// replaces all 24 rows, including those used for the transformer.
        /// </summary>
        public ConnectionStruct[] Rows
        {
            get => this._connectionStructs;
            set => this._connectionStructs = value;
        }
        /// <summary>
        /// Проперти количества присоединений
        /// </summary>
        public static void SetDeviceConnectionsType(string type)
        {
            // Example: "T24N0D40R35" gives 8, "T12N4D64R43" gives 4, and any unlisted string gives
            // 6.
            switch (type)
            {
                case "T16N0D64R43":
                    ConnectionsCount = 6;
                    break;
                case "T24N0D40R35":
                    ConnectionsCount = 8;
                    break;
                case "T24N0D24R51":
                    ConnectionsCount = 8;
                    break;
                case "T24N0D32R43":
                    ConnectionsCount = 8;
                    break;
                case "T12N4D64R43":
                    ConnectionsCount = 4;
                    break;
                default:
                    ConnectionsCount = 6;
                    break;
            }
        }

        #endregion Свойства
    }
    #endregion [AllConnectionStruct]
}
