/*
 * Decodes system journal records of three devices from the same nine-word layout. It checks the
 * formatted time, the message text chosen by message code, and the empty-record test. The MR731
 * and MR762 records put the millisecond word after a comma, and the MR801DVG record after a point.
 * The MR762 record can also switch to another message table.
 */
using Xunit;
using Mr731Record = SYREDOR.Mr731.SystemJournal.Structures.SystemJournalStruct;
using Mr762Record = SYREDOR.Mr762.Version2.SystemJournal.Structures.SystemJournalStruct;
using DvgRecord = SYREDOR.MR801DVG.SystemJournal.Structures.SystemJournalStruct;
using Mr762Strings = SYREDOR.Mr762.Version2.SystemJournal.StringsSj;

namespace SYREDOR.Tests.Structures
{
    /// <summary>
    /// One record is nine words: year, month, date, hour, minute, second, ms, module error code,
    /// message code.
    /// </summary>
    public class SystemJournalTests
    {
        /// <summary>
        /// The fixed words 24, 3, 5, 14, 7, 9 and 45 give day.month.year, then hour:minute:second,
        /// then 45 after the separator. The message code comes last, after the module error code.
        /// </summary>
        private static ushort[] Record(ushort moduleError, ushort message) =>
            new ushort[] { 24, 3, 5, 14, 7, 9, 45, moduleError, message };

        [Fact]
        public void Mr731RecordTimeAndMessage()
        {
            Mr731Record record = Words.Decode<Mr731Record>(Record(0, 3));

            Assert.Equal("05.03.24 14:07:09,45", record.GetRecordTime);
            Assert.Equal("УСТАВКИ ИЗМЕНЕНЫ", record.GetRecordMessage);
            Assert.False(record.IsEmpty);
        }

        /// <summary>
        /// Code 9 gives the module error text with the error code in hexadecimal: 4 shows as (4),
        /// and 26 in the MR762 case shows as (1A). Code 500 gives message N1, and 499 gives an
        /// empty string.
        /// </summary>
        [Theory]
        [InlineData(9, 4, "ОШИБКА МОДУЛЯ 2 (4)")]
        [InlineData(500, 0, "СООБЩЕНИЕ ЖС СПЛ N1")]
        [InlineData(499, 0, "")]
        public void Mr731MessageCodes(ushort message, ushort moduleError, string expected)
        {
            Assert.Equal(expected, Words.Decode<Mr731Record>(Record(moduleError, message)).GetRecordMessage);
        }

        [Fact]
        public void Mr731EmptyRecord()
        {
            // A record whose nine words are all zero counts as empty.
            Assert.True(Words.Decode<Mr731Record>(new ushort[9]).IsEmpty);
        }

        [Fact]
        public void Mr762RecordTimeAndMessage()
        {
            Mr762Record record = Words.Decode<Mr762Record>(Record(0, 3));

            Assert.Equal("05.03.24 14:07:09,45", record.GetRecordTime);
            Assert.Equal("УСТАВКИ ИЗМЕНЕНЫ", record.GetRecordMessage);
            Assert.True(Words.Decode<Mr762Record>(new ushort[9]).IsEmpty);
        }

        [Theory]
        [InlineData(9, 26, "ОШИБКА МОДУЛЯ 2 (1A)")]
        [InlineData(501, 0, "СООБЩЕНИЕ ЖС СПЛ N2")]
        public void Mr762MessageCodes(ushort message, ushort moduleError, string expected)
        {
            // Code 501, one past 500, gives message N2.
            Assert.Equal(expected, Words.Decode<Mr762Record>(Record(moduleError, message)).GetRecordMessage);
        }

        [Fact]
        public void Mr762MessagesOfVersion204DifferAtCode68()
        {
            Mr762Record record = Words.Decode<Mr762Record>(Record(0, 68));
            Assert.Equal(Mr762Strings.Message[68], record.GetRecordMessage);

            // Messages can be set on a record that is already decoded. After the swap, code 68 is
            // read from the V204 table.
            record.Messages = Mr762Strings.MessageV204;
            Assert.Equal(Mr762Strings.MessageV204[68], record.GetRecordMessage);
            Assert.NotEqual(Mr762Strings.Message[68], record.GetRecordMessage);
        }

        [Fact]
        public void Mr801DvgRecordTimeAndMessage()
        {
            DvgRecord record = Words.Decode<DvgRecord>(Record(4, 9));

            Assert.Equal("05.03.24 14:07:09.45", record.GetRecordTime);
            Assert.Equal("ОШИБКА МОДУЛЯ 2 (4)", record.GetRecordMessage);
            Assert.Equal("СООБЩЕНИЕ ЖС СПЛ N1", Words.Decode<DvgRecord>(Record(0, 500)).GetRecordMessage);
        }

        [Fact]
        public void Mr801DvgEmptyRecordIgnoresModuleErrorCode()
        {
            // An MR801DVG record with only the module error word set, here to 7, still counts as
            // empty, while a message code of 3 does not.
            Assert.True(Words.Decode<DvgRecord>(new ushort[] { 0, 0, 0, 0, 0, 0, 0, 7, 0 }).IsEmpty);
            Assert.False(Words.Decode<DvgRecord>(Record(0, 3)).IsEmpty);
        }
    }
}
