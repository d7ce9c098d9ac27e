// Stand-in for the Unity engine: Object, the base of every engine object (Instantiate, Destroy, null once destroyed).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private static int lastInstanceId;

        private readonly int instanceId = ++lastInstanceId;
        private string objectName = string.Empty;

        /// <summary>Set once the object is really destroyed (end of frame): from then on it equals null.</summary>
        internal bool isDestroyed;

        public string name
        {
            get => GetName();
            set => SetName(value);
        }

        internal virtual string GetName() => objectName;

        internal virtual void SetName(string value) => objectName = value;

        public override string ToString() => isDestroyed ? "null" : name + " (" + GetType().FullName + ")";

        public override int GetHashCode() => instanceId;

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
            {
                return false;
            }
            return this == (Object)other;
        }

        public static bool operator ==(Object first, Object second)
        {
            bool firstIsNull = IsNull(first);
            bool secondIsNull = IsNull(second);
            if (firstIsNull || secondIsNull)
            {
                return firstIsNull && secondIsNull;
            }
            return ReferenceEquals(first, second);
        }

        public static bool operator !=(Object first, Object second) => !(first == second);

        public static implicit operator bool(Object exists) => !IsNull(exists);

        internal static bool IsNull(Object target) => ReferenceEquals(target, null) || target.isDestroyed;

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)ObjectCloner.Clone(original, null, false, false, default, default);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)ObjectCloner.Clone(original, parent, false, false, default, default);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)ObjectCloner.Clone(original, parent, worldPositionStays, false, default, default);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)ObjectCloner.Clone(original, null, false, true, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)ObjectCloner.Clone(original, parent, false, true, position, rotation);
        }

        /// <summary>Destroys the object at the end of the frame (or after t seconds of game time).</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (IsNull(obj))
            {
                return;
            }
            LifeCycle.ScheduleDestroy(obj, t);
        }

        /// <summary>Components of type T (a class or an interface) on active scene objects, in creation order.</summary>
        public static T[] FindObjectsOfType<T>()
        {
            List<T> found = new List<T>();
            foreach (GameObject gameObject in LifeCycle.Objects.ToArray())
            {
                if (!gameObject.IsInScene || !gameObject.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component component in gameObject.components)
                {
                    // In this stub, T may be an interface and only components are tested, so
                    // asking for GameObject gives an empty array. Unity's generic version only
                    // accepts Object types and also finds game objects.
                    if (component is T match)
                    {
                        found.Add(match);
                    }
                }
            }
            return found.ToArray();
        }

        public static T FindObjectOfType<T>()
        {
            T[] found = FindObjectsOfType<T>();
            return found.Length > 0 ? found[0] : default;
        }
    }
}
