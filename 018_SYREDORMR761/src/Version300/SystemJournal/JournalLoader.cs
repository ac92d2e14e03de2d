/*
 * Reads a device's system journal in batches, steered by an index word written to the device
 * before each read. StartRead resets the count and writes index zero. A successful index write
 * loads whichever journal entities were supplied. Each successful load appends its records,
 * advances the shared count and writes it as the next index, so writes and reads alternate until a
 * read brings nothing new. JournalReadOk ends a normal cycle, and a failed read or index write
 * raises JournalReadFail.
 */
using System;
using System.Collections.Generic;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Devices.Structures;
using SYREDOR.MR761.Version300.SystemJournal.Structures;

namespace SYREDOR.MR761.Version300.SystemJournal
{
    public class JournalLoader
    {
        #region [Events]
        public event Action JournalReadOk;
        public event Action JournalReadFail;
        #endregion

        #region [Private fields]
        /// <summary>
        /// Any of these three may be null; when _full1024 is set, ReadRecord takes records only
        /// from it.
        /// </summary>
        private readonly MemoryEntity<AllSystemJournalStruct1024> _full1024;
        private readonly MemoryEntity<AllSystemJournalStruct64> _full64;
        private readonly MemoryEntity<SystemJournalStruct> _systemJournal;
        private readonly MemoryEntity<OneWordStruct> _saveIndex;
        private readonly List<SystemJournalStructV3> _journalRecords;
        /// <summary>
        /// Running count of records requested so far, written to the device as the next read index;
        /// the cast to ushort wraps it above 65535.
        /// </summary>
        private int _recordNumber;
        #endregion [Private fields]

        /// <summary>
        /// Every record read is given this same list by reference, so assign it before StartRead.
        /// </summary>
        public List<string> MessagesList { get; set; }

        public List<SystemJournalStructV3> JournalRecords => this._journalRecords;
        

        public JournalLoader(MemoryEntity<AllSystemJournalStruct1024> full1024, MemoryEntity<AllSystemJournalStruct64> full64, MemoryEntity<SystemJournalStruct> systemJournal, MemoryEntity<OneWordStruct> saveIndex)
        {
            this._journalRecords = new List<SystemJournalStructV3>();
            this._full1024 = full1024;
            this._full64 = full64;
            this._systemJournal = systemJournal;
            
            if (@full1024 != null)
            {
                this._full1024.AllReadOk += HandlerHelper.CreateReadArrayHandler(ReadRecord);
                this._full1024.AllReadFail += HandlerHelper.CreateReadArrayHandler(OnRaiseJournalReadFail);
            }
            if (@full64 != null)
            {
                this._full64.AllReadOk += HandlerHelper.CreateReadArrayHandler(ReadRecord);
                this._full64.AllReadFail += HandlerHelper.CreateReadArrayHandler(OnRaiseJournalReadFail); 
            }
            if (@systemJournal != null)
            {
                this._systemJournal.AllReadOk += HandlerHelper.CreateReadArrayHandler(ReadRecord);
                this._systemJournal.AllReadFail += HandlerHelper.CreateReadArrayHandler(OnRaiseJournalReadFail);
            }
            
            this._saveIndex = saveIndex;
            // saveIndex is used without a null check, so it must be supplied; each completed index
            // write is what starts the next read.
            this._saveIndex.AllWriteOk += HandlerHelper.CreateReadArrayHandler(StartReadJournalRecords);
            this._saveIndex.AllWriteFail += HandlerHelper.CreateReadArrayHandler(OnRaiseJournalReadFail);
        }
        
        
        /// <summary>
        /// Handles a completed read by appending the batch and adding its size to _recordNumber,
        /// for example 0 to 64 after a first 64-record batch. It then writes that count as the next
        /// index to fetch the following batch.
        /// </summary>
        private void ReadRecord()
        {
            if (this._full1024 != null)
            {
                this._recordNumber += this._full1024.Value.Records.Length;
                foreach (var record in this._full1024.Value.Records)
                {
                    record.MessagesList = this.MessagesList;
                }
                var tmp = new List<SystemJournalStructV3>(this._full1024.Value.Records);
                this._journalRecords.AddRange(tmp);

                // Reading goes on only while the last batch held records; otherwise the journal
                // counts as fully read.
                if (this._journalRecords.Count != 0 && tmp.Count != 0)
                {
                    this.SaveIndex();
                }
                else
                {
                    JournalReadOk?.Invoke();
                }
            }
            else
            {
                if (this._full64 != null)
                {
                    this._recordNumber += this._full64.Value.Records.Length;
                    foreach (var record in this._full64.Value.Records)
                    {
                        record.MessagesList = this.MessagesList;
                    }
                    var tmp = new List<SystemJournalStructV3>(this._full64.Value.Records);
                    this._journalRecords.AddRange(tmp);

                    if (this._journalRecords.Count != 0 && tmp.Count != 0)
                    {
                        this.SaveIndex();
                    }
                    else
                    {
                        JournalReadOk?.Invoke();
                    }
                }
                // The single-record reader moves the index on by one per read, giving indexes 0,
                // 1, 2 and so on until a record reports IsEmpty.
                if (this._systemJournal != null)
                {
                    this._recordNumber++;
                    this._systemJournal.Value.Record.MessagesList = this.MessagesList;

                    // Empty records are not stored, and the check below then ends the cycle.
                    if (!this._systemJournal.Value.Record.IsEmpty)
                        this._journalRecords.Add(this._systemJournal.Value.Record);

                    if (this._journalRecords.Count != 0 && !this._systemJournal.Value.Record.IsEmpty)
                    {
                        this.SaveIndex();
                    }
                    else
                    {
                        JournalReadOk?.Invoke();
                    }
                }
            }
        }
        
