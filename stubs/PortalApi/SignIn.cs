// Stand-in for the practice's web API: sign-in and passwords, checked against the users the store
// keeps (seeded from seed.json, collection "User/User/user"). The client sends the password already
// hashed (EVVETIAHelper.GetMD5HashData: MD5 of the text, as hex), and the seed stores it the same
// way; hashes are compared without regard to case. The practice a user belongs to (collection
// "Admin/Practice/practice") supplies the subscription fields of the logon answer: it is not paid
// for (Active_Subscriber false, Term 0), and its free-trial window runs from its TrialStartDate
// for FreeTrialLength days; the seed's trial is over, and a practice without a TrialStartDate (or a
// practice no longer kept) has no trial: sign-in never starts one, and no save sets those fields.
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

namespace PortalApi;

public sealed class SignIn
{
    public const string Users = "User/User/user";
    public const string Practices = "Admin/Practice/practice";
    public const string Outbox = "Common/Email/emailer";
    public const string Permissions = "ScreenRolePermission/ScreenRolePermission/screenrolepermission";

    private readonly DataStore _store;

    public SignIn(DataStore store)
    {
        _store = store;
    }

    private int Code(string name, int fallback) => _store.AuthStatus.TryGetValue(name, out var code) ? code : fallback;

    /// <summary>User/Auth/AuthenticateUser: LogonProxy in, LogonResponseProxy (Response, User) out.</summary>
    public JsonObject Authenticate(ApiRequest request)
    {
        var email = request.Param("Email", "email", "userName");
        var password = request.Param("Password", "password");

        return _store.Use(store =>
        {
            var user = FindUser(store, email, null);
            if (user == null || string.IsNullOrEmpty(password)
                || !string.Equals(Json.GetText(user, "Password"), password, StringComparison.OrdinalIgnoreCase))
            {
                return Logon(Answers.Response(Code("DoesNotExist", 6), 401, message: "DoesNotExist", status: false), null);
            }
            if (Json.GetText(user, "IsActive") == "false" || Json.GetText(user, "IsDeleted") == "true")
            {
                return Logon(Answers.Response(Code("NotAllowed", 4), 403, message: "NotAllowed", status: false), null);
            }

            var practice = PracticeOf(store, user);
            var model = (JsonObject)user.DeepClone();
            // A user whose practice is no longer kept (deleted) signs in as one of a practice without a trial: expired.
            AddPractice(model, practice ?? new JsonObject { ["ID"] = Json.Get(user, "PracticeID")?.DeepClone() });
            Json.Set(model, "Permissions", PermissionsOf(store, user));
            Json.Set(model, "FullName", $"{Json.GetText(user, "FirstName")} {Json.GetText(user, "LastName")}".Trim());
            return Logon(Answers.Response(Code("Success", 0), 200, message: "Success", status: true), model);
        }, changes: true);
    }

    /// <summary>User/Auth/AuthenticateSubDomain: is this subdomain a practice here?</summary>
    public JsonObject AuthenticateSubDomain(ApiRequest request)
    {
        var subdomain = request.Param("subDomain", "subdomain", "SubDomainName", "name", "id") ?? request.SubDomain;
        return _store.Use(store =>
        {
            var practice = FindPractice(store, subdomain);
            if (practice == null)
            {
                return Answers.Failed(404, "Fail");
            }
            if (Json.GetText(practice, "IsSuspended") == "true")
            {
                return Answers.Response(Answers.PracticeSuspended, 403);
            }
            return Answers.Ok(new JsonObject
            {
                ["ID"] = practice["ID"]?.DeepClone(),
                ["MasterPracticeID"] = Json.Get(practice, "MasterPracticeID")?.DeepClone(),
                ["Name"] = Json.GetText(practice, "Name"),
                ["SubDomain"] = Json.GetText(practice, "SubDomain"),
            });
        }, changes: false);
    }

    /// <summary>ResetPassword and ForgotPassword (LogonProxy: Email): true when the address is a user's;
    /// the mail goes to the outbox. ResetPassword keeps a new password sent with it; ForgotPassword
    /// (newPassword) gives the user a new password, whose hash replaces the old one and which the mail carries.</summary>
    public bool SendPasswordMail(ApiRequest request, string subject, bool newPassword = false)
    {
        var email = request.Param("Email", "email");
        return _store.Use(store =>
        {
            var user = FindUser(store, email, null);
            if (user == null)
            {
                return false;
            }
            // My Account's Set Password sends the new password as text: it is kept as its hash.
            var password = newPassword ? Convert.ToHexString(RandomNumberGenerator.GetBytes(5)).ToLowerInvariant() : request.Param("PlaneTextPassword");
            if (password != null)
            {
                Json.Set(user, "Password", Hash(password));
            }
            var mail = new JsonObject
            {
                ["To"] = Json.GetText(user, "Email"),
                ["Subject"] = subject,
                ["Body"] = newPassword ? $"Your EVVETIA password has been reset. Your new password is {password}" : null,
                ["Route"] = request.Route,
                ["CreatedDate"] = Json.Now(),
            };
            DataStore.AssignKey(mail, "emailer", store.Collection(Outbox, true));
            store.Collection(Outbox, true).Add(mail);
            return true;
        }, changes: true);
    }

    /// <summary>A password as the client sends it: MD5 of the text, as hex.</summary>
    private static string Hash(string text) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();

