/*
 * Reads six groups of measuring-transformer settings from an Mr762 device one after another and
 * reports the outcome through the LoadOk and LoadFail events. The constructor picks one of two
 * structure layouts by the device's firmware version, using the N4 layout at version 3.07 or
 * above. It builds one memory entity per group and hooks each to the same pair of handlers.
 * StartRead loads group 0. Each successful read moves _numberOfGroup forward and loads the next
 * group, and after the sixth group LoadOk fires. A failed read raises LoadFail and starts no
 * further group.
 */
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Mr762.Version300.Configuration.Structures.MeasuringTransformer;
using System;

namespace SYREDOR.Mr762.Version300.Configuration
{
    public class CurrentOptionsLoaderV300
    {
        /// <summary>
        /// Sets the size of both arrays, so the last index is 5, which matches the final case in
        /// the read handler.
        /// </summary>
        private const int COUNT_GROUPS = 6;
        /// <summary>
        /// Index of the group whose read is in progress; StartRead resets it to 0.
        /// </summary>
        private int _numberOfGroup;

        private Mr762Device _device;

        public MemoryEntity<MeasureTransStructV3>[] Connections { get; }
        public MemoryEntity<MeasureTransN4Struct>[] ConnectionsN4 { get; }
        public event Action LoadOk;
        public event Action LoadFail;

        public CurrentOptionsLoaderV300(Mr762Device device, int slotLen)
        {
            this._device = device;
            this._numberOfGroup = 0;

            // The parsed version is stored in the static StringsConfig.CurrentVersion. The read
            // handler tests the same value, so it picks the array this constructor filled, and
            // only one of the two arrays is ever non-null.
            StringsConfig.CurrentVersion = Unicon.Common.Connection.Common.VersionConverter(_device.Info.Version);
            if (StringsConfig.CurrentVersion >= 3.07)
            {
                ConnectionsN4 = new MemoryEntity<MeasureTransN4Struct>[COUNT_GROUPS];
                for (int i = 0; i < ConnectionsN4.Length; i++)
                {
                    // Each group gets its own start address from the device by index, and all
                    // groups share the same slot length.
                    ConnectionsN4[i] = new MemoryEntity<MeasureTransN4Struct>($"Параметры измерительного трансформатора гр{i + 1} V3", device, device.GetStartAddrMeasTrans(i), slotLen);
                    ConnectionsN4[i].AllReadOk += this._connections_AllReadOk;
                    ConnectionsN4[i].AllReadFail += this._connections_AllReadFail;
                }
            }
            else
            {
                Connections = new MemoryEntity<MeasureTransStructV3>[COUNT_GROUPS];
                for (int i = 0; i < Connections.Length; i++)
                {
                    Connections[i] = new MemoryEntity<MeasureTransStructV3>($"Параметры измерительного трансформатора гр{i + 1} V3", device, device.GetStartAddrMeasTrans(i), slotLen);
                    Connections[i].AllReadOk += this._connections_AllReadOk;
                    Connections[i].AllReadFail += this._connections_AllReadFail;
                }
            }
        }

        /// <summary>
        /// The counter is not reset here, so it stays on the failed group until StartRead is called
        /// again.
        /// </summary>
        private void _connections_AllReadFail(object sender)
        {
            LoadFail?.Invoke();
        }
        private void _connections_AllReadOk(object sender)
        {
            // Each case increments the counter before indexing. For example, when group 0
            // finishes, the counter becomes 1 and group 1 loads. When group 5 finishes, case 5
            // raises LoadOk instead.
            switch (this._numberOfGroup)
            {
                case 0:
                    if (StringsConfig.CurrentVersion >= 3.07) ConnectionsN4[++this._numberOfGroup].LoadStruct();
                    else Connections[++this._numberOfGroup].LoadStruct();
                    break;
                case 1:
                    if (StringsConfig.CurrentVersion >= 3.07) ConnectionsN4[++this._numberOfGroup].LoadStruct();
                    else Connections[++this._numberOfGroup].LoadStruct();
                    break;
                case 2:
                    if (StringsConfig.CurrentVersion >= 3.07) ConnectionsN4[++this._numberOfGroup].LoadStruct();
                    else Connections[++this._numberOfGroup].LoadStruct();
                    break;
                case 3:
                    if (StringsConfig.CurrentVersion >= 3.07) ConnectionsN4[++this._numberOfGroup].LoadStruct();
                    else Connections[++this._numberOfGroup].LoadStruct();
                    break;
                case 4:
                    if (StringsConfig.CurrentVersion >= 3.07) ConnectionsN4[++this._numberOfGroup].LoadStruct();
                    else Connections[++this._numberOfGroup].LoadStruct();
                    break;
                case 5:
                    this.LoadOk?.Invoke();
                    break;
            }
        }
        public void StartRead()
        {
            this._numberOfGroup = 0;
            // The null-conditional calls skip the array left null for this version, so only the
            // first group of the active layout is loaded.
            Connections?[0].LoadStruct();
            ConnectionsN4?[0].LoadStruct();
        }
    }
}
