// Stand-in for the Unity engine: the deep copy behind Object.Instantiate (serialized fields copied, references remapped).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

#pragma warning disable SYSLIB0050 // the serialization flags of fields and types are what decides what Instantiate copies

namespace UnityEngine
{
    /// <summary>
    /// Copies a GameObject hierarchy as Unity's serializer would: a new instance of each component,
    /// then every public or [SerializeField] field of a serializable type (primitives, enums, strings,
    /// engine value types, Object references, [Serializable] classes and structs, arrays and List&lt;T&gt;
    /// of those). References to objects inside the copied hierarchy point at the copies.
    /// </summary>
    internal static class ObjectCloner
    {
        private const int MaxDepth = 10;

        private static readonly Dictionary<Type, FieldInfo[]> serializedFields = new Dictionary<Type, FieldInfo[]>();

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, bool setPose, Vector3 position, Quaternion rotation)
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            if (Object.IsNull(parent))
            {
                parent = null;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject sourceRoot = original is GameObject gameObject ? gameObject : (original as Component)?.gameObject;
            if (sourceRoot == null)
            {
                Object copy = (Object)CreateInstance(original.GetType());
                CopyFields(original, copy, map, 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject rootCopy;
            LifeCycle.Suspended++;
            try
            {
                rootCopy = CopyObjects(sourceRoot, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component)
                    {
                        CopyFields(pair.Key, pair.Value, map, 0);
                    }
                }
                rootCopy.name = sourceRoot.name + "(Clone)";
                Place(sourceRoot.transform, rootCopy.transform, parent, worldPositionStays, setPose, position, rotation);
            }
            finally
            {
                LifeCycle.Suspended--;
            }
            LifeCycle.RefreshHierarchy(rootCopy);
            return map[original];
        }

        /// <summary>Without a parent the copy takes the original's world pose; with one, its local pose unless worldPositionStays.</summary>
        private static void Place(Transform source, Transform target, Transform parent, bool worldPositionStays, bool setPose, Vector3 position, Quaternion rotation)
        {
            target.SetParentRaw(parent);
            if (setPose)
            {
                target.position = position;
                target.rotation = rotation;
            }
            else if (parent == null || worldPositionStays)
            {
                target.position = source.position;
                target.rotation = source.rotation;
            }
        }

        /// <summary>Makes the copies of the objects and of their components (fields not yet copied).</summary>
        private static GameObject CopyObjects(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.SetActiveRaw(source.activeSelf);
            map[source] = copy;
            foreach (Component component in source.components)
            {
                if (component is Transform)
                {
                    if (component.GetType() != typeof(Transform))
                    {
                        copy.ReplaceTransform((Transform)CreateInstance(component.GetType()));
                    }
                    map[component] = copy.transform;
                }
                else
                {
                    map[component] = copy.AddComponentRaw(component.GetType());
                }
            }
            foreach (Transform child in source.transform.Children)
            {
                CopyObjects(child.gameObject, map).transform.SetParentRaw(copy.transform);
            }
            return copy;
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo field in SerializedFields(source.GetType()))
            {
                if (TryCopy(field.FieldType, field.GetValue(source), map, depth, out object copied))
                {
                    field.SetValue(target, copied);
                }
            }
        }

        private static bool TryCopy(Type type, object value, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = value;
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (value is Object reference && map.TryGetValue(reference, out Object mapped))
                {
                    result = mapped;
                }
                return true;
            }
            // In this stub, a null string, array, List or [Serializable] class value is copied as
            // null. Unity's serializer has no null for these, so its copy gets an empty string, an
            // empty collection or a new default instance.
            if (value == null || type.IsPrimitive || type.IsEnum || type == typeof(string) || IsEngineValueType(type))
            {
                return true;
            }
            if (type.IsArray)
            {
                Type elementType = type.GetElementType();
                Array sourceArray = (Array)value;
                Array copyArray = Array.CreateInstance(elementType, sourceArray.Length);
                for (int index = 0; index < sourceArray.Length; index++)
                {
                    if (TryCopy(elementType, sourceArray.GetValue(index), map, depth, out object item))
                    {
                        copyArray.SetValue(item, index);
                    }
                }
                result = copyArray;
                return true;
            }
            if (IsList(type))
            {
                Type elementType = type.GetGenericArguments()[0];
                IList copyList = (IList)Activator.CreateInstance(type);
                foreach (object element in (IList)value)
                {
                    copyList.Add(TryCopy(elementType, element, map, depth, out object item) ? item : null);
                }
                result = copyList;
                return true;
            }
            if (depth >= MaxDepth)
            {
                return false;
            }
            // In this stub, the copy keeps the value's own [Serializable] subclass. Unity's plain
            // serializer always builds the declared field type, so a subclass instance comes back
            // as an instance of the base type.
            Type actualType = IsSerializableClassOrStruct(value.GetType()) ? value.GetType() : type;
            object copy = CreateInstance(actualType);
            CopyFields(value, copy, map, depth + 1);
            result = copy;
            return true;
        }

        /// <summary>Instance fields, from this class up to (not including) Object, that Unity would serialize.</summary>
        private static FieldInfo[] SerializedFields(Type type)
        {
            if (serializedFields.TryGetValue(type, out FieldInfo[] cached))
            {
                return cached;
            }
            List<FieldInfo> fields = new List<FieldInfo>();
            for (Type current = type; current != null && current != typeof(Object) && current != typeof(object) && current != typeof(ValueType); current = current.BaseType)
            {
                foreach (FieldInfo field in current.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool marked = field.IsPublic || field.IsDefined(typeof(SerializeField), false);
                    if (marked && !field.IsNotSerialized && !field.IsInitOnly && !field.IsLiteral && IsSerializable(field.FieldType))
                    {
                        fields.Add(field);
                    }
                }
            }
            cached = fields.ToArray();
            serializedFields[type] = cached;
            return cached;
        }

        private static bool IsSerializable(Type type)
        {
            if (typeof(Delegate).IsAssignableFrom(type))
            {
                return false;
            }
            if (typeof(Object).IsAssignableFrom(type) || type.IsPrimitive || type.IsEnum || type == typeof(string) || IsEngineValueType(type))
            {
                return true;
            }
            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 && IsSerializable(type.GetElementType());
            }
            if (IsList(type))
            {
                // In this stub, a List of Lists or of arrays, and an array of those, passes this
                // check. Unity's serializer skips such nested collections unless they are wrapped
                // in a serializable class.
                return IsSerializable(type.GetGenericArguments()[0]);
            }
            return IsSerializableClassOrStruct(type);
        }

        /// <summary>A [Serializable] class or struct of the game or of the stand-ins (not a framework type).</summary>
        private static bool IsSerializableClassOrStruct(Type type)
        {
            if (type.IsAbstract || type.IsInterface || type.ContainsGenericParameters || typeof(Delegate).IsAssignableFrom(type))
            {
                return false;
            }
            if ((type.Attributes & TypeAttributes.Serializable) == 0)
            {
                return false;
            }
            string space = type.Namespace ?? string.Empty;
            return !(space == "System" || space.StartsWith("System.") || space.StartsWith("Microsoft.")) && type.Assembly != typeof(object).Assembly;
        }

        /// <summary>The engine's own structs (Vector3, Quaternion, Color, Rect ...) are copied whole.</summary>
        private static bool IsEngineValueType(Type type) => type.IsValueType && type.Assembly == typeof(Object).Assembly;

        private static bool IsList(Type type) => type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);

        private static object CreateInstance(Type type)
        {
            try
            {
                return Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(type);
            }
        }
    }
}
