// Stand-in for Telerik UI for WPF: RadComboBoxItem, the item container of RadComboBox.
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadComboBoxItem : ComboBoxItem
    {
    }
}
