/*
 * Supplies the fixed display texts for the device configuration. Each static property builds and
 * returns a brand-new List<string>, or, for Faults, a Dictionary keyed by ushort, on every read.
 * Callers can therefore sort or edit what they get without affecting any other caller, at the cost
 * of one allocation per access. The lists share no state and need no call order. Several of them
 * repeat one signal sequence: LogicSignals equals the first 65 entries of ExternalDefenceSignals,
 * and entries 1 to 160 of ExternalDefenceSignals reappear in AllSignals 32 places later. Some
 * texts occur twice in a list, so only position tells those entries apart, and inserting or
 * removing any entry shifts every later index.
 */
using System.Collections.Generic;
using System.Linq;

namespace SYREDOR.KL27.Configuration
{
    /// <summary>
    /// Every member is a getter with no backing field, so there is nothing to initialise and
    /// nothing carried over from one call to the next.
    /// </summary>
    public static class StringsConfig
    {
        /// <summary>
        /// Two entries: index 0 ends in "Un" and index 1 in "U0", the same pair in the same order
        /// as VoltageParameter2.
        /// </summary>
        public static List<string> TnType { get { return new List<string>(2) { "Ua;Ub;Uc;Uo = Un", "Ua;Ub;Uc;Uo = U0" }; } }

        /// <summary>
        /// Five entries at indexes 0 to 4. The capacity argument equals the entry count, as it does
        /// for most of the short lists here, so the initializer never makes the list grow.
        /// </summary>
        public static List<string> VoltageParameterU { get { return new List<string>(5){ "Одно фазное", "Все фазные", "Одно линейное", "Все линейные", "Un"}; } }

        /// <summary>
        /// A single entry, so the only valid index is 0.
        /// </summary>
        public static List<string> VoltageParameter1 { get { return new List<string>(1){ "U2" }; } }

        /// <summary>
        /// "Un" is at index 0 and "U0" at index 1.
        /// </summary>
        public static List<string> VoltageParameter2 { get { return new List<string>(2){ "Un", "U0" }; } }

        /// <summary>
        /// Selection list for logic inputs. Index 0 is "Нет", then each input follows as a pair
        /// with its "Инв." text first. Input Дn therefore sits at 2n−1 ("Инв.") and 2n (plain); for
        /// example, Д3 is at 5 and 6. The eight ВЛС pairs come after Д24, so ВЛСk plain sits at
        /// 48+2k; ВЛС1 is at 50 and ВЛС8 at 64.
        /// </summary>
        public static List<string> LogicSignals
        {
            // 1 + 24×2 + 8×2 = 65 entries, exactly the capacity passed. The texts and their order
            // are the same as the first 65 entries of ExternalDefenceSignals.
            get { return new List<string>(65) { "Нет", "Д1 Инв.", "Д1", "Д2 Инв.", "Д2", "Д3 Инв.", "Д3", "Д4 Инв.", "Д4", "Д5 Инв.", "Д5", "Д6 Инв.", "Д6", "Д7 Инв.", "Д7", "Д8 Инв.", "Д8", "Д9 Инв.", "Д9", "Д10 Инв.", "Д10", "Д11 Инв.", "Д11", "Д12 Инв.", "Д12", "Д13 Инв.", "Д13", "Д14 Инв.", "Д14", "Д15 Инв.", "Д15", "Д16 Инв.", "Д16", "Д17 Инв.", "Д17", "Д18 Инв.", "Д18", "Д19 Инв.", "Д19", "Д20 Инв.", "Д20", "Д21 Инв.", "Д21", "Д22 Инв.", "Д22", "Д23 Инв.", "Д23", "Д24 Инв.", "Д24", "ВЛС1 Инв.", "ВЛС1", "ВЛС2 Инв.", "ВЛС2", "ВЛС3 Инв.", "ВЛС3", "ВЛС4 Инв.", "ВЛС4", "ВЛС5 Инв.", "ВЛС5", "ВЛС6 Инв.", "ВЛС6", "ВЛС7 Инв.", "ВЛС7", "ВЛС8 Инв.", "ВЛС8" }; }
        }

