// Stand-in for Telerik UI for WPF: GridViewDataColumn, a RadGridView column bound to a member of the row's item.
namespace Telerik.Windows.Controls
{
    public class GridViewDataColumn : GridViewBoundColumnBase
    {
    }
}
