// Stand-in for the practice's web API: the import of clients and patients (Common/ImportData/
// GenericImport, called by ImportViewModel and ImproMedClient). A file import reads the file the
// screen uploaded (ImportSheet names it): Avimark as CSV, Cornerstone as an Excel sheet (.xls). Its
// first row names the template's columns; each further row gives one patient and its client, kept
// where the owner and patient lists read them. The answer is an ImportResults: its status, and the
// rows that were not imported (a header row numbered -1, then each failed row with its reason).
// The ImproMed database is an outside SQL Server that this stand-in cannot reach: its setup call is
// answered as a failed connection.
using System.Globalization;
using System.Text;
using System.Text.Json.Nodes;
using ExcelDataReader;

namespace PortalApi;

public sealed class ImportRoutes : IRouteSet
{
    // The columns of each template, as the screen's error grids name them (_ImportClientPatient.xaml):
    // client first name, client last name, patient name, phone, e-mail, address, city, state, postal code.
    private static readonly Dictionary<string, string[]> Templates = new(StringComparer.OrdinalIgnoreCase)
    {
        ["Avimark"] = ["ClientName", "ClientName2", "PatientName", "Phone", "EmailAddress", "Address", "CityName", "StateName", "PostalCodeName"],
        ["Cornerstone"] = ["ClientName", "ClientName2", "PatientName", "PhoneName", "EmailName", "Address", "CityName", "StateName", "PostalCodeName"],
    };

    // EVVETIA.Objects.Constants.ImportType
    private static readonly string[] ImportTypes = ["None", "Avimark", "Cornerstone", "Impromed", "Excel", "QuickBooks"];

    public void Register(Dictionary<string, RouteAnswer> routes)
    {
        routes["Common/ImportData/GenericImport"] = (request, store, files) => store.Use(s => Import(request, s, files), changes: true);
    }

    private static JsonObject Import(ApiRequest request, DataStore store, FileStore files)
    {
        var body = request.Body as JsonObject ?? new JsonObject();
        var typeText = Json.GetText(body, "ImportType") ?? "0";
        var type = int.TryParse(typeText, out var number) && number >= 0 && number < ImportTypes.Length ? ImportTypes[number] : typeText;
        if (Json.Get(body, "ImportDBConnection") is JsonObject)
        {
            return Result("inValidDatabase", "Impromed");
        }
        if (!Templates.TryGetValue(type, out var template))
        {
            return Result("Invalid", type);
        }
        var sheet = Json.Get(body, "ImportSheet") as JsonObject;
        var path = sheet == null ? null : files.PathOf(Json.GetText(sheet, "Name") ?? Json.GetText(sheet, "ServerFilePath"));
        if (path == null)
        {
            return Result("NotFound", type);
        }

        List<string[]> rows;
        try
        {
            rows = type == "Avimark" ? ReadCsv(File.ReadAllText(path)) : ReadSheet(path);
        }
        catch (Exception)
        {
            return Result("inValidDataFormat", type);
        }
        rows = rows.Where(r => r.Any(c => !string.IsNullOrWhiteSpace(c))).ToList();
        if (rows.Count == 0)
        {
            return Result("inValidDataFormat", type);
        }
        var header = rows[0].Reverse().SkipWhile(string.IsNullOrWhiteSpace).Reverse().ToArray();
        if (header.Length != template.Length)
        {
            return Result("PatientPetsDvmClientFailed", type);
        }
        if (header.Where((name, i) => !string.Equals(name.Replace(" ", ""), template[i], StringComparison.OrdinalIgnoreCase)).Any())
        {
            return Result("ImportColumnMisMatch", type);
        }
        if (rows.Count == 1)
        {
            return Result("ImportPetsPetFailed", type);
        }

        var species = Json.GetText(body, "PatientSpeciesType") is "2" or "Feline" ? 2 : 1;
        var errors = new JsonArray();
        var duplicates = new JsonArray();
        var created = new HashSet<string>();
        int imported = 0;
        for (int i = 1; i < rows.Count; i++)
        {
            var cells = Enumerable.Range(0, template.Length).Select(c => c < rows[i].Length ? rows[i][c].Trim() : "").ToArray();
            var error = ImportRow(store, cells, species, created, duplicates);
            if (error == null)
            {
                imported++;
            }
            else
            {
                errors.Add(new JsonObject { ["RowNumber"] = i, ["ErrorDesc"] = error, ["Row"] = Cells(cells) });
            }
        }
        Console.WriteLine($"PortalApi:   -> imported {imported} patient(s), {errors.Count} row(s) refused");
        if (errors.Count > 0)
        {
            // The header names the grid's columns as the screen binds them: the template's names.
            errors.Insert(0, new JsonObject { ["RowNumber"] = -1, ["ErrorDesc"] = null, ["Row"] = Cells(template) });
        }
        var status = errors.Count == 0 ? "Success" : imported == 0 ? "ImportPetsFailed" : "ImportfailedwithValidations";
        var result = Result(status, type);
        result["ErrorRows"] = errors.Count > 0 ? errors : null;
        result["ClientDuplicates"] = duplicates.Count > 0 ? duplicates : null;
        return result;
    }

