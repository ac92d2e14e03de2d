/*
 * Decodes and keeps the device's system-journal records. AddMessage takes one raw record of at
 * least eight words and passes it to CreateMessage. CreateMessage turns word 0 into a message text
 * and words 1 to 7 into a time string. Records whose text is "Журнал пуст" are not kept, and
 * AddMessage returns false for them so the caller can tell an empty slot from a stored record. The
 * count, the indexer and enumeration all work over the kept list, in the order the records were
 * added. SYSTEMJOURNAL_RECORD_CNT sets only the list's initial capacity, not a limit.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace SYREDOR.MR700
{
    public partial class MR700
    {
        // Written from МР730's complete CSystemJournal (016 MR730.cs): the same record of 8 words.
        /// <summary>
        /// Системный журнал
        /// </summary>
        public class CSystemJournal : ICollection, IEnumerable
        {
            /// <summary>
            /// Найденные сообщения
            /// </summary>
            private List<SystemRecord> _messages = new List<SystemRecord>(MR700.SYSTEMJOURNAL_RECORD_CNT);

            public int Count
            {
                // Counts only the kept records, so it can be lower than the number of records read
                // if empty ones were met along the way.
                get { return _messages.Count; }
            }

            public SystemRecord this[int i]
            {
                // The index runs from 0 to Count - 1 over kept records, not over device slots. Any
                // other index makes List throw ArgumentOutOfRangeException.
                get { return this._messages[i]; }
            }

            public bool IsMessageEmpty(int i)
            {
                // AddMessage refuses records with this text, so entries it stored do not match
                // this check.
                return "Журнал пуст" == _messages[i].msg;
            }

            /// <summary>
            /// The return value tells the caller whether the decoded record was kept. For example,
            /// with value[0] = 0 the text is "Журнал пуст", the method returns false and the list
            /// is unchanged. With value[0] = 34 the "Рестарт устройства" record is appended and the
            /// method returns true.
            /// </summary>
            public bool AddMessage(ushort[] value)
            {
                SystemRecord record = CreateMessage(value);
                if ("Журнал пуст" == record.msg)
                {
                    return false;
                }
                this._messages.Add(record);
                return true;
            }

            private static SystemRecord CreateMessage(ushort[] value)
            {
                // The method is static and depends only on the words passed in. An array shorter
                // than eight words throws IndexOutOfRangeException when the time is built.
                SystemRecord record = new SystemRecord();
                
                // Codes with no case here (23, 24, 30, 31, 37, 40–45, 52–55, 70, 79–84, 107 and
                // anything above 144) leave msg as the new SystemRecord holds it. They do not go
                // through the empty-journal check by code, so only their text decides whether
                // AddMessage keeps them.
                switch (value[0])
                {
                    // Code 0 is the only one that yields the text AddMessage rejects.
                    case 0: record.msg = "Журнал пуст"; break;
                    case 1:
                    // Codes 1 and 2 share one text, as do 18 and 19 below, so different codes can
                    // give the same text.
                    case 2: record.msg = "Ошибка хранения данных"; break;
                    case 3: record.msg = "Неисправность вн. шины"; break;
                    case 4: record.msg = "Вн. шина исправна"; break;
                    case 5: record.msg = "Температура выше нормы"; break;
                    case 6: record.msg = "Температура в норме"; break;
                    case 7: record.msg = "МСА 2 неисправен (МСАН)"; break;
                    case 8: record.msg = "МСА 2 исправен (МСАН)"; break;
                    case 9: record.msg = "МСА 1 неисправен (МСАТ)"; break;
                    case 10: record.msg = "МСА 1 исправен (МСАТ)"; break;
                    case 11: record.msg = "МРВ неисправен"; break;
                    case 12: record.msg = "МРВ исправен"; break;
                    case 13: record.msg = "МСД1 неисправен"; break;
                    case 14: record.msg = "МСД1 исправен"; break;
                    case 15: record.msg = "МСД2 неисправен"; break;
                    case 16: record.msg = "МСД2 исправен"; break;
                    case 17: record.msg = "Ошибка контрольной суммы уставок"; break;
                    case 18:
                    case 19: record.msg = "Ошибка контрольной суммы данных"; break;
                    case 20: record.msg = "Ошибка журнала системы"; break;
                    case 21: record.msg = "Ошибка журнала аварий"; break;
                    case 22: record.msg = "Остановка часов"; break;
                    case 25: record.msg = "Меню - уставки изменены"; break;
                    case 26: record.msg = "Пароль изменен"; break;
                    case 27: record.msg = "Сброс журнала системы"; break;
                    case 28: record.msg = "Сброс журнала аварий"; break;
                    case 29: record.msg = "Сброс ресурса выключателя"; break;
                    case 32: record.msg = "СДТУ – уставки изменены"; break;
                    case 33: record.msg = "Ошибка задающего генератора"; break;
                    case 34: record.msg = "Рестарт устройства"; break;
                    case 35: record.msg = "Устройство выключено"; break;
                    case 36: record.msg = "Устройство включено"; break;
                    case 38: record.msg = "Меню сброс осциллографа "; break;
                    case 39: record.msg = "СДТУ – сброс осциллографа "; break;
                    case 46: record.msg = "Небаланс АЦП  Iabc"; break;
                    case 47: record.msg = "Баланс АЦП  Iabc"; break;
                    case 48: record.msg = "Несимметрия  Iabc"; break;
                    case 49: record.msg = "Симметрия  Iabc"; break;
                    case 50: record.msg = "ТН внеш. неисправность"; break;
                    case 51: record.msg = "ТН исправен"; break;
                    case 56: record.msg = "Uавс < 5В"; break;
                    case 57: record.msg = "Uавс > 5В"; break;
                    case 58: record.msg = "ТННП внеш. неисправность"; break;
                    case 59: record.msg = "ТННП исправен"; break;
                    case 60: record.msg = "Частота вне диапазона"; break;
                    case 61: record.msg = "Частота в норме"; break;
                    case 62: record.msg = "Выключатель отключен"; break;
                    case 63: record.msg = "Выключатель включен"; break;
                    case 64: record.msg = "Блокировка выключателя"; break;
                    case 65: record.msg = "Отказ выключателя"; break;
                    case 66: record.msg = "Неисправность выключателя"; break;
                    case 67: record.msg = "Внеш.неиспр. выключателя"; break;
                    case 68: record.msg = "Неиспр.управ. выключателя"; break;
                    case 69: record.msg = "Работа УРОВ"; break;
                    case 71: record.msg = "Защита отключить"; break;
                    case 72: record.msg = "АПВ блокировано"; break;
                    case 73: record.msg = "АПВ вн.блокировка"; break;
                    case 74: record.msg = "Запуск АПВ 1 крат"; break;
                    case 75: record.msg = "Запуск АПВ 2 крат"; break;
                    case 76: record.msg = "Запуск АПВ 3 крат"; break;
                    case 77: record.msg = "Запуск АПВ 4 крат"; break;
                    case 78: record.msg = "АПВ включить"; break;
                    case 85: record.msg = "AВР блокирован"; break;
                    case 86: record.msg = "АВР внеш. блокировка"; break;
                    case 87: record.msg = "АВР готовность"; break;
                    case 88: record.msg = "АВР отключить"; break;
                    case 89: record.msg = "АВР включить"; break;
                    case 90: record.msg = "АВР вкл. резерв"; break;
                    case 91: record.msg = "АВР откл. резерв"; break;
                    case 92: record.msg = "АВР запуск от защиты"; break;
                    case 93: record.msg = "АВР запуск команда откл."; break;
                    case 94: record.msg = "АВР запуск по питанию"; break;
                    case 95: record.msg = "АВР запуск самооткл."; break;
                    case 96: record.msg = "Кнопка отключить"; break;
                    case 97: record.msg = "Кнопка включить"; break;
                    case 98: record.msg = "Ключ отключить"; break;
                    case 99: record.msg = "Ключ включить"; break;
                    case 100: record.msg = "Внешнее отключить"; break;
                    case 101: record.msg = "Внешнее включить"; break;
                    case 102: record.msg = "СДТУ отключить"; break;
                    case 103: record.msg = "СДТУ включить"; break;
                    case 104: record.msg = "Основные уставки"; break;
                    case 105: record.msg = "Резервные уставки"; break;
                    case 106: record.msg = "Внеш.резерв. уставки"; break;
                    case 108: record.msg = "Меню-основные уставки"; break;
                    case 109: record.msg = "Меню-резервные уставки"; break;
                    case 110: record.msg = "СДТУ-основные уставки"; break;
                    case 111: record.msg = "СДТУ-резервные уставки"; break;
                    case 112: record.msg = "АПВ возврат"; break;
                    case 113: record.msg = "АПВ возврат F>"; break;
                    case 114: record.msg = "АПВ возврат F>>"; break;
                    case 115: record.msg = "АПВ возврат F<"; break;
                    case 116: record.msg = "АПВ возврат F<<"; break;
                    case 117: record.msg = "АПВ возврат U>"; break;
                    case 118: record.msg = "АПВ возврат U>>"; break;
                    case 119: record.msg = "АПВ возврат U<"; break;
                    case 120: record.msg = "АПВ возврат U<<"; break;
                    case 121: record.msg = "АПВ возврат U2>"; break;
                    case 122: record.msg = "АПВ возврат U2>>"; break;
                    case 123: record.msg = "АПВ возврат Uo>"; break;
                    case 124: record.msg = "АПВ возврат Uo>>"; break;
                    case 125: record.msg = "АПВ возврат ВЗ-1"; break;
                    case 126: record.msg = "АПВ возврат ВЗ-2"; break;
                    case 127: record.msg = "АПВ возврат ВЗ-3"; break;
                    case 128: record.msg = "АПВ возврат ВЗ-4"; break;
                    case 129: record.msg = "АПВ возврат ВЗ-5"; break;
                    case 130: record.msg = "АПВ возврат ВЗ-6"; break;
                    case 131: record.msg = "АПВ возврат ВЗ-7"; break;
                    case 132: record.msg = "АПВ возврат ВЗ-8"; break;
                    case 133: record.msg = "U<10B Частота недостоверна"; break;
                    case 134: record.msg = "U>10B Частота достоверна"; break;
                    case 135: record.msg = "АВР Меню блокировка"; break;
                    case 136: record.msg = "АВР СДТУ блокировка"; break;
                    case 137: record.msg = "Блокировка по перегреву"; break;
                    case 138: record.msg = "Блокировка по числу пусков"; break;
                    case 139: record.msg = "Вн. – сброс теплового состояния"; break;
                    case 140: record.msg = "Вн. – сброс числа пусков"; break;
                    case 141: record.msg = "Меню – сброс теплового состояния"; break;
                    case 142: record.msg = "Меню – сброс числа пусков"; break;
                    case 143: record.msg = "СДТУ – сброс теплового состояния"; break;
                    case 144: record.msg = "СДТУ – сброс числа пусков"; break;
                }
                // Words 3, 2 and 1 come first in that order, then words 4 to 7 separated by
                // colons. Each is padded to at least two digits, and values above 99 print in
                // full. For example, {34, 5, 3, 24, 12, 7, 9, 50} gives "24-03-05 12:07:09:50".
                record.time = value[3].ToString("d2") + "-" + value[2].ToString("d2") + "-" + value[1].ToString("d2") + " " +
                    value[4].ToString("d2") + ":" + value[5].ToString("d2") + ":" + value[6].ToString("d2") + ":" + value[7].ToString("d2");
                return record;
            }

            public void CopyTo(Array array, int index) { }

            /// <summary>
            /// Указывает, является ли доступ к объекту CollectionBase синхронизированным (поточно-безопасным).
            /// </summary>
            public bool IsSynchronized
            {
                // Access is never reported as synchronized. Callers that share the journal across
                // threads lock on SyncRoot themselves.
                get { return false; }
            }

            /// <summary>
            /// Возвращает объект, который может применяться для синхронизации доступа к объекту CollectionBase.
            /// </summary>
            public object SyncRoot
            {
                // Returns the inner list, so a lock taken on it guards the same object that
                // AddMessage appends to.
                get { return this._messages; }
            }

            public IEnumerator GetEnumerator()
            {
                // Enumerates the inner list directly. Calling AddMessage while an enumeration is
                // in progress makes List throw InvalidOperationException on the next step.
                return this._messages.GetEnumerator();
            }
        }
    }
}
