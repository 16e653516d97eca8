// Stand-in for the practice's web API: the administration screens' routes whose answers the
// generic rules can't give: My Account's name save, the practice users (roles with their bit,
// a unique e-mail, active/inactive lists), the role permission rows, the practice list, the
// practice's settings read by its ID and the users holding a record's lock.
using System.Text.Json.Nodes;

namespace PortalApi;

public sealed class AdminRoutes : IRouteSet
{
    private const string Roles = "Common/Master/role";

    public void Register(Dictionary<string, RouteAnswer> routes)
    {
        routes["User/User/UpdateUserName"] = (request, store, files) => store.Use(s => UpdateUserName(s, request), changes: true);
        routes["User/User/SaveUser"] = (request, store, files) => store.Use(s => SaveUser(s, request), changes: true);
        routes["User/User/GetAllUsers"] = (request, store, files) => store.Use(s => Users(s, request.Param("isInActive"), null), changes: false);
        routes["User/User/SearchUser"] = (request, store, files) => store.Use(s => Users(s, request.Param("IsActive"), request.Param("SearchTerm")), changes: false);
        routes["User/User/VetDeactivation"] = (request, store, files) => store.Use(s => Activate(s, request), changes: true);
        routes["Common/Master/GetRolesForPracticeUsers"] = (request, store, files) => store.Use(s => RoleList(s, byBit: false), changes: false);
        routes["ScreenRolePermission/ScreenRolePermission/GetRolesForPracticeUsers"] = (request, store, files) => store.Use(s => RoleList(s, byBit: true), changes: false);
        routes["ScreenRolePermission/ScreenRolePermission/GetRoleScreenPermissionByRoleId"] = (request, store, files) => store.Use(s => Permissions(s, request), changes: true);
        routes["ScreenRolePermission/ScreenRolePermission/SaveScreenRolePermissionList"] = (request, store, files) => store.Use(s => SavePermissions(s, request), changes: true);
        routes["ScreenRolePermission/ScreenRolePermission/DeleteRolePermission"] = (request, store, files) => store.Use(s => DeletePermission(s, request), changes: true);
        routes["Admin/Practice/GetPracticeList"] = (request, store, files) => store.Use(s => Practices(s, request.Param("searchText")), changes: false);
        // The client sends the practice's ID as clientUserId.
        routes["Common/Settings/GetPracticeSettings"] = (request, store, files) => store.Use(s => Kept.PracticeSetting(s) is var setting
            && Json.Same(Json.GetText(setting, "PracticeID"), request.Param("clientUserId", "practiceId")) ? setting.DeepClone() : null, changes: false);
        routes["Common/RecordModified_UserDetail/GetUserDetailByUserIDandRecordID"] = (request, store, files) => store.Use(s => LockHolders(s, request), changes: false);
    }

    private static List<JsonObject> UserList(DataStore store) => store.Collection(SignIn.Users, true);

    private static JsonObject UserById(DataStore store, string id) => Kept.ById(store, SignIn.Users, id);

    /// <summary>My Account: the user's title, names and theme; nothing else of the posted model.</summary>
    private static JsonObject UpdateUserName(DataStore store, ApiRequest request)
    {
        var user = UserById(store, request.Param("ID"));
        if (user == null || request.Body is not JsonObject body)
        {
            return Answers.Failed(404);
        }
        foreach (var field in new[] { "Title", "FirstName", "LastName", "Theme" })
        {
            if (Json.Get(body, field) is JsonNode value)
            {
                Json.Set(user, field, value.DeepClone());
            }
        }
        Json.Set(user, "ModifiedDate", Json.Now());
        return Answers.Ok(Json.GetText(user, "ID"));
    }

