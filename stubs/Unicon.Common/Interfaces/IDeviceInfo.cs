// Stand-in for the outside library Unicon.Common (no registry serves it): the mark of a device object
// (SYREDOR.Devices.Device implements it; nothing is called through it).
namespace Unicon.Common.Interfaces
{
    public interface IDeviceInfo
    {
    }
}
