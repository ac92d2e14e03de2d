/*
 * Defines the pages of the МР761, each tying one base page to entities built by the device's V2
 * memory map. Every device constructor reads device.V2, so MR761.Forms must have built the map
 * first. The index-based journal and oscillogram pages pass their record entity to the base. They
 * also pass a second entity with a lambda that stores the requested record index in its Word. The
 * v3 system journal page passes no entity and reads through a JournalLoader that shows records
 * once it reports success. The configuration pages differ only in the structure type and the map
 * entity for their version range.
 */
using System;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Forms.DevicePages;
using SYREDOR.MR761.Version2.AlarmJournal.Structures;
using SYREDOR.MR761.Version2.Configuration.Structures;
using SYREDOR.MR761.Version2.Osc.Structures;
using SYREDOR.MR761.Version2.SystemJournal.Structures;
using SYREDOR.MR761.Version300.AlarmJournal.Structures;
using SYREDOR.MR761.Version300.Configuration.Structures;
using SYREDOR.MR761.Version300.Oscilloscope;
using SYREDOR.MR761.Version300.SystemJournal;
using SYREDOR.MR761.Version300.SystemJournal.Structures;

// Pages of the MR761 (firmware below 3.09), each on the shared 006 bases over the entities of Mr761DeviceV2.
namespace SYREDOR.MR761.Pages
{
    /// <summary>Измерения: аналоговая и дискретная базы той версии, что создала карта памяти</summary>
    public class Mr761MeasuringForm : MeasuringBaseForm
    {
        public Mr761MeasuringForm() { }

        /// <summary>
        /// Only entities the map created are added, and which ones exist depends on the version.
        /// The v2, v3 and 304 discrete entities all use one caption, as do both analog ones.
        /// </summary>
        public Mr761MeasuringForm(MR761 device) : base(device)
        {
            Mr761DeviceV2 v = device.V2;
            if (v.AnalogDataBase != null) AddEntity(v.AnalogDataBase, "Аналоговая БД");
            if (v.AnalogV3 != null) AddEntity(v.AnalogV3, "Аналоговая БД");
            if (v.DiscretDataBase != null) AddEntity(v.DiscretDataBase, "Дискретная БД");
            if (v.DiscretV3 != null) AddEntity(v.DiscretV3, "Дискретная БД");
            if (v.DiscretV304 != null) AddEntity(v.DiscretV304, "Дискретная БД");
        }

        public override Type FormDevice => typeof(MR761);
    }

    /// <summary>Журнал аварий v2: номер записи пишется в 0x700, затем читается запись</summary>
    public class Mr761AlarmJournalForm : JournalBaseForm<AlarmJournalRecordStruct>
    {
        public Mr761AlarmJournalForm() { }

        public Mr761AlarmJournalForm(MR761 device) : base(device, device.V2.AlarmJournal)
        {
            // The index goes into Word as a ushort, for example record 5 puts 5 into
            // RefreshAlarmJournal's Word.
            SetIndexEntity(device.V2.RefreshAlarmJournal, (s, i) => s.Word = (ushort)i);
        }

        public override Type FormDevice => typeof(MR761);
        public override string NodeName => "Журнал аварий";
        public override System.Drawing.Image NodeImage => SYREDOR.Forms.Properties.Resources.ja;
    }

    /// <summary>Журнал аварий v3, читаемый по записи (страница пишется в 0x700)</summary>
    public class Mr761AlarmJournalFormV3 : JournalBaseForm<AlarmJournalRecordStructV3>
    {
        public Mr761AlarmJournalFormV3() { }

        /// <summary>
        /// AlarmJournalV3 can be null in the map. MR761.Forms adds this page only when it is not.
        /// </summary>
        public Mr761AlarmJournalFormV3(MR761 device) : base(device, device.V2.AlarmJournalV3)
        {
            // SetPageJa takes the record index the same way RefreshAlarmJournal does for the v2
            // page.
            SetIndexEntity(device.V2.SetPageJa, (s, i) => s.Word = (ushort)i);
        }

        public override Type FormDevice => typeof(MR761);
        public override string NodeName => "Журнал аварий";
        public override System.Drawing.Image NodeImage => SYREDOR.Forms.Properties.Resources.ja;
    }

    /// <summary>Журнал системы v2: номер записи пишется в 0x600, затем читается запись</summary>
    public class Mr761SystemJournalFormV2 : JournalBaseForm<SystemJournalStructV2>
    {
        public Mr761SystemJournalFormV2() { }

        public Mr761SystemJournalFormV2(MR761 device) : base(device, device.V2.SystemJournal)
        {
            SetIndexEntity(device.V2.RefreshSystemJournal, (s, i) => s.Word = (ushort)i);
        }

        public override Type FormDevice => typeof(MR761);
        public override string NodeName => "Журнал системы";
    }

    /// <summary>Журнал системы v3, читаемый загрузчиком папки (JournalLoader)</summary>
    public class Mr761SystemJournalForm : JournalBaseForm<SystemJournalStructV3>
    {
        private readonly JournalLoader _loader;

