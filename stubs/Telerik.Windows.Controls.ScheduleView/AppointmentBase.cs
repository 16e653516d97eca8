// Stand-in for Telerik UI for WPF: AppointmentBase, an appointment whose properties announce their changes.
using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Telerik.Windows.Controls.ScheduleView
{
    public abstract class AppointmentBase : INotifyPropertyChanged, IAppointment
    {
        private DateTime start;
        private DateTime end;
        private string subject;
        private ITimeMarker timeMarker;

        public event PropertyChangedEventHandler PropertyChanged;

        public DateTime Start
        {
            get => Storage<AppointmentBase>().start;
            set { if (Storage<AppointmentBase>().start != value) { Storage<AppointmentBase>().start = value; OnPropertyChanged(nameof(Start)); } }
        }

        public DateTime End
        {
            get => Storage<AppointmentBase>().end;
            set { if (Storage<AppointmentBase>().end != value) { Storage<AppointmentBase>().end = value; OnPropertyChanged(nameof(End)); } }
        }

        public string Subject
        {
            get => Storage<AppointmentBase>().subject;
            set { if (Storage<AppointmentBase>().subject != value) { Storage<AppointmentBase>().subject = value; OnPropertyChanged(nameof(Subject)); } }
        }

        /// <summary>The appointment's time marker; null when it has none.</summary>
        public ITimeMarker TimeMarker
        {
            get => Storage<AppointmentBase>().timeMarker;
            set { if (Storage<AppointmentBase>().timeMarker != value) { Storage<AppointmentBase>().timeMarker = value; OnPropertyChanged(nameof(TimeMarker)); } }
        }

        public abstract IAppointment Copy();

        /// <summary>Takes start, end, subject and time marker from the other appointment.</summary>
        public virtual void CopyFrom(IAppointment other)
        {
            if (other == null) return;
            Start = other.Start;
            End = other.End;
            Subject = other.Subject;
            if (other is AppointmentBase appointment) TimeMarker = appointment.TimeMarker;
        }

        /// <summary>The object that holds the appointment's values; the stand-in keeps them on the appointment itself.</summary>
        protected T Storage<T>() where T : AppointmentBase => (T)this;

        protected void OnPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        /// <summary>Announces the change of the property the expression reads (() => this.Name).</summary>
        protected void OnPropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            var body = propertyExpression.Body as MemberExpression ?? (propertyExpression.Body as UnaryExpression)?.Operand as MemberExpression;
            if (body == null) throw new ArgumentException("The expression must read a property.", nameof(propertyExpression));
            OnPropertyChanged(body.Member.Name);
        }
    }
}
