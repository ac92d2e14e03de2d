/*
 * Supplies the Russian display texts for a relay's settings as static list properties. Each getter
 * builds a new List<string> on every read, so a caller can change its copy without affecting later
 * reads. Entries are positional, so inserting or reordering one shifts every later index.
 * OutputSignals is the only getter that reads shared state: it checks CurrentVersion, which must
 * be set before the read for the version-specific texts to appear. Many selector lists end in
 * "XXXXX", and the signal lists share a layout of "Нет" followed by inverted/direct pairs.
 */
using System.Collections.Generic;

namespace SYREDOR.TZL
{
    /// <summary>
    /// Holds no instance state; every member is static, and CurrentVersion is the only field.
    /// </summary>
    public class Strings
    {
        /// <summary>
        /// A static double defaults to 0.0, so until this is assigned, OutputSignals returns its
        /// base texts. It is read on each OutputSignals access, so a change affects only later
        /// reads, not lists already handed out.
        /// </summary>
        public static double CurrentVersion;

        /// <summary>
        /// There are eight options. The first is a single non-rewritable record of 5916 ms. Each
        /// later "n перезап." entry shows 5916 / (n + 1), truncated: for 3, 5916 / 4 = 1479; for 7,
        /// 5916 / 8 = 739.5, shown as 739.
        /// </summary>
        public static List<string> OscLength
        {
            get
            {
                return new List<string>(8) { "1 неперезап. 5916 мс", "1 перезап. 2958 мс", "2 перезап. 1972 мс", "3 перезап. 1479 мс", "4 перезап. 1183 мс", "5 перезап. 986 мс", "6 перезап. 845 мс", "7 перезап. 739 мс" };
            }
        }

        /// <summary>
        /// There are thirty-two entries, and entry n shows 64512 / (n + 1) ms, truncated: n = 1
        /// gives 32256, n = 2 gives 21504, and n = 9 gives 6451.2, shown as 6451. The texts are
        /// literals, so an edit must keep this arithmetic by hand.
        /// </summary>
        public static List<string> OscLength3_0
        {
            get
            {
                return new List<string>(32)
                {
                    "1 32256 мс",
                    "2 21504 мс",
                    "3 16128 мс",
                    "4 12902 мс",
                    "5 10752 мс",
                    "6 9216 мс",
                    "7 8064 мс",
                    "8 7168 мс",
                    "9 6451 мс",
                    "10 5864 мс",
                    "11 5376 мс",
                    "12 4962 мс",
                    "13 4608 мс",
                    "14 4300 мс",
                    "15 4032 мс",
                    "16 3794 мс",
                    "17 3584 мс",
                    "18 3395 мс",
                    "19 3225 мс",
                    "20 3072 мс",
                    "21 2932 мс",
                    "22 2804 мс",
                    "23 2688 мс",
                    "24 2580 мс",
                    "25 2481 мс",
                    "26 2389 мс",
                    "27 2304 мс",
                    "28 2224 мс",
                    "29 2150 мс",
                    "30 2081 мс",
                    "31 2016 мс",
                    "32 1954 мс"
                };
            }
        }

        /// <summary>
        /// Same 32-entry layout as OscLength3_0, but computed from 31744: n = 1 gives 15872, n = 30
        /// gives exactly 1024, and n = 32 gives 961.9, shown as 961.
        /// </summary>
        public static List<string> OscLengthS
        {
            get
            {
                return new List<string>(32)
                {
                    "1 15872 мс",
                    "2 10581 мс",
                    "3 7936 мс",
                    "4 6348 мс",
                    "5 5290 мс",
                    "6 4534 мс",
                    "7 3968 мс",
                    "8 3527 мс",
                    "9 3174 мс",
                    "10 2885 мс",
                    "11 2645 мс",
                    "12 2441 мс",
                    "13 2261 мс",
                    "14 2116 мс",
                    "15 1984 мс",
                    "16 1867 мс",
                    "17 1763 мс",
                    "18 1670 мс",
                    "19 1587 мс",
                    "20 1511 мс",
                    "21 1442 мс",
                    "22 1380 мс",
                    "23 1322 мс",
                    "24 1269 мс",
                    "25 1220 мс",
                    "26 1175 мс",
                    "27 1133 мс",
                    "28 1094 мс",
                    "29 1058 мс",
                    "30 1024 мс",
                    "31 992 мс",
                    "32 961 мс"
                };
            }
        }

