// Stand-in for Telerik UI for WPF: RadSelectionChangedEventHandler, the handler type of Telerik selectors' SelectionChanged.
namespace Telerik.Windows.Controls
{
    public delegate void RadSelectionChangedEventHandler(object sender, RadSelectionChangedEventArgs e);
}
