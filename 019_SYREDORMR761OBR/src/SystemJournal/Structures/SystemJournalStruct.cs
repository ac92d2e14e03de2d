/*
 * Holds one system journal record as nine 16-bit words in layout order (year, month, Date, hour,
 * minute, second, millisecond, module error code, message code) and turns it into display strings.
 * The time text puts Date first, then month and year. The message text comes from
 * StringsSj.Message or, for codes from 500 up, from MessagesList, which has to be set before such
 * records are shown.
 */
using System.Collections.Generic;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;

namespace SYREDOR.MR761Obr.SystemJournal.Structures
{
    public class SystemJournalStruct : StructBase //журнал системы
    {
        private const string DATE_TIME_PATTERN = "{0:d2}.{1:d2}.{2:d2} {3:d2}:{4:d2}:{5:d2},{6:d2}";
        private const string MESSAGE_WITH_CODE_PATTERN = "{0} ({1:X2})";
        private const string MESSAGE_SPL_PATTERN = "СООБЩЕНИЕ ЖС СПЛ N{0}";

        [Layout(0)] private ushort _year;
        [Layout(1)] private ushort _month;
        [Layout(2)] private ushort _date;
        [Layout(3)] private ushort _hour;
        [Layout(4)] private ushort _minute;
        [Layout(5)] private ushort _second;
        [Layout(6)] private ushort _millisecond;
        [Layout(7)] private ushort _moduleErrorCode;
        [Layout(8)] private ushort _message;

        #region Свойства

        /// <summary>
        /// The unsigned values are summed as int, so the sum is zero only when all nine words are
        /// zero.
        /// </summary>
        public bool IsEmpty => Year + Month + Date + Hour + Minute + Second + Millisecond + ModuleErrorCode + Message == 0;
        /// <summary>
        /// d2 pads to at least two digits, so 5 prints as 05 while a three-digit millisecond prints
        /// in full.
        /// </summary>
        public string GetRecordTime => string.Format(DATE_TIME_PATTERN, Date, Month, Year, Hour, Minute, Second, Millisecond);

        public string GetRecordMessage
        {
            get
            {
                // These five codes get the module error code appended as two-digit hex, so a code
                // of 26 gives (1A).
                if (Message == 7 | Message == 9 | Message == 11 | Message == 13 | Message == 15) return string.Format(MESSAGE_WITH_CODE_PATTERN, StringsSj.Message[Message],
                    ModuleErrorCode);
                if (Message < StringsSj.Message.Count)
                {
                    return StringsSj.Message[Message];
                }
                else if (Message >= 500)
                {
                    // Codes from 500 up map into MessagesList by offset, so 503 reads entry 3.
                    return MessagesList[Message - 500];
                }
                // Codes past the end of StringsSj.Message but below 500 give an empty string.
                return string.Empty;
            }
        }

        public List<string> MessagesList { get; set; }

        public ushort Year
        {
            get { return _year; }
            set { _year = value; }
        }

        public ushort Month
        {
            get { return _month; }
            set { _month = value; }
        }

        public ushort Date
        {
            get { return _date; }
            set { _date = value; }
        }

        public ushort Hour
        {
            get { return _hour; }
            set { _hour = value; }
        }

        public ushort Minute
        {
            get { return _minute; }
            set { _minute = value; }
        }

        public ushort Second
        {
            get { return _second; }
            set { _second = value; }
        }

        public ushort Millisecond
        {
            get { return _millisecond; }
            set { _millisecond = value; }
        }

        public ushort ModuleErrorCode
        {
            get { return _moduleErrorCode; }
            set { _moduleErrorCode = value; }
        }

        public ushort Message
        {
            get { return _message; }
            set { _message = value; }
        }

        #endregion
    }
}
