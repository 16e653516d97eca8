/*
 * Carries a search request: the term, extra data, an active flag and the requesting user's id.
 */
using System;

namespace EVVETIA.Objects.Proxies.Common
{
    public class SearchProxy
    {
        public string SearchTerm { get; set; }

        public object ExplicitData { get; set; }

        public bool IsActive { get; set; }

        public Guid loginUser { get; set; }
    }
}
