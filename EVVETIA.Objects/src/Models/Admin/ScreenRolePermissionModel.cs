using System;

namespace EVVETIA.Objects.Models.Admin
{
    /// <summary>
    /// Access granted to one role on one screen. RoleBitValue is a single bit, so it can be matched
    /// against a summed role value.
    /// </summary>
    public class ScreenRolePermissionModel : BaseClass
    {
        public int ID { get; set; }
        public Guid PermissionID { get; set; }
        public int RoleBitValue { get; set; }
        public int ScreenID { get; set; }
        public int Scree_ID { get; set; }
        public string ScreenName { get; set; }
        public string DisplayName { get; set; }
        /// <summary>
        /// The Add, View, Edit and Delete values and Report are ints rather than bools, so a check
        /// must compare numbers.
        /// </summary>
        public int AddRecord { get; set; }
        public int RoleAccessValue { get; set; }
        public int ViewRecord { get; set; }
        public int EditRecord { get; set; }
        public int DeleteRecord { get; set; }
        public int Report { get; set; }
        public bool Islock { get; set; }
        public bool IsReadOnly { get; set; }
        public bool IsEnabledOnly { get; set; }
        /// <summary>
        /// WPF visibility, so the permission can be bound straight to a control.
        /// </summary>
        public System.Windows.Visibility IsVisibility { get; set; }
        /// <summary>
        /// Whether the role permission grid shows the row's add, edit and delete actions (from the
        /// signed-in user's own rights on that screen).
        /// </summary>
        public System.Windows.Visibility IsAdd { get; set; }
        public System.Windows.Visibility IsEdit { get; set; }
        public System.Windows.Visibility IsDelete { get; set; }
    }
}
