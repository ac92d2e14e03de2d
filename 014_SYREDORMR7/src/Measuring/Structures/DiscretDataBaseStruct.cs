/*
 * Unpacks a raw register block into named groups of discrete signals. Three ushort arrays are laid
 * out in order: 32 base words, then 16 alarm words, then 16 parameter words. Each property slices
 * bit ranges out of them through Common.GetBitsArray, sometimes joining ranges from two arrays or
 * adding derived bits. Nothing is cached, so every read recomputes from the current arrays. The
 * ranges for Relays and Indicators depend on StringsConfig.DeviceVersion: below 3.05 Relays ends
 * at bit 470, from 3.05 on at 438.
 */
using System.Collections.Generic;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.MR7.Configuration;
using Unicon.Common.Connection;

namespace SYREDOR.MR7.Measuring.Structures
{
    /// <summary>
    /// База дискретов
    /// </summary>
    public class DiscretDataBaseStruct : StructBase
    {
        /// <summary>
        /// Sizes count 16-bit words. 32 words hold 512 bits, so bit indexes into _base run from 0
        /// to 511, and the alarm and parameter blocks hold 256 bits each.
        /// </summary>
        private const int BASE_SIZE = 32;
        private const int ALARM_SIZE = 16;
        private const int PARAM_SIZE = 16;

        /// <summary>
        /// База дискретов
        /// </summary>
        [Layout(0, Count = BASE_SIZE)] private ushort[] _base;
        [Layout(1, Count = ALARM_SIZE)] private ushort[] _alarm;
        [Layout(2, Count = PARAM_SIZE)] private ushort[] _param;

        /// <summary>
        /// Дискреты
        /// </summary>
        public bool[] Diskrets
        {
            get
            {
                // Discrete inputs lie in two separate areas of the base block. Bits 0–55 come
                // first and bits 323–324 are appended after them.
                List<bool> array = new List<bool>(Common.GetBitsArray(_base, 0, 55));
                array.AddRange(Common.GetBitsArray(_base, 323, 324));
                return array.ToArray();
            }
        }

        /// <summary>
        /// RS-триггеры
        /// </summary>
        public bool[] RSTriggers => Common.GetBitsArray(_base, 80, 95); 

        /// <summary>
        /// Реле
        /// </summary>
        public bool[] Relays
            => StringsConfig.DeviceVersion < 3.05 ? Common.GetBitsArray(_base, 375, 470) : Common.GetBitsArray(_base, 375, 438);

        /// <summary>
        /// Индикаторы
        /// </summary>
        public List<bool[]> Indicators
        {
            get
            {
                // Below device version 3.05 the range starts at bit 471; later versions start at
                // 455 and so yield more indicators. Both ranges end at bit 494.
                bool[] array = StringsConfig.DeviceVersion < 3.05 ? Common.GetBitsArray(_base, 471, 494) : Common.GetBitsArray(_base, 455, 494);
                List<bool[]> res = new List<bool[]>();
                // Consecutive bits are paired, and each pair becomes one two-flag indicator entry;
                // for example, a 24-bit array gives 12 entries. The step reads i + 1, so it
                // requires an even bit count.
                for (int i = 0; i < array.Length; i+=2)
                {
                    res.Add(new []{ array[i], array[i + 1] });
                }
                return res;
            }
        }

        /// <summary>
        /// Бин входов
        /// </summary>
        public bool[] Bgs => Common.GetBitsArray(_base, 112, 127);

        /// <summary>
        /// Входы лог сигналов
        /// </summary>
        public bool[] InputsLogicSignals => Common.GetBitsArray(_base, 96, 111); 

        /// <summary>
        /// Выходы логической схемы
        /// </summary>
        public bool[] OutputLogicSignals => Common.GetBitsArray(_base, 128, 143);

        /// <summary>
        /// Свободная логика
        /// </summary>
        public bool[] FreeLogic => Common.GetBitsArray(_base, 144, 191);

        /// <summary>
        /// Сигналы ЗСП
        /// </summary>
        public bool[] ResistDef => Common.GetBitsArray(_base, 203, 214);

        /// <summary>
        /// Реверсивная мощность
        /// </summary>
        public bool[] ReversPower => Common.GetBitsArray(_base, 217, 220);

        /// <summary>
        /// Максимальный ток
        /// </summary>
        public bool[] MaximumCurrent => Common.GetBitsArray(_base, 223, 254);

        /// <summary>
        /// Контроль напряжения
        /// </summary>
        public bool[] VoltageFeaq => Common.GetBitsArray(_base, 255, 288);

        /// <summary>
        /// Мотор ввода
        /// </summary>
        public bool[] Motor
        {
            get
            {
                // Three bits, 289–291, are read, and the inverse of the third one (bit 291) is
                // appended. The result therefore has four entries, and the last is always the
                // opposite of the third.
                List<bool> array = new List<bool>(Common.GetBitsArray(_base, 289, 291));
                array.Add(!array[2]);
                return array.ToArray();
            }
        }

        /// <summary>
        /// Состояния
        /// </summary>
        public bool[] State => Common.GetBitsArray(_base, 506, 507); 

        /// <summary>
        /// Id Imax signals
        /// </summary>
        public bool[] IdImaxSignals => Common.GetBitsArray(_base, 192,  202);

