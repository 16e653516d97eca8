// Stand-in for Telerik UI for WPF: Expression_DarkTheme, the "Expression Dark" theme.
namespace Telerik.Windows.Controls
{
    public class Expression_DarkTheme : Theme
    {
        public Expression_DarkTheme() : base("Expression Dark", "#3C3C3C")
        {
        }
    }
}
