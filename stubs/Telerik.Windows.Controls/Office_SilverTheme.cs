// Stand-in for Telerik UI for WPF: Office_SilverTheme, the "Office Silver" theme.
namespace Telerik.Windows.Controls
{
    public class Office_SilverTheme : Theme
    {
        public Office_SilverTheme() : base("Office Silver", "#8A8F99")
        {
        }
    }
}
