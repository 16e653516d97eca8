// Stand-in for the practice's web API: the dental chart routes whose answers the generic rules can't
// give. A save answers SaveDentalChartProxy {ID, NoteID} (with the envelope) and updates the chart it
// names; the list and search answer DentalChartTiles with the patient's, client's and vet's names
// joined and the practice's number of records (MedicalRecordRoutes locks a chart); the diagnoses and
// procedures come with their colours, and their categories; data analysis answers the tooth findings
// of the stored charts that match the search sent.
using System.Globalization;
using System.Text.Json.Nodes;

namespace PortalApi;

public sealed class DentalChartRoutes : IRouteSet
{
    private const int DentalChartNote = 9; // EVVETIA.Objects.Constants.NoteType.DentalChart

    // EVVETIA.Objects.Constants.Sex, which data analysis sends, of a patient's Sex as the forms and the
    // medical history name it.
    private static readonly Dictionary<string, string> SexCodes = new(StringComparer.OrdinalIgnoreCase)
    {
        ["Male"] = "1", ["MA"] = "1", ["M"] = "1",
        ["Female"] = "2", ["Fe"] = "2", ["F"] = "2",
        ["Male Neutered"] = "3", ["Neutered Male"] = "3", ["MN"] = "3",
        ["Female Spayed"] = "4", ["Spayed Female"] = "4", ["FS"] = "4",
    };

    public void Register(Dictionary<string, RouteAnswer> routes)
    {
        routes["Charts/DentalChart/SaveDentalChart"] = (request, store, files) => store.Use(s => Save(s, request), changes: true);
        routes["Charts/DentalChart/GetAllDentalChart"] = (request, store, files) => store.Use(s => Tiles(s, request, null), changes: false);
        routes["Charts/DentalChart/SearchDentalChart"] = (request, store, files) => store.Use(s => Tiles(s, request, request.Param("searchText") ?? ""), changes: false);
        routes["Common/DiagnosisProcedure/GetCommanDiagnosisProcedureColorDetails"] = (request, store, files) => store.Use(s => DiagProcs(s, null), changes: false);
        routes["Common/DiagnosisProcedure/GetDiagnosisProcedureColorDetails"] = (request, store, files) => store.Use(s => DiagProcs(s, request.Param("diagnosisProcedureType")), changes: false);
        routes["Common/DiagnosisProcedure/GetByChartTypeCategory"] = (request, store, files) => store.Use(s => Categories(s, request), changes: false);
        routes["Patient/Patient/Get_DataAnalysisDetails"] = (request, store, files) => store.Use(s => Findings(s, request), changes: false);
    }

    /// <summary>Keeps the chart (updating the one its ID names, without null overwrites) and the note made for it.</summary>
    private static JsonNode Save(DataStore store, ApiRequest request)
    {
        if (request.Body is not JsonObject body)
        {
            return Answers.Failed(400, "InvalidInput");
        }
        body = (JsonObject)body.DeepClone();
        var charts = store.Collection(Kept.DentalCharts, true);
        var id = Json.GetText(body, "ID");
        var chart = Json.IsEmpty(id) ? null : charts.FirstOrDefault(c => Json.Same(Json.GetText(c, "ID"), id));
        var now = Json.Now();
        if (chart == null)
        {
            chart = body;
            Json.Set(chart, "ID", Guid.NewGuid().ToString());
            Json.Set(chart, "CreatedDate", now);
            charts.Add(chart);
        }
        else
        {
            ApiHandler.Merge(chart, body, null);
        }
        Json.Set(chart, "ModifiedDate", now);

        var notes = store.Collection(Kept.Notes, true);
        var noteId = Json.GetText(chart, "NoteID");
        var note = Json.IsEmpty(noteId) ? null : notes.FirstOrDefault(n => Json.Same(Json.GetText(n, "ID"), noteId));
        if (note == null)
        {
            note = new JsonObject { ["ID"] = Guid.NewGuid().ToString(), ["NoteType"] = DentalChartNote, ["CreatedDate"] = now };
            notes.Add(note);
            Json.Set(chart, "NoteID", Json.GetText(note, "ID"));
        }
        if (Json.Get(body, "NotesDetail") is JsonObject detail)
        {
            detail.Remove(Json.Name(detail, "ID") ?? "ID");
            ApiHandler.Merge(note, detail, null);
        }
        foreach (var field in new[] { "PatientID", "ClientID", "VetID", "Date" })
        {
            Json.Set(note, field, Json.Get(chart, field)?.DeepClone());
        }
        Json.Set(note, "RecordID", Json.GetText(chart, "ID"));
        Json.Set(note, "ModifiedDate", now);

        var answer = Answers.Ok(Json.GetText(chart, "ID"), chart.DeepClone());
        answer["ID"] = Json.GetText(chart, "ID");
        answer["NoteID"] = Json.GetText(note, "ID");
        return answer;
    }

