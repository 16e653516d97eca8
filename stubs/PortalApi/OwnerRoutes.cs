// Stand-in for the practice's web API: the Client service's last modified record (GetLastModifiedRecord), whose first
// client the owner form takes its new owner's country and state from: the owners, the last saved or edited first.
using System.Text.Json.Nodes;

namespace PortalApi;

public sealed class OwnerRoutes : IRouteSet
{
    public void Register(Dictionary<string, RouteAnswer> routes)
    {
        routes["Client/Client/GetLastModifiedRecord"] = (request, store, files) => store.Use(s =>
        {
            var owners = Kept.Records(s, Kept.Clients);
            // A later record of the same second counts as the later change.
            var latest = owners.Select((owner, index) => (Owner: owner, Index: index))
                .OrderByDescending(o => Json.GetText(o.Owner, "ModifiedDate") ?? Json.GetText(o.Owner, "CreatedDate") ?? "")
                .ThenByDescending(o => o.Index);
            return new JsonArray(latest.Select(o => o.Owner.DeepClone()).ToArray());
        }, changes: false);
    }
}
