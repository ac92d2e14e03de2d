/*
 * Represents one system journal record made of nine 16-bit fields and turns it into display text.
 * The IsEmpty property tells whether a record holds any message, GetRecordTime formats its
 * timestamp, and GetRecordMessage picks the message text from the StringsSj.Message list or builds
 * it from the message code.
 */
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;

namespace SYREDOR.MR801DVG.SystemJournal.Structures
{
    /// <summary>
    /// Запись журнала системы
    /// </summary>
    public class SystemJournalStruct : StructBase
    {
        /// <summary>
        /// The Layout indices number the fields 0 to 8 in the order declared.
        /// </summary>
        [Layout(0)]
        private ushort _year;
        [Layout(1)]
        private ushort _month;
        [Layout(2)]
        private ushort _date;
        [Layout(3)]
        private ushort _hour;
        [Layout(4)]
        private ushort _minute;
        [Layout(5)]
        private ushort _second;
        [Layout(6)]
        private ushort _millisecond;
        [Layout(7)]
        private ushort _moduleErrorCode;
        [Layout(8)]
        private ushort _message;

        private const string DATE_TIME_PATTERN = "{0:d2}.{1:d2}.{2:d2} {3:d2}:{4:d2}:{5:d2}.{6:d2}";
        private const string MESSAGE_WITH_CODE_PATTERN = "{0} ({1})";
        private const string MESSAGE_SPL_PATTERN = "СООБЩЕНИЕ ЖС СПЛ N{0}";

        /// <summary>
        /// Проверка на наличие сообщения
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                // The module error code is left out of the sum, so a record whose only non-zero
                // field is that code still counts as empty.
                int res = this._year + this._month + this._date + this._hour + this._minute +
                          this._second + this._millisecond + this._message;

                return res == 0;
            }
        }

        /// <summary>
        /// Возвращает время
        /// </summary>
        public string GetRecordTime
        {
            get
            {
                // The date comes out day first, and d2 only pads to two digits, so day 5 prints as
                // 05 and millisecond 123 stays 123.
                return string.Format(DATE_TIME_PATTERN,
                                     this._date, this._month, this._year,
                                     this._hour, this._minute, this._second, this._millisecond);
            }
        }

        /// <summary>
        /// Возвращает сообщение
        /// </summary>
        public string GetRecordMessage
        {
            get
            {
                // Codes 7, 9, 11, 13 and 15 get the module error code appended, as in "text (3)".
                if (this._message == 7 || this._message == 9 || this._message == 11 || this._message == 13 || this._message == 15)
                    return string.Format(MESSAGE_WITH_CODE_PATTERN, StringsSj.Message[_message], this._moduleErrorCode);
                else if (this._message < StringsSj.Message.Count)
                    return StringsSj.Message[this._message];
                else if (this._message >= 500)
                    return string.Format(MESSAGE_SPL_PATTERN, this._message - 500 + 1); // СООБЩЕНИЕ ЖС СПЛ N {0}
                else return string.Empty;
            }
        }
    }
}
