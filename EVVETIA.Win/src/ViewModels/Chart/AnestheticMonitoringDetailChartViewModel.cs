using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Chart;
using EVVETIA.Objects.Proxies;
using EVVETIA.Win.Classes;
using EVVETIA.Win.Commands;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.Models.Chart;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Common;
using AnestheticChartDetailController = EVVETIA.Win.BusinessLogic.Controller.MedicalRecords.AnestheticMonitoringChart.ChartDetail;

namespace EVVETIA.Win.ViewModels.Chart
{
    /// <summary>
    /// View model of the anaesthetic monitoring chart's detail (_AddAnestheticMonitoringDetailChart):
    /// the time grid of the chart, its saved rows read through EVVETIA.Win.BusinessLogic's ChartDetail, or for a chart
    /// with none a row every five minutes for three hours from the induction time
    /// (ChartDetail.GetTimeList), rows added after the last one, the temperature unit and its
    /// column header, the CRI lists, and saving the rows through ChartDetail.
    /// </summary>
    public class AnestheticMonitoringDetailChartViewModel : GenericFormViewModel
    {
        /// <summary>
        /// Unit id of degrees Fahrenheit; any other temperature unit id is shown as Celsius.
        /// </summary>
        public const int FahrenheitUomId = 424;

        /// <summary>
        /// Minutes between two rows of the time grid.
        /// </summary>
        public const int RowIntervalMinutes = 5;

        private readonly AnestheticChartDetailController _controller = new AnestheticChartDetailController("_AnestheticMonitoringChart");
        private DelegateCommand _addRowCommand;
        private DelegateCommand _saveCommand;
        private string _column1Header;
        private ListCommonIdModel _criList;

        public AnestheticMonitoringDetailChartViewModel()
            : this(Guid.Empty, DateTime.Now)
        {
        }

        /// <summary>
        /// The detail of the chart with that id: its saved rows and CRIs, else a grid starting at
        /// the induction time.
        /// </summary>
        public AnestheticMonitoringDetailChartViewModel(Guid chartID, DateTime inductionTime)
        {
            ChartID = chartID;
            InductionTime = inductionTime;
            TemperatureUOMID = currentUser != null ? currentUser.TemperatureUOMID : 0;
            Column1Header = TemperatureHeader(TemperatureUOMID);
            var chart = chartID != Guid.Empty ? _controller.GetChartByID(chartID) : null;
            var saved = chart != null && chart.ChartTimeDetails != null ? chart.ChartTimeDetails : new List<AnestheticChartTimeDetail>();
            ChartTimeDetails = new ObservableCollection<AnesthesiaMonitoringDetailChart>(saved.Count > 0
                ? saved.OrderBy(r => r.Time).Select(r => new AnesthesiaMonitoringDetailChart(r)).ToList()
                : BuildTimeGrid(_controller.GetTimeList(inductionTime)));
            // The view selects the chart's CRIs from these when it is displayed.
            SetProperty("pCRI1ID", chart != null ? chart.CRI1ID : 0);
            SetProperty("pCRI2ID", chart != null ? chart.CRI2ID : 0);
        }

        public Guid ChartID { get; private set; }

        public DateTime InductionTime { get; private set; }

        /// <summary>
        /// Unit id of the temperatures of the chart (FahrenheitUomId for °F).
        /// </summary>
        public int TemperatureUOMID { get; set; }

        /// <summary>
        /// Header of the temperature column ("Temp °F" or "Temp °C").
        /// </summary>
        public string Column1Header
        {
            get { return _column1Header; }
            set
            {
                _column1Header = value;
                OnPropertyChanged("Column1Header");
            }
        }

        /// <summary>
        /// The rows of the grid, in time order.
        /// </summary>
        public ObservableCollection<AnesthesiaMonitoringDetailChart> ChartTimeDetails { get; private set; }

        /// <summary>
        /// The CRI drop-down entries (read once, when first asked for).
        /// </summary>
        public ListCommonIdModel CriList
        {
            get
            {
                if (_criList == null)
                {
                    _criList = ReadCriList();
                }
                return _criList;
            }
        }