        public Mr761SystemJournalForm() { }

        /// <summary>
        /// The base gets no journal entity because reading goes through _loader, started by the
        /// ReadJournal override.
        /// </summary>
        public Mr761SystemJournalForm(MR761 device) : base(device, null)
        {
            Mr761DeviceV2 v = device.V2;
            _loader = new JournalLoader(v.AllSystemJournal1024, v.AllSystemJournal64, v.SystemJournalV3, v.IndexSystemJournal);
            // On success the page shows the loader's JournalRecords. On failure it calls the base
            // OnReadFail. Both handlers are bound to this form through HandlerHelper.
            _loader.JournalReadOk += HandlerHelper.CreateActionHandler(this, () => ShowRecords(_loader.JournalRecords));
            _loader.JournalReadFail += HandlerHelper.CreateActionHandler(this, OnReadFail);
            // Clearing the loader's events on close stops it from calling handlers of a closed
            // form.
            FormClosed += (s, e) => _loader.ClearEvents();
        }

        /// <summary>
        /// Overriding ReadJournal makes the base's read request start the loader instead of reading
        /// an entity itself.
        /// </summary>
        protected override void ReadJournal() => _loader.StartRead();

        public override Type FormDevice => typeof(MR761);
        public override string NodeName => "Журнал системы";
    }

    /// <summary>Конфигурация 2.xx</summary>
    public class Mr761ConfigurationForm : ConfigurationBaseForm<ConfigurationStruct>
    {
        public Mr761ConfigurationForm() { }
        public Mr761ConfigurationForm(MR761 device) : base(device, device.V2.Configuration) { }
        public override Type FormDevice => typeof(MR761);
    }

    /// <summary>Конфигурация 3.00-3.02</summary>
    public class Mr761ConfigurationForm300 : ConfigurationBaseForm<ConfigurationStructV300>
    {
        public Mr761ConfigurationForm300() { }
        /// <summary>
        /// This page uses ConfigurationV3 and is the one MR761.Forms falls back to when V303, V304
        /// and V307 are all absent.
        /// </summary>
        public Mr761ConfigurationForm300(MR761 device) : base(device, device.V2.ConfigurationV3) { }
        public override Type FormDevice => typeof(MR761);
    }

    /// <summary>Конфигурация 3.03</summary>
    public class Mr761ConfigurationForm303 : ConfigurationBaseForm<ConfigurationStructV303>
    {
        public Mr761ConfigurationForm303() { }
        public Mr761ConfigurationForm303(MR761 device) : base(device, device.V2.ConfigurationV303) { }
        public override Type FormDevice => typeof(MR761);
    }

    /// <summary>Конфигурация 3.04-3.06</summary>
    public class Mr761ConfigurationForm304 : ConfigurationBaseForm<ConfigurationStruct304>
    {
        public Mr761ConfigurationForm304() { }
        public Mr761ConfigurationForm304(MR761 device) : base(device, device.V2.ConfigurationV304) { }
        public override Type FormDevice => typeof(MR761);
    }

    /// <summary>Конфигурация 3.07-3.08</summary>
    public class Mr761ConfigurationForm307 : ConfigurationBaseForm<ConfigurationStruct307>
    {
        public Mr761ConfigurationForm307() { }
        /// <summary>
        /// MR761.Forms picks this page first whenever ConfigurationV307 exists.
        /// </summary>
        public Mr761ConfigurationForm307(MR761 device) : base(device, device.V2.ConfigurationV307) { }
        public override Type FormDevice => typeof(MR761);
    }

    /// <summary>Журнал осциллографа 2.xx; загрузчика страниц осциллограмм в папке нет, поэтому страница читает журнал</summary>
    public class Mr761OscilloscopeFormV2 : OscilloscopeBaseForm<OscJournalStructV2>
    {
        public Mr761OscilloscopeFormV2() { }

        /// <summary>
        /// OscJournal holds the journal record; RefreshOscJournal receives the record index through
        /// its Word, as the v2 journals do.
        /// </summary>
        public Mr761OscilloscopeFormV2(MR761 device) : base(device, device.V2.OscJournal)
        {
            SetIndexEntity(device.V2.RefreshOscJournal, (s, i) => s.Word = (ushort)i);
        }

        public override Type FormDevice => typeof(MR761);
    }

    /// <summary>Журнал осциллографа 3.xx (страница пишется в 0x800); загрузчика страниц осциллограмм в папке нет</summary>
    public class Mr761OscilloscopeForm : OscilloscopeBaseForm<OscJournalStructV3>
    {
        public Mr761OscilloscopeForm() { }

        public Mr761OscilloscopeForm(MR761 device) : base(device, device.V2.OscJournalV3)
        {
            // The 3.xx page sets its record through SetPageOscJournal instead of a refresh entity,
            // with the same ushort index conversion.
            SetIndexEntity(device.V2.SetPageOscJournal, (s, i) => s.Word = (ushort)i);
        }

        public override Type FormDevice => typeof(MR761);
    }
}
