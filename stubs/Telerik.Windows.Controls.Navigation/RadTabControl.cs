// Stand-in for Telerik UI for WPF: RadTabControl, a WPF tab control whose SelectionChanged carries RadSelectionChangedEventArgs.
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadTabControl : TabControl
    {
        public static new readonly RoutedEvent SelectionChangedEvent = EventManager.RegisterRoutedEvent("SelectionChanged", RoutingStrategy.Bubble,
            typeof(RadSelectionChangedEventHandler), typeof(RadTabControl));

        /// <summary>Raised when this tab control's own selection changes (not for selectors inside its tabs).</summary>
        public new event RadSelectionChangedEventHandler SelectionChanged
        {
            add => AddHandler(SelectionChangedEvent, value);
            remove => RemoveHandler(SelectionChangedEvent, value);
        }

        protected override DependencyObject GetContainerForItemOverride() => new RadTabItem();

        protected override bool IsItemItsOwnContainerOverride(object item) => item is RadTabItem;

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            RaiseEvent(new RadSelectionChangedEventArgs(SelectionChangedEvent, e.RemovedItems, e.AddedItems) { Source = this });
        }
    }
}