        /// <summary>
        /// Index 0 is "по первой" and index 1 is "по последней"; there is no "XXXXX" entry here.
        /// </summary>
        public static List<string> OscFix
        {
            get
            {
                return new List<string>(2) { "по первой", "по последней" };
            }
        }

        /// <summary>
        /// The literal holds exactly 120 entries, matching its capacity. Each signal appears once,
        /// with no inverted forms. "Резерв" occurs only at indices 4 and 11, and the version branch
        /// below relies on that.
        /// </summary>
        public static List<string> OutputSignals
        {
            get
            {
                List<string> res = new List<string>(120) 
                { "Откл. выкл.", "Вкл. выкл. ", "Неисправность", "Гр. уставок", "Резерв", "Сигнализация", "Отключение", "Земля", "АВР Вкл.", "АВР Откл.", "АВР Блок.", 
                    "Резерв", "Работа ЛЗШ", "Работа УРОВ", "Вкл. по АПВ ", "Ускорение", "Д1", "Д2", "Д3", "Д4", "Д5", "Д6", "Д7", "Д8", "Д9", "Д10", "Д11", "Д12", "Д13", "Д14", "Д15", "Д16", 
                    "ЛС1", "ЛС2", "ЛС3", "ЛС4", "ЛС5", "ЛС6", "ЛС7", "ЛС8", "I> ИО", "I> СРАБ", "I>> ИО", "I>> СРАБ", "I>>> ИО", "I>>> СРАБ", "I>>>> ИО", "I>>>> СРАБ", "I2> ИО", "I2> СРАБ", "I2>> ИО", "I2>> СРАБ", 
                    "I0> ИО", "I0> СРАБ", "I0>> ИО", "I0>> СРАБ", "In> ИО", "In> СРАБ", "In>> ИО", "In>> СРАБ", "Ig> ИО", "Ig> СРАБ", "I1I2 ИО", "I1I2 СРАБ", "F> ИО", "F> СРАБ", "F>> ИО", "F>> СРАБ", 
                    "F< ИО", "F< СРАБ", "F<< ИО", "F<< СРАБ", "U> ИО", "U> СРАБ", "U>> ИО", "U>> СРАБ", "U< ИО", "U< СРАБ", "U<< ИО", "U<< СРАБ", "U2> ИО", "U2> СРАБ", 
                    "U2>> ИО", "U2>> СРАБ", "U0> ИО", "U0> СРАБ", "U0>> ИО", "U0>> СРАБ", "ВЗ 1", "ВЗ 2", "ВЗ 3", "ВЗ 4", "ВЗ 5", "ВЗ 6", "ВЗ 7", "ВЗ 8",
                    "ССЛ1", "ССЛ2", "ССЛ3", "ССЛ4", "ССЛ5", "ССЛ6", "ССЛ7", "ССЛ8", "ССЛ9", "ССЛ10", "ССЛ11", "ССЛ12", "ССЛ13", "ССЛ14", "ССЛ15", "ССЛ16", "ССЛ17", "ССЛ18", "ССЛ19", "ССЛ20", "ССЛ21", "ССЛ22", "ССЛ23", "ССЛ24"
                };
                // The threshold is inclusive, so a CurrentVersion of exactly 3.03 already gets the
                // renamed entries.
                if (CurrentVersion >= 3.03)
                {
                    // FindIndex returns the first "Резерв", at index 4. Removing and inserting at
                    // the same index keeps the count at 120 and leaves every other entry in place.
                    int index = res.FindIndex(s => s == "Резерв");
                    res.RemoveAt(index);
                    res.Insert(index, "Вход К1");
                    // This second search runs after index 4 has been renamed, so it finds the next
                    // "Резерв", at index 11. The order of the two blocks is what makes index 4
                    // "Вход К1" and index 11 "Вход К2".
                    index = res.FindIndex(s => s == "Резерв");
                    res.RemoveAt(index);
                    res.Insert(index, "Вход К2");
                }
                // The renamed entries live only in this new list, so the next call starts again
                // from the base literal.
                return res; 
            }
        }