    /// <summary>
    /// The saved charts (no autosaves) the role filters allow, as tiles with the names joined; the
    /// full list holds the practice's number of recent records (newest first, the last saved first
    /// among equal times), a search the charts whose names or patient code hold the text.
    /// </summary>
    private static JsonArray Tiles(DataStore store, ApiRequest request, string searchText)
    {
        int recent = Kept.RecentCount(store);
        var tiles = Stored(store).Reverse()
            .Where(c => Kept.Matches(request.Param("clientId"), Json.GetText(c, "ClientID"))
                        && Kept.Matches(request.Param("refVetId"), Json.GetText(c, "ReferringVet"))
                        && Kept.Matches(request.Param("pracVetId"), Json.GetText(c, "VetID")))
            .Select(c => Tile(store, c, recent))
            .Where(t => searchText == null || new[] { "PatientName", "ClientName", "VetName", "PatientCode" }
                .Any(f => (Json.GetText(t, f) ?? "").Contains(searchText.Trim(), StringComparison.OrdinalIgnoreCase)))
            .OrderByDescending(t => Json.GetText(t, "ModifiedDate"), StringComparer.Ordinal)
            .ToList();
        if (searchText == null && recent > 0)
        {
            tiles = tiles.Take(recent).ToList();
        }
        return new JsonArray(tiles.Select(t => (JsonNode)t).ToArray());
    }

    private static IEnumerable<JsonObject> Stored(DataStore store)
    {
        return store.Collection(Kept.DentalCharts, true)
            .Where(c => Json.GetText(c, "IsAutoSave") != "true" && Json.GetText(c, "IsDeleted") != "true");
    }

    private static JsonObject Tile(DataStore store, JsonObject chart, int recent)
    {
        var patient = Record(store, Kept.Patients, Json.GetText(chart, "PatientID"));
        var clientId = Json.GetText(chart, "ClientID") ?? Json.GetText(patient, "ClientID");
        var client = Record(store, Kept.Clients, clientId);
        var vet = Record(store, Kept.Vets, Json.GetText(chart, "VetID"));
        var tile = new JsonObject();
        foreach (var field in new[] { "ID", "PracticeID", "PatientID", "VetID", "Date", "ModifiedDate", "NoteID", "IsAutoSave", "SpeciesID", "Workstation", "IsDTCbyR", "LockDate", "PatientCode" })
        {
            tile[field] = Json.Get(chart, field)?.DeepClone();
        }
        tile["PatientName"] = Kept.PatientName(patient) ?? Json.GetText(chart, "PatientName");
        tile["PatientCode"] = Json.GetText(patient, "PatientCode") ?? Json.GetText(chart, "PatientCode");
        tile["Alert"] = Json.GetText(patient, "Alert");
        tile["IsDisplayAlert"] = Json.GetText(patient, "IsDisplayAlert") == "true";
        tile["ClientID"] = clientId;
        tile["ClientName"] = Name(client) ?? Json.GetText(chart, "ClientName");
        tile["ClientLastName"] = Json.GetText(client, "LastName") ?? Json.GetText(chart, "ClientLastName");
        tile["ClientAlert"] = Json.GetText(client, "Alert");
        tile["IsClientDisplayAlert"] = Json.GetText(client, "IsDisplayAlert") == "true";
        tile["VetName"] = Name(vet) ?? Json.GetText(chart, "VetName");
        tile["DentitionType"] = Json.GetText(chart, "DentitionID") == "1" ? "Deciduous" : "Permanent";
        tile["PracticeNoOfRecords"] = recent;
        return tile;
    }

    /// <summary>The record of that ID in the collection; an empty object when there is none.</summary>
    private static JsonObject Record(DataStore store, string collection, string id) => Kept.ById(store, collection, id) ?? new JsonObject();

    private static string Name(JsonObject person) => Kept.PersonName(person) ?? Json.GetText(person, "Name");

