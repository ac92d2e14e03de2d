/*
 * Reads the alarm journal from the device as a chain of asynchronous steps. StartRead writes a
 * record index to the one-word index entity, and a successful write loads the record entity. A
 * successful load appends what was read and writes the next index, so the cycle repeats. It stops
 * with AllJournalReadOk once a load returns no records, and any failed read or index write raises
 * ReadJournalFail. Each constructor picks one record entity: a bulk entity holding many records
 * per read, or a single-record entity, in a pre-3.05 or 3.05 layout.
 */
using System;
using System.Collections.Generic;
using SYREDOR.Devices;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Devices.Structures;
using SYREDOR.MR7.AlarmJournal.Structures;

namespace SYREDOR.MR7.AlarmJournal
{
    public class AlarmJournalLoader
    {
        private readonly MemoryEntity<AllAlarmJournalStruct> _allJournalRecords;
        private readonly MemoryEntity<AllAlarmJournalStructV305> _allJournalRecordsV305;
        private readonly MemoryEntity<AlarmJournalRecordStruct> _alarmJournalStruct;
        private readonly MemoryEntity<AlarmJournalRecordStructV305> _alarmJournalStructV305;
        /// <summary>
        /// One-word entity whose written value tells the device which record to expose next; its
        /// write completion drives the next load.
        /// </summary>
        private readonly MemoryEntity<OneWordStruct> _saveIndex;
        /// <summary>
        /// Count of records collected since StartRead, which is also the next index written to the
        /// device.
        /// </summary>
        private int _recordNumber;

        /// <summary>
        /// Все записи прочитаны
        /// </summary>
        public event Action AllJournalReadOk;
        /// <summary>
        /// Ошибка чтения журнала аварий
        /// </summary>
        public event Action ReadJournalFail;
        /// <summary>
        /// Список сообщений для журнала аварий
        /// </summary>
        public List<string> MessagesList { get; set; }
        /// <summary>
        /// Список записей журнала аварий
        /// </summary>
        public List<AlarmJournalRecordStruct> JournalRecords { get; }
        /// <summary>
        /// Список записей журнала аварий v3.05
        /// </summary>
        public List<AlarmJournalRecordStructV305> JournalRecordsV305 { get; }

        /// <summary>
        /// Only JournalRecords is created here, so JournalRecordsV305 stays null for a loader built
        /// this way. The bulk entity is used when it is not null; otherwise alarmJournalStruct is
        /// subscribed directly and must not be null. saveIndex is always dereferenced.
        /// </summary>
        public AlarmJournalLoader(MemoryEntity<AllAlarmJournalStruct> allJournalRecords, MemoryEntity<AlarmJournalRecordStruct> alarmJournalStruct, MemoryEntity<OneWordStruct> saveIndex)
        {
            JournalRecords = new List<AlarmJournalRecordStruct>();
            if (allJournalRecords != null)
            {
                this._allJournalRecords = allJournalRecords;
                this._allJournalRecords.AllReadOk += HandlerHelper.CreateReadArrayHandler(ReadRecords);
                this._allJournalRecords.AllReadFail += HandlerHelper.CreateReadArrayHandler(FailReadOscJournal);
            }
            else
            {
                this._alarmJournalStruct = alarmJournalStruct;
                this._alarmJournalStruct.AllReadOk += HandlerHelper.CreateReadArrayHandler(ReadRecords);
                this._alarmJournalStruct.AllReadFail += HandlerHelper.CreateReadArrayHandler(FailReadOscJournal);
            }
            this._saveIndex = saveIndex;
            // This subscription links the index write to the next record load.
            this._saveIndex.AllWriteOk += HandlerHelper.CreateReadArrayHandler(LoadStruct);
            this._saveIndex.AllWriteFail += HandlerHelper.CreateReadArrayHandler(FailReadOscJournal);
        }

