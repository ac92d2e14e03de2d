/*
 * Shows the alarm journal in a grid bound to a DataTable. Reading takes two steps: ReadJournal
 * clears the table and requests the journal info, and when that arrives OnInfoRead requests the
 * records. Once all records are loaded, ShowRecords appends them, numbered from 1. Handlers are
 * subscribed in the constructor and removed on close, and one fail handler serves both failure
 * events.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Forms.DevicePages;
using SYREDOR.Forms.Properties;
using Unicon.Common.Connection;

namespace SYREDOR.CS
{
    /// <summary>
    /// Журнал аварий ТЦС100: сведения о журнале (LoadJournalInfo), затем все записи (ReadJournal), новые первыми
    /// </summary>
    public class CsAlarmJournalForm : DevicePageForm
    {
        private readonly CS _cs;

        public CsAlarmJournalForm()
        {
        }

        public CsAlarmJournalForm(CS device)
        {
            this._device = this._cs = device;
            this.SetTitle();
            foreach (string column in new[] { "№", "Дата/Время", "Сообщение", "Значение", "Дискреты 1-10", "Дискреты 11-20", "Дискреты 21-30", "Дискреты 31-40", "Реле", "КИС" })
            {
                // The column order must match the argument order of Rows.Add in ShowRecords.
                this.Table.Columns.Add(column);
            }
            this.SetContent(new DataGridView { DataSource = this.Table, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells });
            this.AddButton("Прочитать журнал", (s, e) => this.ReadJournal());
            Handler info = HandlerHelper.CreateReadArrayHandler(this, this.OnInfoRead);
            Handler all = HandlerHelper.CreateReadArrayHandler(this, this.ShowRecords);
            Handler fail = HandlerHelper.CreateReadArrayHandler(this, () => this._statusLabel.Text = "Невозможно прочитать журнал");
            device.AlarmJournalInfoLoadOk += info;
            device.AllAlarmJournalLoadOk += all;
            device.AlarmJournalInfoLoadFail += fail;
            device.AlarmJournalLoadFail += fail;
            this.Load += (s, e) =>
            {
                if (this.CanExchange)
                {
                    this.ReadJournal();
                }
            };
            this.FormClosed += (s, e) =>
            {
                device.AlarmJournalInfoLoadOk -= info;
                device.AllAlarmJournalLoadOk -= all;
                device.AlarmJournalInfoLoadFail -= fail;
                device.AlarmJournalLoadFail -= fail;
            };
        }

        /// <summary>
        /// The grid's DataSource, so rows added here appear on screen.
        /// </summary>
        public DataTable Table { get; } = new DataTable("Журнал_аварий");

        public void ReadJournal()
        {
            // Cleared first so a repeated read does not append to old rows.
            this.Table.Rows.Clear();
            this._statusLabel.Text = "Идёт чтение журнала";
            this._cs.LoadJournalInfo();
        }

        private void OnInfoRead()
        {
            // Records are requested even when SlotsCount is 0; the empty status is set only
            // afterwards.
            this._cs.ReadJournal();
            if (this._cs.Journal.SlotsCount == 0)
            {
                this._statusLabel.Text = "Журнал пуст";
            }
        }

        private void ShowRecords()
        {
            foreach (CS.AlarmJournalRecord r in this._cs.Journal.Records)
            {
                // The number is taken before the row is added: 1 for the first row, 2 for the
                // second.
                this.Table.Rows.Add(this.Table.Rows.Count + 1, r.Time, r.Message, r.Value, r.Discret_1, r.Discret_2, r.Discret_3, r.Discret_4, r.Relay, r.Kis);
            }
            // Counts the rows added since the last clear.
            this._statusLabel.Text = "Прочитано записей: " + this.Table.Rows.Count;
        }

        public override Type FormDevice => typeof(CS);

        public override string NodeName => "Журнал аварий";

        public override Image NodeImage => Resources.ja;
    }
}
