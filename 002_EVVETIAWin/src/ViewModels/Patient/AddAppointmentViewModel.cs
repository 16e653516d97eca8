using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels.Base;
using System;
using System.Windows;
using System.Windows.Threading;

namespace EVVETIA.Win.ViewModels.Patient
{
    /// <summary>
    /// Add/edit appointment view model. The appointment form (_AddAppointment) does its own
    /// loading and saving; this view model carries the appointment it was opened with and the
    /// view.
    /// </summary>
    public class AddAppointmentViewModel : GenericFormViewModel
    {
        /// <summary>
        /// The appointment types the form's type box offers (ID: the AppointmentType code).
        /// </summary>
        public ListCommonIdModel AppointmentTypes { get; } = AppointmentTypeList();

        /// <summary>
        /// The appointment the screen was opened with (a blank one for a new booking), or null.
        /// </summary>
        public AppointmentModel Appointment { get; private set; }

        public AddAppointmentViewModel(object context)
        {
            Appointment = context as AppointmentModel;
            // Queued behind the view's construction, so View is set by the time it runs.
            Application.Current?.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(ViewLoaded));
        }

        /// <summary>
        /// Every appointment type with its display name, in the order the form offers them:
        /// the patient visits, the calls and e-mails to the owner and to the referring vet, and
        /// the practice's own appointment (Other) last.
        /// </summary>
        public static ListCommonIdModel AppointmentTypeList()
        {
            return new ListCommonIdModel
            {
                new CommonIdModel { ID = (int)AppointmentType.Consultation, Name = "Consultation" },
                new CommonIdModel { ID = (int)AppointmentType.ConsultAndProcedure, Name = "Consultation and Procedure" },
                new CommonIdModel { ID = (int)AppointmentType.Procedure, Name = "Procedure" },
                new CommonIdModel { ID = (int)AppointmentType.Recheck, Name = "Recheck" },
                new CommonIdModel { ID = (int)AppointmentType.TechnicianAppointment, Name = "Technician Appointment" },
                new CommonIdModel { ID = (int)AppointmentType.PhoneOwner, Name = "Phone Owner" },
                new CommonIdModel { ID = (int)AppointmentType.EmailOwner, Name = "E-mail Owner" },
                new CommonIdModel { ID = (int)AppointmentType.PhoneRefVet, Name = "Phone Referring Vet" },
                new CommonIdModel { ID = (int)AppointmentType.EmailRefVet, Name = "E-mail Referring Vet" },
                new CommonIdModel { ID = (int)AppointmentType.Other, Name = "Other" }
            };
        }

        /// <summary>
        /// Shows the view the data handed on through AppHelper.SetFormData: an AppointmentModel to
        /// edit, anything else (null included) for a new booking.
        /// </summary>
        private void ViewLoaded()
        {
            if (View != null)
                View.Display(AppHelper.GetFormData());
        }
    }
}
