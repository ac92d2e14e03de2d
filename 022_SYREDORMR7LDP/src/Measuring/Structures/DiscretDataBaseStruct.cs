/*
 * Unpacks a device's discrete state words into named groups of flags. Three raw ushort blocks are
 * filled in Layout order: base words, then alarm words, then parameter words. Every property
 * slices a bit range out of one of them with Common.GetBitsArray. No property keeps state of its
 * own: each getter reads the raw words again, so results always reflect what the blocks currently
 * hold. Some properties join ranges from two blocks or add a derived bit, and consumers receive
 * the entries in the order they are appended.
 */
namespace SYREDOR.MR7LDP.Measuring.Structures
{
    using System.Collections.Generic;
    using SYREDOR.Devices.Structures;
    using SYREDOR.Devices.Structures.Attributes;
    using Unicon.Common.Connection;

    /// <summary>
    /// Базовый дискретный объект данных
    /// </summary>
    public class DiscretDataBaseStruct : StructBase
    {
        #region Const
        /// <summary>
        /// Sizes are in 16-bit words. The 34 base words give 544 bits, which covers the highest
        /// base bit read here, 527. The alarm and parameter blocks give 256 bits each.
        /// </summary>
        private const int BASE_SIZE = 34;
        private const int ALARM_SIZE = 16;
        private const int PARAM_SIZE = 16;
        #endregion //Const

        #region Fields
        /// <summary>
        /// The Layout index sets this block's position among the three, and Count sets its length
        /// in words.
        /// </summary>
        [Layout(0, Count = BASE_SIZE)]
        private ushort[] _base;

        [Layout(1, Count = ALARM_SIZE)]
        private ushort[] _alarm;

        [Layout(2, Count = PARAM_SIZE)]
        private ushort[] _param;
        #endregion //Fields

        #region Diskrets

        /// <summary>
        /// Входы
        /// </summary>
        public bool[] Diskrets
        {
            get
            {
                // Bit ranges in this class include both ends, which CurrentsSymbols relies on.
                // Here 0..55 gives 56 input flags, and the two device bits 323..324 are appended
                // after them, for 58 entries in all.
                var truck = Common.GetBitsArray(this._base, 0, 55);
                       var devise = Common.GetBitsArray(this._base, 323, 324);
                var truckDevice = new List<bool>(truck.Length + devise.Length);
                                foreach (var ld in truck)
                {
                    truckDevice.Add(ld);
                }

                foreach (var ld in devise)
                {
                    truckDevice.Add(ld);
                }
        
                List<bool> totalList = truckDevice;
 
                return totalList.ToArray();
            }
        }
    /// <summary>
        /// RS-триггеры
        /// </summary>
        public bool[] RSTriggers
        {
            get { return Common.GetBitsArray(this._base, 80, 95); }
        }

        /// <summary>
        /// Выходные дискреты
        /// </summary>
        public bool[] Relays
        {
            get { return Common.GetBitsArray(this._base, 391, 454); }
        }

        /// <summary>
        /// Светодиоды
        /// </summary>
        public List<bool[]> Indicators
        {
            get
            {
                // Bits 471..510 are 40 bits, read as 20 consecutive pairs with one pair per LED.
                // The loop steps by two and reads i+1, so the range must keep an even length or
                // the last pair would read past the end.
                bool[] leds = Common.GetBitsArray(this._base, 471, 510);
                List<bool[]> masList = new List<bool[]>();
                for (int i = 0; i < leds.Length; i+=2)
                {
                    masList.Add(new[] { leds[i], leds[i+1] });
                }
                return masList;
                
            }
        }
        /// <summary>
        /// Светодиоды ДжС и Джа
        /// </summary>
        public bool[] IndicatorsJsJa
        {
            get
            {
                // These are the two bits right after the paired LEDs, kept out of Indicators.
                return Common.GetBitsArray(this._base, 511, 512);
            }
        }
        /// <summary>
        /// БГС
        /// </summary>
        public bool[] Bgs
        {
            get { return Common.GetBitsArray(this._base, 112, 127); }
        }

        /// <summary>
        /// ВЛС
        /// </summary>
        public bool[] InputsLogicSignals
        {
            get { return Common.GetBitsArray(this._base, 96, 111); }
        }

        /// <summary>
        /// ВЛС
        /// </summary>
        public bool[] OutputLogicSignals
        {
            get { return Common.GetBitsArray(this._base, 128, 143); }
        }

        /// <summary>
        /// Свободная логика
        /// </summary>
        public bool[] FreeLogic
        {
            get { return Common.GetBitsArray(this._base, 144, 191); }
        }


