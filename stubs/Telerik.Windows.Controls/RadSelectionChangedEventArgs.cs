// Stand-in for Telerik UI for WPF: RadSelectionChangedEventArgs, the selection change data of Telerik's selectors.
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadSelectionChangedEventArgs : SelectionChangedEventArgs
    {
        public RadSelectionChangedEventArgs(RoutedEvent routedEvent, IList removedItems, IList addedItems) : base(routedEvent, removedItems, addedItems)
        {
        }
    }
}
