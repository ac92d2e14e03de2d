/*
 * Plain data holders for the resistance diagram; none of these types does anything beyond storing
 * values. Reference-typed properties stay null until set, the enum properties start at NONE, and
 * Color starts as Color.Empty. Characteristics is created once and has no setter, so callers add
 * items to the list rather than replace it. Its items, Kachanie and Kachanie2 are typed as the
 * abstract PieChartCharacteristicOption, so a consumer tells polygons from circles by the concrete
 * type.
 */
using System.Collections.Generic;
using System.Drawing;

namespace SYREDOR.Devices.Structures
{
    /// <summary>
    /// Данные для диаграммы сопротивлений (плоскость R-X): каналы, ступени Z, угловая и нагрузочная
    /// характеристики, зона качаний и характеристики ступеней.
    /// </summary>
    public class PieChartOptions
    {
        public ChannelPieChartOptions IaChannel { get; set; }

        public ChannelPieChartOptions IbChannel { get; set; }

        public ChannelPieChartOptions IcChannel { get; set; }

        public ChannelPieChartOptions UaChannel { get; set; }

        public ChannelPieChartOptions UbChannel { get; set; }

        public ChannelPieChartOptions UcChannel { get; set; }

        public ZnOptions Z1 { get; set; }

        public ZnOptions Z2 { get; set; }

        public ZnOptions Z3 { get; set; }

        public ZnOptions Z4 { get; set; }

        public ZnOptions Z5 { get; set; }

        public PieChartDirectionCharacteristicOption Corners { get; set; }

        public PieChartChargeCharacteristicOption Linear { get; set; }

        public PieChartChargeCharacteristicOption Phase { get; set; }

        /// <summary>
        /// Typed by the abstract base, so either a polygon or a circle option can be stored here.
        /// </summary>
        public PieChartCharacteristicOption Kachanie { get; set; }

        public PieChartCharacteristicOption Kachanie2 { get; set; }

        /// <summary>
        /// This list instance lasts as long as the object, so resetting the characteristics means
        /// clearing it rather than assigning a new list.
        /// </summary>
        public List<PieChartCharacteristicOption> Characteristics { get; } = new List<PieChartCharacteristicOption>();
    }

    public class ChannelPieChartOptions
    {
        /// <summary>
        /// Name is fixed here and has no setter; the three bool flags start as false.
        /// </summary>
        public ChannelPieChartOptions(string name)
        {
            this.Name = name;
        }

        public string Name { get; }

        public bool A { get; set; }

        public bool B { get; set; }

        public bool C { get; set; }
    }

    public class ZnOptions
    {
        public double R0 { get; set; }

        public double X0 { get; set; }

        public double R1 { get; set; }

        public double X1 { get; set; }
    }

    public class PieChartDirectionCharacteristicOption
    {
        public double F1 { get; set; }

        public double F2 { get; set; }
    }

    public class PieChartChargeCharacteristicOption
    {
        public double R1 { get; set; }

        public double R2 { get; set; }

        public double F { get; set; }
    }

    /// <summary>
    /// Характеристика на диаграмме: блокировка от нагрузки, направленность, цвет и подпись.
    /// </summary>
    public abstract class PieChartCharacteristicOption
    {
        /// <summary>
        /// Enum-typed, so an option whose BlockFromLoad is never set holds NONE, the member with
        /// value 0.
        /// </summary>
        public Block BlockFromLoad { get; set; }

        public Direction Direction { get; set; }

        public Color Color { get; set; }

        public string Name { get; set; }
    }

    /// <summary>
    /// Многоугольная характеристика: R, X и угол F
    /// </summary>
    public class PieChartPolyCharacteristicOption : PieChartCharacteristicOption
    {
        public double R { get; set; }

        public double X { get; set; }

        public double F { get; set; }
    }

    /// <summary>
    /// Круговая характеристика: центр R, X и радиус
    /// </summary>
    public class PieChartRoundCharacteristicOption : PieChartCharacteristicOption
    {
        public double R { get; set; }

        public double X { get; set; }

        public double Radius { get; set; }
    }

    public enum Block
    {
        /// <summary>
        /// NONE is first and so has value 0, which makes it the value of every unset Block.
        /// </summary>
        NONE,
        UPR,
        UN,
        ALL,
        ANY
    }

    public enum Direction
    {
        /// <summary>
        /// NONE has value 0, so an unset Direction reads as NONE.
        /// </summary>
        NONE,
        DIRECT,
        INVERSION
    }
}
