// Stand-in for Telerik UI for WPF: Windows8Theme, the "Windows 8" theme.
namespace Telerik.Windows.Controls
{
    public class Windows8Theme : Theme
    {
        public Windows8Theme() : base("Windows 8", "#25A0DA")
        {
        }
    }
}
