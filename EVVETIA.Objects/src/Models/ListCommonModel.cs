using System.Collections.Generic;

namespace EVVETIA.Objects.Models
{
    /// <summary>
    /// A dropdown list of entries keyed by a Guid, as the web API returns it.
    /// </summary>
    public class ListCommonModel : List<CommonModel>
    {
    }
}
