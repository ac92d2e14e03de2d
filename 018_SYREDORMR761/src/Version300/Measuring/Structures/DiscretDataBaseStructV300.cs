/*
 * Converts a raw block of device state words into named groups of boolean flags and twelve sign
 * strings for fault currents. Three ushort arrays, ordered by their Layout indices, hold 22 base
 * words, 16 alarm words and 16 parameter words. Each virtual property cuts a range of bits, both
 * ends included, from one of them with Common.GetBitsArray. A derived layout can override any
 * property to read different offsets. Properties can be read in any order; only FaultLogicErr
 * touches shared state, the scratch list.
 */
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using System.Collections.Generic;
using Unicon.Common.Connection;

namespace SYREDOR.MR761.Version300.Measuring.Structures
{
    public class DiscretDataBaseStructV300 : StructBase
    {
        /// <summary>
        /// 22 words hold 352 bits, and the highest bit read from _base is 323 in ControlSignals.
        /// </summary>
        private const int BASE_SIZE = 22;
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
        /// Scratch list for FaultLogicErr, cleared on each read before a fresh array is returned.
        /// </summary>
        private List<bool> _logicList = new List<bool>();
        /// <summary>
        /// Блокировка от Ижд
        /// Осциллограф запущен
        /// Вход ДВС,вход ВНЕШН,вход АПВ,вход ЛЗШ,вх.ускор,вход ВЛ,вход УРОВ,автомат,вход К,вход РАСЦ,
        /// </summary>
        public virtual bool[] DiscretInputs
        {
            get
            {
                List<bool> bits;
                // The first 40 flags come straight from bits 0..39.
                var arrBits = Common.GetBitsArray(this._base, 0, 39);
                bits = new List<bool>(arrBits.Length);
                foreach (bool _bit in arrBits)
                    bits.Add(_bit);
                var arr = Common.GetBitsArray(this._base, 224, 225);
                // The two extra bits 224..225 are passed by reference to Common.SwapArrayItems
                // before being appended as entries 40 and 41.
                Common.SwapArrayItems(ref arr);
                bits.AddRange(arr);
                return bits.ToArray();
            }
        }

        ///<summary>
        ///ЛС1,ЛС2,ЛС3,ЛС4,ЛС5,ЛС6,ЛС7,ЛС8,ЛС9,ЛС10,ЛС11,ЛС12,ЛС13,ЛС14,ЛС15,ЛС16
        /// </summary>
        public virtual bool[] InputsLogicSignals
        {
            get { return Common.GetBitsArray(this._base, 40, 55); }

        }

        ///<summary>
        ///ДВ1,ДВ2,ДВ3,ВЛС1,ВЛС2,ВЛС3,ВЛС4,ВЛС5,ВЛС6,ВЛС7,ВЛС8,ВЛС9,ВЛС10,ВЛС11,ВЛС12,ВЛС13,ВЛС14,ВЛС15,ВЛС16
        /// </summary>
        public virtual bool[] OutputLogicSignals
        {
            get { return Common.GetBitsArray(this._base, 56, 71); }
        }

        /// <summary>
        /// Свободная логика
        /// </summary>
        public virtual bool[] FreeLogic
        {
            get
            {
                // 72..103 gives 32 flags.
                return Common.GetBitsArray(this._base, 72, 103);
            }
        }

        /// <summary>
        /// Определение сопротивлений: ДЗ1,ДЗ2,ДЗ3,ДЗ4,ДЗ5,ОЗ,ДЗ6,Резерв
        /// </summary>
        public virtual bool[] ResistDef
        {
            // 104..115 gives 12 flags; bits 116..117 are skipped.
            get { return Common.GetBitsArray(this._base, 104, 115); }
        }

        /// <summary>
        /// Реверс по мощности: 1,ДБ,ВУ,ОЗ,ОЗII,Резерв
        /// </summary>
        public virtual bool[] ReversPower
        {
            // 118..122 gives five flags, and bit 123 is not read.
            get { return Common.GetBitsArray(this._base, 118, 122); }
        }

        /// <summary>
        /// 1 ст. ТО,1 ст ТЗНП,2 ст. ТО,2 ст. ТЗНП,Пуск МТЗ1-8,
        ///</summary>
        public virtual bool[] MaximumCurrent
        {
            get { return Common.GetBitsArray(this._base, 124, 155); }
        }

        /// <summary>
        /// Н1,Н2,Минимальное напряжение,Пуск ОФ1..Пуск ОФ4,Пуск УФ1..Пуск УФ4, Резерв..
        /// </summary>
        public virtual bool[] VoltageFeaq
        {
            get { return Common.GetBitsArray(this._base, 156, 189); }
        }

        /// <summary>
        /// ПО,НОТ,ИО1-4,ГП
        /// </summary>
        public virtual bool[] Motor
        {
            get
            {
                List<bool> motor;
                // Only three bits are read.
                var bits = Common.GetBitsArray(this._base, 190, 192);

                var ssvMotor = new List<bool>(bits);

                motor = ssvMotor;
                // The negation of the third bit is added as a fourth flag, so [false, true, false]
                // becomes [false, true, false, true].
                motor.Add(!motor[2]);

                return motor.ToArray();
            }
        }

        /// <summary>
        /// Отключено,Пуск АПВ,АПВ-БЛОК,АПВ-ГОТОВ,АПВ 1-4, АВ,ЛКС.
        /// </summary>
        public virtual bool[] StateAndApv
        {
            get { return Common.GetBitsArray(this._base, 193, 208); }
        }

