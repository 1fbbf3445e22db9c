// Stands for MiniJson (the outside jsonDecode/jsonEncode script): parsing and writing are handed to System.Text.Json.
using System.Collections;
using System.IO;
using System.Text;
using System.Text.Json;

public static class MiniJson {
    public static object jsonDecode(string json) {
        if (json == null)
            return null;
        try {
            using var doc = JsonDocument.Parse(json);
            return Read(doc.RootElement);
        }
        catch (JsonException) {
            return null;
        }
    }

    public static string jsonEncode(object obj) {
        using var stream = new MemoryStream();
        using (var writer = new Utf8JsonWriter(stream))
            Write(writer, obj);
        return Encoding.UTF8.GetString(stream.ToArray());
    }

    private static object Read(JsonElement e) {
        switch (e.ValueKind) {
            case JsonValueKind.Object:
                var table = new Hashtable();
                foreach (var p in e.EnumerateObject())
                    table[p.Name] = Read(p.Value);
                return table;
            case JsonValueKind.Array:
                var list = new ArrayList();
                foreach (var item in e.EnumerateArray())
                    list.Add(Read(item));
                return list;
            case JsonValueKind.String:
                return e.GetString();
            // Whole numbers come back as int or long here and others as double, while MiniJSON's
            // own parser gives double for every number, so a cast such as (double) on a decoded
            // whole number fails here.
            case JsonValueKind.Number:
                if (e.TryGetInt32(out int i))
                    return i;
                if (e.TryGetInt64(out long l))
                    return l;
                return e.GetDouble();
            case JsonValueKind.True:
                return true;
            case JsonValueKind.False:
                return false;
            default:
                return null;
        }
    }

    private static void Write(Utf8JsonWriter w, object value) {
        switch (value) {
            case null: w.WriteNullValue(); break;
            case string s: w.WriteStringValue(s); break;
            case bool b: w.WriteBooleanValue(b); break;
            case int i: w.WriteNumberValue(i); break;
            case long l: w.WriteNumberValue(l); break;
            case float f: w.WriteNumberValue(f); break;
            case double d: w.WriteNumberValue(d); break;
            case decimal m: w.WriteNumberValue(m); break;
            case IDictionary dict:
                w.WriteStartObject();
                foreach (DictionaryEntry entry in dict) {
                    w.WritePropertyName(entry.Key.ToString());
                    Write(w, entry.Value);
                }
                w.WriteEndObject();
                break;
            case IList list:
                w.WriteStartArray();
                foreach (object item in list)
                    Write(w, item);
                w.WriteEndArray();
                break;
            default: w.WriteStringValue(value.ToString()); break;
        }
    }
}
