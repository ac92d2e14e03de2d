/*
 * Describes the six words of the RPN switch counter. The step counts and step numbers pass through
 * as raw ushort values. Tblk is converted between its stored word and an int by GetWaitTime and
 * SetWaitTime, and the sixth word _rez at Layout 5 has no property.
 */
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.MeasuringClasses;
using System.Xml.Serialization;

namespace SYREDOR.MR7LDP.Configuration.Structures.RPN
{
    public class RPNSwitchCounterStruct : StructBase
    {
        [Layout(0)] private ushort _number;
        [Layout(1)] private ushort _init;
        [Layout(2)] private ushort _final;
        [Layout(3)] private ushort _tblk;
        [Layout(4)] private ushort _numCycle;
        [Layout(5)] private ushort _rez;

        [BindingProperty(0)]
        [XmlElement(ElementName = "Количество_ступеней_регулирования")]
        public ushort Number
        {
            // Number, Init and Final are raw words. Nothing in this class checks Init or Final
            // against Number.
            get => this._number;
            set => this._number = value;
        }
        
        [BindingProperty(1)]
        [XmlElement(ElementName = "Начальная_ступень_регулирования")]
        public ushort Init
        {
            get => this._init;
            set => this._init = value;
        }
        
        
        [BindingProperty(2)]
        [XmlElement(ElementName = "Конечная_ступень_регулирования")]
        public ushort Final
        {
            get => this._final;
            set => this._final = value;
        }
        
        
        [BindingProperty(3)]
        [XmlElement(ElementName = "Tblk")]
        public int Tblk
        {
            // Tblk is an int while the stored word is a ushort. Reads always go through
            // GetWaitTime, so the value read back comes from the stored word.
            get => ValuesConverterCommon.GetWaitTime(this._tblk);
            set => this._tblk = ValuesConverterCommon.SetWaitTime(value);
        }
        
        [BindingProperty(4)]
        [XmlElement(ElementName = "Число_циклов_прибавить_убавить_по_которым_считается_блокировка")]
        public ushort NumCycle
        {
            // A raw cycle count is stored with no conversion.
            get => this._numCycle;
            set => this._numCycle = value;
        }

    }
}
