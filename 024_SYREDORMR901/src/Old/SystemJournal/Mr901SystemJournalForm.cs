/*
 * Shows the MR901 device's system journal in a form built on the shared journal base form, which
 * receives the device's refresh method and journal data. Each time the form is activated, it
 * copies the device's converted version into a static setting on the journal record type. For
 * devices at version 2 or later it also offers saving the journal table as HTML.
 */
using System;
using System.IO;
using System.Windows.Forms;
using SYREDOR.Devices;
using SYREDOR.Forms.Export;
using SYREDOR.Forms.SystemJournal;
using Unicon.Common.Connection;

namespace SYREDOR.MR901.Old.SystemJournal
{
    public class Mr901SystemJournalForm : Mr900SystemJournalBaseForm<SystemJournalStruct>
    {
        #region [Constructors]
        public Mr901SystemJournalForm(): base()
        {
            
        }
        
        public Mr901SystemJournalForm(Mr901Device device)
            : base(device, device.RefreshSystemJournal, device.SystemJournal)
        {
            this.Activated += new System.EventHandler(ActivatedForm);
            // The HTML button is made visible and wired up only when the converted version is 2 or
            // higher.
            if (Common.VersionConverter(_device.DeviceVersion) >= 2)
            {
                _saveToHtmlBtn.Visible = true;
                _saveToHtmlBtn.Click += SaveToHtmlBtnOnClick;
            }
        }

        private void ActivatedForm(object sender, EventArgs e)
        {
            // The value is static, so it is set again on every activation to match this form's
            // device when several journal forms are open.
            SystemJournalStruct.CurrentVersion = Common.VersionConverter(_device.DeviceVersion);
        }

        private void SaveToHtmlBtnOnClick(object sender, EventArgs eventArgs)
        {
            // With no rows, only a message is shown and no save dialog opens.
            if (_dataTable.Rows.Count == 0)
            {
                MessageBox.Show(@"Журнал пуст");
            }
            else if (_saveHtmlDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    string tableWithoutCounter;
                    using (StringWriter sw = new StringWriter())
                    {
                        // The table's XML text is what HtmlExport receives as the journal content.
                        _dataTable.WriteXml(sw);
                        tableWithoutCounter = sw.ToString();
                    }
                    HtmlExport.Export(_saveHtmlDialog.FileName, "МР901. Журнал системы", tableWithoutCounter);
                    _statusLabel.Text = "Журнал успешно сохранен.";
                }
                catch (Exception)
                {
                    // Any failure during serialization or export is reported only in the status
                    // label and is not rethrown.
                    _statusLabel.Text = "Невозможно сохранить файл.";
                }
            }
        }
        #endregion [Constructors]
        public override Type FormDevice => typeof(Mr901Device);
        public override Type ClassType => GetType();
    }
}
