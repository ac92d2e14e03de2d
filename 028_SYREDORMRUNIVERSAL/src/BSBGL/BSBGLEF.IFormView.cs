/*
 * Implements the form-view and tree-node members for this editor. It reports MRUniversal as the
 * device type and gives the node a fixed image and name, no children, no deletion and no forced
 * showing. On every activation it copies the device info into the shared static holders Strings
 * and PropFormsStrings. Depending on the Modbus transport, it also copies the device's signature
 * dictionaries there, which is where the editor's property forms read signal names.
 * Double-clicking a tab opens a rename dialog for the selected tab.
 */
namespace SYREDOR.MRUNIVERSAL.BSBGL
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using SYREDOR.Forms;
    using SYREDOR.Interfaces;
    using SYREDOR.MBServer;
    using SYREDOR.MRUNIVERSAL.Properties;
    using SchemeEditorSystem.ResourceLibs;

    public partial class BSBGLEF : IFormView
    {
        #region Implementation of IFormView

        public Type FormDevice
        {
            get { return typeof(MRUniversal); }
        }

        public bool Multishow { get; private set; }

        #endregion

        #region Implementation of INodeView

        public Type ClassType
        {
            get { return typeof(BSBGLEF); }
        }

        public bool ForceShow
        {
            get { return false; }
        }

        public Image NodeImage
        {
            get { return Resources.programming.ToBitmap(); }
        }

        public string NodeName
        {
            get { return "Программирование"; }
        }

        public INodeView[] ChildNodes
        {
            get { return new INodeView[0]; }
        }

        public bool Deletable
        {
            get { return false; }
        }
        #endregion

        /// <summary>
        /// For ModbusOnTcp only the device info is refreshed. For ModbusTcp all nine lists are
        /// copied from DictionarySignatures. These lists are the ones SignaturesListRead and the
        /// constructor store in the device, so switching between forms of different devices
        /// restores each device's own names.
        /// </summary>
        private void BSBGLEF_Activated(object sender, EventArgs e)
        {
            Strings.InitDeviceInfo(this._device.Info);
            PropFormsStrings.Info = this._device.Info;
            switch (this._device.MB.ModbusType)
            {
                case ModbusType.ModbusOnTcp:
                    break;
                case ModbusType.ModbusTcp:
                    Strings.Signals = this._device.DictionarySignatures.Signals;
                    PropFormsStrings.MRSSLList = this._device.DictionarySignatures.MRSSLList;
                    PropFormsStrings.MRUniversalSignals = this._device.DictionarySignatures.MRUniversalSignals;
                    Strings.RelaySignals = this._device.DictionarySignatures.RelaySignals;
                    Strings.SwitchSignals = this._device.DictionarySignatures.SwitchSignals;
                    Strings.ExternalDafenseSrab = this._device.DictionarySignatures.ExternalDafenseSrab;
                    Strings.VlsSignals = this._device.DictionarySignatures.VlsSignals;
                    Strings.HflSignalsDZ = this._device.DictionarySignatures.HflSignalsDZ;
                    Strings.HflSignalsTZNP = this._device.DictionarySignatures.HflSignalsTZNP;
                    break;
                case ModbusType.ModbusRtu:
                    // A connected RTU link below 921600 baud leaves the static lists as they are,
                    // the same speed limit the file-transfer handlers use. A disconnected device
                    // always gets its stored lists copied.
                    if (this._device.MB.BaudeRate >= (uint)921600 || !this._device.IsConnect)
                    {
                        Strings.Signals = this._device.DictionarySignatures.Signals;
                        PropFormsStrings.MRSSLList = this._device.DictionarySignatures.MRSSLList;
                        PropFormsStrings.MRUniversalSignals = this._device.DictionarySignatures.MRUniversalSignals;
                        Strings.RelaySignals = this._device.DictionarySignatures.RelaySignals;
                        Strings.SwitchSignals = this._device.DictionarySignatures.SwitchSignals;
                        Strings.ExternalDafenseSrab = this._device.DictionarySignatures.ExternalDafenseSrab;
                        Strings.VlsSignals = this._device.DictionarySignatures.VlsSignals;
                        Strings.HflSignalsDZ = this._device.DictionarySignatures.HflSignalsDZ;
                        Strings.HflSignalsTZNP = this._device.DictionarySignatures.HflSignalsTZNP;
                    }
                    break;
            }
        }

        private void RenameTab(object sender, EventArgs e)
        {
            // The current title seeds the dialog, and any result other than OK leaves the tab
            // title unchanged.
            var renameForm = new RenameForm(this._filler.SelectedTab.Title);
            if (DialogResult.OK != renameForm.ShowDialog())
            {
                return;
            }
            this._filler.SelectedTab.Title = renameForm.NewName;
        }
    }
 
}
