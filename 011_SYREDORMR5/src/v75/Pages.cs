using System;
using System.Drawing;
using SYREDOR.Forms.DevicePages;
using SYREDOR.Forms.Properties;
using SYREDOR.MR5.v75.AlarmJournal.Structures;
using SYREDOR.MR5.v75.Configuration.StructuresNew;
using SYREDOR.MR5.v75.Measuring.Structures;
using SYREDOR.MR5.v75.Oscilloscope.Structures;
using SYREDOR.MR5.v75.SystemJournal.Structures;

namespace SYREDOR.MR5.v75.Measuring
{
    /// <summary>
    /// Измерения МР5 v75: аналоговая и дискретная БД, циклически, и прочие блоки на своих вкладках
    /// </summary>
    public class MR5v75MeasuringForm : MeasuringBaseForm<AnalogDataBaseStruct75, DiscretDataBaseStruct75>
    {
        public MR5v75MeasuringForm()
        {
        }

        public MR5v75MeasuringForm(MR5Device device) : base(device, device.AnalogDataBase75, device.DiscretDataBase75)
        {
            this.AddEntity(device.MeasureTrans75, "Параметры измерений");
            this.AddEntity(device.DateAndTime75, "Дата и время");
            this.AddEntity(device.Groups75, "Группа уставок");
        }

        public override Type FormDevice => typeof(MR5Device);
    }
}

namespace SYREDOR.MR5.v75.SystemJournal
{
    /// <summary>
    /// Журнал системы МР5 v75: каждое чтение блока журнала даёт следующую запись
    /// </summary>
    public class MR5v75SystemJournalForm : JournalBaseForm<SystemJournalStruct75>
    {
        public MR5v75SystemJournalForm()
        {
        }

        public MR5v75SystemJournalForm(MR5Device device) : base(device, device.SystemJournal75)
        {
        }

        public override Type FormDevice => typeof(MR5Device);

        public override string NodeName => "Журнал системы";
    }
}

namespace SYREDOR.MR5.v75.AlarmJournal
{
    /// <summary>
    /// Журнал аварий МР5 v75: каждое чтение блока журнала даёт следующую запись
    /// </summary>
    public class MR5v75AlarmJournalForm : JournalBaseForm<AlarmJournalStruct75>
    {
        public MR5v75AlarmJournalForm()
        {
        }

        public MR5v75AlarmJournalForm(MR5Device device) : base(device, device.AlarmRecord75)
        {
        }

        public override Type FormDevice => typeof(MR5Device);

        public override string NodeName => "Журнал аварий";

        public override Image NodeImage => Resources.ja;
    }
}

namespace SYREDOR.MR5.v75.Oscilloscope
{
    /// <summary>
    /// Журнал осциллографа МР5 v75: запись номер i читается после записи i в слово обновления журнала
    /// </summary>
    public class Mr5V75OscilloscopeForm : OscilloscopeBaseForm<OscJournalStructV75>
    {
        public Mr5V75OscilloscopeForm()
        {
        }

        public Mr5V75OscilloscopeForm(MR5Device device) : base(device, device.OscJournal75)
        {
            this.SetIndexEntity(device.RefreshOscJournalV75, (s, i) => s.Word = i);
        }

        public override Type FormDevice => typeof(MR5Device);
    }
}

namespace SYREDOR.MR5.v75.Configuration
{
    /// <summary>
    /// Конфигурация МР5 v75; после записи блока устройство сохраняет её командой (бит 0x0000)
    /// </summary>
    public class MR5v75ConfigurationForm : ConfigurationBaseForm<ConfigurationStruct75>
    {
        private readonly MR5Device _mr5;

        public MR5v75ConfigurationForm()
        {
        }

        public MR5v75ConfigurationForm(MR5Device device) : base(device, device.Configuration75)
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
