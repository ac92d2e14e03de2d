using System.Collections.Generic;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using Unicon.Common.Connection;

namespace SYREDOR.Mr762.Version300.Measuring.Structures
{
    /// <summary>
    /// Newer firmware layout. The base block grows to 24 words, and every group after the logic
    /// inputs moves to new bit positions. Readers that only use the base-class properties still get
    /// the right bits through the overrides.
    /// </summary>
    public class DiscretDataBaseStruct304 : DiscretDataBaseStructV300
    {
        /// <summary>
        /// 24 words give 384 bits, enough for the highest base bit read here (378, in
        /// ControlSignals).
        /// </summary>
        private const int BASE_SIZE = 24;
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
        public override bool[] DiscretInputs
        {
            get
            {
                List<bool> inputs = new List<bool>();

                // Discrete inputs stay at bits 0..39 in both layouts. The two extra inputs now sit
                // at 256..257 and are appended as-is, with no swap as in the older layout.
                inputs.AddRange(Common.GetBitsArray(_base, 0, 39));
                inputs.AddRange(Common.GetBitsArray(_base, 256, 257));

                return inputs.ToArray();
            }
        }

        /// <summary>
        /// Состояние входов сигналов логики
        /// </summary>
        public override bool[] InputsLogicSignals
        {
            get { return Common.GetBitsArray(_base, 40, 55); }
        }

        /// <summary>
        /// Состояние блокировок входов
        /// </summary>
        public bool[] Bgs
        {
            // This group is only present in this layout. Its 16 bits push the later groups 16
            // positions further than in the older layout.
            get { return Common.GetBitsArray(_base, 56, 71); }
        }

        /// <summary>
        /// Состояние выходных сигналов логики
        /// </summary>
        public override bool[] OutputLogicSignals
        {
            get { return Common.GetBitsArray(_base, 72, 87); }
        }

        /// <summary>
        /// Состояние сигналов программируемых триггеров
        /// </summary>
        public override bool[] FreeLogic
        {
            get { return Common.GetBitsArray(_base, 88, 135); }
        }

        /// <summary>
        /// Срабатывание ступеней ОМП
        /// </summary>
        public override bool[] ResistDef
        {
            get { return Common.GetBitsArray(_base, 136, 147); }
        }

        /// <summary>
        /// Срабатывание ступеней защиты по минимальной активной мощности обратной последовательности
        /// </summary>
        public override bool[] ReversPower
        {
            // The range starts at 150, not 148, so bits 148..149 are skipped.
            get { return Common.GetBitsArray(_base, 150, 155); }
        }

        /// <summary>
        /// Срабатывание ступеней МТЗ
        /// </summary>
        public override bool[] MaximumCurrent
        {
            get { return Common.GetBitsArray(_base, 156, 187); }
        }

        /// <summary>
        /// Срабатывание ступеней ЧАПВ
        /// </summary>
        public override bool[] VoltageFeaq
        {
            get { return Common.GetBitsArray(_base, 188, 221); }
        }

        /// <summary>
        /// Состояние защит двигателя
        /// </summary>
        public override bool[] Motor
        {
            get
            {
                // Reads three bits and appends the inverse of the third, giving four values. The
                // index [2] needs at least three bits to come back.
                List<bool> temp = new List<bool>(Common.GetBitsArray(_base, 222, 224));
                temp.Add(!temp[2]);
                return temp.ToArray();
            }
        }

        /// <summary>
        /// Состояние и управление АПВ
        /// </summary>
        public override bool[] StateAndApv
        {
            get { return Common.GetBitsArray(_base, 225, 240); }
        }

        /// <summary>
        /// Управление и состояние выкл. и синхронизации
        /// </summary>
        public override bool[] ContrSinchr
        {
            get { return Common.GetBitsArray(_base, 241, 247); }
        }

        /// <summary>
        /// Фаза и состояние ключей
        /// </summary>
        public override bool[] PhaseAndSw
        {
            get { return Common.GetBitsArray(_base, 248, 253); }
        }

        /// <summary>
        /// Срабатывание УРОВ
        /// </summary>
        public override bool[] Urov
        {
            get { return Common.GetBitsArray(_base, 258, 260); }
        }

