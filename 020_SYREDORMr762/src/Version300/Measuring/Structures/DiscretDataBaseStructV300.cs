using System.Collections.Generic;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using Unicon.Common.Connection;


// ReSharper disable once CheckNamespace
namespace SYREDOR.Mr762.Version300.Measuring.Structures
{
    /// <summary>
    /// Older firmware layout with a 22-word base block, 16 alarm words and 16 param words.
    /// Properties are virtual so a newer layout can remap bit positions.
    /// </summary>
    public class DiscretDataBaseStructV300 : StructBase
    {
        /// <summary>
        /// 22 words give 352 bits, covering the highest base bit read here (323).
        /// </summary>
        private const int BASE_SIZE = 22;
        private const int ALARM_SIZE = 16;
        private const int PARAM_SIZE = 16;

        /// <summary>
        /// The Layout index sets the read order: base block first, then alarm, then param.
        /// </summary>
        [Layout(0, Count = BASE_SIZE)]
        private ushort[] _base;
        [Layout(1, Count = ALARM_SIZE)]
        private ushort[] _alarm;
        [Layout(2, Count = PARAM_SIZE)]
        private ushort[] _param;

        /// <summary>
        /// Дискретные входы
        /// </summary>
        public virtual bool[] DiscretInputs
        {
            get
            {
                List<bool> inputs = new List<bool>();
                inputs.AddRange(Common.GetBitsArray(_base, 0, 39));
                // The two extra inputs sit at bits 224..225. Their order is swapped before
                // appending, so the bit at 225 comes first among them.
                bool[] temp = Common.GetBitsArray(_base, 224, 225);
                Common.SwapArrayItems(ref temp);
                inputs.AddRange(temp);

                return inputs.ToArray();
            }
        }

        /// <summary>
        /// Состояние входов сигналов логики
        /// </summary>
        public virtual bool[] InputsLogicSignals
        {
            get { return Common.GetBitsArray(_base, 40, 55); }
        }

        /// <summary>
        /// Состояние выходных сигналов логики
        /// </summary>
        public virtual bool[] OutputLogicSignals
        {
            get { return Common.GetBitsArray(_base, 56, 71); }
        }

        /// <summary>
        /// Состояние сигналов программируемых триггеров
        /// </summary>
        public virtual bool[] FreeLogic
        {
            get { return Common.GetBitsArray(_base, 72, 103); }
        }

        /// <summary>
        /// Срабатывание ступеней ОМП
        /// </summary>
        public virtual bool[] ResistDef
        {
            get { return Common.GetBitsArray(_base, 104, 115); }
        }

        /// <summary>
        /// Срабатывание ступеней защиты по минимальной активной мощности обратной последовательности
        /// </summary>
        public virtual bool[] ReversPower
        {
            // The range starts at 118, so bits 116..117 are skipped.
            get { return Common.GetBitsArray(_base, 118, 122); }
        }

        /// <summary>
        /// Срабатывание ступеней МТЗ
        /// </summary>
        public virtual bool[] MaximumCurrent
        {
            get { return Common.GetBitsArray(_base, 124, 155); }
        }

        /// <summary>
        /// Срабатывание ступеней ЧАПВ
        /// </summary>
        public virtual bool[] VoltageFeaq
        {
            get { return Common.GetBitsArray(_base, 156, 189); }
        }


        /// <summary>
        /// Состояние защит двигателя
        /// </summary>
        public virtual bool[] Motor
        {
            get
            {
                // Reads three bits and appends the inverse of the third, giving four values. The
                // index [2] needs at least three bits to come back.
                List<bool> temp = new List<bool>(Common.GetBitsArray(_base, 190, 192));
                temp.Add(!temp[2]);
                return temp.ToArray();
            }
        }

        /// <summary>
        /// Состояние и управление АПВ
        /// </summary>
        public virtual bool[] StateAndApv
        {
            get { return Common.GetBitsArray(_base, 193, 208); }
        }

        /// <summary>
        /// Управление и состояние выкл. и синхронизации
        /// </summary>
        public virtual bool[] ContrSinchr
        {
            get { return Common.GetBitsArray(_base, 209, 215); }
        }

