// Stand-in for Telerik UI for WPF: GridViewRowItem, the base of RadGridView's row containers.
using System.Windows.Controls;

namespace Telerik.Windows.Controls.GridView
{
    public abstract class GridViewRowItem : DataGridRow
    {
    }
}
