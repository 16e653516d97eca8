// Stand-in for Telerik UI for WPF: DateSpan, a span of time from Start to End.
using System;

namespace Telerik.Windows.Controls.ScheduleView
{
    public class DateSpan
    {
        public DateSpan()
        {
        }

        public DateSpan(DateTime start, DateTime end)
        {
            Start = start;
            End = end;
        }

        public DateTime Start { get; set; }

        public DateTime End { get; set; }
    }
}
