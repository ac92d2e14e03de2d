/*
 * Reads the oscilloscope journal from the device as a chain of asynchronous steps driven by
 * MemoryEntity events. StartReadJournal loads the options, and their successful read triggers a
 * write of the refresh structure. A successful write starts the cyclic journal read, and each
 * completed read lands in ReadRecord. ReadRecord appends a copy and raises ReadRecordOk, or raises
 * AllJournalReadOk on an empty record. A failed read or write at any of the three steps raises
 * ReadJournalFail, and records pile up in OscRecords until Reset.
 */
namespace SYREDOR.MR902.Old.HelpClasses.Oscilloscope
{
    using System;
    using System.Collections.Generic;

    using SYREDOR.Devices.MemoryEntityClasses;
    using SYREDOR.Devices.Structures;
    using SYREDOR.MR902.Old.Structures.JournalStructures;
    using SYREDOR.MR902.Old.Structures.OscillogramStruct;

    public class OscJournalLoader
    {
        /// <summary>
        /// Запись журнала осциллографа
        /// </summary>
        private readonly MemoryEntity<OscJournalStruct> _oscJournal;

        /// <summary>
        /// Обновление журнала осциллографа
        /// </summary>
        private readonly MemoryEntity<JournalRefreshStruct> _refreshOscJournal;

        /// <summary>
        /// Настойки осцилографа
        /// </summary>
        private readonly MemoryEntity<OscOptionsStruct> _oscOptions;

        /// <summary>
        /// Записи журнала
        /// </summary>
        private readonly List<OscJournalStruct> _oscRecords;

        /// <summary>
        /// Номер текущей записи
        /// </summary>
        private int _recordNumber;

        /// <summary>
        /// Конструктор
        /// </summary>
        public OscJournalLoader(
            MemoryEntity<OscJournalStruct> oscJournal,
            MemoryEntity<JournalRefreshStruct> refreshOscJournal,
            MemoryEntity<OscOptionsStruct> oscOptions)
        {
            this._oscRecords = new List<OscJournalStruct>();

            this._oscOptions = oscOptions;
            // The options read also stays available through OscSizeOptions.
            this._oscOptions.AllReadOk += this.RefreshJournal;
            this._oscOptions.AllReadFail += HandlerHelper.CreateReadArrayHandler(this.FailReadOscJournal);

            this._refreshOscJournal = refreshOscJournal;
            // The journal read begins only after the refresh write succeeds.
            this._refreshOscJournal.AllWriteOk += HandlerHelper.CreateReadArrayHandler(this.StartReadOscJournal);
            this._refreshOscJournal.AllWriteFail += HandlerHelper.CreateReadArrayHandler(this.FailReadOscJournal);

            this._oscJournal = oscJournal;
            this._oscJournal.AllReadOk += HandlerHelper.CreateReadArrayHandler(this.ReadRecord);
            this._oscJournal.AllReadFail += HandlerHelper.CreateReadArrayHandler(this.FailReadOscJournal);
        }

        /// <summary>
        /// Номер текущей записи
        /// </summary>
        public int RecordNumber { get => this._recordNumber; }

        /// <summary>
        /// Записи журнала
        /// </summary>
        public List<OscJournalStruct> OscRecords { get => _oscRecords; }

        /// <summary>
        /// Настойки осцилографа
        /// </summary>
        public OscOptionsStruct OscSizeOptions
        {
            get
            {
                return this._oscOptions.Value;
            }
        }

        public event Action ReadRecordOk;

        public event Action ReadJournalFail;

        public event Action AllJournalReadOk;

        /// <summary>
        /// Ошибка чтения журнала
        /// </summary>
        private void FailReadOscJournal()
        {
            this.ReadJournalFail?.Invoke();
        }

        /// <summary>
        /// Старт чтения журнала
        /// </summary>
        private void StartReadOscJournal()
        {
            // Numbering restarts on every read, but the record list is not cleared here; Reset
            // does that.
            this._recordNumber = 0;
            // Reads until an empty record; the read handler runs each time a read completes.
            this._oscJournal.LoadStructCycleWhile(a => a.IsEmpty);
        }

        /// <summary>
        /// Запись журнала
        /// </summary>
        public object[] Record { get => this._oscJournal.Value.GetRecord; }

        /// <summary>
        /// Чтение записи журнала
        /// </summary>
        private void ReadRecord()
        {
            if (!this._oscJournal.Value.IsEmpty)
            {
                // The static RecordIndex is set to the number of records already stored before the
                // clone is taken.
                OscJournalStruct.RecordIndex = this.RecordNumber;
                _oscRecords.Add(this._oscJournal.Value.Clone<OscJournalStruct>());
                this._recordNumber = this.RecordNumber + 1;
                this.ReadRecordOk?.Invoke();
            }
            else
            {
                
                // An empty record ends the journal and is not added.
                this.AllJournalReadOk?.Invoke();
            }
        }

        /// <summary>
        /// Очистка событий
        /// </summary>
        public void ClearEvents()
        {
            // Mirrors the subscriptions made in the constructor.
            this._oscOptions.AllReadOk -= this.RefreshJournal;
            this._oscOptions.AllReadFail -= HandlerHelper.CreateReadArrayHandler(this.FailReadOscJournal);

            this._refreshOscJournal.AllWriteOk -= HandlerHelper.CreateReadArrayHandler(this.StartReadOscJournal);
            this._refreshOscJournal.AllWriteFail -= HandlerHelper.CreateReadArrayHandler(this.FailReadOscJournal);

            this._oscJournal.AllReadOk -= HandlerHelper.CreateReadArrayHandler(this.ReadRecord);
            this._oscJournal.AllReadFail -= HandlerHelper.CreateReadArrayHandler(this.FailReadOscJournal);
        }

        /// <summary>
        /// Second step of the chain; a successful write leads to StartReadOscJournal.
        /// </summary>
        private void RefreshJournal(object sender) => this._refreshOscJournal.SaveStruct();

        public void StartReadJournal()
        {
            // Entry point; progress and results arrive only through the events.
            this._oscOptions.LoadStruct();
        }

        internal void Reset()
        {
            // The record counter is reset only when the next read starts.
            this._oscRecords.Clear();
        }
    }
}
