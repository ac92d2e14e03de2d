/*
 * Pages of Mr901Device, each built on a shared base: alarm journal, three configuration pages,
 * measuring and oscilloscope journal. The pages in the Big namespaces subclass the Old ones
 * without change. Every configuration page runs the base write handling and then calls the
 * device's ConfirmConstraint. The big configuration page embeds one of two nested configuration
 * forms, picked by whether ConfigurationBigV213 is set.
 */
using System;
using System.Windows.Forms;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Devices.Structures;
using SYREDOR.Forms.DevicePages;
using SYREDOR.Forms.Properties;
using SYREDOR.MR901.Big.Configuration.Structures;
using SYREDOR.MR901.Old.AlarmJournal.Structures;
using SYREDOR.MR901.Old.Configuration.Structures;
using SYREDOR.MR901.Old.ConfigurationV203.Structures;
using SYREDOR.MR901.Old.Measuring.Structures;
using SYREDOR.MR901.Old.Osc.Structures;

// Pages of the МР901 (до в.2.13) that the first commit names only in Mr901Device.Forms, each a few
// lines on the shared page bases of SYREDOR.Forms.DevicePages.

namespace SYREDOR.MR901.Old.AlarmJournal
{
    public class Mr901AlarmJournalForm : JournalBaseForm<AlarmJournalRecordStruct>
    {
        public Mr901AlarmJournalForm() { }

        public Mr901AlarmJournalForm(Mr901Device device) : base(device, device.AlarmJournal)
        {
            // The record index goes into the Word of RefreshAlarmJournal before each record is
            // read.
            this.SetIndexEntity(device.RefreshAlarmJournal, (s, i) => s.Word = i);
        }

        public override Type FormDevice => typeof(Mr901Device);
        public override string NodeName => "Журнал аварий";
        public override System.Drawing.Image NodeImage => Resources.ja;
    }
}

namespace SYREDOR.MR901.Big.AlarmJournal
{
    public class Mr901AlarmJournalBigForm : Old.AlarmJournal.Mr901AlarmJournalForm
    {
        public Mr901AlarmJournalBigForm() { }
        public Mr901AlarmJournalBigForm(Mr901Device device) : base(device) { }
    }
}

namespace SYREDOR.MR901.Old.Configuration
{
    public class Mr901ConfigurationForm : ConfigurationBaseForm<ConfigurationStruct>
    {
        private readonly Mr901Device _mr901;
        public Mr901ConfigurationForm() { }
        public Mr901ConfigurationForm(Mr901Device device) : base(device, device.Configuration) { this._mr901 = device; }
        /// <summary>
        /// The base handling runs first and ConfirmConstraint runs only after it, and only on a
        /// successful write.
        /// </summary>
        protected override void OnWriteOk() { base.OnWriteOk(); this._mr901.ConfirmConstraint(); }
        public override Type FormDevice => typeof(Mr901Device);
    }
}

namespace SYREDOR.MR901.Old.ConfigurationV203
{
    public class Mr901ConfigurationFormV203 : ConfigurationBaseForm<ConfigurationStructV203>
    {
        private readonly Mr901Device _mr901;
        public Mr901ConfigurationFormV203() { }
        public Mr901ConfigurationFormV203(Mr901Device device) : base(device, device.ConfigurationV203) { this._mr901 = device; }
        /// <summary>
        /// Same order as the old configuration page: base handling first, then ConfirmConstraint.
        /// </summary>
        protected override void OnWriteOk() { base.OnWriteOk(); this._mr901.ConfirmConstraint(); }
        public override Type FormDevice => typeof(Mr901Device);
    }
}

namespace SYREDOR.MR901.Big.Configuration
{
    /// <summary>
    /// Forms creates only one of the two big configurations (by version), so the page is a
    /// configuration page over whichever of them is set.
    /// </summary>
    public class Mr901BigConfigurationForm : DevicePageForm
    {
        public Mr901BigConfigurationForm() { }

