/*
 * Converts a raw block of device state words into named groups of boolean flags and twelve sign
 * strings for fault currents. The Layout indices order three ushort arrays: 24 base words, 16
 * alarm words and 16 parameter words. Each property cuts a bit range out of one array with
 * Common.GetBitsArray, and both ends of that range are included. The class derives from
 * DiscretDataBaseStructV300 but declares its own arrays and overrides every property that class
 * declares, most with shifted base offsets. Properties can be read in any order; only
 * FaultLogicErr touches shared state.
 */
using System.Collections.Generic;
using System.Linq;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using Unicon.Common.Connection;

namespace SYREDOR.MR761.Version300.Measuring.Structures
{
    public class DiscretDataBaseStruct304 : DiscretDataBaseStructV300
    {
        /// <summary>
        /// 24 words hold 384 bits, and the highest bit read from _base is 378 in ControlSignals.
        /// CurrentsSymbols also uses this value as the bit count of _param.
        /// </summary>
        private const int BASE_SIZE = 24;
        private const int ALARM_SIZE = 16;
        private const int PARAM_SIZE = 16;

        #region [Structs]

        [Layout(0, Count = BASE_SIZE)]
        private ushort[] _base;
        [Layout(1, Count = ALARM_SIZE)]
        private ushort[] _alarm;
        [Layout(2, Count = PARAM_SIZE)]
        private ushort[] _param;

        #endregion [Structs]

        /// <summary>
        /// Scratch list reused by each FaultLogicErr read, which clears it first and returns a
        /// fresh array copy.
        /// </summary>
        private List<bool> _logicList = new List<bool>();

        /// <summary>
        /// Вход ДВС,вход ВНЕШН,вход АПВ,вход ЛЗШ,вх.ускор,вход ВЛ,вход УРОВ,автомат,вход К,вход РАСЦ,
        /// </summary>
        public override bool[] DiscretInputs
        {
            get
            {
                List<bool> bits = new List<bool>();

                // Bits 0..39 give 40 flags, and bits 256..257 are appended in their read order,
                // giving 42 entries in total.
                var baseBits = Common.GetBitsArray(this._base, 0, 39);
                var newBits = Common.GetBitsArray(this._base, 256, 257);
                var arr = new List<bool>(baseBits.Length + newBits.Length);
                foreach (bool _bit in baseBits)
                    arr.Add(_bit);

                foreach (bool _bit in newBits)
                    arr.Add(_bit);

                bits = arr;
                return bits.ToArray();
            }
        }

        ///<summary>
        ///ЛС1,ЛС2,ЛС3,ЛС4,ЛС5,ЛС6,ЛС7,ЛС8,ЛС9,ЛС10,ЛС11,ЛС12,ЛС13,ЛС14,ЛС15,ЛС16
        /// </summary>
        public override bool[] InputsLogicSignals
        {
            get { return Common.GetBitsArray(this._base, 40, 55); }

        }
        ///<summary>
        ///БГС1,БГС2,БГС3,БГС4,БГС5,БГС6,БГС7,БГС8,БГС9,БГС10,БГС11,БГС12,БГС13,БГС14,БГС15,БГС16
        /// </summary>
        public bool[] Bgs
        {
            // This is a new property rather than an override, so it is only reachable through this
            // type.
            get { return Common.GetBitsArray(this._base, 56, 71); }

        }

        ///<summary>
        ///ДВ1,ДВ2,ДВ3,ВЛС1,ВЛС2,ВЛС3,ВЛС4,ВЛС5,ВЛС6,ВЛС7,ВЛС8,ВЛС9,ВЛС10,ВЛС11,ВЛС12,ВЛС13,ВЛС14,ВЛС15,ВЛС16
        /// </summary>
        public override bool[] OutputLogicSignals
        {
            get { return Common.GetBitsArray(this._base, 72, 87); }
        }

