// Stand-in for Telerik UI for WPF: Office_BlueTheme, the "Office Blue" theme.
namespace Telerik.Windows.Controls
{
    public class Office_BlueTheme : Theme
    {
        public Office_BlueTheme() : base("Office Blue", "#1E5FA8")
        {
        }
    }
}
