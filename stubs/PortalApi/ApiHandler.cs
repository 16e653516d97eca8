// Stand-in for the practice's web API: answers every route. Sign-in, passwords, settings and files
// have their own handling; licence, trial, subscription, coupon and billing calls are refused; every
// other route is answered from the store by the naming rules of RouteRules: a save keeps what is
// posted (merged into the record it updates) but the practice's trial fields, a read by id or a list returns what was kept, a delete removes it. A success answers
// "Success", or the name its callers look for (SuccessNames).
using System.Text.Json.Nodes;

namespace PortalApi;

public sealed class ApiHandler
{
    // Parameters that search text rather than name a field.
    private static readonly HashSet<string> TextSearch = new(StringComparer.OrdinalIgnoreCase)
    {
        "searchText", "nameFilter", "searchTerm", "search", "filter", "keyword", "SearchString",
    };

    // The practice's free trial (SignIn reads it): no save starts or lengthens it.
    private static readonly HashSet<string> TrialFields = new(StringComparer.OrdinalIgnoreCase) { "TrialStartDate", "FreeTrialLength" };

    private const string SystemSettings = "Common/Settings/systemsetting";
    private const string PracticeSettings = "Common/Settings/practicesetting";

    private readonly DataStore _store;
    private readonly FileStore _files;
    private readonly SignIn _signIn;
    private readonly Dictionary<string, RouteAnswer> _routes = RouteSets.All();

    public ApiHandler(DataStore store, FileStore files, SignIn signIn)
    {
        _store = store;
        _files = files;
        _signIn = signIn;
    }

    public async Task HandleAsync(HttpContext context)
    {
        var request = await ApiRequest.ReadAsync(context);
        if (request == null)
        {
            await Write(context, Answers.Failed(404, "Fail"), 404);
            return;
        }

        var route = request.Route.ToLowerInvariant();
        Console.WriteLine($"PortalApi: {request.Method} {request.Route}");
        switch (route)
        {
            case "user/auth/authenticateuser":
                await Write(context, _signIn.Authenticate(request));
                return;
            case "user/auth/authenticatesubdomain":
                await Write(context, _signIn.AuthenticateSubDomain(request));
                return;
            case "user/user/forgotpassword":
                await Write(context, JsonValue.Create(_signIn.SendPasswordMail(request, "Password reset", newPassword: true)));
                return;
            case "user/user/resetpassword":
                await Write(context, JsonValue.Create(_signIn.SendPasswordMail(request, "Your password has been reset")));
                return;
            case "user/user/changepassword":
                await Write(context, JsonValue.Create(_signIn.ChangePassword(request)));
                return;
            case "common/settings/getsettings":
                await Write(context, AppSettings());
                return;
            case "common/settings/savepracticeconfiguration":
                await Write(context, SuccessNames.Apply(request, MergeSettings(PracticeSettings, request)));
                return;
            case "common/settings/savesystemsettings":
                await Write(context, MergeSettings(SystemSettings, request));
                return;
        }

        if (_routes.TryGetValue(request.Route, out var special))
        {
            await Write(context, SuccessNames.Apply(request, special(request, _store, _files)));
            return;
        }

        if (request.Files != null && request.Files.Count > 0
            || request.Action.StartsWith("Upload", StringComparison.OrdinalIgnoreCase))
        {
            var kept = await _files.SaveAsync(request, _store);
            Console.WriteLine($"PortalApi:   -> kept {kept.Count} file(s)");
            await Write(context, kept);
            return;
        }
        // Downloads, and the image address the client builds from its FileUploadedPath setting
        // (Common/Images/Get/{fileId}/...).
        if (string.Equals(request.Controller, "ContentDownload", StringComparison.OrdinalIgnoreCase)
            || string.Equals(request.Controller, "Images", StringComparison.OrdinalIgnoreCase)
            || string.Equals(request.Route, "Common/Generic/Image", StringComparison.OrdinalIgnoreCase))
        {
            // The program's System folder is sent zipped, as the program unpacks it.
            var system = _files.SystemFiles(request);
            var file = system != null ? null : ReportRoutes.SignedReport(request, _store) ?? _files.Find(request, _store);
            Console.WriteLine($"PortalApi:   -> {(system != null ? $"{system.Count} system file(s)" : file?.FileName ?? "no such file")}");
            if (system == null ? file == null : system.Count == 0)
            {
                await Write(context, Answers.Failed(404, "Fail"), 404);
                return;
            }
            // DownloadFiles answers a zip of the file, as the service does (a kept zip is sent as it is);
            // DownloadSignPdfReport and GetAuditlogFile a zip of the report.
            if (system != null
                || string.Equals(request.Action, "DownloadFiles", StringComparison.OrdinalIgnoreCase)
                && !file.Value.FileName.EndsWith(".zip", StringComparison.OrdinalIgnoreCase)
                || string.Equals(request.Action, "DownloadSignPdfReport", StringComparison.OrdinalIgnoreCase)
                || string.Equals(request.Action, "GetAuditlogFile", StringComparison.OrdinalIgnoreCase))
            {
                using var zipped = new MemoryStream();
                using (var zip = new System.IO.Compression.ZipArchive(zipped, System.IO.Compression.ZipArchiveMode.Create, true))
                {
                    foreach (var (path, name) in system ?? new() { (file.Value.Path, file.Value.FileName) })
                    {
                        System.IO.Compression.ZipFileExtensions.CreateEntryFromFile(zip, path, name);
                    }
                }
                context.Response.ContentType = "application/zip";
                await context.Response.Body.WriteAsync(zipped.ToArray());
                return;
            }
            context.Response.ContentType = file.Value.ContentType ?? "application/octet-stream";
            context.Response.Headers.ContentDisposition = $"attachment; filename=\"{file.Value.FileName}\"";
            await context.Response.SendFileAsync(file.Value.Path);
            return;
        }

        var operation = RouteRules.Classify(request);
        var noun = RouteRules.Noun(request.Action);
        JsonNode answer = operation switch
        {
            // A refused read finds nothing; a refused write is answered "not paid".
            Operation.Refused => request.Method == "GET" ? null : Answers.Refused(),
            Operation.Store => _store.Use(s => Store(s, request, noun), changes: true),
            Operation.Patch => _store.Use(s => Patch(s, request, noun), changes: true),
            Operation.Delete => _store.Use(s => Delete(s, request, noun), changes: true),
            Operation.Read => _store.Use(s => Read(s, request, noun)?.DeepClone(), changes: false),
            Operation.Exists => _store.Use(s => Read(s, request, noun) != null ? Answers.Ok() : Answers.Failed(404), changes: false),
            Operation.List => _store.Use(s => new JsonArray(Filter(s.Find(request, noun, byKey: false), request, noun).Select(r => r.DeepClone()).ToArray()), changes: false),
            Operation.DropDown => _store.Use(s => new JsonArray(Filter(s.Find(request, noun, byKey: false), request, noun).Select(r => (JsonNode)DropDownItem(r, noun)).ToArray()), changes: false),
            _ => null,
        };
        Console.WriteLine($"PortalApi:   -> {operation} {noun}");
        await Write(context, SuccessNames.Apply(request, answer));
    }