        private void OnRaiseJournalReadFail()
        {
            JournalReadFail?.Invoke();
        }
        
        private void StartReadJournalRecords()
        {
            this._full1024?.LoadStruct();
            this._full64?.LoadStruct();
            this._systemJournal?.LoadStruct();
        }
        
        /// <summary>
        /// Clears the results of any earlier run and writes index zero; the reads come from the
        /// write-complete handler, not from this call.
        /// </summary>
        public void StartRead()
        {
            this._recordNumber = 0;
            this._journalRecords.Clear();
            SaveIndex();
        }
        
        private void SaveIndex()
        {
            this._saveIndex.Value.Word = (ushort)this._recordNumber;
            this._saveIndex.SaveStruct6();
        }

        /// <summary>
        /// Cancels queued queries and detaches handlers. A handler comes off only if
        /// CreateReadArrayHandler returns a delegate equal to the one attached in the constructor.
        /// </summary>
        public void ClearEvents()
        {
            if (this._full1024 != null)
            {
                this._full1024.RemoveStructQueries();
                this._full1024.AllReadOk -= HandlerHelper.CreateReadArrayHandler(ReadRecord);
                this._full1024.AllReadFail -= HandlerHelper.CreateReadArrayHandler(OnRaiseJournalReadFail);
            }

            if (this._full64 != null)
            {
                this._full64.RemoveStructQueries();
                this._full64.AllReadOk -= HandlerHelper.CreateReadArrayHandler(ReadRecord); 
                this._full64.AllReadFail -= HandlerHelper.CreateReadArrayHandler(OnRaiseJournalReadFail);
            }

            if (this._systemJournal != null)
            {
                this._systemJournal.RemoveStructQueries();
                this._systemJournal.AllReadOk -= HandlerHelper.CreateReadArrayHandler(ReadRecord);
                this._systemJournal.AllReadFail -= HandlerHelper.CreateReadArrayHandler(OnRaiseJournalReadFail);
            }
            
            this._saveIndex.RemoveStructQueries();
            this._saveIndex.AllWriteOk -= HandlerHelper.CreateReadArrayHandler(StartReadJournalRecords);
            this._saveIndex.AllWriteFail -= HandlerHelper.CreateReadArrayHandler(OnRaiseJournalReadFail);
        }
    }
}
