// Stand-in for the practice's web API: the patient list (GetAllPatient) and its search (SearchPatient), each
// patient with its owner's current names and e-mail joined from the owner's record (Client/Client/client).
using System.Text.Json.Nodes;

namespace PortalApi;

public sealed class PatientListRoutes : IRouteSet
{
    public void Register(Dictionary<string, RouteAnswer> routes)
    {
        routes["Patient/Patient/GetAllPatient"] = (request, store, files) => store.Use(s => List(s, request), changes: false);
        routes["Patient/Patient/SearchPatient"] = routes["Patient/Patient/GetAllPatient"];
    }

    /// <summary>The patients whose texts hold the search text, if any, with their owners' names.</summary>
    private static JsonArray List(DataStore store, ApiRequest request)
    {
        string text = request.Param("searchText");
        var owners = store.Collection("Client/Client/client", false) ?? new List<JsonObject>();
        var found = (store.Collection("Patient/Patient/patient", false) ?? new List<JsonObject>())
            .Where(p => text == null || p.Any(f => f.Value is JsonValue v && v.TryGetValue<string>(out var s) && s.Contains(text, StringComparison.OrdinalIgnoreCase)))
            .Select(p =>
            {
                var copy = (JsonObject)p.DeepClone();
                var owner = owners.FirstOrDefault(o => Json.Same(Json.GetText(o, "ID"), Json.GetText(p, "ClientID")));
                if (owner != null)
                {
                    Json.Set(copy, "ClientName", Json.GetText(owner, "FirstName"));
                    Json.Set(copy, "ClientLastName", Json.GetText(owner, "LastName"));
                    Json.Set(copy, "ClientEmail", (Json.Get(owner, "Contact") as JsonObject) is JsonObject contact ? Json.GetText(contact, "Email") : null);
                }
                return (JsonNode)copy;
            });
        return new JsonArray(found.ToArray());
    }
}
