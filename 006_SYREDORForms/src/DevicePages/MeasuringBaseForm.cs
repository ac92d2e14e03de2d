using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SYREDOR.Devices;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Devices.Structures;
using SYREDOR.Forms.Properties;
using Unicon.Common.Connection;

namespace SYREDOR.Forms.DevicePages
{
    /// <summary>
    /// Измерения: пока окно открыто, циклически читает свои сущности и показывает каждую на своей вкладке
    /// таблицей "Параметр - Значение"; при закрытии чтение останавливается.
    /// Сущности добавляются AddEntity; строки по умолчанию - свойства структуры (StructView).
    /// </summary>
    public class MeasuringBaseForm : DevicePageForm
    {
        protected readonly TabControl _tabs;

        /// <summary>
        /// _start and _stop collect one subscribe and one unsubscribe action per AddEntity call.
        /// Each one runs for every entity.
        /// </summary>
        private Action _start;

        private Action _stop;

        public MeasuringBaseForm()
        {
            this._tabs = new TabControl();
            this.SetContent(this._tabs);
        }

        public MeasuringBaseForm(Device device) : this()
        {
            this._device = device;
            this.SetTitle();
            // Entities added in derived constructors are already in _start by the time Load fires.
            // Polling starts only if exchange is possible.
            this.Load += (s, e) =>
            {
                if (this.CanExchange)
                {
                    this._start?.Invoke();
                }
            };
            // Stop runs even if start never did. Removing a handler that was never added is a
            // no-op for C# events.
            this.FormClosed += (s, e) => this._stop?.Invoke();
        }

        public override string NodeName => "Измерения";

        public override Image NodeImage => Resources.measuring.ToBitmap();

        /// <summary>
        /// Вкладка caption с сущностью entity; rows строит строки из прочитанной структуры (null - её свойства)
        /// </summary>
        protected DataGridView AddEntity<T>(MemoryEntity<T> entity, string caption, Func<T, IEnumerable<(string Name, string Value)>> rows = null)
            where T : StructBase, new()
        {
            DataGridView grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells,
                BackgroundColor = SystemColors.Window
            };
            grid.Columns.Add("Name", "Параметр");
            grid.Columns.Add("Value", "Значение");
            TabPage page = new TabPage(caption);
            page.Controls.Add(grid);
            this._tabs.TabPages.Add(page);

            // Without rows, the default rows are the structure's properties from StructView.
            Func<T, IEnumerable<(string Name, string Value)>> getRows = rows ?? (v => StructView.GetRows(v));
            Handler ok = HandlerHelper.CreateReadArrayHandler(this, () => ShowRows(grid, getRows(entity.Value)));
            Handler fail = HandlerHelper.CreateReadArrayHandler(this, () => this._statusLabel.Text = "Нет связи: " + caption);
            // Subscribing is deferred to start, so a form that was never loaded holds no handlers
            // on the entity.
            this._start += () =>
            {
                entity.AllReadOk += ok;
                entity.AllReadFail += fail;
                entity.LoadStructCycle();
            };
            this._stop += () =>
            {
                // Cyclic queries are removed first, then the handlers are detached.
                entity.RemoveStructQueries();
                entity.AllReadOk -= ok;
                entity.AllReadFail -= fail;
            };
            return grid;
        }

        /// <summary>
        /// Existing rows are reused rather than rebuilt. For example, with 5 rows and 3 new values,
        /// rows 0–2 are overwritten and the last 2 are removed.
        /// </summary>
        private void ShowRows(DataGridView grid, IEnumerable<(string Name, string Value)> rows)
        {
            int i = 0;
            foreach ((string name, string value) in rows)
            {
                if (i == grid.Rows.Count)
                {
                    grid.Rows.Add(name, value);
                }
                else
                {
                    grid.Rows[i].SetValues(name, value);
                }
                i++;
            }
            while (grid.Rows.Count > i)
            {
                grid.Rows.RemoveAt(i);
            }
            this._statusLabel.Text = "Измерения прочитаны " + DateTime.Now.ToLongTimeString();
        }
    }

    /// <summary>
    /// Измерения из аналоговой и дискретной баз; строки каждой можно задать, переопределив AnalogRows / DiscretRows
    /// </summary>
    public class MeasuringBaseForm<TAnalog, TDiscret> : MeasuringBaseForm
        where TAnalog : StructBase, new()
        where TDiscret : StructBase, new()
    {
        public MeasuringBaseForm()
        {
        }

        public MeasuringBaseForm(Device device, MemoryEntity<TAnalog> analog, MemoryEntity<TDiscret> discret) : base(device)
        {
            // The overridable AnalogRows and DiscretRows are passed as delegates. They are only
            // called when data is read, so any override is the one used.
            this.AddEntity(analog, "Аналоговые сигналы", this.AnalogRows);
            this.AddEntity(discret, "Дискретные сигналы", this.DiscretRows);
        }

        protected virtual IEnumerable<(string Name, string Value)> AnalogRows(TAnalog value)
        {
            return StructView.GetRows(value);
        }

        protected virtual IEnumerable<(string Name, string Value)> DiscretRows(TDiscret value)
        {
            return StructView.GetRows(value);
        }
    }
}
