/*
 * Reads a device's system journal page by page. Writing the running record count to a one-word
 * index entity triggers the load of one journal page, and each loaded page is appended to a shared
 * list before the next index is written. The 1024 page source is used when given, otherwise the 64
 * one. The cycle ends with AllJournalReadOk when the stop test in ReadRecord holds, while a failed
 * index write or page read raises ReadJournalFail. StartRead begins the cycle, and the
 * subscriptions stay attached until ClearEvents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.MR761Obr.OBRNEW.SystemJournal.Structures;
using SYREDOR.Devices.Structures;

namespace SYREDOR.MR761Obr.OBRNEW.SystemJournal
{
    class JournalLoader
    {
        private readonly MemoryEntity<FullSystemJournalStruct1024> _full1024;
        private readonly MemoryEntity<FullSystemJournalStruct64> _full64;
        private readonly MemoryEntity<OneWordStruct> _saveIndex;
        private readonly List<SystemJournalStructNew> _journalRecords;
        /// <summary>
        /// Count of records requested so far; it is the offset written to the index before each
        /// page read.
        /// </summary>
        private int _recordNumber;
        public event Action AllJournalReadOk;
        public event Action ReadJournalFail;
        /// <summary>
        /// The index entity is used without a null check, so it is required. If both page sources
        /// are null, StartReadJournalRecords loads nothing and no completion event is raised.
        /// </summary>
        public JournalLoader(MemoryEntity<FullSystemJournalStruct1024> full1024, MemoryEntity<FullSystemJournalStruct64> full64, MemoryEntity<OneWordStruct> saveIndex)
        {
            _journalRecords = new List<SystemJournalStructNew>();
            if (full1024 != null)
            {
                this._full1024 = full1024;
                this._full1024.AllReadOk += HandlerHelper.CreateReadArrayHandler(this.ReadRecord);
                this._full1024.AllReadFail += HandlerHelper.CreateReadArrayHandler(new Action(this.FailReadOscJournal));
            }            
            if (full64 != null)
            {
                this._full64 = full64;
                this._full64.AllReadOk += HandlerHelper.CreateReadArrayHandler(this.ReadRecord);
                this._full64.AllReadFail += HandlerHelper.CreateReadArrayHandler(new Action(this.FailReadOscJournal));
            }
            this._saveIndex = saveIndex;
            // A successful index write is what starts the page read, so every page read follows a
            // SaveIdex call.
            this._saveIndex.AllWriteOk += HandlerHelper.CreateReadArrayHandler(this.StartReadJournalRecords);
            this._saveIndex.AllWriteFail += HandlerHelper.CreateReadArrayHandler(this.FailReadOscJournal);
        }

        public List<string> MessagesList { get; set; }
        public List<SystemJournalStructNew> JournalRecords => this._journalRecords;

        private void FailReadOscJournal()
        {
            this.ReadJournalFail?.Invoke();
        }

        private void StartReadJournalRecords()
        {
            // When both sources are given, only the 1024 one is read.
            if (_full1024 != null)
            {
                this._full1024.LoadStruct(); 
            }
            else if(_full64 != null)
            {
                this._full64.LoadStruct();
            }            
        }

        private void ReadRecord()
        {
            if (_full1024 != null)
            {
                // The offset grows by the page length, not by the number of filled records; for
                // example, two 64-record pages give 128.
                this._recordNumber += this._full1024.Value.Records.Length;
                foreach (var structNew in this._full1024.Value.Records)
                {
                    // Records get the loader's MessagesList as it is set at this moment, so it
                    // should be assigned before StartRead.
                    structNew.MessagesList = MessagesList;
                }
                var records = new List<SystemJournalStructNew>(this._full1024.Value.Records);
                _journalRecords.AddRange(records);
                // The 1024 source stops as soon as a page comes back with no records; otherwise it
                // writes the new offset and reads the next page.
                if (_journalRecords.Count  == 0 || !records.Any())
                {
                    this.AllJournalReadOk?.Invoke();                    
                }
                else
                {
                    this.SaveIdex();
                }
            } 
            else if (_full64 != null)
            {
                this._recordNumber += this._full64.Value.Records.Length;                
                foreach (var structNew in this._full64.Value.Records)
                {
                    structNew.MessagesList = MessagesList;
                }
                _journalRecords.AddRange(this._full64.Value.Records);
                // The 64 source stops, like the 1024 one, when nothing has been collected or a
                // collected record is empty (the end of the journal); it reads on otherwise.
                if (_journalRecords.Count == 0 || _journalRecords.Any(j => j.IsEmpty))
                {
                    this.AllJournalReadOk?.Invoke();
                }
                else
                {
                    this.SaveIdex();
                }
            }
        }

        public void StartRead()
        {
            // Resets the offset and the collected records so that a repeated read starts again
            // from record 0.
            this._recordNumber = 0;
            this._journalRecords.Clear();
            this.SaveIdex();
        }

        public void ClearEvents()
        {            
            if (this._full1024 != null)
            {
                // Each removal here pairs with a subscription made in the constructor.
                this._full1024.AllReadOk -= HandlerHelper.CreateReadArrayHandler(this.ReadRecord);
                this._full1024.AllReadFail -= HandlerHelper.CreateReadArrayHandler(new Action(this.FailReadOscJournal));
            }
            if (this._full64 != null)
            {
                this._full64.AllReadOk -= HandlerHelper.CreateReadArrayHandler(this.ReadRecord);
                this._full64.AllReadFail -= HandlerHelper.CreateReadArrayHandler(new Action(this.FailReadOscJournal));
            }
            this._saveIndex.AllWriteOk -= HandlerHelper.CreateReadArrayHandler(this.StartReadJournalRecords);
            this._saveIndex.AllWriteFail -= HandlerHelper.CreateReadArrayHandler(this.FailReadOscJournal);
        }

        private void SaveIdex()
        {
            // The cast keeps only the low 16 bits, so an offset of 65536 would be written as 0.
            this._saveIndex.Value.Word = (ushort)this._recordNumber;
            this._saveIndex.SaveStruct6();
        }
    }
}
