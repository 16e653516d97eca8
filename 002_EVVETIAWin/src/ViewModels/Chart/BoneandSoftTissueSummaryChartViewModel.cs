using System.Collections.Generic;
using System.Windows.Input;
using EVVETIA.Objects.Models.Chart;
using EVVETIA.Win.Commands;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Common;
using Telerik.Windows.Controls;

namespace EVVETIA.Win.ViewModels.Chart
{
    /// <summary>
    /// View model of the bone and soft tissue summary chart list
    /// (_ListBoneandSoftTissueSummaryChart): the same charts as the chart list, read with this
    /// screen's permission, with search and refresh. The file viewer also keeps one (made without
    /// a context) as the screen to go back to.
    /// </summary>
    public class BoneandSoftTissueSummaryChartViewModel : GenericFormViewModel
    {
        private const string ScreenName = "_ListBoneandSoftTissueSummaryChart";

        private DelegateCommand<object> _searchCommand;
        private DelegateCommand<object> _refreshCommand;
        private List<BoneSoftTissueChart> _boneAndSoftTissueCharts = new List<BoneSoftTissueChart>();

        public BoneandSoftTissueSummaryChartViewModel()
        {
        }

        public BoneandSoftTissueSummaryChartViewModel(object context)
        {
            BoneAndSoftTissueCharts = ListBoneandSoftTissueChartViewModel.GetCharts(currentUser, ScreenName, string.Empty);
            SetCountLine(BoneAndSoftTissueCharts.Count);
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
        /// Searches with the text of the search box given as parameter.
        /// </summary>
        public DelegateCommand<object> SearchCommand
        {
            get { return _searchCommand ?? (_searchCommand = new DelegateCommand<object>(Search, arg => true)); }
        }

        /// <summary>
        /// Empties the search box given as parameter and lists every chart again.
        /// </summary>
        public DelegateCommand<object> RefreshCommand
        {
            get { return _refreshCommand ?? (_refreshCommand = new DelegateCommand<object>(Refresh, arg => true)); }
        }

        private void Search(object searchBox)
        {
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }
            var box = searchBox as RadWatermarkTextBox;
            Mouse.OverrideCursor = Cursors.Wait;
            BoneAndSoftTissueCharts = ListBoneandSoftTissueChartViewModel.GetCharts(currentUser, ScreenName, box != null ? box.Text : string.Empty);
            SetCountLine(BoneAndSoftTissueCharts.Count);
            SetTileViewFocussed(100);
            CommonResource.RemoveCursor();
        }

        private void Refresh(object searchBox)
        {
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }
            var box = searchBox as RadWatermarkTextBox;
            if (box != null)
            {
                box.Text = string.Empty;
            }
            Mouse.OverrideCursor = Cursors.Wait;
            BoneAndSoftTissueCharts = ListBoneandSoftTissueChartViewModel.GetCharts(currentUser, ScreenName, string.Empty);
            SetCountLine(BoneAndSoftTissueCharts.Count);
            SetTileViewFocussed(100);
            CommonResource.RemoveCursor();
        }

        private void SetCountLine(int count)
        {
            TotalCount = count > 0 ? string.Empty : "No record was found.";
            ShowandHide = count > 0;
        }
    }
}
