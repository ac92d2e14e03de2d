/*
 * Reads the device's alarm journal by alternating two steps: it writes a running record count to
 * the device as an index, and each completed write starts a load of either a block of records or a
 * single record, depending on which entity was supplied. StartRead resets the count to zero and
 * writes it to begin the cycle. Each successful load appends its records, adds them to the count
 * and writes the new index, so the cycle continues until a load comes back empty and
 * AllJournalReadOk is raised. A failed write or read raises ReadJournalFail and no further load is
 * started.
 */
using System.Collections.Generic;
using SYREDOR.Devices;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Devices.Structures;
using SYREDOR.MR7LDP.AlarmJournal.Structures;

namespace SYREDOR.MR7LDP.AlarmJournal
{
    public class AlarmJournalLoader
    {
        /// <summary>
        /// Block of records read in one load; when this is set, the single-record entity stays null
        /// and ReadRecords takes the batch path.
        /// </summary>
        private readonly MemoryEntity<AllAlarmJournalStruct> _allJournalRecordsV305;
        /// <summary>
        /// Used only when no block entity was passed; each load yields one record.
        /// </summary>
        private readonly MemoryEntity<AlarmJournalRecordStruct> _alarmJournalStructV305;
        public event System.Action AllJournalReadOk;
        public event System.Action ReadJournalFail;
        private readonly MemoryEntity<OneWordStruct> _saveIndex;
        /// <summary>
        /// Running total of records read so far; it is the value written as the index before the
        /// next load.
        /// </summary>
        private int _recordNumber;
        public List<string> MessagesList { get; set; }

        public List<AlarmJournalRecordStruct> JournalRecordsV305 { get; }


        public AlarmJournalLoader(MemoryEntity<AllAlarmJournalStruct> allJournalRecords, MemoryEntity<AlarmJournalRecordStruct> alarmJournalStruct,
            MemoryEntity<OneWordStruct> saveIndex)
        {
            JournalRecordsV305 = new List<AlarmJournalRecordStruct>();
            // The block entity wins when given; otherwise alarmJournalStruct is used and must not
            // be null, because its events are subscribed at once.
            if (allJournalRecords != null)
            {
                this._allJournalRecordsV305 = allJournalRecords;
                this._allJournalRecordsV305.AllReadOk += HandlerHelper.CreateReadArrayHandler(ReadRecords);
                this._allJournalRecordsV305.AllReadFail += HandlerHelper.CreateReadArrayHandler(FailReadOscJournal);
            }
            else
            {
                this._alarmJournalStructV305 = alarmJournalStruct;
                this._alarmJournalStructV305.AllReadOk += HandlerHelper.CreateReadArrayHandler(ReadRecords);
                this._alarmJournalStructV305.AllReadFail += HandlerHelper.CreateReadArrayHandler(FailReadOscJournal);
            }
            this._saveIndex = saveIndex;
            // A finished index write is what triggers the next load, so writes and reads strictly
            // alternate.
            this._saveIndex.AllWriteOk += HandlerHelper.CreateReadArrayHandler(LoadStruct);
            this._saveIndex.AllWriteFail += HandlerHelper.CreateReadArrayHandler(FailReadOscJournal);
        }

        private void LoadStruct()
        {
            _allJournalRecordsV305?.LoadStruct();
            _alarmJournalStructV305?.LoadStruct();
        }

        private void FailReadOscJournal()
        {
            ReadJournalFail?.Invoke();
        }

        private void ReadRecords()
        {
            if (this._allJournalRecordsV305 != null)
            {
                // An empty block ends the journal. For example, a block of 3 moves the count from
                // 0 to 3 and writes index 3, and a next block of 2 moves it to 5.
                if (this._allJournalRecordsV305.Value.AllJournalRecords.Count != 0)
                {
                    this._recordNumber += this._allJournalRecordsV305.Value.AllJournalRecords.Count;
                    this.JournalRecordsV305.AddRange(this._allJournalRecordsV305.Value.AllJournalRecords);
                    this.SaveIndex();
                }
                else
                {
                    this.AllJournalReadOk?.Invoke();
                }
            }
            else
            {
                // An empty single record ends the journal; otherwise each record adds exactly 1 to
                // the count.
                if (!this._alarmJournalStructV305.Value.IsEmpty)
                {
                    this._recordNumber++;
                    AlarmJournalRecordStruct journalRecord = this._alarmJournalStructV305.Value.Clone<AlarmJournalRecordStruct>();
                    this.JournalRecordsV305.Add(journalRecord);
                    this.SaveIndex();
                }
                else
                {
                    this.AllJournalReadOk?.Invoke();
                }
            }
        }

        private void SaveIndex()
        {
            // The cast keeps only the low 16 bits, so a count above 65535 wraps.
            this._saveIndex.Value.Word = (ushort)this._recordNumber;
            this._saveIndex.SaveStruct6();
        }

        public void StartRead()
        {
            // Records from an earlier read stay in JournalRecordsV305; call Clear first to start
            // from an empty list.
            this._recordNumber = 0;
            this.SaveIndex();
        }

        /// <summary>
        /// Removes pending queries on every entity in use and unsubscribes handlers built the same
        /// way as in the constructor.
        /// </summary>
        public void ClearEvents()
        {
            if (this._allJournalRecordsV305 != null)
            {
                this._allJournalRecordsV305.RemoveStructQueries();
                this._allJournalRecordsV305.AllReadOk -= HandlerHelper.CreateReadArrayHandler(ReadRecords);
                this._allJournalRecordsV305.AllReadFail -= HandlerHelper.CreateReadArrayHandler(FailReadOscJournal);
            }

            if (this._alarmJournalStructV305 != null)
            {
                this._alarmJournalStructV305.RemoveStructQueries();
                this._alarmJournalStructV305.AllReadOk -= HandlerHelper.CreateReadArrayHandler(ReadRecords);
                this._alarmJournalStructV305.AllReadFail -= HandlerHelper.CreateReadArrayHandler(FailReadOscJournal);
            }

            this._saveIndex.RemoveStructQueries();
            this._saveIndex.AllWriteOk -= HandlerHelper.CreateReadArrayHandler(LoadStruct);
            this._saveIndex.AllWriteFail -= HandlerHelper.CreateReadArrayHandler(FailReadOscJournal);
        }

        internal void Clear()
        {
            JournalRecordsV305?.Clear();
        }
    }
}