        /// <summary>
        /// Состояния, АПВ, АЧР, ЧАПВ
        /// </summary>
        public bool[] StateAndApv => Common.GetBitsArray(_base, 292, 307);

        /// <summary>
        /// Контроль синхронизма
        /// </summary>
        public bool[] ContrSinchr => Common.GetBitsArray(_base, 308, 314);

        /// <summary>
        /// Covers base bits 315–320, which lie between the synchrony-control range and bits 321–322
        /// used by Faults3.
        /// </summary>
        public bool[] PhaseAndSw => Common.GetBitsArray(_base, 315, 320);

        /// <summary>
        /// УРОВ
        /// </summary>
        public bool[] Urov => Common.GetBitsArray(_base, 325, 327);

        /// <summary>
        /// АВР И ДУГОВАЯ ЗАЩИТА
        /// </summary>
        public bool[] AvrAndDug => Common.GetBitsArray(_base, 328, 331);

        /// <summary>
        /// Внешние защиты
        /// </summary>
        public bool[] ExternalDefenses => Common.GetBitsArray(_base, 359, 374);

        /// <summary>
        /// Сигналы контроля
        /// </summary>
        public bool[] ControlSignals => Common.GetBitsArray(_base, 497, 511);

        /// <summary>
        /// Неисправности 1
        /// </summary>
        public bool[] Faults1
        {
            get
            {
                // The result joins two blocks: alarm bits 0–17 first, then base bits 353–354 at
                // the end. Positions in the result therefore do not map onto a single block.
                List<bool> array = new List<bool>();
                array.AddRange(Common.GetBitsArray(_alarm, 0, 17));
                array.AddRange(Common.GetBitsArray(_base, 353, 354));
                return array.ToArray();
            }
        }

        /// <summary>
        /// Неисправности 2
        /// </summary>
        public bool[] Faults2 => Common.GetBitsArray(_alarm, 18, 24);

        /// <summary>
        /// Неисправности 3
        /// </summary>
        public bool[] Faults3
        {
            get
            {
                // The order is the reverse of Faults1: base bits 321–322 lead and alarm bits 26–37
                // follow.
                List<bool> array = new List<bool>();
                array.AddRange(Common.GetBitsArray(_base, 321, 322));
                array.AddRange(Common.GetBitsArray(_alarm, 26, 37));
                return array.ToArray();
            }
        }

        /// <summary>
        /// Символ тока
        /// </summary>
        public virtual string[] CurrentsSymbols
        {
            get
            {
                // Parameter bits come in pairs: the even bit gives the sign and the odd bit flags
                // an error. The loop reads indexes 0 to 65, so it needs at least 66 bits and fills
                // all 33 slots.
                bool[] array = Common.GetBitsArray(_param, 0, 65);
                string[] res = new string[33];
                for (int i = 0; i < 66; i += 2)
                {
                    res[i / 2] = GetCurrentSymbol(i, array[i], array[i + 1]);
                }
                return res;
            }
        }

        /// <summary>
        /// Returns an empty string when the error flag is set, otherwise "-" for a set sign bit and
        /// "+" for a clear one. For example, (symbol false, error false) gives "+" and (true, true)
        /// gives "".
        /// </summary>
        private string GetCurrentSymbol(int i, bool symbol, bool error)
        {
            string str = "";
            if (error)
                return str;
            return symbol ? "-" : "+";
        }

        /// <summary>
        /// Блокировка ,конфигурирования, группы устав
        /// </summary>
        public bool[] BlockConfigAndGroup => Common.GetBitsArray(_alarm, 56, 57);

        /// <summary>
        /// Неисправности
        /// </summary>
        public bool[] FaultLogicErr
        {
            get
            {
                // Removing index 3 drops the fourth bit read, alarm bit 42, and later bits shift
                // down one place.
                List<bool> array = new List<bool>(Common.GetBitsArray(_alarm, 39, 43));
                array.RemoveAt(3);
                return array.ToArray();
            }
        }

        /// <summary>
        /// Неисправность привода
        /// </summary>
        public bool[] Privod => Common.GetBitsArray(_alarm, 50, 53);

        /// <summary>
        /// Команды
        /// </summary>
        public bool[] Commands => Common.GetBitsArray(_base, 56, 79);

        /// <summary>
        /// Состояние сигналов
        /// </summary>
        public bool[] SignalsState => Common.GetBitsArray(_base, 332, 337);

        /// <summary>
        /// Блокировки
        /// </summary>
        public bool[] Blocks
        {
            get
            {
                // Only element 0 of the 356–357 slice is kept, so bit 356 is appended after bits
                // 338–343.
                List<bool> array = new List<bool>(Common.GetBitsArray(_base, 338, 343));
                array.Add(Common.GetBitsArray(_base, 356, 357)[0]);
                return array.ToArray();
            }
        }

        /// <summary>
        /// Логические сигналы
        /// </summary>
        public bool[] LogicSignals
        {
            get
            {
                // Bits 344–352 are followed by bit 355 alone, taken as element 0 of the 355–356
                // slice. Bit 356 goes to Blocks instead.
                List<bool> array = new List<bool>(Common.GetBitsArray(_base, 344, 352));
                array.Add(Common.GetBitsArray(_base, 355, 356)[0]);
                return array.ToArray();
            }
        }
    }
}