        public Mr901BigConfigurationForm(Mr901Device device)
        {
            this._device = device;
            // V213 is used when its entity is set; otherwise the V210 page gets
            // ConfigurationBigV210.
            Form page = device.ConfigurationBigV213 != null
                ? new PageV213(device, device.ConfigurationBigV213)
                : (Form)new PageV210(device, device.ConfigurationBigV210);
            // A Form must be non-top-level to sit inside another control; without a border it
            // looks like plain page content.
            page.TopLevel = false;
            page.FormBorderStyle = FormBorderStyle.None;
            this.SetContent(page);
            // An embedded Form starts hidden, so it must be shown explicitly.
            page.Show();
            this.SetTitle();
        }

        // Not generic: DllLoader makes every page type of the plug-in with no arguments
        private class PageV213 : ConfigurationBaseForm<ConfigurationStructBigV213>
        {
            public PageV213() { }
            public PageV213(Mr901Device device, MemoryEntity<ConfigurationStructBigV213> configuration) : base(device, configuration) { }
            /// <summary>
            /// The cast relies on _device holding the Mr901Device passed to the constructor.
            /// </summary>
            protected override void OnWriteOk() { base.OnWriteOk(); ((Mr901Device)this._device).ConfirmConstraint(); }
            public override Type FormDevice => typeof(Mr901Device);
        }

        private class PageV210 : ConfigurationBaseForm<ConfigurationStructBigV210>
        {
            public PageV210() { }
            public PageV210(Mr901Device device, MemoryEntity<ConfigurationStructBigV210> configuration) : base(device, configuration) { }
            /// <summary>
            /// Same cast and order as PageV213, for the V210 structure.
            /// </summary>
            protected override void OnWriteOk() { base.OnWriteOk(); ((Mr901Device)this._device).ConfirmConstraint(); }
            public override Type FormDevice => typeof(Mr901Device);
        }

        public override Type FormDevice => typeof(Mr901Device);
        public override string NodeName => "Конфигурация";
        /// <summary>
        /// The icon resource is turned into a bitmap for the node image.
        /// </summary>
        public override System.Drawing.Image NodeImage => Resources.config.ToBitmap();
    }
}

namespace SYREDOR.MR901.Old.Measuring
{
    public class Mr901MeasuringForm : MeasuringBaseForm<AnalogDataBaseStruct, DiscretDataBaseStruct>
    {
        public Mr901MeasuringForm() { }

        public Mr901MeasuringForm(Mr901Device device) : base(device, device.AnalogDataBase, device.DiscretDataBase)
        {
            // The date and time are read and shown alongside the analog and discrete bases.
            this.AddEntity(device.DateAndTime, "Дата и время");
        }

        public override Type FormDevice => typeof(Mr901Device);
    }
}

namespace SYREDOR.MR901.Big.Measuring
{
    public class Mr901MeasuringBigForm : Old.Measuring.Mr901MeasuringForm
    {
        public Mr901MeasuringBigForm() { }
        public Mr901MeasuringBigForm(Mr901Device device) : base(device) { }
    }
}

namespace SYREDOR.MR901.Old.Osc
{
    /// <summary>
    /// Журнал осциллографа. The first commit holds no page loader or CountingList for this device,
    /// so the page lists the journal and loads no oscillogram.
    /// </summary>
    public class Mr901OscilloscopeForm : OscilloscopeBaseForm<OscJournalStruct>
    {
        public Mr901OscilloscopeForm() { }

        public Mr901OscilloscopeForm(Mr901Device device) : base(device, device.OscJournal)
        {
            // Only the journal is wired here: the record index goes into RefreshOscJournal's Word,
            // and no oscillogram page is read.
            this.SetIndexEntity(device.RefreshOscJournal, (s, i) => s.Word = i);
        }

        public override Type FormDevice => typeof(Mr901Device);
    }
}

namespace SYREDOR.MR901.Big.Osc
{
    /// <summary>
    /// Reuses the journal-only oscilloscope page for the big execution.
    /// </summary>
    public class OscilloscopeNewForm : Old.Osc.Mr901OscilloscopeForm
    {
        public OscilloscopeNewForm() { }
        public OscilloscopeNewForm(Mr901Device device) : base(device) { }
    }
}
