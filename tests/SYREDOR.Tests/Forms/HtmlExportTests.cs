/*
 * Exports a two-record journal given as XML to an HTML file. It checks the heading, a column
 * header and a cell, reading the file back as code page 1251.
 */
using System.IO;
using System.Text;
using SYREDOR.Forms.Export;
using Xunit;

namespace SYREDOR.Tests.Forms
{
    public class HtmlExportTests
    {
        [Fact]
        public void ExportWritesTheJournalAsATable()
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".html");
            // _x0020_ in the element name is the XML encoding of a space, and the header is
            // expected with it decoded.
            string xml = "<Журнал><Запись><Номер>1</Номер><Сообщение_x0020_журнала>Рестарт</Сообщение_x0020_журнала></Запись>"
                         + "<Запись><Номер>2</Номер><Сообщение_x0020_журнала>Пароль изменен</Сообщение_x0020_журнала></Запись></Журнал>";
            try
            {
                HtmlExport.Export(file, "МР901. Журнал системы", xml);

                string html = File.ReadAllText(file, Encoding.GetEncoding(1251));
                Assert.Contains("<h3>МР901. Журнал системы</h3>", html);
                Assert.Contains("<th>Сообщение журнала</th>", html);
                Assert.Contains("<td>Пароль изменен</td>", html);
                // Three table rows: one header row and one per record.
                Assert.Equal(3, html.Split(new[] { "<tr" }, System.StringSplitOptions.None).Length - 1);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
