using System.Collections.Generic;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Proxies;
using EVVETIA.Objects.Proxies.Admin;
using EVVETIA.Objects.Proxies.Admin.Subscription;
using EVVETIA.Objects.Proxies.Common;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Common;

namespace EVVETIA.Win.ViewModels
{
    /// <summary>
    /// Screen model of the remote desktop users: the practice's remote users as the portal lists
    /// them (GetPracticeRemoteUsers, by the practice's subdomain). Remote user licences are billed,
    /// so a server that refuses the call leaves the list empty.
    /// </summary>
    public class RemoteUsersViewModel : GenericFormViewModel
    {
        private readonly RemoteUserProxy _remoteUser;
        private List<RemoteUserProxy> _remoteUsers = new List<RemoteUserProxy>();

        /// <summary>
        /// A screen model for the given remote user (a new, empty one when adding).
        /// </summary>
        public RemoteUsersViewModel(RemoteUserProxy remoteUser)
        {
            _remoteUser = remoteUser ?? new RemoteUserProxy();
            RemoteUsers = LoadRemoteUsers();
        }

        /// <summary>
        /// The remote user the screen was opened with.
        /// </summary>
        public RemoteUserProxy RemoteUser
        {
            get { return _remoteUser; }
        }

        /// <summary>
        /// The practice's remote users, shown in the grid.
        /// </summary>
        public List<RemoteUserProxy> RemoteUsers
        {
            get { return _remoteUsers; }
            private set
            {
                _remoteUsers = value ?? new List<RemoteUserProxy>();
                ShowandHide = _remoteUsers.Count > 0;
                TotalCount = _remoteUsers.Count > 0 ? string.Empty : "No record was found.";
                OnPropertyChanged("RemoteUsers");
            }
        }

        /// <summary>
        /// The licence counts the popup offers (0 to 20).
        /// </summary>
        public List<TaxDefinitionsProxy> LicenceCounts
        {
            get { return new PracticeProxy().GetActiveRemoteLicenses; }
        }

        /// <summary>
        /// Asks the portal for the given number of remote desktop licences for the signed-in
        /// practice. Licences are billed, so a server that refuses the call answers with its refusal.
        /// </summary>
        public ResponseProxy UpdateLicenceCount(int count)
        {
            var user = AppHelper.GetCurrentUser();
            dynamic parameters = new System.Dynamic.ExpandoObject();
            parameters.subDomain = user.PracticeSubDomain;
            parameters.noOfActiveRemoteUsers = count;
            return APIHelper<ResponseProxy>.PostJsonAsync(ServiceRouteData.Portal.Common.UPDATE_NO_OF_ACTIVE_REMOTE_USERS_COUNT_IN_PRACTICE, parameters, SourceIdenfifier.APP);
        }

        /// <summary>
        /// Reads the signed-in practice's remote users; none before sign-in or without a
        /// connection.
        /// </summary>
        private List<RemoteUserProxy> LoadRemoteUsers()
        {
            var user = AppHelper.GetCurrentUser();
            if (user == null || !AppNetworkListUser.IsInternetAvailable())
            {
                return new List<RemoteUserProxy>();
            }
            dynamic parameters = new System.Dynamic.ExpandoObject();
            parameters.subDomain = user.PracticeSubDomain;
            List<RemoteUserProxy> users = APIHelper<List<RemoteUserProxy>>.GetJsonAsync(ServiceRouteData.Portal.Common.GET_PRACTICE_REMOTE_USERS, SourceIdenfifier.APP, parameters);
            return users ?? new List<RemoteUserProxy>();
        }
    }
}
