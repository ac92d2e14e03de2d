using System;
using System.Drawing;
using SYREDOR.Forms.DevicePages;
using SYREDOR.Forms.Properties;
using SYREDOR.MR5.v55.AlarmJournal.Structures;
using SYREDOR.MR5.v55.Configuration.Structures;
using SYREDOR.MR5.v55.Measuring.Structures;
using SYREDOR.MR5.v55.Osc.Structures;
using SYREDOR.MR5.v55.SystemJournal.Structures;

namespace SYREDOR.MR5.v55.Measuring
{
    /// <summary>
    /// Измерения МР5 v55: аналоговая и дискретная БД, циклически, и прочие блоки на своих вкладках
    /// </summary>
    public class Mr5V55MeasuringForm : MeasuringBaseForm<AnalogDataBaseStructV55, DiscretDataBaseStructV55>
    {
        public Mr5V55MeasuringForm()
        {
        }

        public Mr5V55MeasuringForm(MR5Device device) : base(device, device.AnalogV55, device.DiscretV55)
        {
            this.AddEntity(device.MeasuringV55, "Измерительный трансформатор");
            this.AddEntity(device.DateTime55, "Дата и время");
            this.AddEntity(device.GroupSetpointBaseV55, "Группа уставок");
        }

        public override Type FormDevice => typeof(MR5Device);
    }
}

namespace SYREDOR.MR5.v55.SystemJournal
{
    /// <summary>
    /// Журнал системы МР5 v55: каждое чтение блока журнала даёт следующую запись
    /// </summary>
    public class Mr5V55SystemJournalForm : JournalBaseForm<SystemJournalStructV55>
    {
        public Mr5V55SystemJournalForm()
        {
        }

        public Mr5V55SystemJournalForm(MR5Device device) : base(device, device.SystemJournal55)
        {
        }

        public override Type FormDevice => typeof(MR5Device);

        public override string NodeName => "Журнал системы";
    }
}

namespace SYREDOR.MR5.v55.AlarmJournal
{
    /// <summary>
    /// Журнал аварий МР5 v55: каждое чтение блока журнала даёт следующую запись
    /// </summary>
    public class Mr5V55AlarmJournalForm : JournalBaseForm<AlarmJournalStructV55>
    {
        public Mr5V55AlarmJournalForm()
        {
        }

        public Mr5V55AlarmJournalForm(MR5Device device) : base(device, device.AlarmJournal55)
        {
        }

        public override Type FormDevice => typeof(MR5Device);

        public override string NodeName => "Журнал аварий";

        public override Image NodeImage => Resources.ja;
    }
}

namespace SYREDOR.MR5.v55.Osc
{
    /// <summary>
    /// Журнал осциллографа МР5 v55: запись номер i читается после записи i в слово обновления журнала
    /// </summary>
    public class Mr5OscilloscopeFormV55 : OscilloscopeBaseForm<OscJournalStructV55>
    {
        public Mr5OscilloscopeFormV55()
        {
        }

        public Mr5OscilloscopeFormV55(MR5Device device) : base(device, device.OscJournalV55)
        {
            this.SetIndexEntity(device.RefreshOscJournalV55, (s, i) => s.Word = i);
        }

        public override Type FormDevice => typeof(MR5Device);
    }
}

namespace SYREDOR.MR5.v55.Configuration
{
    /// <summary>
    /// Конфигурация МР5 v55; после записи блока устройство сохраняет её командой (бит 0x0000)
    /// </summary>
    public class Mr5V55ConfigurationForm : ConfigurationBaseForm<ConfigurationStructV55>
    {
        private readonly MR5Device _mr5;

        public Mr5V55ConfigurationForm()
        {
        }

        public Mr5V55ConfigurationForm(MR5Device device) : base(device, device.ConfigurationV55)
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
