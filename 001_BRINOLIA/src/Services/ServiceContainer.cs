/*
 * Maps each service type to a lazily built instance. Register stores a factory and replaces any
 * earlier one for the same type. The first Resolve runs that factory, and later Resolves return
 * the same object. Resolve throws when nothing was registered for the type, so the platform must
 * register before the app resolves.
 */
using System;
using System.Collections.Generic;

namespace BRINOLIA.Services
{
    /// <summary>
    /// Holds the services that the platform registers before the App is created.
    /// </summary>
    public static class ServiceContainer
    {
        static readonly Dictionary<Type, Lazy<object>> services = new Dictionary<Type, Lazy<object>>();

        public static void Register<T>(Func<T> factory)
        {
            services[typeof(T)] = new Lazy<object>(() => factory());
        }

        public static T Resolve<T>()
        {
            if (!services.TryGetValue(typeof(T), out var service))
            {
                throw new InvalidOperationException($"No service registered for {typeof(T).Name}.");
            }
            return (T)service.Value;
        }
    }
}