        /// <summary>
        /// Index 0 is "Нет", followed by pairs in which the inverted "Инв." text comes before the
        /// direct one. Signal k's direct text therefore sits at index 2k and its inverted form at
        /// 2k − 1: "Откл. выкл." is at 2 and "Откл. выкл. Инв." at 1. The "Гр. уставок осн."/"рез."
        /// pair fills one pair slot without an "Инв." suffix. Compared with OutputSignals, this
        /// list adds the ВЛС and "Возврат" texts and spells the ratio stage "I2/I1&gt;" instead of
        /// "I1I2".
        /// </summary>
        public static List<string> All
        {
            get
            {
                // Some texts carry trailing spaces, a double space ("Неисправность  Инв.") or
                // "Инв" without a dot. Any exact-string lookup must copy them character for
                // character.
                return new List<string>(281)
                {
                    "Нет", "Откл. выкл. Инв.", "Откл. выкл.", "Вкл. выкл. Инв.", "Вкл. выкл. ", "Неисправность  Инв.", "Неисправность", "Гр. уставок осн.", "Гр. уставок рез.", "Резерв Инв.", "Резерв", 
						"Сигнализация Инв.", "Сигнализация", "Отключение Инв", "Отключение", "Земля Инв", "Земля", "АВР Вкл. Инв.", "АВР Вкл.", "АВР Откл. Инв.", "АВР Откл.", "АВР Блок. Инв.", "АВР Блок.", "Резерв Инв.", "Резерв", 
						"Работа ЛЗШ Инв.", "Работа ЛЗШ", "Работа УРОВ Инв.", "Работа УРОВ", "Вкл. по АПВ Инв.", "Вкл. по АПВ ", "Ускорение Инв.", "Ускорение", "Д1 Инв.", "Д1", "Д2 Инв.", "Д2", "Д3 Инв.", "Д3", "Д4 Инв.", "Д4", 
						"Д5 Инв.", "Д5", "Д6 Инв.", "Д6", "Д7 Инв.", "Д7", "Д8 Инв.", "Д8", "Д9 Инв.", "Д9", "Д10 Инв.", "Д10", "Д11 Инв.", "Д11", "Д12 Инв.", "Д12", "Д13 Инв.", "Д13", "Д14 Инв.", "Д14", "Д15 Инв.", "Д15", "Д16 Инв.", "Д16", 
						"ЛС1 Инв.", "ЛС1", "ЛС2 Инв.", "ЛС2", "ЛС3 Инв.", "ЛС3", "ЛС4 Инв.", "ЛС4", "ЛС5 Инв.", "ЛС5", "ЛС6 Инв.", "ЛС6", "ЛС7 Инв.", "ЛС7", "ЛС8 Инв.", "ЛС8", 
						"ВЛС1 Инв.", "ВЛС1", "ВЛС2 Инв.", "ВЛС2", "ВЛС3 Инв.", "ВЛС3", "ВЛС4 Инв.", "ВЛС4", "ВЛС5 Инв.", "ВЛС5", "ВЛС6 Инв.", "ВЛС6", "ВЛС7 Инв.", "ВЛС7", "ВЛС8 Инв.", "ВЛС8",                               
						"I> ИО Инв.", "I> ИО", "I> СРАБ Инв.", "I> СРАБ", "I>> ИО Инв.", "I>> ИО", "I>> СРАБ Инв.", "I>> СРАБ", "I>>> ИО Инв.", "I>>> ИО", "I>>> СРАБ Инв.", "I>>> СРАБ", 
						"I>>>> ИО Инв.", "I>>>> ИО", "I>>>> СРАБ Инв.", "I>>>> СРАБ", "I2> ИО Инв.", "I2> ИО", "I2> СРАБ Инв.", "I2> СРАБ", "I2>> ИО Инв.", "I2>> ИО", "I2>> СРАБ Инв.", "I2>> СРАБ", "I0> ИО Инв.", "I0> ИО", "I0> СРАБ Инв.", "I0> СРАБ",
						"I0>> ИО Инв.", "I0>> ИО", "I0>> СРАБ Инв.", "I0>> СРАБ", "In> ИО Инв.", "In> ИО", "In> СРАБ Инв.", "In> СРАБ", "In>> ИО Инв.", "In>> ИО", "In>> СРАБ Инв.", "In>> СРАБ", "Ig> ИО Инв.", "Ig> ИО", "Ig> СРАБ Инв.",
						"Ig> СРАБ", "I2/I1> ИО Инв.", "I2/I1> ИО", "I2/I1> СРАБ Инв.", "I2/I1> СРАБ", "F> ИО Инв.", "F> ИО", "F> СРАБ Инв.", "F> СРАБ", "F>> ИО Инв.", "F>> ИО", "F>> СРАБ Инв.", "F>> СРАБ", "F< ИО Инв.", "F< ИО", "F< СРАБ Инв.", "F< СРАБ",
						"F<< ИО Инв.", "F<< ИО", "F<< СРАБ Инв.", "F<< СРАБ", "U> ИО Инв.", "U> ИО", "U> СРАБ Инв.", "U> СРАБ", "U>> ИО Инв.", "U>> ИО", "U>> СРАБ Инв.", "U>> СРАБ", "U< ИО Инв.", "U< ИО", "U< СРАБ Инв.", "U< СРАБ", "U<< ИО Инв.", "U<< ИО",
						"U<< СРАБ Инв.", "U<< СРАБ", "U2> ИО Инв.", "U2> ИО", "U2> СРАБ Инв.", "U2> СРАБ", "U2>> ИО Инв.", "U2>> ИО", "U2>> СРАБ Инв.", "U2>> СРАБ", "U0> ИО Инв.", "U0> ИО", "U0> СРАБ Инв.", "U0> СРАБ", "U0>> ИО Инв.", "U0>> ИО", "U0>> СРАБ Инв.", "U0>> СРАБ",
						 "ВЗ 1 СРАБ Инв.", "ВЗ 1 СРАБ", "ВЗ 2 СРАБ Инв.", "ВЗ 2 СРАБ", "ВЗ 3 СРАБ Инв.", "ВЗ 3 СРАБ", "ВЗ 4 СРАБ Инв.", "ВЗ 4 СРАБ", "ВЗ 5 СРАБ Инв.", "ВЗ 5 СРАБ", "ВЗ 6 СРАБ Инв.", "ВЗ 6 СРАБ", "ВЗ 7 СРАБ Инв.", "ВЗ 7 СРАБ","ВЗ 8 СРАБ Инв.", "ВЗ 8 СРАБ", 
                         "ССЛ1 Инв.", "ССЛ1", "ССЛ2 Инв.", "ССЛ2", "ССЛ3 Инв.", "ССЛ3", "ССЛ4 Инв.", "ССЛ4", "ССЛ5 Инв.", "ССЛ5", "ССЛ6 Инв.", "ССЛ6", "ССЛ7 Инв.", "ССЛ7", "ССЛ8 Инв.", "ССЛ8", "ССЛ9 Инв.", "ССЛ9", "ССЛ10 Инв.", "ССЛ10", "ССЛ11 Инв.", "ССЛ11", "ССЛ12 Инв.", "ССЛ12", 
                         "ССЛ13 Инв.", "ССЛ13", "ССЛ14 Инв.", "ССЛ14", "ССЛ15 Инв.", "ССЛ15", "ССЛ16 Инв.", "ССЛ16", "ССЛ17 Инв.", "ССЛ17", "ССЛ18 Инв.", "ССЛ18", "ССЛ19 Инв.", "ССЛ19", "ССЛ20 Инв.", "ССЛ20", "ССЛ21 Инв.", "ССЛ21", "ССЛ22 Инв.", "ССЛ22", "ССЛ23 Инв.", "ССЛ23", "ССЛ24 Инв.", "ССЛ24",
						 "U> Возврат Инв.", "U> Возврат ", "U>> Возврат Инв.", "U>> Возврат ", "U< Возврат Инв.", "U< Возврат ", "U<< Возврат Инв.", "U<< Возврат ", "U2> Возврат Инв.", "U2> Возврат ", "U2>> Возврат Инв.", "U2>> Возврат ", "U0> Возврат Инв.", "U0> Возврат ", "U0>> Возврат Инв.", "U0>> Возврат ", "F> Возврат Инв.", "F> Возврат ", "F>> Возврат Инв.", 
						"F>> Возврат ", "F< Возврат Инв.", "F< Возврат ", "F<< Возврат Инв.", "F<< Возврат "                
                };
            }
        }

