// Stand-in for Telerik UI for WPF: Office_BlackTheme, the "Office Black" theme.
namespace Telerik.Windows.Controls
{
    public class Office_BlackTheme : Theme
    {
        public Office_BlackTheme() : base("Office Black", "#2B2B2B")
        {
        }
    }
}
