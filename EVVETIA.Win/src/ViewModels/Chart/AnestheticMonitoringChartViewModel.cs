using System;
using System.Collections.Generic;
using EVVETIA.Win.Commands;
using EVVETIA.Win.ViewModels.Common;
using AnestheticChart = EVVETIA.Objects.Models.Chart.AnestheticMonitoringChart;
using AnestheticChartListController = EVVETIA.Win.BusinessLogic.Controller.MedicalRecords.AnestheticMonitoringChart.List;

namespace EVVETIA.Win.ViewModels.Chart
{
    /// <summary>
    /// View model of the anaesthetic monitoring chart list (_AnestheticMonitoringChart): the
    /// charts the signed-in user may see, read through EVVETIA.Win.BusinessLogic's AnestheticMonitoringChart.List
    /// controller (role filters, lock and permission flags), with search and refresh; a tile opens
    /// its chart's window. The screen
    /// itself handles the add, lock and date picker actions. The file viewer also keeps one (made
    /// without a context) as the screen to go back to.
    /// </summary>
    public class AnestheticMonitoringChartViewModel : ChartTilesViewModel
    {
        private const string ScreenName = "_AnestheticMonitoringChart";

        private readonly AnestheticChartListController _controller = new AnestheticChartListController(ScreenName);
        private List<AnestheticChart> _anestheticCharts = new List<AnestheticChart>();
        private DelegateCommand<object> _openCommand;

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
        /// Opens the chart whose ID is the parameter in its window.
        /// </summary>
        public DelegateCommand<object> OpenCommand
        {
            get { return _openCommand ?? (_openCommand = new DelegateCommand<object>(id => Patient.AddAnestheticMonitoringChartViewModel.OpenWindow(new Guid(id.ToString())), arg => true)); }
        }

        protected override void ShowCharts(string text)
        {
            AnestheticCharts = string.IsNullOrWhiteSpace(text) ? Read(_controller.GetList) : Read(() => _controller.Search(text));
            SetCountLine(AnestheticCharts.Count);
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

    }
}
