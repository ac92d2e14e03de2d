/*
 * Shows the MR902 system journal through the generic journal form, which gets the device keeper's
 * refresh routine and journal data. Each time the form is activated it writes the device version
 * and configuration into static fields of SystemJournalStruct. The visible HTML button turns the
 * journal table into XML and passes it to HtmlExport.
 */
using System;
using System.IO;
using System.Windows.Forms;
using SYREDOR.Devices;
using SYREDOR.Forms.Export;
using SYREDOR.Forms.SystemJournal;
using static Unicon.Common.Connection.Common;

namespace SYREDOR.MR902.Old.SystemJournal
{
  public class Mr902SystemJournalForm: Mr900SystemJournalBaseForm<SystemJournalStruct>
  {
    public override Type FormDevice
    {
      get { return typeof(Mr902); }
    }
    public override Type ClassType
    {
      get { return this.GetType(); }
    }

    public Mr902SystemJournalForm()
    {

    }

    public Mr902SystemJournalForm(Mr902 device)
      : base(device, device.Keeper.RefreshSystemJournal, device.Keeper.SystemJournal)
    {
      this.Activated += OnActivated;
      this._saveToHtmlBtn.Visible = true;
      this._saveToHtmlBtn.Click += SaveToHtmlBtnOnClick;
    }
    private void OnActivated(object sender, EventArgs eventArgs)
    {
      // These fields are static and shared by every SystemJournalStruct, so the values from the
      // most recently activated form are the ones in effect.
      SystemJournalStruct.CurrentVersion = VersionConverter(_device.DeviceVersion);
      SystemJournalStruct.CurrentConfig = _device.Info.Plant;
    }
    private void SaveToHtmlBtnOnClick(object sender, EventArgs eventArgs)
    {
      // An empty journal shows a message and never opens the save dialog.
      if (this._dataTable.Rows.Count == 0)
      {
        MessageBox.Show("Журнал пуст");
      }
      else if (this._saveHtmlDialog.ShowDialog() == DialogResult.OK)
      {
        try
        {
          string xml;
          using (StringWriter writer = new StringWriter())
          {
            this._dataTable.WriteXml(writer);
            xml = writer.ToString();
          }
          HtmlExport.Export(this._saveHtmlDialog.FileName, "МР902. Журнал системы", xml);
          this._statusLabel.Text = "Журнал успешно сохранен.";
        }
        catch (Exception err)
        {
          // Export errors are shown to the user, and the status label keeps its earlier text.
          MessageBox.Show(err.Message);
        }
      }
    }
  }
}
