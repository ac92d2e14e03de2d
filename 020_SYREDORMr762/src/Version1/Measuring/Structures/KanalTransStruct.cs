/*
 * Holds one channel's eight raw settings words and derives scaling coefficients from them. Ittl,
 * Ittx and Ittx1 expose raw words, and KthlValue and KthxValue run Ittl or Ittx through
 * ValuesConverterCommon.GetKth with a bit-15 multiplier.
 */
namespace SYREDOR.Mr762.Version1.Measuring.Structures
{
    using Devices.Structures;
    using Devices.Structures.Attributes;
    using Unicon.Common.Connection;
    using Forms.MeasuringClasses;

    /// <summary>
    /// Канал трансформатора
    /// </summary>
    public class KanalTransStruct : StructBase
    {
        /// <summary>
        /// Only _ittl, _ittx and _ittx1 have accessors here; the other five words are read into the
        /// record but not exposed.
        /// </summary>
        [Layout(0)] private ushort _ittl;
        [Layout(1)] private ushort _ittx;
        [Layout(2)] private ushort _ittx1;
        [Layout(3)] private ushort _polarityL;
        [Layout(4)] private ushort _polarityX;
        [Layout(5)] private ushort _binding;
        [Layout(6)] private ushort _imax;
        [Layout(7)] private ushort _rez;

        #region Свойства

        /// <summary>
        /// J401 Itt основной
        /// </summary>
        public ushort Ittl
        {
            get => _ittl;
            set => _ittl = value;
        }

        /// <summary>
        /// J402 Itt-x
        /// </summary>
        public ushort Ittx
        {
            get => _ittx;
            set => _ittx = value;
        }

        /// <summary>
        /// J406 Itt-x1
        /// </summary>
        public ushort Ittx1
        {
            get => _ittx1;
            set => _ittx1 = value;
        }

        /// <summary>
        /// Вычисленное значение коэфициента основного тока
        /// </summary>
        public double KthlValue
        {
            get
            {
                // The whole word, bit 15 included, goes to GetKth. If bit 15 is set, the result is
                // multiplied by 1000, so a GetKth result of 2.5 becomes 2500.
                double kth = ValuesConverterCommon.GetKth(this.Ittl);
                return Common.GetBit(this.Ittl, 15) ? kth * 1000 : kth;
            }
        }

        /// <summary>
        /// Вычисленное значение коэфициента тока нулевой последовательности
        /// </summary>
        public double KthxValue
        {
            get
            {
                // Same rule applied to Ittx: bit 15 set multiplies the GetKth result by 1000, and
                // otherwise the result is returned unchanged.
                double kth = ValuesConverterCommon.GetKth(this.Ittx);
                return Common.GetBit(this.Ittx, 15) ? kth * 1000 : kth;
            }
        }

        #endregion
    }
}