        /// <summary>
        /// Two entries: three phase names at index 0 and two at index 1.
        /// </summary>
        public static List<string> TtType { get {  return new List<string>(2) { "Ia, Ib, Ic", "Ia, Ic" }; } }

        /// <summary>
        /// Plain signal names with no "Инв." partner and no leading "Нет", so index 0 is a real
        /// signal rather than an empty choice.
        /// </summary>
        public static List<string> VlsSignals
        {
            // The first 40 entries line up with AllSignals: entry k has its pair at AllSignals
            // 2k+1 and 2k+2. For example, Д1 at k = 16 lands at 33 and 34. The line-up stops after
            // Д24, because AllSignals inserts the ВЛС pairs there, and at k = 3 the texts differ.
            get
            {
                // 120 entries in all: 16 named signals, Д1 to Д24, 14 ИО/СРАБ pairs for the
                // current and frequency stages, Д25 to Д27 and РЕЗЕРВ, 8 voltage ИО/СРАБ pairs, ВЗ
                // 1 to 8, and ССЛ1 to ССЛ24. "Резерв" sits at both index 4 and index 11, so
                // IndexOf("Резерв") always returns 4. "Вкл. выкл. " and "Вкл. по АПВ " end with a
                // space that any text comparison must include.
                return new List<string> ()
                {
                    "Откл. выкл.",
                    "Вкл. выкл. ",
                    "Неисправность",
                    "Рез. гр. уставок", 
                    "Резерв", 
                    "Сигнализация", 
                    "Отключение",
                    "Земля",
                    "АВР Вкл.",
                    "АВР Откл.",
                    "АВР Блок.",
                    "Резерв",
                    "Работа ЛЗШ",
                    "Работа УРОВ",
                    "Вкл. по АПВ ",
                    "Ускорение",
                    "Д1",
                    "Д2",
                    "Д3",
                    "Д4",
                    "Д5",
                    "Д6",
                    "Д7",
                    "Д8",
                    "Д9",
                    "Д10",
                    "Д11",
                    "Д12",
                    "Д13",
                    "Д14",
                    "Д15",
                    "Д16",
                    "Д17",
                    "Д18",
                    "Д19",
                    "Д20",
                    "Д21",
                    "Д22",
                    "Д23",
                    "Д24",
                    "I> ИО",
                    "I> СРАБ",
                    "I>> ИО",
                    "I>> СРАБ",
                    "I>>> ИО",
                    "I>>> СРАБ",
                    "I>>>> ИО",
                    "I>>>> СРАБ",
                    "I2> ИО",
                    "I2> СРАБ",
                    "I2>> ИО",
                    "I2>> СРАБ",
                    "I0> ИО",
                    "I0> СРАБ",
                    "I0>> ИО",
                    "I0>> СРАБ",
                    "In> ИО",
                    "In> СРАБ",
                    "In>> ИО",
                    "In>> СРАБ",
                    "Ig> ИО",
                    "Ig> СРАБ",
                    "I2I1 ИО",
                    "I2I1 СРАБ",
                    "F> ИО",
                    "F> СРАБ",
                    "F< ИО",
                    "F< СРАБ",
                    "Д25",
                    "Д26",
                    "Д27",
                    "РЕЗЕРВ",
                    "U> ИО",
                    "U> СРАБ",
                    "U>> ИО",
                    "U>> СРАБ",
                    "U< ИО",
                    "U< СРАБ",
                    "U<< ИО",
                    "U<< СРАБ",
                    "U2> ИО",
                    "U2> СРАБ",
                    "U2>> ИО",
                    "U2>> СРАБ",
                    "U0> ИО",
                    "U0> СРАБ",
                    "U0>> ИО",
                    "U0>> СРАБ",
                    "ВЗ 1",
                    "ВЗ 2",
                    "ВЗ 3",
                    "ВЗ 4",
                    "ВЗ 5",
                    "ВЗ 6",
                    "ВЗ 7",
                    "ВЗ 8",
                    "ССЛ1",
                    "ССЛ2",
                    "ССЛ3",
                    "ССЛ4",
                    "ССЛ5",
                    "ССЛ6",
                    "ССЛ7",
                    "ССЛ8",
                    "ССЛ9",
                    "ССЛ10",
                    "ССЛ11",
                    "ССЛ12",
                    "ССЛ13",
                    "ССЛ14",
                    "ССЛ15",
                    "ССЛ16",
                    "ССЛ17",
                    "ССЛ18",
                    "ССЛ19",
                    "ССЛ20",
                    "ССЛ21",
                    "ССЛ22",
                    "ССЛ23",
                    "ССЛ24",
                };
            }
        }

