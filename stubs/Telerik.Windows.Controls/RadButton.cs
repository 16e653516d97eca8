// Stand-in for Telerik UI for WPF: RadButton, a WPF button.
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadButton : Button
    {
    }
}
