// Stand-in for Telerik UI for WPF: Telerik.Windows.Controls.Label, a WPF label.
namespace Telerik.Windows.Controls
{
    public class Label : System.Windows.Controls.Label
    {
    }
}
