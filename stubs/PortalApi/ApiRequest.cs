// Stand-in for the practice's web API: one incoming call, read into its route
// (module/controller/action), its parameters (query string, form fields, the top-level values of a
// JSON body, positional path values) and its body.
using System.Text.Json.Nodes;

namespace PortalApi;

public sealed class ApiRequest
{
    /// <summary>Module names of the web API (EVVETIA.Objects.Constants.ServiceModule).</summary>
    private static readonly HashSet<string> Modules = new(StringComparer.OrdinalIgnoreCase)
    {
        "Admin", "Client", "Doctor", "User", "Patient", "Charts", "Common", "Notes",
        "ScreenRolePermission", "Support", "AuditLog", "ReferringVetPractice"
    };

    public string Method { get; private set; }
    public string Module { get; private set; }
    public string Controller { get; private set; }
    public string Action { get; private set; }
    public Dictionary<string, string> Params { get; } = new(StringComparer.OrdinalIgnoreCase);
    public JsonNode Body { get; private set; }
    public IFormFileCollection Files { get; private set; }
    public string SubDomain { get; private set; }
    public string Source { get; private set; }
    public string TimeZone { get; private set; }

    public string Route => $"{Module}/{Controller}/{Action}";

    public static async Task<ApiRequest> ReadAsync(HttpContext context)
    {
        var segments = (context.Request.Path.Value ?? "")
            .Split('/', StringSplitOptions.RemoveEmptyEntries)
            .Select(Uri.UnescapeDataString)
            .ToArray();

        // The module is the first segment that names one; anything before it (an "api" prefix, a
        // version) is ignored. Without a known module, the last three segments are the route.
        int start = Array.FindIndex(segments, s => Modules.Contains(s));
        if (start < 0 || segments.Length - start < 3)
        {
            start = segments.Length - 3;
        }
        if (start < 0)
        {
            return null;
        }

        var request = new ApiRequest
        {
            Method = context.Request.Method.ToUpperInvariant(),
            Module = segments[start],
            Controller = segments[start + 1],
            Action = segments[start + 2],
        };

        // Values after the action are positional parameters; a single one is the id.
        var extra = segments.Skip(start + 3).ToArray();
        for (int i = 0; i < extra.Length; i++)
        {
            request.Params[$"p{i}"] = extra[i];
        }
        if (extra.Length == 1)
        {
            request.Params["id"] = extra[0];
        }

        foreach (var pair in context.Request.Query)
        {
            request.Params[pair.Key] = pair.Value.ToString();
        }

        ReadHeaders(context, request);

        if (context.Request.HasFormContentType)
        {
            var form = await context.Request.ReadFormAsync();
            request.Files = form.Files;
            foreach (var pair in form)
            {
                request.Params[pair.Key] = pair.Value.ToString();
                // A form field holding JSON (the description of the uploaded files) is kept as the body.
                var text = pair.Value.ToString().Trim();
                if (request.Body == null && (text.StartsWith('{') || text.StartsWith('[')))
                {
                    request.Body = TryParse(text);
                }
            }
        }
        else if (context.Request.ContentLength != 0)
        {
            using var reader = new StreamReader(context.Request.Body);
            var text = await reader.ReadToEndAsync();
            if (!string.IsNullOrWhiteSpace(text))
            {
                request.Body = TryParse(text) ?? JsonValue.Create(text);
            }
        }

        if (request.Body is JsonObject obj)
        {
            foreach (var pair in obj)
            {
                if (pair.Value is JsonValue value && !request.Params.ContainsKey(pair.Key))
                {
                    request.Params[pair.Key] = Json.Text(value);
                }
            }
        }

        return request;
    }

    private static void ReadHeaders(HttpContext context, ApiRequest request)
    {
        foreach (var header in context.Request.Headers)
        {
            var name = header.Key.Replace("-", "").Replace("_", "");
            if (name.Contains("subdomain", StringComparison.OrdinalIgnoreCase))
            {
                request.SubDomain = header.Value.ToString();
            }
            else if (name.Contains("source", StringComparison.OrdinalIgnoreCase))
            {
                request.Source = header.Value.ToString();
            }
            else if (name.Contains("timezone", StringComparison.OrdinalIgnoreCase))
            {
                request.TimeZone = header.Value.ToString();
            }
        }
    }

    private static JsonNode TryParse(string text)
    {
        try
        {
            return JsonNode.Parse(text);
        }
        catch (System.Text.Json.JsonException)
        {
            return null;
        }
    }

    /// <summary>The first non-empty parameter among the given names.</summary>
    public string Param(params string[] names)
    {
        foreach (var name in names)
        {
            if (Params.TryGetValue(name, out var value) && !string.IsNullOrWhiteSpace(value))
            {
                return value;
            }
        }
        return null;
    }
}
