using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Windows;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.AuditLog;
using EVVETIA.Objects.Proxies;

namespace EVVETIA.Win.BusinessLogic.Controller
{
    /// <summary>
    /// Base of the controllers: the signed-in user's setting (stored by sign-in as the
    /// "UserSetting" application property) and that user's rights on the controller's screen.
    /// </summary>
    public class BaseController
    {
        private readonly string screenName;

        public BaseController(string screenName)
        {
            this.screenName = screenName;
        }

        public UserSetting CurrentUser
        {
            get { return ApplicationStorage.Get("UserSetting") as UserSetting; }
        }

        public Guid PracticeID
        {
            get { return CurrentUser.PracticeID; }
        }

        public string DateFormat
        {
            get { return EVVETIAHelper.GetPracticeSettingDateFormat(); }
        }

        /// <summary>
        /// The signed-in user's rights on this controller's screen; null when the user has none.
        /// </summary>
        public ScreenRolePermissionModel ScreenPermission
        {
            get { return GetScreenPermission(screenName); }
        }

        /// <summary>
        /// True when the user's role reaches all records of this screen.
        /// </summary>
        public bool IsAllRole
        {
            get { return ScreenPermission != null && ScreenPermission.RoleAccessValue == (int)RolePermission.AllRecords; }
        }

        /// <summary>
        /// The practice's lock settings for this screen.
        /// </summary>
        public List<LockSettingModel> ScreenLockSettings
        {
            get
            {
                dynamic pData = new ExpandoObject();
                pData.name = screenName;
                return APIHelper<List<LockSettingModel>>.GetJsonAsync(ServiceRouteData.App.Common.Settings.GET_LOCKSETTING_BYNAME, SourceIdenfifier.App, pData) ?? new List<LockSettingModel>();
            }
        }

        public ScreenRolePermissionModel GetScreenPermission(string name)
        {
            return CurrentUser.CurrentUser.Permissions?.Find(p => p.ScreenName == name);
        }

        /// <summary>
        /// Visible while the record is open (no lock date, or one still to come); Collapsed once
        /// it is locked.
        /// </summary>
        public Visibility IsLock(DateTime? lockDate)
        {
            return lockDate == null || lockDate.Value > DateTime.Now ? Visibility.Visible : Visibility.Collapsed;
        }

        public ResponseProxy SaveAuditLog(AuditlogModel auditLog)
        {
            return APIHelper<ResponseProxy>.PostJsonAsync(ServiceRouteData.App.AuditLog.SAVE_AUDIT_LOG, auditLog, SourceIdenfifier.App);
        }
    }
}
