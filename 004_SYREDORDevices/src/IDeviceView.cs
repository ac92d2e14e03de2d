using System;
using System.Collections.Generic;
using SYREDOR.Interfaces;

namespace SYREDOR.Devices
{
    /// <summary>
    /// Устройство, показываемое узлом дерева
    /// </summary>
    public interface IDeviceView : INodeView
    {
    }

    /// <summary>
    /// Устройство с формами и списком поддерживаемых версий (последняя - новейшая)
    /// </summary>
    public interface IDeviceVersion
    {
        Type[] Forms { get; }

        List<string> Versions { get; }
    }
}
