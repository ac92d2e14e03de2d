/*
 * Holds three 16-bit settings for a start-count block: hot starts, cold starts and block time.
 * Each one is exposed unchanged through a property that serves both binding (by BindingProperty
 * index) and XML serialization. The Layout indices fix the field order, and a fourth word follows
 * the three exposed ones.
 */
using System;
using System.Xml.Serialization;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;

namespace SYREDOR.MR7LDP.Configuration.Structures.Defenses.BlockDefense
{
    [Serializable]
    public class DefenseNBlockStruct : StructBase
    {
        [Layout(0)]
        private ushort _numHot;
        [Layout(1)]
        private ushort _numCold;
        [Layout(2)]
        private ushort _weitBlk;
        [Layout(3)]
        private ushort _rez;

        [BindingProperty(0)]
        [XmlElement(ElementName = "число_горячих_пусков_двигателя")]
        public ushort HotStarts
        {
            get { return _numHot; }
            set { _numHot = value; }
        }

        [BindingProperty(1)]
        [XmlElement(ElementName = "число_холодных_пусков_двигателя")]
        public ushort ColdStarts
        {
            get { return _numCold; }
            set { _numCold = value; }
        }

        [BindingProperty(2)]
        [XmlElement(ElementName = "время_блокировки")]
        public ushort BlockTime
        {
            // The value is kept as a raw ushort with no unit conversion, so the stored number is
            // exactly the one that is shown and serialized.
            get { return _weitBlk; }
            set { _weitBlk = value; }
        }
    }
}
