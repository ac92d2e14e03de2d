/*
 * Checks that MessageBoxForm, shown modally with a progress text, closes when the single button of
 * its result message is clicked. The owner must be left enabled and the box must show again for
 * the next exchange.
 */
using System.Linq;
using System.Windows.Forms;
using SYREDOR.Forms;
using Xunit;

namespace SYREDOR.Tests.Forms
{
    public class MessageBoxFormTests
    {
        [Fact]
        public void ModalResultBoxReturnsControlOnOk() => UiThread.Run(() =>
        {
            using (var owner = new Form())
            using (var box = new MessageBoxForm())
            {
                owner.Show();
                // The timer fires once while the dialog is open, so the result is set and OK
                // clicked while ShowDialog is still running.
                var timer = new Timer { Interval = 200 };
                timer.Tick += (s, e) =>
                {
                    timer.Stop();
                    box.ShowResultMessage("Архив загружен");
                    box.Controls.OfType<Button>().Single().PerformClick();
                };
                timer.Start();

                box.ShowDialog("Идет загрузка архива");

                Assert.False(box.Visible);
                Assert.True(owner.Enabled);
                // The box is kept for the next exchange.
                box.ShowMessage("Запись архива");
                Assert.True(box.Visible);
                owner.Close();
            }
        });
    }
}
