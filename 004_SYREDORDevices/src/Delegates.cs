/*
 * Delegate signatures for device events: an index change, a device number change with old and new
 * numbers, and a port number change.
 */
namespace SYREDOR.Devices
{
    public delegate void IndexHandler(object sender, int index);

    public delegate void DeviceNumberChangedHandler(object sender, byte oldNumber, byte newNumber);

    public delegate void PortNumberChangedHandler(object sender, PortNumberChangedEventArgs e);
}
