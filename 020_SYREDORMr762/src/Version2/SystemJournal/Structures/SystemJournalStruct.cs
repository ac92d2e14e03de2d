/*
 * Turns one system journal record, made of nine unsigned words for date, time, module error code
 * and message number, into display text. GetRecordTime builds a day-first timestamp, and
 * GetRecordMessage maps the message number to text through the Messages list. If Messages has not
 * been set when the message is first read, it falls back to StringsSj.Message. IsEmpty marks
 * records whose words are all zero.
 */
using System.Collections.Generic;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;

namespace SYREDOR.Mr762.Version2.SystemJournal.Structures
{
    public class SystemJournalStruct : StructBase
    {
        private const string DATE_TIME_PATTERN = "{0:d2}.{1:d2}.{2:d2} {3:d2}:{4:d2}:{5:d2},{6:d2}";
        private const string MESSAGE_WITH_CODE_PATTERN = "{0} ({1:X})";
        /// <summary>
        /// The number shown is Message minus 499, so message 500 prints as N1 and 501 as N2.
        /// </summary>
        private const string MESSAGE_SPL_PATTERN = "СООБЩЕНИЕ ЖС СПЛ N{0}";

        #region [Private fields]
        [Layout(0)] private ushort _year;
        [Layout(1)] private ushort _month;
        [Layout(2)] private ushort _date;
        [Layout(3)] private ushort _hour;
        [Layout(4)] private ushort _minute;
        [Layout(5)] private ushort _second;
        [Layout(6)] private ushort _millisecond;
        [Layout(7)] private ushort _moduleErrorCode;
        [Layout(8)] private ushort _message;
        
        #endregion [Private fields]

        public List<string> Messages { get; set; }

        #region [Properties]

        /// <summary>
        /// The ushorts are added as int, so the sum cannot wrap and is zero only when all nine
        /// words are zero.
        /// </summary>
        public bool IsEmpty => (Year + Month + Date + Hour + Minute + Second + Millisecond + ModuleErrorCode + Message) == 0;
        
        /// <summary>
        /// Day comes first: date 5, month 3, year 21 gives "05.03.21".
        /// </summary>
        public string GetRecordTime => string.Format(DATE_TIME_PATTERN, Date, Month, Year, Hour, Minute, Second, Millisecond);

        public string GetRecordMessage
        {
            get
            {
                if (this.Messages == null) { this.Messages = StringsSj.Message; }

                // These numbers append the module error code in hex, so message 9 with code 26
                // reads "text (1A)".
                if (this.Message == 7 || this.Message == 9 || this.Message == 11 || this.Message == 13 || this.Message == 15)
                {
                    // Numbers from Messages.Count up to 499 get an empty string.
                    return string.Format(MESSAGE_WITH_CODE_PATTERN, this.Messages[this.Message], this.ModuleErrorCode);
                }
                else if (this.Message < Messages.Count) { return this.Messages[this.Message]; }
                else if (this.Message >= 500) { return string.Format(MESSAGE_SPL_PATTERN, Message - 499); }
                else { return string.Empty; }
            }
        }

        public ushort Year => _year;

        public ushort Month => _month;

        public ushort Date => _date;

        public ushort Hour => _hour;

        public ushort Minute => _minute;

        public ushort Second => _second;

        public ushort Millisecond => _millisecond;

        public ushort ModuleErrorCode => _moduleErrorCode;

        public ushort Message => _message;

        #endregion [Properties]
    }
}
