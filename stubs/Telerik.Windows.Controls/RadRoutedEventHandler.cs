// Stand-in for Telerik UI for WPF: Telerik.Windows.RadRoutedEventHandler, the handler type of Telerik's own routed events.
namespace Telerik.Windows
{
    public delegate void RadRoutedEventHandler(object sender, RadRoutedEventArgs e);
}
