// Stand-in for the outside library's composition root (Unicon.CompositionRoot; no registry serves it):
// registers the library's services in StaticContainer. The program calls Register once at start.
using Unicon.Common;
using Unicon.Common.Connection;
using Unicon.Common.DependencyInjection;
using Unicon.Common.Interfaces;

namespace Unicon.CompositionRoot
{
    public static class Bootstrapper
    {
        public static void Register()
        {
            StaticContainer.Container.RegisterInstance<IDataProviderFactory>(new DataProviderFactory());
            StaticContainer.Container.RegisterInstance<IRtuConnectionService>(new RtuConnectionService());
        }
    }
}
