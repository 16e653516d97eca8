// Stand-in for Telerik UI for WPF: RadMenuItem, a WPF menu item whose Click carries RadRoutedEventArgs.
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadMenuItem : MenuItem
    {
        public static new readonly RoutedEvent ClickEvent = EventManager.RegisterRoutedEvent("Click", RoutingStrategy.Bubble,
            typeof(RadRoutedEventHandler), typeof(RadMenuItem));

        /// <summary>Raised when the item is clicked (after its command, if any, has run).</summary>
        public new event RadRoutedEventHandler Click
        {
            add => AddHandler(ClickEvent, value);
            remove => RemoveHandler(ClickEvent, value);
        }

        protected override void OnClick()
        {
            base.OnClick();
            RaiseEvent(new RadRoutedEventArgs(ClickEvent, this));
        }

        protected override DependencyObject GetContainerForItemOverride() => new RadMenuItem();

        protected override bool IsItemItsOwnContainerOverride(object item) => item is RadMenuItem;
    }
}
