using System.Linq;
using System.Windows.Forms;
using SYREDOR.Devices;
using SYREDOR.Forms.BinFileGraphics;
using SYREDOR.Forms.DevicePages;
using SYREDOR.NShape;
using SYREDOR.NShape.WinFormsUI;
using Xunit;

namespace SYREDOR.Tests.NShape
{
    public class GraphicMenuEditorTests
    {
        [Fact]
        public void ListFilledThroughListFormIsBuiltIntoTheMenu()
        {
            using (var form = new DiagramDesignerBaseForm(new Device()))
            {
                form.Show();
                // Single throws if the toolbar holds more than one panel or button with this
                // caption, which keeps the lookup unambiguous.
                Button Command(string text) => form.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single(b => b.Text == text);
                // The new list opens its ListForm; a timer fills it as the user would while it is shown.
                var timer = new Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    ListForm dialog = Application.OpenForms.OfType<ListForm>().FirstOrDefault();
                    // The timer may tick before the dialog is shown, so it waits until the dialog
                    // is visible.
                    if (dialog == null || !dialog.Visible) return;
                    // The timer is stopped first so that the dialog is filled only once.
                    timer.Stop();
                    dialog.Controls["_countTextBox"].Text = "3";
                    TextBox[] lines = dialog.Controls["_discretsGroupBox"].Controls[0].Controls.OfType<TextBox>().ToArray();
                    lines[0].Text = "Откл";
                    lines[1].Text = "Вкл";
                    lines[2].Text = "Авария";
                    ((Button)dialog.Controls["Ok"]).PerformClick();
                };
                timer.Start();
                // The click returns only after the dialog is closed, so the timer must already be
                // running.
                Command("Список").PerformClick();
                timer.Dispose();

                BinFileStruct file = form.Build();

                // If Build returns null, the status strip text becomes the assertion message.
                Assert.True(file != null, form.Controls.OfType<StatusStrip>().Single().Items[0].Text);
                ListBase list = file.Info.ListBase.Single();
                // The menu string separates the entries with spaces and ends with one.
                Assert.Equal("Откл Вкл Авария ", list.ListString);
                // Three entries are filled up to 4. The longest entry has 6 letters, and 2 bits
                // index the four entries.
                Assert.Equal(new[] { 4, 6, 2 }, new[] { (int)file.Info.DataList[0].countEleme, file.Info.DataList[0].masEndLength, file.Info.DataList[0].bitsCount });
            }
        }
    }
}
