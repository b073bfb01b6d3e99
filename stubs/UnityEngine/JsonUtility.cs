// Stand-in for Unity's JsonUtility and its field serialization rule (SerializedFields), a small reflection serializer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            if (obj == null)
            {
                return "";
            }
            MemoryStream stream = new MemoryStream();
            JsonWriterOptions options = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            using (Utf8JsonWriter w = new Utf8JsonWriter(stream, options))
            {
                WriteFields(w, obj);
            }
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        public static T FromJson<T>(string json) => FromJson(json, typeof(T)) is T t ? t : default;

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            }
            return Overwrite(Parse(json), Activator.CreateInstance(type, true));
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (!string.IsNullOrEmpty(json))
            {
                Overwrite(Parse(json), objectToOverwrite);
            }
        }

        static JsonElement Parse(string json)
        {
            JsonElement root;
            try
            {
                root = JsonDocument.Parse(json).RootElement;
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
            if (root.ValueKind != JsonValueKind.Object)
            {
                throw new ArgumentException("JSON must represent an object type.");
            }
            return root;
        }

        static void WriteFields(Utf8JsonWriter w, object obj)
        {
            w.WriteStartObject();
            // A null nested object is written as an empty object here; Unity's serializer writes a
            // default instance with all its fields.
            if (obj != null)
            {
                foreach (FieldInfo f in SerializedFields.Of(obj.GetType()))
                {
                    w.WritePropertyName(f.Name);
                    Write(w, f.GetValue(obj), f.FieldType);
                }
            }
            w.WriteEndObject();
        }

        static void Write(Utf8JsonWriter w, object v, Type t)
        {
            if (typeof(Object).IsAssignableFrom(t))
            {
                w.WriteStartObject();
                w.WriteNumber("instanceID", v is Object o && o != null ? o.GetInstanceID() : 0);
                w.WriteEndObject();
            }
            else if (t == typeof(string))
            {
                w.WriteStringValue((string)v ?? "");
            }
            else if (t == typeof(bool))
            {
                w.WriteBooleanValue((bool)v);
            }
            else if (t == typeof(float))
            {
                w.WriteNumberValue((float)v);
            }
            else if (t == typeof(double))
            {
                w.WriteNumberValue((double)v);
            }
            else if (t.IsPrimitive || t.IsEnum)
            {
                w.WriteNumberValue(Convert.ToDecimal(v));
            }
            else if (typeof(IList).IsAssignableFrom(t))
            {
                w.WriteStartArray();
                foreach (object item in (IList)v ?? Array.Empty<object>())
                {
                    Write(w, item, ElementType(t));
                }
                w.WriteEndArray();
            }
            else
            {
                WriteFields(w, v);
            }
        }

        static Type ElementType(Type listType) => listType.IsArray ? listType.GetElementType() : listType.GetGenericArguments()[0];

        static object Overwrite(JsonElement e, object target)
        {
            foreach (FieldInfo f in SerializedFields.Of(target.GetType()))
            {
                if (e.TryGetProperty(f.Name, out JsonElement value))
                {
                    f.SetValue(target, Read(value, f.FieldType, f.GetValue(target)));
                }
            }
            return target;
        }

        // Reads a value of type t; a value of the wrong kind leaves the existing one.
        static object Read(JsonElement e, Type t, object existing)
        {
            bool isObject = typeof(Object).IsAssignableFrom(t);
            switch (e.ValueKind)
            {
                case JsonValueKind.Null:
                    return isObject || t == typeof(string) ? null : existing;
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return t == typeof(bool) ? e.GetBoolean() : existing;
                case JsonValueKind.String:
                    if (t == typeof(string))
                    {
                        return e.GetString();
                    }
                    // A non-empty string for an Object field is loaded here by Resources.Load;
                    // Unity's JsonUtility resolves object fields only from an instanceID.
                    return isObject && e.GetString().Length > 0 ? Resources.Load(e.GetString(), t) : existing;
                case JsonValueKind.Number:
                    if (t == typeof(float))
                    {
                        return e.GetSingle();
                    }
                    if (t == typeof(double))
                    {
                        return e.GetDouble();
                    }
                    if (t == typeof(LayerMask) || t.IsEnum || (t.IsPrimitive && t != typeof(bool)))
                    {
                        long n = e.TryGetInt64(out long l) ? l : (long)e.GetDouble();
                        return t == typeof(LayerMask) ? (LayerMask)unchecked((int)n) : t.IsEnum ? Enum.ToObject(t, n) : Convert.ChangeType(n, t);
                    }
                    return existing;
                case JsonValueKind.Array:
                    if (!typeof(IList).IsAssignableFrom(t))
                    {
                        return existing;
                    }
                    Type et = ElementType(t);
                    List<object> items = e.EnumerateArray().Select(x => Read(x, et, et.IsValueType ? Activator.CreateInstance(et) : null)).ToList();
                    if (t.IsArray)
                    {
                        Array array = Array.CreateInstance(et, items.Count);
                        for (int i = 0; i < items.Count; i++)
                        {
                            array.SetValue(items[i], i);
                        }
                        return array;
                    }
                    IList list = (IList)Activator.CreateInstance(t);
                    items.ForEach(x => list.Add(x));
                    return list;
                default:
                    if (isObject)
                    {
                        Object found = e.TryGetProperty("instanceID", out JsonElement id) ? Object.FindObjectFromInstanceID(id.GetInt32()) : null;
                        return t.IsInstanceOfType(found) ? found : null;
                    }
                    if (t.IsPrimitive || t == typeof(string) || typeof(IList).IsAssignableFrom(t))
                    {
                        return existing;
                    }
                    return Overwrite(e, existing ?? Activator.CreateInstance(t, true));
            }
        }
    }

    // The Unity serialization rule: which fields Unity saves (and Instantiate copies).
    internal static class SerializedFields
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        // Base class fields first; the engine's own Object/Component/Behaviour bookkeeping is left out.
        public static IEnumerable<FieldInfo> Of(Type t)
        {
            if (!cache.TryGetValue(t, out FieldInfo[] fields))
            {
                List<Type> chain = new List<Type>();
                for (Type c = t; c != null && c != typeof(object) && c != typeof(ValueType) && !IsBookkeeping(c); c = c.BaseType)
                {
                    chain.Insert(0, c);
                }
                cache[t] = fields = chain.SelectMany(c => c.GetFields(Declared).Where(f => IsDeclaredInStandIn(c) || Counts(f))).ToArray();
            }
            return fields;
        }

        public static bool IsDeclaredInStandIn(Type t) => t.Assembly == typeof(SerializedFields).Assembly;

        static bool IsBookkeeping(Type t) => t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject);

        /// <summary>
        /// Only public fields count here; Unity also saves non-public fields marked SerializeField
        /// and leaves out public ones marked NonSerialized.
        /// </summary>
        static bool Counts(FieldInfo f) => !f.IsInitOnly && f.IsPublic && IsSerializable(f.FieldType);

        static bool IsSerializable(Type t)
        {
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && IsElement(t.GetElementType());
            }
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? IsElement(t.GetGenericArguments()[0]) : IsElement(t);
        }

        static bool IsElement(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)
            || t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");
    }
}