        /// <summary>
        /// Свободная логика
        /// </summary>
        public override bool[] FreeLogic
        {
            get
            {
                // 88..135 spans 48 bits, compared with 32 bits in the V300 layout.
                return Common.GetBitsArray(this._base, 88, 135);
            }
        }
        /// <summary>
        /// Определение сопротивлений: ДЗ1,ДЗ2,ДЗ3,ДЗ4,ДЗ5,ОЗ,ДЗ6,Резерв
        /// </summary>
        public override bool[] ResistDef
        {
            // Bits 148 and 149 lie between this range and ReversPower, and no property here reads
            // them.
            get { return Common.GetBitsArray(this._base, 136, 147); }
        }

        /// <summary>
        /// Реверс по мощности: 1,ДБ,ВУ,ОЗ,ОЗII,Резерв
        /// </summary>
        public override bool[] ReversPower
        {
            get { return Common.GetBitsArray(this._base, 150, 155); }
        }

        /// <summary>
        /// 1 ст. ТО,1 ст ТЗНП,2 ст. ТО,2 ст. ТЗНП,Пуск МТЗ1-8,
        ///</summary>
        public override bool[] MaximumCurrent
        {
            // 156..187 gives 32 flags.
            get { return Common.GetBitsArray(this._base, 156, 187); }
        }

        /// <summary>
        /// Н1,Н2,Минимальное напряжение,Пуск ОФ1..Пуск ОФ4,Пуск УФ1..Пуск УФ4, Резерв..
        /// </summary>
        public override bool[] VoltageFeaq
        {
            get { return Common.GetBitsArray(this._base, 188, 221); }
        }

        /// <summary>
        /// ИО1-4,ГП,ПО,НОТ 1-16
        /// </summary>
        public override bool[] Motor
        {
            get
            {
                List<bool> motor;
                var bits = Common.GetBitsArray(this._base, 222, 224);

                var ssvMotor = new List<bool>(bits);

                motor = ssvMotor;
                // The negation of the third bit is appended as a fourth entry. For example, bits
                // [true, false, true] become [true, false, true, false].
                motor.Add(!motor[2]);

                return motor.ToArray();
            }
        }

        /// <summary>
        /// Отключено,Пуск АПВ,АПВ-БЛОК,АПВ-ГОТОВ,АПВ 1-4, АВ,ЛКС.
        /// </summary>
        public override bool[] StateAndApv
        {
            get { return Common.GetBitsArray(this._base, 225, 240); }
        }

        /// <summary>
        /// Пуск УРОВ,ВНЕШ ОТКЛ,ОЗ,ВЛС,КАЧАНИЕ,КУ,Резерв..
        /// </summary>
        public override bool[] ContrSinchr
        {
            get { return Common.GetBitsArray(this._base, 241, 247); }
        }

        /// <summary>
        /// ВЗ-1..ВЗ-5,Несоотв. ступеней,Возможн. неиспр. ТН,Неиспр. цепей ТН,Пуск по U/нагр,Состояние гр. уст.
        ///</summary>
        public override bool[] PhaseAndSw
        {
            // The next bits are split between other properties: 254..255 start Faults3 and
            // 256..257 end DiscretInputs.
            get { return Common.GetBitsArray(this._base, 248, 253); }
        }

        /// <summary>
        /// УРОВ,УРОВ-1,УРОВ-2 
        /// </summary>
        public override bool[] Urov
        {
            get { return Common.GetBitsArray(this._base, 258, 260); }
        }

        /// <summary>
        /// АВР,резерв,Резерв,ДУГ 1..4 
        /// </summary>
        public override bool[] AvrAndDug
        {
            get { return Common.GetBitsArray(this._base, 261, 264); }
        }

        /// <summary>
        /// ХФЛ 1.1, ХФЛ 1.2, ХФЛ 1.3, ХФЛ 2.1, ХФЛ 2.2, ХФЛ 2.3, ХФЛ 3.1, ХФЛ 3.2, ХФЛ 3.3, ХФЛ 4
        /// </summary>
        public bool[] Hfl
        {
            // Ten flags are read; bits 275..287 that follow are not read by any property.
            get { return Common.GetBitsArray(this._base, 265, 274);}
        }

        /// <summary>
        /// Внешние защиты: В1..В16
        /// </summary>
        public override bool[] ExternalDefenses
        {
            get { return Common.GetBitsArray(this._base, 288, 303); }
        }

