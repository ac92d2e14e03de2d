/*
 * Reads one journal record of the device's oscilloscope through the Modbus exchange and lists it
 * as text lines. The constructor initializes the oscilloscope, adds a read button, attaches
 * OnExchange to the device's CompleteExchange on Load and detaches it on FormClosed. ReadJournal
 * starts a read with LoadOscilloscopeSettings. The finished query returns through OnExchange,
 * which hands it to the oscilloscope first and then, on the form's thread, refills the list from
 * GetLines or shows a failure status. The base GetLines returns no lines, so subclasses supply the
 * decoding.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SYREDOR.Devices;
using SYREDOR.Forms.Properties;
using SYREDOR.MBServer;
using Unicon.Common.Connection;
using Unicon.Common.Connection.Queries;

namespace SYREDOR.Forms.DevicePages
{
    /// <summary>
    /// Осциллограф старых устройств на основе Oscilloscope (МР600 до 3.0, ТЗЛ): читает запись журнала
    /// осциллографа (слот, который задаёт Initialize осциллографа устройства) и показывает её строками,
    /// которые даёт страница устройства (GetLines).
    /// </summary>
    public class OscilloscopeRecordForm : DevicePageForm
    {
        protected readonly Oscilloscope _oscilloscope;
        private readonly ListBox _lines = new ListBox();

        /// <summary>
        /// Builds no content, buttons or exchange subscription.
        /// </summary>
        public OscilloscopeRecordForm()
        {
        }

        public OscilloscopeRecordForm(Device device, Oscilloscope oscilloscope)
        {
            this._device = device;
            this._oscilloscope = oscilloscope;
            this._oscilloscope.Initialize();
            this.SetContent(this._lines);
            this.AddButton("Прочитать журнал осциллографа", (s, e) => this.ReadJournal());
            this.SetTitle();
            // The same handler is attached on Load and detached on FormClosed, so a closed form
            // stops receiving exchanges.
            CompleteExchangeHandler exchange = this.OnExchange;
            this.Load += (s, e) =>
            {
                device.MB.CompleteExchange += exchange;
                // The handler is attached before the first read, so that read's completion is not
                // missed; the read is skipped when CanExchange is false.
                if (this.CanExchange) this.ReadJournal();
            };
            this.FormClosed += (s, e) => device.MB.CompleteExchange -= exchange;
        }

        /// <summary>
        /// Строки прочитанной записи журнала (words - её слова)
        /// </summary>
        protected virtual IEnumerable<string> GetLines(ushort[] words)
        {
            return new string[0];
        }

        private void ReadJournal()
        {
            this._statusLabel.Text = "Идёт чтение журнала осциллографа";
            this._oscilloscope.LoadOscilloscopeSettings();
        }

        private void OnExchange(object sender, Query query)
        {
            // CompleteExchange fires for every query of the device, so queries of other objects
            // are ignored.
            if (query.deviceObj != this._oscilloscope) return;
            this._oscilloscope.OnMbCompleteExchange(sender, query);
            Action show = () =>
            {
                this._lines.Items.Clear();
                // The list is cleared before the fail check, so a failed read leaves it empty.
                if (query.fail != 0)
                {
                    this._statusLabel.Text = "Невозможно прочитать журнал осциллографа";
                    return;
                }
                foreach (string line in this.GetLines(Common.TOWORDS(query.readBuffer, true)))
                {
                    this._lines.Items.Add(line);
                }
                this._statusLabel.Text = "Журнал осциллографа прочитан";
            };
            // An exchange can complete after the form is closed and disposed; then nothing is
            // shown.
            if (this.IsDisposed) return;
            // The event can be raised off the form's thread, so the update is marshalled with
            // BeginInvoke.
            if (this.InvokeRequired) this.BeginInvoke(show);
            else show();
        }

        public override string NodeName => "Осциллограф";

        public override Image NodeImage => Resources.oscilloscope.ToBitmap();
    }
}
