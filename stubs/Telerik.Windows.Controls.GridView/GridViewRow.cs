// Stand-in for Telerik UI for WPF: GridViewRow, a data row of RadGridView.
namespace Telerik.Windows.Controls.GridView
{
    public class GridViewRow : GridViewRowItem
    {
    }
}
