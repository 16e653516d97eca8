/*
 * Carries a user-list screen's filters (inactive users, role bit, practice, export request),
 * together with the roles, users, vets and practices to show and a ResponseProxy result.
 */
using EVVETIA.Objects.Models.User;
using EVVETIA.Objects.Proxies.Admin;
using EVVETIA.Objects.Proxies.Common;
using System.Collections.Generic;

namespace EVVETIA.Objects.Proxies.User
{
    public class ListUserProxy
    {
        public bool ShowInactiveUsers { get; set; }
        public int SelectedRoleBit { get; set; }
        public int SelectedPracticeId { get; set; }
        public string SelectedPracticeName { get; set; }
        public bool IsExportRequest { get; set; }
        public List<RoleProxy> Roles { get; set; }
        public List<LogonModel> Users { get; set; }
        public List<LogonModel> Vets { get; set; }
        public List<PracticeViewProxy> Practices { get; set; }
        public ResponseProxy Response { set; get; }
    }
}
