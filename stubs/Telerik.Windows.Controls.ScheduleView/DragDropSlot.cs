// Stand-in for Telerik UI for WPF: DragDropSlot, the slot an appointment is dragged to, with the appointment it carries.
using System;

namespace Telerik.Windows.Controls.ScheduleView
{
    public class DragDropSlot : Slot
    {
        public DragDropSlot(DateTime start, DateTime end, IAppointment appointment) : base(start, end)
        {
            Appointment = appointment;
        }

        public IAppointment Appointment { get; }
    }
}