        /// <summary>
        /// The view this view model drives. Setting it also has the view display the chart's CRI
        /// choices once it is loaded.
        /// </summary>
        public new dynamic View
        {
            get { return base.View; }
            set
            {
                base.View = value;
                FrameworkElement element = value as FrameworkElement;
                if (element != null)
                {
                    // Displayed once, when the view is first loaded.
                    RoutedEventHandler onLoaded = null;
                    onLoaded = (s, e) =>
                    {
                        element.Loaded -= onLoaded;
                        base.View.Display(AppHelper.GetFormData());
                    };
                    element.Loaded += onLoaded;
                }
            }
        }

        /// <summary>
        /// Adds a row five minutes after the last one.
        /// </summary>
        public DelegateCommand AddRowCommand
        {
            get { return _addRowCommand ?? (_addRowCommand = new DelegateCommand(AddRow)); }
        }

        /// <summary>
        /// Saves the rows' times with the chosen CRIs and temperature unit.
        /// </summary>
        public DelegateCommand SaveCommand
        {
            get { return _saveCommand ?? (_saveCommand = new DelegateCommand(Save)); }
        }

        /// <summary>
        /// "Temp °F" for FahrenheitUomId, "Temp °C" for any other unit id (0 included).
        /// </summary>
        public static string TemperatureHeader(int temperatureUomId)
        {
            return temperatureUomId == FahrenheitUomId ? "Temp °F" : "Temp °C";
        }

        /// <summary>
        /// One grid row for each time, in the order given.
        /// </summary>
        public static List<AnesthesiaMonitoringDetailChart> BuildTimeGrid(IEnumerable<DateTime> times)
        {
            return (times ?? Enumerable.Empty<DateTime>()).Select(t => new AnesthesiaMonitoringDetailChart { Time = t }).ToList();
        }

        /// <summary>
        /// Time of a row added to the grid: RowIntervalMinutes after the latest row, or the
        /// induction time when the grid has no rows.
        /// </summary>
        public static DateTime NextRowTime(IEnumerable<AnesthesiaMonitoringDetailChart> rows, DateTime inductionTime)
        {
            var list = rows == null ? new List<AnesthesiaMonitoringDetailChart>() : rows.ToList();
            return list.Count == 0 ? inductionTime : list.Max(r => r.Time).AddMinutes(RowIntervalMinutes);
        }

        private void AddRow()
        {
            ChartTimeDetails.Add(new AnesthesiaMonitoringDetailChart { Time = NextRowTime(ChartTimeDetails, InductionTime) });
        }

        private ListCommonIdModel ReadCriList()
        {
            try
            {
                return _controller.GetDiagnosisCategory() ?? new ListCommonIdModel();
            }
            catch (Exception ex)
            {
                CommonResource.LogException(ex);
                return new ListCommonIdModel();
            }
        }

        private void Save()
        {
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }
            if (ChartID == Guid.Empty)
            {
                AlertConfirm("Please save the Anesthetic Monitoring Chart first.");
                return;
            }

            int cri1 = 0;
            int cri2 = 0;
            if (base.View != null)
            {
                cri1 = ToInt(base.View.rcbCRI1.SelectedValue);
                cri2 = ToInt(base.View.rcbCRI2.SelectedValue);
            }

            ShowChildFormLoader();
            ResponseProxy response = SaveRows(cri1, cri2);
            HideChildFormLoader();
            if (response == null)
            {
                AlertConfirm("Your request could not be processed. Please try again.");
                return;
            }

            // Saved: leaving the chart no longer asks about unsaved changes.
            RemoveProperty("IsSaveChanged5");
            SetProperty("IsSaveChanged5", false);
            // The chart's PDF, with its monitoring times, is made and uploaded for its PDF button.
            ExportChart.PdfExportAnestheticChart(ChartID, ActionType.Changed, true);
        }

        /// <summary>
        /// Sends the rows, in time order with their readings, with the CRIs chosen and the
        /// temperature unit (EVVETIA.Win.BusinessLogic ChartDetail.SaveChartTimeDetails).
        /// </summary>
        public ResponseProxy SaveRows(int cri1, int cri2)
        {
            foreach (var row in ChartTimeDetails)
            {
                row.ChartID = ChartID;
            }
            return _controller.SaveChartTimeDetails(ChartID, cri1, cri2, TemperatureUOMID, ChartTimeDetails.OrderBy(r => r.Time).Cast<AnestheticChartTimeDetail>().ToList());
        }

        private static int ToInt(object value)
        {
            int result;
            return value != null && int.TryParse(value.ToString(), out result) ? result : 0;
        }
    }
}
