// Stand-in for the practice's web API: a patient's medical records. The history
// (Patient/Patient/GetPatientHistoryById, read as PatientModel rows) is built from the notes, charts,
// body weights and files kept for the patient; the medical record lists read notes of one type
// (Notes/Notes/GetAllNoteTiles, SearchNoteTiles, as DentalChartTiles) and body weights
// (Patient/BodyWeight/GetAllBodyWeight, SearchBodyWeight, as BodyWeightModel), newest first, with
// the patient's, client's and vet's names joined; LockNote, LockBodyWeight and the charts' locks set a record's lock date;
// a note read by id (GetNoteById) names its files by the IDs of the files kept, and its patient and owner (PatientName,
// ClientLastName) as the medical records report shows them.
using System.Text.Json.Nodes;
using static PortalApi.Kept;

namespace PortalApi;

public sealed class MedicalRecordRoutes : IRouteSet
{
    // Where SaveBodyWeight keeps the body weights (the notes and charts: Kept).
    private const string BodyWeights = "Patient/BodyWeight/bodyweight";

    // The charts, kept by entity name under their controller (Charts/DentalChart/dentalchart ...), with their NoteType number.
    private static readonly (string Collection, int Number, string NoteType, string DisplayName)[] Charts =
    [
        ("/dentalchart", 9, "DentalChart", "Dental Chart"),
        ("/bonesofttissuechart", 11, "BoneSoftTissueChart", "Bone And Soft Tissue Chart"),
        ("/anestheticchart", 16, "AnestheticMonitoringChart", "Anesthetic Monitoring Chart"),
    ];

    // EVVETIA.Objects.Constants.NoteType of the notes, with the names the history shows.
    private static readonly Dictionary<int, (string Name, string DisplayName)> NoteTypes = new()
    {
        [4] = ("Consultation", "Consultation"),
        [5] = ("Recheck", "Recheck"),
        [6] = ("MedicalHistory", "Medical History"),
        [7] = ("AnnotatedClientEducation", "Annotated Client Education"),
        [12] = ("MasterProblemList", "Master Problem List"),
        [13] = ("HospitalFlowsheetandNotes", "Hospital Flowsheet and Notes"),
        [14] = ("CaseSummary", "Case Summary"),
        [19] = ("AdmissionAndConsentForm", "Admission And Consent Form"),
        [1004] = ("DischargeSummary", "Discharge Summary"),
    };

    public void Register(Dictionary<string, RouteAnswer> routes)
    {
        routes["Patient/Patient/GetPatientHistoryById"] = (request, store, files) => store.Use(s => History(s, request.Param("patientId", "id")), changes: false);
        routes["Notes/Notes/GetAllNoteTiles"] = (request, store, files) => store.Use(s => NoteTiles(s, request, null), changes: false);
        routes["Notes/Notes/SearchNoteTiles"] = (request, store, files) => store.Use(s => NoteTiles(s, request, request.Param("searchText") ?? ""), changes: false);
        routes["Patient/BodyWeight/GetAllBodyWeight"] = (request, store, files) => store.Use(s => BodyWeightTiles(s, request, null), changes: false);
        routes["Patient/BodyWeight/SearchBodyWeight"] = (request, store, files) => store.Use(s => BodyWeightTiles(s, request, request.Param("searchText") ?? ""), changes: false);
        routes["Notes/Notes/GetNoteById"] = (request, store, files) => store.Use(s =>
            NoteWithFileIds(s, request.Param("noteId", "id")) is JsonObject note ? ReportRoutes.Joined(s, note) : null, changes: false);
        routes["Notes/Notes/LockNote"] = (request, store, files) => store.Use(s => Lock(s, Notes, request), changes: true);
        routes["Patient/BodyWeight/LockBodyWeight"] = (request, store, files) => store.Use(s => Lock(s, BodyWeights, request), changes: true);
        routes["Charts/DentalChart/LockDentalChart"] = (request, store, files) => store.Use(s => Lock(s, DentalCharts, request), changes: true);
        routes["Charts/BoneSoftTissueChart/LockBoneSoftTissue"] = (request, store, files) => store.Use(s => Lock(s, BoneSoftTissueCharts, request), changes: true);
        routes["Charts/AnestheticChart/LockAnestheticChart"] = (request, store, files) => store.Use(s => Lock(s, AnestheticCharts, request), changes: true);
        routes["Common/DiagnosisProcedure/SearchDiagnosisProcedureGetByChartType"] = (request, store, files) => store.Use(s => DiagnosisProcedures(s, request), changes: false);
    }

