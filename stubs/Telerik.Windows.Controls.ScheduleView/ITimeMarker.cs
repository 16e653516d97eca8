// Stand-in for Telerik UI for WPF: ITimeMarker, the named mark (busy, free ...) an appointment may carry.
namespace Telerik.Windows.Controls.ScheduleView
{
    public interface ITimeMarker
    {
        string TimeMarkerName { get; }
    }
}