        /// <summary>
        /// Реле:Р1,Р2,Р3,Р4,Р5,Р6,Р7,РС1,РС2,A1,A2,Р16,Р17,Р18,Р19,Р20,Р21,Р22,Р23,Р24,Р25,Р26,Р27,Р28,Р29,Р30,Р31,Р32,РО,РП,РУ,РУС1,РУС2
        /// </summary>
        public override bool[] Relays
        {
            get { return Common.GetBitsArray(this._base, 304, 337); }
        }
        /// <summary>
        /// Индикаторы
        /// </summary>
        public override List<bool[]> Indicators
        {
            get
            {
                // 338..361 gives 24 bits, which the loop pairs into 12 two-bit indicators. The
                // step of 2 relies on this even length.
                var leds = Common.GetBitsArray(this._base, 338, 361);
                var result = new List<bool[]>();

                for (int i = 0; i < leds.Length; i += 2)
                {
                    result.Add(new[] { leds[i], leds[i + 1] });
                }

                return result;
            }
        }

        /// <summary>
        /// Ключи управления
        /// </summary>
        public override bool[] ControlSignals
        {
            get
            {
                // 364..378 gives 15 flags, and bits 362..363 are skipped.
                var bits = Common.GetBitsArray(this._base, 364, 364 + 14);
                return bits;
            }
        }

        /// <summary>
        /// "Конфигурация",ЧС,Дисбаланс,Резерв..
        /// </summary>
        public override bool[] Faults1
        {
            get { return Common.GetBitsArray(this._alarm, 0, 17); }
        }

        /// <summary>
        ///  Неиспр. КЛ1..Неиспр. КЛ2, КЛ1 cx.Р, КЛ1 cx.Р, Резерв..
        /// </summary>
        public override bool[] Faults2
        {
            // The upper bound works out to 24, so 7 flags are read from bits 18..24.
            get { return Common.GetBitsArray(this._alarm, 18, ALARM_SIZE + 8); }
        }

        /// <summary>
        /// "Неиспр. ЛС2","Неиспр. ЛС1", Пуск АЛАРМ 1-2,Пуск по току ф.А,Пуск по току ф.В,Пуск  по току ф.С,ВЛ неисправна,Резерв..
        /// </summary>
        public override bool[] Faults3
        {
            get
            {
                // Two bits from the base block come first, followed by alarm bits 26..37, for 14
                // flags in total.
                var list = new List<bool>(Common.GetBitsArray(this._base, 254, 255));
                list.AddRange(Common.GetBitsArray(this._alarm, 26, 26+11));
                return list.ToArray();
            }
        }

        /// <summary>
        /// Знак токов КЗ
        /// </summary>
        public override string[] CurrentsSymbols
        {
            get
            {
                // Bits 0..23 of _param give 24 bits, read as 12 pairs of a sign bit followed by an
                // error bit. Because the loop reads up to bits[23], the range must include its
                // end.
                bool[] bits = Common.GetBitsArray(this._param, 0, BASE_SIZE - 1);
                string[] sign = new string[12];

                for (int i = 0; i < BASE_SIZE; i += 2)
                {
                    sign[i / 2] = GetCurrentSymbol(i, bits[i], bits[i + 1]);
                }
                return sign;
            }
        }
        /// <summary>
        /// The error bit wins over the sign bit. Pairs starting at bit 12 or later (sign[6] to
        /// sign[11]) report "нет" on error, and earlier pairs report an empty string. Without an
        /// error, a set sign bit gives "-" and a clear one gives "+". For example, i = 14 with
        /// symbol true and error false gives "-", while error true gives "нет".
        /// </summary>
        private string GetCurrentSymbol(int i, bool symbol, bool error)
        {
            string err = "";
            if (i >= 12)
                err = "нет";
            return error ? err : symbol ? "-" : "+";
        }

        public override bool[] FaultLogicErr
        {
            get
            {
                this._logicList.Clear();
                // Alarm bits 39..43 give five flags. Removing index 3 drops bit 42 and leaves four
                // flags: 39, 40, 41 and 43.
                this._logicList.AddRange(Common.GetBitsArray(this._alarm, 39, 43));
                this._logicList.RemoveAt(3);
                return this._logicList.ToArray();
            }
        }
    }
}
