// Stand-in for the practice's web API: the patient list (GetAllPatient) and its search (SearchPatient), each
// patient with its owner's current names and e-mail joined from the owner's record (Client/Client/client), and
// whether a patient is the asking owner's or vet's (IsValidPatient).
using System.Text.Json.Nodes;

namespace PortalApi;

public sealed class PatientListRoutes : IRouteSet
{
    public void Register(Dictionary<string, RouteAnswer> routes)
    {
        routes["Patient/Patient/GetAllPatient"] = (request, store, files) => store.Use(s => List(s, request), changes: false);
        routes["Patient/Patient/SearchPatient"] = routes["Patient/Patient/GetAllPatient"];
        routes["Patient/Patient/IsValidPatient"] = (request, store, files) => store.Use(s => IsValid(s, request) ? Answers.Ok() : Answers.Failed(404), changes: false);
    }

    /// <summary>The patients whose texts hold the search text, if any, active or inactive as asked (isInActive),
    /// with their owners' names.</summary>
    private static JsonArray List(DataStore store, ApiRequest request)
    {
        var found = ApiHandler.Filter(Kept.Records(store, Kept.Patients), request, "patient")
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

    /// <summary>The patient named is kept and its owner, referring vet and default vet are the client, referring vet
    /// (refVatId) and practitioner (pracVatId) sent; an empty one sent matches any.</summary>
    private static bool IsValid(DataStore store, ApiRequest request)
    {
        var patient = Kept.ById(store, Kept.Patients, request.Param("patientId"));
        return patient != null
               && Kept.Matches(request.Param("clientId"), Json.GetText(patient, "ClientID"))
               && Kept.Matches(request.Param("refVatId"), Json.GetText(patient, "ReferringVet"))
               && Kept.Matches(request.Param("pracVatId"), Json.GetText(patient, "DefaultVet"));
    }
}
