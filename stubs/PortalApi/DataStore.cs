// Stand-in for the practice's web API: the data it keeps. Records are JSON objects in collections
// named "module/controller/entity" (see RouteRules.Noun), loaded from seed.json and, when the
// server is started with --data FILE, kept in that file after every change.
using System.Text.Json.Nodes;

namespace PortalApi;

public sealed class DataStore
{
    private readonly object _gate = new();
    private readonly Dictionary<string, List<JsonObject>> _collections = new(StringComparer.OrdinalIgnoreCase);
    private readonly string _dataPath;

    /// <summary>Sign-in status numbers, as the client's AuthStatus enum numbers them (seed "authStatus").</summary>
    public Dictionary<string, int> AuthStatus { get; } = new(StringComparer.OrdinalIgnoreCase);

    private DataStore(string dataPath)
    {
        _dataPath = dataPath;
    }

    public static DataStore Load(string seedPath, string dataPath)
    {
        var store = new DataStore(dataPath);
        var source = !string.IsNullOrEmpty(dataPath) && File.Exists(dataPath) ? dataPath : seedPath;
        if (!File.Exists(source))
        {
            throw new FileNotFoundException("PortalApi: no seed file", source);
        }
        store.Add(source);
        // Seed parts beside the seed (seed.charts.json ...) add their collections' records.
        if (source == seedPath)
        {
            foreach (var part in Directory.GetFiles(Path.GetDirectoryName(Path.GetFullPath(seedPath))!, "seed.*.json").Order())
            {
                store.Add(part);
            }
        }
        store.Save();
        return store;
    }

    /// <summary>Adds the status codes and the collections' records of one seed (or data) file.</summary>
    private void Add(string source)
    {
        var store = this;
        var root = JsonNode.Parse(File.ReadAllText(source)) as JsonObject
            ?? throw new InvalidDataException($"PortalApi: {source} is not a JSON object");

        if (root["authStatus"] is JsonObject codes)
        {
            foreach (var pair in codes)
            {
                store.AuthStatus[pair.Key] = pair.Value!.GetValue<int>();
            }
        }
        if (root["collections"] is JsonObject collections)
        {
            foreach (var pair in collections)
            {
                var list = new List<JsonObject>();
                if (pair.Value is JsonArray array)
                {
                    list.AddRange(array.OfType<JsonObject>().Select(o => (JsonObject)o.DeepClone()));
                }
                store.Collection(pair.Key, true).AddRange(list);
            }
        }
    }

    public string[] CollectionNames()
    {
        lock (_gate)
        {
            return _collections.Select(c => $"{c.Key} ({c.Value.Count})").ToArray();
        }
    }

    /// <summary>Runs an action on the data under the store's lock; writes the file when asked.</summary>
    public T Use<T>(Func<DataStore, T> action, bool changes)
    {
        lock (_gate)
        {
            var result = action(this);
            if (changes)
            {
                Save();
            }
            return result;
        }
    }

    public List<JsonObject> Collection(string name, bool create)
    {
        if (!_collections.TryGetValue(name, out var list) && create)
        {
            list = new List<JsonObject>();
            _collections[name] = list;
        }
        return list;
    }

    /// <summary>
    /// The collections an action reads: its own entity under its module/controller; else the
    /// entities there whose names begin one with the other (note / notedetail); else the same entity
    /// under another controller (GetClientDDL of Common/Master reads Client/Client's clients); else
    /// what its module/controller keeps, when that is one collection or the call names records by key.
    /// </summary>
    public List<JsonObject> Find(ApiRequest request, string noun, bool byKey = true)
    {
        var prefix = $"{request.Module}/{request.Controller}/";
        var exact = Collection(prefix + noun, false);
        if (exact != null)
        {
            return exact;
        }
        var local = _collections.Where(c => c.Key.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)).ToList();
        var related = local.Where(c =>
        {
            var other = c.Key[prefix.Length..];
            return other.StartsWith(noun, StringComparison.OrdinalIgnoreCase) || noun.StartsWith(other, StringComparison.OrdinalIgnoreCase);
        }).SelectMany(c => c.Value).ToList();
        if (related.Count > 0)
        {
            return related;
        }
        var elsewhere = _collections.Where(c => c.Key.EndsWith("/" + noun, StringComparison.OrdinalIgnoreCase))
            .SelectMany(c => c.Value).ToList();
        if (elsewhere.Count > 0)
        {
            return elsewhere;
        }
        return local.Count == 1 || byKey ? local.SelectMany(c => c.Value).ToList() : new List<JsonObject>();
    }

    /// <summary>Removes a record from whichever collection holds it.</summary>
    public bool Remove(JsonObject record)
    {
        foreach (var list in _collections.Values)
        {
            if (list.Remove(record))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>The name of a record's key: "ID" in any case, else "{entity}ID"; null when it has none.</summary>
    public static string KeyName(JsonObject record, string noun)
    {
        return Json.Name(record, "ID") ?? Json.Name(record, noun + "ID");
    }

    public static string KeyOf(JsonObject record, string noun)
    {
        var name = KeyName(record, noun);
        return name == null ? null : Json.Text(record[name]);
    }

    /// <summary>Gives a record a key when it has none: the next number where the keys are numbers, else a new Guid.</summary>
    public static string AssignKey(JsonObject record, string noun, List<JsonObject> collection)
    {
        var name = KeyName(record, noun) ?? "ID";
        var current = record[name];
        if (!Json.IsEmpty(Json.Text(current)))
        {
            return Json.Text(current);
        }
        bool numeric = current is JsonValue v && v.TryGetValue<long>(out _);
        if (numeric)
        {
            long next = 1 + collection.Select(r => Json.Text(Json.Get(r, name)))
                .Select(t => long.TryParse(t, out var n) ? n : 0).DefaultIfEmpty(0).Max();
            record[name] = next;
        }
        else
        {
            record[name] = Guid.NewGuid().ToString();
        }
        return Json.Text(record[name]);
    }

    private void Save()
    {
        if (string.IsNullOrEmpty(_dataPath))
        {
            return;
        }
        var root = new JsonObject();
        var codes = new JsonObject();
        foreach (var pair in AuthStatus)
        {
            codes[pair.Key] = pair.Value;
        }
        root["authStatus"] = codes;
        var collections = new JsonObject();
        foreach (var pair in _collections)
        {
            collections[pair.Key] = new JsonArray(pair.Value.Select(r => (JsonNode)r.DeepClone()).ToArray());
        }
        root["collections"] = collections;

        var folder = Path.GetDirectoryName(Path.GetFullPath(_dataPath));
        Directory.CreateDirectory(folder!);
        var temp = _dataPath + ".tmp";
        File.WriteAllText(temp, root.ToJsonString(new System.Text.Json.JsonSerializerOptions { WriteIndented = true }));
        File.Move(temp, _dataPath, true);
    }
}