        /// <summary>
        /// Selection list for external-defence inputs. It starts with "Нет", then gives every
        /// signal as an "Инв."/plain pair. It covers Д1 to Д24, ВЛС1 to ВЛС8, the ИО and СРАБ
        /// outputs of the current and frequency stages, Д25 to Д27, РЕЗЕРВ1, and the voltage
        /// stages.
        /// </summary>
        public static List<string> ExternalDefenceSignals
        {
            // Indexes 0 to 64 match LogicSignals exactly, so an index taken from either list names
            // the same text. From 65 on, the stage outputs come in groups of four (ИО Инв., ИО,
            // СРАБ Инв., СРАБ); for example, "I> ИО" is at 66 and "I>> СРАБ" at 72.
            get 
            { 
                // 180 is only the starting capacity. The initializer adds 161 entries, so Count is
                // 161 and the last index is 160. Entries 1 to 160 reappear in AllSignals at index
                // + 32; for example, "I> ИО" at 66 appears there at 98.
                return new List<string>( 180)
                    {
                        "Нет",
                        "Д1 Инв.",
                        "Д1",
                        "Д2 Инв.",
                        "Д2",
                        "Д3 Инв.",
                        "Д3",
                        "Д4 Инв.",
                        "Д4",
                        "Д5 Инв.",
                        "Д5",
                        "Д6 Инв.",
                        "Д6",
                        "Д7 Инв.",
                        "Д7",
                        "Д8 Инв.",
                        "Д8",

                        "Д9 Инв.",
                        "Д9",
                        "Д10 Инв.",
                        "Д10",
                        "Д11 Инв.",
                        "Д11",
                        "Д12 Инв.",
                        "Д12",
                        "Д13 Инв.",
                        "Д13",
                        "Д14 Инв.",
                        "Д14",
                        "Д15 Инв.",
                        "Д15",
                        "Д16 Инв.",
                        "Д16",
                        "Д17 Инв.",
                        "Д17",
                        "Д18 Инв.",
                        "Д18",
                        "Д19 Инв.",
                        "Д19",
                        "Д20 Инв.",
                        "Д20",
                        "Д21 Инв.",
                        "Д21",
                        "Д22 Инв.",
                        "Д22",
                        "Д23 Инв.",
                        "Д23",
                        "Д24 Инв.",
                        "Д24",
                        "ВЛС1 Инв.",
                        "ВЛС1",
                        "ВЛС2 Инв.",
                        "ВЛС2",
                        "ВЛС3 Инв.",
                        "ВЛС3",
                        "ВЛС4 Инв.",
                        "ВЛС4",
                        "ВЛС5 Инв.",
                        "ВЛС5",
                        "ВЛС6 Инв.",
                        "ВЛС6",
                        "ВЛС7 Инв.",
                        "ВЛС7",
                        "ВЛС8 Инв.",
                        "ВЛС8",
                        "I> ИО Инв.",
                        "I> ИО",
                        "I> СРАБ Инв.",
                        "I> СРАБ",
                        "I>> ИО Инв.",
                        "I>> ИО",
                        "I>> СРАБ Инв.",
                        "I>> СРАБ",
                        "I>>> ИО Инв.",
                        "I>>> ИО",
                        "I>>> СРАБ Инв.",
                        "I>>> СРАБ",
                        "I>>>> ИО Инв.",
                        "I>>>> ИО",
                        "I>>>> СРАБ Инв.",
                        "I>>>> СРАБ",
                        "I2> ИО Инв.",
                        "I2> ИО",
                        "I2> СРАБ Инв.",
                        "I2> СРАБ",
                        "I2>> ИО Инв.",
                        "I2>> ИО",
                        "I2>> СРАБ Инв.",
                        "I2>> СРАБ",
                        "I0> ИО Инв.",
                        "I0> ИО",
                        "I0> СРАБ Инв.",
                        "I0> СРАБ",
                        "I0>> ИО Инв.",
                        "I0>> ИО",
                        "I0>> СРАБ Инв.",
                        "I0>> СРАБ",
                        "In> ИО Инв.",
                        "In> ИО",
                        "In> СРАБ Инв.",
                        "In> СРАБ",
                        "In>> ИО Инв.",
                        "In>> ИО",
                        "In>> СРАБ Инв.",
                        "In>> СРАБ",
                        "Ig> ИО Инв.",
                        "Ig> ИО",
                        "Ig> СРАБ Инв.",
                        "Ig> СРАБ",
                        "I2I1> ИО Инв.",
                        "I2I1> ИО",
                        "I2I1> СРАБ Инв.",
                        "I2I1> СРАБ",
                        "F> ИО Инв.",
                        "F> ИО",
                        "F> СРАБ Инв.",
                        "F> СРАБ",
                        "F< ИО Инв.",
                        "F< ИО",
                        "F< СРАБ Инв.",
                        "F< СРАБ",
                        "Д25 Инв.",
                        "Д25",
                        "Д26 Инв.",
                        "Д26",
                        "Д27 Инв.",
                        "Д27",
                        "РЕЗЕРВ1 Инв.",
                        "РЕЗЕРВ1",
                        "U> ИО Инв.",
                        "U> ИО",
                        "U> СРАБ Инв.",
                        "U> СРАБ",
                        "U>> ИО Инв.",
                        "U>> ИО",
                        "U>> СРАБ Инв.",
                        "U>> СРАБ",
                        "U< ИО Инв.",
                        "U< ИО",
                        "U< СРАБ Инв.",
                        "U< СРАБ",
                        "U<< ИО Инв.",
                        "U<< ИО",
                        "U<< СРАБ Инв.",
                        "U<< СРАБ",
                        "U2> ИО Инв.",
                        "U2> ИО",
                        "U2> СРАБ Инв.",
                        "U2> СРАБ",
                        "U2>> ИО Инв.",
                        "U2>> ИО",
                        "U2>> СРАБ Инв.",
                        "U2>> СРАБ",
                        "U0> ИО Инв.",
                        "U0> ИО",
                        "U0> СРАБ Инв.",
                        "U0> СРАБ",
                        "U0>> ИО Инв.",
                        "U0>> ИО",
                        "U0>> СРАБ Инв.",
                        "U0>> СРАБ",
                    };
            }
        }

