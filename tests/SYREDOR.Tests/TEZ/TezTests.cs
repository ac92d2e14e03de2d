/*
 * Runs the Tez device and its forms against a Slave loaded from the TEZ.txt image over Modbus TCP.
 * The constructor starts that Slave and links a new Modbus to it before the device is created.
 * Dispose drains and closes the link before the Slave is disposed, so each test has its own
 * connection. The tests cover identification from the version the device reports, the choice of
 * configuration form by version string, and opening every form, pumping messages where a page must
 * wait for a read.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DeviceStandIn;
using SYREDOR.Interfaces;
using SYREDOR.MBServer;
using SYREDOR.TEZ;
using SYREDOR.TEZ.Configuration;
using SYREDOR.TEZ.FileSharing;
using SYREDOR.TEZ.NewConfiguration;
using SYREDOR.TEZ.TezStatus;
using Unicon.Common.Connection;
using Xunit;

namespace SYREDOR.Tests.TEZ
{
    /// <summary>The ТЭЗ-24 and its pages against the device stand-in with images/TEZ.txt (firmware 1.4.3).</summary>
    public class TezTests : IDisposable
    {
        private readonly Slave _slave;
        private readonly MBServer.Modbus _mb = new MBServer.Modbus();
        private readonly Tez _device;

        public TezTests()
        {
            // The device receives the Modbus only after Connect has attached the TCP socket to it.
            this._slave = StandInLink.Slave("TEZ.txt");
            StandInLink.Connect(this._slave, this._mb);
            this._device = new Tez(this._mb) { DeviceNumber = 1, IsConnect = true };
        }

        public void Dispose()
        {
            // Close drains the query queue before the Slave is disposed, so no query is still
            // pending once it stops.
            StandInLink.Close(this._mb);
            this._slave.Dispose();
        }

        /// <summary>
        /// Searches nested controls depth first and returns the first control that matches, or
        /// null.
        /// </summary>
        private static Control Find(Control control, Func<Control, bool> match) =>
            match(control) ? control : control.Controls.Cast<Control>().Select(c => Find(c, match)).FirstOrDefault(c => c != null);

        [Fact]
        public void IdentifiesItselfFromTheStandInImage()
        {
            ManualResetEventSlim done = new ManualResetEventSlim();
            // LoadVersion answers through the _versionOk event, so the test waits on that event
            // for up to 10 s.
            this._device._versionOk += o => done.Set();
            this._device.LoadVersion(this._device);
            Assert.True(done.Wait(10000));
            Assert.Equal("1.4.3", this._device.DeviceVersion);
            Assert.Equal("ТЭЗ-24", this._device.Info.Name);
            // Skip(3) checks the form types from index 3 on, where the configuration form comes
            // first.
            Assert.Equal(new[] { typeof(MDOTEZConfigurationFormV14), typeof(FileSharingForm) }, this._device.Forms.Skip(3));
        }

        /// <summary>"1.0" is TreeManager's fallback (and what a saved project holds), "1.4 и выше" is 004 DeviceInfo's text.</summary>
        [Theory]
        [InlineData("1.0", typeof(TezConfigurationForm))]
        [InlineData("1.4 и выше", typeof(MDOTEZConfigurationFormV14))]
        [InlineData("1.8.xx", typeof(MDOTEZConfigurationFormV18))]
        public void VersionsWithoutThreePartsChooseTheirWindowSet(string version, Type configuration)
        {
            // Forms is read after Version is set, and the test expects the form set to follow the
            // version string.
            this._device.Info.Version = version;
            Assert.Equal(configuration, this._device.Forms[3]);
        }

        [Fact]
        public void EachPageOpensAndThePoInformationPageReadsTheVersionWord()
        {
            // A three-part version selects the V14 configuration form, as the identification test
            // shows.
            this._device.Info.Version = "1.4.3";
            foreach (Type type in this._device.Forms)
            {
                using (Form form = (Form)Activator.CreateInstance(type, this._device))
                {
                    Assert.Equal(typeof(Tez), ((IFormView)form).FormDevice);
                    form.Show();
                    if (type == typeof(SYREDOR.TEZ.POInformation.TezPoInformationForm))
                    {
                        // Version 1.4.3 is expected to show as "143" in the second cell of the
                        // first row.
                        StandInLink.Pump(() => Find(form, c => c is DataGridView g && g.Rows.Count > 0 && "143".Equals(g[1, 0].Value)) != null);
                    }
                    if (type == typeof(SYREDOR.TEZ.SystemJournal.TezSystemJournalForm))
                    {
                        // The system journal page reports an empty journal in the first item of
                        // its status strip.
                        StandInLink.Pump(() => Find(form, c => c is StatusStrip s && s.Items[0].Text == "Журнал пуст") != null);
                    }
                    form.Close();
                }
            }
        }
    }
}
