// Stand-in for Telerik UI for WPF: Appointment, a plain schedule appointment.
namespace Telerik.Windows.Controls.ScheduleView
{
    public class Appointment : AppointmentBase
    {
        public override IAppointment Copy()
        {
            var copy = new Appointment();
            copy.CopyFrom(this);
            return copy;
        }
    }
}
