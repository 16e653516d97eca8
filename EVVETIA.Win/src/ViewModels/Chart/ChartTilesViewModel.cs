using EVVETIA.Objects.Models.Chart;
using EVVETIA.Win.Commands;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Common;
using System.Collections.Generic;
using System.Windows.Input;
using Telerik.Windows.Controls;

namespace EVVETIA.Win.ViewModels.Chart
{
    /// <summary>
    /// A list of charts shown as tiles, with the search box's Search and Refresh commands: each
    /// lists the charts again through ShowCharts, Refresh after emptying the box.
    /// </summary>
    public abstract class ChartTilesViewModel : GenericFormViewModel
    {
        private DelegateCommand<object> _searchCommand;
        private DelegateCommand<object> _refreshCommand;

        /// <summary>
        /// Searches with the text of the search box given as parameter; an empty text lists all.
        /// </summary>
        public DelegateCommand<object> SearchCommand
        {
            get { return _searchCommand ?? (_searchCommand = new DelegateCommand<object>(box => Show(box, false), arg => true)); }
        }

        /// <summary>
        /// Empties the search box given as parameter and lists every chart again.
        /// </summary>
        public DelegateCommand<object> RefreshCommand
        {
            get { return _refreshCommand ?? (_refreshCommand = new DelegateCommand<object>(box => Show(box, true), arg => true)); }
        }

        /// <summary>
        /// Lists the charts that match the text (all of them for an empty text).
        /// </summary>
        protected abstract void ShowCharts(string text);

        /// <summary>
        /// The "No record was found." line, shown when the list is empty.
        /// </summary>
        protected void SetCountLine(int count)
        {
            TotalCount = count > 0 ? string.Empty : "No record was found.";
            ShowandHide = count > 0;
        }

        /// <summary>
        /// The count line, and for a full list (no search) the "Displaying N recent records." line:
        /// N is the practice's number the charts carry, or the user's when there are none.
        /// </summary>
        protected void SetCountLines(List<DentalChartTiles> tiles, bool search)
        {
            SetCountLine(tiles.Count);
            if (!search)
            {
                int recent = tiles.Count > 0 ? tiles[0].PracticeNoOfRecords : currentUser.NumberOFCount;
                TotalDisplayingRecentRecords = "Displaying " + recent + " recent records.";
                DisplayingRecentRecordsShowandHide = true;
            }
            else
            {
                TotalDisplayingRecentRecords = string.Empty;
                DisplayingRecentRecordsShowandHide = false;
            }
        }

        private void Show(object searchBox, bool refresh)
        {
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }
            var box = searchBox as RadWatermarkTextBox;
            if (refresh && box != null)
            {
                box.Text = string.Empty;
            }
            Mouse.OverrideCursor = Cursors.Wait;
            ShowCharts(box != null ? box.Text : string.Empty);
            SetTileViewFocussed(100);
            CommonResource.RemoveCursor();
        }
    }
}
