// Stand-in for Telerik UI for WPF: RadListBoxItem, the item container of RadListBox.
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadListBoxItem : ListBoxItem
    {
    }
}
