// Stand-in for the practice's web API: the bone and soft tissue chart (kept as one record: the
// chart's fields with its Diagnosis and Procedure rows, answered as BoneSoftTissueChartProxy and,
// in lists, as BoneSoftTissueChart with the patient, client and vet names joined), the bone and
// soft tissue diagnoses and procedures of the practice's master list, and the occlusal image a
// dental chart keeps (SaveOcclusalFile: the file is kept with the chart's patient and note, and
// becomes the "Occlusal.Jpeg" of the chart's note, in the chart's NotesDetail and in the note),
// and the anaesthetic chart read with its saved time rows (GetAnestheticChartById).
using System.Text.Json.Nodes;
using static PortalApi.Kept;

namespace PortalApi;

public sealed class ChartEditorRoutes : IRouteSet
{
    private const string OcclusalFileName = "Occlusal.Jpeg";
    // EVVETIA.Objects.Constants.ChartType.BoneSoftTissueChart
    private const string BoneSoftTissueChartType = "1";

    public void Register(Dictionary<string, RouteAnswer> routes)
    {
        routes["Charts/BoneSoftTissueChart/SaveBoneSoftTissueChart"] = (request, store, files) => store.Use(s => SaveBoneSoftTissue(s, request), changes: true);
        routes["Charts/BoneSoftTissueChart/GetBoneSoftTissueChartById"] = (request, store, files) => store.Use(s => ReadBoneSoftTissue(s, request), changes: false);
        routes["Charts/BoneSoftTissueChart/AllBoneSoftTissueChart"] = (request, store, files) => store.Use(s => ListBoneSoftTissue(s, request), changes: false);
        routes["Charts/BoneSoftTissueChart/SearchBoneSoftTissueChart"] = routes["Charts/BoneSoftTissueChart/AllBoneSoftTissueChart"];
        routes["Charts/BoneSoftTissueChart/GetBoneSoftDiagnosisProcedure"] = (request, store, files) => store.Use(s => new JsonArray(
            Records(s, DiagnosisProcedures).Where(r => Json.Same(Json.GetText(r, "ChartTypeID"), BoneSoftTissueChartType))
                .OrderBy(r => Json.GetText(r, "Type")).ThenBy(r => Json.GetText(r, "Abbreviation"))
                .Select(r => r.DeepClone()).ToArray()), changes: false);
        routes["Charts/DentalChart/SaveOcclusalFile"] = SaveOcclusalFile;
        routes["Charts/AnestheticChart/GetAnestheticChartById"] = (request, store, files) => store.Use(s => ReadAnesthetic(s, request), changes: false);
    }

    /// <summary>A BoneSoftTissueChartProxy: its chart row is kept (merged into the stored chart of that ID) with its findings.</summary>
    private static JsonObject SaveBoneSoftTissue(DataStore store, ApiRequest request)
    {
        if (request.Body is not JsonObject proxy || (Json.Get(proxy, "BoneSoftTissue") as JsonArray)?.FirstOrDefault() is not JsonObject chart)
        {
            return Answers.Failed(400, "InvalidInput");
        }
        if (Json.IsEmpty(Json.GetText(chart, "PatientID")))
        {
            return Answers.Failed(400, "InvalidInput");
        }
        var record = ById(store, BoneSoftTissueCharts, Json.GetText(chart, "ID"));
        if (record == null)
        {
            record = new JsonObject { ["ID"] = Guid.NewGuid().ToString(), ["CreatedDate"] = Json.Now() };
            store.Collection(BoneSoftTissueCharts, true).Add(record);
        }
        ApiHandler.Merge(record, chart, "ID");
        Json.Set(record, "Diagnosis", Json.Get(proxy, "Diagnosis")?.DeepClone() ?? new JsonArray());
        Json.Set(record, "Procedure", Json.Get(proxy, "Procedure")?.DeepClone() ?? new JsonArray());
        Json.Set(record, "ModifiedDate", Json.Now());
        return Answers.Ok(Json.GetText(record, "ID"), WithNames(store, record));
    }

    private static JsonNode ReadBoneSoftTissue(DataStore store, ApiRequest request)
    {
        var id = request.Param("id", "chartId", "boneSoftTissueId");
        var record = ById(store, BoneSoftTissueCharts, id);
        if (record == null)
        {
            return null;
        }
        var chart = WithNames(store, record);
        chart.Remove("Diagnosis");
        chart.Remove("Procedure");
        return new JsonObject
        {
            ["BoneSoftTissue"] = new JsonArray(chart),
            ["Diagnosis"] = Json.Get(record, "Diagnosis")?.DeepClone() ?? new JsonArray(),
            ["Procedure"] = Json.Get(record, "Procedure")?.DeepClone() ?? new JsonArray(),
        };
    }

