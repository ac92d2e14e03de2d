// Stand-in for the outside library Unicon.Common (no registry serves it): the program-wide service container.
// Unicon.CompositionRoot.Bootstrapper.Register fills it with the library's services.
using System;
using System.Collections.Generic;

namespace Unicon.Common.DependencyInjection
{
    public static class StaticContainer
    {
        public static ServiceContainer Container { get; } = new ServiceContainer();
    }

    public class ServiceContainer
    {
        private readonly Dictionary<Type, Func<object>> _factories = new Dictionary<Type, Func<object>>();

        public void Register<T>(Func<T> factory)
        {
            lock (this._factories)
            {
                this._factories[typeof(T)] = () => factory();
            }
        }

        public void RegisterInstance<T>(T instance)
        {
            this.Register(() => instance);
        }

        public T Resolve<T>()
        {
            Func<object> factory;
            lock (this._factories)
            {
                if (!this._factories.TryGetValue(typeof(T), out factory))
                {
                    throw new InvalidOperationException($"Служба {typeof(T).Name} не зарегистрирована");
                }
            }
            return (T)factory();
        }
    }
}
