/*
 * Checks IndicatorsListPrintNew on the UI thread: that it opens, and that its sheets are saved to
 * XML and loaded back. The save and load handlers open file dialogs. ClickWithFile answers each
 * one from a timer that ticks while the dialog is open: it finds the dialog by its file name box,
 * types the path and clicks the accept button. Handlers and fields are reached by reflection
 * through their private names.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using SYREDOR.Forms;
using Xunit;

namespace SYREDOR.Tests.Forms
{
    public class IndicatorsListPrintNewTests
    {
        [Fact]
        public void OpensUnderX() => UiThread.Run(() =>
        {
            using (var form = new IndicatorsListPrintNew())
            {
                form.Show();
                Application.DoEvents();

                Assert.True(form.Visible);
                form.Close();
            }
        });

        private static T Field<T>(Form form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        private static void Click(Form form, string handler)
        {
            // Invokes a private event handler directly with a null sender and empty arguments, as
            // a button click would.
            form.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty });
        }

        /// <summary>
        /// Runs a button handler that opens a file dialog, and answers the dialog with path. A
        /// dialog still open after 10 s is cancelled, so a failure ends the test instead of hanging it.
        /// </summary>
        private static void ClickWithFile(Form form, string handler, string path)
        {
            // Ticks without a dialog found: 50 ticks of 200 ms make the 10 seconds.
            int ticks = 0;
            var timer = new Timer { Interval = 200 };
            timer.Tick += (sender, e) =>
            {
                try
                {
                    // The file dialog is the open form whose file name box holds the offered name.
                    Form dialog = Application.OpenForms.Cast<Form>().ToArray().FirstOrDefault(f => f != form && f.AcceptButton != null
                        && Controls(f).OfType<ComboBox>().Any(c => c.Text.EndsWith(".xml")));
                    if (dialog == null)
                    {
                        if (++ticks > 50)
                        {
                            timer.Stop();
                            // Closing every other modal form ends the handler's dialog, so Click
                            // returns and the test's asserts fail instead of waiting.
                            foreach (Form modal in Application.OpenForms.Cast<Form>().Where(f => f != form && f.Modal).ToArray())
                            {
                                modal.Close();
                            }
                        }
                        return;
                    }
                    timer.Stop();
                    ComboBox fileName = Controls(dialog).OfType<ComboBox>().First(c => c.Text.EndsWith(".xml"));
                    // The offered name is replaced with the full path before accepting.
                    fileName.Text = path;
                    ((Button)dialog.AcceptButton).PerformClick();
                }
                catch (InvalidOperationException)
                {
                    // The open forms changed while they were looked through: try again on the next tick.
                }
            };
            // Mono's file dialog opens on the desktop when the folder it last used is gone, and
            // then answers every click with "does not exist" if the desktop folder is missing too.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
            // Ticks are handled by the message loop the open dialog runs, which is how the answer
            // reaches a dialog while Click has not yet returned.
            timer.Start();
            Click(form, handler);
            // Disposed only after Click returns, when the dialog has been answered or cancelled.
            timer.Dispose();
        }

        private static System.Collections.Generic.IEnumerable<Control> Controls(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in Controls(child))
                {
                    yield return grandChild;
                }
            }
        }

        [Fact]
        public void SavesAndLoadsTheSheets() => UiThread.Run(() =>
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
            try
            {
                using (var form = new IndicatorsListPrintNew())
                {
                    form.Show();
                    Application.DoEvents();
                    var device = Field<ComboBox>(form, "_deviceCombo");
                    var grid = Field<DataGridView>(form, "_indicatorsGridView");
                    // Device index 1 is saved as device="1" on the first sheet.
                    device.SelectedIndex = 1;
                    // Rows 0 and 2 become Indicator_1 and Indicator_3. The first sheet is expected
                    // to hold 16 indicator nodes and the second none.
                    grid.Rows[0].Cells[1].Value = "Пуск";
                    grid.Rows[2].Cells[1].Value = "Авария";
                    Field<CheckBox>(form, "_boldFontCheckBox").Checked = true;

                    ClickWithFile(form, "_saveListBtn_Click", path);

                    XmlDocument doc = new XmlDocument();
                    doc.Load(path);
                    XmlNode sheet = doc.SelectSingleNode("Lists/IndicatorsList_1");
                    Assert.Equal("1", sheet.Attributes["device"].Value);
                    Assert.Equal("True", sheet.Attributes["fontBold"].Value);
                    Assert.Equal("Авария", sheet.SelectSingleNode("Indicator_3").InnerText);
                    Assert.Equal(16, sheet.ChildNodes.Count);
                    Assert.Equal(0, doc.SelectSingleNode("Lists/IndicatorsList_2").ChildNodes.Count);

                    // The device and the bold check box are moved away from the saved values, so
                    // the asserts after loading pass only if the file sets them back.
                    device.SelectedIndex = 0;
                    Field<CheckBox>(form, "_boldFontCheckBox").Checked = false;
                    ClickWithFile(form, "_loadListBtn_Click", path);

                    Assert.Equal(1, device.SelectedIndex);
                    Assert.Equal("Авария", grid.Rows[2].Cells[1].Value);
                    Assert.True(Field<CheckBox>(form, "_boldFontCheckBox").Checked);
                    form.Close();
                }
            }
            finally
            {
                File.Delete(path);
            }
        });
    }
}
