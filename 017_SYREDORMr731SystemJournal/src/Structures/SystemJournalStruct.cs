/*
 * Holds one system journal record as nine 16-bit values (timestamp parts, a module error code and
 * a message code). It turns them into a time string and a message text taken from
 * StringsSj.Message.
 */
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;

namespace SYREDOR.Mr731.SystemJournal.Structures
{
    public class SystemJournalStruct : StructBase
    {
        /// <summary>
        /// Pads each part to at least two digits in day, month, year order, so date 5, month 3,
        /// year 21 gives "05.03.21".
        /// </summary>
        private const string DATE_TIME_PATTERN = "{0:d2}.{1:d2}.{2:d2} {3:d2}:{4:d2}:{5:d2},{6:d2}";
        private const string MESSAGE_WITH_CODE_PATTERN = "{0} ({1})";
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

        /// <summary>
        /// The ushort values are added as int, so the sum cannot wrap and is zero only when every
        /// field is zero.
        /// </summary>
        public bool IsEmpty => ((Year + Month + Date + Hour + Minute + Second + Millisecond + ModuleErrorCode + Message) == 0);

        public string GetRecordTime => string.Format(DATE_TIME_PATTERN, Date, Month, Year, Hour, Minute,
            Second, Millisecond);

        public string GetRecordMessage
        {
            get
            {
                // These five codes get the module error code appended, so code 9 with error 4
                // gives the table text followed by " (4)".
                if (Message == 7 | Message == 9 | Message == 11 | Message == 13 | Message == 15)
                {
                    return string.Format(MESSAGE_WITH_CODE_PATTERN, StringsSj.Message[Message], ModuleErrorCode);
                }

                // The table lookup runs before the range check below, so the table text wins for
                // any code that has an entry.
                if (Message < StringsSj.Message.Count) return StringsSj.Message[Message];

                // Codes from 500 up are numbered from one: 500 gives N1 and 503 gives N4.
                if (Message >= 500) return string.Format(MESSAGE_SPL_PATTERN, Message - 499);

                return string.Empty;
            }
        }
        
        public ushort Year
        {
            get => _year;
            set => _year = value;
        }

        public ushort Month
        {
            get => _month;
            set => _month = value;
        }

        public ushort Date
        {
            get => _date;
            set => _date = value;
        }

        public ushort Hour
        {
            get => _hour;
            set => _hour = value;
        }

        public ushort Minute
        {
            get => _minute;
            set => _minute = value;
        }

        public ushort Second
        {
            get => _second;
            set => _second = value;
        }

        public ushort Millisecond
        {
            get => _millisecond;
            set => _millisecond = value;
        }

        public ushort ModuleErrorCode
        {
            get => _moduleErrorCode;
            set => _moduleErrorCode = value;
        }

        public ushort Message
        {
            get => _message;
            set => _message = value;
        }
    }
}
