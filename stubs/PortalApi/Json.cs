// Stand-in for the practice's web API: small helpers over System.Text.Json nodes. Property names
// are matched without regard to case, as Newtonsoft (which the client uses) matches them.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace PortalApi;

public static class Json
{
    public static readonly JsonSerializerOptions Options = new()
    {
        PropertyNamingPolicy = null,
        WriteIndented = false,
    };

    /// <summary>A value as text: strings as they are, other values as written in JSON.</summary>
    public static string Text(JsonNode node)
    {
        if (node == null)
        {
            return null;
        }
        if (node is JsonValue value && value.TryGetValue<string>(out var text))
        {
            return text;
        }
        return node.ToJsonString();
    }

    /// <summary>Null, blank, zero or the empty Guid: a key that the client left for the server to set.</summary>
    public static bool IsEmpty(string text)
    {
        return string.IsNullOrWhiteSpace(text)
            || text == "0"
            || text == "null"
            || (Guid.TryParse(text, out var guid) && guid == Guid.Empty);
    }

    public static bool Same(string a, string b)
    {
        if (a == null || b == null)
        {
            return false;
        }
        if (Guid.TryParse(a, out var ga) && Guid.TryParse(b, out var gb))
        {
            return ga == gb;
        }
        if (decimal.TryParse(a, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out var da)
            && decimal.TryParse(b, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out var db))
        {
            return da == db;
        }
        return string.Equals(a.Trim(), b.Trim(), StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>The name a record uses for a property, whatever its case; null when it has none.</summary>
    public static string Name(JsonObject record, string name)
    {
        foreach (var pair in record)
        {
            if (string.Equals(pair.Key, name, StringComparison.OrdinalIgnoreCase))
            {
                return pair.Key;
            }
        }
        return null;
    }

    public static JsonNode Get(JsonObject record, string name)
    {
        var key = Name(record, name);
        return key == null ? null : record[key];
    }

    public static string GetText(JsonObject record, string name) => Text(Get(record, name));

    /// <summary>Sets a property, keeping the record's own spelling when it has one.</summary>
    public static void Set(JsonObject record, string name, JsonNode value)
    {
        record[Name(record, name) ?? name] = value;
    }

    /// <summary>A value from the text of a parameter: true/false and numbers as such, the rest as text.</summary>
    public static JsonNode FromText(string text)
    {
        if (text == null)
        {
            return null;
        }
        if (bool.TryParse(text, out var flag))
        {
            return JsonValue.Create(flag);
        }
        if (long.TryParse(text, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out var number))
        {
            return JsonValue.Create(number);
        }
        return JsonValue.Create(text);
    }

    public static string Now() => DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
}
