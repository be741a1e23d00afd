using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace Midavex.Base
{
    /// <summary>
    /// JSON for the broker and the SDK data. Parsed shapes: objects are Dictionary&lt;string, object&gt;, numbers
    /// boxed int (long when large, double with a fraction), arrays object[] (Dictionary&lt;string, object&gt;[] when
    /// every element is an object). JsonToObject&lt;T&gt; of a plain class fills its public properties and fields.
    /// </summary>
    public static class KGJson
    {
        public static string ObjectToJson(object obj)
        {
            using (var stream = new MemoryStream())
            {
                using (var writer = new Utf8JsonWriter(stream))
                {
                    Write(writer, obj);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static T JsonToObject<T>(string json)
        {
            using (var doc = JsonDocument.Parse(json))
            {
                return (T)ConvertTo(Read(doc.RootElement), typeof(T));
            }
        }

        private static void Write(Utf8JsonWriter writer, object obj)
        {
            if (obj == null) writer.WriteNullValue();
            else if (obj is string) writer.WriteStringValue((string)obj);
            else if (obj is bool) writer.WriteBooleanValue((bool)obj);
            else if (obj is Enum) writer.WriteStringValue(obj.ToString());
            else if (obj is char) writer.WriteStringValue(obj.ToString());
            else if (obj is float || obj is double || obj is decimal) writer.WriteNumberValue(Convert.ToDouble(obj, CultureInfo.InvariantCulture));
            else if (obj is ulong) writer.WriteNumberValue((ulong)obj);
            else if (obj is IConvertible && obj.GetType().IsPrimitive) writer.WriteNumberValue(Convert.ToInt64(obj, CultureInfo.InvariantCulture));
            else if (obj is IDictionary)
            {
                writer.WriteStartObject();
                foreach (DictionaryEntry entry in (IDictionary)obj)
                {
                    writer.WritePropertyName(Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
                    Write(writer, entry.Value);
                }
                writer.WriteEndObject();
            }
            else if (obj is IEnumerable)
            {
                writer.WriteStartArray();
                foreach (object item in (IEnumerable)obj)
                    Write(writer, item);
                writer.WriteEndArray();
            }
            else
            {
                writer.WriteStartObject();
                foreach (FieldInfo field in obj.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    writer.WritePropertyName(field.Name);
                    Write(writer, field.GetValue(obj));
                }
                foreach (PropertyInfo property in obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (!property.CanRead || property.GetIndexParameters().Length > 0)
                        continue;
                    writer.WritePropertyName(property.Name);
                    Write(writer, property.GetValue(obj, null));
                }
                writer.WriteEndObject();
            }
        }

        private static object Read(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    var dic = new Dictionary<string, object>();
                    foreach (JsonProperty property in element.EnumerateObject())
                        dic[property.Name] = Read(property.Value);
                    return dic;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    bool allObjects = true;
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        list.Add(Read(item));
                        allObjects &= item.ValueKind == JsonValueKind.Object;
                    }
                    if (allObjects && list.Count > 0)
                        return list.ConvertAll(x => (Dictionary<string, object>)x).ToArray();
                    return list.ToArray();
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    int i;
                    long l;
                    if (element.TryGetInt32(out i)) return i;
                    if (element.TryGetInt64(out l)) return l;
                    return element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Converts a parsed JSON value (or a value of another type) to the given type.
        /// </summary>
        internal static object ConvertTo(object value, Type type)
        {
            if (value == null)
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value))
                return value;
            Type nullable = Nullable.GetUnderlyingType(type);
            if (nullable != null)
                return ConvertTo(value, nullable);
            if (type.IsEnum)
                return value is string ? Enum.Parse(type, (string)value, true) : Enum.ToObject(type, value);
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type))
                return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);

            if (type.IsArray && value is IEnumerable)
            {
                var items = new ArrayList();
                foreach (object item in (IEnumerable)value)
                    items.Add(ConvertTo(item, type.GetElementType()));
                return items.ToArray(type.GetElementType());
            }
            if (type.IsGenericType && value is IEnumerable && !(value is IDictionary))
            {
                var list = (IList)Activator.CreateInstance(type);
                Type elementType = type.GetGenericArguments()[0];
                foreach (object item in (IEnumerable)value)
                    list.Add(ConvertTo(item, elementType));
                return list;
            }

            var source = value as IDictionary;
            if (source == null)
                throw new InvalidCastException("cannot convert " + value.GetType().Name + " to " + type.Name);
            if (typeof(IDictionary).IsAssignableFrom(type))
            {
                var target = (IDictionary)Activator.CreateInstance(type);
                Type valueType = type.IsGenericType ? type.GetGenericArguments()[1] : typeof(object);
                foreach (DictionaryEntry entry in source)
                    target[entry.Key] = ConvertTo(entry.Value, valueType);
                return target;
            }

            object obj = Activator.CreateInstance(type, true);
            foreach (DictionaryEntry entry in source)
            {
                string name = (string)entry.Key;
                PropertyInfo property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
                if (property != null && property.CanWrite && property.GetSetMethod() != null)
                {
                    property.SetValue(obj, ConvertTo(entry.Value, property.PropertyType), null);
                    continue;
                }
                FieldInfo field = type.GetField(name, BindingFlags.Public | BindingFlags.Instance);
                if (field != null)
                    field.SetValue(obj, ConvertTo(entry.Value, field.FieldType));
            }
            return obj;
        }
    }
}