        /// <summary>
        /// Eight choices. The leading count in each text is 1 for indexes 0 and 1, then rises by
        /// one per index up to 7 at index 7.
        /// </summary>
        public static List<string> OscSize
        {
            // Index 0 carries 5916 ms. For every index i from 1 to 7, the duration is 5916 / (i +
            // 1) with the fraction dropped. For example, index 4 gives 5916 / 5 = 1183.2 → 1183,
            // and index 7 gives 739.5 → 739.
            get { return new List<string>(8){ "1 неперезап. 5916 мс", "1 перезап. 2958 мс", "2 перезап. 1972 мс", "3 перезап. 1479 мс", "4 перезап. 1183 мс", "5 перезап. 986 мс", "6 перезап. 845 мс", "7 перезап. 739 мс" }; }
        }

        public static List<string> KeyNumbers
        {
            // Enumerable.Range(1, 16) yields 1 to 16, so index i holds the text of i + 1; index 15
            // is "16". The list is rebuilt through LINQ on each read, with no capacity hint.
            get { return Enumerable.Range(1, 16).Select(o => o.ToString()).ToList(); }
        }

        public static List<string> OscFixation
        {
            // "Первой" is at index 0 and "Посл." at index 1.
            get {return new List<string>(2){ "Первой", "Посл." }; }
        }

        public static List<string> Zr
        {
            // Index 1 holds "Разрешено", the same text Cr has at index 1, while the index 0 texts
            // differ between the two lists.
            get { return new List<string>(2) { "Запрещено", "Разрешено" }; }
            
        }