    /// <summary>The name the history shows for a record of that NoteType number (the number itself for another type).</summary>
    internal static string DisplayName(int noteType) => NoteTypes.TryGetValue(noteType, out var note) ? note.DisplayName
        : Charts.Where(c => c.Number == noteType).Select(c => c.DisplayName).FirstOrDefault() ?? noteType.ToString();

    /// <summary>One PatientModel row for each note, chart, body weight and image (kept without a note) of the patient, newest first.</summary>
    private static JsonArray History(DataStore store, string patientId)
    {
        var rows = new List<JsonObject>();
        var patient = ById(store, "/patient", patientId);
        foreach (var note in Of(store, Notes, patientId))
        {
            int type = int.TryParse(Json.GetText(note, "NoteType"), out var t) ? t : 0;
            var (name, display) = NoteTypes.GetValueOrDefault(type, (type.ToString(), type.ToString()));
            rows.Add(Row(store, patient, note, name, display, Json.GetText(note, "ID")));
        }
        foreach (var weight in Of(store, BodyWeights, patientId))
        {
            var row = Row(store, patient, weight, "BodyWeight", "Body Weight", Json.GetText(weight, "NoteID"));
            row["BodyWeight"] = Json.Get(weight, "Weight")?.DeepClone() ?? 0;
            rows.Add(row);
        }
        foreach (var (collection, _, name, display) in Charts)
        {
            rows.AddRange(Of(store, collection, patientId).Where(c => Json.GetText(c, "IsAutoSave") != "true")
                .Select(c => Row(store, patient, c, name, display, Json.GetText(c, "NoteID"))));
        }
        // The patient's images kept without a note (reports and a note's files are not rows of their own).
        foreach (var file in Of(store, FileStore.CollectionName, patientId)
                     .Where(f => Json.IsEmpty(Json.GetText(f, "NoteID")) && (Json.GetText(f, "ContentType") ?? "").StartsWith("image/", StringComparison.OrdinalIgnoreCase)))
        {
            var row = Row(store, patient, file, "PatientImagesViewing", "Patient Image", null);
            row["Title"] = Json.GetText(file, "FileName");
            row["NoteDate"] = Json.GetText(file, "CreatedTimestamp");
            rows.Add(row);
        }
        return new JsonArray(rows.OrderByDescending(r => Json.GetText(r, "NoteDate")).Select(r => (JsonNode)r).ToArray());
    }

    private static JsonObject Row(DataStore store, JsonObject patient, JsonObject record, string noteType, string displayName, string noteId)
    {
        var clientId = Json.GetText(record, "ClientID") ?? (patient == null ? null : Json.GetText(patient, "ClientID"));
        return NoNulls(new JsonObject
        {
            ["ID"] = Json.GetText(record, "PatientID"),
            ["ClientID"] = Json.IsEmpty(clientId) ? null : clientId,
            ["PatientName"] = PatientName(patient) ?? Json.GetText(record, "PatientName"),
            ["ClientName"] = PersonName(ById(store, "/client", clientId)) ?? Json.GetText(record, "ClientName"),
            ["VetID"] = Json.IsEmpty(Json.GetText(record, "VetID")) ? null : Json.GetText(record, "VetID"),
            ["VetName"] = PersonName(ById(store, "/vet", Json.GetText(record, "VetID"))),
            ["RecordID"] = Json.GetText(record, "ID"),
            ["NoteID"] = Json.IsEmpty(noteId) ? null : noteId,
            ["NoteType"] = noteType,
            ["NoteDisplayName"] = displayName,
            ["NoteDate"] = Json.GetText(record, "Date") ?? Json.GetText(record, "CreatedDate"),
            ["ModifiedDate"] = Json.GetText(record, "ModifiedDate") ?? Json.GetText(record, "CreatedDate"),
            ["Title"] = Json.GetText(record, "Title"),
            ["Notes"] = Json.GetText(record, "Notes"),
            ["IsLocked"] = IsLocked(record),
            ["DentitionType"] = Json.GetText(record, "DentitionType") ?? (patient == null ? null : Json.GetText(patient, "DentitionType")),
            ["SpeciesCode"] = patient == null ? null : Json.Get(patient, "SpeciesCode")?.DeepClone(),
        });
    }

