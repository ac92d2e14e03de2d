/*
 * Holds one system-journal record as eight 16-bit words, read in layout order: message code first,
 * then year, month, day, hour, minute, second and millisecond. It turns them into display text: a
 * date-time string and a message string looked up by code.
 */
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;

namespace SYREDOR.MR550.Version2.SystemJournal.Structures
{
    public class SystemJournalRecordStruct : StructBase
    {
        #region [Private fields]

        [Layout(0)] private ushort _message;
        [Layout(1)] private ushort _year;
        [Layout(2)] private ushort _month;
        [Layout(3)] private ushort _date;
        [Layout(4)] private ushort _hour;
        [Layout(5)] private ushort _minute;
        [Layout(6)] private ushort _second;
        [Layout(7)] private ushort _millisecond;

        #endregion [Private fields]

        /// <summary>
        /// d2 pads to at least two digits without truncating, so a millisecond value of 5 prints as
        /// 05 and 123 stays 123.
        /// </summary>
        private const string DATE_TIME_PATTERN = "{0:d2}.{1:d2}.{2:d2} {3:d2}:{4:d2}:{5:d2},{6:d2}";
        private const int JOURNAL_REC_START = 149;
        private const int JOURNAL_REC_END = 213;
        private const string TEMPLATE = "СООБЩЕНИЕ СПЛ N {0}";

        #region [Properties]

        public bool IsEmpty
        {
            get
            {
                // The eight ushort values cannot overflow an int and are never negative, so a zero
                // sum means every word is zero.
                int sum = this._year + this._month + this._date + this._hour + this._minute + this._second + this._millisecond + this._message;
                return (sum == 0);
            }
        }
        
        public string GetRecordTime
        {
            get
            {
                // The date is ordered day, month, year, not in field order.
                return string.Format(DATE_TIME_PATTERN, this._date, this._month, this._year, this._hour, this._minute, this._second,
                    this._millisecond);
            }
        }

        public string GetRecordMessage
        {
            get
            {
                // Codes 149 through 213 get the numbered template instead of a list entry. Their
                // number is the code minus the size of the message list.
                if (this._message >= JOURNAL_REC_START && this._message <= JOURNAL_REC_END)
                {
                    int index = this._message - StringsSj.SystemJournalMessages.Count;
                    return string.Format(TEMPLATE, index);
                }
                // Codes below the list size index the list directly. Any other code falls back to
                // its raw number.
                if (this._message < StringsSj.SystemJournalMessages.Count)
                {
                    return StringsSj.SystemJournalMessages[this._message];
                }
                return this._message.ToString();
            }
        }

        #endregion [Properties]
    }
}