    private static async Task Write(HttpContext context, JsonNode answer, int status = 200)
    {
        context.Response.StatusCode = status;
        context.Response.ContentType = "application/json; charset=utf-8";
        await context.Response.WriteAsync(answer?.ToJsonString() ?? "null");
    }

    // ---- settings -------------------------------------------------------------------------

    /// <summary>Common/Settings/GetSettings: AppSettingProxy (SystemSetting, PracticeSetting).</summary>
    private JsonObject AppSettings()
    {
        return _store.Use(s => new JsonObject
        {
            ["SystemSetting"] = s.Collection(SystemSettings, false)?.FirstOrDefault()?.DeepClone(),
            ["PracticeSetting"] = s.Collection(PracticeSettings, false)?.FirstOrDefault()?.DeepClone(),
        }, changes: false);
    }

    /// <summary>The practice (or system) settings are one record: a save changes its posted fields.</summary>
    private JsonObject MergeSettings(string collection, ApiRequest request)
    {
        return _store.Use(s =>
        {
            if (request.Body is not JsonObject body)
            {
                return Answers.Failed(400, "InvalidInput");
            }
            var list = s.Collection(collection, true);
            if (list.Count == 0)
            {
                list.Add(new JsonObject());
            }
            Merge(list[0], body, keyName: null);
            return Answers.Ok(list[0].DeepClone());
        }, changes: true);
    }

    // ---- generic operations -----------------------------------------------------------------

    private static JsonObject Store(DataStore store, ApiRequest request, string noun)
    {
        var body = request.Body;
        if (body == null && request.Params.Count > 0)
        {
            var fromParams = new JsonObject();
            foreach (var pair in request.Params)
            {
                fromParams[pair.Key] = Json.FromText(pair.Value);
            }
            body = fromParams;
        }
        switch (body)
        {
            case JsonArray array:
                var kept = new JsonArray();
                var keys = new JsonArray();
                var allNew = true;
                foreach (var item in array.OfType<JsonObject>())
                {
                    var record = StoreOne(store, request, noun, (JsonObject)item.DeepClone(), out var added);
                    kept.Add(record.DeepClone());
                    keys.Add(DataStore.KeyOf(record, noun));
                    allNew &= added;
                }
                return SuccessNames.Apply(request, Answers.Ok(keys, kept), allNew && kept.Count > 0);
            case JsonObject obj:
                var one = StoreOne(store, request, noun, (JsonObject)obj.DeepClone(), out var created);
                return SuccessNames.Apply(request, Answers.Ok(DataStore.KeyOf(one, noun), one.DeepClone()), created);
            case JsonValue value:
                var wrapped = StoreOne(store, request, noun, new JsonObject { ["Value"] = value.DeepClone() }, out var isNew);
                return SuccessNames.Apply(request, Answers.Ok(DataStore.KeyOf(wrapped, noun), wrapped.DeepClone()), isNew);
            default:
                return Answers.Failed(400, "InvalidInput");
        }
    }

