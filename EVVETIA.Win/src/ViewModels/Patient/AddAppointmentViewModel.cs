using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Objects.Proxies;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Common;
using System;
using System.Dynamic;
using System.Windows;
using System.Windows.Threading;

namespace EVVETIA.Win.ViewModels.Patient
{
    /// <summary>
    /// Add/edit appointment view model. The appointment form (_AddAppointment) does its own
    /// loading; this view model carries the appointment it was opened with and the view, the
    /// appointment types, and saves and deletes the form's appointment.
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
        /// The appointment types as the practice's master items of the AppointmentType kind list
        /// them (ID: the AppointmentType code, Name: the display name), in the order the form
        /// offers them.
        /// </summary>
        public static ListCommonIdModel AppointmentTypeList()
        {
            ListCommonIdModel list = null;
            return CommonResource.BindDropdown(MasterType.AppointmentType, ref list) ?? new ListCommonIdModel();
        }

        /// <summary>
        /// Posts the form's appointment to the Appointment service (an empty ID books a new one);
        /// the answer's Data is the appointment's id.
        /// </summary>
        public static ResponseProxy SaveAppointment(AppointmentModel appointment)
        {
            return APIHelper<ResponseProxy>.PostJsonAsync(ServiceRouteData.App.Patient.SAVE_APPOINTMENT, appointment, SourceIdenfifier.APPWPF);
        }

        /// <summary>
        /// Deletes the appointment with the given id.
        /// </summary>
        public static ResponseProxy DeleteAppointment(Guid appointmentId, Guid modifiedById)
        {
            dynamic postData = new ExpandoObject();
            postData.appointmentId = appointmentId;
            postData.modifiedById = modifiedById;
            return APIHelper<ResponseProxy>.GetJsonAsync(ServiceRouteData.App.Patient.DELETE_APPOINTMENT, SourceIdenfifier.APPWPF, postData);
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
