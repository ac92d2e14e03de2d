using SYREDOR.Devices.Structures;

namespace SYREDOR.Mr763.Version300.Configuration.Structures.MeasuringTransformer
{
    /// <summary>
    /// Measuring transformer settings of firmware 3.xx. The first commit shows none of its words,
    /// so it holds only the members that CountingList reads, as plain values: the current ratio of
    /// the phase channels and the voltage ratios of the phase, Un and Un1 channels.
    /// </summary>
    public class MeasureTransStructV3 : StructBase
    {
        public KanalITransStruct ChannelI { get; set; } = new KanalITransStruct();

        public KanalUTransStruct ChannelU { get; set; } = new KanalUTransStruct();
    }

    /// <summary>
    /// Current channel of MeasureTransStructV3; only the member that is read.
    /// </summary>
    public class KanalITransStruct : StructBase
    {
        /// <summary>
        /// Primary current of the phase transformers.
        /// </summary>
        public ushort Ittl { get; set; }
    }

    /// <summary>
    /// Voltage channel of MeasureTransStructV3; only the members that are read.
    /// </summary>
    public class KanalUTransStruct : StructBase
    {
        public double KthlValue { get; set; }

        public double KthxValue { get; set; }

        public double Kthx1Value { get; set; }
    }
}
