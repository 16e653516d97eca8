using System.Windows.Controls;

namespace EVVETIA.Win.Classes
{
    /// <summary>
    /// GridView column that SortableListView can sort by: SortProperty names the item property to
    /// sort on, SortStyle the resource key of the header style ("Ascending" or "Descending" is
    /// appended for the sorted column).
    /// </summary>
    public class SortListViewColumn : GridViewColumn
    {
        public string SortProperty { get; set; }

        public string SortStyle { get; set; }
    }
}
