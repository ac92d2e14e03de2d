/*
 * Reads and writes an MR700 relay's settings through the shared MB query queue, stores all setting
 * slots in an XML file, and routes finished queries to slots, editors and events. Each query name
 * is a prefix plus DeviceNumber, and mb_CompleteExchange tests those same names, so the name used
 * when a request is issued must equal the one tested in the handler. Serialize first copies editor
 * objects such as OutputRele and TokDefensesMain into the raw slot buffers and then writes every
 * slot; Deserialize reads the slots back and rebuilds those editors from them. Journals are read
 * one record per query, and each completion issues the next until an empty record, the record
 * limit or a stop flag ends it. The handler's dispatch runs only for versions below 2; the nested
 * Mr700DeviceV2 holds memory entities, of which DateTime and OldJA are exposed here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using SYREDOR.Devices;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.FreeLogicStructures;
using SYREDOR.Forms;
using SYREDOR.Forms.Properties;
using SYREDOR.Interfaces;
using SYREDOR.MR700.BSBGL;
using SYREDOR.MR700.NewOsc;
using SYREDOR.MR700.OldOsc;
using SYREDOR.MR700.Version1.AlarmJournal.Structures;
using SYREDOR.MR700.Version2.AlarmJournal;
using SYREDOR.MR700.Version2.AlarmJournal.Structures;
using SYREDOR.MR700.Version2.Configuration;
using SYREDOR.MR700.Version2.Configuration.Structures.MeasuringTransformer;
using SYREDOR.MR700.Version2.Measuring;
using SYREDOR.MR700.Version2.Measuring.Structures;
using SYREDOR.MR700.Version2.SystemJournal;
using SYREDOR.MR700.Version2.SystemJournal.Structures;
using SYREDOR.MBServer;
using Unicon.Common.Connection;
using Unicon.Common.Connection.Queries;


namespace SYREDOR.MR700
{
    public partial class MR700 : Device, IDeviceView
    {
        /// <summary>
        /// Merges the relay and indicator editors into _outputSignals before writing the slot:
        /// relays fill words 64–79, and indicators fill the 16 words that start at
        /// OUTPUTLOGIC_BITS_CNT. Each merge happens only when its list holds exactly 8 entries;
        /// otherwise those words keep what the slot already held, yet the whole slot is still
        /// written. The result comes back as "SaveOutputSignals"+DeviceNumber, and the handler
        /// raises OutputSignalsSaveOK or OutputSignalsSaveFail for it.
        /// </summary>
        public void SaveOutputSignals()
        {
            if (8 == OutputRele.Count)
            {
                // Example: OutputRele.ToUshort()[0..15] lands in _outputSignals.Value[64..79].
                // ConstrainedCopy throws, and leaves the target unchanged, if either array is too
                // short.
                Array.ConstrainedCopy(OutputRele.ToUshort(), 0, _outputSignals.Value, 64, 16);
            }

            if (8 == OutputIndicator.Count)
            {
                Array.ConstrainedCopy(OutputIndicator.ToUshort(), 0, _outputSignals.Value, OUTPUTLOGIC_BITS_CNT, 16);
            }

            SaveSlot(this.DeviceNumber, _outputSignals, "SaveOutputSignals" + this.DeviceNumber, this);
        }

        /// <summary>
        /// Writes two slots with two separate queries, and the handler reports each one on its own
        /// through the InputSignalsSave* and KonfCountSave* events, so a caller waiting on one is
        /// not told about the other.
        /// </summary>
        public void SaveInputSignals()
        {
            this.SaveSlot(this.DeviceNumber, _inputSignals, "SaveInputSignals" + this.DeviceNumber, this);
            this.SaveSlot(this.DeviceNumber, _konfCount, "SaveKonfCount" + this.DeviceNumber, this);
        }

        public void CrushOsc()
        {
            // The query name is a fixed text without DeviceNumber, and the handler below tests no
            // such name, so this write raises no save event of its own; base.mb_CompleteExchange
            // still receives it.
            SaveSlot6(this.DeviceNumber, _oscCrush, "Сброс осциллограммы - Осциллограмм нет", this);
        }

        /// <summary>
        /// Удаляет запрос на чтение диагностики
        /// </summary>
        public void RemoveDiagnostic()
        {
            // The key is the prefix plus DeviceNumber, the same string the handler matches to
            // raise DiagnosticLoadOk and DiagnosticLoadFail; any other spelling would name a
            // different query.
            MB.RemoveQuery("LoadDiagnostic" + this.DeviceNumber);
        }

        /// <summary>
        /// Удаляет запрос на чтение аналоговых сигналов
        /// </summary>
        public void RemoveAnalogSignals()
        {
            // Same key as the handler's LoadAnalogSignals branch, which raises AnalogSignalsLoadOK
            // and AnalogSignalsLoadFail.
            MB.RemoveQuery("LoadAnalogSignals" + this.DeviceNumber);
        }

        /// <summary>
        /// Возобнавляет запрос на чтение диагностики
        /// </summary>
        public void MakeDiagnosticQuick()
        {
            // The Quick and Slow methods differ only in calling MakeQueryQuick or MakeQuerySlow on
            // the same name, so the query keeps the same handler branch while its mode changes.
            this.MakeQueryQuick("LoadDiagnostic" + this.DeviceNumber);
        }

        /// <summary>
        /// Возобнавляет запрос на чтение аналоговых сигналов
        /// </summary>
        public void MakeAnalogSignalsQuick()
        {
            this.MakeQueryQuick("LoadAnalogSignals" + this.DeviceNumber);
        }

        /// <summary>
        /// Возобнавляет запрос на чтение диагностики
        /// </summary>
        public void MakeDiagnosticSlow()
        {
            this.MakeQuerySlow("LoadDiagnostic" + this.DeviceNumber);
        }

        /// <summary>
        /// Возобнавляет запрос на чтение аналоговых сигналов
        /// </summary>
        public void MakeAnalogSignalsSlow()
        {
            this.MakeQuerySlow("LoadAnalogSignals" + this.DeviceNumber);
        }

        /// <summary>
        /// Удаляет запрос на чтение времени
        /// </summary>
        public void RemoveDateTime()
        {
            MB.RemoveQuery("LoadDateTime" + this.DeviceNumber);
        }

        /// <summary>
        /// Возобнавляет запрос на чтение времени
        /// </summary>
        public void MakeDateTimeQuick()
        {
            this.MakeQueryQuick("LoadDateTime" + this.DeviceNumber);
        }

        /// <summary>
        /// Возобнавляет запрос на чтение времени
        /// </summary>
        public void MakeDateTimeSlow()
        {
            this.MakeQuerySlow("LoadDateTime" + this.DeviceNumber);
        }

        /// <summary>
        /// Приостанавливает запрос на чтение времени
        /// </summary>
        public void SuspendDateTime(bool suspend)
        {
            // The flag is passed through unchanged, so one method serves both to suspend and to
            // resume the date-time query.
            MB.SuspendQuery("LoadDateTime" + this.DeviceNumber, suspend);
        }

        /// <summary>
        /// Приостанавливает запрос на чтение системного журнала
        /// </summary>
        public void SuspendSystemJournal(bool suspend)
        {
            // There is one query per journal record, named LoadSJRecord<index>_<DeviceNumber>, so
            // the pattern with (\d+) collects the record queries issued for this device, and each
            // one gets the same flag.
            List<Query> queries = MB.GetQueryByExpression("LoadSJRecord(\\d+)_" + this.DeviceNumber);
            for (int i = 0; i < queries.Count; i++)
            {
                MB.SuspendQuery(queries[i].name, suspend);
            }
        }

        /// <summary>
        /// Приостанавливает запрос на чтение журнала аварий
        /// </summary>
        public void SuspendAlarmJournal(bool suspend)
        {
            // Alarm records follow the same naming, LoadALRecord<index>_<DeviceNumber>, and are
            // handled like the system journal above.
            List<Query> queries = MB.GetQueryByExpression("LoadALRecord(\\d+)_" + this.DeviceNumber);
            for (int i = 0; i < queries.Count; i++)
            {
                MB.SuspendQuery(queries[i].name, suspend);
            }
        }
        /// <summary>
        /// Удаляет журнал аварий
        /// </summary>
        public void RemoveAlarmJournal()
        {
            List<Query> queries = MB.GetQueryByExpression("LoadALRecord(\\d+)_" + this.DeviceNumber);
            for (int i = 0; i < queries.Count; i++)
            {
                MB.RemoveQuery(queries[i].name);
            }
            // The handler checks this flag before it issues the next record: while the flag is
            // set, a record that completes raises AlarmJournalLoadOk instead of loading index+1.
            // LoadAlarmJournal clears it again.
            this._stopAlarmJournal = true;
        }

        /// <summary>
        /// Удаляет системный журнал
        /// </summary>
        public void RemoveSystemJournal()
        {
            List<Query> queries = MB.GetQueryByExpression("LoadSJRecord(\\d+)_" + this.DeviceNumber);
            for (int i = 0; i < queries.Count; i++)
            {
                MB.RemoveQuery(queries[i].name);
            }
            // Same role as _stopAlarmJournal: while it is set, a completed system record ends with
            // SystemJournalLoadOk and issues no further record.
            this._stopSystemJournal = true;
        }

        /// <summary>
        /// Сохраняет настройку дата время
        /// </summary>
        public void SaveDateTime()
        {
            SaveSlot(this.DeviceNumber, _datetime, "SaveDateTime" + this.DeviceNumber, this);
        }

        /// <summary>
        /// Читает системный журнал
        /// </summary>
        public void LoadSystemJournal()
        {
            // Only record 0 is requested here; the handler issues records 1, 2 and so on, one at a
            // time. Clearing the flag lets a journal that was stopped earlier be read again.
            LoadSlot(this.DeviceNumber, _systemJournal[0], "LoadSJRecord0_" + this.DeviceNumber, this);
            this._stopSystemJournal = false;
        }

        /// <summary>
        /// Читает журнал аварий
        /// </summary>
        public void LoadAlarmJournal()
        {
            // The input-signal request is issued before record 0 of the journal. The two run as
            // separate queries, and this method does not wait for the first one to finish.
            if (!_inputSignals.Loaded)
            {
                this.LoadInputSignals();
            }
            this._stopAlarmJournal = false;
            this.LoadSlot(
                this.DeviceNumber,
                _alarmJournal[0],
                "LoadALRecord0_" + this.DeviceNumber,
                this);
        }

        /// <summary>
        /// Reads a file written by Serialize: each slot comes from the element of the same name
        /// under МР700_уставки, is decoded from Base64 and is turned into words. An XML parse
        /// error, or a missing slot element (SelectSingleNode returns null, so InnerText throws
        /// NullReferenceException), becomes a FileLoadException. Invalid Base64 throws a
        /// FormatException, which is not converted. Slots are replaced one at a time, so a failure
        /// partway leaves the earlier slots already replaced and the editors untouched.
        /// </summary>
        public void Deserialize(string binFileName)
        {
            var doc = new XmlDocument();
            try
            {
                doc.Load(binFileName);
            }
            catch (XmlException)
            {
                // Only XML parse errors are turned into FileLoadException here; a missing or
                // unreadable file surfaces as the exception that XmlDocument.Load throws.
                throw new FileLoadException("Файл уставок МР700 поврежден", binFileName);
            }
            try
            {
                this.DeserializeSlot(doc, "/МР700_уставки/Версия", _infoSlot);
                this.DeserializeSlot(doc, "/МР700_уставки/Дата_время", _datetime);
                this.DeserializeSlot(doc, "/МР700_уставки/Входные_сигналы", _inputSignals);
                this.DeserializeSlot(doc, "/МР700_уставки/Выходные_сигналы", _outputSignals);
                this.DeserializeSlot(doc, "/МР700_уставки/Диагностика", _diagnostic);
                this.DeserializeSlot(doc, "/МР700_уставки/Защиты_двигателя", _engineDefenses);
                this.DeserializeSlot(doc, "/МР700_уставки/Защиты_внешние", _externalDefenses);
                this.DeserializeSlot(doc, "/МР700_уставки/Защиты_токовые_основные", _tokDefensesMain);
                this.DeserializeSlot(doc, "/МР700_уставки/Защиты_токовые_резервные", _tokDefensesReserve);
                this.DeserializeSlot(doc, "/МР700_уставки/Защиты_токовые2_основные", _tokDefenses2Main);
                this.DeserializeSlot(doc, "/МР700_уставки/Защиты_токовые2_резервные", _tokDefenses2Reserve);
                this.DeserializeSlot(doc, "/МР700_уставки/Защиты_напряжения_основные", _voltageDefensesMain);
                this.DeserializeSlot(doc, "/МР700_уставки/Защиты_напряжения_резервные", _voltageDefensesReserve);
                this.DeserializeSlot(doc, "/МР700_уставки/Автоматика", _automaticsPage);
                // _bits is assigned through out, so even a missing element replaces it with 8
                // cleared bits and does not fail the load.
                this.DeserializeBit(doc, "/МР700_уставки/Автоматика_разрешение_запуска", out _bits);
                this.DeserializeSlot(doc, "/МР700_уставки/Защиты_частоты_основные", _frequenceDefensesMain);
                this.DeserializeSlot(doc, "/МР700_уставки/Защиты_частоты_резервные", _frequenceDefensesReserve);
                this.DeserializeSlot(doc, "/МР700_уставки/Конфигурация_осциллографа", _konfCount);
            }
            catch (NullReferenceException)
            {
                throw new FileLoadException("Файл уставок МР700 поврежден", binFileName);
            }

            // The editors are rebuilt only after every slot has been read, so they always receive
            // a complete set of slots from one file.
            this.ExternalDefenses.SetBuffer(this._externalDefenses.Value);
            // The reserve current editor takes both current slots as one buffer. Example: with
            // sizes 64 and 16, which are the counts Serialize copies back, buf has 80 words, with
            // 0–63 from the first slot and 64–79 from the second.
            ushort[] buf = new ushort[_tokDefensesReserve.Size + _tokDefenses2Reserve.Size];
            Array.ConstrainedCopy(this._tokDefensesReserve.Value, 0, buf, 0, (int)this._tokDefensesReserve.Size);
            // The whole second block follows the first, as on load from the device.
            Array.ConstrainedCopy(this._tokDefenses2Reserve.Value, 0, buf, (int)this._tokDefensesReserve.Size, this._tokDefenses2Reserve.Size);
            this.TokDefensesReserve.SetBuffer(buf);
           // buf is given a new array for the main group, so the array already handed to
           // TokDefensesReserve is not written again here.
           buf = new ushort[_tokDefensesMain.Size + _tokDefenses2Main.Size];
            Array.ConstrainedCopy(_tokDefensesMain.Value, 0, buf, 0, (int)_tokDefensesMain.Size);
            // Same as the reserve group: the whole of _tokDefenses2Main follows the main block.
            Array.ConstrainedCopy(_tokDefenses2Main.Value, 0, buf, (int)_tokDefensesMain.Size, _tokDefenses2Main.Size);
            this.TokDefensesMain.SetBuffer(buf);
            this.VoltageDefensesMain.SetBuffer(this._voltageDefensesMain.Value);
            this.VoltageDefensesReserve.SetBuffer(this._voltageDefensesReserve.Value);
            this.EngineDefenses.SetBuffer(this._engineDefenses.Value);
            // Relays and indicators are cut back out of _outputSignals at the same offsets that
            // SaveOutputSignals and Serialize write them to: words 64–79 and the 16 words from
            // OUTPUTLOGIC_BITS_CNT.
            ushort[] outputOut = new ushort[16];
            Array.ConstrainedCopy(this._outputSignals.Value, 64, outputOut, 0, 16);
            this.OutputRele.SetBuffer(outputOut);
            ushort[] outLed = new ushort[16];
            Array.ConstrainedCopy(this._outputSignals.Value, OUTPUTLOGIC_BITS_CNT, outLed, 0, 16);
            OutputIndicator.SetBuffer(outLed);
            this.FrequenceDefensesMain.SetBuffer(this._frequenceDefensesMain.Value);
            this.FrequenceDefensesReserve.SetBuffer(this._frequenceDefensesReserve.Value);
        }

        /// <summary>
        /// Any exception, such as a missing node or text that Common.StringToBits rejects, yields a
        /// BitArray of 8 false bits, so this element never makes Deserialize fail.
        /// </summary>
        private void DeserializeBit(XmlDocument doc, string nodePath, out BitArray Bits)
        {
            try
            {
                Bits = Common.StringToBits(doc.SelectSingleNode(nodePath).InnerText);
            }
            catch (Exception)
            {
                Bits = new BitArray(8);
            }
        }

        /// <summary>
        /// Assigns slot.Value the words that Common.TOWORDS makes from the Base64 bytes; the slot's
        /// earlier words are not merged in. A missing node throws a NullReferenceException, which
        /// Deserialize turns into a FileLoadException.
        /// </summary>
        private void DeserializeSlot(XmlDocument doc, string nodePath, slot slot)
        {
            slot.Value = Common.TOWORDS(Convert.FromBase64String(doc.SelectSingleNode(nodePath).InnerText), true);
        }

        /// <summary>
        /// Builds a document whose root is МР700_уставки, with one child per slot under the same
        /// names that Deserialize reads, and saves it to binFileName. Edited values live in the
        /// editor objects, so they are copied into the slot buffers first; without that step the
        /// file would hold the words last loaded from the device or from a file. Each copy has a
        /// fixed count starting at word 0, for example 19 words for engine defenses and 48 for
        /// external defenses.
        /// </summary>
        public void Serialize(string binFileName)
        {
            var doc = new XmlDocument();
            doc.AppendChild(doc.CreateElement("МР700_уставки"));
            Array.ConstrainedCopy(this.EngineDefenses.ToUshort(), 0, this._engineDefenses.Value, 0, 19);
            Array.ConstrainedCopy(this.ExternalDefenses.ToUshort(), 0, this._externalDefenses.Value, 0, 48);
            Array.ConstrainedCopy(this.FrequenceDefensesMain.ToUshort(), 0, this._frequenceDefensesMain.Value, 0, ALARMJOURNAL_RECORD_CNT);
            Array.ConstrainedCopy(this.FrequenceDefensesReserve.ToUshort(), 0, this._frequenceDefensesReserve.Value, 0, ALARMJOURNAL_RECORD_CNT);
            Array.ConstrainedCopy(this.OutputRele.ToUshort(), 0, this._outputSignals.Value, 64, 16);
            Array.ConstrainedCopy(this.OutputIndicator.ToUshort(), 0, this._outputSignals.Value, OUTPUTLOGIC_BITS_CNT, 16);
            // The current editors split back into two slots each: the first 64 words come from
            // ToUshort1 and the next 16 from ToUshort2. This reverses the joining done in
            // Deserialize.
            Array.ConstrainedCopy(this.TokDefensesMain.ToUshort1(), 0, this._tokDefensesMain.Value, 0, 64);
            Array.ConstrainedCopy(this.TokDefensesMain.ToUshort2(), 0, this._tokDefenses2Main.Value, 0, 16);
            Array.ConstrainedCopy(this.TokDefensesReserve.ToUshort1(), 0, this._tokDefensesReserve.Value, 0, 64);
            Array.ConstrainedCopy(this.TokDefensesReserve.ToUshort2(), 0, this._tokDefenses2Reserve.Value, 0, 16);
            Array.ConstrainedCopy(this.VoltageDefensesMain.ToUshort(), 0, this._voltageDefensesMain.Value, 0, 64);
            Array.ConstrainedCopy(this.VoltageDefensesReserve.ToUshort(), 0, this._voltageDefensesReserve.Value, 0, 64);
            // The element order follows Deserialize's paths, but those XPath lookups find each
            // element by name, so the order is not what makes reading work.
            this.SerializeSlot(doc, "Версия", _infoSlot);
            this.SerializeSlot(doc, "Дата_время", _datetime);
            this.SerializeSlot(doc, "Входные_сигналы", _inputSignals);
            this.SerializeSlot(doc, "Выходные_сигналы", _outputSignals);
            this.SerializeSlot(doc, "Диагностика", _diagnostic);
            this.SerializeSlot(doc, "Защиты_двигателя", _engineDefenses);
            this.SerializeSlot(doc, "Защиты_внешние", _externalDefenses);
            this.SerializeSlot(doc, "Защиты_токовые_основные", _tokDefensesMain);
            this.SerializeSlot(doc, "Защиты_токовые_резервные", _tokDefensesReserve);
            this.SerializeSlot(doc, "Защиты_токовые2_основные", _tokDefenses2Main);
            this.SerializeSlot(doc, "Защиты_токовые2_резервные", _tokDefenses2Reserve);
            this.SerializeSlot(doc, "Защиты_напряжения_основные", _voltageDefensesMain);
            this.SerializeSlot(doc, "Защиты_напряжения_резервные", _voltageDefensesReserve);
            this.SerializeSlot(doc, "Автоматика", _automaticsPage);
            this.SerializeBits(doc, "Автоматика_разрешение_запуска", this._bits);
            this.SerializeSlot(doc, "Защиты_частоты_основные", _frequenceDefensesMain);
            this.SerializeSlot(doc, "Защиты_частоты_резервные", _frequenceDefensesReserve);
            this.SerializeSlot(doc, "Конфигурация_осциллографа", _konfCount);
            // XmlDocument.Save overwrites any existing file at that path.
            doc.Save(binFileName);
        }

        /// <summary>
        /// Stores the start-permission bits as the text that Common.BitsToString makes;
        /// DeserializeBit reads it back with Common.StringToBits.
        /// </summary>
        private void SerializeBits(XmlDocument doc, string nodeName, BitArray Bits)
        {
            var element = doc.CreateElement(nodeName);
            element.InnerText = Common.BitsToString(Bits);
            doc.DocumentElement.AppendChild(element);
        }

        /// <summary>
        /// Turns the words into bytes with Common.TOBYTES(…, true) and encodes them as Base64.
        /// Reading passes the same true flag to Common.TOWORDS, which keeps the two directions
        /// paired.
        /// </summary>
        private void SerializeSlot(XmlDocument doc, string nodeName, slot slot)
        {
            var element = doc.CreateElement(nodeName);
            element.InnerText = Convert.ToBase64String(Common.TOBYTES(slot.Value, true));
            doc.DocumentElement.AppendChild(element);
        }

        /// <summary>
        /// The members below serve IDeviceView. XmlIgnore, where present, keeps a member out of
        /// XmlSerializer output, and Browsable(false) hides it from property grids.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Type ClassType => typeof(MR700);


        [XmlIgnore]
        [Browsable(false)]
        public bool ForceShow => false;


        [XmlIgnore]
        [Browsable(false)]
        public Image NodeImage => Resources.mr700;


        [Browsable(false)]
        public string NodeName => "МР700";

        /// <summary>
        /// Returns a new empty array on every get, since the node has no children.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public INodeView[] ChildNodes => new INodeView[] { };

        [XmlIgnore]
        [Browsable(false)]
        public bool Deletable => true;

        /// <summary>
        /// Calls SetBit with 0 and true. The handler below tests no query of this name, so only the
        /// base handler sees its completion.
        /// </summary>
        public void ConfirmConstraint()
        {
            this.SetBit(DeviceNumber, 0, true, "МР700 запрос подтверждения", this);
        }

        /// <summary>
        /// Sets word 0 of _constraintSelector, where true (main group) gives 0 and false gives 1,
        /// then writes the slot. No branch in the handler matches this query name.
        /// </summary>
        public void SelectConstraintGroup(bool mainGroup)
        {
            this._constraintSelector.Value[0] = mainGroup ? (ushort)0 : (ushort)1;
            this.SaveSlot(DeviceNumber, this._constraintSelector, "МР700 №" + DeviceNumber + " переключение группы уставок", this);
        }

        #region [Event handlers]

        /// <summary>
        /// Every MB completion passes through here. The version comes from Info.Version; if the
        /// conversion throws, version stays 0, and the dispatch runs as it would for a device below
        /// version 2. Each branch compares query.name with the name used when the request was
        /// issued. Some branches store the slot only on success, others store it first and let fail
        /// choose the event, and a nonzero fail raises the Fail event.
        /// </summary>
        private void mb_CompleteExchange(object sender, Query query)
        {
            double version = 0;
            try
            {
                version = Common.VersionConverter(this.Info.Version);
            }
            catch (Exception e)
            {
            }

            if (version < 2)
            {
                // With no oscilloscope, the handler unsubscribes itself and returns, so this
                // completion also skips base.mb_CompleteExchange and later completions no longer
                // reach this method.
                if (null == this._oscilloscope)
                {
                    MB.CompleteExchange -= this.mb_CompleteExchange;
                    return;
                }
                this._oscilloscope.OnMbCompleteExchange(sender, query);
                // The reserve frequency settings are updated only on success and raise no event;
                // loading is reported only through the main group's branch.
                if ("LoadFrequenceDefensesReserve" + DeviceNumber == query.name)
                {
                    if (0 == query.fail)
                    {
                        this._frequenceDefensesReserve.Value = Common.TOWORDS(query.readBuffer, true);
                        this.FrequenceDefensesReserve.SetBuffer(this._frequenceDefensesReserve.Value);
                    }
                }
                if ("LoadFrequenceDefensesMain" + DeviceNumber == query.name)
                {
                    // The main group's words are stored before fail is checked, so a failed read
                    // still replaces the slot with what readBuffer converts to; only the event
                    // raised differs.
                    this._frequenceDefensesMain.Value = Common.TOWORDS(query.readBuffer, true);
                    this.FrequenceDefensesMain.SetBuffer(this._frequenceDefensesMain.Value);
                    if (0 == query.fail)
                    {
                        this.FrequenceDefensesLoadOk?.Invoke(this);
                    }
                    else
                    {
                        this.FrequenceDefensesLoadFail?.Invoke(this);
                    }
                }
                if ("SaveFrequenceDefensesMain" + DeviceNumber == query.name)
                {
                    this.Raise(query, this.FrequenceDefensesSaveOk, this.FrequenceDefensesSaveFail);
                }
                if ("LoadEngineDefenses" + DeviceNumber == query.name)
                {
                    if (0 == query.fail)
                    {
                        this._engineDefenses.Value = Common.TOWORDS(query.readBuffer, true);
                        this.EngineDefenses.SetBuffer(this._engineDefenses.Value);
                        this.EngineDefensesLoadOk?.Invoke(this);
                    }
                    else
                    {
                        this.EngineDefensesLoadFail?.Invoke(this);
                    }
                }
                if ("SaveEngineDefenses" + DeviceNumber == query.name)
                {
                    this.Raise(query, this.EngineDefensesSaveOk, this.EngineDefensesSaveFail);
                }
                // As with frequency, the reserve voltage group is updated silently on success, and
                // the main group's branch reports the load.
                if ("LoadVoltageDefensesReserve" + DeviceNumber == query.name)
                {
                    if (0 == query.fail)
                    {
                        this._voltageDefensesReserve.Value = Common.TOWORDS(query.readBuffer, true);
                        this.VoltageDefensesReserve.SetBuffer(this._voltageDefensesReserve.Value);
                    }
                }
                if ("LoadVoltageDefensesMain" + this.DeviceNumber == query.name)
                {
                    this._voltageDefensesMain.Value = Common.TOWORDS(query.readBuffer, true);
                    this.VoltageDefensesMain.SetBuffer(this._voltageDefensesMain.Value);
                    if (0 == query.fail)
                    {
                        this.VoltageDefensesLoadOk?.Invoke(this);
                    }
                    else
                    {
                        this.VoltageDefensesLoadFail?.Invoke(this);
                    }
                }
                if ("SaveVoltageDefensesMain" + this.DeviceNumber == query.name)
                {
                    this.Raise(query, this.VoltageDefensesSaveOk, this.VoltageDefensesSaveFail);
                }
                // The second current blocks are only stored here. They reach the editors when the
                // matching first-block query completes and joins both slots.
                if ("LoadTokDefensesMain2" + this.DeviceNumber == query.name)
                {
                    if (0 == query.fail)
                    {
                        this._tokDefenses2Main.Value = Common.TOWORDS(query.readBuffer, true);
                    }
                }
                if ("LoadTokDefensesReserve2" + DeviceNumber == query.name)
                {
                    if (0 == query.fail)
                    {
                        this._tokDefenses2Reserve.Value = Common.TOWORDS(query.readBuffer, true);
                    }
                }
                if ("LoadTokDefensesReserve" + DeviceNumber == query.name)
                {
                    if (0 == query.fail)
                    {
                        ushort[] buf = new ushort[this._tokDefensesReserve.Size + this._tokDefenses2Reserve.Size];
                        this._tokDefensesReserve.Value = Common.TOWORDS(query.readBuffer, true);
                        Array.ConstrainedCopy(this._tokDefensesReserve.Value, 0, buf, 0, (int)this._tokDefensesReserve.Size);
                        // Here the whole of _tokDefenses2Reserve is appended, as in Deserialize.
                        // If LoadTokDefensesReserve2 has not completed yet, the
                        // words of that slot as they stood before are used.
                        Array.ConstrainedCopy(this._tokDefenses2Reserve.Value, 0, buf, (int)this._tokDefensesReserve.Size, (int)this._tokDefenses2Reserve.Size);
                        // The buffer goes to _ctokDefensesReserve, and no load event is raised for
                        // the reserve group; TokDefensesLoadOK comes only from the main branch.
                        this._ctokDefensesReserve.SetBuffer(buf);
                    }
                }
                if ("LoadTokDefensesMain" + DeviceNumber == query.name)
                {
                    if (0 == query.fail)
                    {
                        ushort[] buf = new ushort[this._tokDefensesMain.Size + this._tokDefenses2Main.Size];
                        this._tokDefensesMain.Value = Common.TOWORDS(query.readBuffer, true);
                        Array.ConstrainedCopy(this._tokDefensesMain.Value, 0, buf, 0, (int)this._tokDefensesMain.Size);
                        // If LoadTokDefensesMain2 completes after this, only _tokDefenses2Main
                        // changes; the words already copied into buf and handed to
                        // _ctokDefensesMain stay as they were.
                        Array.ConstrainedCopy(this._tokDefenses2Main.Value, 0, buf, (int)this._tokDefensesMain.Size, (int)this._tokDefenses2Main.Size);

                        this._ctokDefensesMain.SetBuffer(buf);
                        this.TokDefensesLoadOK?.Invoke(this);
                    }
                    else
                    {
                        this.TokDefensesLoadFail?.Invoke(this);
                    }
                }
                if ("SaveTokDefensesMain" + this.DeviceNumber == query.name)
                {
                    this.Raise(query, this.TokDefensesSaveOK, this.TokDefensesSaveFail);
                }
                // Alarm chain, traced: record 0 succeeds and is not empty, so
                // AlarmJournalRecordLoadOk(0) is raised and LoadALRecord1_<n> is issued. When
                // record k is empty, or k+1 reaches ALARMJOURNAL_RECORD_CNT, or _stopAlarmJournal
                // is set, AlarmJournalLoadOk ends the chain. An empty record is still added before
                // the check. A failed record raises AlarmJournalRecordLoadFail and issues nothing
                // further, so the chain stops without AlarmJournalLoadOk.
                if (this.IsIndexQuery(query.name, "LoadALRecord"))
                {
                    int index = this.GetIndex(query.name, "LoadALRecord");
                    if (0 == query.fail)
                    {
                        this._alarmJournalRecords.AddMessage(query.readBuffer);
                        if (this._alarmJournalRecords.IsMessageEmpty(index))
                        {
                            AlarmJournalLoadOk?.Invoke(this);
                        }
                        else
                        {
                            AlarmJournalRecordLoadOk?.Invoke(this, index);
                            index++;
                            if (index < ALARMJOURNAL_RECORD_CNT && !this._stopAlarmJournal)
                            {
                                this.LoadSlot(this.DeviceNumber, this._alarmJournal[index], "LoadALRecord" + index + "_" + this.DeviceNumber, this);
                            }
                            else
                            {
                                AlarmJournalLoadOk?.Invoke(this);
                            }
                        }
                    }
                    else
                    {
                        AlarmJournalRecordLoadFail?.Invoke(this, index);
                    }
                }
                if (this.IsIndexQuery(query.name, "LoadSJRecord"))
                {
                    int index = this.GetIndex(query.name, "LoadSJRecord");
                    if (0 == query.fail)
                    {
                        // Here the return value of AddMessage ends the chain: false raises
                        // SystemJournalLoadOk with the current index, and true reports the record
                        // and moves on. Unlike the alarm journal, this branch passes words from
                        // TOWORDS rather than the raw readBuffer.
                        if (!this._systemJournalRecords.AddMessage(Common.TOWORDS(query.readBuffer, true)))
                        {
                            SystemJournalLoadOk?.Invoke(this, index);
                        }
                        else
                        {
                            SystemJournalRecordLoadOk?.Invoke(this, index);
                            index++;
                            if (index < SYSTEMJOURNAL_RECORD_CNT && !this._stopSystemJournal)
                            {
                                this.LoadSlot(this.DeviceNumber, this._systemJournal[index],
                                    "LoadSJRecord" + index + "_" + DeviceNumber, this);
                            }
                            else
                            {
                                SystemJournalLoadOk?.Invoke(this, index);
                            }
                        }
                    }
                    else
                    {
                        SystemJournalRecordLoadFail?.Invoke(this, index);
                    }
                }
                // As with the voltage main group, the words are applied to _outputRele and
                // _outputIndicator before fail is checked, using words 64–79 and the 16 words from
                // OUTPUTLOGIC_BITS_CNT.
                if (("LoadOutputSignals" + DeviceNumber) == query.name)
                {
                    this._outputSignals.Value = Common.TOWORDS(query.readBuffer, true);
                    ushort[] outputOut = new ushort[16];
                    Array.ConstrainedCopy(this._outputSignals.Value, 64, outputOut, 0, 16);
                    this._outputRele.SetBuffer(outputOut);
                    ushort[] outLed = new ushort[16];
                    Array.ConstrainedCopy(this._outputSignals.Value, OUTPUTLOGIC_BITS_CNT, outLed, 0, 16);
                    this._outputIndicator.SetBuffer(outLed);
                    if (0 == query.fail)
                    {
                        this.OutputSignalsLoadOK?.Invoke(this);
                    }
                    else
                    {
                        this.OutputSignalsLoadFail?.Invoke(this);
                    }
                }
                if ("SaveOutputSignals" + this.DeviceNumber == query.name)
                {
                    this.Raise(query, this.OutputSignalsSaveOK, this.OutputSignalsSaveFail);
                }
                if (("LoadExternalDefenses" + DeviceNumber) == query.name)
                {
                    this._externalDefenses.Value = Common.TOWORDS(query.readBuffer, true);
                    this.ExternalDefenses.SetBuffer(this._externalDefenses.Value);
                    if (0 == query.fail)
                    {
                        this.ExternalDefensesLoadOK?.Invoke(this);
                    }
                    else
                    {
                        this.ExternalDefensesLoadFail?.Invoke(this);
                    }
                }
                if ("SaveExternalDefenses" + DeviceNumber == query.name)
                {
                    this.Raise(query, this.ExternalDefensesSaveOK, this.ExternalDefensesSaveFail);
                }
                if ("LoadInputSignals" + DeviceNumber == query.name)
                {
                    this.Raise(query, this.InputSignalsLoadOK, this.InputSignalsLoadFail, ref _inputSignals);
                }
                if ("SaveInputSignals" + this.DeviceNumber == query.name)
                {
                    this.Raise(query, this.InputSignalsSaveOK, this.InputSignalsSaveFail);
                }
                // This one name has the form "№<n> загрузить конфигурацию" rather than a prefix
                // plus number, so the code that issues the request must build exactly this string.
                if (query.name == "№" + this.DeviceNumber + " загрузить конфигурацию")
                {
                    this.Raise(query, this.KonfCountLoadOK, this.KonfCountLoadFail, ref _konfCount);
                }
                if ("SaveKonfCount" + this.DeviceNumber == query.name)
                {
                    this.Raise(query, this.KonfCountSaveOK, this.KonfCountSaveFail);
                }
                if ("LoadAutomaticsPage" + DeviceNumber == query.name)
                {
                    if (0 == query.fail)
                    {
                        this._automaticsPage.Value = Common.TOWORDS(query.readBuffer, true);
                        // The start bits come from the single byte that Common.LOBYTE takes from
                        // word 8. Example: if that byte is 0x05, BitArray gives 8 bits with bits 0
                        // and 2 set.
                        this.AVR_Add_Signals = new BitArray(new[] { Common.LOBYTE(_automaticsPage.Value[8]) });
                        this.AutomaticsPageLoadOK?.Invoke(this);
                    }
                    else
                    {
                        this.AutomaticsPageLoadFail?.Invoke(this);
                    }
                }
                if ("SaveAutomaticsPage" + this.DeviceNumber == query.name)
                {
                    this.Raise(query, this.AutomaticsPageSaveOK, this.AutomaticsPageSaveFail);
                }
                if ("LoadDiagnostic" + DeviceNumber == query.name)
                {
                    this.Raise(query, this.DiagnosticLoadOk, this.DiagnosticLoadFail, ref _diagnostic);
                }
                if (("LoadDateTime" + DeviceNumber) == query.name)
                {
                    this.Raise(query, this.DateTimeLoadOk, this.DateTimeLoadFail, ref _datetime);
                }
                // Analog values depend on the input signals. While _inputSignals is not loaded,
                // this completion only requests them and raises no analog event; a later
                // completion, after the input signals have loaded, raises AnalogSignalsLoadOK or
                // AnalogSignalsLoadFail.
                if ("LoadAnalogSignals" + DeviceNumber == query.name)
                {
                    if (!this._inputSignals.Loaded)
                    {
                        this.LoadInputSignals();
                    }
                    else
                    {
                        this.Raise(query, this.AnalogSignalsLoadOK, this.AnalogSignalsLoadFail, ref this._analog);
                    }
                }
            }
            // Runs for every completion, whatever the version, unless the early return above was
            // taken.
            base.mb_CompleteExchange(sender, query);
        }

        #endregion [Event handlers]
        /// <summary>
        /// Массив форм
        /// </summary>
        public Type[] Forms
        {
            // Chooses the forms from DeviceVersion, while the handler uses Info.Version, and a
            // conversion error is not caught here. Below 2 it returns five version-1 form types;
            // otherwise it returns six version-2 form types, including the BSBGL editor.
            get
            {
                double version = Common.VersionConverter(this.DeviceVersion);
                if (version < 2)
                {
                    return new Type[]
                    {
                        typeof(Version1.AlarmJournal.Mr700OldAlarmJournalForm),
                        typeof(Version1.MeasuringForm),
                        typeof(Version1.SystemJournalForm),
                        typeof(Version1.ConfigurationForm),
                        typeof(Mr700OldOscilloscopeForm)
                    };
                }
                else
                {
                    return new Type[]
                    {
                        typeof(BSBGLEF),
                        typeof(Mr700NewOscilloscopeForm),
                        typeof(SYREDOR.MR700.Version2.Configuration.Mr700ConfigurationFormV2),
                        typeof(Mr700SystemJournalForm),
                        typeof(Mr700AlarmJournalForm),
                        typeof(SYREDOR.MR700.Version2.Measuring.Mr700MeasuringForm)
                    };
                }
            }
        }
        /// <summary>
        /// Список версий
        /// </summary>
        public List<string> Versions
        {
            // Builds a new list on each get with 18 entries, 1.00 and 1.10–1.18 followed by
            // 2.00–2.07, so changing the returned list does not affect later gets.
            get
            {
                return new List<string>
                {
                    "1.00", "1.10", "1.11", "1.12", "1.13",
	                "1.14", "1.15", "1.16", "1.17",
	                "1.18", "2.00", "2.01","2.02","2.03","2.04","2.05", "2.06", "2.07"
                };
            }
        }

        public Mr700DeviceV2 Mr700DeviceV2Prop
        {
            get { return this._mr700DeviceV2; }
        }
        /// <summary>
        /// Forwards to the nested object's DateTime, so _mr700DeviceV2 must be set before this
        /// property is read.
        /// </summary>
        public MemoryEntity<DateTimeStruct> DateAndTime => this._mr700DeviceV2.DateTime;

        public partial class Mr700DeviceV2
        {
            private readonly Device _device;
            private MemoryEntity<DateTimeStruct> _dateTime;
            private MemoryEntity<DiscretDataBaseStruct> _discretDataBase;
            private MemoryEntity<AnalogDataBaseStruct> _analogDataBase;
            private MemoryEntity<MeasureTransStruct> _measureTrans;

            private MemoryEntity<Version2.Configuration.Structures.ConfigurationStructV2> _configurationV1;
            private MemoryEntity<SystemJournalStruct> _systemJournal;
            private MemoryEntity<Version1.AlarmJournal.Structures.OldAlarmJournalStruct> _oldAlarmJournal;
            private MemoryEntity<MeasureTransStruct> _measureTransAj;
            private MemoryEntity<AlarmJournalStruct> _alarmRecord;
            private MemoryEntity<SourceProgramStruct> _sourceProgramStruct;
            private MemoryEntity<StartStruct> _programStartStruct;
            private MemoryEntity<ProgramStorageStruct> _programStorageStruct;
            private MemoryEntity<ProgramSignalsStruct> _programSignalsStruct;
            private MemoryEntity<OneWordStruct> _stopSpl;
            private MemoryEntity<OneWordStruct> _startSpl;
            private MemoryEntity<OneWordStruct> _stateSpl;

            /// <summary>
            /// Exposes the old-format alarm journal entity, the one member of this part that is
            /// reachable from outside.
            /// </summary>
            public MemoryEntity<Version1.AlarmJournal.Structures.OldAlarmJournalStruct> OldJA
            {
                get { return this._oldAlarmJournal; }
            }
        }

    }
}
