/*
 * Pages for MR700 devices before version 2.0, built on the device class's own load chains and
 * events. The journal base builds a table with a number column and one column per public field of
 * the record type. It adds a row for each record event and re-enables its button on completion or
 * failure, while the system and alarm journals supply the record type, the events and the start of
 * reading. Measuring redraws analog and diagnostic words on each cycle event, configuration
 * exchanges eight settings blocks and an xml file, and the oscillograph page offers only a reset.
 * Journal, measuring and configuration pages detach their device events on close, and their device
 * callbacks reach the UI through BeginInvoke.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SYREDOR.Devices;
using SYREDOR.Forms.DevicePages;
using SYREDOR.Forms.Properties;
using SYREDOR.Forms.Structures;
using Unicon.Common.Connection;

namespace SYREDOR.MR700.Version1
{
    /// <summary>
    /// Журнал МР700 до версии 2.0, читаемый цепочкой запросов устройства (LoadSystemJournal,
    /// LoadAlarmJournal): одна строка на запись, столбцы - поля записи (SystemRecord, AlarmRecord).
    /// </summary>
    public class Mr700JournalForm : DevicePageForm
    {
        /// <summary>
        /// Public fields of the record type; their order sets both the column order and the order
        /// of values in each added row.
        /// </summary>
        private readonly FieldInfo[] _fields;
        private readonly DataTable _table = new DataTable("Журнал");
        private readonly Button _readBtn;
        private readonly DataGridView _grid;
        protected readonly MR700 _mr700;

        public Mr700JournalForm() { }

        /// <summary>
        /// Protected, so only subclasses pass a record type. Column "№" comes first, so row values
        /// line up as the number followed by the fields.
        /// </summary>
        protected Mr700JournalForm(MR700 device, Type recordType)
        {
            this._device = this._mr700 = device;
            this._table.Columns.Add("№");
            this._fields = recordType.GetFields();
            foreach (FieldInfo field in this._fields) this._table.Columns.Add(field.Name);
            this.SetContent(this._grid = new DataGridView { DataSource = this._table, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells });
            this._readBtn = this.AddButton("Прочитать журнал", (s, e) => this.StartRead());
            this.SetTitle();
            // Reads at once on load when an exchange is possible; otherwise the button starts the
            // read.
            this.Load += (s, e) => { if (this.CanExchange) this.StartRead(); };
        }

        public DataTable Table => this._table;

        /// <summary>
        /// The button stays disabled until OnJournalRead or OnReadFail runs, so a second read
        /// cannot start over the first.
        /// </summary>
        public void StartRead()
        {
            this._table.Rows.Clear();
            this._readBtn.Enabled = false;
            this._statusLabel.Text = "Идёт чтение журнала";
            this.ReadJournal();
        }

        /// <summary>
        /// Subclasses assign a fresh record container on the device and start its load chain here.
        /// </summary>
        protected virtual void ReadJournal() { }

        /// <summary>
        /// The row number is the count before adding plus one, so the third record gets 3. Field
        /// values are taken from the record by reflection.
        /// </summary>
        protected void OnRecordRead(object record) => this.RunOnUi(() => this._table.Rows.Add(new object[] { this._table.Rows.Count + 1 }.Concat(this._fields.Select(f => f.GetValue(record))).ToArray()));

        protected void OnJournalRead() => this.RunOnUi(() =>
        {
            this._readBtn.Enabled = true;
            // Resizing after the last row fits the columns to all records at once.
            this._grid.AutoResizeColumns();
            // If there are no rows at completion, the empty-journal text is shown instead of a
            // count.
            this._statusLabel.Text = this._table.Rows.Count == 0 ? "Журнал пуст" : "Прочитано записей: " + this._table.Rows.Count;
        });

        protected void OnReadFail() => this.RunOnUi(() =>
        {
            this._readBtn.Enabled = true;
            this._statusLabel.Text = "Невозможно прочитать журнал";
        });

        /// <summary>
        /// Device events may arrive off the UI thread, so calls are posted with BeginInvoke; after
        /// disposal they are dropped.
        /// </summary>
        private void RunOnUi(Action action)
        {
            if (this.IsDisposed) return;
            if (this.InvokeRequired) this.BeginInvoke(action);
            else action();
        }

        public override Type FormDevice => typeof(MR700);
    }

    public class SystemJournalForm : Mr700JournalForm
    {
        public SystemJournalForm() { }

        public SystemJournalForm(MR700 device) : base(device, typeof(SystemRecord))
        {
            IndexHandler done = (s, i) => this.OnJournalRead();
            // The record index comes with the event and selects the record in the device's current
            // SystemJournal.
            IndexHandler record = (s, i) => this.OnRecordRead(device.SystemJournal[i]);
            IndexHandler fail = (s, i) => this.OnReadFail();
            device.SystemJournalLoadOk += done;
            device.SystemJournalRecordLoadOk += record;
            device.SystemJournalRecordLoadFail += fail;
            this.FormClosed += (s, e) =>
            {
                device.RemoveSystemJournal();
                device.SystemJournalLoadOk -= done;
                device.SystemJournalRecordLoadOk -= record;
                device.SystemJournalRecordLoadFail -= fail;
            };
        }

        protected override void ReadJournal()
        {
            // A new journal object replaces the previous one before loading, and the record
            // handler reads from whichever object the device holds at that moment.
            this._mr700.SystemJournal = new MR700.CSystemJournal();
            this._mr700.LoadSystemJournal();
        }

        public override string NodeName => "Журнал системы";
        public override Image NodeImage => Resources.js;
    }

    /// <summary>
    /// Измерения МР700 до версии 2.0: слова аналоговых сигналов и диагностики, читаемые в цикле.
    /// No line of the first commit shows what each word means, so they are listed as words.
    /// </summary>
    public class MeasuringForm : DevicePageForm
    {
        /// <summary>
        /// Filled by Show with one line per analog word, followed by one line per diagnostic word.
        /// </summary>
        private readonly ListBox _words = new ListBox();

        public MeasuringForm() { }

        public MeasuringForm(MR700 device)
        {
            this._device = device;
            this.SetContent(this._words);
            this.SetTitle();
            // One handler serves both events. Each call redraws the whole list from both arrays,
            // so a later event shows the newer words.
            Handler show = s => this.Show(device);
            device.AnalogSignalsLoadOK += show;
            device.DiagnosticLoadOk += show;
            this.Load += (s, e) =>
            {
                if (!this.CanExchange) return;
                // Both cyclic reads run until close, where RemoveAnalogSignals and
                // RemoveDiagnostic take them off.
                device.LoadAnalogSignalsCycle();
                device.LoadDiagnosticCycle();
            };
            this.FormClosed += (s, e) =>
            {
                device.AnalogSignalsLoadOK -= show;
                device.DiagnosticLoadOk -= show;
                device.RemoveAnalogSignals();
                device.RemoveDiagnostic();
            };
        }

        private void Show(MR700 device)
        {
            Action show = () =>
            {
                // The list is redrawn between BeginUpdate and EndUpdate, so it repaints once per
                // event.
                this._words.BeginUpdate();
                this._words.Items.Clear();
                // Analog words are listed by index as plain numbers.
                for (int i = 0; i < device.Analog.Length; i++) this._words.Items.Add($"Аналоговый сигнал {i}: {device.Analog[i]}");
                // Diagnostic words are shown as four hex digits; for example, 10 is shown as
                // 0x000A.
                for (int i = 0; i < device.Diagnostic.Length; i++) this._words.Items.Add($"Диагностика {i}: 0x{device.Diagnostic[i]:X4}");
                this._words.EndUpdate();
                this._statusLabel.Text = "Измерения прочитаны";
            };
            if (this.IsDisposed) return;
            if (this.InvokeRequired) this.BeginInvoke(show);
            else show();
        }

        public override Type FormDevice => typeof(MR700);
        public override string NodeName => "Измерения";
        public override Image NodeImage => Resources.measuring.ToBitmap();
    }

    /// <summary>
    /// Уставки МР700 до версии 2.0 в сетке свойств устройства; читает и пишет их слотами
    /// устройства, хранит в файле уставок (Serialize/Deserialize).
    /// </summary>
    public class ConfigurationForm : DevicePageForm
    {
        private readonly PropertyGrid _grid = new PropertyGrid();
        private readonly MR700 _mr700;

        public ConfigurationForm() { }

        public ConfigurationForm(MR700 device)
        {
            this._device = this._mr700 = device;
            // The grid shows the device object itself, so its properties are the settings, and
            // every exchange event refreshes the grid.
            this._grid.SelectedObject = device;
            this.SetContent(this._grid);
            this.AddButton("Прочитать из устройства", (s, e) => this.ReadConfiguration());
            // A confirmation guards the write; answering No leaves the device as it is.
            this.AddButton("Записать в устройство", (s, e) => { if (MessageBox.Show("Записать уставки в устройство?", "Запись уставок", MessageBoxButtons.YesNo) == DialogResult.Yes) this.WriteConfiguration(); });
            this.AddButton("Сохранить в файл", (s, e) => this.FileDialog(new SaveFileDialog(), device.Serialize));
            this.AddButton("Загрузить из файла", (s, e) => this.FileDialog(new OpenFileDialog(), device.Deserialize));
            this.SetTitle();
            // Three handlers are shared by the eight blocks' events, so the label shows whichever
            // block reported last, not whether all of them finished.
            Handler read = s => this.Status("Уставки прочитаны");
            Handler write = s => this.Status("Уставки записаны");
            Handler fail = s => this.Status("Ошибка обмена уставками");
            device.InputSignalsLoadOK += read; device.OutputSignalsLoadOK += read; device.ExternalDefensesLoadOK += read; device.TokDefensesLoadOK += read;
            device.VoltageDefensesLoadOk += read; device.FrequenceDefensesLoadOk += read; device.EngineDefensesLoadOk += read; device.AutomaticsPageLoadOK += read;
            device.InputSignalsSaveOK += write; device.OutputSignalsSaveOK += write; device.ExternalDefensesSaveOK += write; device.TokDefensesSaveOK += write;
            device.VoltageDefensesSaveOk += write; device.FrequenceDefensesSaveOk += write; device.EngineDefensesSaveOk += write; device.AutomaticsPageSaveOK += write;
            device.InputSignalsLoadFail += fail; device.OutputSignalsLoadFail += fail; device.ExternalDefensesLoadFail += fail; device.TokDefensesLoadFail += fail;
            device.VoltageDefensesLoadFail += fail; device.FrequenceDefensesLoadFail += fail; device.EngineDefensesLoadFail += fail; device.AutomaticsPageLoadFail += fail;
            device.InputSignalsSaveFail += fail; device.OutputSignalsSaveFail += fail; device.ExternalDefensesSaveFail += fail; device.TokDefensesSaveFail += fail;
            device.VoltageDefensesSaveFail += fail; device.FrequenceDefensesSaveFail += fail; device.EngineDefensesSaveFail += fail; device.AutomaticsPageSaveFail += fail;
            this.FormClosed += (s, e) =>
            {
                device.InputSignalsLoadOK -= read; device.OutputSignalsLoadOK -= read; device.ExternalDefensesLoadOK -= read; device.TokDefensesLoadOK -= read;
                device.VoltageDefensesLoadOk -= read; device.FrequenceDefensesLoadOk -= read; device.EngineDefensesLoadOk -= read; device.AutomaticsPageLoadOK -= read;
                device.InputSignalsSaveOK -= write; device.OutputSignalsSaveOK -= write; device.ExternalDefensesSaveOK -= write; device.TokDefensesSaveOK -= write;
                device.VoltageDefensesSaveOk -= write; device.FrequenceDefensesSaveOk -= write; device.EngineDefensesSaveOk -= write; device.AutomaticsPageSaveOK -= write;
                device.InputSignalsLoadFail -= fail; device.OutputSignalsLoadFail -= fail; device.ExternalDefensesLoadFail -= fail; device.TokDefensesLoadFail -= fail;
                device.VoltageDefensesLoadFail -= fail; device.FrequenceDefensesLoadFail -= fail; device.EngineDefensesLoadFail -= fail; device.AutomaticsPageLoadFail -= fail;
                device.InputSignalsSaveFail -= fail; device.OutputSignalsSaveFail -= fail; device.ExternalDefensesSaveFail -= fail; device.TokDefensesSaveFail -= fail;
                device.VoltageDefensesSaveFail -= fail; device.FrequenceDefensesSaveFail -= fail; device.EngineDefensesSaveFail -= fail; device.AutomaticsPageSaveFail -= fail;
            };
            // Settings load on open only when an exchange is possible and Device.AutoloadConfig is
            // set.
            this.Load += (s, e) => { if (this.CanExchange && Device.AutoloadConfig) this.ReadConfiguration(); };
        }

        /// <summary>
        /// The eight loads are started back to back without waiting, and each reports through its
        /// own events.
        /// </summary>
        public void ReadConfiguration()
        {
            this._statusLabel.Text = "Идёт чтение уставок";
            this._mr700.LoadInputSignals();
            this._mr700.LoadOutputSignals();
            this._mr700.LoadExternalDefenses();
            this._mr700.LoadTokDefenses();
            this._mr700.LoadVoltageDefenses();
            this._mr700.LoadFrequenceDefenses();
            this._mr700.LoadEngineDefenses();
            this._mr700.LoadAutomaticsPage();
        }

        public void WriteConfiguration()
        {
            this._statusLabel.Text = "Идёт запись уставок";
            this._mr700.SaveInputSignals();
            this._mr700.SaveOutputSignals();
            this._mr700.SaveExternalDefenses();
            this._mr700.SaveTokDefenses();
            this._mr700.SaveVoltageDefenses();
            this._mr700.SaveFrequenceDefenses();
            this._mr700.SaveEngineDefenses();
            this._mr700.SaveAutomaticsPage();
            // Called after starting all eight saves, so it is issued last in the batch.
            this._mr700.ConfirmConstraint();
        }

        private void FileDialog(FileDialog dialog, Action<string> action)
        {
            dialog.Filter = "Файл уставок МР700 (*.xml)|*.xml";
            // A cancelled dialog does nothing.
            if (dialog.ShowDialog() != DialogResult.OK) return;
            action(dialog.FileName);
            // Deserialize changes device properties, so the grid is redrawn to show the loaded
            // values.
            this._grid.Refresh();
        }

        private void Status(string text)
        {
            // Runs on the UI thread and refreshes the grid so that newly read values show.
            Action show = () => { this._statusLabel.Text = text; this._grid.Refresh(); };
            if (this.IsDisposed) return;
            if (this.InvokeRequired) this.BeginInvoke(show);
            else show();
        }

        public override Type FormDevice => typeof(MR700);
        public override string NodeName => "Конфигурация";
        public override Image NodeImage => Resources.config.ToBitmap();
    }
}

namespace SYREDOR.MR700.Version1.AlarmJournal
{
    /// <summary>
    /// The same table page for alarm records, with columns taken from the AlarmRecord fields.
    /// </summary>
    public class Mr700OldAlarmJournalForm : Mr700JournalForm
    {
        public Mr700OldAlarmJournalForm() { }

        public Mr700OldAlarmJournalForm(MR700 device) : base(device, typeof(AlarmRecord))
        {
            // AlarmJournalLoadOk carries no index, so the done handler is a plain Handler, unlike
            // the system journal's.
            Handler done = s => this.OnJournalRead();
            IndexHandler record = (s, i) => this.OnRecordRead(device.AlarmJournal[i]);
            IndexHandler fail = (s, i) => this.OnReadFail();
            device.AlarmJournalLoadOk += done;
            device.AlarmJournalRecordLoadOk += record;
            device.AlarmJournalRecordLoadFail += fail;
            this.FormClosed += (s, e) =>
            {
                device.RemoveAlarmJournal();
                device.AlarmJournalLoadOk -= done;
                device.AlarmJournalRecordLoadOk -= record;
                device.AlarmJournalRecordLoadFail -= fail;
            };
        }

        protected override void ReadJournal()
        {
            // As with the system journal, a new object replaces the old one before loading; this
            // one is built with the device.
            this._mr700.AlarmJournal = new MR700.CAlarmJournal(this._mr700);
            this._mr700.LoadAlarmJournal();
        }

        public override string NodeName => "Журнал аварий";
        public override Image NodeImage => Resources.ja;
    }
}

namespace SYREDOR.MR700.OldOsc
{
    /// <summary>
    /// Осциллограф МР700. The first commit shows neither the address of the oscillogram journal and
    /// recording nor a loader for them, so the page offers what the device class does: the reset
    /// of the oscillogram (CrushOsc).
    /// </summary>
    public class Mr700OldOscilloscopeForm : DevicePageForm
    {
        public Mr700OldOscilloscopeForm() { }

        public Mr700OldOscilloscopeForm(MR700 device)
        {
            this._device = device;
            this.SetContent(new Label { Text = "Осциллограф МР700", Dock = DockStyle.Fill });
            // The status is set right after the call, not from a device reply.
            this.AddButton("Сбросить осциллограмму", (s, e) => { device.CrushOsc(); this._statusLabel.Text = "Осциллограмма сброшена"; });
            this.SetTitle();
        }

        public override Type FormDevice => typeof(MR700);
        public override string NodeName => "Осциллограф";
        public override Image NodeImage => Resources.oscilloscope.ToBitmap();
    }
}

namespace SYREDOR.MR700.NewOsc
{
    /// <summary>
    /// The same reset-only page under the newer oscillograph type.
    /// </summary>
    public class Mr700NewOscilloscopeForm : OldOsc.Mr700OldOscilloscopeForm
    {
        public Mr700NewOscilloscopeForm() { }
        public Mr700NewOscilloscopeForm(MR700 device) : base(device) { }
    }
}