    /// <summary>
    /// An AnestheticMonitoringChart with its time rows (ChartTimeDetails) and CRI drugs as the last
    /// SaveAnestheticChartTimeDetails sent them (ChartTimeDetailsList): merged into the chart, or a
    /// time-details record of its own.
    /// </summary>
    private static JsonNode ReadAnesthetic(DataStore store, ApiRequest request)
    {
        var id = request.Param("ChartId", "id");
        if (ById(store, AnestheticCharts, id) is not JsonObject record)
        {
            return null;
        }
        var chart = (JsonObject)record.DeepClone();
        var times = TimesOf(store, record, id);
        foreach (var name in new[] { "CRI1ID", "CRI2ID" }.Where(n => Json.Get(times, n) != null))
        {
            Json.Set(chart, name, Json.Get(times, name)?.DeepClone());
        }
        Json.Set(chart, "ChartTimeDetails", Json.Get(times, "ChartTimeDetailsList")?.DeepClone() ?? new JsonArray());
        return chart;
    }

    /// <summary>What SaveAnestheticChartTimeDetails kept of the chart: a time-details record of its own
    /// (the last one for ChartID), else the chart itself (the generic save merged them into it).</summary>
    internal static JsonObject TimesOf(DataStore store, JsonObject chart, string id) =>
        Records(store, AnestheticCharts + "time").LastOrDefault(t => Json.Same(Json.GetText(t, "ChartID"), id)) ?? chart;

    /// <summary>
    /// The charts of the client, patient and practice vet sent, and of the patients of the
    /// referring vet sent (an empty id: any), that hold the search text.
    /// </summary>
    private static JsonArray ListBoneSoftTissue(DataStore store, ApiRequest request)
    {
        var filters = new[] { ("clientId", "ClientID"), ("patientId", "PatientID"), ("pracVetId", "VetID") };
        var text = request.Param("searchText");
        var refVet = request.Param("refVatId", "refVetId");
        var charts = Records(store, BoneSoftTissueCharts)
            .Where(r => filters.All(f => Matches(request.Param(f.Item1), Json.GetText(r, f.Item2))))
            .Where(r => Json.IsEmpty(refVet) || ById(store, Patients, Json.GetText(r, "PatientID")) is JsonObject p
                && Json.Same(Json.GetText(p, "ReferringVet") ?? Json.GetText(p, "ReferringVetID"), refVet))
            .Select(r => WithNames(store, r))
            .Where(c => string.IsNullOrWhiteSpace(text) || new[] { "PatientName", "ClientName", "VetName", "Note" }
                .Any(n => Json.GetText(c, n)?.Contains(text, StringComparison.OrdinalIgnoreCase) == true));
        return new JsonArray(charts.Select(c => (JsonNode)c).ToArray());
    }

    /// <summary>A copy of the chart with the names of its patient, client and vet, as the tiles show them.</summary>
    private static JsonObject WithNames(DataStore store, JsonObject record)
    {
        var chart = (JsonObject)record.DeepClone();
        Set(chart, "PatientName", PatientName(ById(store, Patients, Json.GetText(record, "PatientID"))));
        Set(chart, "ClientName", PersonName(ById(store, Clients, Json.GetText(record, "ClientID"))));
        Set(chart, "VetName", PersonName(ById(store, Vets, Json.GetText(record, "VetID")), true));
        return chart;
    }

    /// <summary>
    /// The occlusal image of the dental chart the file's ID names: kept with the chart's PatientID
    /// and NoteID, and made the chart's note's "Occlusal.Jpeg" in place of the one before.
    /// </summary>
    private static JsonNode SaveOcclusalFile(ApiRequest request, DataStore store, FileStore files)
    {
        var described = request.Body is JsonArray array ? array.OfType<JsonObject>().FirstOrDefault() : request.Body as JsonObject;
        var chartId = described == null ? null : Json.GetText(described, "ID");
        var kept = files.SaveAsync(request, store).GetAwaiter().GetResult();
        return store.Use(s =>
        {
            var chart = ById(s, DentalCharts, chartId);
            var stored = Records(s, FileStore.CollectionName);
            foreach (var file in kept.OfType<JsonObject>())
            {
                var record = stored.First(f => Json.Same(Json.GetText(f, "ID"), Json.GetText(file, "ID")));
                foreach (var name in new[] { "PatientID", "NoteID" })
                {
                    Json.Set(record, name, chart == null ? null : Json.Get(chart, name)?.DeepClone());
                    Json.Set(file, name, record[name]?.DeepClone());
                }
                if (chart == null)
                {
                    continue;
                }
                if (Json.Get(chart, "NotesDetail") is not JsonObject detail)
                {
                    detail = new JsonObject { ["ID"] = Json.Get(chart, "NoteID")?.DeepClone() };
                    Json.Set(chart, "NotesDetail", detail);
                }
                var note = ById(s, Notes, Json.GetText(chart, "NoteID"));
                foreach (var holder in new[] { detail, note }.Where(h => h != null))
                {
                    if (Json.Get(holder, "FileDetails") is not JsonArray fileDetails)
                    {
                        fileDetails = new JsonArray();
                        Json.Set(holder, "FileDetails", fileDetails);
                    }
                    foreach (var old in fileDetails.OfType<JsonObject>().Where(f => Json.GetText(f, "FileName") == OcclusalFileName).ToList())
                    {
                        fileDetails.Remove(old);
                    }
                    fileDetails.Add(new JsonObject { ["ID"] = Json.GetText(record, "ID"), ["FileName"] = OcclusalFileName, ["NoteID"] = record["NoteID"]?.DeepClone() });
                }
            }
            return kept;
        }, changes: true);
    }
}
