using System.Collections.Generic;
using System.Linq;
using EVVETIA.Objects.Proxies.Admin;

namespace EVVETIA.Win.ViewModels.Common
{
    /// <summary>
    /// The piece of CommonResource that the sign-in screen uses.
    /// </summary>
    public static partial class CommonResource
    {
        /// <summary>
        /// The remote desktop licence counts a practice may choose, as text: "0" to "20", the
        /// counts PracticeProxy offers.
        /// </summary>
        public static List<string> GetActiveRemoteLicenses()
        {
            return new PracticeProxy().GetActiveRemoteLicenses.Select(l => l.Name).ToList();
        }
    }
}
