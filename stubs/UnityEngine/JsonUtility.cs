// Stand-in for Unity's UnityEngine.JsonUtility: JSON over the fields Unity serializes (public or
// [SerializeField], not static, [NonSerialized] or readonly) of [Serializable] classes and structs:
// int, float, double, bool, string, enums (as numbers), nested serializable types, and arrays and
// lists of those. Properties are left out; a null string, list or nested class is written empty.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
                return string.Empty;
            MemoryStream stream = new MemoryStream();
            using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = prettyPrint, IndentSize = 4 }))
                WriteObject(writer, obj);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
                return null;
            try
            {
                using (JsonDocument document = JsonDocument.Parse(json))
                    return ReadValue(document.RootElement, type);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }

        static List<FieldInfo> SerializedFields(Type type)
        {
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                chain.Insert(0, t);
            List<FieldInfo> fields = new List<FieldInfo>();
            foreach (Type t in chain)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false))
                        continue;
                    if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null)
                        continue;
                    if (!IsSupported(field.FieldType))
                        continue;
                    fields.Add(field);
                }
            }
            return fields;
        }

        static bool IsSupported(Type type)
        {
            Type element = ElementType(type);
            if (element != null)
                return ElementType(element) == null && IsSupported(element);
            return type == typeof(int) || type == typeof(float) || type == typeof(double) || type == typeof(bool)
                || type == typeof(long) || type == typeof(string) || type.IsEnum || IsNested(type);
        }

        static bool IsNested(Type type)
        {
            if (typeof(Object).IsAssignableFrom(type) || type.IsPrimitive || type.IsAbstract || type.IsGenericType)
                return false;
            return type.IsValueType || type.IsDefined(typeof(SerializableAttribute), false);
        }

        // The element type of an array or List<T>, else null.
        static Type ElementType(Type type)
        {
            if (type.IsArray)
                return type.GetElementType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return type.GetGenericArguments()[0];
            return null;
        }

        static void WriteObject(Utf8JsonWriter writer, object obj)
        {
            writer.WriteStartObject();
            foreach (FieldInfo field in SerializedFields(obj.GetType()))
            {
                writer.WritePropertyName(field.Name);
                WriteValue(writer, field.GetValue(obj), field.FieldType);
            }
            writer.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter writer, object value, Type type)
        {
            Type element = ElementType(type);
            if (element != null)
            {
                writer.WriteStartArray();
                if (value != null)
                    foreach (object item in (IEnumerable)value)
                        WriteValue(writer, item, element);
                writer.WriteEndArray();
            }
            else if (type == typeof(string))
                writer.WriteStringValue((string)value ?? string.Empty);
            else if (type == typeof(bool))
                writer.WriteBooleanValue((bool)value);
            else if (type == typeof(int))
                writer.WriteNumberValue((int)value);
            else if (type == typeof(long))
                writer.WriteNumberValue((long)value);
            else if (type == typeof(float))
                writer.WriteNumberValue((float)value);
            else if (type == typeof(double))
                writer.WriteNumberValue((double)value);
            else if (type.IsEnum)
                writer.WriteNumberValue(Convert.ToInt64(value));
            else
                WriteObject(writer, value ?? Activator.CreateInstance(type, true));
        }

        static object ReadValue(JsonElement json, Type type)
        {
            Type element = ElementType(type);
            if (element != null)
            {
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                if (json.ValueKind == JsonValueKind.Array)
                    foreach (JsonElement item in json.EnumerateArray())
                        list.Add(ReadValue(item, element));
                if (!type.IsArray)
                    return list;
                Array array = Array.CreateInstance(element, list.Count);
                list.CopyTo(array, 0);
                return array;
            }
            if (type == typeof(string))
                return json.ValueKind == JsonValueKind.String ? json.GetString() : json.GetRawText();
            if (type == typeof(bool))
                return json.ValueKind == JsonValueKind.True;
            if (type == typeof(int))
                return (int)json.GetDouble();
            if (type == typeof(long))
                return (long)json.GetDouble();
            if (type == typeof(float))
                return (float)json.GetDouble();
            if (type == typeof(double))
                return json.GetDouble();
            if (type.IsEnum)
                return Enum.ToObject(type, (long)json.GetDouble());
            object obj = Activator.CreateInstance(type, true);
            if (json.ValueKind != JsonValueKind.Object)
                return obj;
            foreach (FieldInfo field in SerializedFields(type))
            {
                JsonElement value;
                if (json.TryGetProperty(field.Name, out value))
                    field.SetValue(obj, ReadValue(value, field.FieldType));
            }
            return obj;
        }
    }
}
