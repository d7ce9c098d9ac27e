// Stand-in for SRDebugger's service locator (SRF.Service): SRServiceManager.GetService<T>.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SRF.Service
{
    /// <summary>
    /// One instance per service type, made on first request, of the class in the stand-ins that
    /// implements that service. All are forgotten when the world is reset.
    /// </summary>
    public static class SRServiceManager
    {
        private static readonly Dictionary<Type, object> services = new Dictionary<Type, object>();
        private static bool hooked;

        public static T GetService<T>() where T : class
        {
            if (!hooked)
            {
                hooked = true;
                EngineHost.WorldReset += services.Clear;
            }
            if (!services.TryGetValue(typeof(T), out object service))
            {
                Type implementation = Array.Find(typeof(SRServiceManager).Assembly.GetTypes(), type => type.IsClass && typeof(T).IsAssignableFrom(type));
                service = Activator.CreateInstance(implementation);
                services[typeof(T)] = service;
            }
            return (T)service;
        }
    }
}
