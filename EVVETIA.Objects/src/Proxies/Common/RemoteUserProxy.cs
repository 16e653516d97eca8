/*
 * Holds a remote user account for a practice subdomain, with its logon details and its processing,
 * reset and beta flags. The two reset fields are WPF Visibility values rather than booleans, so
 * each holds Visible, Hidden or Collapsed.
 */
using EVVETIA.Objects.Helpers;
using System.Windows;
using System.Windows.Controls;

namespace EVVETIA.Objects.Proxies.Common
{
    public class RemoteUserProxy
    {
        public int ID { get; set; }

        public string SubDomain { get; set; }

        public string LogonName { get; set; }

        public string LogonPassword { get; set; }

        public int MasterPracticeID { get; set; }

        public bool IsProcessed { get; set; }

        public bool IsPwdResetRequested { get; set; }

        public string CreatedBy { get; set; }

        public Visibility IsResetPassword { get; set; }

        public Visibility IsResetPasswordRequested { get; set; }

        public int RemoteUserHistoryID { get; set; }

        public bool IsBetaVersion { get; set; }
    }
}
