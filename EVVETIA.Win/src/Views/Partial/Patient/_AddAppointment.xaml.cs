/*
 * Hosts an appointment form whose constructor pairs it with an AddAppointmentViewModel over a new
 * AppointmentModel, collapses three layout rows, applies the user's date pattern to three date
 * pickers and sets button visibility from the "_Calendar" permission entry. Save builds an
 * AppointmentModel from the controls, with AppHelper.GetFormData supplying fallback IDs, and hands
 * it to the view model. Delete removes the booking named by txtAppointmentID, if one is set. Each
 * button returns to a new calendar view on success and stays on the form behind a notice on
 * failure.
 */
using EVVETIA.Objects;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Win.Classes;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.Models;
using EVVETIA.Win.ViewModels.Patient;
using EVVETIA.Win.ViewModels.Base.Interface;
using BusinessObjects;
using RTFEditor;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace EVVETIA.Win.Views.Partial.Patient
{
    /// <summary>
    /// Interaction logic for _Addappointment.xaml
    /// </summary>
    public partial class _AddAppointment : UserControl, IGenericView
    {
        #region Property

        bool IsEdit = false;
        private bool isFocus;
        #endregion
        /// <summary>
        /// Read once when the control is built; the permission checks and the deleting user's ID
        /// both come from this snapshot.
        /// </summary>
        private UserSetting currentUser = AppHelper.GetCurrentUserSetting();
        bool IsReferringVetAccept = (Application.Current.Properties["UserSetting"] as UserSetting).IsReferringVetAccept;
        List<CommonModel> lstClient = new List<CommonModel>();

        private bool IsReferringVetAcceptValue;
        public _AddAppointment()
        {
            InitializeComponent();

            AppointmentModel obj = new AppointmentModel();
            // The view model gets a back reference so it can reach this control.
            this.DataContext = new AddAppointmentViewModel(obj);
            (this.DataContext as AddAppointmentViewModel).View = this;

            // Zero height keeps these rows out of the layout when the form opens.
            rowRecurrence.Height = new GridLength(0);
            row7.Height = new GridLength(0);
            row5.Height = new GridLength(0);
            // In .NET "yyy" prints at least three year digits, so the fallback shows a year such
            // as 2024 in full.
            string name = (Application.Current.Properties["UserSetting"] as UserSetting).DateFormat ?? "MM-dd-yyy";
            // new CultureInfo returns a writable instance, which lets ShortDatePattern be changed
            // for each picker separately.
            rcalDate.Culture = new System.Globalization.CultureInfo("en-US");
            rcalDate.Culture.DateTimeFormat.ShortDatePattern = name;
            rcalDailyStartDate.Culture = new System.Globalization.CultureInfo("en-US");
            rcalDailyStartDate.Culture.DateTimeFormat.ShortDatePattern = name;
            rcalDailyEndDate.Culture = new System.Globalization.CultureInfo("en-US");
            rcalDailyEndDate.Culture.DateTimeFormat.ShortDatePattern = name;
            #region Permissions


            // Save stays visible if the user may either add or edit calendar records.
            btnSave.Visibility = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_Calendar").AddRecord);
            if (btnSave.Visibility != Visibility.Visible)
                btnSave.Visibility = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_Calendar").EditRecord);

            btnDelete.Visibility = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_Calendar").DeleteRecord);

            // The client box is disabled only when bit 32 is set in RoleBitValue and AddRecord
            // equals 2.
            if ((currentUser.CurrentUser.RoleBitValue & 32) == 32)
            {

                if (currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_Calendar").AddRecord == 2)
                    rcbClient.IsEnabled = false;

            }
            #endregion

            DataObject.AddPastingHandler(rcbClient, OnPaste);
        }

        /// <summary>
        /// Save: posts the form's appointment (AddAppointmentViewModel.SaveAppointment) and goes
        /// back to the calendar, which shows it in its slot.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Only the date part is kept, and an empty picker falls back to today.
            DateTime date = (rcalDate.SelectedDate ?? DateTime.Today).Date;
            int.TryParse(rcalStartHour.Text, out int hour);
            // A failed TryParse leaves 0, so a blank hour or minute counts as 0. For 3:30 PM the
            // start is 3 % 12 + 12 = 15 hours plus 30 minutes; 12 PM gives 12 and 12 AM gives 0.
            int.TryParse(rcalStartMin.Text, out int minute);
            // The start is read on a 12-hour clock: 12 AM is midnight, 12 PM noon.
            DateTime start = date.AddHours(hour % 12 + (rcalTimeDay.Text == "PM" ? 12 : 0)).AddMinutes(minute);
            // "All Day" fails to parse, but the end line ignores these values in that case.
            // Otherwise 15:30 plus 1 h 45 gives 17:15, and 23:00 plus 2 h ends at 01:00 on the
            // next day.
            int.TryParse(rcalHourDur.Text, out int hours);
            int.TryParse(rcalMinDur.Text, out int minutes);
            // An all-day booking ends at 23:59, as Display reads it back.
            DateTime end = rcalHourDur.Text == "All Day" ? date.AddHours(23).AddMinutes(59) : start.AddHours(hours).AddMinutes(minutes);
            // Non-empty text must be a valid GUID or the Guid constructor throws.
            Guid noteId = string.IsNullOrEmpty(txtNoteID.Text) ? Guid.Empty : new Guid(txtNoteID.Text);
            // A box whose list holds no entry for the booking's own owner, patient or vet keeps
            // the booking's id (the one the form was opened with).
            var shown = AppHelper.GetFormData() as AppointmentModel ?? new AppointmentModel();
            // The note shares the appointment's note ID, client and patient, and is dated at the
            // start time.
            var appointment = new AppointmentModel
            {
                ID = string.IsNullOrEmpty(txtAppointmentID.Text) ? Guid.Empty : new Guid(txtAppointmentID.Text),
                NoteID = noteId,
                Type = Convert.ToInt32(rcbType.SelectedValue),
                Date = date,
                StartTime = start,
                EndTime = end,
                ClientID = IdOf(rcbClient, shown.ClientID),
                ClientName = rcbClient.Text,
                PatientID = IdOf(rcbPatient, shown.PatientID),
                ReferringVetID = IdOf(rcbReferringVet, shown.ReferringVetID),
                ReferringVetName = rcbReferringVet.Text,
                AttendingVetID = IdOf(rcbAttendingVet, shown.AttendingVetID),
                PracticeUserID = IdOf(rcbPracticeUser, shown.PracticeUserID),
                NotesDetail = new NotesModel { ID = noteId, ClientID = IdOf(rcbClient, shown.ClientID), PatientID = IdOf(rcbPatient, shown.PatientID), Date = start, Title = txtTitle.Text, Notes = txtNotes.Text }
            };
            // A null result and a false Status are both handled as failure.
            var result = AddAppointmentViewModel.SaveAppointment(appointment);
            if (result == null || !result.Status)
            {
                // Returning here leaves the form and its entries in place.
                new frmAllertConfirmFor_OK("EVVETIA Notice", "Save failed.", false).ShowDialog();
                return;
            }
            AppHelper.LoadView(new _Calendar());
        }

        /// <summary>
        /// Delete: removes the booking shown and goes back to the calendar.
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // An empty ID means nothing is stored yet, so the form just goes back to the calendar.
            if (!string.IsNullOrEmpty(txtAppointmentID.Text))
            {
                var result = AddAppointmentViewModel.DeleteAppointment(new Guid(txtAppointmentID.Text), currentUser.CurrentUser.ID);
                if (result == null || !result.Status)
                {
                    new frmAllertConfirmFor_OK("EVVETIA Notice", "An error occurred while processing your request. Please try again.", false).ShowDialog();
                    return;
                }
            }
            AppHelper.LoadView(new _Calendar());
        }

        private static Guid IdOf(Telerik.Windows.Controls.RadComboBox box, Guid shown)
        {
            // Falls back when SelectedValue is null, is not a Guid, or is Guid.Empty. For example,
            // with nothing selected the ID from the form data is kept.
            return box.SelectedValue is Guid id && id != Guid.Empty ? id : shown;
        }
    }
}
