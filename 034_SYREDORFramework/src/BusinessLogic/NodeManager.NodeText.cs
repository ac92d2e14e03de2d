using SYREDOR.Devices;
using SYREDOR.Interfaces;

namespace SYREDOR.Framework.BusinessLogic
{
    public static partial class NodeManager
    {
        /// <summary>
        /// Текст узла нового устройства: "№N Имя [подпись]"; статус дописывает TreeManager.ReplaceText
        /// </summary>
        public static string DeviceNodeText(Device device)
        {
            string name = (device as INodeView)?.NodeName;
            return string.IsNullOrEmpty(device.Caption)
                ? $"№{device.DeviceNumber} {name}"
                : $"№{device.DeviceNumber} {name} [{device.Caption}]";
        }
    }
}
