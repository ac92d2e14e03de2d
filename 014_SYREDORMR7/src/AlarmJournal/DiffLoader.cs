/*
 * Reads the Diff parameter groups one by one and raises LoadOk after the last group, or LoadFail
 * on any failed read. The group count is 4 for device version 3.05 or later and 2 otherwise.
 */
using System;
using SYREDOR.Devices;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.MR7.AlarmJournal.Structures;

namespace SYREDOR.MR7.AlarmJournal
{
    public class DiffLoader
    {
        private MemoryEntity<DiffStruct>[] _diffs;
        /// <summary>
        /// Index of the group being read; it is reset by StartRead and advanced on each successful
        /// read.
        /// </summary>
        private int _numberOfGroup;
        private Mr7 _device;
        private int _groupsCount;

        public MemoryEntity<DiffStruct>[] Diffs => _diffs;

        public event Action LoadOk;
        public event Action LoadFail;

        public DiffLoader(Mr7 device)
        {
            this._device = device;
            this._groupsCount = device.Info.VersionDouble >= 3.05 ? 4 : 2;
            this._diffs = new MemoryEntity<DiffStruct>[this._groupsCount];
            this._numberOfGroup = 0;
            for (int i = 0; i < this._diffs.Length; i++)
            {
                this._diffs[i]= new MemoryEntity<DiffStruct>($"Параметры Diff гр{i+1}",device,this._device.GetStartAddrDiff(i),64);
                this._diffs[i].AllReadOk += DiffsAllReadOk;
                this._diffs[i].AllReadFail += DiffsAllReadFail;
            }
        }

        private void DiffsAllReadFail(object sender)
        {
            LoadFail?.Invoke();
        }

        /// <summary>
        /// With 4 groups, successes for groups 0, 1 and 2 start reads of groups 1, 2 and 3, and the
        /// fourth success raises LoadOk.
        /// </summary>
        private void DiffsAllReadOk(object sender)
        {
            this._numberOfGroup++;
            if (this._numberOfGroup < this._groupsCount)
                this._diffs[this._numberOfGroup].LoadStruct();
            else
                LoadOk?.Invoke();
        }

        public void StartRead()
        {
            this._numberOfGroup = 0;
            this._diffs[0].LoadStruct();
        }
    }
}
