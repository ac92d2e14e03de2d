/*
 * Holds eight consecutive words of RPN control-command delays, each read as an int through
 * GetWaitTime and written back through SetWaitTime. No two properties share a word, so setting one
 * delay changes only its own field. BindingProperty indices 0–7 follow the Layout order of the
 * fields.
 */
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.MeasuringClasses;
using System.Xml.Serialization;

namespace SYREDOR.MR7LDP.Configuration.Structures.RPN
{
    public class RPNTimeDalayStruct : StructBase
    {
        [Layout(0)] private ushort _tr;
        [Layout(1)] private ushort _ts;
        [Layout(2)] private ushort _td;
        [Layout(3)] private ushort _tc1;
        [Layout(4)] private ushort _tc2;
        [Layout(5)] private ushort _tc;
        [Layout(6)] private ushort _toc;
        [Layout(7)] private ushort _tdis;

        [BindingProperty(0)]
        [XmlElement(ElementName = "Времени_для_снятия_сигнала_управления")]
        public int Tr
        {
            // The int is recomputed from the raw word on every read; no converted value is kept.
            get => ValuesConverterCommon.GetWaitTime(this._tr);
            // SetWaitTime narrows the int to the stored ushort. This class adds no range check of
            // its own.
            set => this._tr = ValuesConverterCommon.SetWaitTime(value);
        }
        
        [BindingProperty(1)]
        [XmlElement(ElementName = "Время_проверки_завершения_переключения")]
        public int Ts
        {
            get => ValuesConverterCommon.GetWaitTime(this._ts);
            set => this._ts = ValuesConverterCommon.SetWaitTime(value);
        }
        
        [BindingProperty(2)]
        [XmlElement(ElementName = "Td")]
        public int Td
        {
            // Td keeps the short element name "Td" while its neighbours use descriptive names, so
            // XML for this block must use exactly that tag.
            get => ValuesConverterCommon.GetWaitTime(this._td);
            set => this._td = ValuesConverterCommon.SetWaitTime(value);
        }
        
        [BindingProperty(3)]
        [XmlElement(ElementName = "Задержка_формирования_первичной_команды_на_управление_приводом")]
        public int Tc1
        {
            get => ValuesConverterCommon.GetWaitTime(this._tc1);
            set => this._tc1 = ValuesConverterCommon.SetWaitTime(value);
        }
        
        [BindingProperty(4)]
        [XmlElement(ElementName = "Задержка_формирования_повторной_команды_на_управление_приводом")]
        public int Tc2
        {
            get => ValuesConverterCommon.GetWaitTime(this._tc2);
            set => this._tc2 = ValuesConverterCommon.SetWaitTime(value);
        }
        
        [BindingProperty(5)]
        [XmlElement(ElementName = "Задержка_формирования_команды_управления_при_отработке_перенапряжения")]
        public int Tc
        {
            get => ValuesConverterCommon.GetWaitTime(this._tc);
            set => this._tc = ValuesConverterCommon.SetWaitTime(value);
        }
        
        [BindingProperty(6)]
        [XmlElement(ElementName = "Время_контроля_перегрузки_по_току")]
        public int Toc
        {
            get => ValuesConverterCommon.GetWaitTime(this._toc);
            set => this._toc = ValuesConverterCommon.SetWaitTime(value);
        }
        
        [BindingProperty(7)]
        [XmlElement(ElementName = "Время_отключения_питания_привода")]
        public int Tdis
        {
            // Tdis is the last word, Layout 7. Unlike RPNSwitchCounterStruct, this block has no
            // reserve word after it.
            get => ValuesConverterCommon.GetWaitTime(this._tdis);
            set => this._tdis = ValuesConverterCommon.SetWaitTime(value);
        }
    }
}
