// Stand-in for Telerik UI for WPF: IOccurrence, something that takes up a span of time in a schedule.
using System;

namespace Telerik.Windows.Controls.ScheduleView
{
    public interface IOccurrence
    {
        DateTime Start { get; set; }

        DateTime End { get; set; }
    }
}
