// Stand-in for Telerik UI for WPF: SummerTheme, the "Summer" theme.
namespace Telerik.Windows.Controls
{
    public class SummerTheme : Theme
    {
        public SummerTheme() : base("Summer", "#E8A33D")
        {
        }
    }
}
