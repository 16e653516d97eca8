// Stand-in for Telerik UI for WPF: RadPathButton, a RadButton (the path drawing of the real control is not used by the program).
namespace Telerik.Windows.Controls
{
    public class RadPathButton : RadButton
    {
    }
}
