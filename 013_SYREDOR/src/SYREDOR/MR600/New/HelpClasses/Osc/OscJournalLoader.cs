/*
 * Reads the oscillogram journal one record at a time through two device memory entities.
 * StartReadJournal clears the list and writes record number 0. Each successful write loads a
 * journal record, and each non-empty record is cloned, appended, counted and followed by a write
 * of the next number. This write–read cycle repeats until an empty record raises AllJournalReadOk.
 * A failed write or read raises ReadJournalFail and ends the cycle.
 */
using System;
using System.Collections.Generic;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Devices.Structures;
using SYREDOR.MR600.New.Structs.JournalStructs;

namespace SYREDOR.MR600.New.HelpClasses.Osc
{
    public class OscJournalLoader
    {
        public event Action ReadRecordOk;
        public event Action ReadJournalFail;
        public event Action AllJournalReadOk;

        private readonly MemoryEntity<OscJournalStruct> _oscJournal;
        private readonly MemoryEntity<OneWordStruct> _refreshOscJournal;

        private readonly List<OscJournalStruct> _oscRecords;

        private int _recordNumber;
        public int RecordNumber => this._recordNumber;
        public List<OscJournalStruct> OscRecords => this._oscRecords;

        /// <summary>
        /// Чтение журнала осциллограмм
        /// </summary>
        public OscJournalLoader(MemoryEntity<OscJournalStruct> oscJournal, MemoryEntity<OneWordStruct> refreshOscJournal)
        {
            this._oscRecords = new List<OscJournalStruct>();

            this._refreshOscJournal = refreshOscJournal;
            this._refreshOscJournal.AllWriteOk += HandlerHelper.CreateReadArrayHandler(this.StartReadOscJournal);
            this._refreshOscJournal.AllWriteFail += HandlerHelper.CreateReadArrayHandler(this.FailReadOscJournal);

            this._oscJournal = oscJournal;
            this._oscJournal.AllReadOk += HandlerHelper.CreateReadArrayHandler(this.ReadRecord);
            this._oscJournal.AllReadFail += HandlerHelper.CreateReadArrayHandler(this.FailReadOscJournal);
        }

        private void FailReadOscJournal()
        {
            this.ReadJournalFail?.Invoke();
        }
        private void StartReadOscJournal()
        {
            this._oscJournal.LoadStruct();
        }

        private void ReadRecord()
        {
            // An empty record marks the end of the journal, and it is not stored.
            if (!this._oscJournal.Value.IsEmpty)
            {
                // The static RecordIndex is set to this record's position before the clone is
                // made.
                OscJournalStruct.RecordIndex = this._recordNumber;
                this.OscRecords.Add(this._oscJournal.Value.Clone<OscJournalStruct>());
                _recordNumber++;

                // Raised after the increment, so handlers reading RecordNumber see the number of
                // records stored so far.
                this.ReadRecordOk?.Invoke();

                this.SaveRecordNumber();
            }
            else
            {
                this.AllJournalReadOk?.Invoke();
            }
        }
        /// <summary>
        /// Writing the number is what starts the next read, through the AllWriteOk handler.
        /// </summary>
        private void SaveRecordNumber()
        {
            this._refreshOscJournal.Value.Word = (ushort)this._recordNumber;
            this._refreshOscJournal.SaveStruct6();
        }

        public void StartReadJournal()
        {
            this._recordNumber = 0;
            this._oscRecords.Clear();

            this.SaveRecordNumber();
        }
    }
}
