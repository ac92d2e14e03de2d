/*
 * Supplies fixed Russian text lists of options, signal names and numbered names, all as static
 * members of one class that has no instance state. Every property builds a new collection or
 * sequence on each read, so a caller may sort, edit or append to what it receives without changing
 * what the next read returns. Most lists are literals, and the numbered name lists are produced by
 * loops. OscDiscretsList is the only member whose content depends on shared state, the static
 * CurrentVersion. The signal lists start with 'Нет' and then give each signal as its '… Инв.' form
 * followed by its direct form, so in LogicSignals input Дn sits at 2n-1 (inverted) and 2n
 * (direct). For example, Д3 Инв. is at 5 and Д3 is at 6.
 */
using System.Collections.Generic;
using System.Linq;

namespace SYREDOR.TZL.Configuration
{
    /// <summary>
    /// Итемы
    /// </summary>
    internal class StringsConfig
    {
        /// <summary>
        /// The only mutable shared state in this class. Nothing here assigns it, so it holds 0.0
        /// until code elsewhere sets it. The only reader shown is OscDiscretsList, which checks it
        /// against 3.03 each time the list is read. It must therefore be set before that list is
        /// requested, and a list fetched earlier keeps the names chosen at that moment. It is a
        /// plain static field with no locking and no change notification.
        /// </summary>
        public static double CurrentVersion;

        /// <summary>
        /// Типы ТН
        /// </summary>
        public static List<string> TnType => new List<string>(2) { "Ua;Ub;Uc;Uo = Un", "Ua;Ub;Uc;Uo = U0" };

        /// <summary>
        /// Параметры напряжения
        /// </summary>
        public static List<string> VoltageParameterU => new List<string>(5) { "Одно фазное", "Все фазные", "Одно линейное", "Все линейные", "Un" };

        /// <summary>
        /// Параметры напряжения U2
        /// </summary>
        public static List<string> VoltageParameter1 => new List<string>(1) { "U2" };

        /// <summary>
        /// Параметры напряжения Un, U0
        /// </summary>
        public static List<string> VoltageParameter2 => new List<string>(2) { "Un", "U0" };

        /// <summary>
        /// Список сигналов для логической схемы
        /// </summary>
        public static List<string> LogicSignals => new List<string>(65)
        {
            "Нет",
            "Д1 Инв.", "Д1",
            "Д2 Инв.", "Д2",
            "Д3 Инв.", "Д3",
            "Д4 Инв.", "Д4",
            "Д5 Инв.", "Д5",
            "Д6 Инв.", "Д6",
            "Д7 Инв.", "Д7",
            "Д8 Инв.", "Д8",
            "Д9 Инв.", "Д9",
            "Д10 Инв.", "Д10",
            "Д11 Инв.", "Д11",
            "Д12 Инв.", "Д12",
            "Д13 Инв.", "Д13",
            "Д14 Инв.", "Д14",
            "Д15 Инв.", "Д15",
            "Д16 Инв.", "Д16",
            "ЛС1 Инв.", "ЛС1",
            "ЛС2 Инв.", "ЛС2",
            "ЛС3 Инв.", "ЛС3",
            "ЛС4 Инв.", "ЛС4",
            "ЛС5 Инв.", "ЛС5",
            "ЛС6 Инв.", "ЛС6",
            "ЛС7 Инв.", "ЛС7",
            "ЛС8 Инв.", "ЛС8",
            "ВЛС1 Инв.", "ВЛС1",
            "ВЛС2 Инв.", "ВЛС2",
            "ВЛС3 Инв.", "ВЛС3",
            "ВЛС4 Инв.", "ВЛС4",
            "ВЛС5 Инв.", "ВЛС5",
            "ВЛС6 Инв.", "ВЛС6",
            "ВЛС7 Инв.", "ВЛС7",
            "ВЛС8 Инв.", "ВЛС8",
        };

        /// <summary>
        /// Типы ТТ
        /// </summary>
        public static List<string> TtType => new List<string>(2) { "Ia, Ib, Ic", "Ia, Ic" };