    /// <summary>Leaves out what the record has no value for (the client reads Guids, dates and numbers).</summary>
    private static JsonObject NoNulls(JsonObject row)
    {
        foreach (var name in row.Where(p => p.Value == null).Select(p => p.Key).ToList())
        {
            row.Remove(name);
        }
        return row;
    }

    /// <summary>The notes of the type asked (noteType) as tiles; all of the practice's recent ones, or those whose names or text contain the search text.</summary>
    private static JsonArray NoteTiles(DataStore store, ApiRequest request, string search)
    {
        var type = request.Param("noteType");
        var notes = Records(store, Notes)
            .Where(n => type == null || Json.Same(Json.GetText(n, "NoteType"), type));
        return Tiles(store, notes, search, (tile, note) => tile["NoteID"] = Json.GetText(note, "ID"));
    }

    private static JsonArray BodyWeightTiles(DataStore store, ApiRequest request, string search)
    {
        var weights = Records(store, BodyWeights)
            .Where(w => request.Param("patientId") == null || Json.Same(Json.GetText(w, "PatientID"), request.Param("patientId")));
        return Tiles(store, weights, search, (tile, weight) =>
        {
            tile["NoteID"] = Json.GetText(weight, "NoteID");
            tile["Weight"] = Json.Get(weight, "Weight")?.DeepClone();
        });
    }

    /// <summary>Tiles newest first: a full list keeps the practice's number of recent records (NumberOFCount), a search every match.</summary>
    private static JsonArray Tiles(DataStore store, IEnumerable<JsonObject> records, string search, Action<JsonObject, JsonObject> fill)
    {
        var recent = RecentCount(store);
        var tiles = new List<JsonObject>();
        foreach (var record in records)
        {
            var patient = ById(store, "/patient", Json.GetText(record, "PatientID"));
            var clientId = Json.GetText(record, "ClientID") ?? (patient == null ? null : Json.GetText(patient, "ClientID"));
            var client = ById(store, "/client", clientId);
            var tile = new JsonObject
            {
                ["ID"] = Json.GetText(record, "ID"),
                ["PatientID"] = Json.GetText(record, "PatientID"),
                ["VetID"] = Json.IsEmpty(Json.GetText(record, "VetID")) ? null : Json.GetText(record, "VetID"),
                ["Date"] = Json.GetText(record, "Date") ?? Json.GetText(record, "CreatedDate"),
                ["ModifiedDate"] = Json.GetText(record, "ModifiedDate") ?? Json.GetText(record, "CreatedDate"),
                ["PatientName"] = PatientName(patient) ?? Json.GetText(record, "PatientName"),
                ["PatientCode"] = patient == null ? null : Json.GetText(patient, "PatientCode"),
                ["ClientID"] = clientId,
                ["ClientName"] = PersonName(client) ?? Json.GetText(record, "ClientName"),
                ["ClientLastName"] = client == null ? null : Json.GetText(client, "LastName"),
                ["VetName"] = PersonName(ById(store, "/vet", Json.GetText(record, "VetID"))),
                ["Title"] = Json.GetText(record, "Title"),
                ["LockDate"] = Json.GetText(record, "LockDate"),
                ["PracticeNoOfRecords"] = recent,
            };
            fill(tile, record);
            NoNulls(tile);
            if (search == null || Holds(tile, search.Trim())
                || (Json.GetText(record, "Notes") ?? "").Contains(search.Trim(), StringComparison.OrdinalIgnoreCase))
            {
                tiles.Add(tile);
            }
        }
        var ordered = tiles.OrderByDescending(t => Json.GetText(t, "ModifiedDate"));
        return new JsonArray((search == null && recent > 0 ? ordered.Take(recent) : ordered).Select(t => (JsonNode)t).ToArray());
    }

