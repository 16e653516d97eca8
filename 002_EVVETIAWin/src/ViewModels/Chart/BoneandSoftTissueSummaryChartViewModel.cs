using System.Collections.Generic;
using EVVETIA.Objects.Models.Chart;
using EVVETIA.Win.Commands;

namespace EVVETIA.Win.ViewModels.Chart
{
    /// <summary>
    /// View model of the bone and soft tissue summary chart list
    /// (_ListBoneandSoftTissueSummaryChart): the same charts as the chart list, read with this
    /// screen's permission, with search and refresh; a tile opens its chart. The file viewer also keeps one (made without
    /// a context) as the screen to go back to.
    /// </summary>
    public class BoneandSoftTissueSummaryChartViewModel : ChartTilesViewModel
    {
        private const string ScreenName = "_ListBoneandSoftTissueSummaryChart";

        private List<BoneSoftTissueChart> _boneAndSoftTissueCharts = new List<BoneSoftTissueChart>();
        private DelegateCommand<object> _openCommand;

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
        /// Opens the chart whose ID is the parameter.
        /// </summary>
        public DelegateCommand<object> OpenCommand
        {
            get { return _openCommand ?? (_openCommand = new DelegateCommand<object>(id => AddBoneandSoftTissueChartViewModel.Open(new System.Guid(id.ToString())), arg => true)); }
        }

        protected override void ShowCharts(string text)
        {
            BoneAndSoftTissueCharts = ListBoneandSoftTissueChartViewModel.GetCharts(currentUser, ScreenName, text);
            SetCountLine(BoneAndSoftTissueCharts.Count);
        }

    }
}
