// Stand-in for the practice's web API: uploaded files (multipart posts) are kept in a folder and
// listed in the store; the content-download calls send back a kept file named by any of the call's
// values (its id, stored name, file name, server path or download link); the system content downloads
// send the program's System folder, whole or the one file they name.
using System.Text.Json.Nodes;

namespace PortalApi;

public sealed class FileStore
{
    public const string CollectionName = "Common/FileUpload/file";

    private readonly string _folder;
    private readonly string _system;

    public FileStore(string folder, string system)
    {
        _folder = folder;
        _system = system;
    }

    /// <summary>Keeps each posted file; answers one FileResultProxy per file.</summary>
    public async Task<JsonArray> SaveAsync(ApiRequest request, DataStore store)
    {
        Directory.CreateDirectory(_folder);
        var described = Descriptions(request.Body);
        var results = new JsonArray();
        int index = 0;
        foreach (var file in request.Files ?? (IFormFileCollection)new FormFileCollection())
        {
            var id = Guid.NewGuid().ToString();
            var fileName = Path.GetFileName(string.IsNullOrEmpty(file.FileName) ? file.Name : file.FileName);
            var storedName = $"{id}_{fileName}";
            var path = Path.Combine(_folder, storedName);
            await using (var target = File.Create(path))
            {
                await file.CopyToAsync(target);
            }

            // The "data" part describes the files (FileProxy: FileName, Path, ImageTitle, DisplayPriority):
            // by file name, else in order.
            var description = described.FirstOrDefault(d => string.Equals(Json.GetText(d, "FileName"), fileName, StringComparison.OrdinalIgnoreCase))
                              ?? (index < described.Count ? described[index] : null);
            index++;
            var now = Json.Now();
            var record = new JsonObject
            {
                ["ID"] = id,
                ["FileName"] = fileName,
                ["Name"] = storedName,
                ["Description"] = description == null ? null : Json.GetText(description, "Description"),
                ["CreatedTimestamp"] = now,
                ["UpdatedTimestamp"] = now,
                ["DownloadLink"] = $"Common/ContentDownload/DownloadFiles?id={id}",
                ["ContentType"] = string.IsNullOrEmpty(file.ContentType) ? "application/octet-stream" : file.ContentType,
                ["OriginalPath"] = description == null ? fileName : (Json.GetText(description, "Path") ?? fileName),
                ["ServerFilePath"] = storedName,
                ["ImageTitle"] = description == null ? null : Json.GetText(description, "ImageTitle"),
                ["DisplayPriority"] = description == null ? 0 : (int.TryParse(Json.GetText(description, "DisplayPriority"), out var p) ? p : 0),
                ["Route"] = request.Route,
                ["PatientID"] = request.Param("PatientID", "patientId"),
                ["NoteID"] = request.Param("NoteID", "noteId"),
                ["Size"] = file.Length,
            };
            store.Use(s => { s.Collection(CollectionName, true).Add(record); return 0; }, changes: true);
            results.Add(record.DeepClone());
        }
        return results;
    }

    /// <summary>Where the kept file of a stored name (FileResultProxy.Name) is, or null.</summary>
    public string PathOf(string storedName)
    {
        var path = string.IsNullOrEmpty(storedName) ? null : Path.Combine(_folder, Path.GetFileName(storedName));
        return path != null && File.Exists(path) ? path : null;
    }

    /// <summary>The kept file that a download call names, or null.</summary>
    public (string Path, string FileName, string ContentType)? Find(ApiRequest request, DataStore store)
    {
        var values = new List<string>(request.Params.Values);
        Collect(request.Body, values);
        values = values.Where(v => !string.IsNullOrWhiteSpace(v)).ToList();

        return store.Use(s =>
        {
            var files = s.Collection(CollectionName, false) ?? new List<JsonObject>();
            foreach (var record in files)
            {
                var names = new[] { "ID", "Name", "FileName", "ServerFilePath", "DownloadLink", "OriginalPath" }
                    .Select(n => Json.GetText(record, n)).Where(n => !string.IsNullOrEmpty(n)).ToList();
                bool named = values.Any(v => names.Any(n =>
                    string.Equals(v, n, StringComparison.OrdinalIgnoreCase)
                    || v.EndsWith("/" + n, StringComparison.OrdinalIgnoreCase)
                    || v.EndsWith("\\" + n, StringComparison.OrdinalIgnoreCase)
                    || v.Contains("id=" + Json.GetText(record, "ID"), StringComparison.OrdinalIgnoreCase)));
                if (named)
                {
                    var path = Path.Combine(_folder, Json.GetText(record, "Name"));
                    if (File.Exists(path))
                    {
                        return ((string Path, string FileName, string ContentType)?)(path, Json.GetText(record, "FileName"), Json.GetText(record, "ContentType"));
                    }
                }
            }
            return null;
        }, changes: false);
    }

    /// <summary>
    /// The files of the program's System folder that a system content download sends, each with its
    /// name in the folder: all of them (GetSystemFolder), or the one that filepath (System\...) and
    /// filename name (GetSystemFile; none when it is not there); null for any other call.
    /// </summary>
    public List<(string Path, string Name)> SystemFiles(ApiRequest request)
    {
        if (string.Equals(request.Action, "GetSystemFolder", StringComparison.OrdinalIgnoreCase))
        {
            return Directory.EnumerateFiles(_system, "*", SearchOption.AllDirectories)
                .Select(f => (f, Path.GetRelativePath(_system, f).Replace('\\', '/'))).ToList();
        }
        if (!string.Equals(request.Action, "GetSystemFile", StringComparison.OrdinalIgnoreCase))
        {
            return null;
        }
        var root = Path.GetFullPath(_system) + Path.DirectorySeparatorChar;
        var folder = Path.GetRelativePath("System", (request.Param("filepath") ?? "").Replace('\\', '/'));
        var path = Path.GetFullPath(Path.Combine(root, folder, Path.GetFileName(request.Param("filename") ?? "")));
        return path.StartsWith(root, StringComparison.Ordinal) && File.Exists(path) ? new() { (path, Path.GetFileName(path)) } : new();
    }

    private static List<JsonObject> Descriptions(JsonNode body)
    {
        return body switch
        {
            JsonArray array => array.OfType<JsonObject>().ToList(),
            // A report (PatientReportProxy) carries its files in "Files".
            JsonObject obj => (Json.Get(obj, "Files") as JsonArray)?.OfType<JsonObject>().ToList()
                              ?? new List<JsonObject> { obj },
            _ => new List<JsonObject>(),
        };
    }

    private static void Collect(JsonNode node, List<string> values)
    {
        switch (node)
        {
            case JsonObject obj:
                foreach (var pair in obj)
                {
                    Collect(pair.Value, values);
                }
                break;
            case JsonArray array:
                foreach (var item in array)
                {
                    Collect(item, values);
                }
                break;
            case JsonValue value:
                values.Add(Json.Text(value));
                break;
        }
    }
}
