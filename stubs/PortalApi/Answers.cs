// Stand-in for the practice's web API: the answer envelope the client reads
// (EVVETIA.Objects.Proxies.ResponseProxy: Status, Message, StatusCode, IsMsgAlertEnabled, StatusID,
// Data, RecordData). Message carries the name of the ResponseProxyStatus, since callers parse it
// back (Enum.TryParse(response.Message, ...)).
using System.Text.Json.Nodes;

namespace PortalApi;

public static class Answers
{
    // EVVETIA.Objects.Constants.ResponseProxyStatus
    public const int Fail = 0;
    public const int Success = 1;
    public const int InvalidInput = 4;
    public const int PracticeSuspended = 10;
    public const int SubscriptionExpired = 13;

    private static readonly Dictionary<int, string> StatusNames = new()
    {
        [Fail] = "Fail",
        [Success] = "Success",
        [InvalidInput] = "InvalidInput",
        [PracticeSuspended] = "PracticeSuspended",
        [SubscriptionExpired] = "SubscriptionExpired",
    };

    public static JsonObject Response(int statusId, int httpStatus, JsonNode data = null, JsonNode recordData = null, string message = null, bool? status = null)
    {
        return new JsonObject
        {
            ["Status"] = status ?? statusId == Success,
            ["Message"] = message ?? StatusNames.GetValueOrDefault(statusId, statusId.ToString()),
            ["StatusCode"] = httpStatus,
            ["IsMsgAlertEnabled"] = false,
            ["StatusID"] = statusId,
            ["Data"] = data,
            ["RecordData"] = recordData,
        };
    }

    public static JsonObject Ok(JsonNode data = null, JsonNode recordData = null) => Response(Success, 200, data, recordData);

    public static JsonObject Failed(int httpStatus = 404, string message = null) => Response(Fail, httpStatus, message: message);

    /// <summary>Licence, trial, subscription, coupon and billing: not paid, so refused.</summary>
    public static JsonObject Refused() => Response(SubscriptionExpired, 402, message: "SubscriptionExpired");
}
