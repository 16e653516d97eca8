// Stand-in for the practice's web API: the report routes. Each report proxy is built, in the shape its
// report reads it, from the chart kept (as the chart's save posts it), its patient, client, vet and
// practice, and the chart's findings: the dental and occlusal reports (DentalChartProxy,
// OcclusalDentalChartProxy), bone and soft tissue (BoneSoftTissueChartProxy) and anaesthetic monitoring
// (AnestheticMonitoringChartProxy); the dental chart read by id carries those names too. The audit log
// (its entries' record types and actions named) and its patient's details are read by patient, the
// annotated client education report by its note.
// A chart's report PDF (made here for GenerateDentalChartReport, or uploaded by the client's exports
// through UploadPatientReport) is kept by the record it is for, and DownloadSignPdfReport sends the
// newest one (zipped by ApiHandler), as CommonResource.DownloadSignPdfReport reads it; GetAuditlogFile sends
// the newest one kept for the patient (the medical history uploads its audit log PDF so), as
// CommonResource.DownloadAuditlogFile reads it.
using System.Globalization;
using System.Text;
using System.Text.Json.Nodes;
using static PortalApi.Kept;

namespace PortalApi;

public sealed class ReportRoutes : IRouteSet
{
    private const string AuditLogs = "AuditLog/Auditlog/auditlog";
    private const string Reports = "Common/ContentDownload/signpdfreport";

    public void Register(Dictionary<string, RouteAnswer> routes)
    {
        // The dental chart read by id with its patient's, client's and vet's names, which the medical history's dental and
        // occlusal reports read from it (PatientName, ClientLastName).
        routes["Charts/DentalChart/GetDentalChart"] = (request, store, files) => store.Use(s => ById(s, DentalCharts, request.Param("id", "dentalChartId")) is JsonObject chart ? Joined(s, chart) : null, changes: false);
        routes["Charts/DentalChart/GetDentalChartReport"] = (request, store, files) => store.Use(s => DentalReport(s, request.Param("id"), true), changes: false);
        routes["Charts/DentalChart/GetOcclusalDentalChartReport"] = (request, store, files) => store.Use(s => DentalReport(s, request.Param("id"), false), changes: false);
        routes["Charts/BoneSoftTissueChart/GetBoneSoftTissueChartReport"] = (request, store, files) => store.Use(s => BoneSoftTissueReport(s, request.Param("id")), changes: false);
        routes["Charts/AnestheticChart/AnestheticMonitoringChartReport"] = (request, store, files) => store.Use(s => AnestheticReport(s, request.Param("id")), changes: false);
        routes["AuditLog/Auditlog/GetAuditlogByPatientID"] = (request, store, files) => store.Use(s => new JsonArray(Records(s, AuditLogs)
            .Where(a => Json.Same(Json.GetText(a, "PatientID"), request.Param("pPatientID", "patientId")))
            .OrderByDescending(a => Json.GetText(a, "CreatedDate"), StringComparer.Ordinal)
            .Select(a => (JsonNode)AuditEntry(s, a)).ToArray()), changes: false);
        routes["Patient/Patient/GetPatientDetails"] = (request, store, files) => store.Use(s => new JsonArray(Records(s, Patients)
            .Where(p => Json.Same(Json.GetText(p, "ID"), request.Param("patientId", "id")))
            .Select(p => Joined(s, p))
            .Select(p => { Set(p, "ClientSurName", Json.GetText(p, "ClientLastName")); return (JsonNode)p; }).ToArray()), changes: false);
        routes["Notes/Notes/GetAnnotatedClientEducationChartById"] = (request, store, files) => store.Use(s =>
            MedicalRecordRoutes.NoteWithFileIds(s, request.Param("noteId", "id")) is JsonObject note ? new JsonArray(Joined(s, note)) : new JsonArray(), changes: false);
        routes["Charts/ChartReport/GenerateDentalChartReport"] = (request, store, files) => store.Use(s => GenerateDentalReport(s, request), changes: true);
        routes["Common/GenericChart/UploadPatientReport"] = UploadReport;
    }

