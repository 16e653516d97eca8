// Stand-in for the practice's web API: the reads of the records kept that the route sets share: a
// collection's records (or those of every collection whose name ends or begins so), a record by its
// ID, the practice's settings, the names joined from them (a patient's name, a person's "First
// Last", or "Title First Last") and set where known, a list's id filter, a search of a record's
// texts and a date as the stand-in reads one.
using System.Globalization;
using System.Text.Json.Nodes;

namespace PortalApi;

public static class Kept
{
    // Where the client's saves keep the records the route sets read (SaveClient, SavePatient, SaveVet, SaveNotes,
    // SaveDentalChart, SaveBoneSoftTissueChart, SaveAnestheticChart), and the practice's diagnoses and procedures.
    public const string Clients = "Client/Client/client";
    public const string Patients = "Patient/Patient/patient";
    public const string Vets = "Doctor/Doctor/vet";
    public const string Notes = "Notes/Notes/note";
    public const string DentalCharts = "Charts/DentalChart/dentalchart";
    public const string BoneSoftTissueCharts = "Charts/BoneSoftTissueChart/bonesofttissuechart";
    public const string AnestheticCharts = "Charts/AnestheticChart/anestheticchart";
    public const string DiagnosisProcedures = "Common/DiagnosisProcedure/diagnosisprocedure";

    /// <summary>The records of the collection named; of every collection whose name ends so when the name
    /// begins with "/" ("/patient"), or begins so when it ends with "/" ("Charts/").</summary>
    public static List<JsonObject> Records(DataStore store, string collection)
    {
        if (!collection.StartsWith('/') && !collection.EndsWith('/'))
        {
            return store.Collection(collection, false) ?? new List<JsonObject>();
        }
        // CollectionNames gives "name (count)".
        return store.CollectionNames().Select(c => c[..c.LastIndexOf(" (", StringComparison.Ordinal)])
            .Where(c => collection.StartsWith('/') ? c.EndsWith(collection, StringComparison.OrdinalIgnoreCase) : c.StartsWith(collection, StringComparison.OrdinalIgnoreCase))
            .SelectMany(c => store.Collection(c, false)).ToList();
    }

    public static JsonObject ById(DataStore store, string collection, string id) =>
        Json.IsEmpty(id) ? null : Records(store, collection).FirstOrDefault(r => Json.Same(Json.GetText(r, "ID"), id));

    /// <summary>The practice's settings (Common/Settings/practicesetting); an empty record when there are none.</summary>
    public static JsonObject PracticeSetting(DataStore store) => Records(store, "Common/Settings/practicesetting").FirstOrDefault() ?? new JsonObject();

    /// <summary>How many of the newest records a full tile list shows (the practice's NumberOFCount; 0: all).</summary>
    public static int RecentCount(DataStore store) => int.TryParse(Json.GetText(PracticeSetting(store), "NumberOFCount"), out var n) ? n : 0;

    public static string PatientName(JsonObject patient) => patient == null ? null : Json.GetText(patient, "PatientName") ?? Json.GetText(patient, "Name");

    /// <summary>The person's "First Last" ("Title First Last" with the title); null when there is none.</summary>
    public static string PersonName(JsonObject person, bool title = false)
    {
        var name = person == null ? "" : $"{(title ? Json.GetText(person, "Title") : null)} {Json.GetText(person, "FirstName")} {Json.GetText(person, "LastName")}".Trim();
        return name.Length > 0 ? name : null;
    }

    /// <summary>Sets a joined value on the record when there is one (not null, blank, zero or the empty Guid).</summary>
    public static void Set(JsonObject record, string name, JsonNode value)
    {
        if (value != null && !Json.IsEmpty(Json.Text(value)))
        {
            Json.Set(record, name, value);
        }
    }

    /// <summary>A list's filter: none sent (empty), or the same as the record's value.</summary>
    public static bool Matches(string filter, string value) => Json.IsEmpty(filter) || Json.Same(filter, value);

    /// <summary>One of the record's texts holds the text (any case).</summary>
    public static bool Holds(JsonObject record, string text) =>
        record.Any(p => p.Value is JsonValue v && v.TryGetValue<string>(out var s) && s.Contains(text, StringComparison.OrdinalIgnoreCase));

    public static DateTime? Date(string text) => DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date) ? date : null;
}
