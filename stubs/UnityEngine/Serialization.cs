// Stand-in for Unity's serializer: the empty values it gives new objects, and the field copy behind Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Fields picks and caches each type's serialized fields, ApplyDefaults fills null ones, and
    /// CopyFields copies them while remapping references into the copied tree. Field types are
    /// never checked, so a field Unity does not serialize, such as a Dictionary, is copied here
    /// too.
    /// </summary>
    internal static class Serialization
    {
        static readonly Dictionary<Type, List<FieldInfo>> cache = new Dictionary<Type, List<FieldInfo>>();

        // Public or [SerializeField] instance fields, not [NonSerialized] nor readonly, of the type and its bases
        // down to (not including) the engine's own base classes
        static List<FieldInfo> Fields(Type type)
        {
            if (cache.TryGetValue(type, out List<FieldInfo> fields))
            {
                return fields;
            }
            fields = new List<FieldInfo>();
            for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute), false) && (field.IsPublic || field.IsDefined(typeof(SerializeField), false)))
                    {
                        fields.Add(field);
                    }
                }
            }
            cache[type] = fields;
            return fields;
        }

        static bool IsEngineBase(Type t)
        {
            return t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component)
                || t == typeof(ScriptableObject) || t == typeof(Object) || t == typeof(object);
        }

        // Null arrays, List<T>, strings and UnityEvents become empty; fields of Object types stay null
        internal static void ApplyDefaults(Object target)
        {
            foreach (FieldInfo field in Fields(target.GetType()))
            {
                if (field.GetValue(target) != null)
                {
                    continue;
                }
                Type type = field.FieldType;
                object empty = null;
                if (type.IsArray)
                {
                    empty = Array.CreateInstance(type.GetElementType(), 0);
                }
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                {
                    empty = Activator.CreateInstance(type);
                }
                else if (type == typeof(string))
                {
                    empty = "";
                }
                else if (typeof(UnityEventBase).IsAssignableFrom(type) && !type.IsAbstract)
                {
                    empty = Activator.CreateInstance(type, true);
                }
                // A null field of a [Serializable] class stays null here, whereas Unity's
                // serializer gives it a new instance.
                if (empty != null)
                {
                    field.SetValue(target, empty);
                }
            }
        }

        // Copies the serialized fields; references to objects of the copied tree point at their copies
        internal static void CopyFields(Object source, Object target, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo field in Fields(source.GetType()))
            {
                field.SetValue(target, Copy(field.GetValue(source), map));
            }
            if (source is Behaviour)
            {
                ((Behaviour)target).CopyEnabled((Behaviour)source);
            }
            ApplyDefaults(target);
        }

        static object Copy(object value, Dictionary<Object, Object> map)
        {
            Array array = value as Array;
            if (array != null && array.Rank == 1)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(Remap(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            UnityEventBase unityEvent = value as UnityEventBase;
            if (unityEvent != null)
            {
                return unityEvent.CopyRemapped(target => Remap(target, map));
            }
            // A [Serializable] class instance reaches the copy as the same reference here, while
            // Unity's Instantiate gives the clone its own copy.
            return Remap(value, map);
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (!ReferenceEquals(o, null) && map.TryGetValue(o, out Object copy))
            {
                return copy;
            }
            return value;
        }
    }
}
