using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Win.Classes;
using EVVETIA.Win.Commands;
using EVVETIA.Win.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Windows.Input;

namespace EVVETIA.Win.ViewModels.Patient
{
    /// <summary>
    /// The calendar (_Calendar, the screen of the "_Calendar" permission): the practice's
    /// appointments of the week shown, as the schedule's appointments (Task).
    /// </summary>
    public class CalendarViewModel : GenericFormViewModel
    {
        private List<AppointmentModel> _appointments = new List<AppointmentModel>();

        /// <summary>
        /// The schedule's appointments; a drop moves them in place (CustomDragDropBehavior).
        /// </summary>
        public ObservableCollection<Task> Appointments { get; } = new ObservableCollection<Task>();

        /// <summary>
        /// The first day shown; the week from it is loaded.
        /// </summary>
        public DateTime StartDate { get; private set; }

        /// <summary>
        /// Loads this week's appointments; the context is not used (Main passes none).
        /// </summary>
        public CalendarViewModel(object context)
        {
            Load(DateTime.Today);
        }

        /// <summary>
        /// Reads the appointments that start in the 7 days from startDate.
        /// </summary>
        public void Load(DateTime startDate)
        {
            StartDate = startDate.Date;
            dynamic postData = new ExpandoObject();
            postData.startDate = StartDate.ToString("yyyy-MM-dd");
            postData.endDate = StartDate.AddDays(7).ToString("yyyy-MM-dd");
            _appointments = APIHelper<List<AppointmentModel>>.GetJsonAsync(ServiceRouteData.App.Patient.GET_APPOINTMENTS_FOR_DATERANGE, SourceIdenfifier.APPWPF, postData) ?? new List<AppointmentModel>();
            Appointments.Clear();
            foreach (AppointmentModel appointment in _appointments)
            {
                Appointments.Add(new Task
                {
                    AptId = appointment.ID,
                    Start = appointment.StartTime,
                    End = appointment.EndTime,
                    // The tile names the patient, else the owner, else the booking's title.
                    Subject = appointment.PatientName ?? appointment.ClientName ?? appointment.NotesDetail?.Title,
                    ClientID = appointment.ClientID,
                    ClientName = appointment.ClientName,
                    PatientID = appointment.PatientID,
                    PatientName = appointment.PatientName,
                    AppointmentType = appointment.Type,
                    NoteId = appointment.NoteID
                });
            }
            TotalCount = Appointments.Count > 0 ? "" : "No record was found.";
            OnPropertyChanged("StartDate");
        }

        /// <summary>
        /// The appointment of a tile as read, for the appointment form (null when it is not
        /// shown), at the tile's own start and end: a drop moves the tile without a reload.
        /// </summary>
        public AppointmentModel Find(Task task)
        {
            AppointmentModel appointment = _appointments.FirstOrDefault(a => a.ID == task.AptId);
            if (appointment != null)
            {
                appointment.Date = task.Start.Date;
                appointment.StartTime = task.Start;
                appointment.EndTime = task.End;
            }
            return appointment;
        }

        private DelegateCommand<object> _weekCommand;
        /// <summary>
        /// The previous (-1), this (0) or the next (1) week, as the parameter says.
        /// </summary>
        public ICommand WeekCommand
        {
            get { return _weekCommand ?? (_weekCommand = new DelegateCommand<object>(step => Load(Convert.ToInt32(step) == 0 ? DateTime.Today : StartDate.AddDays(7 * Convert.ToInt32(step))))); }
        }
    }
}