        /// <summary>
        /// Состояние схемы АВР
        /// </summary>
        public override bool[] AvrAndDug
        {
            get { return Common.GetBitsArray(_base, 261, 264); }
        }

        /// <summary>
        /// ВЧ-защита
        /// </summary>
        public bool[] Hfl
        {
            // This group is only present in this layout. Bits 275..287 before ExternalDefenses are
            // not read.
            get { return Common.GetBitsArray(_base, 265, 274); }
        }

        /// <summary>
        /// Состояние внешних защит
        /// </summary>
        public override bool[] ExternalDefenses
        {
            get { return Common.GetBitsArray(_base, 288, 303); }
        }

        /// <summary>
        /// Реле
        /// </summary>
        public override bool[] Relays
        {
            get { return Common.GetBitsArray(_base, 304, 337); }
        }

        /// <summary>
        /// Индикатор - новое состояние, сброс индикации
        /// </summary>
        public override List<bool[]> Indicators
        {
            get
            {
                // Indicators come in pairs of new state and reset. The loop steps by two and reads
                // i+1, so the bit count must be even, for example 338..361 giving 24 bits and 12
                // indicators.
                bool[] temp = Common.GetBitsArray(_base, 338, 361);
                List<bool[]> indicators = new List<bool[]>();
                for (int i = 0; i < temp.Length; i += 2)
                {
                    indicators.Add(new[] { temp[i], temp[i + 1] });
                }
                return indicators;
            }
        }

        /// <summary>
        /// Сигналы управления
        /// </summary>
        public override bool[] ControlSignals
        {
            get { return Common.GetBitsArray(_base, 364, 378); }
        }

        /// <summary>
        /// Неисправности 1
        /// </summary>
        public override bool[] Faults1
        {
            get { return Common.GetBitsArray(_alarm, 0, 17); }
        }

        /// <summary>
        /// Неисправности 2
        /// </summary>
        public override bool[] Faults2
        {
            // The upper bound is the word count constant, 24, used here as a bit index. It matches
            // the literal 24 in the older layout.
            get { return Common.GetBitsArray(_alarm, 18, BASE_SIZE); }
        }

        /// <summary>
        /// Неисправности 3
        /// </summary>
        public override bool[] Faults3
        {
            get
            {
                // Bits 254..255 of the base block lead this group, ahead of the alarm bits, so its
                // length is the two base bits plus the alarm range.
                List<bool> temp = new List<bool>(Common.GetBitsArray(_base, 254, 255));
                temp.AddRange(Common.GetBitsArray(_alarm, 26, 37));
                return temp.ToArray();
            }
        }

        /// <summary>
        /// Максимальные токи (знаки)
        /// </summary>
        public override string[] CurrentsSymbols
        {
            get
            {
                // 54 bits give 27 pairs of sign and error. Pair k sits at bits 2k and 2k+1, for
                // example pair 13 at bits 26 and 27. The loop bound and array size must stay in
                // step with this range.
                var inps = Common.GetBitsArray((ushort[])_param, 0, 53);
                var result = new string[27];

                for (int i = 0; i < 54; i += 2)
                {
                    result[i / 2] = this.GetCurrentSymbol(i, inps[i], inps[i + 1]);
                }
                return result;
            }
        }

        /// <summary>
        /// The index i is the pair's bit offset. An error on the first six pairs (i below 12) shows
        /// blank, an error on later pairs shows "нет", and with no error a set sign bit shows "-"
        /// and a clear one shows "+".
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
        public override bool[] FaultLogicErr
        {
            get
            {
                // The list is a shared field reused on each read, so it is cleared first, and
                // concurrent reads would mix results. The returned array is a fresh copy.
                this._logicList.Clear();
                this._logicList.AddRange(Common.GetBitsArray(this._alarm, 39, 43));
                // Drops the fourth bit read (alarm bit 42), leaving the rest of the range.
                // RemoveAt needs at least four bits to come back.
                this._logicList.RemoveAt(3);
                return this._logicList.ToArray();
            }
        }
    }
}