        /// <summary>
        /// Uses the same "Нет"-plus-pairs layout as All, but starts from the Д inputs and stops
        /// after the U0&gt;&gt; stages. It then ends with "XXXXX" at index 161, for 162 entries in
        /// all. Its first 65 entries are identical to Logic.
        /// </summary>
        public static List<string> ExternalDefense
        {
            get
            {
                return new List<string>(162) { "Нет", "Д1 Инв.", "Д1", "Д2 Инв.", "Д2", "Д3 Инв.", "Д3", "Д4 Инв.", "Д4", "Д5 Инв.", "Д5", "Д6 Инв.", "Д6", "Д7 Инв.", "Д7", "Д8 Инв.", "Д8", "Д9 Инв.", "Д9", "Д10 Инв.", "Д10", "Д11 Инв.", "Д11", "Д12 Инв.", "Д12", "Д13 Инв.", "Д13", "Д14 Инв.", "Д14", "Д15 Инв.", "Д15", "Д16 Инв.", "Д16", 
						"ЛС1 Инв.", "ЛС1", "ЛС2 Инв.", "ЛС2", "ЛС3 Инв.", "ЛС3", "ЛС4 Инв.", "ЛС4", "ЛС5 Инв.", "ЛС5", "ЛС6 Инв.", "ЛС6", "ЛС7 Инв.", "ЛС7", "ЛС8 Инв.", "ЛС8", 
						"ВЛС1 Инв.", "ВЛС1", "ВЛС2 Инв.", "ВЛС2", "ВЛС3 Инв.", "ВЛС3", "ВЛС4 Инв.", "ВЛС4", "ВЛС5 Инв.", "ВЛС5", "ВЛС6 Инв.", "ВЛС6", "ВЛС7 Инв.", "ВЛС7", "ВЛС8 Инв.", "ВЛС8",                               
						"I> ИО Инв.", "I> ИО", "I> СРАБ Инв.", "I> СРАБ", "I>> ИО Инв.", "I>> ИО", "I>> СРАБ Инв.", "I>> СРАБ", "I>>> ИО Инв.", "I>>> ИО", "I>>> СРАБ Инв.", "I>>> СРАБ", 
						"I>>>> ИО Инв.", "I>>>> ИО", "I>>>> СРАБ Инв.", "I>>>> СРАБ", "I2> ИО Инв.", "I2> ИО", "I2> СРАБ Инв.", "I2> СРАБ", "I2>> ИО Инв.", "I2>> ИО", "I2>> СРАБ Инв.", "I2>> СРАБ", "I0> ИО Инв.", "I0> ИО", "I0> СРАБ Инв.", "I0> СРАБ",
						"I0>> ИО Инв.", "I0>> ИО", "I0>> СРАБ Инв.", "I0>> СРАБ", "In> ИО Инв.", "In> ИО", "In> СРАБ Инв.", "In> СРАБ", "In>> ИО Инв.", "In>> ИО", "In>> СРАБ Инв.", "In>> СРАБ", "Ig> ИО Инв.", "Ig> ИО", "Ig> СРАБ Инв.",
						"Ig> СРАБ", "I1I2> ИО Инв.", "I1I2> ИО", "I1I2> СРАБ Инв.", "I1I2> СРАБ", "F> ИО Инв.", "F> ИО", "F> СРАБ Инв.", "F> СРАБ", "F>> ИО Инв.", "F>> ИО", "F>> СРАБ Инв.", "F>> СРАБ", "F< ИО Инв.", "F< ИО", "F< СРАБ Инв.", "F< СРАБ",
						"F<< ИО Инв.", "F<< ИО", "F<< СРАБ Инв.", "F<< СРАБ", "U> ИО Инв.", "U> ИО", "U> СРАБ Инв.", "U> СРАБ", "U>> ИО Инв.", "U>> ИО", "U>> СРАБ Инв.", "U>> СРАБ", "U< ИО Инв.", "U< ИО", "U< СРАБ Инв.", "U< СРАБ", "U<< ИО Инв.", "U<< ИО",
						"U<< СРАБ Инв.", "U<< СРАБ", "U2> ИО Инв.", "U2> ИО", "U2> СРАБ Инв.", "U2> СРАБ", "U2>> ИО Инв.", "U2>> ИО", "U2>> СРАБ Инв.", "U2>> СРАБ", "U0> ИО Инв.", "U0> ИО", "U0> СРАБ Инв.", "U0> СРАБ", "U0>> ИО Инв.", "U0>> ИО", "U0>> СРАБ Инв.", "U0>> СРАБ" , "XXXXX"};
            }
        }

