// Stand-in for the Unity engine's serializer: which fields Unity keeps (public or [SerializeField],
// not static, readonly or [NonSerialized]), copying them for Instantiate with references inside the
// copied hierarchy pointed at their copies, and filling them from JSON for Resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
    internal static class Serialization
    {
        private static readonly Type[] engineBases = { typeof(MonoBehaviour), typeof(Behaviour), typeof(Component), typeof(Object), typeof(ScriptableObject), typeof(object) };

        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && !engineBases.Contains(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && IsSerializable(f.FieldType)) yield return f;
                }
            }
        }

        private static bool IsSerializable(Type t)
        {
            // Unity does not serialize an array or list whose element is itself an array or list.
            // This check recurses into the element type, so nested collections such as int[][] or
            // List<List<int>> pass here.
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t));
        }

        private static object New(Type type)
        {
            return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
        }

        internal static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            (source as ISerializationCallbackReceiver)?.OnBeforeSerialize();
            foreach (FieldInfo f in Fields(source.GetType())) f.SetValue(target, Copy(f.GetValue(source), map));
            FillNulls(target, 0);
            (target as ISerializationCallbackReceiver)?.OnAfterDeserialize();
        }

        /// <summary>
        /// As Unity's serializer does, gives every serialized field that is not an object reference
        /// a value: "" for a string, an empty array or list, a new instance of a serializable class.
        /// </summary>
        internal static void FillNulls(object target, int depth)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                Type t = f.FieldType;
                // Fields are filled only down to depth 7 here, counting from 0. Unity's serializer
                // goes down to its depth limit of 10 levels.
                if (f.GetValue(target) != null || typeof(Object).IsAssignableFrom(t) || depth > 7) continue;
                object value = t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : New(t);
                if (!t.IsArray && !(value is IList) && !(value is string)) FillNulls(value, depth + 1);
                f.SetValue(target, value);
            }
        }

        private static object Copy(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out object copy) ? copy : o;
                case string _:
                case ValueType _:
                    return value;
                case Array array:
                    var newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) newArray.SetValue(Copy(array.GetValue(i), map), i);
                    return newArray;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) newList.Add(Copy(item, map));
                    return newList;
                default:
                    object clone = New(value.GetType());
                    CopyFields(value, clone, map);
                    return clone;
            }
        }

        /// <summary>Copies an asset that is not a game object, such as a ScriptableObject.</summary>
        internal static Object CloneAsset(Object original)
        {
            var copy = (Object)New(original.GetType());
            CopyFields(original, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
            copy.name = original.name + "(Clone)";
            return copy;
        }

        // ---------------------------------------------------------------- JSON, for Resources

        internal static void Fill(object target, JsonElement json)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                if (json.TryGetProperty(f.Name, out JsonElement value)) f.SetValue(target, Read(value, f.FieldType));
            }
        }

        private static object Read(JsonElement json, Type type)
        {
            if (json.ValueKind == JsonValueKind.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type == typeof(string)) return json.GetString();
            if (type == typeof(bool)) return json.GetBoolean();
            if (type.IsEnum) return json.ValueKind == JsonValueKind.String ? Enum.Parse(type, json.GetString(), true) : Enum.ToObject(type, json.GetInt64());
            if (type.IsPrimitive) return Convert.ChangeType(json.GetDouble(), type);
            if (type == typeof(Sprite)) return Sprite.Placeholder(json.GetString());
            if (typeof(Object).IsAssignableFrom(type)) return null;
            if (type.IsArray || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (JsonElement item in json.EnumerateArray()) items.Add(Read(item, element));
                if (!type.IsArray) return items;
                var array = Array.CreateInstance(element, items.Count);
                items.CopyTo(array, 0);
                return array;
            }
            object result = New(type);
            Fill(result, json);
            return result;
        }
    }
}