        public static List<string> Cr
        {
            // Two entries; only index 0 differs from Zr.
            get { return new List<string>(2) { "Контроль", "Разрешено" }; }
        }

        public static List<string> Osc
        {
            // Three entries. "Выведено" at index 0 is the same text Mode uses at index 0.
            get { return new List<string>(3) { "Выведено", "Пуск по ИО", "Пуск по Защите"}; }
        }

        /// <summary>
        /// Three entries, with "Нет" at index 0, as in the signal selection lists.
        /// </summary>
        public static List<string> Direction { get { return new List<string>(3) {"Нет", "От шин", "К шинам"}; } }

        /// <summary>
        /// Two entries at indexes 0 and 1.
        /// </summary>
        public static List<string> DirectionBlock { get { return new List<string>(2){ "Ненаправленная", "Блокировка" }; } }
        
        /// <summary>
        /// Two entries at indexes 0 and 1.
        /// </summary>
        public static List<string> FeatureLight { get { return new List<string>(2){ "Независимая", "Зависимая" }; } }

     

        /// <summary>
        /// "Одна фаза" is at index 0 and "Все фазы" at index 1.
        /// </summary>
        public static List<string> TokParameter { get { return new List<string>(2){ "Одна фаза", "Все фазы" }; } }

        /// <summary>
        /// "Ток" is at index 0 and "Мощность" at index 1.
        /// </summary>
        public static List<string> TokParameter2 { get { return new List<string>(2){ "Ток", "Мощность" }; } }
  
