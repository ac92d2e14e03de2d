/*
 * Packs and unpacks 96 debounce settings stored two per register in 48 registers. In each 16-bit
 * word, the low byte holds one setting and the high byte holds the next: bit 7 or bit 15 is the
 * type, and bits 0–6 or 8–14 are the value. Rows reads the settings through GetAntiBounces and
 * writes them through SetAntiBounces. While SetAntiBounces runs, the four scratch fields hold the
 * last encoded halves.
 */
using System.Collections.Generic;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using System.Xml.Serialization;
using SYREDOR.Forms.ValidatingClasses;
using SYREDOR.Forms.ValidatingClasses.New;
using Unicon.Common.Connection;

namespace SYREDOR.MR902NEW.Configuration.Structures.AntiBounce
{
    /// <summary>
    /// Все антидребезги
    /// </summary>
    public class AllAntiBounce : StructBase, IDgvRowsContainer<AntiBounce>
    {
        #region [Private fields]
        /// <summary>
        /// Register count. Each register yields two settings, so Rows has 96 elements.
        /// </summary>
        private const ushort ANTIBOUNCE_MEM = 48;
        
        #region VALUES
        private ushort _valuesTypeFirst;
        private ushort _valuesValuesFirst;

        private ushort _valuesTypeSecond;
        private ushort _valuesValuesSecond;
        #endregion
        
        [Layout(0, Count = ANTIBOUNCE_MEM)]
        private ushort[] _antiBounces;
        #endregion [Private fields]

        /// <summary>
        /// Все струкутры антидребезга
        /// </summary>
        [XmlArray(ElementName = "Все_антидребезги")]
        public AntiBounce[] Rows
        {
            get => this.GetAntiBounces();
            set => this.SetAntiBounces(value);
        }
        
        /// <summary>
        /// Возвращает все струкутры антидребезга
        /// </summary>
        public AntiBounce[] GetAntiBounces()
        {
            var antibounces = new List<AntiBounce>();
            for (int i = 0; i < ANTIBOUNCE_MEM; i++)
            {
                antibounces.AddRange(new[]
                {
                    new AntiBounce
                    {
                        // The high-byte entry is shifted down by 8 or 15 so both entries read in
                        // the 0–127 and 0–1 ranges. Example: word 0x8385 gives type 1, value 5,
                        // then type 1, value 3.
                        AntiBounceType = (byte)(Common.GetBits(this._antiBounces[i], 7) >> 7),
                        AntiBounceValue = (byte)Common.GetBits(this._antiBounces[i], 0, 1, 2, 3, 4, 5, 6)
                    },
                    new AntiBounce
                    {
                        AntiBounceType = (byte)(Common.GetBits(this._antiBounces[i], 15) >> 15),
                        AntiBounceValue = (byte)(Common.GetBits(this._antiBounces[i], 8, 9, 10, 11, 12, 13, 14) >> 8)
                    }
                });
            }
            return antibounces.ToArray();
        }
        
        /// <summary>
        /// Устанавливает все структуры антидребезга
        /// </summary>
        /// <param name="value">структуры</param>
        public void SetAntiBounces(AntiBounce[] value)
        {
            int count = 0;
            var valuesTemp = new List<ushort>();
            var valuesList = new List<ushort>();

            foreach (AntiBounce antiBounce in value)
            {
                // Even positions fill the low byte and odd positions the high byte. This mirrors
                // the order GetAntiBounces produces, so a read followed by a write round-trips.
                if (count % 2 == 0)
                {
                    this._valuesTypeFirst = Validator.Set(antiBounce.TypeAntiBounce, Strings.ModeAntiBounce, this._valuesTypeFirst, 7);
                    this._valuesValuesFirst = Validator.Set(antiBounce.ValueAntiBounce, Strings.CountAntiBounce, this._valuesValuesFirst, 0,
                        1, 2, 3, 4, 5, 6);
                    valuesTemp.Add((ushort)(this._valuesTypeFirst + this._valuesValuesFirst));
                }
                else
                {
                    this._valuesTypeSecond = Validator.Set(antiBounce.TypeAntiBounce, Strings.ModeAntiBounce,
                        this._valuesTypeSecond, 15);
                    this._valuesValuesSecond = Validator.Set(antiBounce.ValueAntiBounce, Strings.CountAntiBounce,
                        this._valuesValuesSecond, 8, 9, 10, 11, 12, 13, 14);
                    valuesTemp.Add((ushort)(this._valuesTypeSecond + this._valuesValuesSecond));
                }
                count++;
            }

            for (int i = 0; i < value.Length; i+=2)
            {
                // The two halves occupy disjoint bytes, so adding them gives the same word as a
                // bitwise OR.
                valuesList.Add((ushort)(valuesTemp[i] + valuesTemp[i + 1]));
            }
            
            for (int i = 0; i < ANTIBOUNCE_MEM; i++)
            {
                this._antiBounces[i] = valuesList[i];
            }
        }
    }
}
