/*
 * A ListView whose GridView columns sort the bound items when their headers are clicked. Header
 * clicks bubble up as button clicks to OnHeaderClicked, which picks the column and direction.
 * SortList then applies a single sort key to the items' default collection view, and
 * UpdateHeaderTemplate swaps header styles to mark the sorted column. The three fields carry the
 * sort state between clicks, so the first click on a column sorts ascending and each further click
 * on it reverses the order.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace EVVETIA.Win.Classes
{
    public class SortableListView : ListView
    {
        /// <summary>
        /// Column currently sorted; null until the first qualifying header click.
        /// </summary>
        SortListViewColumn sortColumn;

        /// <summary>
        /// Column sorted before the current one, kept so its header style can be reset; null after
        /// the same column is clicked again.
        /// </summary>
        SortListViewColumn previousSortColumn;

        ListSortDirection sortDirection;

        protected override void OnInitialized(EventArgs e)
        {
            // GridViewColumnHeader derives from ButtonBase, so header clicks bubble here as
            // ClickEvent; other buttons inside the list arrive too and are filtered out below.
            this.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(OnHeaderClicked));
            base.OnInitialized(e);
        }

        private void OnHeaderClicked(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader header = e.OriginalSource as
                GridViewColumnHeader;
            // The padding header fills the space to the right of the last column and has no column
            // to sort.
            if (header == null || header.Role ==
                GridViewColumnHeaderRole.Padding)
            {
                return;
            }

            SortListViewColumn column = header.Column as SortListViewColumn;
            // Only SortListViewColumn columns carry a sort property and style; clicks on other
            // column types are ignored.
            if (column == null)
            {
                return;
            }

            if (sortColumn != column)
            {
                previousSortColumn = sortColumn;
                sortColumn = column;
                // Switching to a new column always restarts at ascending, whatever direction the
                // old column had.
                sortDirection = ListSortDirection.Ascending;
            }
            else
            {
                previousSortColumn = null;
                sortDirection = (sortDirection ==
                ListSortDirection.Ascending ? ListSortDirection.Descending :
                ListSortDirection.Ascending);
            }

            SortList(column.SortProperty);
            UpdateHeaderTemplate();
        }

        private void SortList(string propertyName)
        {
            // Any exception while getting the view or sorting is swallowed, leaving the items in
            // their previous order.
            try
            {
                ICollectionView cView =
                    CollectionViewSource.GetDefaultView(ItemsSource);

                // Clearing first keeps exactly one sort key, so the new column replaces earlier
                // sorts instead of adding to them.
                cView.SortDescriptions.Clear();
                SortDescription sd = new
                   SortDescription(propertyName, sortDirection);
                cView.SortDescriptions.Add(sd);
                cView.Refresh();
            }
            catch
            {
            }
        }

        private void UpdateHeaderTemplate()
        {
            Style newHeaderStyle;

            // The previous column goes back to the style keyed by its bare SortStyle name; a
            // missing resource leaves its current style.
            if (previousSortColumn != null && previousSortColumn.SortStyle !=
                null)
            {
                newHeaderStyle = TryFindResource(previousSortColumn.SortStyle)
                    as Style;
                if (newHeaderStyle != null)
                {
                    previousSortColumn.HeaderContainerStyle = newHeaderStyle;
                }
            }

            if (sortColumn.SortStyle != null)
            {
                // The key is SortStyle plus the direction name: a SortStyle of "ColumnHeader"
                // sorted descending looks up "ColumnHeaderDescending".
                string styleKey = sortColumn.SortStyle + sortDirection.ToString();
                newHeaderStyle = TryFindResource(styleKey) as Style;
                if (newHeaderStyle != null)
                {
                    sortColumn.HeaderContainerStyle = newHeaderStyle;
                }
            }
        }
    }
}
