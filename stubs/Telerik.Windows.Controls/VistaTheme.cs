// Stand-in for Telerik UI for WPF: VistaTheme, the "Vista" theme.
namespace Telerik.Windows.Controls
{
    public class VistaTheme : Theme
    {
        public VistaTheme() : base("Vista", "#3399FF")
        {
        }
    }
}
