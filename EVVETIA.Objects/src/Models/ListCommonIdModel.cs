using System.Collections.Generic;

namespace EVVETIA.Objects.Models
{
    /// <summary>
    /// A dropdown list of entries keyed by a number, as the web API returns it.
    /// </summary>
    public class ListCommonIdModel : List<CommonIdModel>
    {
    }
}
