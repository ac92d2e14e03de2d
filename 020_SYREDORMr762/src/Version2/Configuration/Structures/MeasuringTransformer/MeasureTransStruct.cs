using SYREDOR.Devices.Structures;
using SYREDOR.Mr762.Version1.Measuring.Structures;

namespace SYREDOR.Mr762.Version2.Configuration.Structures.MeasuringTransformer
{
    /// <summary>
    /// Measuring transformer settings of firmware 2.xx. The first commit shows none of its words,
    /// so it holds only the members that the measuring structures read: the current channel I1
    /// (Ittl, Ittx, Ittx1) and the voltage channel U1 (KthlValue). Both are the channel block of
    /// version 1, which has exactly these members.
    /// </summary>
    public class MeasureTransStruct : StructBase
    {
        public KanalTransStruct I1 { get; set; } = new KanalTransStruct();

        public KanalTransStruct U1 { get; set; } = new KanalTransStruct();
    }
}
