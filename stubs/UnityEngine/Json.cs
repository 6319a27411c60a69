// Stand-in for UnityEngine (serialization): SerializeField, JsonUtility, and the field rules Instantiate and Resources share:
// public or [SerializeField] instance fields of serializable types, nested [Serializable] classes, arrays and List<T>.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Writing walks the fields from FieldsOf, which is cached per type. Reading parses the text
    /// once and fills only the fields it names through Read. Read builds arrays and lists afresh
    /// but fills nested objects that already exist.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    static class Serialization
    {
        static readonly ConcurrentDictionary<Type, FieldInfo[]> fields = new ConcurrentDictionary<Type, FieldInfo[]>();

        internal static FieldInfo[] FieldsOf(Type type) => fields.GetOrAdd(type, t =>
        {
            var chain = new List<Type>();
            for (; t != null && t != typeof(object) && t != typeof(ValueType) && t != typeof(Object) && t != typeof(Component)
                   && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                chain.Insert(0, t);
            var list = new List<FieldInfo>();
            foreach (var c in chain)
                foreach (var f in c.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType, true))
                        list.Add(f);
            return list.ToArray();
        });

        static bool Serializable(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t == typeof(string) || t.IsEnum || typeof(Object).IsAssignableFrom(t)) return true;
            Type e = t.IsArray && t.GetArrayRank() == 1 ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
            if (e != null) return allowCollection && Serializable(e, false);
            if (t.IsValueType && t.Namespace == "UnityEngine") return true;
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !(t.Namespace ?? "").StartsWith("System");
        }

        // Fills the serialized fields of obj that the JSON object names; missing keys keep their values.
        internal static void Fill(object obj, JsonElement json, Func<string, Type, object> resolve)
        {
            foreach (var f in FieldsOf(obj.GetType()))
                if (json.TryGetProperty(f.Name, out var v)) f.SetValue(obj, Read(v, f.FieldType, f.GetValue(obj), resolve));
        }

        internal static object Read(JsonElement e, Type t, object current, Func<string, Type, object> resolve)
        {
            if (typeof(Object).IsAssignableFrom(t))
                return e.ValueKind == JsonValueKind.String && resolve != null ? resolve(e.GetString(), t) : e.ValueKind == JsonValueKind.Null ? null : current;
            if (e.ValueKind == JsonValueKind.Null) return t.IsValueType ? current : null;
            if (t == typeof(string)) return e.GetString();
            if (t == typeof(bool)) return e.GetBoolean();
            if (t.IsEnum)
                return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString(), true) : Enum.ToObject(t, e.GetInt64());
            if (t.IsPrimitive)
            {
                if (t == typeof(float) || t == typeof(double)) return Convert.ChangeType(e.GetDouble(), t);
                return Convert.ChangeType(e.TryGetInt64(out var l) ? l : (long)e.GetDouble(), t);
            }
            if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
                if (e.ValueKind == JsonValueKind.Array)
                    foreach (var item in e.EnumerateArray()) list.Add(Read(item, et, null, resolve));
                if (!t.IsArray) return list;
                var arr = Array.CreateInstance(et, list.Count);
                list.CopyTo(arr, 0);
                return arr;
            }
            var obj = current ?? (t == typeof(Color) ? new Color(0, 0, 0, 1) : Activator.CreateInstance(t, true));
            Fill(obj, e, resolve);
            return obj;
        }

        internal static void Write(Utf8JsonWriter w, object v, Type t)
        {
            // Object references always come out as null here, whereas Unity's JsonUtility writes
            // an object holding the instance ID. Reading through JsonUtility then leaves such
            // fields as they were unless the JSON holds null.
            if (typeof(Object).IsAssignableFrom(t)) w.WriteNullValue();
            else if (t == typeof(string)) w.WriteStringValue((string)v ?? "");
            else if (t == typeof(bool)) w.WriteBooleanValue((bool)v);
            else if (t.IsEnum) w.WriteNumberValue(Convert.ToInt64(v));
            else if (t == typeof(float)) w.WriteNumberValue((float)v);
            else if (t == typeof(double)) w.WriteNumberValue((double)v);
            else if (t.IsPrimitive) w.WriteNumberValue(Convert.ToInt64(v));
            else if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                w.WriteStartArray();
                if (v != null)
                    foreach (var item in (IEnumerable)v) Write(w, item, et);
                w.WriteEndArray();
            }
            else WriteObject(w, v ?? Activator.CreateInstance(t, true));
        }

        internal static void WriteObject(Utf8JsonWriter w, object v)
        {
            w.WriteStartObject();
            foreach (var f in FieldsOf(v.GetType()))
            {
                w.WritePropertyName(f.Name);
                Write(w, f.GetValue(v), f.FieldType);
            }
            w.WriteEndObject();
        }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var ms = new MemoryStream();
            using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = prettyPrint, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                Serialization.WriteObject(w, obj);
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            // ScriptableObject types get an instance from CreateInstance, and all other types,
            // MonoBehaviour included, come from Activator before being filled. Unity's FromJson
            // does not support types derived from UnityEngine.Object and leaves those to
            // FromJsonOverwrite.
            var obj = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : Activator.CreateInstance(type, true);
            FromJsonOverwrite(json, obj);
            return obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json)) return;
            using (var doc = JsonDocument.Parse(json))
                Serialization.Fill(objectToOverwrite, doc.RootElement, null);
        }
    }
}
