using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows.Input;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.Chart;
using EVVETIA.Objects.Proxies;
using EVVETIA.Win.Commands;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Common;
using Telerik.Windows.Controls;

namespace EVVETIA.Win.ViewModels.Chart
{
    /// <summary>
    /// View model of the bone and soft tissue chart list (_ListBoneAndSoftTissueChart) and, with
    /// its own screen's permission, of the summary list: the charts the signed-in user may see,
    /// newest first, with search and refresh; a tile opens its chart, and the lock popup's Save
    /// locks one. The screen itself handles the add, lock popup and date picker actions.
    /// </summary>
    public class ListBoneandSoftTissueChartViewModel : ChartTilesViewModel
    {
        private readonly string _screenName;
        private DelegateCommand _dataAnalysisCommand;
        private DelegateCommand<object> _openCommand;
        private List<BoneSoftTissueChart> _boneAndSoftTissueCharts = new List<BoneSoftTissueChart>();

        public ListBoneandSoftTissueChartViewModel()
        {
        }

        public ListBoneandSoftTissueChartViewModel(object context)
            : this(context, "_ListBoneAndSoftTissueChart")
        {
        }

        /// <summary>
        /// The charts listed with the permission of that screen.
        /// </summary>
        protected ListBoneandSoftTissueChartViewModel(object context, string screenName)
        {
            _screenName = screenName;
            ShowCharts(string.Empty);
            SetTileViewFocussed(100);
        }

        /// <summary>
        /// The charts shown as tiles.
        /// </summary>
        public List<BoneSoftTissueChart> BoneAndSoftTissueCharts
        {
            get { return _boneAndSoftTissueCharts; }
            set
            {
                _boneAndSoftTissueCharts = value ?? new List<BoneSoftTissueChart>();
                OnPropertyChanged("BoneAndSoftTissueCharts");
            }
        }

        /// <summary>
        /// Opens the data analysis screen in the content area.
        /// </summary>
        public DelegateCommand DataAnalysisCommand
        {
            get { return _dataAnalysisCommand ?? (_dataAnalysisCommand = new DelegateCommand(DataAnalysisViewModel.Open)); }
        }

        /// <summary>
        /// Opens the chart whose ID is the parameter.
        /// </summary>
        public DelegateCommand<object> OpenCommand
        {
            get { return _openCommand ?? (_openCommand = new DelegateCommand<object>(id => AddBoneandSoftTissueChartViewModel.Open(new Guid(id.ToString())), arg => true)); }
        }

        /// <summary>
        /// Locks the chart whose ID the application property "LockRecordID" holds, from lockDate
        /// (LOCK_BONESOFT_TISSUE); the status is the name the service answers with.
        /// </summary>
        public ResponseProxyStatus Lock(DateTime? lockDate)
        {
            dynamic body = new ExpandoObject();
            body.boneSoftTissueId = new Guid(GetProperty("LockRecordID").ToString());
            if (lockDate != null)
            {
                body.lockDate = lockDate;
            }
            body.modifiedById = currentUser.CurrentUser.ID;
            ResponseProxy proxy = APIHelper<ResponseProxy>.GetJsonAsync(ServiceRouteData.App.Chart.LOCK_BONESOFT_TISSUE, SourceIdenfifier.App, body);
            ResponseProxyStatus status = ResponseProxyStatus.Fail;
            if (proxy != null)
            {
                Enum.TryParse(proxy.Message, out status);
            }
            return status;
        }

        protected override void ShowCharts(string text)
        {
            BoneAndSoftTissueCharts = GetCharts(currentUser, _screenName, text);
            SetCountLine(BoneAndSoftTissueCharts.Count);
        }

        /// <summary>
        /// The bone and soft tissue charts the user may see: an empty search text lists them all,
        /// any other text searches. A client user sees only the own client's charts unless the
        /// role value is 32 with all records on the screen; a practice vet (role 4) or a referring
        /// vet (role 16) with all records sees only the own charts. Dates are formatted with the
        /// user's date format and the list is ordered newest first (date, then last change).
        /// </summary>
        internal static List<BoneSoftTissueChart> GetCharts(UserSetting user, string screenName, string searchText)
        {
            var login = user.CurrentUser;
            var permission = login.Permissions != null ? login.Permissions.Find(x => x.ScreenName == screenName) : null;
            bool allRecords = permission != null && permission.RoleAccessValue == (int)RolePermission.AllRecords;

            dynamic parameter = new ExpandoObject();
            parameter.clientId = login.ClientID != Guid.Empty && allRecords && login.RoleBitValue == 32 ? Guid.Empty : login.ClientID;
            parameter.patientId = Guid.Empty;
            parameter.pracVetId = login.RefVatId != Guid.Empty && allRecords && login.RoleBitValue == 4 ? login.RefVatId : Guid.Empty;
            parameter.refVatId = login.RefVatId != Guid.Empty && allRecords && login.RoleBitValue == 16 ? login.RefVatId : Guid.Empty;
            parameter.searchText = searchText ?? string.Empty;

            string[] route = string.IsNullOrWhiteSpace(searchText)
                ? ServiceRouteData.App.Chart.ALL_BONESOFTTISSUE_CHART
                : ServiceRouteData.App.Chart.SEARCH_BONESOFTTISSUE_CHART;
            List<BoneSoftTissueChart> charts = APIHelper<List<BoneSoftTissueChart>>.GetJsonAsync(route, SourceIdenfifier.App, parameter);
            if (charts == null)
            {
                return new List<BoneSoftTissueChart>();
            }

            string dateFormat = string.IsNullOrEmpty(user.DateFormat) ? "MM-dd-yyyy" : user.DateFormat;
            return charts
                .Select(c => { c.FormattedDate = c.Date.ToString(dateFormat); return c; })
                .OrderByDescending(c => c.Date)
                .ThenByDescending(c => c.ModifiedDate)
                .ToList();
        }
    }
}
