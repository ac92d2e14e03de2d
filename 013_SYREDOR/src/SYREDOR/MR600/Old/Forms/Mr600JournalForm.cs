/*
 * Base page for МР600 journals. The constructor builds a DataTable whose first column numbers the
 * rows and whose other columns are the public fields of a record type, found by reflection, and
 * binds it to a read-only grid. StartRead clears the rows, disables the button and calls
 * ReadJournal, which subclasses override to start the device load. Their event handlers then call
 * OnRecordRead for each record, and OnJournalRead or OnReadFail at the end; both re-enable the
 * button. Every callback goes through RunOnUi because device events may come from another thread.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SYREDOR.Forms.DevicePages;

namespace SYREDOR.MR600.Old.Forms
{
    /// <summary>
    /// Журнал МР600, читаемый цепочкой запросов устройства (LoadSystemJournal, LoadAlarmJournal): одна
    /// строка на запись, столбцы - поля записи (SystemRecord, AlarmRecord). Not generic nor abstract:
    /// DllLoader creates every page type of a device DLL through its parameterless constructor.
    /// </summary>
    public class Mr600JournalForm : DevicePageForm
    {
        private readonly FieldInfo[] _fields;
        private readonly DataTable _table = new DataTable("Журнал");
        private readonly Button _readBtn;
        private readonly DataGridView _grid;
        protected readonly MR600 _mr600;

        public Mr600JournalForm()
        {
        }

        protected Mr600JournalForm(MR600 device, Type recordType)
        {
            this._device = this._mr600 = device;
            this._table.Columns.Add("№");
            // The same FieldInfo array makes both the columns and, in OnRecordRead, each row's
            // values, so columns and values always line up whatever order GetFields returns.
            this._fields = recordType.GetFields();
            foreach (FieldInfo field in this._fields)
            {
                this._table.Columns.Add(field.Name);
            }
            this.SetContent(this._grid = new DataGridView { DataSource = this._table, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells });
            this._readBtn = this.AddButton("Прочитать журнал", (s, e) => this.StartRead());
            this.SetTitle();
            this.Load += (s, e) => { if (this.CanExchange) this.StartRead(); };
        }

        public void StartRead()
        {
            this._table.Rows.Clear();
            this._readBtn.Enabled = false;
            this._statusLabel.Text = "Идёт чтение журнала";
            this.ReadJournal();
        }

        /// <summary>
        /// Ставит первую запись журнала; остальные ставит устройство
        /// </summary>
        protected virtual void ReadJournal()
        {
        }

        protected void OnRecordRead(object record)
        {
            // The row number is the current count plus one: with two rows already present, the
            // next record is numbered 3.
            this.RunOnUi(() => this._table.Rows.Add(new object[] { this._table.Rows.Count + 1 }.Concat(this._fields.Select(f => f.GetValue(record))).ToArray()));
        }

        protected void OnJournalRead()
        {
            this.RunOnUi(() =>
            {
                this._readBtn.Enabled = true;
                this._grid.AutoResizeColumns();
                this._statusLabel.Text = this._table.Rows.Count == 0 ? MR600.JURNAL_CLEAR : "Прочитано записей: " + this._table.Rows.Count;
            });
        }

        protected void OnReadFail()
        {
            this.RunOnUi(() =>
            {
                this._readBtn.Enabled = true;
                this._statusLabel.Text = "Невозможно прочитать журнал";
            });
        }

        private void RunOnUi(Action action)
        {
            // A callback that arrives after the form is disposed is dropped instead of touching a
            // disposed control.
            if (this.IsDisposed) return;
            if (this.InvokeRequired) this.BeginInvoke(action);
            else action();
        }

        public override Type FormDevice => typeof(MR600);
    }
}
