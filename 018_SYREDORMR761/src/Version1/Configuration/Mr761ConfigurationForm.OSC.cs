/*
 * Handles the oscillograph settings page: it fills the combo lists, shows the device's length, fix
 * and write-length values and the source signal of each channel, and reads the controls back into
 * the device. Channel sources are kept on the device as indices into Strings.SygnalSrab and are
 * shown as the matching strings, so the grid and that list must stay in the same order.
 * PrepareOSCCHANNELS must run before ReadOSCCHANNELS, because the read addresses the grid rows by
 * channel number. WriteALLOSC stores sOsc in the memory map only after both parts of the write
 * have succeeded.
 */
using System;
using System.Xml.Serialization;
using SYREDOR.MR761.Version1.OldClasses;


namespace SYREDOR.MR761.Version1.Configuration
{
    public partial class Mr761ConfigurationForm
    {
        public void FillOSC()
        {
            // Reset to "0" each time the page is prepared, until a structure is read.
            _oscWriteLength.Text = "0";

            // Items are added only while the list is empty, so repeated calls do not duplicate
            // entries.
            if (this._oscLength.Items.Count == 0)
            {
                this._oscLength.Items.AddRange(Strings.OscLength.ToArray());
            }
            if (this._oscFix.Items.Count == 0)
            {
                this._oscFix.Items.AddRange(Strings.OscFix.ToArray());
            }
        }
        
        public void ReadOSC()
        {
            this._oscLength.SelectedItem = _device.OSC_LENGTH;
            this._oscWriteLength.Text = _device.OSC_W_LENGTH.ToString();
            this._oscFix.SelectedItem = _device.OSC_FIX;
        }

        public bool WriteOSC()
        {
            bool ret = true;
            try
            {
                // A null selection or a write length that is not a number in 0..65535 throws, and
                // the method returns false. Fields assigned before the failing line keep their new
                // values.
                _device.OSC_LENGTH = this._oscLength.SelectedItem.ToString();
                _device.OSC_W_LENGTH = Convert.ToUInt16(this._oscWriteLength.Text);
                _device.OSC_FIX = this._oscFix.SelectedItem.ToString();
            }
            catch(Exception e)
            {
                ret = false;
            }
            return ret;
        } 

      
        public void PrepareOSCCHANNELS()
        {
            FillOSCCHANNELSGrid();
          
            // Rows are created only once, one per element of kanal, numbered from 1 and starting
            // at the first signal in the list.
            if (_oscChannels.Rows.Count == 0)
            {
                for (int i = 0; i < _device.sOsc.kanal.Length; i++)
                {
                    this._oscChannels.Rows.Add((i + 1).ToString(), Strings.SygnalSrab[0]);
                }
            }
        }
        public void FillOSCCHANNELSGrid()
        {
            if (this._oscSygnal.Items.Count == 0)
            {
                this._oscSygnal.Items.AddRange(Strings.SygnalSrab.ToArray());
            }
        }
        public void ReadOSCCHANNELS()
        {
            for (int i = 0; i < _device.sOsc.kanal.Length; i++)
            {
                // The device value is used as a list index, so it must be below the length of
                // Strings.SygnalSrab, and the grid must already have a row for each channel.
                this._oscChannels.Rows[i].Cells["_oscSygnal"].Value = Strings.SygnalSrab[_device.sOsc.kanal[i]];
            }
           
        }
        public bool WriteOSCCHANNELS()
        {
            bool ret = true;
            try
            {
                for (int i = 0; i < _device.sOsc.kanal.Length; i++)
                {
                    // Text that is not in the list makes IndexOf return -1, which the ushort cast
                    // turns into 65535. A null cell value throws, and the method returns false.
                    _device.sOsc.kanal[i] = (ushort)Strings.SygnalSrab.IndexOf(_oscChannels.Rows[i].Cells["_oscSygnal"].Value.ToString());
                }
            }
            catch(Exception e)
            {
                ret = false;
            }
          
            return ret;
        }

        public bool WriteALLOSC()
        {
            bool ret = true;
            try
            {
                // Both writes run, and the structure is stored in the memory map only when
                // both succeed.
                ret = this.WriteOSC() & this.WriteOSCCHANNELS();
                if (ret)
                {
                    this._device.MemoryMap["Осциллограмма"].StructObj = this._device.sOsc;
                }
            }
            catch (Exception e)
            {
                ret = false;
            }
            return ret;
        }
    }
}
