using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SYREDOR.Devices;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Devices.Structures;
using SYREDOR.Forms.Properties;
using Unicon.Common.Connection;

namespace SYREDOR.Forms.DevicePages
{
    /// <summary>
    /// Журнал устройства: читает записи T по одной, начиная с номера 0, до пустой записи и показывает их таблицей.
    /// Запись номер i выбирается так: записью номера в сущность номера (SetIndexEntity), иначе журнал просто
    /// читается снова (ReadRecord можно переопределить, например, чтобы сменить StartAddress).
    /// Журнал, который читает загрузчик устройства, передаёт null вместо сущности, переопределяет ReadJournal
    /// и по событиям загрузчика вызывает ShowRecords или OnReadFail.
    /// </summary>
    public class JournalBaseForm<T> : DevicePageForm where T : StructBase, new()
    {
        protected MemoryEntity<T> _journal;

        protected readonly DataTable _dataTable;

        protected readonly DataGridView _journalGrid;

        protected readonly Button _readBtn;

        /// <summary>
        /// Прочитанные записи (копии) в порядке строк таблицы
        /// </summary>
        protected readonly List<T> _records = new List<T>();

        protected int _recordNumber;

        private Action<int> _selectRecord;

        private Action _stop;

        public JournalBaseForm()
        {
            this._dataTable = new DataTable("Журнал");
            this._journalGrid = new DataGridView
            {
                DataSource = this._dataTable,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                MultiSelect = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells,
                BackgroundColor = SystemColors.Window
            };
            this.SetContent(this._journalGrid);
            this._readBtn = this.AddButton("Прочитать журнал", (s, e) => this.StartRead());
        }

        public JournalBaseForm(Device device, MemoryEntity<T> journal) : this()
        {
            this._device = device;
            this._journal = journal;
            this.SetTitle();
            if (journal != null)
            {
                Handler ok = HandlerHelper.CreateReadArrayHandler(this, this.OnRecordRead);
                Handler fail = HandlerHelper.CreateReadArrayHandler(this, this.OnReadFail);
                journal.AllReadOk += ok;
                journal.AllReadFail += fail;
                this._stop += () =>
                {
                    journal.RemoveStructQueries();
                    journal.AllReadOk -= ok;
                    journal.AllReadFail -= fail;
                };
            }
            this.Load += (s, e) =>
            {
                if (this.CanExchange)
                {
                    this.StartRead();
                }
            };
            this.FormClosed += (s, e) => this._stop?.Invoke();
        }

        public override string NodeName => "Журнал";

        public override Image NodeImage => Resources.js;

        /// <summary>
        /// Запись номер i выбирается записью i в сущность index (setIndex кладёт номер в её структуру),
        /// после удачной записи читается запись журнала.
        /// </summary>
        protected void SetIndexEntity<TIndex>(MemoryEntity<TIndex> index, Action<TIndex, ushort> setIndex) where TIndex : StructBase, new()
        {
            Handler ok = HandlerHelper.CreateReadArrayHandler(this, () => this._journal.LoadStruct());
            Handler fail = HandlerHelper.CreateReadArrayHandler(this, this.OnReadFail);
            index.AllWriteOk += ok;
            index.AllWriteFail += fail;
            this._stop += () =>
            {
                index.RemoveStructQueries();
                index.AllWriteOk -= ok;
                index.AllWriteFail -= fail;
            };
            this._selectRecord = i =>
            {
                setIndex(index.Value, (ushort)i);
                index.SaveStruct6();
            };
        }

        /// <summary>
        /// Очищает таблицу и читает журнал заново
        /// </summary>
        public void StartRead()
        {
            this._records.Clear();
            this._dataTable.Rows.Clear();
            this._recordNumber = 0;
            this._readBtn.Enabled = false;
            this._statusLabel.Text = "Идёт чтение журнала";
            this.ReadJournal();
        }

        protected virtual void ReadJournal()
        {
            this.ReadRecord(0);
        }

        protected virtual void ReadRecord(int index)
        {
            if (this._selectRecord != null)
            {
                this._selectRecord(index);
            }
            else
            {
                this._journal.LoadStruct();
            }
        }

        private void OnRecordRead()
        {
            if (this.IsEmpty(this._journal.Value))
            {
                this.OnJournalRead();
                return;
            }

            this.AddRecord(this._journal.Value.Clone<T>());
            this._recordNumber++;
            this.ReadRecord(this._recordNumber);
        }

        /// <summary>
        /// Показывает записи, прочитанные загрузчиком устройства, и завершает чтение
        /// </summary>
        protected void ShowRecords(IEnumerable<T> records)
        {
            foreach (T record in records)
            {
                this.AddRecord(record);
            }
            this.OnJournalRead();
        }

        protected void AddRecord(T record)
        {
            if (this._dataTable.Columns.Count == 0)
            {
                foreach (string column in this.GetColumns())
                {
                    this._dataTable.Columns.Add(column);
                }
                // Mono's grid takes columns added after binding only when bound again
                this._journalGrid.DataSource = null;
                this._journalGrid.DataSource = this._dataTable;
            }
            this._records.Add(record);
            this._dataTable.Rows.Add(this.GetRow(this._records.Count, record));
        }

        protected virtual void OnJournalRead()
        {
            this._readBtn.Enabled = true;
            this._statusLabel.Text = this._records.Count == 0 ? "Журнал пуст" : "Прочитано записей: " + this._records.Count;
        }

        protected virtual void OnReadFail()
        {
            this._readBtn.Enabled = true;
            this._statusLabel.Text = "Невозможно прочитать журнал";
        }

        /// <summary>
        /// Пустая запись заканчивает журнал; по умолчанию - её свойство IsEmpty или все слова нулевые
        /// </summary>
        protected virtual bool IsEmpty(T record)
        {
            return StructView.IsEmpty(record);
        }

        /// <summary>
        /// Заголовки столбцов; по умолчанию "№" и свойства записи
        /// </summary>
        protected virtual string[] GetColumns()
        {
            return new[] { "№" }.Concat(StructView.GetNames(typeof(T))).ToArray();
        }

        /// <summary>
        /// Ячейки строки записи (number - её номер с 1), в порядке GetColumns
        /// </summary>
        protected virtual object[] GetRow(int number, T record)
        {
            return new object[] { number }.Concat(StructView.GetValues(record)).ToArray();
        }
    }
}
