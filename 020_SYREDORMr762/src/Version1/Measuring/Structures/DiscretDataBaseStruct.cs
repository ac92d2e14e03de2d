/*
 * Unpacks a block of device status words into boolean groups and sign strings for display. The
 * record is three ushort arrays, and every property recomputes its result from those words on each
 * read. Named bit ranges come from _base, the fault list from _alarm, and per-current signs from
 * _param.
 */
namespace SYREDOR.Mr762.Version1.Measuring.Structures
{
    using Devices.Structures;
    using Devices.Structures.Attributes;
    using Unicon.Common.Connection;

    /// <summary>
    /// Набор дискетрных сигналов
    /// </summary>
    public class DiscretDataBaseStruct : StructBase
    {
        #region [Constants]
        /// <summary>
        /// Word counts of the three arrays. _base holds 18 × 16 = 288 bits, and the properties read
        /// no position above 255.
        /// </summary>
        private const int BASE_SIZE = 18;
        private const int ALARM_SIZE = 16;
        private const int PARAM_SIZE = 16;
        #endregion [Constants]
        
        #region [Private fields]
        /// <summary>
        /// Bit positions in the properties count across all of _base as one bit string. The ranges
        /// leave gaps, such as between 135 and 140 or between 190 and 197, that no property reads.
        /// </summary>
        [Layout(0, Count = BASE_SIZE)] private ushort[] _base;
        /// <summary>
        /// Faults reads bits 0–3, 7–13 and 15 of _alarm[0] and bits 0–1 of _alarm[1], out of bit
        /// order: entry 4 is bit 12, and entry 6 is FaultLogic, not a single bit.
        /// </summary>
        [Layout(1, Count = ALARM_SIZE)] private ushort[] _alarm;
        [Layout(2, Count = PARAM_SIZE)] private ushort[] _param;
        #endregion [Private fields]
        
        #region [Public methods]
        /// <summary>
        /// Двискетные входы
        /// </summary>
        public bool[] DiscretInputs => Common.GetBitsArray(_base, 0, 39);

        /// <summary>
        /// Входные логические сигналы
        /// </summary>
        public bool[] InputsLogicSignals => Common.GetBitsArray(_base, 40, 55);

        /// <summary>
        /// Выходные логические сигналы
        /// </summary>
        public bool[] OutputLogicSignals => Common.GetBitsArray(_base, 56, 71);

        /// <summary>
        /// Максимальная токовая защита
        /// </summary>
        public bool[] MaximumCurrent => Common.GetBitsArray(_base, 72, 135);

        /// <summary>
        /// Внешние защиты
        /// </summary>
        public bool[] ExternalDefenses => Common.GetBitsArray(_base, 140, 155);

        /// <summary>
        /// Наборы свободнойпрограммируемой логики
        /// </summary>
        public bool[] FreeLogic => Common.GetBitsArray(_base, 156, 187);

        /// <summary>
        /// Состояние 
        /// </summary>
        public bool[] State => Common.GetBitsArray(_base, 188, 190);

        /// <summary>
        /// Автоматика
        /// </summary>
        public bool[] Automatic => Common.GetBitsArray(_base, 197, 201);

        /// <summary>
        /// Реле
        /// </summary>
        public bool[] Relays => Common.GetBitsArray(_base, 204, 237);

        /// <summary>
        /// Индикаторы
        /// </summary>
        public bool[] Indicators => Common.GetBitsArray(_base, 238, 249);

        /// <summary>
        /// Управляющие сигналы
        /// </summary>
        public bool[] ControlSignals => Common.GetBitsArray(_base, 252, 255);

        /// <summary>
        /// Неисправности
        /// </summary>
        public bool[] Faults => new[]
        {
            Common.GetBit(_alarm[0], 0),
            Common.GetBit(_alarm[0], 1),
            Common.GetBit(_alarm[0], 2),
            Common.GetBit(_alarm[0], 3),
            Common.GetBit(_alarm[0], 12),
            Common.GetBit(_alarm[0], 13),
            this.FaultLogic,
            Common.GetBit(_alarm[0], 7),
            Common.GetBit(_alarm[0], 8),
            Common.GetBit(_alarm[0], 9),
            Common.GetBit(_alarm[0], 10),
            Common.GetBit(_alarm[0], 11),
            Common.GetBit(_alarm[0], 15),
            Common.GetBit(_alarm[1], 0),
            Common.GetBit(_alarm[1], 1)
        };

        /// <summary>
        /// True when any of bits 6 to 10 of _alarm[2] is set. The | operator evaluates all five
        /// reads rather than stopping at the first true one.
        /// </summary>
        public bool FaultLogic => Common.GetBit(_alarm[2], 6) | Common.GetBit(_alarm[2], 7) | Common.GetBit(_alarm[2], 8) | Common.GetBit(_alarm[2], 9) | Common.GetBit(_alarm[2], 10);

        /// <summary>
        /// Reads 14 bits of _param as seven pairs: the even bit chooses the sign and the odd bit
        /// marks an error. The loop indexes symbols[13], so the bit array must have at least 14
        /// entries.
        /// </summary>
        public string[] CurrentsSymbols
        {
            get
            {
                var symbols = Common.GetBitsArray(_param, 0, 13);
                var res = new string[7];
                for (var i = 0; i < 14; i += 2)
                {
                    // Pair i/2 uses bits i and i+1. For example, bit 0 set and bit 1 clear gives
                    // res[0] = "-", while bit 1 set gives an empty res[0] whatever bit 0 holds.
                    res[i / 2] = GetCurrentSymbol(symbols[i], symbols[i + 1]);
                }
                return res;
            }
        }
        #endregion [Public methods]
        #region [Private methods]
        /// <summary>
        /// The error flag overrides the sign bit, so a faulted current shows no sign instead of a
        /// possibly stale one.
        /// </summary>
        private string GetCurrentSymbol(bool symbol, bool error)
        {
            return error ? string.Empty : (symbol ? "-" : "+");
        }
        #endregion [Private methods]
    }
}