        /// <summary>
        /// The widest selection list. It starts with "Нет", then gives "Инв."/plain pairs for the
        /// 16 named signals, Д1 to Д24, ВЛС1 to ВЛС8, every current, frequency and voltage stage
        /// output, ВЗ 1 to 8 СРАБ, ССЛ1 to ССЛ24, the Возврат outputs, РЕЗЕРВ2 and РЕЗЕРВ3.
        /// </summary>
        public static List<string> AllSignals
        {
            // By index: 0 is "Нет"; 1 to 32 are the 16 named pairs; 33 to 192 are
            // ExternalDefenceSignals 1 to 160 moved up by 32; 193 to 208 are ВЗ; 209 to 256 are
            // ССЛ; 257 to 276 are Возврат; 277 to 280 are РЕЗЕРВ2 and РЕЗЕРВ3. That makes 281
            // entries.
            get
            {
                // Not every pair follows the "X Инв."/"X" pattern. Indexes 7 and 8 are "Гр.
                // уставок осн." and "Гр. уставок рез.", "Отключение Инв" and "Земля Инв" have no
                // closing dot, and "Неисправность  Инв." has two spaces. The "Резерв
                // Инв."/"Резерв" pair appears at both 9–10 and 23–24. Building one text from
                // another, or finding an entry with IndexOf, needs these exact spellings.
                return new List<string>
                {
                    "Нет",
                    "Откл. выкл. Инв.",
                    "Откл. выкл.",
                    "Вкл. выкл. Инв.",
                    "Вкл. выкл. ",
                    "Неисправность  Инв.",
                    "Неисправность",
                    "Гр. уставок осн.",
                    "Гр. уставок рез.",
                    "Резерв Инв.",
                    "Резерв",
                    "Сигнализация Инв.",
                    "Сигнализация",
                    "Отключение Инв",
                    "Отключение",
                    "Земля Инв",
                    "Земля",
                    "АВР Вкл. Инв.",
                    "АВР Вкл.",
                    "АВР Откл. Инв.",
                    "АВР Откл.",
                    "АВР Блок. Инв.",
                    "АВР Блок.",
                    "Резерв Инв.",
                    "Резерв",
                    "Работа ЛЗШ Инв.",
                    "Работа ЛЗШ",
                    "Работа УРОВ Инв.",
                    "Работа УРОВ",
                    "Вкл. по АПВ Инв.",
                    "Вкл. по АПВ ",
                    "Ускорение Инв.",
                    "Ускорение",
                    "Д1 Инв.",
                    "Д1",
                    "Д2 Инв.",
                    "Д2",
                    "Д3 Инв.",
                    "Д3",
                    "Д4 Инв.",
                    "Д4",
                    "Д5 Инв.",
                    "Д5",
                    "Д6 Инв.",
                    "Д6",
                    "Д7 Инв.",
                    "Д7",
                    "Д8 Инв.",
                    "Д8",
                    "Д9 Инв.",
                    "Д9",
                    "Д10 Инв.",
                    "Д10",
                    "Д11 Инв.",
                    "Д11",
                    "Д12 Инв.",
                    "Д12",
                    "Д13 Инв.",
                    "Д13",
                    "Д14 Инв.",
                    "Д14",
                    "Д15 Инв.",
                    "Д15",
                    "Д16 Инв.",
                    "Д16",
                    "Д17 Инв.",
                    "Д17",
                    "Д18 Инв.",
                    "Д18",
                    "Д19 Инв.",
                    "Д19",
                    "Д20 Инв.",
                    "Д20",
                    "Д21 Инв.",
                    "Д21",
                    "Д22 Инв.",
                    "Д22",
                    "Д23 Инв.",
                    "Д23",
                    "Д24 Инв.",
                    "Д24",
                    "ВЛС1 Инв.",
                    "ВЛС1",
                    "ВЛС2 Инв.",
                    "ВЛС2",
                    "ВЛС3 Инв.",
                    "ВЛС3",
                    "ВЛС4 Инв.",
                    "ВЛС4",
                    "ВЛС5 Инв.",
                    "ВЛС5",
                    "ВЛС6 Инв.",
                    "ВЛС6",
                    "ВЛС7 Инв.",
                    "ВЛС7",
                    "ВЛС8 Инв.",
                    "ВЛС8",
                    "I> ИО Инв.",
                    "I> ИО",
                    "I> СРАБ Инв.",
                    "I> СРАБ",
                    "I>> ИО Инв.",
                    "I>> ИО",
                    "I>> СРАБ Инв.",
                    "I>> СРАБ",
                    "I>>> ИО Инв.",
                    "I>>> ИО",
                    "I>>> СРАБ Инв.",
                    "I>>> СРАБ",
                    "I>>>> ИО Инв.",
                    "I>>>> ИО",
                    "I>>>> СРАБ Инв.",
                    "I>>>> СРАБ",
                    "I2> ИО Инв.",
                    "I2> ИО",
                    "I2> СРАБ Инв.",
                    "I2> СРАБ",
                    "I2>> ИО Инв.",
                    "I2>> ИО",
                    "I2>> СРАБ Инв.",
                    "I2>> СРАБ",
                    "I0> ИО Инв.",
                    "I0> ИО",
                    "I0> СРАБ Инв.",
                    "I0> СРАБ",
                    "I0>> ИО Инв.",
                    "I0>> ИО",
                    "I0>> СРАБ Инв.",
                    "I0>> СРАБ",
                    "In> ИО Инв.",
                    "In> ИО",
                    "In> СРАБ Инв.",
                    "In> СРАБ",
                    "In>> ИО Инв.",
                    "In>> ИО",
                    "In>> СРАБ Инв.",
                    "In>> СРАБ",
                    "Ig> ИО Инв.",
                    "Ig> ИО",
                    "Ig> СРАБ Инв.",
                    "Ig> СРАБ",
                    "I2I1> ИО Инв.",
                    "I2I1> ИО",
                    "I2I1> СРАБ Инв.",
                    "I2I1> СРАБ",
                    "F> ИО Инв.",
                    "F> ИО",
                    "F> СРАБ Инв.",
                    "F> СРАБ",
                    "F< ИО Инв.",
                    "F< ИО",
                    "F< СРАБ Инв.",
                    "F< СРАБ",
                    "Д25 Инв.",
                    "Д25",
                    "Д26 Инв.",
                    "Д26",
                    "Д27 Инв.",
                    "Д27",
                    "РЕЗЕРВ1 Инв.",
                    "РЕЗЕРВ1",
                    "U> ИО Инв.",
                    "U> ИО",
                    "U> СРАБ Инв.",
                    "U> СРАБ",
                    "U>> ИО Инв.",
                    "U>> ИО",
                    "U>> СРАБ Инв.",
                    "U>> СРАБ",
                    "U< ИО Инв.",
                    "U< ИО",
                    "U< СРАБ Инв.",
                    "U< СРАБ",
                    "U<< ИО Инв.",
                    "U<< ИО",
                    "U<< СРАБ Инв.",
                    "U<< СРАБ",
                    "U2> ИО Инв.",
                    "U2> ИО",
                    "U2> СРАБ Инв.",
                    "U2> СРАБ",
                    "U2>> ИО Инв.",
                    "U2>> ИО",
                    "U2>> СРАБ Инв.",
                    "U2>> СРАБ",
                    "U0> ИО Инв.",
                    "U0> ИО",
                    "U0> СРАБ Инв.",
                    "U0> СРАБ",
                    "U0>> ИО Инв.",
                    "U0>> ИО",
                    "U0>> СРАБ Инв.",
                    "U0>> СРАБ",
                    "ВЗ 1 СРАБ Инв.",
                    "ВЗ 1 СРАБ",
                    "ВЗ 2 СРАБ Инв.",
                    "ВЗ 2 СРАБ",
                    "ВЗ 3 СРАБ Инв.",
                    "ВЗ 3 СРАБ",
                    "ВЗ 4 СРАБ Инв.",
                    "ВЗ 4 СРАБ",
                    "ВЗ 5 СРАБ Инв.",
                    "ВЗ 5 СРАБ",
                    "ВЗ 6 СРАБ Инв.",
                    "ВЗ 6 СРАБ",
                    "ВЗ 7 СРАБ Инв.",
                    "ВЗ 7 СРАБ",
                    "ВЗ 8 СРАБ Инв.",
                    "ВЗ 8 СРАБ",
                    "ССЛ1 Инв.",
                    "ССЛ1",
                    "ССЛ2 Инв.",
                    "ССЛ2",
                    "ССЛ3 Инв.",
                    "ССЛ3",
                    "ССЛ4 Инв.",
                    "ССЛ4",
                    "ССЛ5 Инв.",
                    "ССЛ5",
                    "ССЛ6 Инв.",
                    "ССЛ6",
                    "ССЛ7 Инв.",
                    "ССЛ7",
                    "ССЛ8 Инв.",
                    "ССЛ8",
                    "ССЛ9 Инв.",
                    "ССЛ9",
                    "ССЛ10 Инв.",
                    "ССЛ10",
                    "ССЛ11 Инв.",
                    "ССЛ11",
                    "ССЛ12 Инв.",
                    "ССЛ12",
                    "ССЛ13 Инв.",
                    "ССЛ13",
                    "ССЛ14 Инв.",
                    "ССЛ14",
                    "ССЛ15 Инв.",
                    "ССЛ15",
                    "ССЛ16 Инв.",
                    "ССЛ16",
                    "ССЛ17 Инв.",
                    "ССЛ17",
                    "ССЛ18 Инв.",
                    "ССЛ18",
                    "ССЛ19 Инв.",
                    "ССЛ19",
                    "ССЛ20 Инв.",
                    "ССЛ20",
                    "ССЛ21 Инв.",
                    "ССЛ21",
                    "ССЛ22 Инв.",
                    "ССЛ22",
                    "ССЛ23 Инв.",
                    "ССЛ23",
                    "ССЛ24 Инв.",
                    "ССЛ24",
                    "U> Возврат Инв.",
                    "U> Возврат",
                    "U>> Возврат Инв.",
                    "U>> Возврат",
                    "U< Возврат Инв.",
                    "U< Возврат",
                    "U<< Возврат Инв.",
                    "U<< Возврат",
                    "U2> Возврат Инв.",
                    "U2> Возврат",
                    "U2>> Возврат Инв.",
                    "U2>> Возврат",
                    "U0> Возврат Инв.",
                    "U0> Возврат",
                    "U0>> Возврат Инв.",
                    "U0>> Возврат",
                    "F> Возврат Инв.",
                    "F> Возврат",
                    "F>> Возврат Инв.",
                    "F>> Возврат",
                    "РЕЗЕРВ2 Инв.",
                    "РЕЗЕРВ2",
                    "РЕЗЕРВ3 Инв.",
                    "РЕЗЕРВ3"
                };
            }
        }

