using System.Windows.Forms;
using System.Xml.Serialization;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.Old;
using SYREDOR.Forms.ValidatingClasses;
using SYREDOR.Forms.ValidatingClasses.New;

namespace SYREDOR.MR7LDP.Configuration.Structures.Dzl
{
    /// <summary>
    /// Вся структура выходов ДЗЛ
    /// </summary>
    public class AllOutDzlStruct : StructBase, IDgvRowsContainer<OutDzlStruct>
    {
        /// <summary>
        /// Матрица очередей выходных сигналов ДЗЛ
        /// </summary>
        [Layout(0, Count = 16)] 
        private OutDzlStruct[] _inpcmd;
        
        /// <summary>
        /// Строки матрицы очередей выходных сигналов ДЗЛ
        /// </summary>
        [XmlArray(ElementName = "Все__каналы")]
        public OutDzlStruct[] Rows
        {
            // Holds 16 channels in Layout order. The serializer and the grid handle the array
            // directly, so a replacement array should also have 16 items to match the device area.
            get { return this._inpcmd; }
            set { this._inpcmd = value; }
        }
    }

    /// <summary>
    /// Выходной канал ДЗЛ 
    /// </summary>
    public class OutDzlStruct : StructBase
    {
        /// <summary>
        /// База выходного канала
        /// </summary>
        [Layout(0)] 
        private ushort _inpcmd;
        
        ///<summary>
        /// База выходного канала в строковом представлении
        ///</summary>
        [BindingProperty(0)]
        [XmlAttribute(AttributeName = "База")]
        public string BaseStr
        {
            // Bits 14-15 pick the base (up to four values). Bits 0-12 hold the channel within that
            // base, and bit 13 is not used.
            get { return Validator.Get(this._inpcmd, StringsConfig.OscBases, 14, 15); }
            set { this._inpcmd = Validator.Set(value, StringsConfig.OscBases, this._inpcmd, 14, 15); }
        }
        
        /// Канал выходного сигнала в строковом представлении
        [BindingProperty(1)]
        [XmlAttribute(AttributeName = "Канал")]
        public string ChannelStr
        {
            get
            {
                // The base has to be decoded first because the channel list depends on it. After a
                // base change, the same raw channel bits read as a different signal.
                var keyValuePairs = StringsConfig.OscChannelSignals[this.CurrentBase(this.BaseStr)];
                return Validator.Get(this._inpcmd, keyValuePairs,
                    0, 1, 2, 3, 4, 5, 6, 7,
                    8, 9, 10, 11, 12);
            }
            set
            {
                // Uses the base already stored in the word, so the base has to be written before
                // the channel, or the channel text gets looked up in the wrong list.
                var keyValuePairs = StringsConfig.OscChannelSignals[this.CurrentBase(this.BaseStr)];
                this._inpcmd = Validator.Set(value, keyValuePairs, this._inpcmd,
                    0, 1, 2, 3, 4, 5, 6, 7,
                    8, 9, 10, 11, 12);
            }
        }

        /// <summary>
        /// Возвращает номер базы
        /// Номер базы уменьшается на единицу т.к. в структуре номера с 0
        /// </summary>
        /// <param name="baseString">Строка с базой</param>
        /// <returns>Номер базы</returns>
        private int CurrentBase(string baseString)
        {
            // Removes everything except digits and parses what remains. For example, a base text
            // containing 2 gives 2, and that returns index 1. A text with no digits leaves an
            // empty string and Convert.ToInt32 throws.
            var num = System.Convert.ToInt32(System.Text.RegularExpressions.Regex.Replace(baseString, "[^\\d]+", ""));
            return num - 1;
        }
    }
}
