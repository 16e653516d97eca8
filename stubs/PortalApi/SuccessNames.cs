// Stand-in for the practice's web API: the success message of the routes whose callers read the
// outcome back from Message by name (Enum.TryParse(response.Message, out ResponseProxyStatus s);
// switch (s) ...) and look for a name other than "Success". Every other route answers "Success";
// a failed call keeps its own message, and Status stays true or false as the call went.
using System.Text.Json.Nodes;

namespace PortalApi;

public static class SuccessNames
{
    // module/controller/action -> (message when the call kept a new record, message otherwise).
    private static readonly Dictionary<string, (string Inserted, string Otherwise)> ByRoute = new(StringComparer.OrdinalIgnoreCase)
    {
        // AddCaseSummaryViewModel: INSERT_SUCCESS takes the new note's id from Data.
        ["Notes/Notes/SaveNotes"] = ("INSERT_SUCCESS", "UPDATE_SUCCESS"),
        // PracticeUsersViewModel.
        ["User/User/SaveUser"] = ("SaveDone", "SaveDone"),
        // ReferralViewModel: a delete and an (in)activation both answer Deleted.
        ["Doctor/Doctor/DeleteVet"] = ("Deleted", "Deleted"),
        ["Doctor/Doctor/ActiveInActiveVet"] = ("Deleted", "Deleted"),
        // PreInstallerViewModel: lock reset, calculator file reset, practice configuration.
        ["Common/Settings/GetUnlockRecord"] = ("OK", "OK"),
        ["Common/Settings/MovedExcelFile"] = ("OK", "OK"),
        ["Common/Settings/SavePracticeConfiguration"] = ("OK", "OK"),
        // MedicalHistoryViewModel.DeleteDentalChart and .DeleteBoneAnesthetic: chart deletes.
        ["Charts/BoneSoftTissueChart/DeleteBoneSoftTissue"] = ("OK", "OK"),
        ["Charts/AnestheticChart/DeleteAnestheticChart"] = ("OK", "OK"),
        ["Charts/DentalChart/DeleteDentalChart"] = ("OK", "OK"),
        // CustomDragDropBehavior: a moved appointment.
        ["Patient/Appointment/UpdateAppointmentSlot"] = ("Ok", "Ok"),
        // RolePermissionViewModel.
        ["ScreenRolePermission/ScreenRolePermission/DeleteRolePermission"] = ("SUCCESSFUL", "SUCCESSFUL"),
        // _ImportClientPatient.
        ["Common/ImportData/SaveImproMedLoginDetails"] = ("StatusSuccess", "StatusSuccess"),
    };

    /// <summary>
    /// Gives a successful answer of a listed route the message its callers look for; an answer
    /// already named (or not a success) is left as it is.
    /// </summary>
    public static T Apply<T>(ApiRequest request, T answer, bool inserted = false) where T : JsonNode
    {
        if (answer is JsonObject envelope
            && ByRoute.TryGetValue(request.Route, out var names)
            && envelope["Status"] is JsonValue status && status.TryGetValue<bool>(out var ok) && ok
            && Json.Text(envelope["Message"]) == "Success")
        {
            envelope["Message"] = inserted ? names.Inserted : names.Otherwise;
        }
        return answer;
    }
}
