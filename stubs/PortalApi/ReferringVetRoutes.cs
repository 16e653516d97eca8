// Stand-in for the practice's web API: the Doctor service's vet lists. The practice's own vets and
// the referring vets are kept together (Doctor/Doctor/vet); each list answers the kind its caller
// asks for with isReferring, and the referring vet screens (GetAllVet, SearchVet) mean referring
// vets when they don't say; isActive true asks for the active ones only, isInActive for the
// inactive (true) or the active (false) ones.
using System.Text.Json.Nodes;

namespace PortalApi;

public sealed class ReferringVetRoutes : IRouteSet
{
    public void Register(Dictionary<string, RouteAnswer> routes)
    {
        routes["Doctor/Doctor/GetAllVet"] = (request, store, files) => store.Use(s => List(s, request, r => r.DeepClone()), changes: false);
        routes["Doctor/Doctor/SearchVet"] = routes["Doctor/Doctor/GetAllVet"];
        routes["Doctor/Doctor/GetVetDDL"] = (request, store, files) => store.Use(s => List(s, request, DropDownItem), changes: false);
    }

    /// <summary>The vets of the kind asked for whose texts hold the search text, if any.</summary>
    private static JsonArray List(DataStore store, ApiRequest request, Func<JsonObject, JsonNode> shape)
    {
        bool referring = !bool.TryParse(request.Param("isReferring"), out var asked) || asked;
        bool activeOnly = bool.TryParse(request.Param("isActive"), out var active) && active;
        bool? inactive = bool.TryParse(request.Param("isInActive"), out var shown) ? shown : null;
        string text = request.Param("searchText", "nameFilter");
        var found = Kept.Records(store, Kept.Vets)
            .Where(r => (Json.Get(r, "IsReferring")?.GetValue<bool>() ?? false) == referring)
            .Where(r => !activeOnly || (Json.Get(r, "IsActive")?.GetValue<bool>() ?? false))
            .Where(r => inactive == null || (Json.Get(r, "IsActive")?.GetValue<bool>() ?? false) != inactive)
            .Where(r => text == null || Kept.Holds(r, text));
        return new JsonArray(found.Select(shape).ToArray());
    }

    /// <summary>A drop-down item (CommonModel) as every list's (ID, Name "Title First Last", FirstName, LastName,
    /// OrderbyName), with the vet's PracticeName.</summary>
    private static JsonNode DropDownItem(JsonObject vet)
    {
        var item = ApiHandler.DropDownItem(vet, "vet");
        item["PracticeName"] = Json.GetText(vet, "ReferringVetPracticeName") ?? Json.GetText(vet, "PracticeName");
        return item;
    }
}
