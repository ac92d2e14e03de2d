using System;
using SYREDOR.Devices;

namespace SYREDOR.Framework.BusinessLogic
{
    /// <summary>
    /// Данные события добавления устройства в дерево
    /// </summary>
    public class DeviceAddEventArgs : EventArgs
    {
        /// <summary>
        /// Добавленное устройство (null в начале добавления и при ошибке)
        /// </summary>
        public Device Device { get; }

        /// <summary>
        /// Название устройства из меню
        /// </summary>
        public string DeviceName { get; }

        /// <summary>
        /// false, если добавление не удалось
        /// </summary>
        public bool Success { get; }

        public DeviceAddEventArgs(Device device, string deviceName, bool success)
        {
            this.Device = device;
            this.DeviceName = deviceName;
            this.Success = success;
        }
    }
}
