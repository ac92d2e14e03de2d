using System;
using System.Drawing;
using SYREDOR.Forms.DevicePages;
using SYREDOR.Forms.Properties;
using SYREDOR.MR5.v50.AlarmJournal.Structures;
using SYREDOR.MR5.v50.Configuration.Structures;
using SYREDOR.MR5.v50.Osc.Structures;
using SYREDOR.MR5.v50.SystemJournal.Structures;

namespace SYREDOR.MR5.v50.Measuring
{
    /// <summary>
    /// Измерения МР5 v50: аналоговая и дискретная БД, циклически, и прочие блоки на своих вкладках
    /// </summary>
    public class MeasuringFormV50 : MeasuringBaseForm<AnalogDataBaseV50, DiscretDataBaseV50>
    {
        public MeasuringFormV50()
        {
        }

        public MeasuringFormV50(MR5Device device) : base(device, device.AnalogV50, device.DiscretV50)
        {
            this.AddEntity(device.MeasuringV50, "Измерительный трансформатор");
            this.AddEntity(device.DateTimeV50, "Дата и время");
            this.AddEntity(device.Groups50, "Группа уставок");
        }

        public override Type FormDevice => typeof(MR5Device);
    }
}

namespace SYREDOR.MR5.v50.SystemJournal
{
    /// <summary>
    /// Журнал системы МР5 v50: каждое чтение блока журнала даёт следующую запись
    /// </summary>
    public class Mr5V50SystemJournalForm : JournalBaseForm<SystemJournalStructV50>
    {
        public Mr5V50SystemJournalForm()
        {
        }

        public Mr5V50SystemJournalForm(MR5Device device) : base(device, device.SystemJournal50)
        {
        }

        public override Type FormDevice => typeof(MR5Device);

        public override string NodeName => "Журнал системы";
    }
}

namespace SYREDOR.MR5.v50.AlarmJournal
{
    /// <summary>
    /// Журнал аварий МР5 v50: каждое чтение блока журнала даёт следующую запись
    /// </summary>
    public class MR5v50AlarmJournalForm : JournalBaseForm<AlarmJournalStructV50>
    {
        public MR5v50AlarmJournalForm()
        {
        }

        public MR5v50AlarmJournalForm(MR5Device device) : base(device, device.AlarmJurnalV50)
        {
        }

        public override Type FormDevice => typeof(MR5Device);

        public override string NodeName => "Журнал аварий";

        public override Image NodeImage => Resources.ja;
    }
}

namespace SYREDOR.MR5.v50.Osc
{
    /// <summary>
    /// Журнал осциллографа МР5 v50: запись номер i читается после записи i в слово обновления журнала
    /// </summary>
    public class Mr5OscilloscopeFormV50 : OscilloscopeBaseForm<OscJournalStructV50>
    {
        public Mr5OscilloscopeFormV50()
        {
        }

        public Mr5OscilloscopeFormV50(MR5Device device) : base(device, device.OscJournalV50)
        {
            this.SetIndexEntity(device.RefreshOscJournalV50, (s, i) => s.Word = i);
        }

        public override Type FormDevice => typeof(MR5Device);
    }
}

namespace SYREDOR.MR5.v50.Configuration
{
    /// <summary>
    /// Конфигурация МР5 v50; после записи блока устройство сохраняет её командой (бит 0x0000)
    /// </summary>
    public class MR5V50ConfigurationForm : ConfigurationBaseForm<ConfigurationStructV50>
    {
        private readonly MR5Device _mr5;

        public MR5V50ConfigurationForm()
        {
        }

        public MR5V50ConfigurationForm(MR5Device device) : base(device, device.ConfigV50)
        {
            this._mr5 = device;
        }

        protected override void OnWriteOk()
        {
            base.OnWriteOk();
            this._mr5.WriteConfiguration();
        }

        public override Type FormDevice => typeof(MR5Device);
    }
}
