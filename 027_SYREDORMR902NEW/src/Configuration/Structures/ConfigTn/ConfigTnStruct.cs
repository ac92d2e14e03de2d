/*
 * Maps twelve registers of voltage-transformer settings: phase and neutral ratios, fault inputs,
 * 3U0 and Umin–Umax thresholds with their timers and blocking inputs, and a flags word. Numeric
 * settings are scaled through ValuesConverterCommon. Choices are mapped through Validator against
 * the Strings tables. ConnectionsAndTransformer builds instances from two connection rows, so the
 * twelve-word size matters.
 */
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using System.Xml.Serialization;
using SYREDOR.Forms.MeasuringClasses;
using SYREDOR.Forms.ValidatingClasses;
using Unicon.Common.Connection;

namespace SYREDOR.MR902NEW.Configuration.Structures.ConfigTn
{
    /// <summary>
    /// Конфигурация ТН
    /// </summary>
    public class ConfigTnStruct : StructBase
    {
        #region Private DATA

        /// <summary>
        /// _ktnf and _ktnn each hold a ratio and, in bit 15, a multiplier flag. Two properties
        /// write each word. The Ktnf setter assigns the whole word from SetKthRound, so bit 15 then
        /// comes from that result. Set KtnfKoef afterwards to choose the flag.
        /// </summary>
        [Layout(0)]private ushort _ktnf;
        [Layout(1)]private ushort _ktnn;
        [Layout(2)]private ushort _neisprTnf;
        [Layout(3)]private ushort _neisprTnn;
        [Layout(4)]private ushort _d3u0;
        [Layout(5)]private ushort _td3u0;
        [Layout(6)]private ushort _d3u0Block;
        [Layout(7)]private ushort _uMinUmax;
        [Layout(8)]private ushort _tsrns;
        [Layout(9)]private ushort _uMinUmaxBlock;
        /// <summary>
        /// Bit 0 is the 3U0 coefficient flag and bit 1 is the Umin–Umax coefficient flag. The other
        /// bits are left alone by the setters.
        /// </summary>
        [Layout(10)]private ushort _koef;
        /// <summary>
        /// Not exposed, but it keeps the layout at twelve words (24 bytes).
        /// ConnectionsAndTransformer splits those bytes 12 and 12 across two connection rows.
        /// </summary>
        [Layout(11)]private ushort _rez;

        #endregion

        #region [Properties]

        /// <summary>
        /// Ктнф
        /// </summary>
        [BindingProperty(0)]
        public double Ktnf
        {
            get => ValuesConverterCommon.GetKth(this._ktnf);
            set => this._ktnf = ValuesConverterCommon.SetKthRound(value);
        }

        /// <summary>
        /// Ктнф коэффициент
        /// </summary>
        [BindingProperty(1)]
        public string KtnfKoef
        {
            get => Validator.Get(this._ktnf, Strings.KthKoefs, 15);
            set => this._ktnf = Validator.Set(value, Strings.KthKoefs, this._ktnf, 15);
        }

        /// <summary>
        /// Computed from _ktnf only and excluded from XML, so it has no setter.
        /// </summary>
        [XmlIgnore]
        public double KtnfKoefDouble
        {
            get
            {
                // Clears the flag bit to get the magnitude, then divides by 256. When the flag is
                // set, the result is also multiplied by 1000. Example: 0x8200 gives 512 × 1000 /
                // 256 = 2000, while 0x0200 gives 2.
                double val = Common.SetBit(this._ktnf, 15, false);
                return Common.GetBit(this._ktnf, 15) ? val * 1000 / 256 : val / 256;
            }
        }
        
        /// <summary>
        /// Неисправность Тнф
        /// </summary>
        [BindingProperty(2)]
        public string NeisprTnf
        {
            // No bit list is given, so the whole word serves as the index into
            // Strings.InputSignals.
            get => Validator.Get(this._neisprTnf, Strings.InputSignals);
            set => this._neisprTnf = Validator.Set(value, Strings.InputSignals);
        }

