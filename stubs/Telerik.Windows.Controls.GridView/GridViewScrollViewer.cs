// Stand-in for Telerik UI for WPF: GridViewScrollViewer, the scroll viewer that hosts RadGridView's rows.
using System.Windows.Controls;

namespace Telerik.Windows.Controls.GridView
{
    public class GridViewScrollViewer : ScrollViewer
    {
    }
}