        /// <summary>
        /// Сигналы ВЛС
        /// </summary>
        public static List<string> VlsSignals => new List<string>(120)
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
            "ЛС1",
            "ЛС2",
            "ЛС3",
            "ЛС4",
            "ЛС5",
            "ЛС6",
            "ЛС7",
            "ЛС8",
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
            "I1I2 ИО",
            "I1I2 СРАБ",
            "F> ИО",
            "F> СРАБ",
            "F>> ИО",
            "F>> СРАБ",
            "F< ИО",
            "F< СРАБ",
            "F<< ИО",
            "F<< СРАБ",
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

        /// <summary>
        /// Сигналы внешних защит
        /// </summary>
        public static List<string> ExternalDefenceSignals => new List<string>(161)
        {
            "Нет",
            "Д1 Инв.", "Д1",
            "Д2 Инв.", "Д2",
            "Д3 Инв.", "Д3",
            "Д4 Инв.", "Д4",
            "Д5 Инв.", "Д5",
            "Д6 Инв.", "Д6",
            "Д7 Инв.", "Д7",
            "Д8 Инв.", "Д8",
            "Д9 Инв.", "Д9",
            "Д10 Инв.", "Д10",
            "Д11 Инв.", "Д11",
            "Д12 Инв.", "Д12",
            "Д13 Инв.", "Д13",
            "Д14 Инв.", "Д14",
            "Д15 Инв.", "Д15",
            "Д16 Инв.", "Д16",
            "ЛС1 Инв.", "ЛС1",
            "ЛС2 Инв.", "ЛС2",
            "ЛС3 Инв.", "ЛС3",
            "ЛС4 Инв.", "ЛС4",
            "ЛС5 Инв.", "ЛС5",
            "ЛС6 Инв.", "ЛС6",
            "ЛС7 Инв.", "ЛС7",
            "ЛС8 Инв.", "ЛС8",
            "ВЛС1 Инв.", "ВЛС1",
            "ВЛС2 Инв.", "ВЛС2",
            "ВЛС3 Инв.", "ВЛС3",
            "ВЛС4 Инв.", "ВЛС4",
            "ВЛС5 Инв.", "ВЛС5",
            "ВЛС6 Инв.", "ВЛС6",
            "ВЛС7 Инв.", "ВЛС7",
            "ВЛС8 Инв.", "ВЛС8",
            "I> ИО Инв.", "I> ИО",
            "I> СРАБ Инв.", "I> СРАБ",
            "I>> ИО Инв.", "I>> ИО",
            "I>> СРАБ Инв.", "I>> СРАБ",
            "I>>> ИО Инв.", "I>>> ИО",
            "I>>> СРАБ Инв.", "I>>> СРАБ",
            "I>>>> ИО Инв.", "I>>>> ИО",
            "I>>>> СРАБ Инв.", "I>>>> СРАБ",
            "I2> ИО Инв.", "I2> ИО",
            "I2> СРАБ Инв.", "I2> СРАБ",
            "I2>> ИО Инв.", "I2>> ИО",
            "I2>> СРАБ Инв.", "I2>> СРАБ",
            "I0> ИО Инв.", "I0> ИО",
            "I0> СРАБ Инв.", "I0> СРАБ",
            "I0>> ИО Инв.", "I0>> ИО",
            "I0>> СРАБ Инв.", "I0>> СРАБ",
            "In> ИО Инв.", "In> ИО",
            "In> СРАБ Инв.", "In> СРАБ",
            "In>> ИО Инв.", "In>> ИО",
            "In>> СРАБ Инв.", "In>> СРАБ",
            "Ig> ИО Инв.", "Ig> ИО",
            "Ig> СРАБ Инв.", "Ig> СРАБ",
            "I1I2> ИО Инв.", "I1I2> ИО",
            "I1I2> СРАБ Инв.", "I1I2> СРАБ",
            "F> ИО Инв.", "F> ИО",
            "F> СРАБ Инв.", "F> СРАБ",
            "F>> ИО Инв.", "F>> ИО",
            "F>> СРАБ Инв.", "F>> СРАБ",
            "F< ИО Инв.", "F< ИО",
            "F< СРАБ Инв.", "F< СРАБ",
            "F<< ИО Инв.", "F<< ИО",
            "F<< СРАБ Инв.", "F<< СРАБ",
            "U> ИО Инв.", "U> ИО",
            "U> СРАБ Инв.", "U> СРАБ",
            "U>> ИО Инв.", "U>> ИО",
            "U>> СРАБ Инв.", "U>> СРАБ",
            "U< ИО Инв.", "U< ИО",
            "U< СРАБ Инв.", "U< СРАБ",
            "U<< ИО Инв.", "U<< ИО",
            "U<< СРАБ Инв.", "U<< СРАБ",
            "U2> ИО Инв.", "U2> ИО",
            "U2> СРАБ Инв.", "U2> СРАБ",
            "U2>> ИО Инв.", "U2>> ИО",
            "U2>> СРАБ Инв.", "U2>> СРАБ",
            "U0> ИО Инв.", "U0> ИО",
            "U0> СРАБ Инв.", "U0> СРАБ",
            "U0>> ИО Инв.", "U0>> ИО",
            "U0>> СРАБ Инв.", "U0>> СРАБ",
        };

