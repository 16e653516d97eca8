using System.Collections.Generic;

namespace EVVETIA.Win.ViewModels.Chart
{
    /// <summary>
    /// A list of records of one kind shown as tiles (Tiles), which Search and Refresh list again
    /// through GetTiles.
    /// </summary>
    public abstract class TileListViewModel<T> : ChartTilesViewModel
    {
        private List<T> _tiles = new List<T>();

        /// <summary>
        /// The records shown as tiles.
        /// </summary>
        public List<T> Tiles
        {
            get { return _tiles; }
            set
            {
                _tiles = value ?? new List<T>();
                OnPropertyChanged("Tiles");
            }
        }

        /// <summary>
        /// The records that match the text (all of them for an empty text), the count lines set.
        /// </summary>
        protected abstract List<T> GetTiles(string searchText);

        protected override void ShowCharts(string text)
        {
            Tiles = GetTiles(text);
        }
    }
}
