/*
 * Stores one output-logic record as 22 words read as a bit field, where each set bit selects the
 * signal listed under that bit index in StringData.VlsSignalsBig. Bits converts between the words
 * and a BitArray. BitsXml and WriteXml walk the table's keys and report the names of the set bits,
 * falling back to a single placeholder when none are set.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Unicon.Common.Connection;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.ValidatingClasses.New.Validators;

namespace SYREDOR.MR902.Big.Configuration.Structures.Vls
{
    [XmlRoot(ElementName = "Конфигурация_одного_ВЛС")]
    public class OutputLogicBigStruct : StructBase, IBitField, IXmlSerializable
    {
    #region [Constants]
        /// <summary>
        /// 22 words of 16 bits hold 352 bits; a table key outside the BitArray's range makes the
        /// lookups in BitsXml and WriteXml throw.
        /// </summary>
        public const int  LOGIC_COUNT = 22;
        #endregion [Constants]
        #region [Private fields]
        [Layout(0, Count = LOGIC_COUNT)]
        private ushort[] _logicSignals;
        #endregion [Private fields]


        #region [IBitField Members]

        [XmlIgnore]
        public System.Collections.BitArray Bits
        {
            get
            {
                // A new BitArray is built on every read, so changing the returned array does not
                // change the stored words; assign it back through the setter instead.
                var bytes = Common.TOBYTES(this._logicSignals, false);
                var result = new System.Collections.BitArray(bytes);
                return result;
            }

            set
            {
                // Bit i goes to word i / 16 at position i % 16; for i = 37 that is word 2, bit 5.
                // A BitArray longer than 352 bits runs past the last word and throws.
                for (int i = 0; i < value.Count; i++)
                {
                    var group = i / 16;
                    var numBit = i % 16;
                    this._logicSignals[group] = Common.SetBit(this._logicSignals[group], numBit, value[i]);
                }
            }
        }

        [XmlIgnore]
        public string[] BitsXml
        {
            get
            {
                var list = new List<string>();
                var bits = this.Bits;
                // Only bits listed as table keys are reported, in the order the table enumerates
                // its keys; set bits without a key are skipped.
                var keys = StringData.VlsSignalsBig.Keys.ToList();
                for (int i = 0; i < keys.Count; i++)
                {
                    if (bits[keys[i]])
                    {
                        list.Add(StringData.VlsSignalsBig[keys[i]]);
                    }
                }
                if (list.Count == 0)
                {
                    list.Add("НЕТ");
                }
                return list.ToArray();
            }
            set
            {
                
            }
        }
        #endregion [IBitField Members]

        #region IXmlSerializable
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
        }

        public void WriteXml(XmlWriter writer)
        {
            bool flag = false;

            // Bits is computed once before the loop, so the words are converted a single time per
            // write.
            var bits = this.Bits;
            var keys = StringData.VlsSignalsBig.Keys.ToList();
            for (int i = 0; i < StringData.VlsSignalsBig.Count; i++)
            {
                if (bits[keys[i]])
                {
                    flag = true;
                    writer.WriteElementString("Выбрано", StringData.VlsSignalsBig[keys[i]]);
                }
            }
            // flag records whether any name was written; if none was, the placeholder is written
            // so the record never produces an empty element.
            if (!flag)
            {
                writer.WriteElementString("Выбрано", "НЕТ");
            }
        }
        #endregion
    }
}
