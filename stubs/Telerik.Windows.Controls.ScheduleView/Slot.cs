// Stand-in for Telerik UI for WPF: Slot, a span of a schedule that appointments can be put in.
using System;

namespace Telerik.Windows.Controls.ScheduleView
{
    public class Slot : DateSpan
    {
        public Slot()
        {
        }

        public Slot(DateTime start, DateTime end) : base(start, end)
        {
        }
    }
}
