// Stand-in for Telerik UI for WPF: IAppointment, an appointment of a schedule that can be copied.
namespace Telerik.Windows.Controls.ScheduleView
{
    public interface IAppointment : IOccurrence
    {
        string Subject { get; set; }

        IAppointment Copy();

        void CopyFrom(IAppointment other);
    }
}
