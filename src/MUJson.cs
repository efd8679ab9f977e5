/*
 * Converts between JSON text and plain .NET collections. Decoding parses with System.Text.Json and
 * walks the element tree recursively through ToObject. Encoding feeds the value through the
 * recursive Write into a Utf8JsonWriter over a memory stream, then returns the bytes as UTF-8
 * text. The two directions are not exact inverses: encoding accepts any IDictionary, IList, char,
 * float or decimal and falls back to ToString for other objects, while decoding only ever yields
 * Hashtable, ArrayList, string, bool, int, long, double or null.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

/// <summary>
/// JSON text to and from Hashtable (objects), ArrayList (arrays), string, bool, null and numbers:
/// a whole number decodes as int (long when it does not fit), any other as double. Text that is
/// not JSON decodes as null.
/// </summary>
public static class MUJson
{
    /// <summary>
    /// Relaxed escaping leaves non-ASCII letters and HTML-sensitive characters such as &lt; and
    /// &amp; unescaped in the output text.
    /// </summary>
    private static readonly JsonWriterOptions s_WriterOptions = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    public static object jsonDecode(string json)
    {
        // Null is answered before parsing, because JsonDocument.Parse does not accept a null
        // string.
        if (json == null)
        {
            return null;
        }
        try
        {
            // The document is disposed once converted; ToObject builds new strings, numbers and
            // collections, so nothing returned refers to the document afterwards.
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                return ToObject(document.RootElement);
            }
        }
        catch (JsonException)
        {
            // Malformed text returns null, the same result as the valid literal null, so a caller
            // cannot tell the two apart.
            return null;
        }
    }

    public static string jsonEncode(object value)
    {
        using (MemoryStream stream = new MemoryStream())
        {
            // The writer's using block ends before ToArray, so disposing the writer flushes its
            // buffered output into the stream first.
            using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, s_WriterOptions))
            {
                Write(writer, value);
            }
            return Encoding.UTF8.GetString(stream.ToArray());
        }
    }

    private static object ToObject(JsonElement element)
    {
        switch (element.ValueKind)
        {
            case JsonValueKind.Object:
                Hashtable table = new Hashtable();
                foreach (JsonProperty property in element.EnumerateObject())
                {
                    // A key that appears twice keeps its last value, because the indexer
                    // overwrites.
                    table[property.Name] = ToObject(property.Value);
                }
                return table;
            case JsonValueKind.Array:
                ArrayList list = new ArrayList();
                foreach (JsonElement item in element.EnumerateArray())
                {
                    list.Add(ToObject(item));
                }
                return list;
            case JsonValueKind.String:
                return element.GetString();
            case JsonValueKind.Number:
                int intValue;
                long longValue;
                // Narrowest type first: 42 gives int 42, 3000000000 exceeds Int32 and gives long,
                // and 1.5 fails both and gives double 1.5.
                if (element.TryGetInt32(out intValue))
                {
                    return intValue;
                }
                if (element.TryGetInt64(out longValue))
                {
                    return longValue;
                }
                return element.GetDouble();
            case JsonValueKind.True:
                return true;
            case JsonValueKind.False:
                return false;
            default:
                // The Null kind, and any kind not listed above, decode to null.
                return null;
        }
    }

    private static void Write(Utf8JsonWriter writer, object value)
    {
        if (value == null)
        {
            writer.WriteNullValue();
        }
        else if (value is string || value is char)
        {
            // A char is written as a one-character string, so it decodes back as a string, not a
            // char.
            writer.WriteStringValue(value.ToString());
        }
        else if (value is bool)
        {
            writer.WriteBooleanValue((bool)value);
        }
        else if (value is IDictionary)
        {
            writer.WriteStartObject();
            foreach (DictionaryEntry entry in (IDictionary)value)
            {
                // Keys are written through ToString, so a key of 1 is written as "1" and decodes
                // as a string key.
                writer.WritePropertyName(entry.Key.ToString());
                Write(writer, entry.Value);
            }
            writer.WriteEndObject();
        }
        else if (value is IList)
        {
            writer.WriteStartArray();
            foreach (object item in (IList)value)
            {
                Write(writer, item);
            }
            writer.WriteEndArray();
        }
        else if (value is double || value is float || value is decimal)
        {
            // float and decimal are widened to double, so a decimal with more digits than a double
            // holds loses the extra ones.
            writer.WriteNumberValue(Convert.ToDouble(value));
        }
        else if (value is IConvertible && value.GetType().IsPrimitive)
        {
            // Remaining numeric primitives such as byte, short, int and long are written as Int64;
            // Convert.ToInt64 throws OverflowException for a ulong above Int64.MaxValue.
            writer.WriteNumberValue(Convert.ToInt64(value));
        }
        else
        {
            // Anything else, including an enum (which is not primitive), is written as its
            // ToString text; an enum therefore becomes its name.
            writer.WriteStringValue(value.ToString());
        }
    }
}
