/*
 * Shows a device's diagnostics and clock in a two-column grid and lets the user write the clock or
 * send an acknowledge command. The constructor builds fixed rows: six read-only status rows, then
 * seven clock rows. It subscribes handlers to the device's load and save events, starts the cyclic
 * reads on Load when exchange is allowed, and on close stops them and unsubscribes. ShowDiagnostic
 * and ShowTime fill column 1 by row index. The _clockEdited flag keeps ShowTime from overwriting a
 * user's edit until WriteTime succeeds.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Forms.DevicePages;
using SYREDOR.Forms.Properties;
using Unicon.Common.Connection;

namespace SYREDOR.CS
{
    /// <summary>
    /// Диагностика ТЦС100: дискретные входы, реле и КИС (читаются в цикле), часы устройства (читаются в цикле,
    /// правятся в таблице и записываются) и команда квитирования.
    /// </summary>
    public class CS_DiagnosticForm : DevicePageForm
    {
        /// <summary>
        /// The order matches the clock array in ShowTime and the cell indices in WriteTime: element
        /// i lives in row 6 + i.
        /// </summary>
        private static readonly string[] ClockNames = { "Год", "Месяц", "День", "Часы", "Минуты", "Секунды", "Миллисекунды" };

        private readonly CS _cs;

        private readonly DataGridView _grid = new DataGridView { AllowUserToAddRows = false, RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };

        /// <summary>
        /// Set when any cell edit begins and cleared only after a successful WriteTime.
        /// </summary>
        private bool _clockEdited;

        public CS_DiagnosticForm()
        {
        }

        public CS_DiagnosticForm(CS device)
        {
            this._device = this._cs = device;
            this.SetTitle();
            this._grid.Columns.Add("Name", "Параметр");
            this._grid.Columns.Add("Value", "Значение");
            this._grid.Columns[0].ReadOnly = true;
            foreach (string name in new[] { "Дискреты 1-10", "Дискреты 11-20", "Дискреты 21-30", "Дискреты 31-40", "Реле", "КИС" }.Concat(ClockNames))
            {
                this._grid.Rows.Add(name, string.Empty);
            }
            // Rows 0-5 hold read status; clock rows 6-12 stay editable, and column 0 is read-only
            // for all rows.
            for (int i = 0; i < 6; i++)
            {
                this._grid.Rows[i].ReadOnly = true;
            }
            // Only clock value cells are editable, so only a clock edit can raise this.
            this._grid.CellBeginEdit += (s, e) => this._clockEdited = true;
            this.SetContent(this._grid);
            this.AddButton("Записать время", (s, e) => this.WriteTime());
            this.AddButton("Квитировать", (s, e) => device.SendCvitCommand(CS.LogicCommand.CVIT));
            // One fail handler serves both diagnostic and time failures, so either shows the same
            // status text.
            Handler diagnostic = HandlerHelper.CreateReadArrayHandler(this, this.ShowDiagnostic);
            Handler time = HandlerHelper.CreateReadArrayHandler(this, this.ShowTime);
            Handler fail = HandlerHelper.CreateReadArrayHandler(this, () => this._statusLabel.Text = "Нет связи с устройством");
            Handler cvitOk = HandlerHelper.CreateReadArrayHandler(this, () => this._statusLabel.Text = "Квитирование выполнено");
            Handler cvitFail = HandlerHelper.CreateReadArrayHandler(this, () => this._statusLabel.Text = "Невозможно выполнить квитирование");
            device.DiagnosticLoadOk += diagnostic;
            device.DiagnosticLoadFail += fail;
            device.TimeLoadOk += time;
            device.TimeLoadFail += fail;
            device.CvitCommandSaveOk += cvitOk;
            device.CvitCommandSaveFail += cvitFail;
            this.Load += (s, e) =>
            {
                if (this.CanExchange)
                {
                    device.LoadDiagnosticCycle();
                    device.LoadTimeCycle();
                }
            };
            // Unsubscribing keeps device events from reaching the closed form's grid and label.
            this.FormClosed += (s, e) =>
            {
                device.RemoveDiagnostic();
                device.StopReadingTime();
                device.DiagnosticLoadOk -= diagnostic;
                device.DiagnosticLoadFail -= fail;
                device.TimeLoadOk -= time;
                device.TimeLoadFail -= fail;
                device.CvitCommandSaveOk -= cvitOk;
                device.CvitCommandSaveFail -= cvitFail;
            };
        }

        public DataGridView Grid => this._grid;

        /// <summary>
        /// Bits in BitArray index order, e.g. true, false, true gives "101".
        /// </summary>
        private static string Bits(BitArray bits) => string.Concat(bits.Cast<bool>().Select(b => b ? "1" : "0"));

        private void ShowDiagnostic()
        {
            // Fills rows 0 to DISKRETINPUTS_CNT - 1; the relay row is 4 and the KIS row is 5.
            for (int i = 0; i < CS.DISKRETINPUTS_CNT; i++)
            {
                this._grid[1, i].Value = Bits(this._cs.GetDiskretInputs(i));
            }
            this._grid[1, 4].Value = Bits(this._cs.GetDiskretOutputs());
            this._grid[1, 5].Value = string.Join(" ", this._cs.GetKISInputs());
            this._statusLabel.Text = string.Empty;
        }

        private void ShowTime()
        {
            // A pending edit wins over the cyclic read.
            if (this._clockEdited)
            {
                return;
            }
            ushort[] clock = { this._cs.TIME_YEAR, this._cs.TIME_MONTH, this._cs.TIME_DATE, this._cs.TIME_HOUR, this._cs.TIME_MINUTES, this._cs.TIME_SECONDS, this._cs.TIME_MSECONDS };
            for (int i = 0; i < clock.Length; i++)
            {
                this._grid[1, 6 + i].Value = clock[i].ToString();
            }
        }

        /// <summary>
        /// Записывает часы такими, как они стоят в таблице (правку можно начать в любой момент: чтение её не затирает)
        /// </summary>
        public void WriteTime()
        {
            // Convert.ToUInt16 throws on text that is not a number or falls outside 0-65535, e.g.
            // "70000"; the catch below turns that into a status message.
            Func<int, ushort> cell = i => Convert.ToUInt16(this._grid[1, 6 + i].Value);
            // If a later cell fails, the fields assigned before it keep their new values, but
            // nothing is sent.
            try
            {
                this._cs.TIME_YEAR = cell(0);
                this._cs.TIME_MONTH = cell(1);
                this._cs.TIME_DATE = cell(2);
                this._cs.TIME_HOUR = cell(3);
                this._cs.TIME_MINUTES = cell(4);
                this._cs.TIME_SECONDS = cell(5);
                this._cs.TIME_MSECONDS = cell(6);
            }
            catch (Exception)
            {
                this._statusLabel.Text = "Неверное значение времени";
                return;
            }
            // After the write the flag is cleared, so the cyclic read refreshes the clock cells
            // again.
            this._cs.WriteTime();
            this._clockEdited = false;
        }

        public override Type FormDevice => typeof(CS);

        public override string NodeName => "Диагностика";

        public override Image NodeImage => Resources.measuring.ToBitmap();
    }
}
