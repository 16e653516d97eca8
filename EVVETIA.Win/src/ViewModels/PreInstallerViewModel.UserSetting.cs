using EVVETIA.Objects.Models.Admin;
using EVVETIA.Win.ViewModels.Common;

namespace EVVETIA.Win.ViewModels
{
    /// <summary>
    /// The practice settings screen's refresh of the signed-in user's cached setting.
    /// </summary>
    public partial class PreInstallerViewModel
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