        /// <summary>
        /// Размер
        /// </summary>
        public static IEnumerable<string> OscSize
        {
            // An iterator getter: nothing runs until the sequence is enumerated, and each new
            // enumeration restarts the loop and creates fresh strings. Unlike the List-typed
            // properties around it, it has no Count or indexer, so a caller that needs either must
            // materialize it first, for example with ToList().
            get
            {
                // The upper bound 33 is exclusive, so the loop yields 32 entries, '1' first and
                // '32' last. Position k therefore holds the text of k + 1, so position 0 is '1'
                // and position 31 is '32'.
                for (int i = 1; i < 33; i++)
                {
                    // Values are produced one at a time on demand, so a caller that stops early,
                    // such as with First(), never causes the remaining numbers to be formatted.
                    yield return i.ToString();
                }
            }
        }

        /// <summary>
        /// Кнопки
        /// </summary>
        public static List<string> KeyNumbers => Enumerable.Range(1, 16).Select(o => o.ToString()).ToList();

        /// <summary>
        /// Режим осциллографа
        /// </summary>
        public static List<string> OscFixation => new List<string>(2) { "Первой", "Посл." };

        /// <summary>
        /// Two entries in fixed order, 'Запрещено' at index 0 and 'Разрешено' at index 1. As with
        /// the other short option lists, a choice is identified by its position, so reordering the
        /// entries changes which text index 0 and index 1 show.
        /// </summary>
        public static List<string> Zr => new List<string>(2) { "Запрещено", "Разрешено" };

        /// <summary>
        /// Shares 'Разрешено' at index 1 with Zr but has 'Контроль' at index 0. The two lists
        /// therefore give different text for index 0 even though their second entries match.
        /// </summary>
        public static List<string> Cr => new List<string>(2) { "Контроль", "Разрешено" };

        /// <summary>
        /// Three entries in fixed order: 'Выведено' at index 0, followed by the two start variants
        /// at indices 1 and 2.
        /// </summary>
        public static List<string> OscModes => new List<string>(3) { "Выведено", "Пуск по ИО", "Пуск по Защите" };

        /// <summary>
        /// Направление
        /// </summary>
        public static List<string> Direction => new List<string>(3) { "Нет", "От шин", "К шинам" };
        /// <summary>
        /// Типы направления
        /// </summary>
        public static List<string> DirectionBlock => new List<string>(2) { "Ненаправленная", "Блокировка" };
        /// <summary>
        /// Харакетристика
        /// </summary>
        public static List<string> FeatureLight => new List<string>(2) { "Независимая", "Зависимая" };
        /// <summary>
        /// Параметры тока
        /// </summary>
        public static List<string> TokParameter => new List<string>(2) {"Одна фаза", "Все фазы"};
        
        /// <summary>
        /// Has no summary, unlike its neighbours. TokParameter just above chooses between one phase
        /// and all phases; this pair instead offers 'Ток' at index 0 and 'Мощность' at index 1.
        /// </summary>
        public static List<string> TokParameter2 => new List<string>(2) {"Ток", "Мощность"};