        /// <summary>
        /// Внешние функции
        /// </summary>
        public virtual bool[] TuAndTb
        {
            // Virtual, so a derived structure may return a different range for these ten flags.
            get { return Common.GetBitsArray(this._base, 348, 357); }
        }
        /// <summary>
        ///  Защита по сопротивлению
        /// </summary>
        public bool[] ResistDef
        {
            get { return Common.GetBitsArray(this._base, 203, 222); }
        }
        /// <summary>
        ///  Защита по обратной мощности
        /// </summary>
        public bool[] ReversPower
        {
            // The range 217..220 lies inside ResistDef's 203..222, so these four bits are reported
            // by both properties.
            get { return Common.GetBitsArray(this._base, 217, 220); }
        }
        /// <summary>
        ///  Максимальной токовой защиты защиты
        /// </summary>
        public bool[] MaximumCurrent
        {
            get { return Common.GetBitsArray(this._base, 223, 254); }
        }
        /// <summary>
        /// защита по напряжению, частоте
        /// </summary>
        public bool[] VoltageFeaq
        {
            get { return Common.GetBitsArray(this._base, 255, 288); }
        }
        /// <summary>
        /// Блокировки двигателя
        /// </summary>
        public bool[] Motor
        {
            get
            {
                // Reads three blocking bits and appends a fourth entry, the inverse of the third.
                // For example, true, false, true becomes true, false, true, false. Index 2 exists
                // only because the range yields three bits.
                var execut = Common.GetBitsArray(this._base, 289, 291);
                      var truck = new List<bool>(execut.Length);
                foreach (var lo in execut)
                {
                    truck.Add(lo);
                }

                      var crunch = truck;
                crunch.Add(!crunch[2]);
                
                List<bool> totalList = crunch;
 
                return totalList.ToArray();
            }
        }
        #endregion

        #region States
        /// <summary>
        /// Состояния выключателя
        /// </summary>
        public bool[] State
        {
            get
            {
                // Bits 522..525 fall inside the ControlSignals range 513..527, so the same four
                // flags also appear there at positions 9 to 12.
                return Common.GetBitsArray(this._base, 522, 525);
            }
        }
        /// <summary>
        /// Сигналы «Id>» и «Imax>»
        /// </summary>
        public bool[] IdImaxSignals
        {
            get { return Common.GetBitsArray(this._base, 192, 202); }
        }

        /// <summary>
        /// Вошедший в состав стурктуры массив сигналов "Общие сигналы состояния защит" 
        /// (Cигналы состояния)
        /// </summary>
        public bool[] StateCommonSignals
        {
            get { return Common.GetBitsArray(this._base, 292, 298); }
        }

        /// <summary>
        /// состояния АПВ
        /// </summary>
        public bool[] Apv
        {
            get { return Common.GetBitsArray(this._base, 299, 307); }
        }

        /// <summary>
        /// Контроль восотановления напряжения, сигналы УССВ 
        /// </summary>
        public bool[] ContrSinchr
        {
            get { return Common.GetBitsArray(this._base, 308, 314); }
        }

        /// <summary>
        /// состояние Независимых фаз и УРОВ
        /// </summary>
        public bool[] PhaseAndSw
        {
            get { return Common.GetBitsArray(this._base, 315, 320); }
        }

        /// <summary>
        /// состояние АЧР и ЧАПВ
        /// </summary>
        public bool[] Urov
        {
            get { return Common.GetBitsArray(this._base, 325, 327); }
        }

        /// <summary>
        /// состояние АВР и ДУГЗ
        /// </summary>
        public bool[] AvrAndDug
        {
            get { return Common.GetBitsArray(this._base, 328, 331); }
        }

        /// <summary>
        /// состояние внешних защит ТНЗНП
        /// </summary>
        public bool[] ExternalDefenses
        {
            get { return Common.GetBitsArray(this._base, 375, 390); }
        }

        /// <summary>
        /// состояния выключателя
        /// </summary>
        public bool[] ControlSignals
        {
            get { return Common.GetBitsArray(this._base, 513, 527); }
        }
        #endregion //State

        #region Faults

        /// <summary>
        /// Неисправности
        /// </summary>
        public bool[] Faults1
        {
            get
            {
                List<bool> alarms = new List<bool>();
                       // Reads alarm bits 0..18, which gives 19 flags. The list wraps only this
                       // one range.
                       alarms.AddRange(Common.GetBitsArray(this._alarm, 0, 18));
                List<bool> totalList = alarms;
 
                return totalList.ToArray();
            }
        }

