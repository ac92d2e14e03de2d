using System;
using System.Drawing;
using SYREDOR.Forms.DevicePages;
using SYREDOR.Forms.Properties;
using SYREDOR.MR5.v60.Configuration.Structures.ConfigStruct;
using SYREDOR.MR5.v60.Structs.JournalStructs;
using SYREDOR.MR5.v60.Structs.MeasuringStructs;

namespace SYREDOR.MR5.v60.Forms
{
    /// <summary>
    /// Измерения МР5 v60: аналоговая и дискретная БД, циклически, и прочие блоки на своих вкладках
    /// </summary>
    public class Mr5MeasuringFormV60 : MeasuringBaseForm<AnalogBdStruct60, DiscretBdStruct60>
    {
        public Mr5MeasuringFormV60()
        {
        }

        public Mr5MeasuringFormV60(MR5Device device) : base(device, device.AnalogBd60, device.DiscretBd60)
        {
            this.AddEntity(device.MeasuringChannel60, "Измерительный канал");
            this.AddEntity(device.LinerAnalogSignals60, "Линейная АБД");
            this.AddEntity(device.DateTime60, "Дата и время");
        }

        public override Type FormDevice => typeof(MR5Device);
    }

    /// <summary>
    /// Журнал системы МР5 v60: каждое чтение блока журнала даёт следующую запись
    /// </summary>
    public class Mr5SystemJournalFormV60 : JournalBaseForm<SystemJournalStruct60>
    {
        public Mr5SystemJournalFormV60()
        {
        }

        public Mr5SystemJournalFormV60(MR5Device device) : base(device, device.SystemJournal60)
        {
        }

        public override Type FormDevice => typeof(MR5Device);

        public override string NodeName => "Журнал системы";
    }

    /// <summary>
    /// Журнал аварий МР5 v60: каждое чтение блока журнала даёт следующую запись
    /// </summary>
    public class Mr5AlarmJournalFormV60 : JournalBaseForm<AlarmJournalStruct60>
    {
        public Mr5AlarmJournalFormV60()
        {
        }

        public Mr5AlarmJournalFormV60(MR5Device device) : base(device, device.AlarmRecord60)
        {
        }

        public override Type FormDevice => typeof(MR5Device);

        public override string NodeName => "Журнал аварий";

        public override Image NodeImage => Resources.ja;
    }

    /// <summary>
    /// Конфигурация МР5 v60; после записи блока устройство сохраняет её командой (бит 0x0000)
    /// </summary>
    public class Mr5ConfigurationFormV60 : ConfigurationBaseForm<RamMemoryStruct60>
    {
        private readonly MR5Device _mr5;

        public Mr5ConfigurationFormV60()
        {
        }

        public Mr5ConfigurationFormV60(MR5Device device) : base(device, device.RamMemory60)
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

namespace SYREDOR.MR5.v60.Osc
{
    /// <summary>
    /// Журнал осциллографа МР5 v60: запись номер i читается после записи i в слово обновления журнала
    /// </summary>
    public class Mr5OscilloscopeFormV60 : OscilloscopeBaseForm<OscJournalStruct60>
    {
        public Mr5OscilloscopeFormV60()
        {
        }

        public Mr5OscilloscopeFormV60(MR5Device device) : base(device, device.OscJournal60)
        {
            this.SetIndexEntity(device.RefreshOscJournal60, (s, i) => s.Word = i);
        }

        public override Type FormDevice => typeof(MR5Device);
    }
}