        /// <summary>
        /// Список сигналов для реле
        /// </summary>
        public static List<string> RelaySignals => new List<string>(281)
        {
            "Нет",
            "Откл. выкл. Инв.", "Откл. выкл.",
            "Вкл. выкл. Инв.", "Вкл. выкл. ",
            "Неисправность  Инв.", "Неисправность",
            "Гр. уставок осн.",
            "Гр. уставок рез.",
            "Резерв Инв.", "Резерв",
            "Сигнализация Инв.", "Сигнализация",
            "Отключение Инв", "Отключение",
            "Земля Инв", "Земля",
            "АВР Вкл. Инв.", "АВР Вкл.",
            "АВР Откл. Инв.", "АВР Откл.",
            "АВР Блок. Инв.", "АВР Блок.",
            "Резерв Инв.", "Резерв",
            "Работа ЛЗШ Инв.", "Работа ЛЗШ",
            "Работа УРОВ Инв.", "Работа УРОВ",
            "Вкл. по АПВ Инв.", "Вкл. по АПВ ",
            "Ускорение Инв.", "Ускорение",
            "Д1 Инв.", "Д1",
            "Д2 Инв.", "Д2",
            "Д3 Инв.", "Д3",
            "Д4 Инв.", "Д4",
            "Д5 Инв.", "Д5",
            "Д6 Инв.", "Д6",
            "Д7 Инв.", "Д7",
            "Д8 Инв.", "Д8",
            "Д9 Инв.", "Д9",
            "Д10 Инв.", "Д10",
            "Д11 Инв.", "Д11",
            "Д12 Инв.", "Д12",
            "Д13 Инв.", "Д13",
            "Д14 Инв.", "Д14",
            "Д15 Инв.", "Д15",
            "Д16 Инв.", "Д16",
            "ЛС1 Инв.", "ЛС1",
            "ЛС2 Инв.", "ЛС2",
            "ЛС3 Инв.", "ЛС3",
            "ЛС4 Инв.", "ЛС4",
            "ЛС5 Инв.", "ЛС5",
            "ЛС6 Инв.", "ЛС6",
            "ЛС7 Инв.", "ЛС7",
            "ЛС8 Инв.", "ЛС8",
            "ВЛС1 Инв.", "ВЛС1",
            "ВЛС2 Инв.", "ВЛС2",
            "ВЛС3 Инв.", "ВЛС3",
            "ВЛС4 Инв.", "ВЛС4",
            "ВЛС5 Инв.", "ВЛС5",
            "ВЛС6 Инв.", "ВЛС6",
            "ВЛС7 Инв.", "ВЛС7",
            "ВЛС8 Инв.", "ВЛС8",
            "I> ИО Инв.", "I> ИО",
            "I> СРАБ Инв.", "I> СРАБ",
            "I>> ИО Инв.", "I>> ИО",
            "I>> СРАБ Инв.", "I>> СРАБ",
            "I>>> ИО Инв.", "I>>> ИО",
            "I>>> СРАБ Инв.", "I>>> СРАБ",
            "I>>>> ИО Инв.", "I>>>> ИО",
            "I>>>> СРАБ Инв.", "I>>>> СРАБ",
            "I2> ИО Инв.", "I2> ИО",
            "I2> СРАБ Инв.", "I2> СРАБ",
            "I2>> ИО Инв.", "I2>> ИО",
            "I2>> СРАБ Инв.", "I2>> СРАБ",
            "I0> ИО Инв.", "I0> ИО",
            "I0> СРАБ Инв.", "I0> СРАБ",
            "I0>> ИО Инв.", "I0>> ИО",
            "I0>> СРАБ Инв.", "I0>> СРАБ",
            "In> ИО Инв.", "In> ИО",
            "In> СРАБ Инв.", "In> СРАБ",
            "In>> ИО Инв.", "In>> ИО",
            "In>> СРАБ Инв.", "In>> СРАБ",
            "Ig> ИО Инв.", "Ig> ИО",
            "Ig> СРАБ Инв.", "Ig> СРАБ",
            "I1I2> ИО Инв.", "I1I2> ИО",
            "I1I2> СРАБ Инв.", "I1I2> СРАБ",
            "F> ИО Инв.", "F> ИО",
            "F> СРАБ Инв.", "F> СРАБ",
            "F>> ИО Инв.", "F>> ИО",
            "F>> СРАБ Инв.", "F>> СРАБ",
            "F< ИО Инв.", "F< ИО",
            "F< СРАБ Инв.", "F< СРАБ",
            "F<< ИО Инв.", "F<< ИО",
            "F<< СРАБ Инв.", "F<< СРАБ",
            "U> ИО Инв.", "U> ИО",
            "U> СРАБ Инв.", "U> СРАБ",
            "U>> ИО Инв.", "U>> ИО",
            "U>> СРАБ Инв.", "U>> СРАБ",
            "U< ИО Инв.", "U< ИО",
            "U< СРАБ Инв.", "U< СРАБ",
            "U<< ИО Инв.", "U<< ИО",
            "U<< СРАБ Инв.", "U<< СРАБ",
            "U2> ИО Инв.", "U2> ИО",
            "U2> СРАБ Инв.", "U2> СРАБ",
            "U2>> ИО Инв.", "U2>> ИО",
            "U2>> СРАБ Инв.", "U2>> СРАБ",
            "U0> ИО Инв.", "U0> ИО",
            "U0> СРАБ Инв.", "U0> СРАБ",
            "U0>> ИО Инв.", "U0>> ИО",
            "U0>> СРАБ Инв.", "U0>> СРАБ",
            "ВЗ 1 СРАБ Инв.", "ВЗ 1 СРАБ",
            "ВЗ 2 СРАБ Инв.", "ВЗ 2 СРАБ",
            "ВЗ 3 СРАБ Инв.", "ВЗ 3 СРАБ",
            "ВЗ 4 СРАБ Инв.", "ВЗ 4 СРАБ",
            "ВЗ 5 СРАБ Инв.", "ВЗ 5 СРАБ",
            "ВЗ 6 СРАБ Инв.", "ВЗ 6 СРАБ",
            "ВЗ 7 СРАБ Инв.", "ВЗ 7 СРАБ",
            "ВЗ 8 СРАБ Инв.", "ВЗ 8 СРАБ",
            "ССЛ1 Инв.", "ССЛ1",
            "ССЛ2 Инв.", "ССЛ2",
            "ССЛ3 Инв.", "ССЛ3",
            "ССЛ4 Инв.", "ССЛ4",
            "ССЛ5 Инв.", "ССЛ5",
            "ССЛ6 Инв.", "ССЛ6",
            "ССЛ7 Инв.", "ССЛ7",
            "ССЛ8 Инв.", "ССЛ8",
            "ССЛ9 Инв.", "ССЛ9",
            "ССЛ10 Инв.", "ССЛ10",
            "ССЛ11 Инв.", "ССЛ11",
            "ССЛ12 Инв.", "ССЛ12",
            "ССЛ13 Инв.", "ССЛ13",
            "ССЛ14 Инв.", "ССЛ14",
            "ССЛ15 Инв.", "ССЛ15",
            "ССЛ16 Инв.", "ССЛ16",
            "ССЛ17 Инв.", "ССЛ17",
            "ССЛ18 Инв.", "ССЛ18",
            "ССЛ19 Инв.", "ССЛ19",
            "ССЛ20 Инв.", "ССЛ20",
            "ССЛ21 Инв.", "ССЛ21",
            "ССЛ22 Инв.", "ССЛ22",
            "ССЛ23 Инв.", "ССЛ23",
            "ССЛ24 Инв.", "ССЛ24",
            "U> Возврат Инв.", "U> Возврат ",
            "U>> Возврат Инв.", "U>> Возврат ",
            "U< Возврат Инв.", "U< Возврат ",
            "U<< Возврат Инв.", "U<< Возврат ",
            "U2> Возврат Инв.", "U2> Возврат ",
            "U2>> Возврат Инв.", "U2>> Возврат ",
            "U0> Возврат Инв.", "U0> Возврат ",
            "U0>> Возврат Инв.", "U0>> Возврат ",
            "F> Возврат Инв.", "F> Возврат ",
            "F>> Возврат Инв.", "F>> Возврат ",
            "F< Возврат Инв.", "F< Возврат ",
            "F<< Возврат Инв.", "F<< Возврат ",
        };

