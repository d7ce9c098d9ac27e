// Stand-in for SRDebugger's service locator (SRF.Service): SRServiceManager.GetService<T> and the Service attribute naming what a class provides.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace SRF.Service
{
    /// <summary>
    /// Marks a class as the implementation made for the given service type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public ServiceAttribute(Type serviceType)
        {
            ServiceType = serviceType;
        }

        public Type ServiceType { get; private set; }
    }

    /// <summary>
    /// One instance per service type, made on first request: for an interface or abstract type, of
    /// the class marked [Service(typeof(thatType))] in the loaded assemblies; for a concrete class,
    /// of that class. All are forgotten when the world is reset.
    /// </summary>
    public static class SRServiceManager
    {
        private static readonly Dictionary<Type, object> services = new Dictionary<Type, object>();
        private static bool hooked;

        public static T GetService<T>() where T : class
        {
            Hook();
            Type serviceType = typeof(T);
            if (services.TryGetValue(serviceType, out object existing))
            {
                return (T)existing;
            }

            Type implementation = FindImplementation(serviceType);
            if (implementation == null)
            {
                Debug.LogWarning("[SRServiceManager] no implementation of service " + serviceType.Name);
                return null;
            }

            object created = Activator.CreateInstance(implementation, true);
            services[serviceType] = created;
            Debug.Log("[SRServiceManager] created service " + serviceType.Name + " (" + implementation.Name + ")");
            return (T)created;
        }

        public static bool HasService<T>() where T : class
        {
            return services.ContainsKey(typeof(T));
        }

        private static void Hook()
        {
            if (hooked)
            {
                return;
            }
            hooked = true;
            EngineHost.WorldReset += ClearServices;
        }

        private static void ClearServices()
        {
            foreach (object service in services.Values)
            {
                if (service is IDisposable disposable)
                {
                    disposable.Dispose();
                }
            }
            services.Clear();
        }

        private static Type FindImplementation(Type serviceType)
        {
            if (!serviceType.IsInterface && !serviceType.IsAbstract)
            {
                return serviceType;
            }

            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException exception)
                {
                    types = Array.FindAll(exception.Types, type => type != null);
                }

                foreach (Type type in types)
                {
                    if (type.IsAbstract || !serviceType.IsAssignableFrom(type))
                    {
                        continue;
                    }
                    foreach (ServiceAttribute attribute in type.GetCustomAttributes<ServiceAttribute>(false))
                    {
                        if (attribute.ServiceType == serviceType)
                        {
                            return type;
                        }
                    }
                }
            }
            return null;
        }
    }
}
