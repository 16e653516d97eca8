// Stand-in for the practice's web API: the reads of the records kept that the route sets share: a
// collection's records, a record by its ID, and the names joined from them (a patient's name, a
// person's "First Last", or "Title First Last").
using System.Text.Json.Nodes;

namespace PortalApi;

public static class Kept
{
    public static List<JsonObject> Records(DataStore store, string collection) => store.Collection(collection, false) ?? new List<JsonObject>();

    public static JsonObject ById(DataStore store, string collection, string id) =>
        Json.IsEmpty(id) ? null : Records(store, collection).FirstOrDefault(r => Json.Same(Json.GetText(r, "ID"), id));

    public static string PatientName(JsonObject patient) => patient == null ? null : Json.GetText(patient, "PatientName") ?? Json.GetText(patient, "Name");

    /// <summary>The person's "First Last" ("Title First Last" with the title); null when there is none.</summary>
    public static string PersonName(JsonObject person, bool title = false)
    {
        var name = person == null ? "" : $"{(title ? Json.GetText(person, "Title") : null)} {Json.GetText(person, "FirstName")} {Json.GetText(person, "LastName")}".Trim();
        return name.Length > 0 ? name : null;
    }
}
