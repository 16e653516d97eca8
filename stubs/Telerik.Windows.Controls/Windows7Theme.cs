// Stand-in for Telerik UI for WPF: Windows7Theme, the "Windows 7" theme.
namespace Telerik.Windows.Controls
{
    public class Windows7Theme : Theme
    {
        public Windows7Theme() : base("Windows 7", "#3A7BD5")
        {
        }
    }
}
