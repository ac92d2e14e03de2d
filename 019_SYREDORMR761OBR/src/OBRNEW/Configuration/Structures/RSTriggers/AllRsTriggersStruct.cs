/*
 * Groups the sixteen RS-trigger records into one structure and exposes them as the Rows array that
 * IDgvRowsContainer expects, written to XML under a single array element.
 */
using System.Xml.Serialization;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.ValidatingClasses.New;

namespace SYREDOR.MR761Obr.OBRNEW.Configuration.Structures.RSTriggers
{
    public class AllRsTriggersStruct : StructBase, IDgvRowsContainer<RsTriggersStruct>
    {
        public const int RSTRIGGERS_COUNT_CONST = 16;
        /// <summary>
        /// The Layout count ties this array's length to RSTRIGGERS_COUNT_CONST.
        /// </summary>
        [Layout(0, Count = RSTRIGGERS_COUNT_CONST)] private RsTriggersStruct[] _rsTriggers;

        [XmlArray(ElementName = "Все_rs_триггеры")]
        public RsTriggersStruct[] Rows
        {
            get
            {
                return this._rsTriggers;
            }
            set
            {
                this._rsTriggers = value;
            }
        }
    }
}
