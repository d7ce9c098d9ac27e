// Stand-in for the Unity engine: EngineHost, the player loop that the start program and the tests drive.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameDeltaTime = 1f / 60f;

        /// <summary>Set by Application.Quit(); the host ends its loop.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Raised once per frame after LateUpdate (tweens, timers, deliveries of the other stand-ins).</summary>
        internal static event Action FrameTick;

        /// <summary>Raised at the end of NewWorld: stand-ins clear their static state.</summary>
        internal static event Action WorldReset;

        /// <summary>Objects made from here to EndLoad get no life-cycle call until EndLoad (as a scene loading).</summary>
        public static void BeginLoad()
        {
            LifeCycle.Loading = true;
        }

        /// <summary>Awake, then OnEnable when enabled, for every active scene object's MonoBehaviours, in creation order.</summary>
        public static void EndLoad()
        {
            LifeCycle.Loading = false;
            LifeCycle.RefreshAll();
        }

        /// <summary>That hierarchy is an asset (a prefab): no life-cycle calls, not found, not simulated; Instantiate copies it into the scene.</summary>
        public static void MarkAsset(GameObject root)
        {
            root.markedAsset = true;
            LifeCycle.RefreshHierarchy(root);
        }

        /// <summary>Calls every static method marked [RuntimeInitializeOnLoadMethod], in the order of their load types.</summary>
        public static void RunInitializeOnLoadMethods()
        {
            List<(RuntimeInitializeLoadType, MethodInfo)> found = new List<(RuntimeInitializeLoadType, MethodInfo)>();
            foreach (Assembly assembly in GameAssemblies())
            {
                foreach (Type type in LoadableTypes(assembly))
                {
                    foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        RuntimeInitializeOnLoadMethodAttribute attribute = method.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
                        if (attribute != null && method.GetParameters().Length == 0 && !method.ContainsGenericParameters)
                        {
                            found.Add((attribute.loadType, method));
                        }
                    }
                }
            }
            RuntimeInitializeLoadType[] order =
            {
                RuntimeInitializeLoadType.SubsystemRegistration,
                RuntimeInitializeLoadType.AfterAssembliesLoaded,
                RuntimeInitializeLoadType.BeforeSplashScreen,
                RuntimeInitializeLoadType.BeforeSceneLoad,
                RuntimeInitializeLoadType.AfterSceneLoad
            };
            foreach ((RuntimeInitializeLoadType loadType, MethodInfo method) in found.OrderBy(entry => Array.IndexOf(order, entry.Item1)))
            {
                LifeCycle.Invoke(null, method, null);
            }
        }

        /// <summary>
        /// One frame of FrameDeltaTime seconds: fixed steps (Start for new ones, FixedUpdate, physics),
        /// Start, Update, coroutines, LateUpdate, renderer visibility, FrameTick, end-of-frame
        /// coroutines, then the pending Destroy calls. The touch and the keys are down, held and up in this frame.
        /// </summary>
        public static void Frame(bool touch = false, params KeyCode[] keys)
        {
            Time.BeginFrame(FrameDeltaTime);
            Input.SetFrame(touch, keys);
            while (Time.NextFixedStep())
            {
                LifeCycle.RunStarts();
                Time.InFixedStep = true;
                try
                {
                    LifeCycle.RunUpdates("FixedUpdate");
                    Guard(() => PhysicsWorld.Step(Time.fixedDeltaTime));
                }
                finally
                {
                    Time.InFixedStep = false;
                }
            }
            LifeCycle.RunStarts();
            LifeCycle.RunUpdates("Update");
            CoroutineScheduler.RunFramePhase();
            LifeCycle.RunUpdates("LateUpdate");
            Guard(RendererVisibility.Refresh);
            Raise(FrameTick);
            CoroutineScheduler.RunEndOfFramePhase();
            LifeCycle.RunPendingDestroys();
        }

        /// <summary>Runs frames for that many seconds of unscaled time.</summary>
        public static void Wait(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameDeltaTime - 1e-4);
            for (int frame = 0; frame < frames; frame++)
            {
                Frame();
            }
        }

        /// <summary>OnApplicationPause(paused) to every active MonoBehaviour; PlayerPrefs are written on pause.</summary>
        public static void ApplicationPause(bool paused)
        {
            LifeCycle.Broadcast("OnApplicationPause", paused);
            if (paused)
            {
                PlayerPrefs.Save();
            }
        }

        /// <summary>OnApplicationQuit to every active MonoBehaviour, then PlayerPrefs written.</summary>
        public static void Quit()
        {
            LifeCycle.Broadcast("OnApplicationQuit", null);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// A fresh world: every object destroyed at once (OnDisable, OnDestroy), PlayerPrefs written and
        /// forgotten (read again on next use), Time, Input and QuitRequested reset, then WorldReset.
        /// </summary>
        public static void NewWorld()
        {
            LifeCycle.DestroyAll();
            CoroutineScheduler.Clear();
            PlayerPrefs.Save();
            PlayerPrefs.Forget();
            Time.Reset();
            Input.Reset();
            QuitRequested = false;
            Debug.unityLogger.logEnabled = true;
            Raise(WorldReset);
        }

        private static void Raise(Action handlers)
        {
            if (handlers == null)
            {
                return;
            }
            foreach (Action handler in handlers.GetInvocationList())
            {
                Guard(handler);
            }
        }

        private static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
            }
        }

        /// <summary>The loaded assemblies that use the engine, after loading those beside the program that reference it.</summary>
        private static IEnumerable<Assembly> GameAssemblies()
        {
            string engineName = typeof(EngineHost).Assembly.GetName().Name;
            HashSet<string> loaded = new HashSet<string>(AppDomain.CurrentDomain.GetAssemblies().Select(assembly => assembly.GetName().Name));
            Queue<Assembly> pending = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            while (pending.Count > 0)
            {
                Assembly assembly = pending.Dequeue();
                if (assembly.IsDynamic)
                {
                    continue;
                }
                foreach (AssemblyName reference in assembly.GetReferencedAssemblies())
                {
                    if (loaded.Contains(reference.Name) || !File.Exists(Path.Combine(AppContext.BaseDirectory, reference.Name + ".dll")))
                    {
                        continue;
                    }
                    loaded.Add(reference.Name);
                    try
                    {
                        pending.Enqueue(Assembly.Load(reference));
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            return AppDomain.CurrentDomain.GetAssemblies().Where(assembly => !assembly.IsDynamic
                && (assembly.GetName().Name == engineName || assembly.GetReferencedAssemblies().Any(reference => reference.Name == engineName)));
        }

        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException exception)
            {
                return exception.Types.Where(type => type != null);
            }
        }
    }
}
