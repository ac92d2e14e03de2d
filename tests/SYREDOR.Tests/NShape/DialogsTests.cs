/*
 * Drives two NShape property dialogs with no user: each test shows the form, runs its pending
 * messages with Application.DoEvents, clicks OK and then reads back the properties the dialog
 * exposes. The second test fills the static CommandsList lists before it builds its dialog and
 * clears them in a finally block, so no entries are left behind for later code that reads them.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using SYREDOR.NShape;
using SYREDOR.NShape.WinFormsUI;
using Xunit;

namespace SYREDOR.Tests.NShape
{
    /// <summary>
    /// The dialogs read the static CommandsList, so their tests stay in one class and run one after
    /// the other.
    /// </summary>
    public class DialogsTests
    {
        [Fact]
        public void ListFormReturnsTheCallersListOnce()
        {
            // ListCount 3 matches the three Lines, while Bases and Signals hold two entries each.
            using (var form = new ListForm("MR771", 1.0, string.Empty)
            {
                ListCount = 3,
                Lines = new List<string> { "Откл", "Вкл", "Авария" },
                Bases = new List<string> { "Неисправностей", "Параметров" },
                Signals = new List<string> { string.Empty, string.Empty }
            })
            {
                form.Show();
                // Show followed by DoEvents lets the form handle its pending messages before the
                // OK click.
                Application.DoEvents();
                ((Button)form.Controls["Ok"]).PerformClick();

                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.Equal("Откл,Вкл,Авария", form.ListString);
                Assert.Equal(new List<string> { "Откл", "Вкл", "Авария" }, form.Lines);
                Assert.Equal(new List<string> { "Неисправностей", "Параметров" }, form.Bases);
                // The expected values agree with the lines: 6 is the length of the longest line,
                // and 2 bits are enough to index three lines.
                Assert.Equal(6, form.MaxLength);
                Assert.Equal(2, form.BitCount);
            }
        }

        [Fact]
        public void CommandsPropsFormShowsTheSignalsOfACompositeText()
        {
            // The analog list holds an entry ending in 1010, the text's IdNumberTemplate, and the
            // parameter list holds both commands the text names.
            CommandsList.AnalogSignals.AddRange(new[] { "Ia 1007", "Uab 1010" });
            CommandsList.Parameters.AddRange(new[] { "НЕТ", "Ia" });
            var text = new TextCompositeBase(null, new Template("Составной текст"))
            {
                Text = "U=_00000 кВ",
                IdNumberTemplate = 1010,
                Sign = true,
                BaseFirst = "Параметров",
                DiscretFirst = "Ia",
                BaseSecond = string.Empty,
                DiscretSecond = "НЕТ"
            };
            try
            {
                using (var form = new CommandsPropsForm("MR771", 1.0, string.Empty, text))
                {
                    form.Show();
                    Application.DoEvents();
                    form.AcceptButton.PerformClick();

                    Assert.Equal("U=_00000 кВ", form.Text);
                    Assert.Equal("Uab 1010", form.Analog);
                    Assert.Equal(("Параметров", "Ia"), (form.FirstBase, form.FirstCommand));
                    // BaseSecond was set to an empty string, yet the form reports the first base
                    // for the second command too.
                    Assert.Equal(("Параметров", "НЕТ"), (form.SecondBase, form.SecondCommand));
                }
            }
            finally
            {
                // Clearing in finally leaves the static lists empty even when an assertion above
                // fails.
                CommandsList.AnalogSignals.Clear();
                CommandsList.Parameters.Clear();
            }
        }
    }
}