        public static List<string> IndicatorType
        {
            // Two entries at indexes 0 and 1.
            get { return new List<string>{ "Повторитель", "Блинкер" }; }
        }

        public static List<string> IndicatorNames
        {
            get
            {
                List<string> list = new List<string>();
                // The loop runs i = 0 to 7 and adds the text of i + 1, so index 0 is "1" and index
                // 7 is "8".
                for (int i = 0; i < 8; i++)
                {
                    list.Add((i + 1).ToString());
                }
                return list;
            }
        }

        /// <summary>
        /// Four modes at indexes 0 to 3. "Выведено" at index 0 is the same text as Osc index 0.
        /// </summary>
        public static List<string> Mode { get { return new List<string>(4){ "Выведено", "Введено", "Сигнализация", "Отключение" }; } }

        public static List<string> AddCurrentDefensesNames
        {
            get
            {
                // Two extra current-stage names, at indexes 0 and 1.
                return new List<string>()
                {
                    "Iг",
                    "I2/I1"
                };
            }
        }

        /// <summary>
        /// Ten stage names in the same order as the current-stage groups of ExternalDefenceSignals,
        /// I&gt; through In&gt;&gt;. Stage n (counting from 0) has its four signal entries there at
        /// 65 + 4n to 68 + 4n; for example, "I0&gt;" is n = 6, giving 89 to 92.
        /// </summary>
        public static List<string> CurrentDefensesNames
        {
            get
            {
                return new List<string>()
                {
                    "I>",
                    "I>>",
                    "I>>>",
                    "I>>>>",
                    "I2>",
                    "I2>>",
                    "I0>",
                    "I0>>",
                    "In>",
                    "In>>"
                };
            }
        }