        /// <summary>
        /// Index 0 is "Выведено", indices 1 and 2 are the two "Схема" options, and index 3 is
        /// "XXXXX".
        /// </summary>
        public static List<string> LZSH114
        {
            get
            {
                return new List<string>(4) { "Выведено", "Схема1", "Схема2", "XXXXX" };
            }
        }

        /// <summary>
        /// The three real options follow the same record counts as the first three OscLength
        /// entries: one non-rewritable record, then one and two rewritable records.
        /// </summary>
        public static List<string> OscKonf
        {
            get
            {
                return new List<string>(4) {"1 осциллограмма", "1 перезаписываемая осц.", "2 перезаписываемые осц.", "XXXXX"};
            }
        }

        /// <summary>
        /// ModesNew is this list without its last entry, "Осциллограф", and indices 0–3 are
        /// identical. A value of 0–3 shows the same text in either list; index 4 exists only here.
        /// </summary>
        public static List<string> Modes
        {
            get
            {
                return new List<string>(5) { "Выведено", "Введено", "Сигнализация", "Отключение", "Осциллограф" };
            }
        }

        public static List<string> RelayIndType
        {
            get
            {
                return new List<string>(2) { "Повторитель", "Блинкер" };
            }
        }

        /// <summary>
        /// Differs from Modes only at index 1, which holds "Срабатывание" instead of "Введено".
        /// ModesExternalNew drops index 4 in the same way.
        /// </summary>
        public static List<string> ModesExternal
        {
            get
            {
                return new List<string>(5) { "Выведено", "Срабатывание", "Сигнализация", "Отключение", "Осциллограф" };
            }
        }

