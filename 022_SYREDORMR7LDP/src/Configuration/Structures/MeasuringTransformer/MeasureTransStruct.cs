using SYREDOR.Devices.Structures;

namespace SYREDOR.MR7LDP.Configuration.Structures.MeasuringTransformer
{
    // Measuring-transformer settings of a setpoint group. No file of the first commit shows their
    // words, so they hold only the members that the measuring and oscillogram code reads, as plain
    // values; the device image of these structures is empty.

    /// <summary>
    /// Параметры измерений: стороны токов и каналы напряжений
    /// </summary>
    public class MeasureTransStruct : StructBase
    {
        public SideStruct[] Sides { get; set; } = new SideStruct[0];

        public KanalTransUStruct[] Uabc { get; set; } = new KanalTransUStruct[0];
    }

    /// <summary>
    /// Сторона: номера входов токов (с 1, 0 - не подключен), номинальные токи ТТ, мощность и напряжение
    /// </summary>
    public class SideStruct : StructBase
    {
        public int InpIa { get; set; }
        public int InpIb { get; set; }
        public int InpIc { get; set; }
        public int InpIn { get; set; }
        public double Ittl { get; set; }
        public double Ittx { get; set; }
        public double S { get; set; }
        public double U { get; set; }
    }

    /// <summary>
    /// Канал напряжений: номера входов (с 1, 0 - не подключен), Ктн и тип канала (StringsConfig.KanalUtype)
    /// </summary>
    public class KanalTransUStruct : StructBase
    {
        public int InpUa { get; set; }
        public int InpUb { get; set; }
        public int InpUc { get; set; }
        public double KthValue { get; set; }
        public string KanalUType { get; set; }
    }
}
