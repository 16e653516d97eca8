// Stand-in for the practice's web API: the patient list (GetAllPatient), its search (SearchPatient) and one
// patient read by id (GetPatientById), each patient with its owner's current names, e-mail and phones joined
// from the owner's record (Client/Client/client), and whether a patient is the asking owner's or vet's
// (IsValidPatient).
using System.Text.Json.Nodes;

namespace PortalApi;

public sealed class PatientListRoutes : IRouteSet
{
    public void Register(Dictionary<string, RouteAnswer> routes)
    {
        routes["Patient/Patient/GetAllPatient"] = (request, store, files) => store.Use(s => List(s, request), changes: false);
        routes["Patient/Patient/SearchPatient"] = routes["Patient/Patient/GetAllPatient"];
        routes["Patient/Patient/GetPatientById"] = (request, store, files) => store.Use(s => Patient(s, request), changes: false);
        routes["Patient/Patient/IsValidPatient"] = (request, store, files) => store.Use(s => IsValid(s, request) ? Answers.Ok() : Answers.Failed(404), changes: false);
    }

    /// <summary>The patient of the id sent, with its owner's names and phones (the admission and consent form).</summary>
    private static JsonNode Patient(DataStore store, ApiRequest request)
    {
        var patient = Kept.ById(store, Kept.Patients, request.Param("patientId", "id"));
        return patient == null ? null : WithOwner(store, patient);
    }

    /// <summary>The patients whose texts hold the search text, if any, active or inactive as asked (isInActive),
    /// with their owners' names.</summary>
    private static JsonArray List(DataStore store, ApiRequest request)
    {
        var found = ApiHandler.Filter(Kept.Records(store, Kept.Patients), request, "patient")
            .Select(p => (JsonNode)WithOwner(store, p));
        return new JsonArray(found.ToArray());
    }

    /// <summary>A copy of the patient with its owner's names, e-mail and phones (from the owner's contact).</summary>
    private static JsonObject WithOwner(DataStore store, JsonObject patient)
    {
        var copy = (JsonObject)patient.DeepClone();
        var owner = Kept.ById(store, Kept.Clients, Json.GetText(patient, "ClientID"));
        if (owner != null)
        {
            var contact = Json.Get(owner, "Contact") as JsonObject;
            Json.Set(copy, "ClientName", Json.GetText(owner, "FirstName"));
            Json.Set(copy, "ClientLastName", Json.GetText(owner, "LastName"));
            Json.Set(copy, "ClientEmail", contact == null ? null : Json.GetText(contact, "Email"));
            Json.Set(copy, "PhoneNumber", contact == null ? null : Json.GetText(contact, "PrimaryPhone"));
            Json.Set(copy, "AlternatePhone", contact == null ? null : Json.GetText(contact, "AlternatePhone"));
        }
        return copy;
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