        public static List<string> ModesExternalNew
        {
            get
            {
                return new List<string>(4) {"Выведено", "Срабатывание", "Сигнализация", "Отключение"};
            }
        }

        public static List<string> ModesNew
        {
            get
            {
                return new List<string>(4) {"Выведено", "Введено", "Сигнализация", "Отключение"};
            }
        }

        /// <summary>
        /// The two direction options sit at indices 1 and 2, between "Нет" at 0 and "XXXXX" at 3.
        /// </summary>
        public static List<string> BusDirection
        {
            get
            {
                return new List<string>(4) { "Нет", "От шин", "К шинам", "XXXXX" };
            }
        }

        public static List<string> Blocking
        {
            get
            {
                return new List<string>(3) { "Ненаправленная", "Блокировка", "XXXXX" };
            }
        }

        public static List<string> TokParameter
        {
            get
            {
                return new List<string>(3) { "Одна фаза", "Все фазы", "XXXXX" };
            }
        }

        /// <summary>
        /// Five options, then "XXXXX" at index 5. "Un" is at index 4 here but at index 0 in
        /// VoltageParameterU0, so the same text maps to different indices depending on the list.
        /// </summary>
        public static List<string> VoltageParameterU
        {
            get
            {
                return new List<string>(6) { "Одно фазное", "Все фазные", "Одно линейное", "Все линейные", "Un", "XXXXX" };
            }
        }

        /// <summary>
        /// Has a single real option, so index 0 is the only value with a text other than "XXXXX".
        /// </summary>
        public static List<string> VoltageParameterU2
        {
            get
            {
                return new List<string>(2) { "U2", "XXXXX" };
            }
        }

        public static List<string> VoltageParameterU0
        {
            get
            {
                return new List<string>(3) { "Un", "U0", "XXXXX" };
            }
        }

        public static List<string> EngineParameter
        {
            get
            {
                return new List<string>(3) { "Ток", "Мощность", "XXXXX" };
            }
        }

        /// <summary>
        /// Has two entries and no "XXXXX" entry.
        /// </summary>
        public static List<string> EngineMode
        {
            get
            {
                return new List<string>(2) { "Работа", "Пуск" };
            }
        }

        /// <summary>
        /// FeatureLight extends this list by inserting "Зависимая" at index 1, which moves "XXXXX"
        /// from index 1 to index 2.
        /// </summary>
        public static List<string> Feature
        {
            get
            {
                return new List<string>(2) { "Независимая", "XXXXX" };
            }
        }

        public static List<string> FeatureLight
        {
            get
            {
                return new List<string>(3) { "Независимая", "Зависимая", "XXXXX" };
            }
        }

        /// <summary>
        /// Same texts as the first two entries of Modes and ModesNew, at the same indices.
        /// </summary>
        public static List<string> ModesLight
        {
            get
            {
                return new List<string>(2) { "Выведено", "Введено" };
            }
        }