        /// <summary>
        /// Ктнн
        /// </summary>
        [BindingProperty(3)]
        public double Ktnn
        {
            get => ValuesConverterCommon.GetKth(this._ktnn);
            set => this._ktnn = ValuesConverterCommon.SetKthRound(value);
        }

        /// <summary>
        /// Ктнн коэффициент
        /// </summary>
        [BindingProperty(4)]
        public string KtnnKoef
        {
            get => Validator.Get(this._ktnn, Strings.KthKoefs, 15);
            set => this._ktnn = Validator.Set(value, Strings.KthKoefs, this._ktnn, 15);
        }
        
        [XmlIgnore]
        public double KtnnKoefDouble
        {
            get
            {
                // Same decoding as KtnfKoefDouble, applied to the neutral ratio word.
                double val = Common.SetBit(this._ktnn, 15, false);
                return Common.GetBit(this._ktnn, 15) ? val * 1000 / 256 : val / 256;
            }
        }

        /// <summary>
        /// Неисправность Тнн
        /// </summary>
        [BindingProperty(5)]
        public string NeisprTnn
        {
            get => Validator.Get(this._neisprTnn, Strings.InputSignals);
            set => this._neisprTnn = Validator.Set(value, Strings.InputSignals);
        }

        /// <summary>
        /// 3U0
        /// </summary>
        [BindingProperty(6)]
        public double D3U0
        {
            // The threshold is stored scaled by 256 through the Ustavka256 converters.
            get => ValuesConverterCommon.GetUstavka256(this._d3u0);
            set => this._d3u0 = ValuesConverterCommon.SetUstavka256(value);
        }

        /// <summary>
        /// 3U0 Коэффициент
        /// </summary>
        [BindingProperty(7)]
        public bool D3U0Koef
        {
            get => Common.GetBit(this._koef, 0);
            set => this._koef = Common.SetBit(this._koef, 0, value);
        }

        /// <summary>
        /// tUос
        /// </summary>
        [BindingProperty(8)]
        public int Td3u0
        {
            // The delay is converted between milliseconds-style input and the register encoding by
            // the WaitTime helpers.
            get => ValuesConverterCommon.GetWaitTime(this._td3u0);
            set => this._td3u0 = ValuesConverterCommon.SetWaitTime(value);
        }

        /// <summary>
        /// Блокировать от любого входа 
        /// </summary>
        [BindingProperty(9)]
        public string D3U0Block
        {
            get => Validator.Get(this._d3u0Block, Strings.ExtDefSignals);
            set => this._d3u0Block = Validator.Set(value, Strings.ExtDefSignals);
        }

        /// <summary>
        /// Umin-Umax
        /// </summary>
        [BindingProperty(10)]
        public ushort UminUmax
        {
            // Stored raw, unlike the 3U0 threshold, which is scaled by 256.
            get => this._uMinUmax;
            set => this._uMinUmax = value;
        }

        /// <summary>
        /// Umin-Umax Коэффициент
        /// </summary>
        [BindingProperty(11)]
        public bool UminUmaxKoef
        {
            get => Common.GetBit(this._koef, 1);
            set => this._koef = Common.SetBit(this._koef, 1, value);
        }

        /// <summary>
        /// tсрнс
        /// </summary>
        [BindingProperty(12)]
        public int TsrNs
        {
            get => ValuesConverterCommon.GetWaitTime(this._tsrns);
            set => this._tsrns = ValuesConverterCommon.SetWaitTime(value);
        }

        /// <summary>
        /// Блокировать от любого входа
        /// </summary>
        [BindingProperty(13)]
        public string UminUmaxBlock
        {
            get => Validator.Get(this._uMinUmaxBlock, Strings.ExtDefSignals);
            set => this._uMinUmaxBlock = Validator.Set(value, Strings.ExtDefSignals);
        }
        #endregion [Properties]


    }
}
