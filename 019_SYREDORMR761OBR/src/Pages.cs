/*
 * Builds the device pages of Mr761ObrDevice, each wrapping entities the device exposes on a shared
 * base form. The pages for older and newer firmware read parallel entities. The journal and
 * oscilloscope pages hand the base a record entity and an index entity; writing the wanted record
 * number into the index entity comes before reading the record. The newer system journal instead
 * passes no entity and reads through a JournalLoader. Handlers a page attaches to device objects
 * are detached when the page closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using SYREDOR.Devices;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Devices.Structures;
using SYREDOR.Forms.DevicePages;
using SYREDOR.Forms.Properties;
using SYREDOR.MR761Obr.AlarmJournal;
using SYREDOR.MR761Obr.Configuration.Structures;
using SYREDOR.MR761Obr.OBRNEW.Configuration.Structures;
using SYREDOR.MR761Obr.OBRNEW.Osc.Structures;
using SYREDOR.MR761Obr.OBRNEW.SystemJournal;
using SYREDOR.MR761Obr.OBRNEW.SystemJournal.Structures;
using SYREDOR.MR761Obr.Osc.Structures;
using SYREDOR.MR761Obr.SystemJournal.Structures;
using SYREDOR.MR761OBR.OBRNEW.AlarmJournal.Structures;
using Unicon.Common.Connection;

// Pages of the MR761OBR named in Mr761ObrDevice.Forms, each on the shared 006 bases over the entities
// the device declares for it.

namespace SYREDOR.MR761Obr.BSBGL
{
    /// <summary>
    /// Логическая программа: пуск (0xD0D) и останов (0xD0C) свободно программируемой логики
    /// </summary>
    public class BSBGLEF : DevicePageForm
    {
        /// <summary>
        /// Without a device, the page gets no buttons and `_device` stays unassigned.
        /// </summary>
        public BSBGLEF() { }

        public BSBGLEF(Mr761ObrDevice device)
        {
            this._device = device;
            this.AddCommand("Запустить программу", device.StartSpl, "Выполнение свободно программируемой логики запущено");
            this.AddCommand("Остановить программу", device.StopSpl, "Выполнение свободно программируемой логики остановлено");
            this.SetTitle();
        }

        /// <summary>
        /// Adds one button for a command entity and shows the write result in the status label.
        /// Each call subscribes its own pair of handlers to its own entity, so the start and stop
        /// buttons never report each other's result.
        /// </summary>
        private void AddCommand(string text, MemoryEntity<OneWordStruct> command, string done)
        {
            Handler ok = HandlerHelper.CreateReadArrayHandler(this, () => this._statusLabel.Text = done);
            Handler fail = HandlerHelper.CreateReadArrayHandler(this, () => this._statusLabel.Text = "Невозможно выполнить команду");
            command.AllWriteOk += ok;
            command.AllWriteFail += fail;
            // The entities belong to the device and outlive the page, so the handlers are removed
            // on close. Otherwise a later write would still try to update this closed form's
            // label.
            this.FormClosed += (s, e) => { command.AllWriteOk -= ok; command.AllWriteFail -= fail; };
            // Word is set to 0xFF on every click before saving, so each press writes the same
            // value whatever the struct held before.
            this.AddButton(text, (s, e) => { command.Value.Word = 0xFF; command.SaveStruct5(); });
        }

        public override Type FormDevice => typeof(Mr761ObrDevice);
        public override string NodeName => "Логическая программа";
        public override Image NodeImage => Resources.programming.ToBitmap();
    }
}

namespace SYREDOR.MR761Obr.OBRNEW.BSBGL
{
    /// <summary>
    /// Keeps the base page's behaviour unchanged; both constructors only forward to it.
    /// </summary>
    public class BSBGLEFNEW : SYREDOR.MR761Obr.BSBGL.BSBGLEF
    {
        public BSBGLEFNEW() { }
        public BSBGLEFNEW(Mr761ObrDevice device) : base(device) { }
    }
}

namespace SYREDOR.MR761Obr.AlarmJournal
{
    /// <summary>Журнал аварий: номер записи пишется в 0x700, затем читается запись</summary>
    public class AlarmJournalForm : JournalBaseForm<AlarmJournalRecordStruct>
    {
        public AlarmJournalForm() { }

        public AlarmJournalForm(Mr761ObrDevice device) : base(device, device.AlarmJournal)
        {
            // The base calls this lambda with the record index. The ushort cast keeps the low 16
            // bits, so index 65536 would be written as 0.
            SetIndexEntity(device.RefreshAlarmJournal, (s, i) => s.Word = (ushort)i);
        }

        public override Type FormDevice => typeof(Mr761ObrDevice);
        public override string NodeName => "Журнал аварий";
        public override Image NodeImage => Resources.ja;
    }
}

namespace SYREDOR.MR761Obr.OBRNEW.AlarmJournal
{
    /// <summary>Журнал аварий 3.xx, читаемый по записи (страница пишется в 0x700)</summary>
    public class AlarmJournalFormNew : JournalBaseForm<AlarmJournalRecordStructNew>
    {
        public AlarmJournalFormNew() { }

        public AlarmJournalFormNew(Mr761ObrDevice device) : base(device, device.AlarmJournalNew)
        {
            // Same pattern as the older alarm journal, but the index is written through SetPageJa.
            SetIndexEntity(device.SetPageJa, (s, i) => s.Word = (ushort)i);
        }

        public override Type FormDevice => typeof(Mr761ObrDevice);
        public override string NodeName => "Журнал аварий";
        public override Image NodeImage => Resources.ja;
    }
}

namespace SYREDOR.MR761Obr.SystemJournal
{
    /// <summary>Журнал системы: номер записи пишется в 0x600, затем читается запись</summary>
    public class SystemJournalForm : JournalBaseForm<SystemJournalStruct>
    {
        /// <summary>
        /// Сообщения логической программы (коды от 500). Их тексты задаёт логика устройства, в этой части их нет:
        /// записи названы кодами, по одной на каждую из 100 записей журнала, которые предлагает блок
        /// "Запись в журнал" МР761ОБР (InOutProps.InitJournalOutput)
        /// </summary>
        private readonly List<string> _messagesList = NumberedTexts.List(100, 500);

        /// <summary>
        /// Field initializers run in every constructor, so even this page without a device gets its
        /// list of 100 coded messages.
        /// </summary>
        public SystemJournalForm() { }

        public SystemJournalForm(Mr761ObrDevice device) : base(device, device.SystemJournal)
        {
            // Before each record is read, its number goes into the RefreshSysJournal entity.
            SetIndexEntity(device.RefreshSysJournal, (s, i) => s.Word = (ushort)i);
        }

        protected override string[] GetColumns() => new[] { "№", "Дата/Время", "Сообщение" };
        /// <summary>
        /// Запись получает список сообщений логики, как записи 3.xx от JournalLoader
        /// </summary>
        protected override object[] GetRow(int n, SystemJournalStruct r)
        {
            // The list must be attached before GetRecordMessage is read; the array initializer
            // evaluates after this assignment. Every record shares the same list instance rather
            // than a copy.
            r.MessagesList = this._messagesList;
            return new object[] { n, r.GetRecordTime, r.GetRecordMessage };
        }

        public override Type FormDevice => typeof(Mr761ObrDevice);
        public override string NodeName => "Журнал системы";
    }
}

namespace SYREDOR.MR761Obr.OBRNEW.SystemJournal
{
    /// <summary>Журнал системы 3.xx, читаемый загрузчиком папки (JournalLoader)</summary>
    public class Mr761ObrNewSystemJournalForm : JournalBaseForm<SystemJournalStructNew>
    {
        private readonly JournalLoader _loader;

        public Mr761ObrNewSystemJournalForm() { }

        /// <summary>
        /// The base gets no journal entity because all reading goes through the loader. The loader
        /// uses the 1024-word blocks, the 64-word blocks and the index entity.
        /// </summary>
        public Mr761ObrNewSystemJournalForm(Mr761ObrDevice device) : base(device, null)
        {
            _loader = new JournalLoader(device.Full1SysJournal024, device.FullSysJournal64, device.SaveSysJournalIndex);
            // Both handlers are bound to this form. On success the loader's collected records are
            // shown; on failure OnReadFail runs.
            _loader.AllJournalReadOk += HandlerHelper.CreateActionHandler(this, () => ShowRecords(_loader.JournalRecords));
            _loader.ReadJournalFail += HandlerHelper.CreateActionHandler(this, OnReadFail);
            // ClearEvents on close stops the loader from calling into a disposed page.
            FormClosed += (s, e) => _loader.ClearEvents();
        }

        /// <summary>
        /// Replaces the base reading path, so a read request starts the loader instead of an entity
        /// read.
        /// </summary>
        protected override void ReadJournal() => _loader.StartRead();
        public override Type FormDevice => typeof(Mr761ObrDevice);
        public override string NodeName => "Журнал системы";
    }
}

namespace SYREDOR.MR761Obr.Configuration
{
    public class ConfigurationForm : ConfigurationBaseForm<ConfigurationStruct>
    {
        public ConfigurationForm() { }
        /// <summary>
        /// The whole configuration is loaded and saved through the device's Configuration entity.
        /// </summary>
        public ConfigurationForm(Mr761ObrDevice device) : base(device, device.Configuration) { }
        public override Type FormDevice => typeof(Mr761ObrDevice);
    }
}

namespace SYREDOR.MR761Obr.OBRNEW.Configuration
{
    public class ConfigurationFormNew : ConfigurationBaseForm<ConfigurationStructNew>
    {
        public ConfigurationFormNew() { }
        /// <summary>
        /// Same as the older configuration page, but with ConfigurationNew.
        /// </summary>
        public ConfigurationFormNew(Mr761ObrDevice device) : base(device, device.ConfigurationNew) { }
        public override Type FormDevice => typeof(Mr761ObrDevice);
    }
}

namespace SYREDOR.MR761Obr.Measuring
{
    /// <summary>Измерения: дискретная база и время устройства</summary>
    public class MeasuringForm : MeasuringBaseForm
    {
        public MeasuringForm() { }

        public MeasuringForm(Mr761ObrDevice device) : base(device)
        {
            // Each entity is shown under its caption; both measuring pages share the device time
            // entity.
            AddEntity(device.DiscretDataBase, "Дискретная БД");
            AddEntity(device.DateTime, "Дата и время");
        }

        public override Type FormDevice => typeof(Mr761ObrDevice);
    }
}

namespace SYREDOR.MR761Obr.OBRNEW.Measuring
{
    /// <summary>Измерения 3.xx: дискретная база и время устройства</summary>
    public class Mr761ObrMeasuringFormNew : MeasuringBaseForm
    {
        public Mr761ObrMeasuringFormNew() { }

        public Mr761ObrMeasuringFormNew(Mr761ObrDevice device) : base(device)
        {
            // Only the discrete entity differs from the older measuring page.
            AddEntity(device.DiscretNew, "Дискретная БД");
            AddEntity(device.DateTime, "Дата и время");
        }

        public override Type FormDevice => typeof(Mr761ObrDevice);
    }
}

namespace SYREDOR.MR761OBR.OBRNEW.Emulation
{
    /// <summary>
    /// Эмуляция 3.xx: пишет аналоговые сигналы (0x5800) или их нули и читает в цикле время и статус (0x580A)
    /// </summary>
    public class EmulationFormNew : MeasuringBaseForm
    {
        public EmulationFormNew() { }

        public EmulationFormNew(SYREDOR.MR761Obr.Mr761ObrDevice device) : base(device)
        {
            // The read entity is only displayed here; this page sets no emulation values itself.
            AddEntity(device.ReadStructEmulation, "Время и статус эмуляции");
            // Saves whatever the WriteStructEmulation entity currently holds.
            AddButton("Записать эмуляцию", (s, e) => device.WriteStructEmulation.SaveStruct());
            // Writes the separate null entity rather than clearing the one above, so the prepared
            // signals stay unchanged for the next write.
            AddButton("Сбросить эмуляцию", (s, e) => device.WriteStructEmulationNull.SaveStruct());
        }

        public override Type FormDevice => typeof(SYREDOR.MR761Obr.Mr761ObrDevice);
        public override string NodeName => "Эмуляция";
        public override Image NodeImage => Resources.emulation.ToBitmap();
    }
}

namespace SYREDOR.MR761Obr.Osc
{
    /// <summary>Журнал осциллографа; загрузчика страниц осциллограмм в папке нет, поэтому страница читает журнал</summary>
    public class OscilloscopeForm : OscilloscopeBaseForm<OscJournalStruct>
    {
        public OscilloscopeForm() { }

        public OscilloscopeForm(Mr761ObrDevice device) : base(device, device.OscJournal)
        {
            // The record number is written through RefreshOscJournal before each journal record is
            // read.
            SetIndexEntity(device.RefreshOscJournal, (s, i) => s.Word = (ushort)i);
        }

        public override Type FormDevice => typeof(Mr761ObrDevice);
    }
}

namespace SYREDOR.MR761Obr.OBRNEW.Osc
{
    /// <summary>Журнал осциллографа 3.xx; загрузчика страниц осциллограмм в папке нет</summary>
    public class OscilloscopeFormNew : OscilloscopeBaseForm<OscJournalStructNew>
    {
        public OscilloscopeFormNew() { }

        public OscilloscopeFormNew(Mr761ObrDevice device) : base(device, device.OscJournalNew)
        {
            // Same index pattern as the older oscilloscope, but with RefreshOscJournalNew.
            SetIndexEntity(device.RefreshOscJournalNew, (s, i) => s.Word = (ushort)i);
        }

        public override Type FormDevice => typeof(Mr761ObrDevice);
    }
}