        /// <summary>
        /// Shares "Нет" and "Да" at indices 0 and 1 with LogycValues. At index 2, LogycValues has
        /// "Инверс" where this list has "XXXXX".
        /// </summary>
        public static List<string> YesNo
        {
            get
            {
                return new List<string>(3) { "Нет", "Да", "XXXXX" };
            }
        }

        /// <summary>
        /// The two options differ only in whether Uo is taken as Un or U0, in the same order as
        /// VoltageParameterU0's "Un", "U0".
        /// </summary>
        public static List<string> TN_Type
        {
            get
            {
                return new List<string>(3) {"Ua, Ub, Uc: Uo=Un", "Ua, Ub, Uc: Uo=U0", "XXXXX"};
            }
        }

        /// <summary>
        /// Index 0 lists all three phase currents, and index 1 omits Ib.
        /// </summary>
        public static List<string> TT_Type
        {
            get
            {
                return new List<string>(3) {"Ia, Ib, Ic", "Ia, Ic", "XXXXX"};
            }
        }

        /// <summary>
        /// There are 66 entries, matching the capacity. Index 0 is "Нет", the Д1–Д16 pairs fill
        /// indices 1–32, the ЛС pairs fill 33–48 and the ВЛС pairs fill 49–64. "XXXXX" is at index
        /// 65.
        /// </summary>
        public static List<string> Logic
        {
            get
            {
                return new List<string>(66) { "Нет", "Д1 Инв.", "Д1", "Д2 Инв.", "Д2", "Д3 Инв.", "Д3", "Д4 Инв.", "Д4", "Д5 Инв.", "Д5", "Д6 Инв.", "Д6", "Д7 Инв.", "Д7", "Д8 Инв.", "Д8", "Д9 Инв.", "Д9", "Д10 Инв.", "Д10", "Д11 Инв.", "Д11", "Д12 Инв.", "Д12", "Д13 Инв.", "Д13", "Д14 Инв.", "Д14", "Д15 Инв.", "Д15", "Д16 Инв.", "Д16", 
						"ЛС1 Инв.", "ЛС1", "ЛС2 Инв.", "ЛС2", "ЛС3 Инв.", "ЛС3", "ЛС4 Инв.", "ЛС4", "ЛС5 Инв.", "ЛС5", "ЛС6 Инв.", "ЛС6", "ЛС7 Инв.", "ЛС7", "ЛС8 Инв.", "ЛС8", 
						"ВЛС1 Инв.", "ВЛС1", "ВЛС2 Инв.", "ВЛС2", "ВЛС3 Инв.", "ВЛС3", "ВЛС4 Инв.", "ВЛС4", "ВЛС5 Инв.", "ВЛС5", "ВЛС6 Инв.", "ВЛС6", "ВЛС7 Инв.", "ВЛС7", "ВЛС8 Инв.", "ВЛС8" , "XXXXX"};
            }
        }

        /// <summary>
        /// Control shares "Разрешено" at index 0 and "XXXXX" at index 2 with this list; the two
        /// lists differ only at index 1.
        /// </summary>
        public static List<string> Forbidden
        {
            get
            {
                return new List<string>(3) { "Разрешено", "Запрещено", "XXXXX" };
            }
        }

        public static List<string> Control
        {
            get
            {
                return new List<string>(3) { "Разрешено", "Контроль", "XXXXX" };
            }
        }

        /// <summary>
        /// Each index equals its multiple: index 0 is "Нет", and "1 крат" through "4 крат" sit at
        /// indices 1 to 4. There is no "XXXXX" entry.
        /// </summary>
        public static List<string> Crat
        {
            get
            {
                return new List<string>(5) { "Нет", "1 крат", "2 крат", "3 крат", "4 крат" };
            }
        }

        /// <summary>
        /// Three options, with "Выведено" at index 0, followed by "XXXXX" at index 3.
        /// </summary>
        public static List<string> Osc_v1_11
        {
            get
            {
                return new List<string>(4) { "Выведено", "Пуск по ИО", "Пуск по Защите", "XXXXX" };
            }
        }

        /// <summary>
        /// Has three entries and no "XXXXX" entry; index 2 is "Инверс".
        /// </summary>
        public static List<string> LogycValues
        {
            get 
            {
                return new List<string>(3) { "Нет", "Да", "Инверс" };
            }
        }
    }
}
