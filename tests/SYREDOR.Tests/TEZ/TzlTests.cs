/*
 * Runs the TZL device against a Slave loaded from the TZL.txt image. Identification must report an
 * MR741 at version 3.05 and resolve to the TZL type. The oscillograph form must list the journal
 * record it reads.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DeviceStandIn;
using SYREDOR.Devices;
using SYREDOR.TZL;
using Xunit;

namespace SYREDOR.Tests.TEZ
{
    /// <summary>The ТЗЛ (МР741 before 3.09) and its oscillograph page against the device stand-in with images/TZL.txt.</summary>
    public class TzlTests : IDisposable
    {
        private readonly Slave _slave;
        private readonly MBServer.Modbus _mb = new MBServer.Modbus();
        private readonly TZL.TZL _device;

        public TzlTests()
        {
            this._slave = StandInLink.Slave("TZL.txt");
            StandInLink.Connect(this._slave, this._mb);
            this._device = new TZL.TZL(this._mb) { DeviceNumber = 1, IsConnect = true };
        }

        public void Dispose()
        {
            StandInLink.Close(this._mb);
            this._slave.Dispose();
        }

        [Fact]
        public void AnMr741BeforeVersion309IsIdentifiedAsTheTzl()
        {
            // LoadVersion waits for the version event and runs InitVersion before the assertions
            // below.
            StandInLink.LoadVersion(this._device);
            // The type is added only when it is missing, so running this test again in the same
            // process adds no duplicate.
            if (!DllLoader.DeviceTypes.Contains(typeof(TZL.TZL))) DllLoader.DeviceTypes.Add(typeof(TZL.TZL));

            Assert.Equal(new[] { "MR741", "3.05" }, new[] { this._device.DeviceType, this._device.DeviceVersion });
            Assert.Equal(typeof(TZL.TZL), this._device.Info.GetDeviceType());
        }

        [Fact]
        public void TheOscillographReadsTheJournalRecordAt3800()
        {
            using (TzlOscilloscopeForm form = new TzlOscilloscopeForm(this._device))
            {
                form.Show();
                ListBox lines = form.Controls.OfType<ListBox>().Single();
                // The list fills only after the read, so messages are pumped until it has entries
                // (20 s at most).
                StandInLink.Pump(() => lines.Items.Count > 0);

                // The first two list lines hold the message number and the record's date and time.
                Assert.Equal("Сообщение: 3", lines.Items[0]);
                Assert.Equal("Дата-время: 07-03-24   09:05:02:40", lines.Items[1]);
            }
        }
    }
}
