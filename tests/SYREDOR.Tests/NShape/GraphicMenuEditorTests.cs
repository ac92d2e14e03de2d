using System.Collections.Generic;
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
                Button Command(string text) => form.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single(b => b.Text == text);
                // The new list opens its ListForm; a timer fills it as the user would while it is shown.
                var timer = new Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    ListForm dialog = Application.OpenForms.OfType<ListForm>().FirstOrDefault();
                    if (dialog == null || !dialog.Visible) return;
                    timer.Stop();
                    dialog.Controls["_countTextBox"].Text = "3";
                    TextBox[] lines = dialog.Controls["_discretsGroupBox"].Controls[0].Controls.OfType<TextBox>().ToArray();
                    lines[0].Text = "Откл";
                    lines[1].Text = "Вкл";
                    lines[2].Text = "Авария";
                    ((Button)dialog.Controls["Ok"]).PerformClick();
                };
                timer.Start();
                Command("Список").PerformClick();
                timer.Dispose();

                BinFileStruct file = form.Build();

                Assert.True(file != null, form.Controls.OfType<StatusStrip>().Single().Items[0].Text);
                ListBase list = file.Info.ListBase.Single();
                Assert.Equal("Откл Вкл Авария ", list.ListString);
                Assert.Equal(new[] { 4, 6, 2 }, new[] { (int)file.Info.DataList[0].countEleme, file.Info.DataList[0].masEndLength, file.Info.DataList[0].bitsCount });
            }
        }

        private class Shapes : List<Shape>, IShapeCollection
        {
        }

        private static ListBase List(int number, int entries, byte bits) => new ListBase(null, new Template("Список"))
        {
            Number = number, ListCount = (byte)entries, BitCount = bits, MaxLength = 3,
            OurList = Enumerable.Range(1, entries).Select(i => "С" + i).ToList()
        };

        [Fact]
        public void MenuGivesEachElementItsOwnPlaceAndBits()
        {
            // A composite text with no units after its number, followed by another element.
            Shapes shapes = new Shapes { new TextCompositeBase(null, new Template("Составной текст")) { Number = 1, Text = "P=_00000" } };
            // Nine lists: four 4-bit ones fill word 0, the fifth starts word 1 and three more fill it,
            // so the last 2-bit list starts word 2.
            shapes.AddRange(Enumerable.Range(2, 8).Select(n => List(n, 16, 4)));
            shapes.Add(List(10, 4, 2));
            BinFileStruct file = new BinFileStruct();

            // Throws when two elements get the same place.
            file.GetValues(new Device(), shapes);

            var last = file.Info.DataList.Last();
            Assert.Equal(new[] { 3, 2 }, new[] { (int)last.maska, last.address });
        }
    }
}
