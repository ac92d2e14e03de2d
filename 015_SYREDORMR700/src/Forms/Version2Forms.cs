/*
 * Supplies the MR700 device pages: configuration, measurements, system journal, alarm journal and
 * the programmable-logic editor. Each form hands entities owned by the device's V2 object to a
 * generic base form, and each reports MR700 as its device type. The alarm-journal form passes no
 * journal to its base. Instead it subscribes to the device's alarm-record entity itself, shows the
 * records when all of them have been read, and unsubscribes when the form closes. The logic editor
 * keeps one tab per sheet and compiles every sheet into one binary.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SchemeEditorSystem;
using SYREDOR.Devices;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Forms.DevicePages;
using SYREDOR.Forms.Properties;
using SYREDOR.MR700.Version2.AlarmJournal.Structures;
using SYREDOR.MR700.Version2.Configuration.Structures;
using SYREDOR.MR700.Version2.Measuring.Structures;
using SYREDOR.MR700.Version2.SystemJournal.Structures;
using Unicon.Common.Connection;
using VELLATEC.СompilationScheme.Compilers;

namespace SYREDOR.MR700.Version2.Configuration
{
    public class Mr700ConfigurationFormV2 : ConfigurationBaseForm<ConfigurationStructV2>
    {
        private readonly MR700 _mr700;
        public Mr700ConfigurationFormV2() { }
        /// <summary>
        /// The base form gets the device's V2 configuration entity to read and write, and the
        /// device itself is kept so OnWriteOk can reach it.
        /// </summary>
        public Mr700ConfigurationFormV2(MR700 device) : base(device, device.Mr700DeviceV2Prop.Configuration) { this._mr700 = device; }
        /// <summary>
        /// Base success handling runs first, then the device is asked to confirm the settings
        /// constraint, so this happens only after a write has succeeded.
        /// </summary>
        protected override void OnWriteOk() { base.OnWriteOk(); this._mr700.ConfirmConstraint(); }
        public override Type FormDevice => typeof(MR700);
    }
}

namespace SYREDOR.MR700.Version2.Measuring
{
    public class Mr700MeasuringForm : MeasuringBaseForm<AnalogDataBaseStruct, DiscretDataBaseStruct>
    {
        public Mr700MeasuringForm() { }
        public Mr700MeasuringForm(MR700 device) : base(device, device.Mr700DeviceV2Prop.AnalogDataBase, device.Mr700DeviceV2Prop.DiscretDataBase)
        {
            // The device's date-time entity is shown next to the analog and discrete data, under
            // the caption "Дата и время".
            this.AddEntity(device.DateAndTime, "Дата и время");
        }
        public override Type FormDevice => typeof(MR700);
    }
}

namespace SYREDOR.MR700.Version2.SystemJournal
{
    public class Mr700SystemJournalForm : JournalBaseForm<SystemJournalStruct>
    {
        public Mr700SystemJournalForm() { }
        /// <summary>
        /// The base form reads and lists the system-journal entity directly, with no extra wiring.
        /// </summary>
        public Mr700SystemJournalForm(MR700 device) : base(device, device.Mr700DeviceV2Prop.SystemJournal) { }
        public override Type FormDevice => typeof(MR700);
        public override string NodeName => "Журнал системы";
    }
}

namespace SYREDOR.MR700.Version2.AlarmJournal
{
    /// <summary>
    /// Журнал аварий: AlarmJournalStruct reads all 32 records at once; the rows end at the first
    /// empty record.
    /// </summary>
    public class Mr700AlarmJournalForm : JournalBaseForm<AlarmJournalRecordStruct>
    {
        private readonly MR700 _mr700;
        public Mr700AlarmJournalForm() { }
        /// <summary>
        /// The journal passed to the base is null because this form loads the alarm-record entity
        /// itself and fills its rows from the handlers below.
        /// </summary>
        public Mr700AlarmJournalForm(MR700 device) : base(device, null)
        {
            this._mr700 = device;
            var journal = device.Mr700DeviceV2Prop.AlarmRecord;
            // TakeWhile stops at the first empty record, so nothing after it is shown even if it
            // is filled. For example, if records 0 to 4 are filled and record 5 is empty, five
            // rows appear.
            Handler ok = HandlerHelper.CreateReadArrayHandler(this, () => this.ShowRecords(journal.Value.Records.TakeWhile(r => !r.IsEmpty)));
            Handler fail = HandlerHelper.CreateReadArrayHandler(this, this.OnReadFail);
            journal.AllReadOk += ok;
            journal.AllReadFail += fail;
            // The same delegate instances are removed on close, so the device entity stops calling
            // into a form that has been closed.
            this.FormClosed += (s, e) => { journal.AllReadOk -= ok; journal.AllReadFail -= fail; };
        }
        /// <summary>
        /// Only starts the load; the rows arrive through the AllReadOk handler wired in the
        /// constructor.
        /// </summary>
        protected override void ReadJournal() => this._mr700.Mr700DeviceV2Prop.AlarmRecord.LoadStruct();
        protected override string[] GetColumns() => new[] { "№", "Дата/Время", "Сообщение", "Ступень", "Группа уставок", "Повреждение", "Параметр", "Значение", "Дискреты" };
        /// <summary>
        /// The nine cells follow the order of GetColumns. The setpoint group depends on the device
        /// version, and the parameter value is scaled by the current value of the MeasureTransAj
        /// entity.
        /// </summary>
        protected override object[] GetRow(int n, AlarmJournalRecordStruct r) => new object[]
        {
            n, r.GetTime, r.Message, r.Stage, r.GroupOfSetpoints(Common.VersionConverter(this._mr700.DeviceVersion)), r.TypeDamage, r.WorkParametr,
            r.ValueParametr(this._mr700.Mr700DeviceV2Prop.MeasureTransAj.Value), r.Discret
        };
        public override Type FormDevice => typeof(MR700);
        public override string NodeName => "Журнал аварий";
        public override Image NodeImage => Resources.ja;
    }
}

namespace SYREDOR.MR700.BSBGL
{
    /// <summary>
    /// Редактор свободно программируемой логики МР700 (версии от 2.0): листы схемы (BSBGLTab),
    /// проверка и компиляция в программу устройства (Compiler). No block library is in the
    /// first commit for МР700.
    /// </summary>
    public class BSBGLEF : DevicePageForm
    {
        private readonly Crownwood.Magic.Controls.TabControl _filler;
        public BSBGLEF() { }
        public BSBGLEF(MR700 device)
        {
            this._device = device;
            this._filler = new Crownwood.Magic.Controls.TabControl();
            // The tab control is the whole page content, and each schematic sheet becomes one of
            // its tabs.
            this.SetContent(this._filler);
            this.AddButton("Новый лист", (s, e) => this.NewSheet());
            this.AddButton("Компилировать", (s, e) => this.Compile());
            this.SetTitle();
        }

        private void NewSheet()
        {
            // The dialog gets the existing tab pages. If it is cancelled, no sheet is added.
            NewSchematicForm nameOfSchema = new NewSchematicForm(this._filler.TabPages);
            if (nameOfSchema.ShowDialog() != DialogResult.OK) return;
            BSBGLTab tab = new BSBGLTab();
            tab.InitializeBSBGLSheet(nameOfSchema.NameOfSchema, nameOfSchema.SheetFormat, this._device, null);
            this._filler.TabPages.Add(tab);
            // The new sheet is selected so it opens in front.
            tab.Selected = true;
        }

        public ushort[] Compile()
        {
            // If checking fails, the method returns null, nothing is compiled and the status text
            // is left as it was.
            if (!Checking.Check(true, this._filler)) return null;
            Compiler compiler = new Compiler(this._device.DeviceType);
            // OfType skips any page that is not a BSBGLTab, and the sheets are added to the
            // compiler in tab order.
            foreach (BSBGLTab tab in this._filler.TabPages.OfType<BSBGLTab>())
            {
                compiler.AddSource(tab.TabName, tab.Schematic);
            }
            ushort[] bin = compiler.Make();
            // An empty binary produces the "does not fit" message. Otherwise the status shows
            // Binarysize in words. The binary is returned in either case.
            this._statusLabel.Text = bin.Length == 0 ? "Программа не помещается в устройство" : "Размер программы: " + compiler.Binarysize + " слов";
            return bin;
        }

        public override Type FormDevice => typeof(MR700);
        public override string NodeName => "Логическая программа";
        public override Image NodeImage => Resources.programming.ToBitmap();
    }
}
