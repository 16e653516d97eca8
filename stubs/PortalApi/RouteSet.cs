// Stand-in for the practice's web API: routes whose answers the generic rules can't give (joined
// records, report proxies, imports ...). Each area keeps its routes in a class of its own that
// implements IRouteSet; ApiHandler finds every such class and asks it before the generic rules.
using System.Reflection;
using System.Text.Json.Nodes;

namespace PortalApi;

/// <summary>The answer of one route: the call, the data kept and the files kept.</summary>
public delegate JsonNode RouteAnswer(ApiRequest request, DataStore store, FileStore files);

public interface IRouteSet
{
    /// <summary>Adds this area's routes ("Module/Controller/Action", any case) to the table.</summary>
    void Register(Dictionary<string, RouteAnswer> routes);
}

public static class RouteSets
{
    /// <summary>The routes of every IRouteSet of this program.</summary>
    public static Dictionary<string, RouteAnswer> All()
    {
        var routes = new Dictionary<string, RouteAnswer>(StringComparer.OrdinalIgnoreCase);
        foreach (var type in Assembly.GetExecutingAssembly().GetTypes()
                     .Where(t => typeof(IRouteSet).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract))
        {
            ((IRouteSet)Activator.CreateInstance(type)!).Register(routes);
        }
        return routes;
    }
}
