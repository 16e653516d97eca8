// Stand-in for Telerik UI for WPF: the selection helper of RadListBox, which selects many items at once.
using System.Collections;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class ListBoxSelectionHelper
    {
        private readonly ListBox listBox;

        public ListBoxSelectionHelper(ListBox listBox)
        {
            this.listBox = listBox;
        }

        /// <summary>Adds the given items to the selection (one item only in single selection mode); items not in the list are skipped.</summary>
        public void AddToSelection(IEnumerable items)
        {
            if (items == null) return;
            foreach (object item in items)
            {
                if (!listBox.Items.Contains(item)) continue;
                if (listBox.SelectionMode == SelectionMode.Single) listBox.SelectedItem = item;
                else if (!listBox.SelectedItems.Contains(item)) listBox.SelectedItems.Add(item);
            }
        }
    }
}
