using System;
using System.Drawing;
using SYREDOR.Forms.DevicePages;
using SYREDOR.Forms.Properties;
using SYREDOR.MR5.V73.AlarmJournal.Structures;
using SYREDOR.MR5.V73.Configuration.StructuresNew;
using SYREDOR.MR5.V73.Measuring.Structures;
using SYREDOR.MR5.V73.Oscilloscope.Structures;
using SYREDOR.MR5.V73.SystemJournal.Structures;

namespace SYREDOR.MR5.V73.Measuring
{
    /// <summary>
    /// Измерения МР5 V73: аналоговая и дискретная БД, циклически, и прочие блоки на своих вкладках
    /// </summary>
    public class Mr5V73MeasuringForm : MeasuringBaseForm<AnalogDataBaseStructV73, DiscretDataBaseStructV73>
    {
        public Mr5V73MeasuringForm()
        {
        }

        public Mr5V73MeasuringForm(MR5Device device) : base(device, device.Analog73, device.Discrets73)
        {
            this.AddEntity(device.Transformator73, "Параметры измерений");
            this.AddEntity(device.LinerAnalogSignals73, "Линейная АБД");
            this.AddEntity(device.DateTime73, "Дата и время");
            this.AddEntity(device.Groups73, "Группа уставок");
        }

        public override Type FormDevice => typeof(MR5Device);
    }
}

namespace SYREDOR.MR5.V73.SystemJournal
{
    /// <summary>
    /// Журнал системы МР5 V73: каждое чтение блока журнала даёт следующую запись
    /// </summary>
    public class Mr5V73SystemJournalForm : JournalBaseForm<SystemJournalStructV73>
    {
        public Mr5V73SystemJournalForm()
        {
        }

        public Mr5V73SystemJournalForm(MR5Device device) : base(device, device.SystemJournal73)
        {
        }

        public override Type FormDevice => typeof(MR5Device);

        public override string NodeName => "Журнал системы";
    }
}

namespace SYREDOR.MR5.V73.AlarmJournal
{
    /// <summary>
    /// Журнал аварий МР5 V73: каждое чтение блока журнала даёт следующую запись
    /// </summary>
    public class Mr5V73AlarmJournalForm : JournalBaseForm<AlarmJournalStructV73>
    {
        public Mr5V73AlarmJournalForm()
        {
        }

        public Mr5V73AlarmJournalForm(MR5Device device) : base(device, device.AlarmJournalV73)
        {
        }

        public override Type FormDevice => typeof(MR5Device);

        public override string NodeName => "Журнал аварий";

        public override Image NodeImage => Resources.ja;
    }
}

namespace SYREDOR.MR5.V73.Oscilloscope
{
    /// <summary>
    /// Журнал осциллографа МР5 V73: запись номер i читается после записи i в слово обновления журнала
    /// </summary>
    public class Mr5V73OscilloscopeForm : OscilloscopeBaseForm<OscJournalStructV73>
    {
        public Mr5V73OscilloscopeForm()
        {
        }

        public Mr5V73OscilloscopeForm(MR5Device device) : base(device, device.OscJournal73)
        {
            this.SetIndexEntity(device.RefreshOscJournalV73, (s, i) => s.Word = i);
        }

        public override Type FormDevice => typeof(MR5Device);
    }
}

namespace SYREDOR.MR5.V73.Configuration
{
    /// <summary>
    /// Конфигурация МР5 V73; после записи блока устройство сохраняет её командой (бит 0x0000)
    /// </summary>
    public class Mr5V73ConfigurationForm : ConfigurationBaseForm<ConfigurationStructV73>
    {
        private readonly MR5Device _mr5;

        public Mr5V73ConfigurationForm()
        {
        }

        public Mr5V73ConfigurationForm(MR5Device device) : base(device, device.Configuration73)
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