    /// <summary>A practice user: a new one, or the posted values that are set merged into the stored
    /// one (an edit without a new password keeps the stored one). An e-mail another user has is refused.</summary>
    private static JsonObject SaveUser(DataStore store, ApiRequest request)
    {
        if (request.Body is not JsonObject body)
        {
            return Answers.Failed(400, "InvalidInput");
        }
        var id = Json.GetText(body, "ID");
        var email = Json.GetText(body, "Email")?.Trim();
        if (UserList(store).Any(u => !Json.Same(Json.GetText(u, "ID"), id)
                                     && string.Equals(Json.GetText(u, "Email")?.Trim(), email, StringComparison.OrdinalIgnoreCase)))
        {
            return Answers.Response(Answers.Fail, 200, message: "EmailAlreadyExist", status: false);
        }
        var user = Json.IsEmpty(id) ? null : UserById(store, id);
        if (user == null)
        {
            user = new JsonObject();
            ApiHandler.Merge(user, body, null);
            Json.Set(user, "ID", Guid.NewGuid().ToString());
            Json.Set(user, "CreatedDate", Json.Now());
            UserList(store).Add(user);
        }
        else
        {
            ApiHandler.Merge(user, body, "ID");
            Json.Set(user, "ModifiedDate", Json.Now());
        }
        return Answers.Ok(Json.GetText(user, "ID"));
    }

    /// <summary>The practice's users, active or (when the flag is true) inactive, matching the search text.</summary>
    private static JsonArray Users(DataStore store, string inactiveFlag, string searchTerm)
    {
        bool inactive = string.Equals(inactiveFlag, "true", StringComparison.OrdinalIgnoreCase);
        var users = UserList(store)
            .Where(u => (Json.GetText(u, "IsActive") == "false") == inactive && Json.GetText(u, "IsDeleted") != "true")
            .Where(u => string.IsNullOrWhiteSpace(searchTerm)
                        || new[] { "FirstName", "LastName", "Email" }.Any(f => Json.GetText(u, f)?.Contains(searchTerm.Trim(), StringComparison.OrdinalIgnoreCase) == true))
            .Select(u =>
            {
                var copy = (JsonObject)u.DeepClone();
                copy.Remove("Password");
                return (JsonNode)copy;
            });
        return new JsonArray(users.ToArray());
    }

    /// <summary>VetDeactivation (InputParamsUser): a user shown as inactive is activated, an active one deactivated.</summary>
    private static JsonObject Activate(DataStore store, ApiRequest request)
    {
        var user = UserById(store, request.Param("UserId"));
        if (user == null)
        {
            return Answers.Failed(404);
        }
        Json.Set(user, "IsActive", string.Equals(request.Param("IsInActive"), "true", StringComparison.OrdinalIgnoreCase));
        return Answers.Ok(Json.GetText(user, "ID"));
    }

    /// <summary>The roles as CommonIdModel: Name, the role's bit in Text (the seed's ID) and, as ID, the
    /// bit (role permissions) or the bit's place counted from 1 (practice users: bit 2^(ID-1)).</summary>
    private static JsonArray RoleList(DataStore store, bool byBit)
    {
        return new JsonArray(store.Collection(Roles, true).Select(r => (JsonNode)new JsonObject
        {
            ["ID"] = byBit ? r["ID"]?.DeepClone() : System.Numerics.BitOperations.Log2((uint)int.Parse(Json.GetText(r, "ID"))) + 1,
            ["Name"] = Json.GetText(r, "Name"),
            ["Text"] = Json.GetText(r, "ID"),
        }).ToArray());
    }

    /// <summary>The screen rights of the roles whose bits RoleId holds, each with its PermissionID
    /// (given once, and kept) and the screen's name as shown ("_ListPracticeUsers": "Practice Users").</summary>
    private static JsonArray Permissions(DataStore store, ApiRequest request)
    {
        int roles = int.TryParse(request.Param("RoleId"), out var value) ? value : 0;
        var rows = store.Collection(SignIn.Permissions, true)
            .Where(p => int.TryParse(Json.GetText(p, "RoleBitValue"), out var bit) && (bit & roles) != 0);
        var answer = new JsonArray();
        foreach (var row in rows)
        {
            if (Json.IsEmpty(Json.GetText(row, "PermissionID")))
            {
                Json.Set(row, "PermissionID", Guid.NewGuid().ToString());
            }
            var copy = (JsonObject)row.DeepClone();
            Json.Set(copy, "Scree_ID", Json.Get(row, "ID")?.DeepClone());
            Json.Set(copy, "DisplayName", Json.GetText(row, "DisplayName") ?? DisplayName(Json.GetText(row, "ScreenName") ?? ""));
            answer.Add(copy);
        }
        return answer;
    }