        /// <summary>
        /// "F&gt;" and "F&lt;", in the same order as the frequency groups in the signal lists.
        /// </summary>
        public static List<string> FrequencyDefensesNames
        {
            get
            {
                return new List<string>()
                {
                    "F>",
                    "F<"
                };
            }
        }

        /// <summary>
        /// Eight names in the order of the voltage groups in the signal lists. The last two are
        /// written "Uo" here while those lists write "U0", so a text lookup across the lists finds
        /// no match for them.
        /// </summary>
        public static List<string> VoltageDefensesNames
        {
            get
            {
                return new List<string>()
                {
                    "U>",
                    "U>>",
                    "U<",
                    "U<<",
                    "U2>",
                    "U2>>",
                    "Uo>",
                    "Uo>>"
                };
            }
        }

        public static List<string> ExternalDefensesNames
        {
            get
            {
                List<string> list = new List<string>();
                for (int i = 0; i < 8; i++)
                {
                    // string.Format puts i + 1 after "ВЗ-", so i = 0 gives "ВЗ-1" and i = 7 gives
                    // "ВЗ-8". The hyphen differs from the space in the "ВЗ 1" signal texts.
                    list.Add(string.Format("ВЗ-{0}", i + 1));
                }
                return list;
            } 
        }

        /// <summary>
        /// Maps ushort codes 0 to 7 to fault labels, building a new Dictionary on each read. The
        /// number in each label's parentheses is the key plus one; for example, key 6 gives
        /// "(неиспр. 7)". Reading a missing key such as 8 through the indexer throws
        /// KeyNotFoundException, while TryGetValue returns false instead.
        /// </summary>
        public static Dictionary<ushort, string> Faults
        {
            get
            {
                return new Dictionary<ushort, string>
            {
                {0, "Аппаратной (неиспр. 1)"},
                {1, "СПЛ-логики (неиспр. 2)"},
                {2, "Программной (неиспр. 3)"},
                {3, "Резерв (неиспр. 4)"},
                {4, "Выключателя (неиспр. 5)"},
                {5, "Резерв (неисправность 6)"},
                {6, "Напряжения (неиспр. 7)"},
                {7, "Частоты (неиспр. 8)"}
            };
            }
        }

    }
}