    private static double Number(string text) => double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out var n) ? n : 0;

    /// <summary>The practice's diagnoses and procedures with their colours; of one type (0 diagnosis, 1 procedure) when given.</summary>
    private static JsonArray DiagProcs(DataStore store, string type)
    {
        var list = store.Collection(Kept.DiagnosisProcedures, true)
            .Where(d => type == null || Json.Same(Json.GetText(d, "TypeId"), type))
            .Select(d => d.DeepClone());
        return new JsonArray(list.ToArray());
    }

    /// <summary>The categories (CategoryID, CategoryName) of the chart type's diagnoses or procedures (chartTypeId, diagnosisProcedureType), each once.</summary>
    private static JsonArray Categories(DataStore store, ApiRequest request)
    {
        var list = store.Collection(Kept.DiagnosisProcedures, true)
            .Where(d => Json.Same(Json.GetText(d, "ChartTypeID"), request.Param("chartTypeId")) && Json.Same(Json.GetText(d, "TypeId"), request.Param("diagnosisProcedureType")))
            .Where(d => Json.GetText(d, "CategoryID") != null)
            .GroupBy(d => Json.GetText(d, "CategoryID"))
            .Select(g => (JsonNode)new JsonObject { ["CategoryID"] = Json.Get(g.First(), "CategoryID")?.DeepClone(), ["CategoryName"] = Json.GetText(g.First(), "CategoryName") });
        return new JsonArray(list.ToArray());
    }

    /// <summary>
    /// One finding a diagnosis or procedure on a tooth of a saved chart, kept when the chart and its
    /// patient match the search: the abbreviations (either one), species, sex, breed, age in
    /// months on the chart's date and the chart's dates.
    /// </summary>
    private static JsonArray Findings(DataStore store, ApiRequest request)
    {
        var catalogue = store.Collection(Kept.DiagnosisProcedures, true);
        var abbreviations = new[] { request.Param("diagnosis"), request.Param("procedure") }.Where(a => !string.IsNullOrWhiteSpace(a)).ToList();
        var species = List(request.Param("species"));
        var sexes = List(request.Param("sex"));
        var breed = request.Param("breed");
        double ageFrom = Number(request.Param("ageFrom")), ageTo = Number(request.Param("ageTo"));
        DateTime? start = Kept.Date(request.Param("startDate")), end = Kept.Date(request.Param("endDate"));

        var found = new JsonArray();
        foreach (var chart in Stored(store))
        {
            var patient = Record(store, Kept.Patients, Json.GetText(chart, "PatientID"));
            var date = Kept.Date(Json.GetText(chart, "Date")) ?? DateTime.MinValue;
            var dob = Kept.Date(Json.GetText(patient, "DOB"));
            int age = dob == null ? 0 : (date.Year - dob.Value.Year) * 12 + date.Month - dob.Value.Month - (date.Day < dob.Value.Day ? 1 : 0);
            var speciesId = Json.IsEmpty(Json.GetText(chart, "SpeciesID")) ? Json.GetText(patient, "SpeciesID") : Json.GetText(chart, "SpeciesID");
            if (species.Count > 0 && !species.Contains(speciesId)
                || sexes.Count > 0 && !sexes.Contains(Json.GetText(patient, "SexID") ?? SexCodes.GetValueOrDefault(Json.GetText(patient, "Sex") ?? ""))
                || !string.IsNullOrWhiteSpace(breed) && !(Json.GetText(patient, "Breed") ?? "").Contains(breed.Trim(), StringComparison.OrdinalIgnoreCase)
                || (ageFrom > 0 || ageTo > 0) && (age < ageFrom || ageTo > 0 && age > ageTo)
                || start != null && date.Date < start.Value.Date
                || end != null && date.Date > end.Value.Date)
            {
                continue;
            }
            foreach (var detail in (Json.Get(chart, "DentalChartDetails") as JsonArray ?? new JsonArray()).OfType<JsonObject>())
            {
                var findings = new[] { "DiagnosisDetails", "ProcedureDetails" }
                    .SelectMany(f => (Json.Get(detail, f) as JsonArray ?? new JsonArray()).OfType<JsonObject>());
                foreach (var finding in findings)
                {
                    var known = catalogue.FirstOrDefault(d => Json.Same(Json.GetText(d, "ID"), Json.GetText(finding, "DiagProcID")));
                    var abbreviation = Json.GetText(finding, "DiagProcAbbreviation") ?? Json.GetText(finding, "Abbreviation") ?? Json.GetText(known ?? new JsonObject(), "Abbreviation");
                    if (abbreviations.Count > 0 && !abbreviations.Any(a => string.Equals(a.Trim(), abbreviation?.Trim(), StringComparison.OrdinalIgnoreCase)))
                    {
                        continue;
                    }
                    found.Add(new JsonObject
                    {
                        ["PatientID"] = Json.GetText(chart, "PatientID"),
                        ["ChartID"] = Json.GetText(chart, "ID"),
                        ["Abbreviation"] = abbreviation,
                        ["ToothNumber"] = (int)Number(Json.GetText(detail, "Tooth")),
                        ["Date"] = Json.Get(chart, "Date")?.DeepClone(),
                        ["RecordType"] = "Dental Chart",
                        ["Notes"] = Json.GetText(Json.Get(chart, "NotesDetail") as JsonObject ?? new JsonObject(), "Notes"),
                        ["AgeInMonths"] = age,
                    });
                }
            }
        }
        return found;
    }

    private static List<string> List(string text) => (text ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).ToList();
}
