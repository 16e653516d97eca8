// Stand-in for Telerik UI for WPF: RadSlider, a WPF slider.
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadSlider : Slider
    {
    }
}
