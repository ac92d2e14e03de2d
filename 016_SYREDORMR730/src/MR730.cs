/*
 * Part of the MR730 device class: it provides the device's tree-node properties, saves its
 * settings to disk, turns completed exchange queries into slot updates and load/save events, and
 * decodes system journal records. Serialize first writes the object with XmlSerializer, then
 * copies the edited setting structures back into their raw word slots and writes each slot as
 * Base64 into a second XML document. mb_CompleteExchange compares each finished query's name with
 * names suffixed by DeviceNumber. It stores the read words, fills the matching structures and
 * raises the Ok or Fail event. It also chains the journal reads one record at a time. The nested
 * CSystemJournal turns each raw system-journal record into a message and a time string, and keeps
 * only non-empty records.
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
using SYREDOR.Forms;
using SYREDOR.Forms.Structures;
using SYREDOR.Interfaces;
using SYREDOR.MBServer;
using Unicon;
using Unicon.Common;
using Unicon.Common.Connection;
using Unicon.Common.Connection.Queries;

namespace SYREDOR.MR730
{
    public partial class MR730 : Device, IDeviceView, INodeView
    {
        #region [INodeView Members]
        /// <summary>
        /// Writes two files. The XmlSerializer copy goes to the same path with the extension
        /// changed to .xml. The slot document goes to binFileName itself. The copies into the slots
        /// must come before the SerializeSlot calls, or the saved Base64 would hold the last loaded
        /// values rather than the edited ones. Array.ConstrainedCopy throws if a range does not
        /// fit, and it leaves the target slot unchanged when it does.
        /// </summary>
        public void Serialize(string binFileName)
        {
            string xmlFileName = Path.ChangeExtension(binFileName, ".xml");
            XmlSerializer fileSerializer = new XmlSerializer(GetType());
            TextWriter writer = new StreamWriter(xmlFileName,false,System.Text.Encoding.UTF8);
            fileSerializer.Serialize(writer, this);
            writer.Close();

            // The root element must be appended first, because SerializeSlot and SerializeBits
            // attach their children to doc.DocumentElement, which is null until a root exists.
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateElement("МР73X_уставки"));
            Array.ConstrainedCopy(EngineDefenses.ToUshort(), 0, _engineDefenses.Value, 0, 19);
            Array.ConstrainedCopy(ExternalDefenses.ToUshort(), 0, _externalDefenses.Value, 0, 48);
            Array.ConstrainedCopy(FrequenceDefensesMain.ToUshort(), 0, this._frequenceDefensesMain.Value, 0, ALARMJOURNAL_RECORD_CNT);
            Array.ConstrainedCopy(FrequenceDefensesReserve.ToUshort(), 0, this._frequenceDefensesReserve.Value, 0, ALARMJOURNAL_RECORD_CNT);
            // Relay and indicator words sit at offsets 64 and 96 of the output-signal slot, 16
            // words each. These are the same positions the LoadOutputSignals branch of
            // mb_CompleteExchange reads them back from.
            Array.ConstrainedCopy(OutputRele.ToUshort(), 0, this._outputSignals.Value, 64, 16);
            Array.ConstrainedCopy(OutputIndicator.ToUshort(), 0, this._outputSignals.Value, 96, 16);
            // Each current-protection group is split across two slots. The first 64 words go to
            // one slot and the next 16 to its companion slot. The load handlers join the two slots
            // again into one buffer.
            Array.ConstrainedCopy(TokDefensesMain.ToUshort1(), 0, this._tokDefensesMain.Value, 0, 64);
            Array.ConstrainedCopy(TokDefensesMain.ToUshort2(), 0, this._tokDefenses2Main.Value, 0, 16);
            Array.ConstrainedCopy(TokDefensesReserve.ToUshort1(), 0, this._tokDefensesReserve.Value, 0, 64);
            Array.ConstrainedCopy(TokDefensesReserve.ToUshort2(), 0, this._tokDefenses2Reserve.Value, 0, 16);
            Array.ConstrainedCopy(this.VoltageDefensesMain.ToUshort(), 0, this._voltageDefensesMain.Value, 0, 64);
            Array.ConstrainedCopy(this.VoltageDefensesReserve.ToUshort(), 0, this._voltageDefensesReserve.Value, 0, 64);
            SerializeSlot(doc, "Версия", _infoSlot);
            SerializeSlot(doc, "Дата_время", _datetime);
            SerializeSlot(doc, "Входные_сигналы", _inputSignals);
            SerializeSlot(doc, "Выходные_сигналы", _outputSignals);
            SerializeSlot(doc, "Диагностика", _diagnostic);
            SerializeSlot(doc, "Защиты_двигателя", _engineDefenses);
            SerializeSlot(doc, "Защиты_внешние", _externalDefenses);
            SerializeSlot(doc, "Защиты_токовые_основные", _tokDefensesMain);
            SerializeSlot(doc, "Защиты_токовые_резервные", _tokDefensesReserve);
            SerializeSlot(doc, "Защиты_токовые2_основные", _tokDefenses2Main);
            SerializeSlot(doc, "Защиты_токовые2_резервные", _tokDefenses2Reserve);
            SerializeSlot(doc, "Защиты_напряжения_основные", _voltageDefensesMain);
            SerializeSlot(doc, "Защиты_напряжения_резервные", _voltageDefensesReserve);
            SerializeSlot(doc, "Автоматика", _automaticsPage);
            SerializeBits(doc, "Автоматика_разрешение_запуска", _bits);
            SerializeSlot(doc, "Защиты_частоты_основные", _frequenceDefensesMain);
            SerializeSlot(doc, "Защиты_частоты_резервные", _frequenceDefensesReserve);
            SerializeSlot(doc, "Конфигурация_осцилографа", _konfCount);
            // Although it is named binFileName, XmlDocument.Save writes XML text to this path.
            doc.Save(binFileName);
        }

        /// <summary>
        /// Stores the text form of the bit array, produced by Common.BitsToString, as the inner
        /// text of a new child under the document root.
        /// </summary>
        private void SerializeBits(XmlDocument doc, string nodeName, BitArray Bits)
        {
            XmlElement root = doc.CreateElement(nodeName);
            root.InnerText = Common.BitsToString(Bits);
            doc.DocumentElement.AppendChild(root);
        }

        /// <summary>
        /// Each slot becomes one element whose text is the Base64 of the slot's words after
        /// Common.TOBYTES converts them to bytes. A reader must reverse both steps to get the words
        /// back.
        /// </summary>
        private static void SerializeSlot(XmlDocument doc, string nodeName, slot slot)
        {
            XmlElement element = doc.CreateElement(nodeName);
            element.InnerText = Convert.ToBase64String(Common.TOBYTES(slot.Value, true));
            doc.DocumentElement.AppendChild(element);
        }

        [XmlIgnore]
        [Browsable(false)]
        public Type ClassType
        {
            get { return typeof(MR730); }
        }
        [XmlIgnore]
        [Browsable(false)]
        public bool ForceShow
        {
            get { return false; }
        }
        [XmlIgnore]
        [Browsable(false)]
        public Image NodeImage
        {
            get { return SYREDOR.Forms.Properties.Resources.mr700; }
        }

        [Browsable(false)]
        public string NodeName
        {
            get { return "МР730"; }
        }
        [XmlIgnore]
        [Browsable(false)]
        public INodeView[] ChildNodes
        {
            // A new empty array is returned on every read, so this node never shows children in
            // the tree.
            get { return new INodeView[0]; }
        }
        [XmlIgnore]
        [Browsable(false)]
        public bool Deletable
        {
            get { return true; }
        }
        #endregion [INodeView Members]

        /// <summary>
        /// The instance that mb_CompleteExchange hands every completed query to. When it is null,
        /// that handler unsubscribes itself.
        /// </summary>
        public Oscilloscope Oscilloscope
        {
            get { return _oscilloscope; }
        }
        /// <summary>
        /// Подтвердить уставки
        /// </summary>
        public void ConfirmConstraint()
        {
            // Goes through the base SetBit with bit index 0 and value true. The query name is what
            // the exchange reports back when the request completes.
            this.SetBit(this.DeviceNumber, 0, true, "МР73X запрос подтверждения", this);
        }

        public void SelectConstraintGroup(bool mainGroup)
        {
            // The selector slot's first word is 0 for the main group and 1 for the reserve group.
            // The whole slot is then written with a query name that includes the device number.
            this._constraintSelector.Value[0] = mainGroup ? (ushort) 0 : (ushort) 1;
            this.SaveSlot(this.DeviceNumber, this._constraintSelector, "МР73X №" + this.DeviceNumber + " переключение группы уставок", this);
        }

        /// <summary>
        /// Handles every query that completes on the shared MB exchange. Each branch compares the
        /// full query name, including the DeviceNumber suffix. For example, device 3 reacts to
        /// "LoadEngineDefenses3" but not to "LoadEngineDefenses31". The branches are independent
        /// ifs, so any branch whose name matches runs. The base handler always runs at the end,
        /// except on the early return.
        /// </summary>
        private void mb_CompleteExchange(object sender, Query query)
        {
            // With no oscilloscope, the handler detaches from MB.CompleteExchange and returns at
            // once. No device branch and no base handler runs for this query or for later ones.
            if (_oscilloscope == null)
            {
                MB.CompleteExchange -= mb_CompleteExchange;
                return;
            }
            _oscilloscope.OnMbCompleteExchange(sender, query);
            // The reserve frequency group is updated only on success and raises no event of its
            // own. Only the main-group branch below reports Ok or Fail.
            if ("LoadFrequenceDefensesReserve" + this.DeviceNumber == query.name)
            {
                if (query.fail == 0)
                {
                    this._frequenceDefensesReserve.Value = Common.TOWORDS(query.readBuffer, true);
                    this.FrequenceDefensesReserve.SetBuffer(this._frequenceDefensesReserve.Value);
                }
            }
            // For the main group, the slot and structure are filled from readBuffer before fail is
            // checked. After that, exactly one of FrequenceDefensesLoadOk or
            // FrequenceDefensesLoadFail is raised.
            if ("LoadFrequenceDefensesMain" + this.DeviceNumber == query.name)
            {
                this._frequenceDefensesMain.Value = Common.TOWORDS(query.readBuffer, true);
                this.FrequenceDefensesMain.SetBuffer(this._frequenceDefensesMain.Value);
                if (query.fail == 0)
                {
                    if (FrequenceDefensesLoadOk != null)
                    {
                        FrequenceDefensesLoadOk(this);
                    }
                }
                else
                {
                    if (FrequenceDefensesLoadFail != null)
                    {
                        FrequenceDefensesLoadFail(this);
                    }
                }
            }
            if ("SaveFrequenceDefensesMain" + this.DeviceNumber == query.name)
            {
                // Save results carry no data. Reporting them is left to the base Raise overload,
                // which receives the Ok and Fail handlers.
                this.Raise(query, this.FrequenceDefensesSaveOk, this.FrequenceDefensesSaveFail);
            }
            if ("LoadEngineDefenses" + this.DeviceNumber == query.name)
            {
                if (query.fail == 0)
                {
                    this._engineDefenses.Value = Unicon.Common.Connection.Common.TOWORDS(query.readBuffer, true);
                    this.EngineDefenses.SetBuffer(this._engineDefenses.Value);
                    if (EngineDefensesLoadOk != null)
                    {
                        EngineDefensesLoadOk(this);
                    }
                }
                else
                {
                    if (EngineDefensesLoadFail != null)
                    {
                        EngineDefensesLoadFail(this);
                    }
                }
            }
            if ("SaveEngineDefenses" + this.DeviceNumber == query.name)
            {
                this.Raise(query, this.EngineDefensesSaveOk, this.EngineDefensesSaveFail);
            }
            if ("LoadVoltageDefensesReserve" + this.DeviceNumber == query.name)
            {
                if (query.fail == 0)
                {
                    this._voltageDefensesReserve.Value = Common.TOWORDS(query.readBuffer, true);
                    this.VoltageDefensesReserve.SetBuffer(this._voltageDefensesReserve.Value);
                }
            }
            if ("LoadVoltageDefensesMain" + this.DeviceNumber == query.name)
            {
                this._voltageDefensesMain.Value = Common.TOWORDS(query.readBuffer, true);
                this.VoltageDefensesMain.SetBuffer(this._voltageDefensesMain.Value);
                if (query.fail == 0)
                {
                    if (VoltageDefensesLoadOk != null)
                    {
                        VoltageDefensesLoadOk(this);
                    }
                }
                else
                {
                    if (VoltageDefensesLoadFail != null)
                    {
                        VoltageDefensesLoadFail(this);
                    }
                }
            }
            if ("SaveVoltageDefensesMain" + this.DeviceNumber == query.name)
            {
                this.Raise(query, this.VoltageDefensesSaveOk, this.VoltageDefensesSaveFail);
            }
            // The second-part reads only store words in the companion slot. The structure is
            // filled later, when the first-part query for the same group completes.
            if ("LoadTokDefensesMain2" + this.DeviceNumber == query.name)
            {
                if (query.fail == 0)
                {
                    this._tokDefenses2Main.Value = Unicon.Common.Connection.Common.TOWORDS(query.readBuffer, true);
                }
            }
            if ("LoadTokDefensesReserve2" + this.DeviceNumber == query.name)
            {
                if (query.fail == 0)
                {
                    this._tokDefenses2Reserve.Value = Unicon.Common.Connection.Common.TOWORDS(query.readBuffer, true);
                }
            }
            if ("LoadTokDefensesReserve" + this.DeviceNumber == query.name)
            {
                if (query.fail == 0)
                {
                    // The combined buffer is the first slot followed by whatever the companion
                    // slot holds at this moment. The second-part query therefore has to finish
                    // before this one for the structure to see fresh data. With sizes of 64 and
                    // 16, as copied in Serialize, the buffer is 80 words and the second part
                    // starts at index 64.
                    ushort[] buffer = new ushort[this._tokDefensesReserve.Size + this._tokDefenses2Reserve.Size];
                    this._tokDefensesReserve.Value = Unicon.Common.Connection.Common.TOWORDS(query.readBuffer, true);
                    Array.ConstrainedCopy(this._tokDefensesReserve.Value, 0, buffer, 0, this._tokDefensesReserve.Size);
                    Array.ConstrainedCopy(this._tokDefenses2Reserve.Value, 0, buffer, this._tokDefensesReserve.Size,
                        this._tokDefenses2Reserve.Size);
                    this._ctokDefensesReserve.SetBuffer(buffer);
                }
            }
            // Same joining as the reserve branch. Only the main group raises TokDefensesLoadOK or
            // TokDefensesLoadFail, so callers are told once both groups' first parts have been
            // handled in this order.
            if ("LoadTokDefensesMain" + this.DeviceNumber == query.name)
            {
                if (query.fail == 0)
                {
                    ushort[] buffer = new ushort[this._tokDefensesMain.Size + this._tokDefenses2Main.Size];
                    this._tokDefensesMain.Value = Unicon.Common.Connection.Common.TOWORDS(query.readBuffer, true);
                    Array.ConstrainedCopy(this._tokDefensesMain.Value, 0, buffer, 0, this._tokDefensesMain.Size);
                    Array.ConstrainedCopy(this._tokDefenses2Main.Value, 0, buffer, this._tokDefensesMain.Size,
                        this._tokDefenses2Main.Size);
                    this._ctokDefensesMain.SetBuffer(buffer);
                    if (TokDefensesLoadOK != null)
                    {
                        TokDefensesLoadOK(this);
                    }
                }
                else
                {
                    if (TokDefensesLoadFail != null)
                    {
                        TokDefensesLoadFail(this);
                    }
                }
            }
            if ("SaveTokDefensesMain" + this.DeviceNumber == query.name)
            {
                this.Raise(query, this.TokDefensesSaveOK, this.TokDefensesSaveFail);
            }
            // Records are read one per query, named "LoadALRecord{index}_{DeviceNumber}". Each
            // success asks for the next index, so the whole journal loads as a chain started
            // elsewhere at some index.
            if (IsIndexQuery(query.name, "LoadALRecord"))
            {
                int index = GetIndex(query.name, "LoadALRecord");
                if (query.fail == 0)
                {
                    this._alarmJournalRecords.AddMessage(query.readBuffer);
                    // This looks up the just-added record by its index, so it relies on list
                    // position matching record index, which holds when the chain starts at 0. An
                    // empty record ends the chain with AlarmJournalLoadOk.
                    if (this._alarmJournalRecords.IsMessageEmpty(index))
                    {
                        if (AlarmJournalLoadOk != null)
                        {
                            AlarmJournalLoadOk(this);
                        }
                    }
                    else
                    {
                        if (null != AlarmJournalRecordLoadOk)
                        {
                            AlarmJournalRecordLoadOk(this, index);
                        }
                        index++;
                        // The chain also ends once ALARMJOURNAL_RECORD_CNT records have been asked
                        // for, or when _stopAlarmJournal has been set. In both cases
                        // AlarmJournalLoadOk is raised.
                        if (index < ALARMJOURNAL_RECORD_CNT && !_stopAlarmJournal)
                        {
                            this.LoadSlot(this.DeviceNumber, this._alarmJournal[index], "LoadALRecord" + index + "_" + this.DeviceNumber, this);
                        }
                        else
                        {
                            if (AlarmJournalLoadOk != null)
                            {
                                AlarmJournalLoadOk(this);
                            }
                        }
                    }
                }
                else
                {
                    if (null != AlarmJournalRecordLoadFail)
                    {
                        AlarmJournalRecordLoadFail(this, index);
                    }
                }
            }
            if (this.IsIndexQuery(query.name, "LoadSJRecord"))
            {
                int index = this.GetIndex(query.name, "LoadSJRecord");
                if (query.fail == 0)
                {
                    // AddMessage returns false for an empty record and does not store it, so that
                    // record ends the chain. For example, if record 0 is empty,
                    // SystemJournalLoadOk is raised with Count still 0.
                    if (!this._systemJournalRecords.AddMessage(Common.TOWORDS(query.readBuffer, true)))
                    {
                        if (SystemJournalLoadOk != null)
                        {
                            SystemJournalLoadOk(this);
                        }
                    }
                    else
                    {
                        if (null != this.SystemJournalRecordLoadOk)
                        {
                            this.SystemJournalRecordLoadOk(this, index);
                        }
                        index++;
                        // The chain stops at SYSTEMJOURNAL_RECORD_CNT or when _stopSystemJournal
                        // is set, and SystemJournalLoadOk is raised either way.
                        if (index < MR730.SYSTEMJOURNAL_RECORD_CNT && !this._stopSystemJournal)
                        {
                            this.LoadSlot(this.DeviceNumber, this._systemJournal[index], "LoadSJRecord" + index + "_" + this.DeviceNumber, this);
                        }
                        else
                        {
                            if (SystemJournalLoadOk != null)
                            {
                                SystemJournalLoadOk(this);
                            }
                        }
                    }
                }
                else
                {
                    if (null != this.SystemJournalRecordLoadFail)
                    {
                        this.SystemJournalRecordLoadFail(this, index);
                    }
                }
            }
            // The full output-signal slot is read into the relay and indicator structures before
            // fail is checked. Relays come from words 64–79 and indicators from words 96–111, the
            // same offsets Serialize writes back to.
            if ("LoadOutputSignals" + this.DeviceNumber == query.name)
            {
                this._outputSignals.Value = Common.TOWORDS(query.readBuffer, true);
                ushort[] releBuffer = new ushort[16];
                Array.ConstrainedCopy(this._outputSignals.Value, 64, releBuffer, 0, 16);
                this._outputRele.SetBuffer(releBuffer);
                ushort[] indicatorBuffer = new ushort[16];
                Array.ConstrainedCopy(this._outputSignals.Value, 96, indicatorBuffer, 0, 16);
                this._outputIndicator.SetBuffer(indicatorBuffer);
                if (query.fail == 0)
                {
                    if (OutputSignalsLoadOK != null)
                    {
                        OutputSignalsLoadOK(this);
                    }
                }
                else
                {
                    if (OutputSignalsLoadFail != null)
                    {
                        OutputSignalsLoadFail(this);
                    }
                }
            }
            if ("SaveOutputSignals" + this.DeviceNumber == query.name)
            {
                this.Raise(query, this.OutputSignalsSaveOK, this.OutputSignalsSaveFail);
            }
            // As with the main frequency group, the buffer is filled from readBuffer before the
            // fail check, and then one of the two events is raised.
            if ("LoadExternalDefenses" + this.DeviceNumber == query.name)
            {
                this._externalDefenses.Value = Common.TOWORDS(query.readBuffer, true);
                this.ExternalDefenses.SetBuffer(this._externalDefenses.Value);
                if (query.fail == 0)
                {
                    if (ExternalDefensesLoadOK != null)
                    {
                        ExternalDefensesLoadOK(this);
                    }
                }
                else
                {
                    if (ExternalDefensesLoadFail != null)
                    {
                        ExternalDefensesLoadFail(this);
                    }
                }
            }
            if ("SaveExternalDefenses" + this.DeviceNumber == query.name)
            {
                this.Raise(query, this.ExternalDefensesSaveOK, this.ExternalDefensesSaveFail);
            }
            if ("LoadInputSignals" + this.DeviceNumber == query.name)
            {
                // This overload takes the slot by ref. The base Raise receives the slot together
                // with the Ok and Fail handlers.
                this.Raise(query, this.InputSignalsLoadOK, this.InputSignalsLoadFail, ref this._inputSignals);
            }
            if ("SaveInputSignals" + this.DeviceNumber == query.name)
            {
                this.Raise(query, this.InputSignalsSaveOK, this.InputSignalsSaveFail);
            }
            // This query name has a different shape from the others: "№", then the device number,
            // then a fixed text. It has to match the name used where the configuration read is
            // issued.
            if (query.name == "№" + this.DeviceNumber + " загрузить конфигурацию")
            {
                this.Raise(query, this.KonfCountLoadOK, this.KonfCountLoadFail, ref this._konfCount);
            }
            if ("SaveKonfCount" + this.DeviceNumber == query.name)
            {
                this.Raise(query, this.KonfCountSaveOK, this.KonfCountSaveFail);
            }
            if ("LoadAutomaticsPage" + this.DeviceNumber == query.name)
            {
                if (query.fail == 0)
                {
                    _automaticsPage.Value = Common.TOWORDS(query.readBuffer, true);
                    // BitArray from a one-byte array gives 8 bits, with bit 0 being the least
                    // significant. For example, if the low byte of word 8 is 0x05, bits 0 and 2
                    // are true.
                    AVR_Add_Signals = new BitArray(new[] { Common.LOBYTE(_automaticsPage.Value[8]) });
                    if (AutomaticsPageLoadOK != null)
                    {
                        AutomaticsPageLoadOK(this);
                    }
                }
                else
                {
                    if (AutomaticsPageLoadFail != null)
                    {
                        AutomaticsPageLoadFail(this);
                    }
                }
            }
            if ("SaveAutomaticsPage" + this.DeviceNumber == query.name)
            {
                this.Raise(query, this.AutomaticsPageSaveOK, this.AutomaticsPageSaveFail);
            }
            if ("LoadDiagnostic" + this.DeviceNumber == query.name)
            {
                this.Raise(query, this.DiagnosticLoadOk, this.DiagnosticLoadFail, ref this._diagnostic);
            }
            if ("LoadDateTime" + this.DeviceNumber == query.name)
            {
                this.Raise(query, this.DateTimeLoadOk, this.DateTimeLoadFail, ref this._datetime);
            }
            // Until the input-signal slot is marked loaded, a completed analog read raises no
            // analog event. An input-signal read is issued instead. Only a later analog query,
            // after that load, is passed to Raise.
            if ("LoadAnalogSignals" + this.DeviceNumber == query.name)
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
            
            // Runs after the device-specific branches, so the base sees the slots already updated
            // by this call.
            base.mb_CompleteExchange(sender, query);
        }

        #region [AlarmJornal]
        /// <summary>
        /// Аварийный журнал
        /// </summary>
        public partial class CAlarmJournal
        {
            /// <summary>
            /// Text tables held by the alarm journal, one keyed by a word value and two keyed by
            /// byte values.
            /// </summary>
            private Dictionary<ushort, string> _msgDictionary;
            private Dictionary<byte, string> _codeDictionary;
            private Dictionary<byte, string> _typeDictionary;


            #region [Private fields]
            /// <summary>
            /// Back reference to the device that owns this journal.
            /// </summary>
            private MR730 _device;
            #endregion [Private fields]


            /// <summary>
            /// Массив записей
            /// </summary>
            private List<AlarmRecord> _messages = new List<AlarmRecord>(MR730.ALARMJOURNAL_RECORD_CNT);

        }
        #endregion [AlarmJornal]

        /// <summary>
        /// Системный журнал
        /// </summary>
        public class CSystemJournal : ICollection, IEnumerable
        {
            /// <summary>
            /// Найденные сообщения
            /// </summary>
            private List<SystemRecord> _messages = new List<SystemRecord>(MR730.SYSTEMJOURNAL_RECORD_CNT);

            public int Count
            {
                get { return _messages.Count; }
            }

            /// <summary>
            /// Throws ArgumentOutOfRangeException for an index outside 0..Count-1, as List does.
            /// </summary>
            public SystemRecord this[int i]
            {
                get { return this._messages[i]; }
            }

            public bool IsMessageEmpty(int i)
            {
                // Compares the decoded text with the message that code 0 produces.
                return "Журнал пуст" == _messages[i].msg;
            }

            /// <summary>
            /// Decodes a raw record and stores it unless its code is 0. The return value is what
            /// mb_CompleteExchange uses to decide whether to keep reading: false means the journal
            /// has ended and nothing was added.
            /// </summary>
            public bool AddMessage(ushort[] value)
            {
                SystemRecord record = CreateMessage(value);
                if ("Журнал пуст" == record.msg)
                {
                    return false;
                }
                this._messages.Add(record);
                return true;
            }

            /// <summary>
            /// The message comes from word 0 and the time text from words 1–7, so the array must
            /// have at least 8 words or an IndexOutOfRangeException is thrown. Several codes share
            /// one message (1 and 2, 18 and 19). A code with no case, such as 23 or 255, leaves msg
            /// as new SystemRecord() left it.
            /// </summary>
            private static SystemRecord CreateMessage(ushort[] value)
            {
                SystemRecord record = new SystemRecord();
                
                switch (value[0])
                {
                    case 0: record.msg = "Журнал пуст"; break;
                    case 1:
                    case 2: record.msg = "Ошибка хранения данных"; break;
                    case 3: record.msg = "Неисправность вн. шины"; break;
                    case 4: record.msg = "Вн. шина исправна"; break;
                    case 5: record.msg = "Температура выше нормы"; break;
                    case 6: record.msg = "Температура в норме"; break;
                    case 7: record.msg = "МСА 2 неисправен (МСАН)"; break;
                    case 8: record.msg = "МСА 2 исправен (МСАН)"; break;
                    case 9: record.msg = "МСА 1 неисправен (МСАТ)"; break;
                    case 10: record.msg = "МСА 1 исправен (МСАТ)"; break;
                    case 11: record.msg = "МРВ неисправен"; break;
                    case 12: record.msg = "МРВ исправен"; break;
                    case 13: record.msg = "МСД1 неисправен"; break;
                    case 14: record.msg = "МСД1 исправен"; break;
                    case 15: record.msg = "МСД2 неисправен"; break;
                    case 16: record.msg = "МСД2 исправен"; break;
                    case 17: record.msg = "Ошибка контрольной суммы уставок"; break;
                    case 18:
                    case 19: record.msg = "Ошибка контрольной суммы данных"; break;
                    case 20: record.msg = "Ошибка журнала системы"; break;
                    case 21: record.msg = "Ошибка журнала аварий"; break;
                    case 22: record.msg = "Остановка часов"; break;
                    case 25: record.msg = "Меню - уставки изменены"; break;
                    case 26: record.msg = "Пароль изменен"; break;
                    case 27: record.msg = "Сброс журнала системы"; break;
                    case 28: record.msg = "Сброс журнала аварий"; break;
                    case 29: record.msg = "Сброс ресурса выключателя"; break;
                    case 32: record.msg = "СДТУ – уставки изменены"; break;
                    case 33: record.msg = "Ошибка задающего генератора"; break;
                    case 34: record.msg = "Рестарт устройства"; break;
                    case 35: record.msg = "Устройство выключено"; break;
                    case 36: record.msg = "Устройство включено"; break;
                    case 38: record.msg = "Меню сброс осциллографа "; break;
                    case 39: record.msg = "СДТУ – сброс осциллографа "; break;
                    case 46: record.msg = "Небаланс АЦП  Iabc"; break;
                    case 47: record.msg = "Баланс АЦП  Iabc"; break;
                    case 48: record.msg = "Несимметрия  Iabc"; break;
                    case 49: record.msg = "Симметрия  Iabc"; break;
                    case 50: record.msg = "ТН внеш. неисправность"; break;
                    case 51: record.msg = "ТН исправен"; break;
                    case 56: record.msg = "Uавс < 5В"; break;
                    case 57: record.msg = "Uавс > 5В"; break;
                    case 58: record.msg = "ТННП внеш. неисправность"; break;
                    case 59: record.msg = "ТННП исправен"; break;
                    case 60: record.msg = "Частота вне диапазона"; break;
                    case 61: record.msg = "Частота в норме"; break;
                    case 62: record.msg = "Выключатель отключен"; break;
                    case 63: record.msg = "Выключатель включен"; break;
                    case 64: record.msg = "Блокировка выключателя"; break;
                    case 65: record.msg = "Отказ выключателя"; break;
                    case 66: record.msg = "Неисправность выключателя"; break;
                    case 67: record.msg = "Внеш.неиспр. выключателя"; break;
                    case 68: record.msg = "Неиспр.управ. выключателя"; break;
                    case 69: record.msg = "Работа УРОВ"; break;
                    case 71: record.msg = "Защита отключить"; break;
                    case 72: record.msg = "АПВ блокировано"; break;
                    case 73: record.msg = "АПВ вн.блокировка"; break;
                    case 74: record.msg = "Запуск АПВ 1 крат"; break;
                    case 75: record.msg = "Запуск АПВ 2 крат"; break;
                    case 76: record.msg = "Запуск АПВ 3 крат"; break;
                    case 77: record.msg = "Запуск АПВ 4 крат"; break;
                    case 78: record.msg = "АПВ включить"; break;
                    case 85: record.msg = "AВР блокирован"; break;
                    case 86: record.msg = "АВР внеш. блокировка"; break;
                    case 87: record.msg = "АВР готовность"; break;
                    case 88: record.msg = "АВР отключить"; break;
                    case 89: record.msg = "АВР включить"; break;
                    case 90: record.msg = "АВР вкл. резерв"; break;
                    case 91: record.msg = "АВР откл. резерв"; break;
                    case 92: record.msg = "АВР запуск от защиты"; break;
                    case 93: record.msg = "АВР запуск команда откл."; break;
                    case 94: record.msg = "АВР запуск по питанию"; break;
                    case 95: record.msg = "АВР запуск самооткл."; break;
                    case 96: record.msg = "Кнопка отключить"; break;
                    case 97: record.msg = "Кнопка включить"; break;
                    case 98: record.msg = "Ключ отключить"; break;
                    case 99: record.msg = "Ключ включить"; break;
                    case 100: record.msg = "Внешнее отключить"; break;
                    case 101: record.msg = "Внешнее включить"; break;
                    case 102: record.msg = "СДТУ отключить"; break;
                    case 103: record.msg = "СДТУ включить"; break;
                    case 104: record.msg = "Основные уставки"; break;
                    case 105: record.msg = "Резервные уставки"; break;
                    case 106: record.msg = "Внеш.резерв. уставки"; break;
                    case 108: record.msg = "Меню-основные уставки"; break;
                    case 109: record.msg = "Меню-резервные уставки"; break;
                    case 110: record.msg = "СДТУ-основные уставки"; break;
                    case 111: record.msg = "СДТУ-резервные уставки"; break;
                    case 112: record.msg = "АПВ возврат"; break;
                    case 113: record.msg = "АПВ возврат F>"; break;
                    case 114: record.msg = "АПВ возврат F>>"; break;
                    case 115: record.msg = "АПВ возврат F<"; break;
                    case 116: record.msg = "АПВ возврат F<<"; break;
                    case 117: record.msg = "АПВ возврат U>"; break;
                    case 118: record.msg = "АПВ возврат U>>"; break;
                    case 119: record.msg = "АПВ возврат U<"; break;
                    case 120: record.msg = "АПВ возврат U<<"; break;
                    case 121: record.msg = "АПВ возврат U2>"; break;
                    case 122: record.msg = "АПВ возврат U2>>"; break;
                    case 123: record.msg = "АПВ возврат Uo>"; break;
                    case 124: record.msg = "АПВ возврат Uo>>"; break;
                    case 125: record.msg = "АПВ возврат ВЗ-1"; break;
                    case 126: record.msg = "АПВ возврат ВЗ-2"; break;
                    case 127: record.msg = "АПВ возврат ВЗ-3"; break;
                    case 128: record.msg = "АПВ возврат ВЗ-4"; break;
                    case 129: record.msg = "АПВ возврат ВЗ-5"; break;
                    case 130: record.msg = "АПВ возврат ВЗ-6"; break;
                    case 131: record.msg = "АПВ возврат ВЗ-7"; break;
                    case 132: record.msg = "АПВ возврат ВЗ-8"; break;
                    case 133: record.msg = "U<10B Частота недостоверна"; break;
                    case 134: record.msg = "U>10B Частота достоверна"; break;
                    case 135: record.msg = "АВР Меню блокировка"; break;
                    case 136: record.msg = "АВР СДТУ блокировка"; break;
                    case 137: record.msg = "Блокировка по перегреву"; break;
                    case 138: record.msg = "Блокировка по числу пусков"; break;
                    case 139: record.msg = "Вн. – сброс теплового состояния"; break;
                    case 140: record.msg = "Вн. – сброс числа пусков"; break;
                    case 141: record.msg = "Меню – сброс теплового состояния"; break;
                    case 142: record.msg = "Меню – сброс числа пусков"; break;
                    case 143: record.msg = "СДТУ – сброс теплового состояния"; break;
                    case 144: record.msg = "СДТУ – сброс числа пусков"; break;
                }
                // The order of words in the text is 3, 2, 1, then 4:5:6:7, each padded by "d2" to
                // at least two digits. For example, words 1–7 = 24, 5, 9, 13, 7, 45, 3 give
                // "09-05-24 13:07:45:03". A value of 100 stays as "100".
                record.time = value[3].ToString("d2") + "-" + value[2].ToString("d2") + "-" + value[1].ToString("d2") + " " +
                    value[4].ToString("d2") + ":" + value[5].ToString("d2") + ":" + value[6].ToString("d2") + ":" + value[7].ToString("d2");
                return record;
            }

            public void CopyTo(Array array, int index) { }

            /// <summary>
            /// Указывает, является ли доступ к объекту CollectionBase синхронизированным (поточно-безопасным).
            /// </summary>
            public bool IsSynchronized
            {
                // Reports that the collection is not synchronized, so callers from several threads
                // must lock SyncRoot themselves.
                get { return false; }
            }

            /// <summary>
            /// Возвращает объект, который может применяться для синхронизации доступа к объекту CollectionBase.
            /// </summary>
            public object SyncRoot
            {
                // Callers that lock on SyncRoot lock the inner list itself.
                get { return this._messages; }
            }

            /// <summary>
            /// Enumerates the stored records in the order AddMessage accepted them.
            /// </summary>
            public IEnumerator GetEnumerator()
            {
                return this._messages.GetEnumerator();
            }
        }
    }
}
