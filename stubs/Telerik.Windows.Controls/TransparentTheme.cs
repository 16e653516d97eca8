// Stand-in for Telerik UI for WPF: TransparentTheme, the "Transparent" theme.
namespace Telerik.Windows.Controls
{
    public class TransparentTheme : Theme
    {
        public TransparentTheme() : base("Transparent", "#7FA7D3")
        {
        }
    }
}
