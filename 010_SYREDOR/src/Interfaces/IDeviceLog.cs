/*
 * Contract for an object that keeps log entries in a Hashtable, loads and saves its properties,
 * and reports whether loading succeeded or failed through events.
 */
using System.Collections;

namespace SYREDOR.Interfaces
{
    public delegate void LoadHandler(object sender);
    public delegate void LoadCounter();

    public interface IDeviceLog
    {
        event LoadHandler PropertiesLoadOk;
        event LoadHandler PropertiesLoadFail;
        Hashtable LogHash { get; }
        void LoadProperties();
        void SaveProperties();
    }
}
