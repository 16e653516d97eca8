// Stand-in for Telerik UI for WPF: RadTileList, a list box of tiles that wrap across the available width.
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadTileList : ListBox
    {
        public RadTileList()
        {
            ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(WrapPanel)));
            ScrollViewer.SetHorizontalScrollBarVisibility(this, ScrollBarVisibility.Disabled);
        }
    }
}
