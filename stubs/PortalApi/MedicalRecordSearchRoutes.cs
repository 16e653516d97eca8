// Stand-in for the practice's web API: the patient list's medical record search (Get_MedicalRecordSearchPatients).
// It answers the patients of the species, sexes, breed, birth dates and name asked for (MedicalRecordSearchProxy);
// with a record type (1 bone and soft tissue, 2 dental chart), diagnoses or procedures asked for, only those that
// have a chart record of that kind holding one of the diagnoses and one of the procedures.
using System.Text.Json.Nodes;

namespace PortalApi;

public sealed class MedicalRecordSearchRoutes : IRouteSet
{
    public void Register(Dictionary<string, RouteAnswer> routes)
    {
        routes["Patient/Patient/Get_MedicalRecordSearchPatients"] = (request, store, files) =>
            store.Use(s => Search(s, request.Body as JsonObject ?? new JsonObject()), changes: false);
    }

    private static JsonArray Search(DataStore store, JsonObject search)
    {
        int species = Number(search, "SpeciesTypeIDs"), recordType = Number(search, "RecordType");
        List<string> sexes = Split(search, "Sex"), diagnoses = Split(search, "DigTypes"), procedures = Split(search, "ProcTypes");
        string breed = Text(search, "Breed"), name = Text(search, "searchText");
        DateTime? bornFrom = Date(search, "DOBStart"), bornTo = Date(search, "DOBEnd");
        string kind = recordType == 1 ? "Charts/BoneSoftTissueChart/" : recordType == 2 ? "Charts/DentalChart/" : "Charts/";
        bool needsRecord = recordType != 0 || diagnoses.Count > 0 || procedures.Count > 0;
        var records = Kept.Records(store, kind);

        var found = Kept.Records(store, Kept.Patients).Where(p =>
        {
            DateTime? born = Date(p, "DOB");
            return (species == 0 || Number(p, "SpeciesID") == species)
                && (sexes.Count == 0 || sexes.Contains(Text(p, "Sex") ?? "", StringComparer.OrdinalIgnoreCase))
                && (breed == null || (Text(p, "Breed") ?? "").Contains(breed, StringComparison.OrdinalIgnoreCase))
                && (name == null || $"{Text(p, "PatientName")} {Text(p, "PatientCode")}".Contains(name, StringComparison.OrdinalIgnoreCase))
                && (bornFrom == null || born >= bornFrom) && (bornTo == null || born <= bornTo)
                && (!needsRecord || records.Any(r => Json.Same(Json.GetText(r, "PatientID"), Json.GetText(p, "ID")) && Holds(r, diagnoses) && Holds(r, procedures)));
        });
        return new JsonArray(found.Select(p => (JsonNode)p.DeepClone()).ToArray());
    }

    /// <summary>The record names one of the ids anywhere in it (none asked: any record).</summary>
    private static bool Holds(JsonObject record, List<string> ids)
    {
        var text = record.ToJsonString();
        return ids.Count == 0 || ids.Any(id => text.Contains(id, StringComparison.OrdinalIgnoreCase));
    }

    private static string Text(JsonObject record, string name)
    {
        var text = Json.GetText(record, name);
        return string.IsNullOrWhiteSpace(text) || text == "null" ? null : text.Trim();
    }

    private static int Number(JsonObject record, string name) => int.TryParse(Text(record, name), out var n) ? n : 0;

    private static List<string> Split(JsonObject record, string name) =>
        (Text(record, name) ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).ToList();

    private static DateTime? Date(JsonObject record, string name) => Kept.Date(Text(record, name));
}
