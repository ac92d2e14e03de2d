using System;
using System.Drawing;
using SYREDOR.Forms.DevicePages;
using SYREDOR.Forms.Properties;
using SYREDOR.MR5.v70.AlarmJournal.Structures;
using SYREDOR.MR5.v70.Configuration.Structures;
using SYREDOR.MR5.v70.Measuring.Structures;
using SYREDOR.MR5.v70.Oscilloscope.Structures;
using SYREDOR.MR5.v70.SystemJournal.Structures;

namespace SYREDOR.MR5.v70.Measuring
{
    /// <summary>
    /// Измерения МР5 v70: аналоговая и дискретная БД, циклически, и прочие блоки на своих вкладках
    /// </summary>
    public class Mr5V70MeasuringForm : MeasuringBaseForm<AnalogDataBaseStructV70, DiscretDataBaseStructV70>
    {
        public Mr5V70MeasuringForm()
        {
        }

        public Mr5V70MeasuringForm(MR5Device device) : base(device, device.Analog70, device.Discrets70)
        {
            this.AddEntity(device.Transformator70, "Параметры измерений");
            this.AddEntity(device.LinerAnalogSignals, "Линейная АБД");
            this.AddEntity(device.DateTime70, "Дата и время");
            this.AddEntity(device.Groups70, "Группа уставок");
        }

        public override Type FormDevice => typeof(MR5Device);
    }
}

namespace SYREDOR.MR5.v70.SystemJournal
{
    /// <summary>
    /// Журнал системы МР5 v70: каждое чтение блока журнала даёт следующую запись
    /// </summary>
    public class Mr5V70SystemJournalForm : JournalBaseForm<SystemJournalStructV70>
    {
        public Mr5V70SystemJournalForm()
        {
        }

        public Mr5V70SystemJournalForm(MR5Device device) : base(device, device.SystemJournal70)
        {
        }

        public override Type FormDevice => typeof(MR5Device);

        public override string NodeName => "Журнал системы";
    }
}

namespace SYREDOR.MR5.v70.AlarmJournal
{
    /// <summary>
    /// Журнал аварий МР5 v70: каждое чтение блока журнала даёт следующую запись
    /// </summary>
    public class Mr5V70AlarmJournalForm : JournalBaseForm<AlarmJournalStructV70>
    {
        public Mr5V70AlarmJournalForm()
        {
        }

        public Mr5V70AlarmJournalForm(MR5Device device) : base(device, device.AlarmJournalV70)
        {
        }

        public override Type FormDevice => typeof(MR5Device);

        public override string NodeName => "Журнал аварий";

        public override Image NodeImage => Resources.ja;
    }
}

namespace SYREDOR.MR5.v70.Oscilloscope
{
    /// <summary>
    /// Журнал осциллографа МР5 v70: запись номер i читается после записи i в слово обновления журнала
    /// </summary>
    public class Mr5V70OscilloscopeForm : OscilloscopeBaseForm<OscJournalStructV70>
    {
        public Mr5V70OscilloscopeForm()
        {
        }

        public Mr5V70OscilloscopeForm(MR5Device device) : base(device, device.OscJournal70)
        {
            this.SetIndexEntity(device.RefreshOscJournalV70, (s, i) => s.Word = i);
        }

        public override Type FormDevice => typeof(MR5Device);
    }
}

namespace SYREDOR.MR5.v70.Configuration
{
    /// <summary>
    /// Конфигурация МР5 v70; после записи блока устройство сохраняет её командой (бит 0x0000)
    /// </summary>
    public class Mr5V70ConfigurationForm : ConfigurationBaseForm<ConfigurationStructV70>
    {
        private readonly MR5Device _mr5;

        public Mr5V70ConfigurationForm()
        {
        }

        public Mr5V70ConfigurationForm(MR5Device device) : base(device, device.Configuration70)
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
