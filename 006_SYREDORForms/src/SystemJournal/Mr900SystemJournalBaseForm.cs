using System.Drawing;
using System.Windows.Forms;
using SYREDOR.Devices;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Devices.Structures;
using SYREDOR.Forms.DevicePages;
using SYREDOR.Forms.Properties;

namespace SYREDOR.Forms.SystemJournal
{
    /// <summary>
    /// Журнал системы МР901/МР902: номер записи пишется в слово refresh (по адресу журнала), затем читается
    /// запись T; так до пустой записи. Кнопку сохранения в HTML (скрыта) и её обработку подключает страница.
    /// </summary>
    public class Mr900SystemJournalBaseForm<T> : JournalBaseForm<T> where T : StructBase, new()
    {
        protected Button _saveToHtmlBtn;

        protected SaveFileDialog _saveHtmlDialog;

        public Mr900SystemJournalBaseForm()
        {
            this.AddHtmlButton();
        }

        public Mr900SystemJournalBaseForm(Device device, MemoryEntity<OneWordStruct> refresh, MemoryEntity<T> journal)
            : base(device, journal)
        {
            this.AddHtmlButton();
            this.SetIndexEntity(refresh, (s, index) => s.Word = index);
        }

        private void AddHtmlButton()
        {
            this._dataTable.TableName = "Журнал_системы";
            this._saveToHtmlBtn = this.AddButton("Сохранить в HTML", null);
            this._saveToHtmlBtn.Visible = false;
            this._saveHtmlDialog = new SaveFileDialog { Filter = "HTML (*.html)|*.html", DefaultExt = "html", FileName = "Журнал системы" };
        }

        public override string NodeName => "Журнал системы";

        public override Image NodeImage => Resources.js;
    }
}