    /// <summary>User/User/ChangePassword: LogonProxy (UserID or Email, hashed Password) in, true/false out.</summary>
    public bool ChangePassword(ApiRequest request)
    {
        var userId = request.Param("UserID", "userId", "ID");
        var email = request.Param("Email", "email");
        var password = request.Param("Password");
        if (string.IsNullOrEmpty(password))
        {
            return false;
        }
        return _store.Use(store =>
        {
            var user = FindUser(store, email, userId);
            if (user == null)
            {
                return false;
            }
            Json.Set(user, "Password", password);
            return true;
        }, changes: true);
    }

    private static JsonObject FindUser(DataStore store, string email, string id)
    {
        var users = store.Collection(Users, false) ?? new List<JsonObject>();
        if (!Json.IsEmpty(id))
        {
            var byId = users.FirstOrDefault(u => Json.Same(Json.GetText(u, "ID"), id));
            if (byId != null)
            {
                return byId;
            }
        }
        if (string.IsNullOrWhiteSpace(email))
        {
            return null;
        }
        return users.FirstOrDefault(u => string.Equals(Json.GetText(u, "Email")?.Trim(), email.Trim(), StringComparison.OrdinalIgnoreCase));
    }

    private static JsonObject PracticeOf(DataStore store, JsonObject user) => Kept.ById(store, Practices, Json.GetText(user, "PracticeID"));

    /// <summary>The screen permissions of the user's roles: each record holds one role bit of RoleBitValue.</summary>
    private static JsonArray PermissionsOf(DataStore store, JsonObject user)
    {
        int roles = int.TryParse(Json.GetText(user, "RoleBitValue"), out var value) ? value : 0;
        var granted = (store.Collection(Permissions, false) ?? new List<JsonObject>())
            .Where(p => int.TryParse(Json.GetText(p, "RoleBitValue"), out var bit) && (bit & roles) != 0)
            .Select(p => (JsonNode)p.DeepClone());
        return new JsonArray(granted.ToArray());
    }

    private static JsonObject FindPractice(DataStore store, string subdomain)
    {
        if (string.IsNullOrWhiteSpace(subdomain))
        {
            return null;
        }
        // "demo", "demo.example.org" and "http://demo.example.org" all name the subdomain "demo".
        var name = subdomain.Replace("https://", "").Replace("http://", "").Split('.', '/')[0];
        return (store.Collection(Practices, false) ?? new List<JsonObject>())
            .FirstOrDefault(p => string.Equals(Json.GetText(p, "SubDomain"), name, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>The practice's part of the logon answer (LogonModel's subscription and practice fields).</summary>
    private static void AddPractice(JsonObject model, JsonObject practice)
    {
        var today = DateTime.Today;
        var hasTrial = DateTime.TryParse(Json.GetText(practice, "TrialStartDate"), CultureInfo.InvariantCulture, DateTimeStyles.None, out var trialStart);
        if (!hasTrial)
        {
            trialStart = today;
        }
        int trialDays = int.TryParse(Json.GetText(practice, "FreeTrialLength"), out var days) ? days : 0;
        var endDate = trialStart.AddDays(trialDays);
        string Date(DateTime d) => d.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);

        Json.Set(model, "PracticeID", practice["ID"]?.DeepClone());
        // The practice's Guid is PracticeID; its number in the subscription records is SubscriptionPracticeID.
        Json.Set(model, "SubscriptionPracticeID", Json.Get(practice, "MasterPracticeID")?.DeepClone() ?? 0);
        // A practice of no type is of type 0: sign-in reads the type as a number.
        Json.Set(model, "PracticeTypeID", Json.Get(practice, "PracticeTypeID")?.DeepClone() ?? 0);
        Json.Set(model, "PracticeName", Json.GetText(practice, "Name"));
        Json.Set(model, "PracticeSubDomain", Json.GetText(practice, "SubDomain"));
        foreach (var field in new[]
                 {
                     "MonthlyRate", "QuarterlyRate", "AnnualRate", "AnnualRateDiscountFirstYear",
                     "Annual_Support_Fee", "Annual_Support_Fee_DiscountFirstYear", "Device_Hourly_Support_Fee",
                     "IsAnnualDiscountFirstYearApply", "AnnualRateRemoteLicenses", "MonthlyRateRemoteLicenses",
                     "FreeTrialLength", "IsSuspended", "Is_Revoked", "Subscription_Cancelled", "IsResearch", "WeightUOMID",
                 })
        {
            if (Json.Get(practice, field) is JsonNode value)
            {
                Json.Set(model, field, value.DeepClone());
            }
        }

        // Not paid for: no subscriber, no paid term, no remote-user licences.
        Json.Set(model, "Active_Subscriber", false);
        Json.Set(model, "Term", 0);
        Json.Set(model, "NoOfActiveRemoteUsers", 0);
        Json.Set(model, "SubscriptionStartDate", Date(trialStart));
        Json.Set(model, "SubscriptionStartDateForFirstYear", Date(trialStart));
        Json.Set(model, "EndDate", Date(endDate));
        Json.Set(model, "IsExpired", !hasTrial || today > endDate);
        // Same install and release date: no newer version to offer.
        Json.Set(model, "InstallDate", Date(trialStart));
        Json.Set(model, "ReleaseDate", Date(trialStart));
        Json.Set(model, "DownloadLink", null);
    }

    private static JsonObject Logon(JsonObject response, JsonObject user) => new()
    {
        ["Response"] = response,
        ["User"] = user,
    };
}