        /// <summary>
        /// Mirror of the other constructor for the 3.05 layouts; only JournalRecordsV305 is
        /// created, and JournalRecords stays null.
        /// </summary>
        public AlarmJournalLoader(MemoryEntity<AllAlarmJournalStructV305> allJournalRecords,MemoryEntity<AlarmJournalRecordStructV305> alarmJournalStruct, MemoryEntity<OneWordStruct> saveIndex)
        {
            JournalRecordsV305 = new List<AlarmJournalRecordStructV305>();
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
            this._saveIndex.AllWriteOk += HandlerHelper.CreateReadArrayHandler(LoadStruct);
            this._saveIndex.AllWriteFail += HandlerHelper.CreateReadArrayHandler(FailReadOscJournal);
        }
        /// <summary>
        /// Only the entity chosen by the constructor is non-null, so one load is started per index
        /// write.
        /// </summary>
        private void LoadStruct()
        {
            _allJournalRecords?.LoadStruct();
            this._allJournalRecordsV305?.LoadStruct();
            _alarmJournalStruct?.LoadStruct();
            this._alarmJournalStructV305?.LoadStruct();
        }
        /// <summary>
        /// Shared by read and write failures, so both end the cycle with ReadJournalFail.
        /// </summary>
        private void FailReadOscJournal()
        {
            this.ReadJournalFail?.Invoke();
        }
        private void ReadRecords()
        {
            // The record layout is chosen by the configured device version, not by which
            // constructor was used.
            if (Configuration.StringsConfig.DeviceVersion < 3.05)
            {
                if (this._allJournalRecords != null)
                {
                    // A bulk read with zero records ends the journal. For example, batches of 10
                    // and then 0 write indices 10 and 20, then raise AllJournalReadOk with 20
                    // records.
                    if (_allJournalRecords.Value.AllJournalRecords.Count != 0)
                    {
                        this._recordNumber += this._allJournalRecords.Value.AllJournalRecords.Count;
                        this.JournalRecords.AddRange(_allJournalRecords.Value.AllJournalRecords);
                        this.SaveIndex();
                    }
                    else
                    {
                        this.AllJournalReadOk?.Invoke();
                    }
                }
                else
                {
                    // In single-record mode an empty record marks the end, and each non-empty one
                    // advances the index by one.
                    if (!this._alarmJournalStruct.Value.IsEmpty)
                    {
                        this._recordNumber++;
                        // A clone of the value is stored rather than Value itself, which is
                        // reloaded on the next cycle.
                        AlarmJournalRecordStruct record = this._alarmJournalStruct.Value.Clone<AlarmJournalRecordStruct>();
                        this.JournalRecords.Add(record);
                        this.SaveIndex();
                    }
                    else
                    {
                        this.AllJournalReadOk?.Invoke();
                    }
                }
            }
            else
            {
                if (this._allJournalRecordsV305 != null)
                {
                    if (_allJournalRecordsV305.Value.AllJournalRecords.Count != 0)
                    {
                        this._recordNumber += this._allJournalRecordsV305.Value.AllJournalRecords.Count;
                        this.JournalRecordsV305.AddRange(_allJournalRecordsV305.Value.AllJournalRecords);
                        this.SaveIndex();
                    }
                    else
                    {
                        this.AllJournalReadOk?.Invoke();
                    }
                }
                else
                {
                    if (!this._alarmJournalStructV305.Value.IsEmpty)
                    {
                        this._recordNumber++;
                        AlarmJournalRecordStructV305 record = this._alarmJournalStructV305.Value.Clone<AlarmJournalRecordStructV305>();
                        this.JournalRecordsV305.Add(record);
                        this.SaveIndex();
                    }
                    else
                    {
                        this.AllJournalReadOk?.Invoke();
                    }
                }
            }
        }

        private void SaveIndex()
        {
            // The cast keeps only the low 16 bits, so the index wraps past 65535 records.
            this._saveIndex.Value.Word = (ushort) this._recordNumber;
            // Completion is reported through AllWriteOk or AllWriteFail, which call LoadStruct or
            // FailReadOscJournal.
            this._saveIndex.SaveStruct6();
        }

        /// <summary>
        /// Starts the chain at record 0; earlier records stay in the lists until Clear is called.
        /// </summary>
        public void StartRead()
        {
            this._recordNumber = 0;
            this.SaveIndex();
        }

        /// <summary>
        /// Drops pending queries and unsubscribes the entities that match the configured version,
        /// plus the index entity, so no further steps of the chain run.
        /// </summary>
        public void ClearEvents()
        {
            if (Configuration.StringsConfig.DeviceVersion < 3.05)
            {
                if (this._allJournalRecords != null)
                {
                    this._allJournalRecords.RemoveStructQueries();
                    this._allJournalRecords.AllReadOk -=
                        HandlerHelper.CreateReadArrayHandler(ReadRecords);
                    this._allJournalRecords.AllReadFail -=
                        HandlerHelper.CreateReadArrayHandler(FailReadOscJournal);
                }
                if (this._alarmJournalStruct != null)
                {
                    this._alarmJournalStruct.RemoveStructQueries();
                    this._alarmJournalStruct.AllReadOk -= HandlerHelper.CreateReadArrayHandler(this.ReadRecords);
                    this._alarmJournalStruct.AllReadFail -=
                        HandlerHelper.CreateReadArrayHandler(this.FailReadOscJournal);
                }
            }
            else
            {
                if (this._allJournalRecordsV305 != null)
                {
                    this._allJournalRecordsV305.RemoveStructQueries();
                    this._allJournalRecordsV305.AllReadOk -=
                        HandlerHelper.CreateReadArrayHandler(ReadRecords);
                    this._allJournalRecordsV305.AllReadFail -=
                        HandlerHelper.CreateReadArrayHandler(FailReadOscJournal);
                }
                if (this._alarmJournalStructV305 != null)
                {
                    this._alarmJournalStructV305.RemoveStructQueries();
                    this._alarmJournalStructV305.AllReadOk -= HandlerHelper.CreateReadArrayHandler(this.ReadRecords);
                    this._alarmJournalStructV305.AllReadFail -=
                        HandlerHelper.CreateReadArrayHandler(this.FailReadOscJournal);
                }
            }
            this._saveIndex.RemoveStructQueries();
            this._saveIndex.AllWriteOk -= HandlerHelper.CreateReadArrayHandler(this.LoadStruct);
            this._saveIndex.AllWriteFail -= HandlerHelper.CreateReadArrayHandler(this.FailReadOscJournal);
        }

        /// <summary>
        /// Null-conditional because each constructor creates only one of the two lists.
        /// </summary>
        internal void Clear()
        {
            this.JournalRecords?.Clear();
            this.JournalRecordsV305?.Clear();
        }
    }
}
