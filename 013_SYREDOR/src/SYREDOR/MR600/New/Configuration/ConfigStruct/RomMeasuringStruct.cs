using SYREDOR.Devices.Structures;

namespace SYREDOR.MR600.New.Configuration.ConfigStruct
{
    /// <summary>
    /// Коэффициенты напряжений осциллограммы (версии от 3.0). The first commit shows none of its
    /// words, so it holds only the two factors CountingList reads, as plain values.
    /// </summary>
    public class RomMeasuringStruct : StructBase
    {
        /// <summary>
        /// Коэффициент каналов Ua, Ub, Uc
        /// </summary>
        public double RomFactorU { get; set; }

        /// <summary>
        /// Коэффициент канала Un
        /// </summary>
        public double RomFactorUo { get; set; }
    }
}
