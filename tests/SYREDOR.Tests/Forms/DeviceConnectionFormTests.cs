/*
 * Checks that DeviceConnectionForm returns the device number its numeric box shows, even when the
 * typed text has not yet been taken into the box's Value. It runs on the UI thread through
 * UiThread.Run and drives the form from its Shown event.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using SYREDOR.Devices;
using SYREDOR.Forms.DeviceConnectionForm;
using Xunit;

namespace SYREDOR.Tests.Forms
{
    public class DeviceConnectionFormTests
    {
        [Fact]
        public void TakesTheNumberTheBoxShows() => UiThread.Run(() =>
        {
            DeviceConnectionForm form = new DeviceConnectionForm("МР", new List<int>(), new List<int>(), true, 1);
            NumericUpDown number = (NumericUpDown)typeof(DeviceConnectionForm).GetField("_deviceNumber", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            form.Shown += (sender, e) =>
            {
                // 300 is typed and taken as 247; then 2 is typed, which Mono's box shows without taking it into Value.
                number.Text = "300";
                Assert.Equal(247, number.Value);
                number.Text = "2";
                form.DialogResult = DialogResult.OK;
            };

            DeviceDlgInfo info = form.ShowDialog(new DeviceDlgInfo());

            Assert.True(info.IsOkPressed);
            // The result is 2, what the box showed, not the 247 still in Value.
            Assert.Equal(2, info.DeviceNumber);
        });
    }
}
