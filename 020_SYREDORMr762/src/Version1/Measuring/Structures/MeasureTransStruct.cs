namespace SYREDOR.Mr762.Version1.Measuring.Structures
{
    using Devices.Structures;
    using Devices.Structures.Attributes;

    /// <summary>
    /// Two consecutive channel blocks, current first and then voltage. Voltage scaling reads
    /// ChannelU's Ittl and Ittx words through KthlValue and KthxValue.
    /// </summary>
    public class MeasureTransStruct : StructBase
    {
        [Layout(0)] private KanalTransStruct _i;
        [Layout(1)] private KanalTransStruct _u;
        
        /// <summary>
        /// Тт каналов вводов тока
        /// </summary>
        public KanalTransStruct ChannelI => _i;
        
        /// <summary>
        /// Тт каналов вводов напряжения
        /// </summary>
        public KanalTransStruct ChannelU => _u;
    }
}