    /// <summary>The practice's diagnoses or procedures (diagnosisProcedureType, a TypeId) of a chart type (chartTypeId), containing the search text, by category, priority and abbreviation.</summary>
    private static JsonArray DiagnosisProcedures(DataStore store, ApiRequest request)
    {
        var text = request.Param("searchText") ?? "";
        var found = Records(store, "Common/DiagnosisProcedure/")
            .Where(r => Json.Same(Json.GetText(r, "ChartTypeID"), request.Param("chartTypeId"))
                        && Json.Same(Json.GetText(r, "TypeId") ?? Json.GetText(r, "Type"), request.Param("diagnosisProcedureType"))
                        && Holds(r, text))
            .OrderBy(r => Json.GetText(r, "CategoryName")).ThenByDescending(r => int.TryParse(Json.GetText(r, "Priority"), out var p) ? p : 0).ThenBy(r => Json.GetText(r, "Abbreviation"));
        return new JsonArray(found.Select(r => r.DeepClone()).ToArray());
    }

    /// <summary>The note, each of its files (FileDetails, saved by the stored name the upload gave, FilePath) with the ID of the file kept, as the service keeps a note's files.</summary>
    internal static JsonObject NoteWithFileIds(DataStore store, string noteId)
    {
        var note = ById(store, Notes, noteId)?.DeepClone() as JsonObject;
        foreach (var file in (note == null ? null : Json.Get(note, "FileDetails") as JsonArray)?.OfType<JsonObject>() ?? [])
        {
            var kept = Records(store, FileStore.CollectionName).FirstOrDefault(f => Json.Same(Json.GetText(f, "Name"), Json.GetText(file, "FilePath")));
            if (kept != null && Json.IsEmpty(Json.GetText(file, "ID")))
            {
                Json.Set(file, "ID", Json.GetText(kept, "ID"));
            }
        }
        return note;
    }

    /// <summary>Sets the lock date (lockDate, now when none is sent) of the record the id names, and who locked it
    /// when the call says (modifiedById).</summary>
    private static JsonObject Lock(DataStore store, string collection, ApiRequest request)
    {
        var record = ById(store, collection, request.Param("id", "noteId", "bodyWeightId", "dentalChartId", "boneSoftTissueId", "AnestheticChartId"));
        if (record == null)
        {
            return Answers.Failed(404);
        }
        var date = DateTime.TryParse(request.Param("lockDate"), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AdjustToUniversal, out var d) ? d : DateTime.UtcNow;
        Json.Set(record, "LockDate", date.ToString("yyyy-MM-ddTHH:mm:ssZ"));
        Json.Set(record, "IsLocked", IsLocked(record));
        if (request.Param("modifiedById") is string lockedBy)
        {
            Json.Set(record, "ModifiedBy", lockedBy);
        }
        Json.Set(record, "ModifiedDate", Json.Now());
        return Answers.Ok(Json.GetText(record, "ID"), record.DeepClone());
    }

    /// <summary>A record is locked once its lock date has come (or when it was kept locked).</summary>
    private static bool IsLocked(JsonObject record)
    {
        return DateTime.TryParse(Json.GetText(record, "LockDate"), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AdjustToUniversal, out var date)
            ? date <= DateTime.UtcNow
            : Json.GetText(record, "IsLocked") == "true";
    }

    private static IEnumerable<JsonObject> Of(DataStore store, string collection, string patientId)
    {
        return Records(store, collection).Where(r => patientId != null && Json.Same(Json.GetText(r, "PatientID"), patientId));
    }
}
