using EVVETIA.Objects.Models.Admin;
using EVVETIA.Win.ViewModels.Common;

namespace EVVETIA.Win.ViewModels
{
    /// <summary>
    /// The system settings form's refresh of the signed-in user's cached setting.
    /// </summary>
    public partial class AddSystemSettingViewModel
    {
        /// <summary>
        /// Updates the cached setting of the current user from the practice's settings.
        /// </summary>
        private void UserSetting(UserSetting setting)
        {
            CommonResource.RefreshUserSetting(setting);
        }
    }
}
