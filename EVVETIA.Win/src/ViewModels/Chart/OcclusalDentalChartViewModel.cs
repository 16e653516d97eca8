using System;
using System.Collections.Generic;
using System.Linq;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Models.Chart;
using EVVETIA.Win.Commands;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.Models.Chart;
using DentalChartList = EVVETIA.Win.BusinessLogic.Controller.MedicalRecords.DentalChart.List;

namespace EVVETIA.Win.ViewModels.Chart
{
    /// <summary>
    /// View model of the occlusal dental chart list (_ListOcclusalDentalChart): the dental charts
    /// (each carries its occlusal chart) the signed-in user may see, newest first, with search and
    /// refresh; a tile opens its occlusal chart. The screen itself handles the add, lock and date
    /// picker actions. The file viewer
    /// also keeps one (made without a context) as the screen to go back to.
    /// </summary>
    public class OcclusalDentalChartViewModel : ChartTilesViewModel
    {
        private const string ScreenName = "_ListOcclusalDentalChart";

        private List<DentalChartTiles> _occlusalDentalCharts = new List<DentalChartTiles>();
        private DelegateCommand<object> _openCommand;

        public OcclusalDentalChartViewModel()
        {
        }

        public OcclusalDentalChartViewModel(object context)
        {
            OcclusalDentalCharts = GetCharts(string.Empty);
            SetTileViewFocussed(100);
        }

        /// <summary>
        /// The charts shown as tiles.
        /// </summary>
        public List<DentalChartTiles> OcclusalDentalCharts
        {
            get { return _occlusalDentalCharts; }
            set
            {
                _occlusalDentalCharts = value ?? new List<DentalChartTiles>();
                OnPropertyChanged("OcclusalDentalCharts");
            }
        }

        /// <summary>
        /// Opens the occlusal chart of the tile given as parameter (_EditOcclusalDentalChart).
        /// </summary>
        public DelegateCommand<object> OpenCommand
        {
            get { return _openCommand ?? (_openCommand = new DelegateCommand<object>(tile => Open((DentalChartTiles)tile), arg => true)); }
        }

        private static void Open(DentalChartTiles tile)
        {
            AppHelper.SetFormData(new DentalChartModels
            {
                ChartID = tile.ID,
                PatientID = tile.PatientID,
                PatientCode = tile.PatientCode,
                PatientName = tile.PatientName,
                ClientID = tile.ClientID,
                ClientName = tile.ClientName,
                VetName = tile.VetName,
                Date = tile.Date,
                SpeciesID = tile.SpeciesID,
                DentitionType = tile.DentitionType,
                IsViewOnly = true,
            });
            AppHelper.SetPageHeader("Occlusal Dental Chart");
            AppHelper.LoadView(new EditOcclusalDentalChartViewModel());
        }

        /// <summary>
        /// Locks the chart whose ID the application property "LockRecordID" holds, from lockDate.
        /// </summary>
        public ResponseProxyStatus Lock(DateTime? lockDate)
        {
            return new DentalChartList(ScreenName).Lock(lockDate);
        }

        protected override void ShowCharts(string text)
        {
            OcclusalDentalCharts = GetCharts(text);
        }

        /// <summary>
        /// The charts the user may see, through the dental chart controller's role filters: an
        /// empty search text lists the saved charts (no autosaves) with the "Displaying N recent
        /// records." line, any other text searches and drops autosaves from the answer.
        /// </summary>
        private List<DentalChartTiles> GetCharts(string searchText)
        {
            bool search = !string.IsNullOrWhiteSpace(searchText);
            var charts = new DentalChartList(ScreenName);
            List<DentalChartTiles> tiles = (search ? charts.Search(searchText) : charts.GetList()) ?? new List<DentalChartTiles>();
            tiles = tiles.Where(t => !search || !t.IsAutoSave).OrderByDescending(t => t.ModifiedDate).ToList();

            SetCountLines(tiles, search);
            return tiles;
        }
    }
}
