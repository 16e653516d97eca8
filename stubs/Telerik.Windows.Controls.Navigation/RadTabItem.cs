// Stand-in for Telerik UI for WPF: RadTabItem, a tab of RadTabControl.
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadTabItem : TabItem
    {
    }
}