        /// <summary>
        /// Список сигналов для осциллографа
        /// </summary>
        public static List<string> OscDiscretsList
        {
            // The list is rebuilt on every read so that the CurrentVersion check below reflects
            // the value at that moment. The renaming it performs applies only to the new copy
            // being returned, never to a list another caller already holds.
            get
            {
                // Holds 140 entries, matching the capacity. These are 16 state entries, inputs
                // Д1–Д16, 8 ЛС, 8 ВЛС, 48 ИО/СРАБ entries for the current, frequency and voltage
                // stages, 8 ВЗ, 24 ССЛ and 12 'Возврат' entries. There is no leading 'Нет' and
                // there are no inverted pairs, so index 0 is already 'Откл. выкл.'. The two
                // reserve entries carry the suffixes 1 and 2, which keeps every name in this list
                // distinct, unlike the repeated 'Резерв' in VlsSignals.
                List<string> list = new List<string>(140)
                {
                    "Откл. выкл.",
                    "Вкл. выкл.",
                    "Неисправность",
                    "Гр. уставок рез.",
                    "Резерв1",
                    "Сигнализация",
                    "Отключение",
                    "Земля",
                    "АВР Вкл.",
                    "АВР Откл.",
                    "АВР Блок.",
                    "Резерв2",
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
                    "ЛС1",
                    "ЛС2",
                    "ЛС3",
                    "ЛС4",
                    "ЛС5",
                    "ЛС6",
                    "ЛС7",
                    "ЛС8",
                    "ВЛС1",
                    "ВЛС2",
                    "ВЛС3",
                    "ВЛС4",
                    "ВЛС5",
                    "ВЛС6",
                    "ВЛС7",
                    "ВЛС8",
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
                    "I1I2> ИО",
                    "I1I2> СРАБ",
                    "F> ИО",
                    "F> СРАБ",
                    "F>> ИО",
                    "F>> СРАБ",
                    "F< ИО",
                    "F< СРАБ",
                    "F<< ИО",
                    "F<< СРАБ",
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
                    "ВЗ 1 СРАБ",
                    "ВЗ 2 СРАБ",
                    "ВЗ 3 СРАБ",
                    "ВЗ 4 СРАБ",
                    "ВЗ 5 СРАБ",
                    "ВЗ 6 СРАБ",
                    "ВЗ 7 СРАБ",
                    "ВЗ 8 СРАБ",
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
                    "U> Возврат",
                    "U>> Возврат",
                    "U< Возврат",
                    "U<< Возврат",
                    "U2> Возврат",
                    "U2>> Возврат",
                    "U0> Возврат",
                    "U0>> Возврат",
                    "F> Возврат",
                    "F>> Возврат",
                    "F< Возврат",
                    "F<< Возврат",
                };
                // Version gate: for CurrentVersion of 3.03 or higher, the two reserve slots
                // receive input names. For any lower value, including the default 0.0, they keep
                // 'Резерв1' and 'Резерв2'. The comparison is between doubles, so a version
                // assigned from the literal 3.03 passes, while 3.02 does not.
                if (CurrentVersion >= 3.03)
                {
                    // Index 4 holds 'Резерв1' in the literal above, counting 'Откл. выкл.' as 0
                    // and 'Гр. уставок рез.' as 3. Replacing the entry by index, rather than
                    // removing and appending, keeps every other entry at its position and the
                    // count at 140.
                    list[4] = "Вход К1";
                    // Index 11 holds 'Резерв2', the entry right after 'АВР Блок.' at 10. Both
                    // indices used here are tied to the literal's order, so inserting or removing
                    // any entry before them shifts the slots these two assignments rename.
                    list[11] = "Вход К2";
                }
                // Returns either the base names or the renamed variant, in both cases 140 entries
                // in the same order; only the text at indices 4 and 11 differs.
                return list;
            }
        }