    /// <summary>A copy of the record with its patient's, client's, vet's and practice's names, as the reports read them.</summary>
    internal static JsonObject Joined(DataStore store, JsonObject record)
    {
        var copy = (JsonObject)record.DeepClone();
        var patient = ById(store, Patients, Json.GetText(record, "PatientID"));
        var clientId = Json.IsEmpty(Json.GetText(record, "ClientID")) && patient != null ? Json.GetText(patient, "ClientID") : Json.GetText(record, "ClientID");
        var client = ById(store, Clients, clientId);
        var vetId = Json.GetText(record, "VetID") ?? Json.GetText(record, "EVVETIAUserID");
        var vet = ById(store, Vets, vetId) ?? ById(store, SignIn.Users, vetId);
        var user = ById(store, SignIn.Users, Json.GetText(record, "EVVETIAUserID") ?? Json.GetText(record, "CreatedBy"));
        var practice = ById(store, SignIn.Practices, Json.GetText(record, "PracticeID"));

        Set(copy, "PatientName", PatientName(patient));
        Set(copy, "PatientCode", patient == null ? null : Json.GetText(patient, "PatientCode"));
        Set(copy, "SpeciesID", patient == null ? null : Json.Get(patient, "SpeciesID")?.DeepClone());
        Set(copy, "ClientID", clientId);
        Set(copy, "ClientName", PersonName(client));
        Set(copy, "ClientLastName", client == null ? null : Json.GetText(client, "LastName"));
        Set(copy, "VetName", PersonName(vet, true));
        Set(copy, "UserName", PersonName(user, true));
        Set(copy, "PracticeName", practice == null ? null : Json.GetText(practice, "Name"));
        return copy;
    }

    // EVVETIA.Objects.Constants.ActionType of the audit log entries, by number.
    private static readonly string[] ActionTypes = ["", "Added", "Changed", "Deleted"];

    /// <summary>An audit log entry as the reports read it (Joined), its record type named as the history names it and its action by its ActionType.</summary>
    private static JsonObject AuditEntry(DataStore store, JsonObject entry)
    {
        var row = Joined(store, entry);
        Set(row, "MedicalRecordType", MedicalRecordRoutes.DisplayName(int.TryParse(Json.GetText(entry, "RecordType"), out var type) ? type : 0));
        Set(row, "ActionTypeDesc", ActionTypes.ElementAtOrDefault(int.TryParse(Json.GetText(entry, "ActionType"), out var action) ? action : 0));
        return row;
    }

    /// <summary>DentalChartProxy (or, without the tooth grids, OcclusalDentalChartProxy) of the dental chart kept under that id.</summary>
    private static JsonNode DentalReport(DataStore store, string id, bool full)
    {
        var chart = ById(store, DentalCharts, id);
        if (chart == null)
        {
            return null;
        }
        var row = Joined(store, chart);
        if (Json.Get(row, "NotesDetail") is not JsonObject && ById(store, Notes, Json.GetText(chart, "NoteID")) is JsonObject note)
        {
            Json.Set(row, "NotesDetail", note.DeepClone());
        }
        var details = (Json.Get(chart, "DentalChartDetails") as JsonArray)?.OfType<JsonObject>().ToList() ?? new List<JsonObject>();
        var proxy = new JsonObject
        {
            ["Dental"] = new JsonArray(row),
            ["DentitionID"] = Json.Get(chart, "DentitionID")?.DeepClone(),
            ["Diagnosis"] = new JsonArray(Findings(details, "DiagnosisDetails").Select(f => (JsonNode)FindingText(f)).ToArray()),
            ["Procedure"] = new JsonArray(Findings(details, "ProcedureDetails").Select(f => (JsonNode)FindingText(f)).ToArray()),
        };
        if (full)
        {
            proxy["PALPPD"] = Pick(details, "Tooth", "MesialPAL", "MesialPPD", "BuccalPAL", "BuccalPPD", "DistalPAL", "DistalPPD", "PalatalPAL", "PalatalPPD");
            proxy["OtherDetailDiagnosis"] = new JsonArray(Findings(details, "DiagnosisDetails").Select(f => (JsonNode)Abbreviated(f)).ToArray());
            proxy["OtherDetailProcedure"] = new JsonArray(Findings(details, "ProcedureDetails").Select(f => (JsonNode)Abbreviated(f)).ToArray());
            proxy["MasterOtherDetailDiagnosisProcedure"] = new JsonArray(details.Select(d => (JsonNode)new JsonObject
            {
                ["Tooth"] = Json.Get(d, "Tooth")?.DeepClone(),
                ["FECode"] = Json.GetText(d, "FurcationExposureCode"),
                ["MobilityCode"] = Json.GetText(d, "MobilityCode"),
                ["GICode"] = Json.GetText(d, "GingivitisIndexCode"),
                ["PDCode"] = Json.GetText(d, "PeriodontalDiseaseCode"),
                ["GBICode"] = Json.GetText(d, "GingivalbleedingindexCode"),
                ["GBICode2"] = Json.GetText(d, "Gingivalbleedingindex2Code"),
                ["ALCode"] = Json.GetText(d, "AttachmentLossCode"),
                ["ALCode2"] = Json.GetText(d, "AttachmentLoss2Code"),
            }).ToArray());
        }
        return proxy;
    }

