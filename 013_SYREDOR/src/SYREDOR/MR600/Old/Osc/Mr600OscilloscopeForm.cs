using System;
using System.Drawing;
using System.Windows.Forms;
using SYREDOR.Forms.DevicePages;
using SYREDOR.Forms.Properties;
using SYREDOR.MBServer;
using Unicon.Common.Connection;
using Unicon.Common.Connection.Queries;
using Oscilloscope = SYREDOR.MR600.Old.HelpClasses.Oscilloscope;

namespace SYREDOR.MR600.Old.Osc
{
    /// <summary>
    /// Осциллограф МР600 до версии 3.0: читает запись журнала осциллографа (Oscilloscope,
    /// 0x3800-0x3818) вместе с входными сигналами и показывает её слова. The first commit shows
    /// neither the address of the oscillogram settings that CreateJournal reads (_oscSettings) nor
    /// that of the recording that PrepareData decodes, so the page goes no further than the record.
    /// </summary>
    public class Mr600OscilloscopeForm : DevicePageForm
    {
        private readonly Oscilloscope _oscilloscope;
        private readonly ListBox _words = new ListBox();

        public Mr600OscilloscopeForm()
        {
        }

        public Mr600OscilloscopeForm(MR600 device)
        {
            this._device = device;
            this._oscilloscope = new Oscilloscope(device);
            this._oscilloscope.Initialize();
            this.SetContent(this._words);
            this.AddButton("Прочитать журнал осциллографа", (s, e) => this.ReadJournal());
            this.SetTitle();
            CompleteExchangeHandler exchange = this.OnExchange;
            this.Load += (s, e) =>
            {
                device.MB.CompleteExchange += exchange;
                if (this.CanExchange) this.ReadJournal();
            };
            this.FormClosed += (s, e) => device.MB.CompleteExchange -= exchange;
        }

        private void ReadJournal()
        {
            this._statusLabel.Text = "Идёт чтение журнала осциллографа";
            this._oscilloscope.LoadOscilloscopeSettings();
        }

        private void OnExchange(object sender, Query query)
        {
            if (query.deviceObj != this._oscilloscope) return;
            this._oscilloscope.OnMbCompleteExchange(sender, query);
            Action show = () =>
            {
                this._words.Items.Clear();
                if (query.fail != 0)
                {
                    this._statusLabel.Text = "Невозможно прочитать журнал осциллографа";
                    return;
                }
                ushort[] words = Common.TOWORDS(query.readBuffer, true);
                for (int i = 0; i < words.Length; i++)
                {
                    this._words.Items.Add(string.Format("Слово {0}: 0x{1:X4}", i, words[i]));
                }
                this._statusLabel.Text = "Журнал осциллографа прочитан";
            };
            if (this.IsDisposed) return;
            if (this.InvokeRequired) this.BeginInvoke(show);
            else show();
        }

        public override Type FormDevice => typeof(MR600);

        public override string NodeName => "Осциллограф";

        public override Image NodeImage => Resources.oscilloscope.ToBitmap();
    }
}
