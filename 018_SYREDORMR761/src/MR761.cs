/*
 * Registers the МР761 device node and picks which pages it offers from its firmware version. Each
 * read of Forms builds a new memory map into V2 and then chooses the pages. Versions below 3 get
 * the fixed 2.xx set. Later versions get the 3.xx journal, oscillogram and emulation pages, an
 * alarm journal page only when the map created its v3 alarm entity, and one configuration page
 * matched to the newest configuration entity present. The page constructors read device.V2, so
 * Forms must be read before any page is built and after DeviceVersion is set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using SYREDOR.Devices;
using SYREDOR.Interfaces;
using SYREDOR.MBServer;
using SYREDOR.MR761.Pages;
using SYREDOR.MR761.Version300.FilesSharing;
using Unicon.Common.Connection;

namespace SYREDOR.MR761
{
    /// <summary>
    /// МР761 с прошивкой до 3.09 (новее - MRUniversal). Карта памяти 2.xx и 3.xx - Mr761DeviceV2.
    /// </summary>
    public class MR761 : Device, IDeviceView, IDeviceVersion
    {
        private const string NODE_NAME = "МР761";

        public MR761()
        {
            HaveVersion = true;
        }

        public MR761(Modbus mb) : base(mb)
        {
            HaveVersion = true;
        }

        /// <summary>
        /// Карта памяти текущей версии; строится при запросе форм, когда версия известна
        /// </summary>
        public Mr761DeviceV2 V2 { get; private set; }

        public Type[] Forms
        {
            get
            {
                // A new map replaces V2 on every read, so pages built afterwards see entities that
                // match the current DeviceVersion.
                this.V2 = new Mr761DeviceV2(this);
                List<Type> forms = new List<Type> { typeof(Mr761MeasuringForm) };
                // The 2.xx branch adds its configuration page without checking any entity, unlike
                // the 3.xx branch below.
                if (Common.VersionConverter(DeviceVersion) < 3)
                {
                    forms.Add(typeof(Mr761AlarmJournalForm));
                    forms.Add(typeof(Mr761SystemJournalFormV2));
                    forms.Add(typeof(Mr761OscilloscopeFormV2));
                    forms.Add(typeof(Mr761ConfigurationForm));
                }
                else
                {
                    forms.Add(typeof(Mr761SystemJournalForm));
                    forms.Add(typeof(Mr761OscilloscopeForm));
                    forms.Add(typeof(Version300.Emulation.EmulationForm));
                    // The v3 alarm page's constructor passes AlarmJournalV3 to its base, so the
                    // page is left out when the map did not create it.
                    if (this.V2.AlarmJournalV3 != null)
                    {
                        forms.Add(typeof(Mr761AlarmJournalFormV3));
                    }
                    // The checks run newest first: a map that has ConfigurationV307 gets the 3.07
                    // page even if older configuration entities also exist. With none of the
                    // three, the 3.00 page, which uses ConfigurationV3, is chosen.
                    forms.Add(this.V2.ConfigurationV307 != null ? typeof(Mr761ConfigurationForm307)
                        : this.V2.ConfigurationV304 != null ? typeof(Mr761ConfigurationForm304)
                        : this.V2.ConfigurationV303 != null ? typeof(Mr761ConfigurationForm303) : typeof(Mr761ConfigurationForm300));
                    // The files sharing page is added only while connected or when the device
                    // dialog is in connection mode.
                    if (this.IsConnect || this.DeviceDlgInfo.IsConnectionMode)
                    {
                        forms.Add(typeof(FilesSharingForm));
                    }
                }
                return forms.ToArray();
            }
        }

        public List<string> Versions => new List<string> { "2.00", "2.01", "2.04", "3.00", "3.03", "3.04", "3.07", "3.08" };

        public Type ClassType => typeof(MR761);
        public bool ForceShow => false;
        public Image NodeImage => SYREDOR.Forms.Properties.Resources.mrBig;
        public string NodeName => NODE_NAME;
        public INodeView[] ChildNodes => new INodeView[0];
        public bool Deletable => true;
    }
}