    /// <summary>Each diagnosis (or procedure) of each tooth: (tooth, the finding kept with it).</summary>
    private static IEnumerable<(int Tooth, JsonObject Finding)> Findings(List<JsonObject> details, string list)
    {
        foreach (var detail in details.OrderBy(d => Json.GetText(d, "Tooth")))
        {
            int tooth = int.TryParse(Json.GetText(detail, "Tooth"), out var t) ? t : 0;
            foreach (var finding in (Json.Get(detail, list) as JsonArray)?.OfType<JsonObject>() ?? Enumerable.Empty<JsonObject>())
            {
                yield return (tooth, finding);
            }
        }
    }

    private static string AbbreviationOf(JsonObject finding) => Json.GetText(finding, "DiagProcAbbreviation") ?? Json.GetText(finding, "Abbreviation");

    /// <summary>The report's finding line: the three-digit tooth number first, then the abbreviation and description.</summary>
    private static string FindingText((int Tooth, JsonObject Finding) f) =>
        $"{f.Tooth:000} {AbbreviationOf(f.Finding)} {Json.GetText(f.Finding, "DescriptionMedical") ?? Json.GetText(f.Finding, "Description")}".TrimEnd();

    private static JsonObject Abbreviated((int Tooth, JsonObject Finding) f) => new() { ["Tooth"] = f.Tooth, ["Abbreviation"] = AbbreviationOf(f.Finding) };

    private static JsonArray Pick(IEnumerable<JsonObject> records, params string[] fields) =>
        new(records.Select(r => (JsonNode)new JsonObject(fields.Select(f => KeyValuePair.Create(f, Json.Get(r, f)?.DeepClone())))).ToArray());

    /// <summary>BoneSoftTissueChartProxy: the chart (kept as its row, or as the proxy the save posts) with its diagnoses and procedures.</summary>
    private static JsonNode BoneSoftTissueReport(DataStore store, string id)
    {
        var record = ById(store, BoneSoftTissueCharts, id);
        if (record == null)
        {
            return null;
        }
        var chart = (Json.Get(record, "BoneSoftTissue") as JsonArray)?.FirstOrDefault() as JsonObject ?? record;
        var row = Joined(store, chart);
        row.Remove(Json.Name(row, "Diagnosis") ?? "Diagnosis");
        row.Remove(Json.Name(row, "Procedure") ?? "Procedure");
        Set(row, "Note", (Json.Get(chart, "NoteDetail") as JsonObject) is JsonObject note ? Json.GetText(note, "Notes") : null);
        JsonArray Codes(string list) => new(((Json.Get(record, list) as JsonArray)?.OfType<JsonObject>() ?? Enumerable.Empty<JsonObject>())
            .Select(f => (JsonNode)new JsonObject
            {
                ["Code"] = Json.GetText(f, "Code") ?? Json.GetText(f, "Abbreviation"),
                ["Description"] = Json.GetText(f, "Description") ?? Json.GetText(f, "DescriptionMedical"),
            }).ToArray());
        return new JsonObject { ["BoneSoftTissue"] = new JsonArray(row), ["Diagnosis"] = Codes("Diagnosis"), ["Procedure"] = Codes("Procedure") };
    }

