using System.Collections.Generic;

namespace BusinessObjects.Model
{
    /// <summary>
    /// A drop-down list of entries keyed by a number, as the web API returns it.
    /// </summary>
    public class ListCommonIdModel : List<CommonIdModel>
    {
    }
}
