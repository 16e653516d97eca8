using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Chart;
using EVVETIA.Win.ViewModels.Base.Interface;
using System.Collections.Generic;
using System.Dynamic;

namespace EVVETIA.Win.ViewModels.Patient
{
    /// <summary>
    /// The practice's notes of one type as tiles, newest first: the recent ones, or those a
    /// search finds.
    /// </summary>
    public abstract class NoteTilesViewModel : MedicalRecordTilesViewModel<DentalChartTiles>
    {
        private readonly NoteType _noteType;

        /// <summary>
        /// Leaves _noteType at its default value and Tiles unset.
        /// </summary>
        protected NoteTilesViewModel()
        {
        }

        protected NoteTilesViewModel(IGenericView view, NoteType noteType, string header)
            : base(view, ServiceRouteData.App.Notes.LOCK_NOTE, header)
        {
            _noteType = noteType;
            // Empty text means no search, so the first load fetches the recent tiles.
            Tiles = GetTiles(string.Empty);
        }

        protected override List<DentalChartTiles> GetTiles(string searchText)
        {
            // Whitespace-only text counts as no search. A real search sends the trimmed text on
            // the search route.
            bool search = !string.IsNullOrWhiteSpace(searchText);
            dynamic parameters = new ExpandoObject();
            parameters.noteType = (int)_noteType;
            if (search)
            {
                parameters.searchText = searchText.Trim();
            }
            List<DentalChartTiles> tiles = APIHelper<List<DentalChartTiles>>.GetJsonAsync(
                search ? ServiceRouteData.App.Notes.SEARCH_NOTE_TILES : ServiceRouteData.App.Notes.GET_ALL_NOTE_TILES, SourceIdenfifier.App, parameters)
                ?? new List<DentalChartTiles>();
            SetCountLines(tiles, search);
            return tiles;
        }
    }
}
