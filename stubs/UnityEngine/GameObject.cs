// Stand-in for the Unity engine: GameObject, a named holder of components in the Transform hierarchy.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        private string objectName;
        private string tagName = "Untagged";
        private int layerIndex;
        private bool activeFlag = true;
        private Transform transformComponent;

        /// <summary>Components in the order they were added (the Transform first).</summary>
        internal readonly List<Component> components = new List<Component>();

        /// <summary>Set by EngineHost.MarkAsset on a prefab root: the hierarchy below is an asset.</summary>
        internal bool markedAsset;

        /// <summary>Set while the object is being destroyed: it gets no more Awake or OnEnable.</summary>
        internal bool dying;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, Type.EmptyTypes)
        {
        }

        public GameObject(string name, params Type[] componentTypes)
        {
            objectName = name;
            bool rect = Array.IndexOf(componentTypes, typeof(RectTransform)) >= 0;
            transformComponent = rect ? new RectTransform() : new Transform();
            Attach(transformComponent);
            LifeCycle.Objects.Add(this);
            foreach (Type type in componentTypes)
            {
                if (!typeof(Transform).IsAssignableFrom(type))
                {
                    AddComponent(type);
                }
            }
        }

        internal override string GetName() => objectName;

        internal override void SetName(string value) => objectName = value;

        public Transform transform => transformComponent;

        public string tag
        {
            get => tagName;
            // Any string is stored, including a tag that is not defined. Unity throws when the tag
            // is not defined in the Tag Manager.
            set => tagName = value;
        }

        public int layer
        {
            get => layerIndex;
            // Any int is kept. Unity accepts only layers 0 to 31 and rejects other values with an
            // error.
            set => layerIndex = value;
        }

        public bool activeSelf => activeFlag;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform current = transformComponent; current != null; current = current.parent)
                {
                    if (!current.gameObject.activeFlag)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>Part of the running scene: not destroyed and not inside an asset (prefab).</summary>
        internal bool IsInScene
        {
            get
            {
                if (isDestroyed)
                {
                    return false;
                }
                for (Transform current = transformComponent; current != null; current = current.parent)
                {
                    if (current.gameObject.markedAsset)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeFlag == value)
            {
                return;
            }
            activeFlag = value;
            LifeCycle.RefreshHierarchy(this);
        }

        /// <summary>Sets the flag without any life-cycle call (used while cloning).</summary>
        internal void SetActiveRaw(bool value) => activeFlag = value;

        public bool CompareTag(string tag) => tagName == tag;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (isDestroyed)
            {
                Debug.LogError("Can't add component '" + componentType.Name + "' to " + objectName + " because it was destroyed.");
                return null;
            }
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + componentType);
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(transformComponent is RectTransform))
                {
                    ReplaceTransform(new RectTransform());
                }
                return transformComponent;
            }
            foreach (RequireComponent requirement in componentType.GetCustomAttributes<RequireComponent>(true))
            {
                foreach (Type required in requirement.requiredTypes)
                {
                    if (required != null && GetComponent(required) == null)
                    {
                        AddComponent(required);
                    }
                }
            }
            Component component = AddComponentRaw(componentType);
            if (component is MonoBehaviour behaviour)
            {
                LifeCycle.RefreshBehaviour(behaviour);
            }
            return component;
        }

        /// <summary>Makes and attaches a component without any life-cycle call.</summary>
        internal Component AddComponentRaw(Type componentType)
        {
            Component component = (Component)Activator.CreateInstance(componentType, true);
            Attach(component);
            if (component is MonoBehaviour behaviour)
            {
                LifeCycle.Behaviours.Add(behaviour);
            }
            return component;
        }

        private void Attach(Component component)
        {
            component.owner = this;
            components.Add(component);
        }

        /// <summary>Puts a RectTransform in place of the plain Transform, keeping pose and hierarchy.</summary>
        internal void ReplaceTransform(Transform replacement)
        {
            Transform old = transformComponent;
            replacement.owner = this;
            replacement.TakePlaceOf(old);
            components[components.IndexOf(old)] = replacement;
            transformComponent = replacement;
            old.isDestroyed = true;
        }

        internal void RemoveComponent(Component component) => components.Remove(component);

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T match)
                {
                    return match;
                }
            }
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in components)
            {
                if (type.IsInstanceOfType(component))
                {
                    return component;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component component in components)
            {
                if (component is T match)
                {
                    found.Add(match);
                }
            }
            return found.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            CollectInChildren(this, includeInactive, found);
            return found.ToArray();
        }

        private static void CollectInChildren<T>(GameObject current, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !current.activeInHierarchy)
            {
                return;
            }
            foreach (Component component in current.components)
            {
                if (component is T match)
                {
                    found.Add(match);
                }
            }
            foreach (Transform child in current.transformComponent.Children)
            {
                CollectInChildren(child.gameObject, includeInactive, found);
            }
        }

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (Transform current = transformComponent; current != null; current = current.parent)
            {
                if (!includeInactive && !current.gameObject.activeInHierarchy)
                {
                    continue;
                }
                T found = current.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }

        /// <summary>Calls the method of that name (private included, with 0 or 1 parameter) on every MonoBehaviour of the object.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component component in components.ToArray())
            {
                // Behaviours are reached even when the object is inactive; only destroyed ones are
                // skipped. Unity sends no message to an inactive object.
                if (!(component is MonoBehaviour behaviour) || behaviour.isDestroyed)
                {
                    continue;
                }
                MethodInfo method = LifeCycle.FindMessage(behaviour.GetType(), methodName);
                if (method == null)
                {
                    continue;
                }
                received = true;
                ParameterInfo[] parameters = method.GetParameters();
                LifeCycle.Invoke(behaviour, method, parameters.Length == 0 ? null : new[] { value });
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }
}