    /// <summary>Updates the kept record with the same key (or, for a body without its own key, the
    /// record one of its ids names); otherwise keeps the body as a new record with a new key
    /// (created tells which).</summary>
    private static JsonObject StoreOne(DataStore store, ApiRequest request, string noun, JsonObject body, out bool created)
    {
        var candidates = store.Find(request, noun);
        var keyName = DataStore.KeyName(body, noun);
        var key = keyName == null ? null : Json.Text(body[keyName]);
        JsonObject existing = null;
        if (!Json.IsEmpty(key))
        {
            existing = candidates.FirstOrDefault(r => Json.Same(DataStore.KeyOf(r, noun), key));
        }
        else
        {
            foreach (var pair in body)
            {
                var value = Json.Text(pair.Value);
                if (pair.Key.EndsWith("id", StringComparison.OrdinalIgnoreCase) && !Json.IsEmpty(value))
                {
                    existing = candidates.FirstOrDefault(r => Json.Same(DataStore.KeyOf(r, noun), value));
                    if (existing != null)
                    {
                        break;
                    }
                }
            }
        }

        // A password is kept only as the hash the client sends, never as plain text.
        body.Remove(Json.Name(body, "PlaneTextPassword") ?? "PlaneTextPassword");
        foreach (var field in TrialFields)
        {
            body.Remove(Json.Name(body, field) ?? field);
        }
        var now = Json.Now();
        created = existing == null;
        if (existing != null)
        {
            Merge(existing, body, DataStore.KeyName(existing, noun));
            Json.Set(existing, "ModifiedDate", now);
            return existing;
        }

        var collection = store.Collection($"{request.Module}/{request.Controller}/{noun}", true);
        DataStore.AssignKey(body, noun, collection);
        if (Json.Get(body, "CreatedDate") == null || Json.IsEmpty(Json.GetText(body, "CreatedDate")))
        {
            Json.Set(body, "CreatedDate", now);
        }
        collection.Add(body);
        return body;
    }

    /// <summary>A write sent with parameters only: finds the record they name and sets the fields they carry.</summary>
    private static JsonObject Patch(DataStore store, ApiRequest request, string noun)
    {
        var record = Read(store, request, noun);
        if (record == null)
        {
            return Answers.Failed(404);
        }
        var keyName = DataStore.KeyName(record, noun);
        foreach (var pair in request.Params)
        {
            var name = Json.Name(record, pair.Key);
            if (name != null && !string.Equals(name, keyName, StringComparison.OrdinalIgnoreCase) && !TrialFields.Contains(name))
            {
                record[name] = Json.FromText(pair.Value);
            }
        }
        var action = request.Action;
        if (action.StartsWith("Lock", StringComparison.OrdinalIgnoreCase))
        {
            Json.Set(record, "IsLocked", true);
        }
        else if (action.Contains("Unlock", StringComparison.OrdinalIgnoreCase))
        {
            Json.Set(record, "IsLocked", false);
        }
        Json.Set(record, "ModifiedDate", Json.Now());
        return Answers.Ok(record.DeepClone(), DataStore.KeyOf(record, noun));
    }

    private static JsonObject Delete(DataStore store, ApiRequest request, string noun)
    {
        var candidates = store.Find(request, noun);
        var ids = IdParams(request, noun);
        if (ids.Count == 0 && request.Body is JsonValue bare)
        {
            ids.Add(("id", Json.Text(bare)));
        }
        if (ids.Count == 0)
        {
            return Answers.Failed(400, "InvalidInput");
        }
        var byKey = candidates.Where(r => ids.Any(p => Json.Same(DataStore.KeyOf(r, noun), p.Value))).ToList();
        var doomed = byKey.Count > 0 ? byKey : candidates.Where(r => NamedByFields(r, ids)).ToList();
        foreach (var record in doomed)
        {
            store.Remove(record);
        }
        return doomed.Count > 0 ? Answers.Ok(recordData: doomed.Count) : Answers.Failed(404);
    }

