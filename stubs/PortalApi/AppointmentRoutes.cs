// Stand-in for the practice's web API: the calendar's appointments (Patient/Appointment). A date range answers the
// appointments that start in it, with their patient's and owner's names; a slot update moves one appointment to the
// start and end the calendar sends, written in the practice's date format with a 12-hour time ("MM/dd/yyyy h:mm:ss tt").
using System.Globalization;
using System.Text.Json.Nodes;
using static PortalApi.Kept;

namespace PortalApi;

public sealed class AppointmentRoutes : IRouteSet
{
    private const string Appointments = "Patient/Appointment/appointment";

    public void Register(Dictionary<string, RouteAnswer> routes)
    {
        routes["Patient/Appointment/GetAppointmentsForDateRange"] = (request, store, files) => store.Use(s => InRange(s, request), changes: false);
        routes["Patient/Appointment/UpdateAppointmentSlot"] = (request, store, files) => store.Use(s => MoveToSlot(s, request), changes: true);
    }

    private static JsonArray InRange(DataStore store, ApiRequest request)
    {
        DateTime from = Date(request.Param("startDate")) ?? DateTime.MinValue, to = Date(request.Param("endDate")) ?? DateTime.MaxValue;
        var found = Records(store, Appointments)
            .Select(r => (Record: r, Start: Date(Json.GetText(r, "StartTime")) ?? DateTime.MinValue))
            .Where(a => a.Start >= from && a.Start < to)
            .OrderBy(a => a.Start)
            .Select(a =>
            {
                var copy = (JsonObject)a.Record.DeepClone();
                Json.Set(copy, "PatientName", PatientName(ById(store, Patients, Json.GetText(a.Record, "PatientID"))));
                if (ById(store, Clients, Json.GetText(a.Record, "ClientID")) is JsonObject owner)
                {
                    Json.Set(copy, "ClientName", PersonName(owner) ?? "");
                }
                return (JsonNode)copy;
            });
        return new JsonArray(found.ToArray());
    }

    private static JsonObject MoveToSlot(DataStore store, ApiRequest request)
    {
        var appointment = ById(store, Appointments, request.Param("appointmentId"));
        var format = Json.GetText(PracticeSetting(store), "DateFormat") ?? "MM/dd/yyyy";
        DateTime? start = Slot(request.Param("startTime"), format), end = Slot(request.Param("endTime"), format);
        if (appointment == null || start == null || end == null)
        {
            return Answers.Failed(404, "NotFound");
        }
        Json.Set(appointment, "StartTime", start.Value.ToString("yyyy-MM-ddTHH:mm:ss"));
        Json.Set(appointment, "EndTime", end.Value.ToString("yyyy-MM-ddTHH:mm:ss"));
        Json.Set(appointment, "Date", start.Value.Date.ToString("yyyy-MM-ddTHH:mm:ss"));
        Json.Set(appointment, "ModifiedBy", request.Param("modifiedById"));
        Json.Set(appointment, "ModifiedDate", Json.Now());
        return Answers.Ok(Json.Get(appointment, "ID")?.DeepClone());
    }

    private static DateTime? Slot(string text, string dateFormat)
    {
        return DateTime.TryParseExact(text, dateFormat + " h:mm:ss tt", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date) ? date : Date(text);
    }
}
