using System;
using System.Collections.Generic;
using System.Linq;
using EVVETIA.Objects.Models.Chart;
using DentalChartList = EVVETIA.Win.BusinessLogic.Controller.MedicalRecords.DentalChart.List;

namespace EVVETIA.Win.ViewModels.Chart
{
    /// <summary>
    /// View model of the dental chart list (_ListDentalChart): the dental charts the signed-in user
    /// may see (the role filters of the chart controller, DentalChart.List), newest first, with
    /// search and refresh. The screen itself handles the add and lock actions.
    /// </summary>
    public class ListDentalChartViewModel : TileListViewModel<DentalChartTiles>
    {
        /// <summary>
        /// The screen the list's permissions are kept under.
        /// </summary>
        public const string ScreenName = "_ListDentalChart";

        public ListDentalChartViewModel()
        {
        }

        public ListDentalChartViewModel(object context)
        {
            Tiles = GetTiles(string.Empty);
            SetTileViewFocussed(100);
        }

        /// <summary>
        /// The saved charts (no autosaves) the user may see, newest first: the practice's recent
        /// ones, or with a search text those the service finds whose patient, client or vet name
        /// or patient code contains it (any case).
        /// </summary>
        protected override List<DentalChartTiles> GetTiles(string searchText)
        {
            var charts = new DentalChartList(ScreenName);
            List<DentalChartTiles> tiles = (string.IsNullOrWhiteSpace(searchText) ? charts.GetList() : charts.Search(searchText.Trim())) ?? new List<DentalChartTiles>();
            tiles = Filter(tiles, searchText);

            SetCountLines(tiles, !string.IsNullOrWhiteSpace(searchText));
            return tiles;
        }

        /// <summary>
        /// Drops autosaved charts, keeps those matching the search text (an empty text keeps all)
        /// and orders the rest newest first.
        /// </summary>
        public static List<DentalChartTiles> Filter(IEnumerable<DentalChartTiles> tiles, string searchText)
        {
            string text = (searchText ?? string.Empty).Trim();
            return tiles
                .Where(t => t != null && !t.IsAutoSave)
                .Where(t => text.Length == 0
                            || Contains(t.PatientName, text)
                            || Contains(t.ClientName, text)
                            || Contains(t.VetName, text)
                            || Contains(t.PatientCode, text))
                .OrderByDescending(t => t.ModifiedDate)
                .ToList();
        }

        private static bool Contains(string value, string text)
        {
            return value != null && value.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
