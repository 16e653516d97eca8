// Stand-in for Telerik UI for WPF: RadDatePicker, a RadDateTimePicker that picks a date.
namespace Telerik.Windows.Controls
{
    public class RadDatePicker : RadDateTimePicker
    {
    }
}