    /// <summary>AnestheticMonitoringChartProxy: the chart with the practice's units, and its time rows.</summary>
    private static JsonNode AnestheticReport(DataStore store, string id)
    {
        var chart = ById(store, AnestheticCharts, id);
        if (chart == null)
        {
            return null;
        }
        var row = Joined(store, chart);
        var settings = PracticeSetting(store);
        Set(row, "PracticeUOM", Json.Get(row, "PracticeUOM")?.DeepClone() ?? Json.Get(settings, "WeightUOM")?.DeepClone() ?? Json.Get(settings, "WeightUOMID")?.DeepClone());
        // SaveAnestheticChartTimeDetails posts the chart's CRI drugs, temperature unit and rows (ChartTimeDetailsList).
        var times = ChartEditorRoutes.TimesOf(store, chart, id);
        Set(row, "Temperature_UOM_ID", Json.Get(times, "TemperatureUOMID")?.DeepClone() ?? Json.Get(settings, "TemperatureUOMID")?.DeepClone());
        foreach (var cri in new[] { "CRI1", "CRI2" })
        {
            Set(row, cri, Json.GetText(ById(store, "Charts/AnestheticChart/drug", Json.GetText(times, cri + "ID")) ?? new JsonObject(), "Name"));
        }
        var rows = (Json.Get(times, "ChartTimeDetailsList") as JsonArray)?.DeepClone() as JsonArray ?? new JsonArray();
        // The report reads each row's Time as "MM-dd-yyyy HH:mm:ss"; the grid starts at the induction, the first time kept
        // when the chart names none.
        var first = DateTime.MaxValue;
        foreach (var time in rows.OfType<JsonObject>())
        {
            if (Date(Json.GetText(time, "Time")) is DateTime at)
            {
                Json.Set(time, "Time", at.ToString("MM-dd-yyyy HH:mm:ss", CultureInfo.InvariantCulture));
                first = at < first ? at : first;
            }
        }
        if (first != DateTime.MaxValue)
        {
            Set(row, "InductionTime", Json.Get(row, "InductionTime")?.DeepClone() ?? first.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture));
        }
        return new JsonObject { ["AnestheticMonitoring"] = new JsonArray(row), ["AnaestheticChartTimeDetail"] = rows };
    }

    /// <summary>GenerateDentalChartReport (DentalChartReportProxy): a plain PDF of the chart's report data, kept for its chart.</summary>
    private static JsonNode GenerateDentalReport(DataStore store, ApiRequest request)
    {
        var chartId = request.Param("ChartID");
        if (DentalReport(store, chartId, true) is not JsonObject proxy)
        {
            return Answers.Failed(404, "Fail");
        }
        var row = (JsonObject)((JsonArray)proxy["Dental"])[0];
        var lines = new List<string>();
        foreach (var field in new[] { "PatientName", "PatientCode", "ClientName", "VetName", "PracticeName", "Date", "Occlusion", "WorstPDScore", "CrownHeight" })
        {
            lines.Add($"{field}: {Json.GetText(row, field)}");
        }
        lines.Add($"Notes: {request.Param("Notes") ?? Json.GetText(Json.Get(row, "NotesDetail") as JsonObject ?? new JsonObject(), "Notes")}");
        lines.AddRange(((JsonArray)proxy["PALPPD"]).OfType<JsonObject>().Select(p => "Tooth " + string.Join(" ", p.Select(f => $"{f.Key}={Json.Text(f.Value)}"))));
        lines.AddRange(((JsonArray)proxy["Diagnosis"]).Select(d => "Diagnosis " + Json.Text(d)));
        lines.AddRange(((JsonArray)proxy["Procedure"]).Select(p => "Procedure " + Json.Text(p)));
        lines.Add(request.Param("PdfSignatureBy") ?? "");

        var path = NewReportFile(".pdf");
        File.WriteAllBytes(path, PlainPdf("Dental Chart", lines));
        var kept = Keep(store, chartId, Json.GetText(row, "PatientID"), "DentalChart", "DentalChart.pdf", path);
        return Answers.Ok(Json.GetText(kept, "ID"));
    }

    /// <summary>UploadPatientReport (PatientReportProxy: PatientID, ChartID, Type, Files): the files are kept, each as the report of ChartID.</summary>
    private static JsonNode UploadReport(ApiRequest request, DataStore store, FileStore files)
    {
        var results = files.SaveAsync(request, store).GetAwaiter().GetResult();
        return store.Use(s =>
        {
            foreach (var result in results.OfType<JsonObject>())
            {
                Keep(s, request.Param("ChartID"), request.Param("PatientID"), request.Param("Type"), Json.GetText(result, "FileName"), files.PathOf(Json.GetText(result, "Name")));
            }
            return results;
        }, changes: true);
    }

    /// <summary>Keeps the report file (at path) as the report of the record.</summary>
    private static JsonObject Keep(DataStore store, string recordId, string patientId, string type, string fileName, string path)
    {
        var report = new JsonObject
        {
            ["RecordID"] = recordId,
            ["PatientID"] = patientId,
            ["RecordType"] = type,
            ["FileName"] = fileName,
            ["Path"] = path,
            ["CreatedDate"] = DateTime.Now.ToString("o"),
        };
        DataStore.AssignKey(report, "signpdfreport", store.Collection(Reports, true));
        store.Collection(Reports, true).Add(report);
        return report;
    }

    /// <summary>
    /// Common/ContentDownload/DownloadSignPdfReport (DownloadFileProxy: RecordID, PatientID, RecordType):
    /// the newest report kept for RecordID; GetAuditlogFile?id=&lt;patient&gt;: the newest report kept for the
    /// patient (ApiHandler sends either in a zip); null for any other download.
    /// </summary>
    public static (string Path, string FileName, string ContentType)? SignedReport(ApiRequest request, DataStore store)
    {
        var key = string.Equals(request.Action, "DownloadSignPdfReport", StringComparison.OrdinalIgnoreCase) ? "RecordID"
            : string.Equals(request.Action, "GetAuditlogFile", StringComparison.OrdinalIgnoreCase) ? "PatientID" : null;
        if (key == null)
        {
            return null;
        }
        var report = store.Use(s => Records(s, Reports).Where(r => Json.Same(Json.GetText(r, key), request.Param(key, "id")))
            .OrderBy(r => Json.GetText(r, "CreatedDate"), StringComparer.Ordinal).LastOrDefault()?.DeepClone() as JsonObject, changes: false);
        var path = report == null ? null : Json.GetText(report, "Path");
        return path == null || !File.Exists(path) ? null : (path, Json.GetText(report, "FileName") ?? "Report.pdf", "application/pdf");
    }

    /// <summary>A new file's path in the folder the report PDFs are written to.</summary>
    private static string NewReportFile(string extension)
    {
        var folder = Path.Combine(Path.GetTempPath(), "PortalApi-reports");
        Directory.CreateDirectory(folder);
        return Path.Combine(folder, Guid.NewGuid().ToString("N") + extension);
    }

    /// <summary>A plain PDF: the title and one line of text a row (Helvetica, 50 lines a page).</summary>
    private static byte[] PlainPdf(string title, List<string> lines)
    {
        var pages = lines.Prepend(title).Chunk(50).ToList();
        var objects = new List<string> { "<< /Type /Catalog /Pages 2 0 R >>", null, "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>" };
        var kids = new List<int>();
        foreach (var page in pages)
        {
            var text = new StringBuilder("BT /F1 10 Tf 40 800 Td 14 TL\n");
            foreach (var line in page)
            {
                var ascii = new string((line ?? "").Select(c => c < 32 || c > 126 ? ' ' : c).ToArray());
                text.Append('(').Append(ascii.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") Tj T*\n");
            }
            text.Append("ET");
            objects.Add($"<< /Length {text.Length} >>\nstream\n{text}\nendstream");
            objects.Add($"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents {objects.Count} 0 R >>");
            kids.Add(objects.Count);
        }
        objects[1] = $"<< /Type /Pages /Kids [{string.Join(" ", kids.Select(k => $"{k} 0 R"))}] /Count {kids.Count} >>";

        var pdf = new StringBuilder("%PDF-1.4\n");
        var offsets = new List<int>();
        for (int i = 0; i < objects.Count; i++)
        {
            offsets.Add(pdf.Length);
            pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
        }
        int xref = pdf.Length;
        pdf.Append($"xref\n0 {objects.Count + 1}\n0000000000 65535 f \n");
        offsets.ForEach(o => pdf.Append($"{o:D10} 00000 n \n"));
        pdf.Append($"trailer\n<< /Size {objects.Count + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
        return Encoding.ASCII.GetBytes(pdf.ToString());
    }
}
