// Stand-in for the practice's web API: the naming rules that turn a route's action into what the
// generic handler does with it, and the name of the collection (entity) the action works on.
using System.Text.RegularExpressions;

namespace PortalApi;

public enum Operation
{
    /// <summary>Keep what is posted (insert, or update the record with the same key).</summary>
    Store,
    /// <summary>Change fields of one stored record, named by the call's parameters.</summary>
    Patch,
    /// <summary>One record by its id.</summary>
    Read,
    /// <summary>The records that match the call's parameters.</summary>
    List,
    /// <summary>The matching records as a drop-down list (ID, Name, FirstName, LastName).</summary>
    DropDown,
    /// <summary>Whether a matching record exists.</summary>
    Exists,
    /// <summary>Remove the matching records.</summary>
    Delete,
    /// <summary>Licence, trial, subscription, coupon and billing: always refused or unpaid.</summary>
    Refused,
}

public static class RouteRules
{
    // Licence, remote-user licences, registration keys, trials, subscriptions, coupons and billing.
    private static readonly Regex Paid = new(
        "licen[cs]|subscri|trial|coupon|invoice|billing|payment|registrationkey|remoteuser|logonpracticeid|remotelogon",
        RegexOptions.IgnoreCase | RegexOptions.Compiled);

    // A few actions whose names do not tell their answer; everything else follows the rules below.
    private static readonly Dictionary<string, Operation> Exceptions = new(StringComparer.OrdinalIgnoreCase)
    {
        ["Charts/DentalChart/GetOnDemandDentalChart"] = Operation.List,
        ["Doctor/Doctor/GetTagsDetailsByReferringVetID"] = Operation.Read,
        ["Common/Settings/GetUnlockRecord"] = Operation.Patch,
        ["Common/Settings/GetNoteTemplateTitle_TemplateTyoeID"] = Operation.List,
        ["Common/ImportData/GetLoginDetailsByUserId"] = Operation.Read,
    };

    public static Operation Classify(ApiRequest request)
    {
        if (Exceptions.TryGetValue(request.Route, out var known))
        {
            return known;
        }

        var action = request.Action;
        if (Paid.IsMatch(request.Controller) || Paid.IsMatch(action))
        {
            return Operation.Refused;
        }
        if (Regex.IsMatch(action, "delete|remove", RegexOptions.IgnoreCase))
        {
            return Operation.Delete;
        }
        if (Regex.IsMatch(action, "DDL|Drop[dD]own|Has[A-Z]"))
        {
            return Operation.DropDown;
        }
        if (Regex.IsMatch(action, "^Is[A-Z]"))
        {
            return Operation.Exists;
        }
        if (Regex.IsMatch(action, "^(Save|Add|Insert|Upsert|Update|Edit|Lock|Unlock|ActiveInActive|Approve|Suspend|UnSuspend|Mark|Moved)|Save|Deactivation", RegexOptions.IgnoreCase))
        {
            // A write sent as GET carries only parameters: it changes a stored record.
            return request.Method == "GET" ? Operation.Patch : Operation.Store;
        }
        if (Regex.IsMatch(action, "^(Get|List|Search|All)|Search|List|All[A-Z]|History|LastModified", RegexOptions.None))
        {
            if (Regex.IsMatch(action, "^(List|Search)|All[A-Z]|List|Search|History|LastModified")
                || IsFilteredBy(action))
            {
                return Operation.List;
            }
            return Operation.Read;
        }
        // Anything else posted (logs, e-mails, imports, report requests) is kept as sent.
        return request.Method == "GET" ? Operation.Read : Operation.Store;
    }

    /// <summary>"...ByClientId", "...ByName": a list filtered by that field ("...ById" is one record).</summary>
    private static bool IsFilteredBy(string action)
    {
        var match = Regex.Match(action, "By([A-Z]\\w*)$");
        return match.Success && !string.Equals(match.Groups[1].Value, "Id", StringComparison.OrdinalIgnoreCase);
    }

    private static readonly Regex LeadingVerb = new(
        "^(Get|List|Search|Save|Add|Insert|Upsert|Update|Edit|Delete|Deleted|Remove|Removed|Lock|Unlock|ActiveInActive|All|Is|Valid|Moved|Send|Generate|Export|Download|Upload|Mark|Approve|Suspend|UnSuspend)(?=[A-Z_])",
        RegexOptions.Compiled);

    private static readonly Regex TrailingPart = new(
        "(ById|ByID|By[A-Z]\\w*|DDL|Dropdown|DropDown|For[A-Z]\\w*|Has[A-Z]\\w*|List|Details?|Report|Tiles|Delete|Deactivation|Status|_\\w*)$",
        RegexOptions.Compiled);

    /// <summary>
    /// The entity an action works on: the action without its verb and its "ById", "ByX", "List",
    /// "DDL", "Details" endings, lower case, singular. SaveNotes, GetNoteById, GetNoteDetailById and
    /// SearchNotes all work on "note".
    /// </summary>
    public static string Noun(string action)
    {
        var noun = action.TrimStart('_');
        string before;
        do
        {
            before = noun;
            noun = LeadingVerb.Replace(noun, "").TrimStart('_');
        } while (noun != before && noun.Length > 0);
        do
        {
            before = noun;
            var trimmed = TrailingPart.Replace(noun, "");
            noun = trimmed.Length > 0 ? trimmed : noun;
        } while (noun != before);

        noun = noun.Replace("_", "").ToLowerInvariant();
        if (noun.Length > 3 && noun.EndsWith('s') && !noun.EndsWith("ss"))
        {
            noun = noun[..^1];
        }
        return noun.Length > 0 ? noun : action.ToLowerInvariant();
    }
}
