// Stand-in for the Unity engine: the life cycle of objects (Awake, OnEnable, Start, Update ..., OnDisable, OnDestroy, Destroy).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Keeps every GameObject and MonoBehaviour in creation order, brings each behaviour's state
    /// (awakened, enabled) in line with its object, and carries out destruction.
    /// </summary>
    internal static class LifeCycle
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();

        /// <summary>True between EngineHost.BeginLoad and EndLoad: no life-cycle call is made.</summary>
        internal static bool Loading;

        /// <summary>Above zero while Instantiate builds a copy: no life-cycle call is made.</summary>
        internal static int Suspended;

        private static readonly List<PendingDestroy> pendingDestroys = new List<PendingDestroy>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        private static bool Paused => Loading || Suspended > 0;

        /// <summary>Whether behaviours of this object may run: an active scene object outside loading.</summary>
        internal static bool IsLive(GameObject gameObject)
        {
            return !Paused && !gameObject.dying && gameObject.IsInScene && gameObject.activeInHierarchy;
        }

        /// <summary>Brings every behaviour of the object and of its children in line (Awake, OnEnable or OnDisable).</summary>
        internal static void RefreshHierarchy(GameObject gameObject)
        {
            if (Paused || gameObject.isDestroyed)
            {
                return;
            }
            foreach (Component component in gameObject.components.ToArray())
            {
                if (component is MonoBehaviour behaviour)
                {
                    RefreshBehaviour(behaviour);
                }
            }
            foreach (Transform child in gameObject.transform.Children.ToArray())
            {
                RefreshHierarchy(child.gameObject);
            }
        }

        internal static void RefreshBehaviour(MonoBehaviour behaviour)
        {
            if (Paused || behaviour.isDestroyed || behaviour.owner == null)
            {
                return;
            }
            GameObject gameObject = behaviour.owner;
            if (!behaviour.awakened && IsLive(gameObject))
            {
                behaviour.awakened = true;
                Call(behaviour, "Awake");
            }
            bool shouldBeEnabled = behaviour.awakened && behaviour.enabled && !behaviour.isDestroyed && IsLive(gameObject);
            if (shouldBeEnabled && !behaviour.enabledLive)
            {
                behaviour.enabledLive = true;
                Call(behaviour, "OnEnable");
            }
            else if (!shouldBeEnabled && behaviour.enabledLive)
            {
                behaviour.enabledLive = false;
                Call(behaviour, "OnDisable");
            }
            if (!gameObject.activeInHierarchy || !gameObject.IsInScene)
            {
                CoroutineScheduler.StopAll(behaviour);
            }
        }

        /// <summary>Awake and OnEnable for every behaviour that should have them, in creation order (end of loading).</summary>
        internal static void RefreshAll()
        {
            foreach (MonoBehaviour behaviour in Behaviours.ToArray())
            {
                RefreshBehaviour(behaviour);
            }
        }

        /// <summary>Start for the enabled behaviours that have not had it yet.</summary>
        internal static void RunStarts()
        {
            foreach (MonoBehaviour behaviour in Behaviours.ToArray())
            {
                if (!behaviour.started && behaviour.enabledLive && !behaviour.isDestroyed)
                {
                    behaviour.started = true;
                    object result = Call(behaviour, "Start");
                    if (result is System.Collections.IEnumerator routine && behaviour.owner.activeInHierarchy)
                    {
                        CoroutineScheduler.Start(behaviour, routine);
                    }
                }
            }
        }

        /// <summary>Update, LateUpdate or FixedUpdate for every started, enabled behaviour.</summary>
        internal static void RunUpdates(string message)
        {
            foreach (MonoBehaviour behaviour in Behaviours.ToArray())
            {
                if (behaviour.started && behaviour.enabledLive && !behaviour.isDestroyed)
                {
                    Call(behaviour, message);
                }
            }
        }

        /// <summary>A message (OnApplicationPause, OnApplicationQuit) to every behaviour of an active scene object.</summary>
        internal static void Broadcast(string message, object argument)
        {
            foreach (MonoBehaviour behaviour in Behaviours.ToArray())
            {
                if (behaviour.awakened && !behaviour.isDestroyed && IsLive(behaviour.owner))
                {
                    Call(behaviour, message, argument);
                }
            }
        }

        /// <summary>The instance method of that name with 0 or 1 parameter, private or inherited ones included.</summary>
        internal static MethodInfo FindMessage(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out MethodInfo cached))
            {
                return cached;
            }
            MethodInfo found = null;
            for (Type current = type; current != null && current != typeof(MonoBehaviour) && found == null; current = current.BaseType)
            {
                foreach (MethodInfo method in current.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.Name == name && method.GetParameters().Length <= 1 && !method.ContainsGenericParameters)
                    {
                        found = method;
                        if (method.GetParameters().Length == 0)
                        {
                            break;
                        }
                    }
                }
            }
            messages[(type, name)] = found;
            return found;
        }

        /// <summary>Calls the parameterless message if the behaviour's type has it; exceptions are logged.</summary>
        internal static object Call(MonoBehaviour behaviour, string name)
        {
            MethodInfo method = FindMessage(behaviour.GetType(), name);
            if (method == null || method.GetParameters().Length != 0)
            {
                return null;
            }
            return Invoke(behaviour, method, null);
        }

        /// <summary>Calls the message with the argument (or without, if it takes none).</summary>
        internal static object Call(MonoBehaviour behaviour, string name, object argument)
        {
            MethodInfo method = FindMessage(behaviour.GetType(), name);
            if (method == null)
            {
                return null;
            }
            return Invoke(behaviour, method, method.GetParameters().Length == 0 ? null : new[] { argument });
        }

        internal static object Invoke(object target, MethodInfo method, object[] arguments)
        {
            try
            {
                return method.Invoke(target, arguments);
            }
            catch (TargetInvocationException exception)
            {
                Debug.LogException(exception.InnerException ?? exception);
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
            }
            return null;
        }

        internal static void ScheduleDestroy(Object target, float delay)
        {
            pendingDestroys.Add(new PendingDestroy(target, Time.timeAsDouble + Math.Max(0f, delay)));
        }

        /// <summary>Carries out the Destroy calls that are due (the end of the frame).</summary>
        internal static void RunPendingDestroys()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (PendingDestroy pending in pendingDestroys.ToArray())
                {
                    if (pending.DueTime <= Time.timeAsDouble)
                    {
                        pendingDestroys.Remove(pending);
                        DestroyNow(pending.Target);
                        any = true;
                    }
                }
            }
            Objects.RemoveAll(gameObject => gameObject.isDestroyed);
            Behaviours.RemoveAll(behaviour => behaviour.isDestroyed);
        }

        internal static void DestroyNow(Object target)
        {
            if (Object.IsNull(target))
            {
                return;
            }
            switch (target)
            {
                case GameObject gameObject:
                    DestroyGameObject(gameObject);
                    break;
                case Transform transform:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject '" + transform.name + "' instead.");
                    break;
                case Component component:
                    DestroyComponent(component);
                    break;
                default:
                    target.isDestroyed = true;
                    break;
            }
        }

        private static void DestroyComponent(Component component)
        {
            if (component is MonoBehaviour behaviour)
            {
                if (behaviour.enabledLive)
                {
                    behaviour.enabledLive = false;
                    Call(behaviour, "OnDisable");
                }
                CoroutineScheduler.StopAll(behaviour);
                if (behaviour.awakened && !behaviour.isDestroyed)
                {
                    Call(behaviour, "OnDestroy");
                }
            }
            component.owner?.RemoveComponent(component);
            component.isDestroyed = true;
        }

        /// <summary>OnDisable to the live behaviours of the whole hierarchy, then OnDestroy to the awakened ones, then gone.</summary>
        private static void DestroyGameObject(GameObject root)
        {
            if (root.dying)
            {
                return;
            }
            List<GameObject> hierarchy = new List<GameObject>();
            Collect(root, hierarchy);
            foreach (GameObject gameObject in hierarchy)
            {
                gameObject.dying = true;
            }
            foreach (GameObject gameObject in hierarchy)
            {
                foreach (Component component in gameObject.components.ToArray())
                {
                    if (component is MonoBehaviour behaviour && behaviour.enabledLive)
                    {
                        behaviour.enabledLive = false;
                        Call(behaviour, "OnDisable");
                    }
                }
            }
            foreach (GameObject gameObject in hierarchy)
            {
                foreach (Component component in gameObject.components.ToArray())
                {
                    if (component is MonoBehaviour behaviour)
                    {
                        CoroutineScheduler.StopAll(behaviour);
                        if (behaviour.awakened && !behaviour.isDestroyed)
                        {
                            Call(behaviour, "OnDestroy");
                        }
                    }
                }
            }
            root.transform.SetParentRaw(null);
            hierarchy.Clear();
            Collect(root, hierarchy);
            foreach (GameObject gameObject in hierarchy)
            {
                foreach (Component component in gameObject.components)
                {
                    if (component is MonoBehaviour behaviour)
                    {
                        CoroutineScheduler.StopAll(behaviour);
                        behaviour.enabledLive = false;
                    }
                    component.isDestroyed = true;
                }
                gameObject.isDestroyed = true;
            }
        }

        private static void Collect(GameObject gameObject, List<GameObject> hierarchy)
        {
            hierarchy.Add(gameObject);
            foreach (Transform child in gameObject.transform.Children)
            {
                Collect(child.gameObject, hierarchy);
            }
        }

        /// <summary>Destroys every object at once (a fresh world) and forgets them.</summary>
        internal static void DestroyAll()
        {
            Loading = false;
            Suspended = 0;
            pendingDestroys.Clear();
            foreach (GameObject gameObject in Objects.ToArray())
            {
                if (!gameObject.isDestroyed && gameObject.transform.parent == null)
                {
                    DestroyGameObject(gameObject);
                }
            }
            foreach (GameObject gameObject in Objects.ToArray())
            {
                if (!gameObject.isDestroyed)
                {
                    DestroyGameObject(gameObject.transform.root.gameObject);
                }
            }
            Objects.Clear();
            Behaviours.Clear();
            pendingDestroys.Clear();
        }

        private sealed class PendingDestroy
        {
            internal readonly Object Target;
            internal readonly double DueTime;

            internal PendingDestroy(Object target, double dueTime)
            {
                Target = target;
                DueTime = dueTime;
            }
        }
    }
}
