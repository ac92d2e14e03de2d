using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DeviceStandIn;
using SYREDOR.Devices;
using SYREDOR.Interfaces;
using SYREDOR.MBServer;
using SYREDOR.MR901;
using SYREDOR.MR901.Big.Configuration;
using SYREDOR.MR901.Old.HelpClasses;
using SYREDOR.MR901.Old.Measuring;
using SYREDOR.MR901.Old.Measuring.Structures;
using SYREDOR.Tests.Structures;
using Unicon.Common.Connection;
using Xunit;

namespace SYREDOR.Tests.MR901
{
    /// <summary>The МР901 (до в.2.13) device and its pages against the device stand-in with images/MR901.txt (firmware 2.13).</summary>
    public class Mr901Tests : IDisposable
    {
        private readonly Slave _slave;
        private readonly MBServer.Modbus _mb = new MBServer.Modbus();
        private readonly Mr901Device _device;

        public Mr901Tests()
        {
            this._slave = StandInLink.Slave("MR901.txt");
            StandInLink.Connect(this._slave, this._mb);
            this._device = new Mr901Device(this._mb) { DeviceNumber = 1, IsConnect = true, DeviceDlgInfo = new DeviceDlgInfo() };
            // LoadVersion identifies the device from the image after it has its port, unit number
            // and dialog info.
            StandInLink.LoadVersion(this._device);
        }

        public void Dispose()
        {
            StandInLink.Close(this._mb);
            // The link is closed before the slave it talks to is disposed.
            this._slave.Dispose();
        }

        [Fact]
        public void IdentifiesItselfAndPicksTheBigWindowSet()
        {
            Assert.Equal("MR901", this._device.DeviceType);
            Assert.Equal("2.13", this._device.DeviceVersion);
            Type[] forms = this._device.Forms;

            // Strings.Version holds the version as the number 2.13.
            Assert.Equal(2.13, Strings.Version);
            Assert.Contains(typeof(Mr901BigConfigurationForm), forms);
            // Only the 2.13 big configuration is built; the 2.10 one stays null.
            Assert.NotNull(this._device.ConfigurationBigV213);
            Assert.Null(this._device.ConfigurationBigV210);
        }

        [Theory]
        [InlineData("2.13"), InlineData("2.10"), InlineData("2.05"), InlineData("1.00 - 1.03")]
        public void EachPageOfEachWindowSetOpensWithTheDevice(string version)
        {
            // Each version string, the range label "1.00 - 1.03" included, is set on Info before
            // Forms is read, so every window set opens against the same 2.13 image.
            this._device.Info.Version = version;
            foreach (Type type in this._device.Forms)
            {
                // As FormManager does: the page gets the device through its constructor.
                using (Form form = (Form)Activator.CreateInstance(type, this._device))
                {
                    form.Show();
                    Assert.Equal(typeof(Mr901Device), ((IFormView)form).FormDevice);
                }
            }
        }

        [Fact]
        public void MeasuringPageShowsTheBasesReadFromTheDevice()
        {
            using (Mr901MeasuringForm form = new Mr901MeasuringForm(this._device))
            {
                form.Show();
                TabControl tabs = form.Controls.OfType<TabControl>().Single();
                Func<int, DataGridView> grid = i => tabs.TabPages[i].Controls.OfType<DataGridView>().Single();
                // Both the first and the second grid must fill before the form is closed.
                StandInLink.Pump(() => grid(0).Rows.Count > 0 && grid(1).Rows.Count > 0);
            }
            // The device keeps the discrete base after the page is closed, so it is checked
            // outside the using block.
            DiscretDataBaseStruct discret = this._device.DiscretDataBase.Value;
            Assert.Equal(new[] { true, false, true }, discret.DiscretInputs.Take(3));
            Assert.True(discret.Relays[0]);
            // Relay 0 is set in Relays but not in Relaysv203, which is decoded separately.
            Assert.False(discret.Relaysv203[0]);
        }

        [Fact]
        public void AnalogCurrentsAreTheMeanOfTheListScaledByTheirFactor()
        {
            // Thirty-eight words; only word 0 changes across the three decodes: 0, 10 and 11.
            ushort[] words = new ushort[38];
            AnalogDataBaseStruct a = Words.Decode<AnalogDataBaseStruct>(words);
            words[0] = 10;
            AnalogDataBaseStruct b = Words.Decode<AnalogDataBaseStruct>(words);
            words[0] = 11;
            AnalogDataBaseStruct c = Words.Decode<AnalogDataBaseStruct>(words);
            // The last decode must round-trip to the same words.
            Assert.Equal(words, c.GetValues());
            // Seventeen factors, all 5.
            int[] factors = Enumerable.Repeat(5, 17).ToArray();

            // (0 + 10 + 11) / 3 = 7 (the mean truncates), then scaled like one word of 7.
            Assert.Equal(SYREDOR.Forms.MeasuringClasses.ValuesConverterCommon.Analog.GetI(7, 5), a.GetI1(new List<AnalogDataBaseStruct> { a, b, c }, factors));
            // An empty list gives the same current as a word of 0 rather than failing on the mean.
            Assert.Equal(SYREDOR.Forms.MeasuringClasses.ValuesConverterCommon.Analog.GetI(0, 5), a.GetI1(new List<AnalogDataBaseStruct>(), factors));
        }

        [Fact]
        public void FaultsFoldTheFiveLogicBitsIntoOneFlag()
        {
            ushort[] words = new ushort[50];
            words[18 + 1] = 0x0004; // alarm word 1, bit 2: one of the logic fault bits
            DiscretDataBaseStruct discret = Words.Decode<DiscretDataBaseStruct>(words);

            // Eighteen faults; the one logic bit sets FaultLogic and only Faults[14].
            Assert.Equal(18, discret.Faults.Length);
            Assert.True(discret.FaultLogic);
            Assert.Equal(new[] { 14 }, Enumerable.Range(0, 18).Where(i => discret.Faults[i]));
        }

        [Fact]
        public void ConfirmingTheConfigurationSetsTheBitAndReportsOk()
        {
            bool ok = false;
            // The handler is attached before ConfirmConstraint, so the event cannot be missed.
            this._device.ConfigWriteOk += () => ok = true;
            this._device.ConfirmConstraint();
            // Pump waits until ConfigWriteOk reports that the confirm write finished.
            StandInLink.Pump(() => ok);
        }
    }
}