        /// <summary>
        /// Список типов реле
        /// </summary>
        public static List<string> ReleyType => new List<string>(2) { "Повторитель", "Блинкер" };
        /// <summary>
        /// Сигнализация
        /// </summary>
        public static List<string> IndicatorNames
        {
            // Built on each read, like the other loop-generated name lists, so callers each
            // receive their own list.
            get
            {
                // Created without a capacity hint; it grows as the eight entries are added below.
                var list = new List<string>();
                // Zero-based loop, so it runs eight times with i from 0 to 7.
                for (int i = 0; i < 8; i++)
                {
                    // Adds i + 1 so that the names run from '1' to '8' while the loop stays
                    // zero-based. Index k then holds the text of k + 1, so index 0 is '1' and
                    // index 7 is '8'.
                    list.Add((i + 1).ToString());
                }

                // Always returns exactly eight entries in ascending order.
                return list;
            }
        }

        /// <summary>
        /// ЛЗШ схемы
        /// </summary>
        public static List<string> Lzs => new List<string>(3) { "Выведено", "Схема 1", "Схема 2" };

        /// <summary>
        /// v1.0 наборов уставок
        /// </summary>
        public static List<string> SetpointsNamesV1 => new List<string>(2) { "Основная", "Резервная" };
        /// <summary>
        /// наборов уставок
        /// </summary>
        public static List<string> SetpointsNames => new List<string>(6) { "Группа 1", "Группа 2", "Группа 3", "Группа 4", "Группа 5", "Группа 6" };
        /// <summary>
        /// Режим выводов
        /// </summary>
        public static List<string> Modes => new List<string>(4) { "Выведено", "Введено", "Сигнализация", "Отключение" };
        /// <summary>
        /// Имена доп.ТЗНП
        /// </summary>
        public static List<string> AddCurrentDefensesNames => new List<string>(2) { "Iг", "I2/I1" };
        /// <summary>
        /// Имена ТЗНП
        /// </summary>
        public static List<string> CurrentDefensesNames => new List<string>(4) { "I>", "I>>", "I>>>", "I>>>>" };