    /// <summary>Keeps one row's patient (and its client, unless stored already); the reason it can't, or null.</summary>
    private static string ImportRow(DataStore store, string[] cells, int species, HashSet<string> created, JsonArray duplicates)
    {
        string first = cells[0], last = cells[1], patientName = cells[2], phone = cells[3], email = cells[4];
        if (last.Length == 0)
        {
            return "Client Name 2 (last name) is required.";
        }
        if (patientName.Length == 0)
        {
            return "Patient Name is required.";
        }
        if (email.Length > 0 && !email.Contains('@'))
        {
            return "Email Address is not valid.";
        }

        var clients = store.Collection(Kept.Clients, true);
        var patients = store.Collection(Kept.Patients, true);
        var client = clients.FirstOrDefault(c => Equal(Json.GetText(c, "FirstName"), first) && Equal(Json.GetText(c, "LastName"), last)
                                                 && Equal(Json.Get(c, "Contact") is JsonObject contact ? Json.GetText(contact, "Email") : null, email));
        var now = Json.Now();
        if (client == null)
        {
            var contactId = Guid.NewGuid().ToString();
            client = new JsonObject
            {
                ["ID"] = Guid.NewGuid().ToString(),
                ["Title"] = null,
                ["FirstName"] = first,
                ["LastName"] = last,
                ["ContactID"] = contactId,
                ["Contact"] = new JsonObject
                {
                    ["ID"] = contactId, ["Email"] = email, ["PrimaryPhone"] = phone, ["Address1"] = cells[5],
                    ["City"] = cells[6], ["State"] = cells[7], ["Zip"] = cells[8],
                },
                ["IsClientDisplayAlert"] = false,
                ["CreatedDate"] = now,
            };
            clients.Add(client);
            created.Add(Json.GetText(client, "ID"));
        }
        var clientId = Json.GetText(client, "ID");
        // A client that was stored before this import is named among its duplicates, once.
        if (created.Add(clientId))
        {
            duplicates.Add(client.DeepClone());
        }

        if (patients.Any(p => Json.Same(Json.GetText(p, "ClientID"), clientId) && Equal(Json.GetText(p, "PatientName"), patientName)))
        {
            return "The client already has a patient of this name.";
        }
        patients.Add(new JsonObject
        {
            ["ID"] = Guid.NewGuid().ToString(),
            ["PatientName"] = patientName,
            ["SpeciesID"] = species,
            ["Species"] = species == 2 ? "Feline" : "Canine",
            ["ClientID"] = clientId,
            ["ClientName"] = $"{first} {last}".Trim(),
            ["ClientLastName"] = last,
            ["ClientSurName"] = last,
            ["ClientEmail"] = email,
            ["ClientAddress1"] = cells[5],
            ["PhoneNumber"] = phone,
            ["CreatedDate"] = now,
        });
        return null;
    }

    private static JsonObject Result(string status, string type) => new() { ["ImportType"] = type, ["Status"] = status };

    private static JsonArray Cells(IEnumerable<string> cells) => new(cells.Select(c => (JsonNode)JsonValue.Create(c)).ToArray());

    private static bool Equal(string a, string b) => string.Equals(a ?? "", b ?? "", StringComparison.OrdinalIgnoreCase);

    /// <summary>The rows of a CSV text: fields split by commas, quoted fields may hold commas, quotes ("") and line breaks.</summary>
    private static List<string[]> ReadCsv(string text)
    {
        var rows = new List<string[]>();
        var row = new List<string>();
        var field = new StringBuilder();
        bool quoted = false;
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (quoted)
            {
                if (c == '"' && i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i++; }
                else if (c == '"') { quoted = false; }
                else { field.Append(c); }
            }
            else if (c == '"') { quoted = true; }
            else if (c == ',') { row.Add(field.ToString()); field.Clear(); }
            else if (c == '\n' || c == '\r')
            {
                if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') { i++; }
                row.Add(field.ToString()); field.Clear();
                rows.Add(row.ToArray()); row.Clear();
            }
            else { field.Append(c); }
        }
        if (quoted)
        {
            throw new InvalidDataException("An unclosed quote");
        }
        if (field.Length > 0 || row.Count > 0)
        {
            row.Add(field.ToString());
            rows.Add(row.ToArray());
        }
        return rows;
    }

    /// <summary>The rows of the first sheet of an Excel file (.xls or .xlsx), as text.</summary>
    private static List<string[]> ReadSheet(string path)
    {
        // Excel 97-2003 files name their text's code page; .NET reads those only with this provider.
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        var rows = new List<string[]>();
        using var stream = File.OpenRead(path);
        using var reader = ExcelReaderFactory.CreateReader(stream);
        while (reader.Read())
        {
            rows.Add(Enumerable.Range(0, reader.FieldCount).Select(i => Convert.ToString(reader.GetValue(i), CultureInfo.InvariantCulture) ?? "").ToArray());
        }
        return rows;
    }
}
