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
        var found = Kept.Records(store, Kept.Patients)
            .Where(p => text == null || Kept.Holds(p, text))
            .Select(p =>
            {
                var copy = (JsonObject)p.DeepClone();
                var owner = Kept.ById(store, Kept.Clients, Json.GetText(p, "ClientID"));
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