        /// <summary>
        /// Фаза и состояние ключей
        /// </summary>
        public virtual bool[] PhaseAndSw
        {
            get { return Common.GetBitsArray(_base, 216, 221); }
        }

        /// <summary>
        /// Срабатывание УРОВ
        /// </summary>
        public virtual bool[] Urov
        {
            get { return Common.GetBitsArray(_base, 226, 228); }
        }

        /// <summary>
        /// Состояние схемы АВР
        /// </summary>
        public virtual bool[] AvrAndDug
        {
            get { return Common.GetBitsArray(_base, 229, 232); }
        }

        /// <summary>
        /// Состояние внешних защит
        /// </summary>
        public virtual bool[] ExternalDefenses
        {
            get { return Common.GetBitsArray(_base, 240, 255); }
        }

        /// <summary>
        /// Реле
        /// </summary>
        public virtual bool[] Relays
        {
            get { return Common.GetBitsArray(_base, 256, 289); }
        }

        /// <summary>
        /// Индикатор - новое состояние, сброс индикации
        /// </summary>
        public virtual List<bool[]> Indicators
        {
            get
            {
                // Indicators come in pairs of new state and reset. The loop reads i+1, so the bit
                // count must be even, for example 290..313 giving 12 indicators.
                bool[] temp = Common.GetBitsArray(_base, 290, 313);
                List<bool[]> indicators = new List<bool[]>();
                for (int i = 0; i < temp.Length; i+=2)
                {
                    indicators.Add(new[] { temp[i], temp[i+1] });
                }
                return indicators;
            }
        }

        /// <summary>
        /// Сигналы управления
        /// </summary>
        public virtual bool[] ControlSignals
        {
            get { return Common.GetBitsArray(_base, 316, 323); }
        }

        /// <summary>
        /// Неисправности 1
        /// </summary>
        public virtual bool[] Faults1
        {
            get { return Common.GetBitsArray(_alarm, 0, 17); }
        }

        /// <summary>
        /// Неисправности 2
        /// </summary>
        public virtual bool[] Faults2
        {
            get { return Common.GetBitsArray(_alarm, 18, 24); }
        }

        /// <summary>
        /// Неисправности 3
        /// </summary>
        public virtual bool[] Faults3
        {
            get
            {
                // Bits 222..223 of the base block lead this group, and the alarm bits 26..37
                // follow.
                List<bool> temp = new List<bool>(Common.GetBitsArray(_base, 222, 223));
                temp.AddRange(Common.GetBitsArray(_alarm, 26, 37));
                return temp.ToArray();
            }
        }

        /// <summary>
        /// Максимальные токи (знаки)
        /// </summary>
        public virtual string[] CurrentsSymbols
        {
            get
            {
                // 24 bits give 12 pairs of sign and error. Pair k sits at bits 2k and 2k+1. The
                // array size and loop bound must match this range.
                var inps = Common.GetBitsArray((ushort[])_param, 0, 23);
                var result = new string[12];

                for (int i = 0; i < 24; i += 2)
                {
                    result[i / 2] = this.GetCurrentSymbol(i, inps[i], inps[i + 1]);
                }
                return result;
            }
        }

        /// <summary>
        /// The index i is the pair's bit offset. An error on the first six pairs (i below 12) shows
        /// blank, on later pairs "нет", and otherwise a set sign bit shows "-" and a clear one "+".
        /// </summary>
        private string GetCurrentSymbol(int i, bool symbol, bool error)
        {

            string currAbsense = "";

            if (i >= 12)
            {
                currAbsense = "нет";
            }

            return error ? currAbsense : symbol ? "-" : "+";
        }

        private List<bool> _logicList = new List<bool>();

        /// <summary>
        /// Неисправности логики (никогда не загорается, так как битов на это выделенно нет)
        /// </summary>
        public virtual bool[] FaultLogicErr
        {
            get
            {
                // The list is a shared field reused on each read, so it is cleared first, and
                // concurrent reads would interfere. Callers get a copied array.
                this._logicList.Clear();
                this._logicList.AddRange(Common.GetBitsArray(this._alarm, 39, 43));
                // Drops the fourth bit read from the range. This needs at least four bits to come
                // back.
                this._logicList.RemoveAt(3);
                return this._logicList.ToArray();
            }
        }
    }
}