        /// <summary>
        /// Пуск УРОВ,ВНЕШ ОТКЛ,ОЗ,ВЛС,КАЧАНИЕ,КУ,Резерв..
        /// </summary>
        public virtual bool[] ContrSinchr
        {
            get { return Common.GetBitsArray(this._base, 209, 215); }
        }

        /// <summary>
        /// ВЗ-1..ВЗ-5,Несоотв. ступеней,Возможн. неиспр. ТН,Неиспр. цепей ТН,Пуск по U/нагр,Состояние гр. уст.
        ///</summary>
        public virtual bool[] PhaseAndSw
        {
            // Bits 222..223 after this range feed Faults3, and 224..225 feed DiscretInputs.
            get { return Common.GetBitsArray(this._base, 216, 221); }
        }
    

        /// <summary>
        /// УРОВ,УРОВ-1,УРОВ-2 
        /// </summary>
        public virtual bool[] Urov
        {
            get { return Common.GetBitsArray(this._base, 226, 228); }
        }

        /// <summary>
        /// АВР,резерв,Резерв,ДУГ 1..4 
        /// </summary>
        public virtual bool[] AvrAndDug
        {
            // Four flags are read, and bits 233..239 are not read by any property.
            get { return Common.GetBitsArray(this._base, 229, 232); }
        }

        /// <summary>
        /// Внешние защиты: В1..В16
        /// </summary>
        public virtual bool[] ExternalDefenses
        {
            // 240..255 gives 16 flags.
            get { return Common.GetBitsArray(this._base, 240, 255); }
        }

        /// <summary>
        /// Реле:Р1,Р2,Р3,Р4,Р5,Р6,Р7,РС1,РС2,A1,A2,Р16,Р17,Р18,Р19,Р20,Р21,Р22,Р23,Р24,Р25,Р26,Р27,Р28,Р29,Р30,Р31,Р32,РО,РП,РУ,РУС1,РУС2
        /// </summary>
        public virtual bool[] Relays
        {
            // 256..289 gives 34 flags.
            get { return Common.GetBitsArray(this._base, 256, 289); }
        }

        /// <summary>
        /// Индикаторы
        /// </summary>
        public virtual List<bool[]> Indicators
        {
            get
            {
                // 24 bits become 12 pairs of two flags each. The loop's step of 2 needs this even
                // count.
                var leds = Common.GetBitsArray(this._base, 290, 313);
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
        public virtual bool[] ControlSignals
        {
            get
            {
                // 316..323 gives 8 flags; bits 314..315 are skipped.
                var bits = Common.GetBitsArray(this._base, 316, 323);
                return bits;
            }
        }

        /// <summary>
        /// "Конфигурация",ЧС,Дисбаланс,Резерв..
        /// </summary>
        public virtual bool[] Faults1
        {
            // Alarm bits 0..17 give 18 flags.
            get { return Common.GetBitsArray(this._alarm, 0, 17); }
        }

        /// <summary>
        ///  Неиспр. КЛ1..Неиспр. КЛ2, КЛ1 cx.Р, КЛ1 cx.Р, Резерв..
        /// </summary>
        public virtual bool[] Faults2
        {
            // ALARM_SIZE + 8 is 24, so alarm bits 18..24 give 7 flags.
            get { return Common.GetBitsArray(this._alarm, 18, ALARM_SIZE + 8); }
        }

        /// <summary>
        /// "Неиспр. ЛС2","Неиспр. ЛС1", Пуск АЛАРМ 1-2,Пуск по току ф.А,Пуск по току ф.В,Пуск  по току ф.С,ВЛ неисправна,Резерв..
        /// </summary>
        public virtual bool[] Faults3
        {
            get
            {
                // Base bits 222..223 come first, followed by alarm bits 26..37, for 14 flags.
                var list = new List<bool>(Common.GetBitsArray(this._base, 222, 223));
                list.AddRange(Common.GetBitsArray(this._alarm, 26, 26 + 11));
                return list.ToArray();
            }
        }

        /// <summary>
        /// Знак токов КЗ
        /// </summary>
        public virtual string[] CurrentsSymbols
        {
            get
            {
                // ALARM_SIZE + 7 is 23, so 24 bits are read from _param as 12 pairs of a sign bit
                // and an error bit. The loop bound ALARM_SIZE + 8 keeps i + 1 within those 24
                // bits.
                bool[] bits = Common.GetBitsArray(this._param, 0, ALARM_SIZE + 7);
                string[] sign = new string[12];

                for (int i = 0; i < ALARM_SIZE + 8; i += 2)
                {
                    sign[i / 2] = GetCurrentSymbol(i, bits[i], bits[i + 1]);
                }
                return sign;
            }
        }
        /// <summary>
        /// An error takes priority: pairs from bit 12 on return "нет" and earlier pairs return an
        /// empty string. Otherwise a set sign bit gives "-" and a clear one gives "+". For example,
        /// i = 4 with error true gives an empty string.
        /// </summary>
        private string GetCurrentSymbol(int i, bool symbol, bool error)
        {
            string err = "";
            if (i >= 12)
                err = "нет";
            return error ? err : symbol ? "-" : "+";
        }

        public virtual bool[] FaultLogicErr
        {
            get
            {
                this._logicList.Clear();
                // Alarm bits 39..43 are read, and removing index 3 drops bit 42, leaving four
                // flags.
                this._logicList.AddRange(Common.GetBitsArray(this._alarm, 39, 43));
                this._logicList.RemoveAt(3);
                return this._logicList.ToArray();
            }
        }
    }
}
