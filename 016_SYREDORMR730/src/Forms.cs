/*
 * Windows Forms pages for an MR730 device: the system and alarm journals shown as tables,
 * measurement words shown in a list, and the settings shown in a property grid with read, write
 * and file buttons. Each page subscribes to device events in its constructor, keeps the handlers
 * in locals, and removes the same instances on FormClosed. Device callbacks can arrive off the UI
 * thread, so every handler routes its UI work through BeginInvoke and skips it once the form is
 * disposed. The journal page drives reading through StartRead and the virtual ReadJournal; the
 * alarm page reuses all of it with its own record type and reader.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SYREDOR.Devices;
using SYREDOR.Forms.DevicePages;
using SYREDOR.MR730.Properties;
using SYREDOR.Forms.Structures;
using Unicon.Common.Connection;

namespace SYREDOR.MR730
{
    /// <summary>
    /// Журнал системы МР730, читаемый цепочкой запросов устройства (LoadSystemJournal): одна строка
    /// на запись, столбцы - поля записи (SystemRecord). The alarm journal page derives from it: DllLoader
    /// lists every page type of the DLL, so a separate base page would show as a node of its own.
    /// </summary>
    public class SystemJournalForm : DevicePageForm
    {
        /// <summary>
        /// Public fields of the record type, read once in the constructor; their order sets both
        /// the column order after "№" and the order of values in each added row.
        /// </summary>
        private readonly FieldInfo[] _fields;
        private readonly DataTable _table = new DataTable("Журнал");
        private readonly Button _readBtn;
        private readonly DataGridView _grid;
        /// <summary>
        /// Protected so that an overriding ReadJournal can reach the device to replace and load its
        /// journal.
        /// </summary>
        protected readonly MR730 _mr730;

        public SystemJournalForm() { }

        /// <summary>
        /// Builds the table and UI only; no device event is wired here, so each public constructor
        /// that chains to this one has to subscribe its own done, record and fail handlers.
        /// </summary>
        protected SystemJournalForm(MR730 device, Type recordType)
        {
            this._device = this._mr730 = device;
            this._table.Columns.Add("№");
            this._fields = recordType.GetFields();
            foreach (FieldInfo field in this._fields) this._table.Columns.Add(field.Name);
            // The grid is bound to the table, so rows added in OnRecordRead appear without further
            // calls; with AllowUserToAddRows off the grid shows no blank input row.
            this.SetContent(this._grid = new DataGridView { DataSource = this._table, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells });
            this._readBtn = this.AddButton("Прочитать журнал", (s, e) => this.StartRead());
            this.SetTitle();
            // Reading starts by itself only when the page can exchange with the device; otherwise
            // the user has to press the button.
            this.Load += (s, e) => { if (this.CanExchange) this.StartRead(); };
        }

        public DataTable Table => this._table;

        public void StartRead()
        {
            // The table is cleared before every read, so a second read replaces the rows instead
            // of appending to them.
            this._table.Rows.Clear();
            // The button stays disabled until OnJournalRead or OnReadFail turns it back on.
            this._readBtn.Enabled = false;
            this._statusLabel.Text = "Идёт чтение журнала";
            this.ReadJournal();
        }

        /// <summary>
        /// The record handler receives only an index and looks the record up in
        /// device.SystemJournal, which ReadJournal replaces at the start of each read.
        /// </summary>
        public SystemJournalForm(MR730 device) : this(device, typeof(SystemRecord))
        {
            Handler done = s => this.OnJournalRead();
            IndexHandler record = (s, i) => this.OnRecordRead(device.SystemJournal[i]);
            IndexHandler fail = (s, i) => this.OnReadFail();
            device.SystemJournalLoadOk += done;
            device.SystemJournalRecordLoadOk += record;
            device.SystemJournalRecordLoadFail += fail;
            // On close the journal is removed from the device before the handlers are detached.
            this.FormClosed += (s, e) =>
            {
                device.RemoveSystemJournal();
                device.SystemJournalLoadOk -= done;
                device.SystemJournalRecordLoadOk -= record;
                device.SystemJournalRecordLoadFail -= fail;
            };
        }

        protected virtual void ReadJournal()
        {
            // A fresh journal object is created before every load, so the indexes passed to the
            // record handler refer to records of this read only.
            this._mr730.SystemJournal = new MR730.CSystemJournal();
            this._mr730.LoadSystemJournal();
        }


        /// <summary>
        /// The running number is computed inside the UI action, so rows are numbered in the order
        /// they reach the UI thread: with 2 rows already present, the next row gets 3, followed by
        /// the record's field values in column order.
        /// </summary>
        protected void OnRecordRead(object record) => this.RunOnUi(() => this._table.Rows.Add(new object[] { this._table.Rows.Count + 1 }.Concat(this._fields.Select(f => f.GetValue(record))).ToArray()));

        protected void OnJournalRead() => this.RunOnUi(() =>
        {
            this._readBtn.Enabled = true;
            this._grid.AutoResizeColumns();
            // Zero rows shows "Журнал пуст"; otherwise the count is shown, for example "Прочитано
            // записей: 12".
            this._statusLabel.Text = this._table.Rows.Count == 0 ? "Журнал пуст" : "Прочитано записей: " + this._table.Rows.Count;
        });

        /// <summary>
        /// A failed record re-enables the button and shows an error; rows added before the failure
        /// stay in the table.
        /// </summary>
        protected void OnReadFail() => this.RunOnUi(() =>
        {
            this._readBtn.Enabled = true;
            this._statusLabel.Text = "Невозможно прочитать журнал";
        });

        /// <summary>
        /// Runs the action directly on the UI thread, otherwise queues it with BeginInvoke without
        /// blocking the calling thread; a disposed form is skipped so late device events do
        /// nothing.
        /// </summary>
        private void RunOnUi(Action action)
        {
            if (this.IsDisposed) return;
            if (this.InvokeRequired) this.BeginInvoke(action);
            else action();
        }

        public override Type FormDevice => typeof(MR730);
        public override string NodeName => "Журнал системы";
        public override Image NodeImage => Resources.js;
    }

    /// <summary>
    /// Измерения МР730: слова аналоговых сигналов и диагностики, читаемые в цикле.
    /// No line of the first commit shows what each word means, so they are listed as words.
    /// </summary>
    public class MeasuringForm : DevicePageForm
    {
        private readonly ListBox _words = new ListBox();

        public MeasuringForm() { }

        /// <summary>
        /// One handler serves both the analog and the diagnostic event, so each event redraws the
        /// whole list from both arrays.
        /// </summary>
        public MeasuringForm(MR730 device)
        {
            this._device = device;
            this.SetContent(this._words);
            this.SetTitle();
            Handler show = s => this.Show(device);
            device.AnalogSignalsLoadOK += show;
            device.DiagnosticLoadOk += show;
            // Both cyclic reads start only if the page can exchange; closing the form detaches the
            // handler and then removes both reads from the device.
            this.Load += (s, e) =>
            {
                if (!this.CanExchange) return;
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

        /// <summary>
        /// Rebuilds the list from scratch between BeginUpdate and EndUpdate; diagnostic words are
        /// written as four hex digits, so 10 shows as 0x000A.
        /// </summary>
        private void Show(MR730 device)
        {
            Action show = () =>
            {
                this._words.BeginUpdate();
                this._words.Items.Clear();
                for (int i = 0; i < device.Analog.Length; i++) this._words.Items.Add($"Аналоговый сигнал {i}: {device.Analog[i]}");
                for (int i = 0; i < device.Diagnostic.Length; i++) this._words.Items.Add($"Диагностика {i}: 0x{device.Diagnostic[i]:X4}");
                this._words.EndUpdate();
                this._statusLabel.Text = "Измерения прочитаны";
            };
            // The same disposed and thread check as the journal page's RunOnUi, applied to this
            // page's update.
            if (this.IsDisposed) return;
            if (this.InvokeRequired) this.BeginInvoke(show);
            else show();
        }

        public override Type FormDevice => typeof(MR730);
        public override string NodeName => "Измерения";
        public override Image NodeImage => Resources.measuring.ToBitmap();
    }

    /// <summary>
    /// Уставки МР730 в сетке свойств устройства; читает и пишет их слотами
    /// устройства, хранит в файле уставок (Serialize/Deserialize).
    /// </summary>
    public class ConfigurationForm : DevicePageForm
    {
        private readonly PropertyGrid _grid = new PropertyGrid();
        private readonly MR730 _mr730;

        public ConfigurationForm() { }

        /// <summary>
        /// The property grid edits the device object itself, so values read, loaded from file or
        /// typed in all live on the device that the save methods later write.
        /// </summary>
        public ConfigurationForm(MR730 device)
        {
            this._device = this._mr730 = device;
            this._grid.SelectedObject = device;
            this.SetContent(this._grid);
            this.AddButton("Прочитать из устройства", (s, e) => this.ReadConfiguration());
            this.AddButton("Записать в устройство", (s, e) => { if (MessageBox.Show("Записать уставки в устройство?", "Запись уставок", MessageBoxButtons.YesNo) == DialogResult.Yes) this.WriteConfiguration(); });
            this.AddButton("Сохранить в файл", (s, e) => this.FileDialog(new SaveFileDialog(), device.Serialize));
            this.AddButton("Загрузить из файла", (s, e) => this.FileDialog(new OpenFileDialog(), device.Deserialize));
            this.SetTitle();
            // Three shared handlers cover all eight groups of settings, so the status line only
            // shows the result of whichever group reported last.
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
            // The settings are read automatically only when the page can exchange and the static
            // Device.AutoloadConfig is set.
            this.Load += (s, e) => { if (this.CanExchange && Device.AutoloadConfig) this.ReadConfiguration(); };
        }

        /// <summary>
        /// Starts the eight group loads one after another without waiting; each completion updates
        /// the status and refreshes the grid.
        /// </summary>
        public void ReadConfiguration()
        {
            this._statusLabel.Text = "Идёт чтение уставок";
            this._mr730.LoadInputSignals();
            this._mr730.LoadOutputSignals();
            this._mr730.LoadExternalDefenses();
            this._mr730.LoadTokDefenses();
            this._mr730.LoadVoltageDefenses();
            this._mr730.LoadFrequenceDefenses();
            this._mr730.LoadEngineDefenses();
            this._mr730.LoadAutomaticsPage();
        }

        /// <summary>
        /// The eight groups are saved first and ConfirmConstraint is called last, after every save
        /// has been started.
        /// </summary>
        public void WriteConfiguration()
        {
            this._statusLabel.Text = "Идёт запись уставок";
            this._mr730.SaveInputSignals();
            this._mr730.SaveOutputSignals();
            this._mr730.SaveExternalDefenses();
            this._mr730.SaveTokDefenses();
            this._mr730.SaveVoltageDefenses();
            this._mr730.SaveFrequenceDefenses();
            this._mr730.SaveEngineDefenses();
            this._mr730.SaveAutomaticsPage();
            this._mr730.ConfirmConstraint();
        }

        /// <summary>
        /// The file action runs only when the dialog returns OK; the grid is refreshed afterwards
        /// so values loaded from the file become visible.
        /// </summary>
        private void FileDialog(FileDialog dialog, Action<string> action)
        {
            dialog.Filter = "Файл уставок МР73X (*.xml)|*.xml";
            if (dialog.ShowDialog() != DialogResult.OK) return;
            action(dialog.FileName);
            this._grid.Refresh();
        }

        private void Status(string text)
        {
            // The grid is refreshed with the status so values that a load just wrote into the
            // device show up.
            Action show = () => { this._statusLabel.Text = text; this._grid.Refresh(); };
            if (this.IsDisposed) return;
            if (this.InvokeRequired) this.BeginInvoke(show);
            else show();
        }

        public override Type FormDevice => typeof(MR730);
        public override string NodeName => "Конфигурация";
        public override Image NodeImage => Resources.config.ToBitmap();
    }

    /// <summary>
    /// Alarm journal page: the base table takes its columns from the public fields of AlarmRecord,
    /// and this class wires the alarm events and its own reader.
    /// </summary>
    public class AlarmJournalForm : SystemJournalForm
    {
        public AlarmJournalForm() { }

        public AlarmJournalForm(MR730 device) : base(device, typeof(AlarmRecord))
        {
            Handler done = s => this.OnJournalRead();
            // The index refers to device.AlarmJournal, which the ReadJournal override replaces at
            // the start of each read.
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
            // The alarm journal gets the device itself, whose transformer ratios scale the values
            // when records are decoded.
            this._mr730.AlarmJournal = new MR730.CAlarmJournal(this._mr730);
            this._mr730.LoadAlarmJournal();
        }

        public override string NodeName => "Журнал аварий";
        public override Image NodeImage => Resources.ja;
    }
}