        /// <summary>
        /// Неисправности
        /// </summary>
        public bool[] Faults2
        {
            get
            {
                // Alarm bits 19..26 continue straight after Faults1, giving eight flags.
                return Common.GetBitsArray(this._alarm, 19, 26);
            }
        }

        /// <summary>
        /// Неисправности
        /// </summary>
        public bool[] Faults3
        {
            get
            {
                List<bool> alarms = new List<bool>();            


                // Order matters: the two base-block bits 321..322 come first, then alarm bits
                // 27..39, for 15 flags. Consumers index into this combined layout.
                alarms.AddRange(Common.GetBitsArray(this._base, 321, 322)); 
                                alarms.AddRange(Common.GetBitsArray(this._alarm, 27, 39));
           
                List<bool> totalList = alarms;
 
                return totalList.ToArray();
            }
        }

        #endregion //Faults

        #region Current Symbols
        /// <summary>
        /// возвращает знаки токов
        /// </summary>
        public virtual string[] CurrentsSymbols
        {
            get
            {
                // Reads 66 parameter bits as 33 pairs. The even bit of each pair is the sign and
                // the odd bit is an error flag, so the loop walks to 66 and fills index i / 2.
                var bits = Common.GetBitsArray(this._param, 0, 65);
                var symbols = new string[33];
                for (int i = 0; i < 66; i += 2)
                {
                    // For example, bits 4 and 5 holding true and false give symbols[2] = "-".
                    symbols[i / 2] = this.GetCurrentSymbol(i, bits[i], bits[i + 1]);
                }
                return symbols;
            }
        }

        /// <summary>
        /// вычисляет знак тока
        /// </summary>
        /// <param name="i"> текущее смещение бита </param>
        private string GetCurrentSymbol(int i, bool symbol, bool error)
        {
            string result = "";
            // The error flag takes priority and yields an empty string. Otherwise a set sign bit
            // gives "-" and a clear one gives "+".
            return error ? result : symbol ? "-" : "+";
        }

        #endregion

        #region NET_HARDWARE
        /// <summary>
        /// Сигналы
        /// </summary>
        public bool[] BlockConfigAndGroup
        {
            get
            {
                // Reads alarm bits 57 and 58.
                return Common.GetBitsArray(this._alarm, 57, 58);
            }
        }

        /// <summary>
        /// Ошибки логики
        /// </summary>
        public bool[] FaultLogicErr
        {
            get
            {
                return Common.GetBitsArray(this._alarm, 40, 45);
            }
        }

        /// <summary>
        /// Привод
        /// </summary>
        public bool[] Privod
        {
            get
            {
                return Common.GetBitsArray(this._alarm, 50, 53);
            }
        }

        /// <summary>
        /// Command
        /// </summary>
        public bool[] Commands
        {
            get
            {
                // Base bits 56..79, 24 command flags, sit between the input bits read by Diskrets
                // and the RS-trigger bits.
                return Common.GetBitsArray(this._base, 56, 79);
            }
        }

        /// <summary>
        /// СС1 И СС2
        /// </summary>
        public bool[] SignalsState
        {
            get { return Common.GetBitsArray(this._base, 358, 363); }
        }

        /// <summary>
        /// по измерениям
        /// </summary>
        public bool[] Dzls
        {
            // Reads bits 332..347. Blocks reads its first six flags, 338..343, from within this
            // same span.
            get { return Common.GetBitsArray(this._base, 332, 347); }
        }

        /// <summary>
        /// внутренние функции
        /// </summary>
        public bool[] DzlFaults
        {
            get { return Common.GetBitsArray(this._alarm, 62, 67); }
        }

        public bool[] Blocks 
        {
            get
            {
                List<bool> alarms = new List<bool>();
                       // Takes six bits 338..343 plus only the first element of the 356..357
                       // slice, that is bit 356, giving seven flags.
                       alarms.AddRange(Common.GetBitsArray(this._base, 338, 343));
                                               alarms.Add(Common.GetBitsArray(this._base, 356, 357)[0]);
                List<bool> totalList = alarms;
 
                return totalList.ToArray();
            }
        } 

        public bool[] LogicSignals
        {
            get
            {
                List<bool> alarms = new List<bool>();
                       // Takes nine bits 344..352, then bit 355, the first element of the 355..356
                       // slice, giving ten flags. Bit 356 goes to Blocks instead.
                       alarms.AddRange(Common.GetBitsArray(this._base, 344, 352));       
                                               alarms.Add(Common.GetBitsArray(this._base, 355, 356)[0]);
                List<bool> totalList = alarms;
 
                return totalList.ToArray();
            }
        } 

        #endregion
    }
}
