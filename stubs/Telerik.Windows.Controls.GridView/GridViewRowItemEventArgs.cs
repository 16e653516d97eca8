// Stand-in for Telerik UI for WPF: GridViewRowItemEventArgs, event data naming a row of RadGridView.
using System;

namespace Telerik.Windows.Controls.GridView
{
    public class GridViewRowItemEventArgs : EventArgs
    {
        public GridViewRowItemEventArgs(GridViewRowItem row)
        {
            Row = row;
        }

        /// <summary>The row container.</summary>
        public GridViewRowItem Row { get; }
    }
}
