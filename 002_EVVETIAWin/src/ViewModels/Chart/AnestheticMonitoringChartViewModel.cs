using System;
using System.Collections.Generic;
using System.Windows.Input;
using EVVETIA.Win.Commands;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Common;
using Telerik.Windows.Controls;
using AnestheticChart = EVVETIA.Objects.Models.Chart.AnestheticMonitoringChart;
using AnestheticChartListController = EVVETIA.Win.BusinessLogic.Controller.MedicalRecords.AnestheticMonitoringChart.List;

namespace EVVETIA.Win.ViewModels.Chart
{
    /// <summary>
    /// View model of the anaesthetic monitoring chart list (_AnestheticMonitoringChart): the
    /// charts the signed-in user may see, read through 003's AnestheticMonitoringChart.List
    /// controller (role filters, lock and permission flags), with search and refresh. The screen
    /// itself handles the add, lock and date picker actions. The file viewer also keeps one (made
    /// without a context) as the screen to go back to.
    /// </summary>
    public class AnestheticMonitoringChartViewModel : GenericFormViewModel
    {
        private const string ScreenName = "_AnestheticMonitoringChart";

        private readonly AnestheticChartListController _controller = new AnestheticChartListController(ScreenName);
        private DelegateCommand<object> _searchCommand;
        private DelegateCommand<object> _refreshCommand;
        private List<AnestheticChart> _anestheticCharts = new List<AnestheticChart>();

        /// <summary>
        /// The list as the screen's XAML makes it (its DataContext), and as the file viewer keeps
        /// it to go back to: the charts are read at once.
        /// </summary>
        public AnestheticMonitoringChartViewModel()
            : this(null)
        {
        }

        public AnestheticMonitoringChartViewModel(object context)
        {
            AnestheticCharts = Read(_controller.GetList);
            SetCountLine(AnestheticCharts.Count);
            SetTileViewFocussed(100);
        }

        /// <summary>
        /// The charts shown as tiles.
        /// </summary>
        public List<AnestheticChart> AnestheticCharts
        {
            get { return _anestheticCharts; }
            set
            {
                _anestheticCharts = value ?? new List<AnestheticChart>();
                OnPropertyChanged("AnestheticCharts");
            }
        }

        /// <summary>
        /// Searches with the text of the search box given as parameter; an empty text lists all.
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
            string text = box != null ? box.Text : string.Empty;
            Mouse.OverrideCursor = Cursors.Wait;
            AnestheticCharts = string.IsNullOrWhiteSpace(text) ? Read(_controller.GetList) : Read(() => _controller.Search(text));
            SetCountLine(AnestheticCharts.Count);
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
            AnestheticCharts = Read(_controller.GetList);
            SetCountLine(AnestheticCharts.Count);
            SetTileViewFocussed(100);
            CommonResource.RemoveCursor();
        }

        /// <summary>
        /// The charts the controller reads; none when the server gives no list (the controller
        /// then fails on the missing answer), and the failure is logged.
        /// </summary>
        private static List<AnestheticChart> Read(Func<List<AnestheticChart>> read)
        {
            try
            {
                return read() ?? new List<AnestheticChart>();
            }
            catch (Exception ex)
            {
                CommonResource.LogException(ex);
                return new List<AnestheticChart>();
            }
        }

        private void SetCountLine(int count)
        {
            TotalCount = count > 0 ? string.Empty : "No record was found.";
            ShowandHide = count > 0;
        }
    }
}
