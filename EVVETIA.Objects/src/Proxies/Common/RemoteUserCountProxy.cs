/*
 * Records a remote user count check for a practice subdomain: the actual and active counts, their
 * difference, and the processing and beta flags.
 */
namespace EVVETIA.Objects.Proxies.Common
{
    public class RemoteUserCountProxy
    {
        public int RemoteUserHistoryID { get; set; }

        public int MasterPracticeID { get; set; }

        public string SubDomain { get; set; }

        public int ActualRemoteUsersCount { get; set; }

        public int NoOfActiveRemoteUsers { get; set; }

        public int Diff { get; set; }

        public bool IsProcessed { get; set; }

        public string CreatedBy { get; set; }

        public bool IsBetaVersion { get; set; }
    }
}
