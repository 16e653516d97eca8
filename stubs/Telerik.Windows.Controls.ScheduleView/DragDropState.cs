// Stand-in for Telerik UI for WPF: DragDropState, what is being dragged (or resized) in a schedule and where to.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Telerik.Windows.Controls.ScheduleView;

namespace Telerik.Windows.Controls
{
    public class DragDropState
    {
        /// <summary>The appointment under the pointer.</summary>
        public IOccurrence Appointment { get; set; }

        /// <summary>Every appointment being dragged.</summary>
        public IEnumerable<IOccurrence> DraggedAppointments { get; set; } = Enumerable.Empty<IOccurrence>();

        /// <summary>The slots the dragged appointments would take, in the same order.</summary>
        public IEnumerable<Slot> DestinationSlots { get; set; } = Enumerable.Empty<Slot>();

        /// <summary>The appointments collection of the schedule they are dropped on; null outside a schedule.</summary>
        public IEnumerable DestinationAppointmentsSource { get; set; }

        public bool IsControlPressed { get; set; }
    }
}
