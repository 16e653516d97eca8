// Stand-in for Telerik UI for WPF: RadListBox, a list box whose items are RadListBoxItem containers.
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadListBox : ListBox
    {
        private ListBoxSelectionHelper selectionHelper;

        /// <summary>Adds to and removes from the selection in bulk.</summary>
        public ListBoxSelectionHelper SelectionHelper => selectionHelper ?? (selectionHelper = new ListBoxSelectionHelper(this));

        protected override DependencyObject GetContainerForItemOverride() => new RadListBoxItem();

        protected override bool IsItemItsOwnContainerOverride(object item) => item is RadListBoxItem;
    }
}
