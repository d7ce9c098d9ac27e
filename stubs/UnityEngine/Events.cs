// Stand-in for the Unity engine: UnityEngine.Events, UnityEvent with inspector ("persistent") and runtime listeners.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// One inspector listener: a method, found by name on the target, called with no argument, with
    /// a fixed int, or with the event's own argument when the method takes one.
    /// </summary>
    [Serializable]
    public class PersistentCall
    {
        [SerializeField] private Object target;
        [SerializeField] private string methodName;
        [SerializeField] private bool hasIntArgument;
        [SerializeField] private int intArgument;

        public PersistentCall()
        {
        }

        internal PersistentCall(Object target, string methodName, bool hasIntArgument, int intArgument)
        {
            this.target = target;
            this.methodName = methodName;
            this.hasIntArgument = hasIntArgument;
            this.intArgument = intArgument;
        }

        /// <summary>Calls the method; a destroyed or missing target is skipped, as in Unity.</summary>
        internal void Invoke(object eventArgument, Type eventArgumentType)
        {
            if (target == null || string.IsNullOrEmpty(methodName))
            {
                return;
            }
            MethodInfo method = FindMethod(target.GetType(), eventArgumentType, out object[] arguments, eventArgument);
            if (method == null)
            {
                Debug.LogWarning("Persistent listener " + methodName + " was not found on " + target.GetType().Name);
                return;
            }
            try
            {
                method.Invoke(target, arguments);
            }
            catch (TargetInvocationException exception) when (exception.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(exception.InnerException).Throw();
            }
        }

        private MethodInfo FindMethod(Type type, Type eventArgumentType, out object[] arguments, object eventArgument)
        {
            const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type current = type; current != null; current = current.BaseType)
            {
                foreach (MethodInfo method in current.GetMethods(Flags | BindingFlags.DeclaredOnly))
                {
                    if (method.Name != methodName)
                    {
                        continue;
                    }
                    ParameterInfo[] parameters = method.GetParameters();
                    if (hasIntArgument)
                    {
                        if (parameters.Length == 1 && parameters[0].ParameterType == typeof(int))
                        {
                            arguments = new object[] { intArgument };
                            return method;
                        }
                    }
                    else if (eventArgumentType != null && parameters.Length == 1 && parameters[0].ParameterType.IsAssignableFrom(eventArgumentType))
                    {
                        arguments = new[] { eventArgument };
                        return method;
                    }
                    else if (parameters.Length == 0)
                    {
                        arguments = Array.Empty<object>();
                        return method;
                    }
                }
            }
            arguments = null;
            return null;
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] private List<PersistentCall> persistentCalls = new List<PersistentCall>();

        [NonSerialized] private List<Delegate> runtimeCalls;

        /// <summary>The editor's way to wire a method of a scene or prefab object (UnityEventTools.AddPersistentListener).</summary>
        public void AddPersistentListener(UnityAction call)
        {
            AddPersistent(call, false, 0);
        }

        /// <summary>Wires a method that is called with a fixed int (UnityEventTools.AddIntPersistentListener).</summary>
        public void AddPersistentListener(UnityAction<int> call, int argument)
        {
            AddPersistent(call, true, argument);
        }

        protected void AddPersistent(Delegate call, bool hasIntArgument, int argument)
        {
            if (call == null)
            {
                throw new ArgumentNullException(nameof(call));
            }
            if (!(call.Target is Object target))
            {
                throw new ArgumentException("A persistent listener must be a method of a UnityEngine.Object.", nameof(call));
            }
            if (persistentCalls == null)
            {
                persistentCalls = new List<PersistentCall>();
            }
            persistentCalls.Add(new PersistentCall(target, call.Method.Name, hasIntArgument, argument));
        }

        protected void AddRuntime(Delegate call)
        {
            if (call == null)
            {
                return;
            }
            if (runtimeCalls == null)
            {
                runtimeCalls = new List<Delegate>();
            }
            runtimeCalls.Add(call);
        }

        /// <summary>Persistent listeners first, then a snapshot of the runtime ones.</summary>
        protected void InvokeAll(object argument, Type argumentType, Action<Delegate> invokeRuntime)
        {
            if (persistentCalls != null)
            {
                foreach (PersistentCall call in persistentCalls.ToArray())
                {
                    call.Invoke(argument, argumentType);
                }
            }
            if (runtimeCalls != null)
            {
                foreach (Delegate call in runtimeCalls.ToArray())
                {
                    invokeRuntime(call);
                }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        /// <summary>
        /// Runtime listeners can only be added in this stub. Unity's UnityEvent also has
        /// RemoveListener and RemoveAllListeners.
        /// </summary>
        public void AddListener(UnityAction call) => AddRuntime(call);

        public void Invoke() => InvokeAll(null, null, call => ((UnityAction)call)());
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        /// <summary>
        /// This generic event has no AddListener in this stub, so Invoke reaches only persistent
        /// listeners. Unity's UnityEvent&lt;T0&gt; also takes runtime UnityAction&lt;T0&gt;
        /// listeners through AddListener.
        /// </summary>
        public void Invoke(T0 arg0) => InvokeAll(arg0, typeof(T0), call => ((UnityAction<T0>)call)(arg0));
    }
}