    /// <summary>One record: the one whose key an id parameter gives, else the first that matches the parameters.</summary>
    private static JsonObject Read(DataStore store, ApiRequest request, string noun)
    {
        var candidates = store.Find(request, noun);
        foreach (var (_, value) in IdParams(request, noun))
        {
            var byKey = candidates.FirstOrDefault(r => Json.Same(DataStore.KeyOf(r, noun), value));
            if (byKey != null)
            {
                return byKey;
            }
        }
        var ids = IdParams(request, noun);
        return ids.Count > 0
            ? candidates.FirstOrDefault(r => NamedByFields(r, ids))
            : Filter(candidates, request, noun).FirstOrDefault();
    }

    /// <summary>The record carries at least one of the id fields, and each one it carries has the given value.</summary>
    private static bool NamedByFields(JsonObject record, List<(string Name, string Value)> ids)
    {
        bool any = false;
        foreach (var (name, value) in ids)
        {
            if (Json.Name(record, name) is string field)
            {
                if (!Json.Same(Json.Text(record[field]), value))
                {
                    return false;
                }
                any = true;
            }
        }
        return any;
    }

    /// <summary>The parameters that name records: "id", then "{entity}id", then every other "...id".</summary>
    private static List<(string Name, string Value)> IdParams(ApiRequest request, string noun)
    {
        return request.Params
            .Where(p => (p.Key.EndsWith("id", StringComparison.OrdinalIgnoreCase) || p.Key == "p0") && !Json.IsEmpty(p.Value))
            .OrderBy(p => string.Equals(p.Key, "id", StringComparison.OrdinalIgnoreCase) ? 0
                        : p.Key == "p0" ? 1
                        : string.Equals(p.Key, noun + "id", StringComparison.OrdinalIgnoreCase) ? 2 : 3)
            .Select(p => (p.Key, p.Value))
            .ToList();
    }

    /// <summary>
    /// The records that match the call's parameters. A parameter counts when a record has a field of
    /// its name ("clientId" matches ClientID, "type" matches Type) and its value is not empty; "id"
    /// matches the key; search text must appear in one of the record's texts; isInActive true keeps the
    /// inactive records (IsActive false), false the active ones (a record without the flag is active).
    /// Other flags (true/false) and parameters that no field carries do not filter.
    /// </summary>
    internal static IEnumerable<JsonObject> Filter(List<JsonObject> records, ApiRequest request, string noun)
    {
        foreach (var record in records)
        {
            bool keep = true;
            foreach (var (name, value) in request.Params)
            {
                if (string.Equals(name, "isInActive", StringComparison.OrdinalIgnoreCase) && bool.TryParse(value, out var inactive))
                {
                    keep = Json.GetText(record, "IsActive") == "false" == inactive;
                }
                else if (Json.IsEmpty(value) || bool.TryParse(value, out _) || name.StartsWith('p') && name.Length <= 3 && char.IsDigit(name[^1]))
                {
                    continue;
                }
                else if (TextSearch.Contains(name))
                {
                    keep = Kept.Holds(record, value);
                }
                else if (string.Equals(name, "id", StringComparison.OrdinalIgnoreCase) && Json.Name(record, "ID") == null)
                {
                    keep = Json.Same(DataStore.KeyOf(record, noun), value);
                }
                else if (Json.Name(record, name) is string field)
                {
                    keep = Json.Same(Json.Text(record[field]), value);
                }
                if (!keep)
                {
                    break;
                }
            }
            if (keep)
            {
                yield return record;
            }
        }
    }

    /// <summary>A drop-down item (CommonModel / CommonIdModel): ID, Name, FirstName, LastName, OrderbyName.</summary>
    internal static JsonObject DropDownItem(JsonObject record, string noun)
    {
        var first = Json.GetText(record, "FirstName");
        var last = Json.GetText(record, "LastName");
        var name = Json.GetText(record, "Name")
                   ?? Kept.PersonName(record, title: true)
                   ?? Json.GetText(record, "Description")
                   ?? Json.GetText(record, "Code");
        var keyName = DataStore.KeyName(record, noun);
        return new JsonObject
        {
            ["ID"] = keyName == null ? null : record[keyName]?.DeepClone(),
            ["Name"] = name,
            ["FirstName"] = first,
            ["LastName"] = last,
            ["OrderbyName"] = last ?? name,
        };
    }

    /// <summary>Sets the posted values that are set: a null, the empty Guid or the empty date (what the
    /// client's model holds for a field the screen left alone) never overwrites a stored value.</summary>
    internal static void Merge(JsonObject target, JsonObject source, string keyName)
    {
        foreach (var pair in source)
        {
            if (keyName != null && string.Equals(pair.Key, keyName, StringComparison.OrdinalIgnoreCase)
                || pair.Value == null || Json.Text(pair.Value) is "00000000-0000-0000-0000-000000000000" or "0001-01-01T00:00:00")
            {
                continue;
            }
            Json.Set(target, pair.Key, pair.Value?.DeepClone());
        }
    }
}
