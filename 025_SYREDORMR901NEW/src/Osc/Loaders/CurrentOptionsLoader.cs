/*
 * Reads the measuring-transformer connection settings of both groups one after another and reports
 * the outcome through events. StartRead resets the counter and loads group 0. Each success loads
 * the next group, and LoadOk fires after the last one. Any failure raises LoadFail and starts no
 * further read.
 */
using System;
using SYREDOR.Devices;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.MR901NEW.Configuration.Structures.Connections;

namespace SYREDOR.MR901NEW.Osc.Loaders
{
    public class CurrentOptionsLoader
    {
        #region  [Constructor]
        private const int COUNT_GROUPS = 2;
        private MemoryEntity<AllConnectionStruct>[] _connections;
        private int _numberOfGroup;
        private MR901New _device;

        public AllConnectionStruct this[int index] => this._connections[index].Value;

        public event Action LoadOk;
        public event Action LoadFail;

        public CurrentOptionsLoader(MR901New device)
        {
            this._device = device;
            this._connections = new MemoryEntity<AllConnectionStruct>[COUNT_GROUPS];
            this._numberOfGroup = 0;
            
            for (int i = 0; i < this._connections.Length; i++)
            {
                this._connections[i] = new MemoryEntity<AllConnectionStruct>($"Параметры измерительного трансформатора гр{i + 1}", this._device, this._device.GetStartAddrMeasTrans(i), 64);
                this._connections[i].AllReadOk += _connections_AllReadOk;
                this._connections[i].AllReadFail += _connections_AllReadFail;
            }
        }
        #endregion

        private void _connections_AllReadFail(object sender)
        {
            this.LoadFail?.Invoke();
        }

        private void _connections_AllReadOk(object sender)
        {
            // After group 0 succeeds the counter becomes 1, so group 1 loads. After group 1 it
            // becomes 2, equal to COUNT_GROUPS, and LoadOk fires.
            this._numberOfGroup++;
            if (this._numberOfGroup < COUNT_GROUPS)
            {
                this._connections[this._numberOfGroup].LoadStruct();
            }
            else
            {
                this.LoadOk?.Invoke();
            }
        }

        public void StartRead()
        {
            this._numberOfGroup = 0;
            // Only the first read gets the 100 ms argument, and only below 921600 baud. Later
            // groups always load without it.
            if (this._device.MB.BaudeRate < 921600)
            {
                this._connections[0].LoadStruct(TimeSpan.FromMilliseconds(100));
            }
            else
            {
                this._connections[0].LoadStruct();
            }
        }
    }
}
