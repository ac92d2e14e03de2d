/*
 * Reads the Diff parameter groups one at a time: StartRead loads group 0, each successful read
 * loads the next, and LoadOk follows the last. A failed read raises LoadFail and starts no further
 * load.
 */
using System;
using SYREDOR.Devices;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.MR7LDP.AlarmJournal.Structures;

namespace SYREDOR.MR7LDP.AlarmJournal
{
    public class DiffLoader
    {
        private MemoryEntity<DiffStruct>[] _diffs;
        public event Action LoadOk;
        public event Action LoadFail;
        public MemoryEntity<DiffStruct>[] Diffs => this._diffs;
        private int _numberOfGroup;
        private Mr7LDP _device;
        private int _groupsCount;
        public DiffLoader(Mr7LDP device)
        {
            _device = device;
            // Version 3.05 or later gives four groups; anything earlier gives two.
            _groupsCount = device.Info.VersionDouble >= 3.05 ? 4 : 2;
            _diffs = new MemoryEntity<DiffStruct>[_groupsCount];
            this._numberOfGroup = 0;
            for (int i = 0; i < this._diffs.Length; i++)
            {
                // Each group is 0x40 long at the address the device gives for its zero-based
                // index.
                this._diffs[i] = new MemoryEntity<DiffStruct>($"Параметры Diff гр{(i + 1)}", device, _device.GetStartAddrDiff(i), 0x40);
                this._diffs[i].AllReadOk += this.DiffsAllReadOk;
                this._diffs[i].AllReadFail += this.DiffsAllReadFail;
            }
        }
        private void DiffsAllReadFail(object sender)
        {
            this.LoadFail?.Invoke();
        }
        private void DiffsAllReadOk(object sender)
        {
            // With two groups: the first success sets 1 and loads group 1, the second sets 2 and
            // raises LoadOk.
            this._numberOfGroup++;
            if (this._numberOfGroup < _groupsCount)
            {
                this._diffs[this._numberOfGroup].LoadStruct();
            }
            else
            {
                this.LoadOk?.Invoke();
            }
        }
        public void StartRead()
        {
            this._numberOfGroup = 0;
            this._diffs[0].LoadStruct();
        }
    }
}