        /// <summary>
        /// Имена других ТЗНП
        /// </summary>
        public static List<string> OtherCurrentDefensesNames => new List<string>(6) { "I2>", "I2>>", "I0>", "I0>>", "In>", "In>>" };
        /// <summary>
        /// Имена ЧЗ
        /// </summary>
        public static List<string> FrequencyDefensesNames => new List<string>(4) { "F>", "F>>", "F<", "F<<" };
        /// <summary>
        /// Имена ЗН
        /// </summary>
        public static List<string> VoltageDefensesNames => new List<string>(8) { "U>", "U>>", "U<", "U<<", "U2>", "U2>>", "Uo>", "Uo>>" };
        /// <summary>
        /// Имена ВЗ
        /// </summary>
        public static List<string> ExternalDefensesNames
        {
            // Built on each read. It produces eight numbered 'ВЗ-' names in ascending order.
            get
            {
                // Starts empty without a capacity hint; it ends with eight entries.
                var list = new List<string>();
                // Runs eight times, with i from 0 to 7.
                for (int i = 0; i < 8; i++)
                {
                    // Formats i + 1 after the 'ВЗ-' prefix, so i = 0 gives 'ВЗ-1' and i = 7 gives
                    // 'ВЗ-8'. This hyphenated form differs from the spaced 'ВЗ 1' in VlsSignals
                    // and 'ВЗ 1 СРАБ' in RelaySignals and OscDiscretsList. These names therefore
                    // do not equal those entries in a string comparison.
                    list.Add(string.Format("ВЗ-{0}", i + 1));
                }

                // Returns the eight names, with index k holding the name numbered k + 1.
                return list;
            }
        }
        /// <summary>
        /// Неисправности
        /// </summary>
        public static Dictionary<int, string> FaultsV2 => new Dictionary<int, string>
        {
            {0, "Аппаратной (неиспр. 1)"},
            {1, "СПЛ-логики (неиспр. 2)"},
            {2, "Программной (неиспр. 3)"},
            {3, "Резерв (неиспр. 4)"},
            {4, "Выключателя (неиспр. 5)"},
            {5, "Резерв (неисправность 6)"},
            {6, "Напряжения (неиспр. 7)"},
            {7, "Частоты (неиспр. 8)"},
        };
        /// <summary>
        /// Режимы срабатывания АПВ
        /// </summary>
        public static List<string> ApvModes => new List<string>(5) { "Нет", "1КРАТ", "2КРАТ", "3КРАТ", "4КРАТ" };
        /// <summary>
        /// Состояния режимов ЛС
        /// </summary>
        public static List<string> LsState => new List<string>(3) { "Нет", "Да", "Инверс" };
        /// <summary>
        /// Сигналы логической схемы
        /// </summary>
        public static List<string> LsSignals => new List<string>(16)
        {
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
        };
        /// <summary>
        /// Имена реле
        /// </summary>
        public static List<string> RelayNames
        {
            // Same content as KeyNumbers, '1' through '16', but built here with a loop instead of
            // Enumerable.Range. Each read returns a new list.
            get
            {
                var list = new List<string>();
                // The bound is inclusive (<= 16) and the loop starts at 1, so no + 1 is needed
                // when adding, unlike in IndicatorNames and ExternalDefensesNames. The result is
                // sixteen entries.
                for (int i = 1; i <= 16; i++)
                {
                    // Index k in the result holds the text of k + 1, so index 0 is '1' and index
                    // 15 is '16'.
                    list.Add(i.ToString());
                }

                // Returns sixteen entries in ascending numeric order.
                return list;
            }
        }
    }
}
