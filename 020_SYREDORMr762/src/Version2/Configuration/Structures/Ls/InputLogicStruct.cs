/*
 * Packs the states of 40 discrete inputs of one ЛС, two bits per input, into five 16-bit words. It
 * offers them as raw numbers, as LsState names, through an indexer, and as XML. Mass is the only
 * path to the words: its getter builds a fresh array from _a1 to _a5, and its setter writes five
 * words back. Every view therefore reads Mass, changes that array and assigns it back whole.
 * WriteXml writes one Дискрет element per input through the indexer.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.ValidatingClasses;
using Unicon.Common.Connection;

namespace SYREDOR.Mr762.Version2.Configuration.Structures.Ls
{
    [XmlRoot(ElementName = "Конфигурация_одного_ЛС")]
    public class InputLogicStruct : StructBase, IXmlSerializable
    {
        [Layout(0)] private ushort _a1;
        [Layout(1)] private ushort _a2;
        [Layout(2)] private ushort _a3;
        [Layout(3)] private ushort _a4;
        [Layout(4)] private ushort _a5;
        [Layout(5)] private ushort _a6;
        
        [XmlIgnore]
        private ushort[] Mass
        {
            // Five words of eight two-bit pairs give exactly DISCRETS_COUNT = 40 inputs.
            get => new[]
            {
                _a1, _a2, _a3, _a4, _a5
            };
            // value must have at least five elements, and only the first five are read.
            set
            {
                this._a1 = value[0];
                this._a2 = value[1];
                this._a3 = value[2];
                this._a4 = value[3];
                this._a5 = value[4];
            }
        }

        public const int DISCRETS_COUNT = 40;

        [XmlIgnore]
        public ushort[] LogicSygnal
        {
            get
            {
                var ret = new ushort[DISCRETS_COUNT];
                var i = 0;
                foreach (var a in this.Mass)
                {
                    for (var j = 0; j < 16; j += 2)
                    {
                        // Input i lies in word i / 8 at bits j and j + 1. The shift by j moves
                        // that pair down to the low bits.
                        ret[i] = (ushort)(Common.GetBits(a, j, j + 1) >> j);
                        i++;
                    }
                }
                return ret;
            }
            set
            {
                // value must hold at least 40 entries. Because i advances inside the inner loop,
                // the while loop runs five times. Each pass builds one word from eight consecutive
                // entries, with the first entry in bits 0–1.
                var i = 0;
                var mass = new List<ushort>();
                while (i < DISCRETS_COUNT)
                {
                    ushort resInt = 0;
                    for (var j = 0; j < 16; j += 2)
                    {
                        var res = value[i];
                        resInt = Common.SetBits(resInt, res, j, j + 1);
                        i++;
                    }
                    mass.Add(resInt);
                }
                this.Mass = mass.ToArray();
            }
        }
        
        [BindingProperty(0)]
        [XmlIgnore]
        public string this[int ls]
        {
            get
            {
                // Valid ls runs from 0 to 39, and 40 or more indexes past the five words and
                // throws. Worked case: ls = 13 gives word 13 / 8 = 1 (_a2) and ls2 = 26 % 16 = 10,
                // so the state sits in bits 10–11.
                var res = this.Mass[ls / 8];
                var ls2 =  ls * 2 % 16;
                return Validator.Get(res, StringsConfig.LsState, ls2, ls2 + 1);
            }
            set
            {
                var res = this.Mass[ls / 8];
                var ls2 = ls * 2 % 16;
                res = Validator.Set(value, StringsConfig.LsState, res, ls2, ls2 + 1);
                // Mass returns a new array each time, so the changed word goes into a fetched
                // array that is then assigned back. Changing an element of a fetched array without
                // assigning it back would not reach the fields.
                var a = this.Mass;
                a[ls / 8] = res;
                this.Mass = a;
            }
        }

        [XmlIgnore]
        public string[] LogicSygnalXml
        {
            get
            {
                var ret = new string[DISCRETS_COUNT];
                var i = 0;
                foreach (var a in this.Mass)
                {
                    for (var j = 0; j < 16; j += 2)
                    {
                        var val = Common.GetBits(a, j, j + 1) >> j;
                        // The two-bit value indexes LsState directly, so the order of that list
                        // decides which code stands for which state.
                        ret[i] = StringsConfig.LsState[val];
                        i++;
                    }
                }
                return ret;
            }
            set
            {
                var i = 0;
                var mass = new List<ushort>();
                while (i < DISCRETS_COUNT)
                {
                    ushort resInt = 0;
                    for (var j = 0; j < 16; j += 2)
                    {
                        // The reverse of the getter: each name's position in LsState becomes its
                        // two-bit code.
                        var res = (ushort)StringsConfig.LsState.IndexOf(value[i]);
                        resInt = Common.SetBits(resInt, res, j, j + 1);
                        i++;
                    }
                    mass.Add(resInt);
                }
                this.Mass = mass.ToArray();
            }
        }

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
        }

        public void WriteXml(XmlWriter writer)
        {
            // Writes exactly DISCRETS_COUNT elements in input order. Each holds the LsState name
            // that the indexer gives for that input.
            for (var i = 0; i < DISCRETS_COUNT; i++)
            {
                writer.WriteElementString("Дискрет", this[i]);
            }
        }

        #endregion
    }
}