    private static string DisplayName(string screenName)
    {
        var name = screenName.TrimStart('_');
        name = name.StartsWith("List") && name.Length > 4 && char.IsUpper(name[4]) ? name[4..] : name;
        return System.Text.RegularExpressions.Regex.Replace(name, "(?<=[a-z])(?=[A-Z])", " ");
    }

    /// <summary>SaveScreenRolePermissionList: each row's rights go into the stored row of its PermissionID.</summary>
    private static JsonObject SavePermissions(DataStore store, ApiRequest request)
    {
        if (request.Body is not JsonArray posted)
        {
            return Answers.Failed(400, "InvalidInput");
        }
        var rows = store.Collection(SignIn.Permissions, true);
        int saved = 0;
        foreach (var item in posted.OfType<JsonObject>())
        {
            var row = rows.FirstOrDefault(r => Json.Same(Json.GetText(r, "PermissionID"), Json.GetText(item, "PermissionID")));
            if (row == null)
            {
                continue;
            }
            foreach (var field in new[] { "AddRecord", "ViewRecord", "EditRecord", "DeleteRecord", "Report", "RoleAccessValue" })
            {
                Json.Set(row, field, Json.Get(item, field)?.DeepClone());
            }
            saved++;
        }
        return Answers.Response(Answers.Success, 200, recordData: saved, message: "SUCCESSFUL");
    }

    private static JsonObject DeletePermission(DataStore store, ApiRequest request)
    {
        var id = request.Param("RolePermissionId");
        var removed = store.Collection(SignIn.Permissions, true).RemoveAll(r => Json.Same(Json.GetText(r, "PermissionID"), id));
        return removed > 0 ? Answers.Ok(recordData: removed) : Answers.Failed(404, "NO_RECORD");
    }

    /// <summary>Manage Practices: the practices (PracticeModel, with their ContactDetails) whose name holds the search text.</summary>
    private static JsonArray Practices(DataStore store, string searchText)
    {
        var practices = store.Collection(SignIn.Practices, true)
            .Where(p => string.IsNullOrWhiteSpace(searchText) || Json.GetText(p, "Name")?.Contains(searchText.Trim(), StringComparison.OrdinalIgnoreCase) == true)
            .Select(p =>
            {
                var copy = (JsonObject)p.DeepClone();
                Json.Set(copy, "ContactDetails", Json.Get(p, "ContactDetails")?.DeepClone() ?? new JsonObject());
                return (JsonNode)copy;
            });
        return new JsonArray(practices.ToArray());
    }

    /// <summary>The locks other users hold on the record (opened and not yet left), with their names.</summary>
    private static JsonArray LockHolders(DataStore store, ApiRequest request)
    {
        var recordId = request.Param("recordID");
        var userId = request.Param("userID");
        var held = store.Find(request, "recordmodified").Where(l => Json.Same(Json.GetText(l, "RecordID"), recordId) && !Json.Same(Json.GetText(l, "UserID"), userId)
                        && Json.GetText(l, "Status") != "ViewUnLoaded");
        var answer = new JsonArray();
        foreach (var row in held)
        {
            var copy = (JsonObject)row.DeepClone();
            var user = UserById(store, Json.GetText(row, "UserID"));
            if (user != null)
            {
                Json.Set(copy, "UserName", Kept.PersonName(user, true) ?? "");
            }
            answer.Add(copy);
        }
        return answer;
    }
}
