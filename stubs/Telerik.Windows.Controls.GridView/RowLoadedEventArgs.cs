// Stand-in for Telerik UI for WPF: RowLoadedEventArgs, the row and item of RadGridView's RowLoaded event.
namespace Telerik.Windows.Controls.GridView
{
    public class RowLoadedEventArgs : GridViewRowItemEventArgs
    {
        public RowLoadedEventArgs(GridViewRowItem row, object dataElement) : base(row)
        {
            DataElement = dataElement;
        }

        /// <summary>The item the row shows.</summary>
        public object DataElement { get; }
    }
}
