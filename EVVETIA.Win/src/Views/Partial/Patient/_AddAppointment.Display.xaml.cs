/*
 * Fills the _AddAppointment form from the object passed to Display. An AppointmentModel starts
 * edit mode: the dropdowns are loaded, then the client, patient, vets, notes, start time and
 * duration are copied in. After that, the type selected in rcbType decides which fields are
 * visible and which grid rows they sit in, and a second pass by type loads patient or client
 * alerts from the service into the alert panel. Any other context, null included, sets up a blank
 * new appointment whose vet, start time and client come from entries in
 * Application.Current.Properties. The edit path also writes the appointment ID and a
 * medical-history search record back into those properties.
 */
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Enums;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.Client;
using EVVETIA.Objects.Models.Doctor;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Win.Models;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.ViewModels.Patient;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace EVVETIA.Win.Views.Partial.Patient
{
    /// <summary>
    /// Interaction logic for _AddAppointment.xaml
    /// </summary>
    public partial class _AddAppointment : UserControl, IGenericView
    {
        #region Public Methods

        /// <summary>
        /// Display
        /// </summary>
        /// <param name="context"></param>
        public void Display(object context)
        {
            // A context that is not an AppointmentModel, null included, leaves apm null and sends
            // control to the new-appointment branch at the end. An AppointmentModel always takes
            // the edit path.
            AppointmentModel apm = context as AppointmentModel;
            // Holds the practice-user list. Both branches replace it with the result of
            // BindAnesthetistDropdown before it is bound, so this empty instance is only a
            // starting value.
            ListCommonModel list = new ListCommonModel();
            // Read for both branches but used only for a new appointment, where a non-empty ID
            // preselects that client. The UserSetting entry must exist and be a UserSetting;
            // otherwise the as-cast yields null and reading CurrentUser throws before any field is
            // filled.
            Guid ClientId = (((Application.Current.Properties["UserSetting"]) as UserSetting).CurrentUser.ClientID);
            this.SetLogo();
            if (apm != null)
            {
                // IsEdit is set true here and false in the new-appointment branch, so after
                // Display it tells which path ran.
                this.IsEdit = true;
                // row5 ends up star-sized, because the zero height set first is replaced on the
                // next line.
                row5.Height = new System.Windows.GridLength(0);
                row5.Height = new System.Windows.GridLength(1, GridUnitType.Star);
                // The vet list is loaded with false here and with true in the new-appointment
                // branch. It is bound before any SelectedValue is set on rcbAttendingVet further
                // down, because a selection can only match an item already in the list.
                ListCommonModel vetlist = CommonResource.BindVetDropdown(false);
                this.rcbAttendingVet.ItemsSource = vetlist;
                // The same call and role string are used in both branches. The result gets an "All
                // Users" entry at index 0, which the new-appointment branch then selects.
                list = CommonResource.BindAnesthetistDropdown(Guid.Empty, "1,2,4,8,64,128", true);
                if (list.Count > 0)
                {
                    // The Name check keeps "All Users" from being inserted twice when the returned
                    // list already starts with it. An empty list gets no such entry, so the box
                    // stays empty.
                    if (list[0].Name != "All Users")
                    {
                        list.Insert(0, new CommonModel() { Name = "All Users", ID = new Guid("99999999-9999-9999-9999-999999999999") }); //For BindAnesthetistDropdown
                    }
                }
                // Bound before the selection below so that PracticeUserID can match an item in the
                // list.
                rcbPracticeUser.ItemsSource = list;
                // An empty PracticeUserID leaves the practice-user selection untouched instead of
                // looking for an all-empty ID.
                if (apm.PracticeUserID != Guid.Empty)
                {
                    this.rcbPracticeUser.SelectedValue = apm.PracticeUserID;
                }

                // The appointment ID is shown here. It is also kept in the application properties
                // just below and joined with the note ID in txtApp.
                this.txtAppointmentID.Text = apm.ID.ToString();

                // Properties is a dictionary whose Add throws when the key already exists, so the
                // old entry is removed first; removing a missing key does nothing.
                // QuickViewSearchDetail uses the same remove-then-add pattern further down.
                Application.Current.Properties.Remove("AppointMentID");

                // The assignment inside the call sets the text box again and passes that same ID
                // string as the stored value, so the entry holds a string, not a Guid.
                Application.Current.Properties.Add("AppointMentID", this.txtAppointmentID.Text = apm.ID.ToString());


                this.txtNoteID.Text = apm.NoteID.ToString();
                // txtApp joins both IDs with a comma: appointment ID A and note ID N give "A,N".
                this.txtApp.Text = apm.ID.ToString() + "," + apm.NoteID.ToString();

                // Every later branch on appointment type reads rcbType.SelectedValue back through
                // Convert.ToInt32, so this assignment must come first. A null SelectedValue
                // converts to 0 there.
                this.rcbType.SelectedValue = apm.Type;
                // With no client, the client box, its label and both contact panels are hidden.
                // For the exam, surgery, procedure, treatment, phone and email types, the type
                // section below shows the client box again anyway.
                if (apm.ClientID != Guid.Empty)
                {
                    this.rcbClient.SelectedValue = apm.ClientID;
                    this.rcbClient.Text = apm.ClientName;
                }
                else
                {
                    this.wpClient.Visibility = Visibility.Collapsed;
                    this.lblClient.Visibility = Visibility.Collapsed;
                    this.txbPhoneandEmailDisplay.Visibility = Visibility.Collapsed;
                    this.txbPhoneandAlternatePhoneDisplay.Visibility = Visibility.Collapsed;
                }
                if (apm.PatientID != Guid.Empty)
                {
                    // The owner box holds no items here, so its SelectionChanged has not filled
                    // the patient box: it is given the owner's patients before one is chosen.
                    this.rcbPatient.ItemsSource = CommonResource.GetPatientListByClientId(apm.ClientID);
                    // Selected only after the owner's patients are bound just above, so the ID can
                    // match an item.
                    this.rcbPatient.SelectedValue = apm.PatientID;
                    PatientModel patientModel = new PatientModel();
                    // The patient is fetched again by ID for species, breed, sex, date of birth
                    // and referring-vet data. A null result takes the else branch further down,
                    // which hides those fields and blanks their text.
                    patientModel = CommonResource.GetPatientById(new Guid(apm.PatientID.ToString()));
                    if (patientModel != null)
                    {
                        string dateFormat = (((Application.Current.Properties["UserSetting"]) as UserSetting).DateFormat);
                        this.lblSpeciesValue.Content = patientModel.Species;
                        this.lblBreedValue.Content = patientModel.Breed;
                        // Sex codes become one of four labels: "MA" or "M" shows "Male", "Fe" or
                        // "F" shows "Female", "MN" shows "Male Neutered" and "FS" shows "Female
                        // Spayed". The comparisons are exact and case-sensitive, so "male" or any
                        // unlisted code leaves the label empty.
                        if (patientModel.Sex == "Male" || patientModel.Sex == "MA" || patientModel.Sex == "M")
                        {
                            this.lblSexValue.Content = "Male";
                        }
                        else if (patientModel.Sex == "Female" || patientModel.Sex == "Fe" || patientModel.Sex == "F")
                        {
                            this.lblSexValue.Content = "Female";
                        }
                        else if (patientModel.Sex == "Male Neutered" || patientModel.Sex == "Neutered Male" || patientModel.Sex == "MN")
                        {
                            this.lblSexValue.Content = "Male Neutered";
                        }
                        else if (patientModel.Sex == "Female Spayed" || patientModel.Sex == "Spayed Female" || patientModel.Sex == "FS")
                        {
                            this.lblSexValue.Content = "Female Spayed";
                        }
                        else
                        {
                            this.lblSexValue.Content = null;
                        }
                        // A birth date in the past shows the result of
                        // CommonResource.DateDifference from birth to now. A birth date equal to
                        // or later than now is shown as the date itself, in the user's DateFormat.
                        DateTime systemdate = DateTime.Now;
                        if (systemdate > patientModel.DOB)
                        {
                            this.lblDobValue.Content = CommonResource.DateDifference(patientModel.DOB, systemdate);
                        }
                        else
                        {
                            this.lblDobValue.Content = patientModel.DOB.ToString(dateFormat);
                        }
                        // IsReferringVetAccept is not set in this method. Only when it is true and
                        // the patient has a referring vet is that vet shown, with its practice and
                        // contact. Every other case hides the referring-vet fields, clears their
                        // text and moves the attending vet to row 5, columns 2 and 3.
                        // IsReferringVetAcceptValue keeps the outcome for the type section below.
                        if (this.IsReferringVetAccept)
                        {
                            if (patientModel.ReferringVet != Guid.Empty)
                            {
                                // With a referring vet, the layout is: referring vet in row 5, its
                                // practice in row 6, and the attending vet in row 7 at columns 0
                                // and 1. The type section reapplies this same layout when
                                // IsReferringVetAcceptValue is true.
                                this.IsReferringVetAcceptValue = true;
                                this.lblReferringVet.Visibility = Visibility.Visible;
                                this.wpReferringVet.Visibility = Visibility.Visible;
                                this.lblPractice.Visibility = Visibility.Visible;
                                this.lblReferringVetPractice.Visibility = Visibility.Visible;
                                this.lblAttendingVet.SetValue(Grid.RowProperty, 7);
                                this.wpAttendingVet.SetValue(Grid.RowProperty, 7);
                                this.lblAttendingVet.SetValue(Grid.ColumnProperty, 0);
                                this.wpAttendingVet.SetValue(Grid.ColumnProperty, 1);
                                this.lblReferringVet.SetValue(Grid.RowProperty, 5);
                                this.wpReferringVet.SetValue(Grid.RowProperty, 5);
                                this.lblPractice.SetValue(Grid.RowProperty, 6);
                                this.lblReferringVetPractice.SetValue(Grid.RowProperty, 6);
                                this.txbPhoneandEmailDisplayForReferringVet.SetValue(Grid.RowProperty, 7);
                                // wrpAlert only gets its visibility in the alert section near the
                                // end of this method, so this reads the value left from before the
                                // current call. A visible alert puts the phone in row 7 with a
                                // 30-unit top margin; otherwise the phone goes to row 9 with no
                                // top margin.
                                if (this.wrpAlert.Visibility == Visibility.Visible)
                                {
                                    this.lblRefvetPhoneDisplay.SetValue(Grid.RowProperty, 7);
                                    this.lblRefvetPhoneDisplay.Margin = new Thickness(8, 30, 0, 0);
                                }
                                else
                                {
                                    this.lblRefvetPhoneDisplay.SetValue(Grid.RowProperty, 9);
                                    this.lblRefvetPhoneDisplay.Margin = new Thickness(8, 0, 0, 0);
                                }
                                this.lblReferringVetPractice.Content = patientModel.ReferringVetPractice;
                                // The patient's referring vet is shown as fixed text in a disabled
                                // box rather than as a selection from its list.
                                this.rcbReferringVet.IsEnabled = false;
                                this.rcbReferringVet.Text = patientModel.ReferringVetName;
                                this.txbPhoneandEmailDisplayForReferringVet.Visibility = Visibility.Visible;
                                this.lblRefvetPhoneDisplay.Visibility = Visibility.Visible;
                                // When the vet has a name, its email is copied, and its phone only
                                // if non-empty, so an empty phone keeps the label's earlier
                                // content. With no name, the phone is copied as it is and the
                                // email label is not touched.
                                if (!string.IsNullOrEmpty(patientModel.ReferringVetName))
                                {
                                    this.lblReferringEmailDisplay.Text = patientModel.ReferringVetEmail;
                                    if (!string.IsNullOrEmpty(patientModel.ReferringVetPhone))
                                    {
                                        this.lblRefvetPhoneDisplay.Content = patientModel.ReferringVetPhone;
                                    }
                                }
                                else
                                {
                                    this.lblRefvetPhoneDisplay.Content = patientModel.ReferringVetPhone;
                                }
                            }
                            else
                            {
                                // Without a referring vet on the patient, the outcome is recorded
                                // as false. The box is then re-enabled and its text, practice and
                                // phone are cleared.
                                this.IsReferringVetAcceptValue = false;
                                this.txbPhoneandEmailDisplayForReferringVet.SetValue(Grid.RowProperty, 1);
                                this.lblRefvetPhoneDisplay.SetValue(Grid.RowProperty, 1);
                                this.lblRefvetPhoneDisplay.Margin = new Thickness(8, 0, 0, 0);
                                this.lblReferringVet.Visibility = Visibility.Collapsed;
                                this.wpReferringVet.Visibility = Visibility.Collapsed;
                                this.lblPractice.Visibility = Visibility.Collapsed;
                                this.lblReferringVetPractice.Visibility = Visibility.Collapsed;
                                this.txbPhoneandEmailDisplayForReferringVet.Visibility = Visibility.Collapsed;
                                this.lblRefvetPhoneDisplay.Visibility = Visibility.Collapsed;
                                this.lblAttendingVet.SetValue(Grid.RowProperty, 5);
                                this.wpAttendingVet.SetValue(Grid.RowProperty, 5);
                                this.lblAttendingVet.SetValue(Grid.ColumnProperty, 2);
                                this.wpAttendingVet.SetValue(Grid.ColumnProperty, 3);
                                this.lblReferringVet.SetValue(Grid.RowProperty, 4);
                                this.wpReferringVet.SetValue(Grid.RowProperty, 4);
                                this.lblPractice.SetValue(Grid.RowProperty, 2);
                                this.lblReferringVetPractice.SetValue(Grid.RowProperty, 2);
                                this.rcbReferringVet.IsEnabled = true;
                                this.rcbReferringVet.Text = "";
                                this.lblReferringVetPractice.Content = "";
                                this.lblRefvetPhoneDisplay.Content = "";
                                this.lblRefvetPhoneDisplay.Content = "";
                            }
                        }
                        else
                        {
                            // When referring vets are not accepted, the same hidden layout is used
                            // as for a patient without one, but IsReferringVetAcceptValue is left
                            // with the value it already had.
                            this.txbPhoneandEmailDisplayForReferringVet.SetValue(Grid.RowProperty, 1);
                            this.lblRefvetPhoneDisplay.SetValue(Grid.RowProperty, 1);
                            this.lblRefvetPhoneDisplay.Margin = new Thickness(8, 0, 0, 0);
                            this.lblReferringVet.Visibility = Visibility.Collapsed;
                            this.wpReferringVet.Visibility = Visibility.Collapsed;
                            this.lblPractice.Visibility = Visibility.Collapsed;
                            this.lblReferringVetPractice.Visibility = Visibility.Collapsed;
                            this.txbPhoneandEmailDisplayForReferringVet.Visibility = Visibility.Collapsed;
                            this.lblRefvetPhoneDisplay.Visibility = Visibility.Collapsed;
                            this.lblAttendingVet.SetValue(Grid.RowProperty, 5);
                            this.wpAttendingVet.SetValue(Grid.RowProperty, 5);
                            this.lblAttendingVet.SetValue(Grid.ColumnProperty, 2);
                            this.wpAttendingVet.SetValue(Grid.ColumnProperty, 3);
                            this.lblReferringVet.SetValue(Grid.RowProperty, 4);
                            this.wpReferringVet.SetValue(Grid.RowProperty, 4);
                            this.lblPractice.SetValue(Grid.RowProperty, 2);
                            this.lblReferringVetPractice.SetValue(Grid.RowProperty, 2);
                            this.rcbReferringVet.IsEnabled = true;
                            this.rcbReferringVet.Text = "";
                            this.lblReferringVetPractice.Content = "";
                            this.lblRefvetPhoneDisplay.Content = "";
                            this.lblRefvetPhoneDisplay.Content = "";
                        }
                        // A found patient shows the species, breed, birth date and sex rows
                        // together with the attending vet. Throughout this method row7 is
                        // star-sized whenever the attending vet is shown and set to zero height
                        // whenever it is hidden.
                        this.lblSpecies.Visibility = Visibility.Visible;
                        this.lblSpeciesValue.Visibility = Visibility.Visible;
                        this.lblBreed.Visibility = Visibility.Visible;
                        this.lblBreedValue.Visibility = Visibility.Visible;
                        this.lblDob.Visibility = Visibility.Visible;
                        this.lblDobValue.Visibility = Visibility.Visible;
                        this.lblSex.Visibility = Visibility.Visible;
                        this.lblSexValue.Visibility = Visibility.Visible;
                        this.lblAttendingVet.Visibility = Visibility.Visible;
                        this.wpAttendingVet.Visibility = Visibility.Visible;
                        row7.Height = new GridLength(1, GridUnitType.Star);
                    }
                    else
                    {
                        // A patient ID the service cannot resolve hides the detail fields and
                        // blanks their text, so no values from an earlier Display stay on screen.
                        this.lblSpecies.Visibility = Visibility.Collapsed;
                        this.lblSpeciesValue.Visibility = Visibility.Collapsed;
                        this.lblBreed.Visibility = Visibility.Collapsed;
                        this.lblBreedValue.Visibility = Visibility.Collapsed;
                        this.lblDob.Visibility = Visibility.Collapsed;
                        this.lblDobValue.Visibility = Visibility.Collapsed;
                        this.lblSex.Visibility = Visibility.Collapsed;
                        this.lblSexValue.Visibility = Visibility.Collapsed;
                        this.lblAttendingVet.Visibility = Visibility.Collapsed;
                        this.wpAttendingVet.Visibility = Visibility.Collapsed;
                        row7.Height = new System.Windows.GridLength(0);
                        this.lblSpeciesValue.Content = "";
                        this.lblBreedValue.Content = "";
                        this.lblDobValue.Content = "";
                        this.lblSexValue.Content = "";
                    }
                }
                else
                {
                    // With no patient on the appointment, the patient box is hidden, and
                    // IsReferringVetAcceptValue keeps whatever value it held before this call.
                    this.wpPatient.Visibility = Visibility.Collapsed;
                    this.lblPatient.Visibility = Visibility.Collapsed;
                }
                // This runs after the patient block, so the appointment's own referring vet name
                // replaces the patient's referring vet name in the box text. With no referring
                // vet, all referring-vet fields are hidden, though the referral types and an
                // accepted referring vet show them again below.
                if (apm.ReferringVetID != Guid.Empty)
                {
                    this.rcbReferringVet.SelectedValue = apm.ReferringVetID;
                    this.rcbReferringVet.Text = apm.ReferringVetName;
                }
                else
                {
                    this.wpReferringVet.Visibility = Visibility.Collapsed;
                    this.lblReferringVet.Visibility = Visibility.Collapsed;
                    this.txbPhoneandEmailDisplayForReferringVet.Visibility = Visibility.Collapsed;
                    this.lblRefvetPhoneDisplay.Visibility = Visibility.Collapsed;
                    this.lblReferringVetPractice.Visibility = Visibility.Collapsed;
                    this.lblPractice.Visibility = Visibility.Collapsed;
                }
                // A stored attending vet is selected. Without one, the attending vet row is hidden
                // but a vet is still chosen: the patient's DefaultVet if set, else
                // currentUser.DefaultVetId if set, else none. This fallback needs a selection in
                // rcbPatient, and the clinical types below show the row again.
                if (apm.AttendingVetID != Guid.Empty)
                {
                    this.rcbAttendingVet.SelectedValue = apm.AttendingVetID;
                }
                else
                {
                    wpAttendingVet.Visibility = Visibility.Collapsed;
                    lblAttendingVet.Visibility = Visibility.Collapsed;
                    row7.Height = new System.Windows.GridLength(0);
                    PatientModel patientModel = new PatientModel();
                    if (rcbPatient.SelectedValue != null)
                    {
                        // The patient is looked up again by apm.PatientID, since the check above
                        // only tells that rcbPatient has a selection. If the lookup returns null
                        // or the patient has no default vet, the current user's default vet is
                        // tried next.
                        patientModel = CommonResource.GetPatientById(new Guid(apm.PatientID.ToString()));
                        if (patientModel != null && patientModel.DefaultVet != Guid.Empty)
                        {
                            rcbAttendingVet.SelectedValue = patientModel.DefaultVet;
                        }
                        else if (currentUser.DefaultVetId != Guid.Empty)
                        {
                            rcbAttendingVet.SelectedValue = 
                                currentUser.DefaultVetId;
                        }
                    }
                }
                // Notes are copied only when present, so an appointment without notes leaves
                // txtNotes holding whatever text it already had.
                if (apm.NotesDetail != null && !string.IsNullOrEmpty(apm.NotesDetail.Notes))
                {
                    this.txtNotes.Text = apm.NotesDetail.Notes;
                }
                // Procedure notes put their title in the editable txtTitle. Other types put it in
                // lblCalendarTitle, but only while that label is still null, so a title set there
                // before is not replaced.
                if (Convert.ToInt32(this.rcbType.SelectedValue) == (int)AppointmentEnum.ProcedureNote)
                {
                    if (apm.NotesDetail != null && !string.IsNullOrEmpty(apm.NotesDetail.Title))
                    {
                        this.txtTitle.Text = apm.NotesDetail.Title;
                    }
                }
                else if (this.lblCalendarTitle.Content == null)
                {
                    if (apm.NotesDetail != null && !string.IsNullOrEmpty(apm.NotesDetail.Title))
                    {
                        this.lblCalendarTitle.Content = apm.NotesDetail.Title;
                    }
                }
                // The start hour uses a 12-hour clock. Hours 1 to 12 use the 24-hour value padded
                // to two digits, so 9 gives "09" and 12 gives "12". Later hours use the "hh"
                // format, so 15 gives "03". Hour 0 first becomes "00" and the next line replaces
                // it with "hh", giving "12". rcalTimeDay takes the culture's AM or PM designator
                // from "tt".
                if (apm.StartTime.Hour <= 12)
                {
                    rcalStartHour.Text = apm.StartTime.Hour.ToString().PadLeft(2, '0');
                }
                else
                {
                    rcalStartHour.Text = apm.StartTime.ToString("hh");
                }
                if (rcalStartHour.Text == "00") { rcalStartHour.Text = apm.StartTime.ToString("hh"); }
                rcalStartMin.Text = apm.StartTime.Minute.ToString().PadLeft(2, '0');
                rcalTimeDay.Text = apm.StartTime.ToString("tt");

                // Duration comes from the hours and minutes parts of the span: 09:00 to 10:30
                // gives hours "01" and minutes "30". Only the hours component is read, so whole
                // days are not counted. A negative span shows its hours without a minus sign.
                // Minutes are not padded, so 5 minutes shows "5".
                TimeSpan span = apm.EndTime - apm.StartTime;
                int min = span.Minutes;
                string hrs = (span.Hours.ToString()).Replace("-", "");

                if (span.Hours < 10)
                {
                    hrs = hrs.PadLeft(2, '0');
                }
                // An end time at minute 59 marks the appointment as all day. The hour box then
                // shows "All Day" and the minutes "0", whatever the real span; for example, 08:00
                // to 17:59 shows as All Day.
                if (apm.EndTime.Minute == 59)
                {
                    rcalHourDur.Text = "All Day";
                    rcalMinDur.Text = Convert.ToInt32(0).ToString();
                }
                else
                {
                    rcalHourDur.Text = hrs;
                    rcalMinDur.Text = min.ToString();
                }

                // The date box takes apm.Date. StartTime and EndTime only supply the time of day
                // and the duration above.
                this.rcalDate.SelectedValue = (DateTime?)apm.Date;

                // cm and rfv start as empty instances and are replaced by service lookups in the
                // type branches that need them.
                ClientModel cm = new ClientModel();
                VetModel rfv = new VetModel();
                // Exam note, non-anaesthesia procedure, procedure, surgery note and treatment show
                // the clinical layout: client, patient, attending vet and patient details, with
                // practice user and title hidden. They also store a MedicalHistoryClient for this
                // client and patient under QuickViewSearchDetail. The phone, email, referral,
                // referral email and procedure note branches remove that entry instead.
                if (Convert.ToInt32(this.rcbType.SelectedValue) == (int)AppointmentEnum.ExamNote ||
                    Convert.ToInt32(this.rcbType.SelectedValue) == (int)AppointmentEnum.NonAnesthesiaProcedure ||
                    Convert.ToInt32(this.rcbType.SelectedValue) == (int)AppointmentEnum.Procedure ||
                    Convert.ToInt32(this.rcbType.SelectedValue) == (int)AppointmentEnum.SurgeryNote ||
                    Convert.ToInt32(this.rcbType.SelectedValue) == (int)AppointmentEnum.Treatment)
                {
                    MedicalHistoryClient medicalHistoryClient = new MedicalHistoryClient();
                    medicalHistoryClient.ClientId = apm.ClientID.ToString();
                    medicalHistoryClient.PatientId = apm.PatientID.ToString();
                    // The names come from the combo box text set earlier, not from apm.
                    medicalHistoryClient.ClientName = this.rcbClient.Text;
                    medicalHistoryClient.PatientName = this.rcbPatient.Text;
                    Application.Current.Properties.Remove("QuickViewSearchDetail");
                    Application.Current.Properties.Add("QuickViewSearchDetail", medicalHistoryClient);

                    // These fields are shown again even if the client, patient or attending vet
                    // checks above hid them for an empty ID.
                    this.wpClient.Visibility = Visibility.Visible;
                    this.lblClient.Visibility = Visibility.Visible;
                    this.txbPhoneandEmailDisplay.Visibility = Visibility.Visible;
                    this.txbPhoneandAlternatePhoneDisplay.Visibility = Visibility.Visible;
                    this.wpPatient.Visibility = Visibility.Visible;
                    this.lblPatient.Visibility = Visibility.Visible;
                    this.wpAttendingVet.Visibility = Visibility.Visible;
                    this.lblAttendingVet.Visibility = Visibility.Visible;
                    row7.Height = new GridLength(1, GridUnitType.Star);
                    this.wpPracticeUser.Visibility = Visibility.Collapsed;
                    this.lblPracticeUser.Visibility = Visibility.Collapsed;
                    this.lblSpecies.Visibility = Visibility.Visible;
                    this.lblSpeciesValue.Visibility = Visibility.Visible;
                    this.lblBreed.Visibility = Visibility.Visible;
                    this.lblBreedValue.Visibility = Visibility.Visible;
                    this.lblDob.Visibility = Visibility.Visible;
                    this.lblDobValue.Visibility = Visibility.Visible;
                    this.lblSex.Visibility = Visibility.Visible;
                    this.lblSexValue.Visibility = Visibility.Visible;
                    // The patient moves to row 0, the top of the clinical layout.
                    this.lblPatient.SetValue(Grid.RowProperty, 0);
                    this.wpPatient.SetValue(Grid.RowProperty, 0);
                    // With referring vets accepted, the referring-vet layout is reapplied only
                    // when the patient block found one; otherwise the patient block's layout and
                    // visibility stay as they are. With them not accepted, the attending vet sits
                    // in row 5, columns 2 and 3, and the referring-vet fields are moved but
                    // hidden.
                    if (this.IsReferringVetAccept)
                    {
                        if (this.IsReferringVetAcceptValue)
                        {
                            this.lblAttendingVet.SetValue(Grid.RowProperty, 7);
                            this.wpAttendingVet.SetValue(Grid.RowProperty, 7);
                            this.lblAttendingVet.SetValue(Grid.ColumnProperty, 0);
                            this.wpAttendingVet.SetValue(Grid.ColumnProperty, 1);
                            this.lblReferringVet.SetValue(Grid.RowProperty, 5);
                            this.wpReferringVet.SetValue(Grid.RowProperty, 5);
                            this.lblPractice.SetValue(Grid.RowProperty, 6);
                            this.lblReferringVetPractice.SetValue(Grid.RowProperty, 6);
                            this.txbPhoneandEmailDisplayForReferringVet.SetValue(Grid.RowProperty, 7);
                            if (this.wrpAlert.Visibility == Visibility.Visible)
                            {
                                this.lblRefvetPhoneDisplay.SetValue(Grid.RowProperty, 7);
                                this.lblRefvetPhoneDisplay.Margin = new Thickness(8, 30, 0, 0);
                            }
                            else
                            {
                                this.lblRefvetPhoneDisplay.SetValue(Grid.RowProperty, 9);
                                this.lblRefvetPhoneDisplay.Margin = new Thickness(8, 0, 0, 0);
                            }
                            this.wpReferringVet.Visibility = Visibility.Visible;
                            this.lblReferringVet.Visibility = Visibility.Visible;
                            this.txbPhoneandEmailDisplayForReferringVet.Visibility = Visibility.Visible;
                            this.lblRefvetPhoneDisplay.Visibility = Visibility.Visible;
                            this.lblReferringVetPractice.Visibility = Visibility.Visible;
                            this.lblPractice.Visibility = Visibility.Visible;
                        }
                    }
                    else
                    {
                        this.lblAttendingVet.SetValue(Grid.RowProperty, 5);
                        this.wpAttendingVet.SetValue(Grid.RowProperty, 5);
                        this.lblAttendingVet.SetValue(Grid.ColumnProperty, 2);
                        this.wpAttendingVet.SetValue(Grid.ColumnProperty, 3);
                        this.lblReferringVet.SetValue(Grid.RowProperty, 5);
                        this.wpReferringVet.SetValue(Grid.RowProperty, 5);
                        this.lblPractice.SetValue(Grid.RowProperty, 6);
                        this.lblReferringVetPractice.SetValue(Grid.RowProperty, 6);
                        this.txbPhoneandEmailDisplayForReferringVet.SetValue(Grid.RowProperty, 7);
                        if (this.wrpAlert.Visibility == Visibility.Visible)
                        {
                            this.lblRefvetPhoneDisplay.SetValue(Grid.RowProperty, 7);
                            this.lblRefvetPhoneDisplay.Margin = new Thickness(8, 30, 0, 0);
                        }
                        else
                        {
                            this.lblRefvetPhoneDisplay.SetValue(Grid.RowProperty, 9);
                            this.lblRefvetPhoneDisplay.Margin = new Thickness(8, 0, 0, 0);
                        }
                        this.wpReferringVet.Visibility = Visibility.Collapsed;
                        this.lblReferringVet.Visibility = Visibility.Collapsed;
                        this.txbPhoneandEmailDisplayForReferringVet.Visibility = Visibility.Collapsed;
                        this.lblRefvetPhoneDisplay.Visibility = Visibility.Collapsed;
                        this.lblReferringVetPractice.Visibility = Visibility.Collapsed;
                        this.lblPractice.Visibility = Visibility.Collapsed;
                    }
                    // The client moves to row 4, columns 0 and 1. The date, start time and
                    // duration fill rows 1 to 3, the same order the phone, email and referral
                    // types use.
                    this.lblClient.SetValue(Grid.RowProperty, 4);
                    this.wpClient.SetValue(Grid.RowProperty, 4);
                    this.lblClient.SetValue(Grid.ColumnProperty, 0);
                    this.wpClient.SetValue(Grid.ColumnProperty, 1);
                    this.lblTitle.Visibility = Visibility.Collapsed;
                    this.txtTitle.Visibility = Visibility.Collapsed;
                    this.lblDate.SetValue(Grid.RowProperty, 1);
                    this.rcalDate.SetValue(Grid.RowProperty, 1);
                    this.lblStartTime.SetValue(Grid.RowProperty, 2);
                    this.gdStartTime.SetValue(Grid.RowProperty, 2);
                    this.lblDuration.SetValue(Grid.RowProperty, 3);
                    this.gdDuration.SetValue(Grid.RowProperty, 3);
                    // Both contact labels are emptied before the lookup, so a client with no
                    // contact shows no text.
                    this.lblEmailDisplay.Text = "";
                    this.lblPhoneDisplay.Text = "";
                    cm = CommonResource.ClientListById(apm.ClientID);
                    // The checks run in order and later ones overwrite earlier ones. Email only:
                    // the email shows and the phone is hidden. Phone only: the phone shows and the
                    // email is hidden. Both: both show, and an alternate phone makes the text
                    // primary then alternate, such as "P, A". Neither: both stay hidden and empty.
                    if (cm.Contact != null)
                    {
                        lblPhoneDisplay.Visibility = Visibility.Collapsed;
                        lblEmailDisplay.Visibility = Visibility.Collapsed;
                        if (cm.Contact.Email != "" && cm.Contact.Email != null)
                        {
                            lblEmailDisplay.Text = cm.Contact.Email;
                            lblPhoneDisplay.Visibility = Visibility.Collapsed;
                            lblEmailDisplay.Visibility = Visibility.Visible;
                        }
                        if (cm.Contact.PrimaryPhone != "" && cm.Contact.PrimaryPhone != null)
                        {
                            lblPhoneDisplay.Text = cm.Contact.PrimaryPhone;
                            lblPhoneDisplay.Visibility = Visibility.Visible;
                            lblEmailDisplay.Visibility =Visibility.Collapsed;
                        }
                        if (cm.Contact.PrimaryPhone != "" && cm.Contact.Email != "" && cm.Contact.Email != null && cm.Contact.PrimaryPhone != null)
                        {
                            lblEmailDisplay.Text = cm.Contact.Email;
                            lblPhoneDisplay.Text = cm.Contact.PrimaryPhone;
                            if (cm.Contact.AlternatePhone != "" && cm.Contact.AlternatePhone != null && cm.Contact.PrimaryPhone != null && cm.Contact.PrimaryPhone != null)
                            {
                                lblPhoneDisplay.Text = cm.Contact.PrimaryPhone + ", " + cm.Contact.AlternatePhone;
                            }
                            lblPhoneDisplay.Visibility = Visibility.Visible;
                            lblEmailDisplay.Visibility = Visibility.Visible;
                        }
                        if (cm.Contact.PrimaryPhone == "" && cm.Contact.Email == "" && cm.Contact.Email == null && cm.Contact.PrimaryPhone == null)
                        {
                            lblEmailDisplay.Text = "";
                            lblPhoneDisplay.Text = "";
                        }
                    }
                    else
                    {
                        lblEmailDisplay.Text = "";
                        lblPhoneDisplay.Text = "";
                    }
                }
                else if (Convert.ToInt32(this.rcbType.SelectedValue) == (int)AppointmentEnum.Phone)
                {
                    Application.Current.Properties.Remove("QuickViewSearchDetail");
                    this.wpClient.Visibility = Visibility.Visible;
                    this.lblClient.Visibility = Visibility.Visible;
                    this.txbPhoneandEmailDisplay.Visibility = Visibility.Collapsed;
                    this.txbPhoneandAlternatePhoneDisplay.Visibility = Visibility.Visible;
                    this.wpPracticeUser.Visibility = Visibility.Collapsed;
                    this.lblPracticeUser.Visibility = Visibility.Collapsed;
                    this.wpPatient.Visibility = Visibility.Collapsed;
                    this.lblPatient.Visibility = Visibility.Collapsed;
                    this.wpAttendingVet.Visibility = Visibility.Collapsed;
                    this.lblAttendingVet.Visibility = Visibility.Collapsed;
                    row7.Height = new System.Windows.GridLength(0);
                    this.wpReferringVet.Visibility = Visibility.Collapsed;
                    this.lblReferringVet.Visibility = Visibility.Collapsed;
                    this.txbPhoneandEmailDisplayForReferringVet.Visibility = Visibility.Collapsed;
                    this.lblRefvetPhoneDisplay.Visibility = Visibility.Collapsed;
                    this.lblReferringVetPractice.Visibility = Visibility.Collapsed;
                    this.lblPractice.Visibility = Visibility.Collapsed;
                    this.lblTitle.Visibility = Visibility.Collapsed;
                    this.txtTitle.Visibility = Visibility.Collapsed;
                    this.lblDate.SetValue(Grid.RowProperty, 1);
                    this.rcalDate.SetValue(Grid.RowProperty, 1);
                    this.lblStartTime.SetValue(Grid.RowProperty, 2);
                    this.gdStartTime.SetValue(Grid.RowProperty, 2);
                    this.lblDuration.SetValue(Grid.RowProperty, 3);
                    this.gdDuration.SetValue(Grid.RowProperty, 3);
                    this.lblClient.SetValue(Grid.RowProperty, 0);
                    this.wpClient.SetValue(Grid.RowProperty, 0);
                    this.lblClient.SetValue(Grid.ColumnProperty, 2);
                    this.wpClient.SetValue(Grid.ColumnProperty, 3);
                    this.txbPhoneandAlternatePhoneDisplay.SetValue(Grid.RowProperty, 1);
                    this.txbPhoneandAlternatePhoneDisplay.SetValue(Grid.ColumnProperty, 3);
                    this.lblSpecies.Visibility = Visibility.Collapsed;
                    this.lblSpeciesValue.Visibility = Visibility.Collapsed;
                    this.lblBreed.Visibility = Visibility.Collapsed;
                    this.lblBreedValue.Visibility = Visibility.Collapsed;
                    this.lblDob.Visibility = Visibility.Collapsed;
                    this.lblDobValue.Visibility = Visibility.Collapsed;
                    this.lblSex.Visibility = Visibility.Collapsed;
                    this.lblSexValue.Visibility = Visibility.Collapsed;
                    this.lblEmailDisplay.Text = "";
                    this.lblPhoneDisplay.Text = "";

                    cm = CommonResource.ClientListById(apm.ClientID);
                    // The phone label is filled in three steps: first the alternate phone, then
                    // the primary phone over it, and when both exist "Tel: P - Alt: A". With a
                    // contact but no phones, the label is visible with the empty text set above.
                    // With no contact at all, the label's visibility is left unchanged.
                    if (cm.Contact != null)
                    {
                        lblPhoneDisplay.Visibility = Visibility.Visible;
                        lblEmailDisplay.Visibility = Visibility.Collapsed;
                        if (cm.Contact.AlternatePhone != "" && cm.Contact.AlternatePhone != null)
                        {
                            lblPhoneDisplay.Text = cm.Contact.AlternatePhone;
                        }
                        if (cm.Contact.PrimaryPhone != "" && cm.Contact.PrimaryPhone != null)
                        {
                            lblPhoneDisplay.Text = cm.Contact.PrimaryPhone;
                        }
                        if (cm.Contact.AlternatePhone != "" && cm.Contact.AlternatePhone != null && cm.Contact.PrimaryPhone != null && cm.Contact.PrimaryPhone != null)
                        {
                            lblPhoneDisplay.Text = "Tel: " + cm.Contact.PrimaryPhone + " - Alt: " + cm.Contact.AlternatePhone;
                        }
                        if (cm.Contact.AlternatePhone == "" && cm.Contact.PrimaryPhone == "" && cm.Contact.AlternatePhone == null && cm.Contact.PrimaryPhone == null)
                        {
                            lblPhoneDisplay.Text = "";
                        }
                    }
                }
                else if (Convert.ToInt32(this.rcbType.SelectedValue) == (int)AppointmentEnum.Email)
                {
                    Application.Current.Properties.Remove("QuickViewSearchDetail");
                    this.wpClient.Visibility = Visibility.Visible;
                    this.lblClient.Visibility = Visibility.Visible;
                    this.txbPhoneandEmailDisplay.Visibility = Visibility.Visible;
                    this.txbPhoneandAlternatePhoneDisplay.Visibility = Visibility.Collapsed;
                    this.wpPracticeUser.Visibility = Visibility.Collapsed;
                    this.lblPracticeUser.Visibility = Visibility.Collapsed;
                    this.wpPatient.Visibility = Visibility.Collapsed;
                    this.lblPatient.Visibility = Visibility.Collapsed;
                    this.wpAttendingVet.Visibility = Visibility.Collapsed;
                    this.lblAttendingVet.Visibility = Visibility.Collapsed;
                    row7.Height = new System.Windows.GridLength(0);
                    this.wpReferringVet.Visibility = Visibility.Collapsed;
                    this.lblReferringVet.Visibility = Visibility.Collapsed;
                    this.txbPhoneandEmailDisplayForReferringVet.Visibility = Visibility.Collapsed;
                    this.lblRefvetPhoneDisplay.Visibility = Visibility.Collapsed;
                    this.lblReferringVetPractice.Visibility = Visibility.Collapsed;
                    this.lblPractice.Visibility = Visibility.Collapsed;
                    this.lblTitle.Visibility = Visibility.Collapsed;
                    this.txtTitle.Visibility = Visibility.Collapsed;
                    this.lblDate.SetValue(Grid.RowProperty, 1);
                    this.rcalDate.SetValue(Grid.RowProperty, 1);
                    this.lblStartTime.SetValue(Grid.RowProperty, 2);
                    this.gdStartTime.SetValue(Grid.RowProperty, 2);
                    this.lblDuration.SetValue(Grid.RowProperty, 3);
                    this.gdDuration.SetValue(Grid.RowProperty, 3);
                    this.lblClient.SetValue(Grid.RowProperty, 0);
                    this.wpClient.SetValue(Grid.RowProperty, 0);
                    this.lblClient.SetValue(Grid.ColumnProperty, 2);
                    this.wpClient.SetValue(Grid.ColumnProperty, 3);
                    this.txbPhoneandEmailDisplay.SetValue(Grid.RowProperty, 1);
                    this.txbPhoneandEmailDisplay.SetValue(Grid.ColumnProperty, 3);
                    this.lblSpecies.Visibility = Visibility.Collapsed;
                    this.lblSpeciesValue.Visibility = Visibility.Collapsed;
                    this.lblBreed.Visibility = Visibility.Collapsed;
                    this.lblBreedValue.Visibility = Visibility.Collapsed;
                    this.lblDob.Visibility = Visibility.Collapsed;
                    this.lblDobValue.Visibility = Visibility.Collapsed;
                    this.lblSex.Visibility = Visibility.Collapsed;
                    this.lblSexValue.Visibility = Visibility.Collapsed;
                    this.lblEmailDisplay.Text = "";
                    this.lblPhoneDisplay.Text = "";
                    this.lblPhoneDisplay.Visibility = Visibility.Collapsed;
                    this.lblEmailDisplay.Visibility = Visibility.Visible;
                    cm = CommonResource.ClientListById(apm.ClientID);
                    if (cm.Contact != null && cm.Contact.Email != "" && cm.Contact.Email != null)
                    {
                        this.lblEmailDisplay.Text = cm.Contact.Email;
                    }
                    else
                    {
                        this.lblEmailDisplay.Text = "";
                    }
                }
                else if (Convert.ToInt32(this.rcbType.SelectedValue) == (int)AppointmentEnum.Referral)
                {
                    Application.Current.Properties.Remove("QuickViewSearchDetail");
                    this.wpClient.Visibility = Visibility.Collapsed;
                    this.lblClient.Visibility = Visibility.Collapsed;
                    this.txbPhoneandEmailDisplay.Visibility = Visibility.Collapsed;
                    this.txbPhoneandAlternatePhoneDisplay.Visibility = Visibility.Collapsed;
                    this.wpPracticeUser.Visibility = Visibility.Collapsed;
                    this.lblPracticeUser.Visibility = Visibility.Collapsed;
                    this.wpPatient.Visibility = Visibility.Collapsed;
                    this.lblPatient.Visibility = Visibility.Collapsed;
                    this.wpAttendingVet.Visibility = Visibility.Collapsed;
                    this.lblAttendingVet.Visibility = Visibility.Collapsed;
                    row7.Height = new System.Windows.GridLength(0);
                    this.wpReferringVet.Visibility = Visibility.Visible;
                    this.lblReferringVet.Visibility = Visibility.Visible;
                    this.txbPhoneandEmailDisplayForReferringVet.Visibility = Visibility.Visible;
                    this.lblRefvetPhoneDisplay.Visibility = Visibility.Visible;
                    this.lblReferringVetPractice.Visibility = Visibility.Visible;
                    this.lblPractice.Visibility = Visibility.Visible;
                    this.lblReferringVet.SetValue(Grid.RowProperty, 0);
                    this.wpReferringVet.SetValue(Grid.RowProperty, 0);
                    this.lblTitle.Visibility = Visibility.Collapsed;
                    this.txtTitle.Visibility = Visibility.Collapsed;
                    this.lblDate.SetValue(Grid.RowProperty, 1);
                    this.rcalDate.SetValue(Grid.RowProperty, 1);
                    this.lblStartTime.SetValue(Grid.RowProperty, 2);
                    this.gdStartTime.SetValue(Grid.RowProperty, 2);
                    this.lblDuration.SetValue(Grid.RowProperty, 3);
                    this.gdDuration.SetValue(Grid.RowProperty, 3);
                    this.lblSpecies.Visibility = Visibility.Collapsed;
                    this.lblSpeciesValue.Visibility = Visibility.Collapsed;
                    this.lblBreed.Visibility = Visibility.Collapsed;
                    this.lblBreedValue.Visibility = Visibility.Collapsed;
                    this.lblDob.Visibility = Visibility.Collapsed;
                    this.lblDobValue.Visibility = Visibility.Collapsed;
                    this.lblSex.Visibility = Visibility.Collapsed;
                    this.lblSexValue.Visibility = Visibility.Collapsed;
                    // The phone label is made visible and the email label hidden for this type;
                    // both texts are cleared before the lookup.
                    this.lblRefvetPhoneDisplay.Visibility = Visibility.Visible;
                    this.lblReferringEmailDisplay.Visibility = Visibility.Collapsed;
                    this.lblRefvetPhoneDisplay.Content = "";
                    this.lblReferringEmailDisplay.Text = "";
                    this.lblReferringVetPractice.Content = "";
                    // The lookup uses apm.ReferringVetID even if it is empty, and a null result
                    // leaves the practice, phone and email empty.
                    rfv = CommonResource.ReferringVetListById(apm.ReferringVetID);
                    if (rfv != null)
                    {
                        this.lblReferringVetPractice.Content = rfv.PracticeName;
                    }
                    else
                    {
                        this.lblReferringVetPractice.Content = "";
                    }
                    if (rfv != null && rfv.Contact != null)
                    {
                        if (rfv.Contact.PrimaryPhone != "" && rfv.Contact.PrimaryPhone != null)
                        {
                            this.lblRefvetPhoneDisplay.Content = rfv.Contact.PrimaryPhone;
                        }
                        else
                        {
                            this.lblRefvetPhoneDisplay.Content = "";
                            this.lblReferringEmailDisplay.Text = "";
                        }
                    }
                    else
                    {
                        this.lblRefvetPhoneDisplay.Content = "";
                        this.lblReferringEmailDisplay.Text = "";
                    }
                }
                else if (Convert.ToInt32(this.rcbType.SelectedValue) == (int)AppointmentEnum.ReferralEmail)
                {
                    Application.Current.Properties.Remove("QuickViewSearchDetail");
                    this.wpClient.Visibility = Visibility.Collapsed;
                    this.lblClient.Visibility = Visibility.Collapsed;
                    this.txbPhoneandEmailDisplay.Visibility = Visibility.Collapsed;
                    this.txbPhoneandAlternatePhoneDisplay.Visibility = Visibility.Collapsed;
                    this.wpPracticeUser.Visibility = Visibility.Collapsed;
                    this.lblPracticeUser.Visibility = Visibility.Collapsed;
                    this.wpPatient.Visibility = Visibility.Collapsed;
                    this.lblPatient.Visibility = Visibility.Collapsed;
                    this.wpAttendingVet.Visibility = Visibility.Collapsed;
                    this.lblAttendingVet.Visibility = Visibility.Collapsed;
                    row7.Height = new System.Windows.GridLength(0);
                    this.wpReferringVet.Visibility = Visibility.Visible;
                    this.lblReferringVet.Visibility = Visibility.Visible;
                    this.txbPhoneandEmailDisplayForReferringVet.Visibility = Visibility.Visible;
                    this.lblRefvetPhoneDisplay.Visibility = Visibility.Visible;
                    this.lblReferringVetPractice.Visibility = Visibility.Visible;
                    this.lblPractice.Visibility = Visibility.Visible;
                    this.lblReferringVet.SetValue(Grid.RowProperty, 0);
                    this.wpReferringVet.SetValue(Grid.RowProperty, 0);
                    this.lblTitle.Visibility = Visibility.Collapsed;
                    this.txtTitle.Visibility = Visibility.Collapsed;
                    this.lblDate.SetValue(Grid.RowProperty, 1);
                    this.rcalDate.SetValue(Grid.RowProperty, 1);
                    this.lblStartTime.SetValue(Grid.RowProperty, 2);
                    this.gdStartTime.SetValue(Grid.RowProperty, 2);
                    this.lblDuration.SetValue(Grid.RowProperty, 3);
                    this.gdDuration.SetValue(Grid.RowProperty, 3);
                    this.lblSpecies.Visibility = Visibility.Collapsed;
                    this.lblSpeciesValue.Visibility = Visibility.Collapsed;
                    this.lblBreed.Visibility = Visibility.Collapsed;
                    this.lblBreedValue.Visibility = Visibility.Collapsed;
                    this.lblDob.Visibility = Visibility.Collapsed;
                    this.lblDobValue.Visibility = Visibility.Collapsed;
                    this.lblSex.Visibility = Visibility.Collapsed;
                    this.lblSexValue.Visibility = Visibility.Collapsed;
                    // This is the reverse of the referral case: the email label is shown and the
                    // phone label hidden.
                    this.lblRefvetPhoneDisplay.Visibility = Visibility.Collapsed;
                    this.lblReferringEmailDisplay.Visibility = Visibility.Visible;
                    this.lblRefvetPhoneDisplay.Content = "";
                    this.lblReferringEmailDisplay.Text = "";
                    this.lblReferringVetPractice.Content = "";
                    rfv = CommonResource.ReferringVetListById(apm.ReferringVetID);
                    if (rfv != null)
                    {
                        this.lblReferringVetPractice.Content = rfv.PracticeName;
                    }
                    else
                    {
                        this.lblReferringVetPractice.Content = "";
                    }
                    if (rfv != null && rfv.Contact != null)
                    {
                        if (rfv.Contact.Email != "" && rfv.Contact.Email != null)
                        {
                            this.lblReferringEmailDisplay.Text = rfv.Contact.Email;
                        }
                        else
                        {
                            this.lblRefvetPhoneDisplay.Content = "";
                            this.lblReferringEmailDisplay.Text = "";
                        }
                    }
                    else
                    {
                        this.lblRefvetPhoneDisplay.Content = "";
                        this.lblReferringEmailDisplay.Text = "";
                    }
                }
                else if (Convert.ToInt32(this.rcbType.SelectedValue) == (int)AppointmentEnum.ProcedureNote)
                {
                    Application.Current.Properties.Remove("QuickViewSearchDetail");
                    this.rowDateTime.Height = new System.Windows.GridLength(1, GridUnitType.Star);
                    this.wpClient.Visibility = Visibility.Collapsed;
                    this.lblClient.Visibility = Visibility.Collapsed;
                    this.txbPhoneandEmailDisplay.Visibility = Visibility.Collapsed;
                    this.txbPhoneandAlternatePhoneDisplay.Visibility = Visibility.Collapsed;
                    this.wpPracticeUser.Visibility = Visibility.Visible;
                    this.lblPracticeUser.Visibility = Visibility.Visible;
                    this.lblTitle.Visibility = Visibility.Visible;
                    this.txtTitle.Visibility = Visibility.Visible;
                    this.wpPatient.Visibility = Visibility.Collapsed;
                    this.lblPatient.Visibility = Visibility.Collapsed;
                    this.wpAttendingVet.Visibility = Visibility.Collapsed;
                    this.lblAttendingVet.Visibility = Visibility.Collapsed;
                    row7.Height = new System.Windows.GridLength(0);
                    this.wpReferringVet.Visibility = Visibility.Collapsed;
                    this.lblReferringVet.Visibility = Visibility.Collapsed;
                    this.txbPhoneandEmailDisplayForReferringVet.Visibility = Visibility.Collapsed;
                    this.lblRefvetPhoneDisplay.Visibility = Visibility.Collapsed; ;
                    this.lblReferringVetPractice.Visibility = Visibility.Collapsed;
                    this.lblPractice.Visibility = Visibility.Collapsed;
                    this.lblPracticeUser.SetValue(Grid.RowProperty, 0);
                    this.wpPracticeUser.SetValue(Grid.RowProperty, 0);
                    this.lblTitle.SetValue(Grid.RowProperty, 1);
                    this.txtTitle.SetValue(Grid.RowProperty, 1);
                    this.lblDate.SetValue(Grid.RowProperty, 2);
                    this.rcalDate.SetValue(Grid.RowProperty, 2);
                    this.lblStartTime.SetValue(Grid.RowProperty, 3);
                    this.gdStartTime.SetValue(Grid.RowProperty, 3);
                    this.lblDuration.SetValue(Grid.RowProperty, 4);
                    this.gdDuration.SetValue(Grid.RowProperty, 4);
                    this.lblSpecies.Visibility = Visibility.Collapsed;
                    this.lblSpeciesValue.Visibility = Visibility.Collapsed;
                    this.lblBreed.Visibility = Visibility.Collapsed;
                    this.lblBreedValue.Visibility = Visibility.Collapsed;
                    this.lblDob.Visibility = Visibility.Collapsed;
                    this.lblDobValue.Visibility = Visibility.Collapsed;
                    this.lblSex.Visibility = Visibility.Collapsed;
                    this.lblSexValue.Visibility = Visibility.Collapsed;
                }
                else
                {

                    // Any other type only hides and clears the referring-vet phone and email
                    // labels, leaving every other field as the earlier steps set it.
                    this.lblRefvetPhoneDisplay.Visibility = Visibility.Collapsed;
                    this.lblReferringEmailDisplay.Visibility = Visibility.Collapsed;
                    this.lblRefvetPhoneDisplay.Content = "";
                    this.lblReferringEmailDisplay.Text = "";
                }



                // Passed to the patient service as isInActive; it stays false in this method.
                bool isClientInactive = false;
                #region Medical History

                // Alerts are loaded by type. The five clinical types query patients by client and
                // read the first result. Phone and email query the client. Any other type clears
                // and hides the panel. Because this runs last, the wrpAlert checks earlier in this
                // method see the panel as it was before this call.
                if (Convert.ToInt32(this.rcbType.SelectedValue) == (int)AppointmentEnum.ExamNote ||
                  Convert.ToInt32(this.rcbType.SelectedValue) == (int)AppointmentEnum.SurgeryNote ||
                  Convert.ToInt32(this.rcbType.SelectedValue) == (int)AppointmentEnum.Treatment ||
                  Convert.ToInt32(this.rcbType.SelectedValue) == (int)AppointmentEnum.Procedure ||
                  Convert.ToInt32(this.rcbType.SelectedValue) == (int)AppointmentEnum.NonAnesthesiaProcedure)
                {
                    var alert = new List<PatientModel>();
                    dynamic paramPatientList = new System.Dynamic.ExpandoObject();
                    // The service gets the appointment's client and patient IDs, with empty
                    // referring and practice vet IDs. Only the first item it returns is used.
                    paramPatientList.clientId = apm.ClientID;
                    paramPatientList.Id = apm.PatientID;
                    paramPatientList.refVetId = Guid.Empty;
                    paramPatientList.pracVetId = Guid.Empty;
                    paramPatientList.isInActive = isClientInactive;
                    alert = APIHelper<List<PatientModel>>.GetJsonAsync(ServiceRouteData.App.Patient.GET_PATIENT_BY_CLIENT, SourceIdenfifier.Web, paramPatientList);
                    if (alert != null && alert.Count > 0)
                    {
                        // With both display flags off, the alert box is cleared and the panel
                        // hidden.
                        if (alert[0].IsDisplayAlert == false && alert[0].IsClientDisplayAlert == false)
                        {
                            this.txtAlert.Clear();
                            
                            this.wrpAlert.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            this.wrpAlert.Visibility = Visibility.Visible;
                            // Each alert is loaded into txtAlert with SetRTF, and its text
                            // property is read back as the content of txtDisplayAlert, the label
                            // that is shown. The patient alert is loaded first even when only the
                            // client flag is on; the branch below then replaces it.
                            this.txtAlert.SetRTF(alert[0].Alert);
                            this.txtDisplayAlert.Content = txtAlert.text;
                            // With both flags on and both texts present, the patient alert comes
                            // first and the client alert follows on a new line. With both flags on
                            // and no patient alert text, only the client alert is shown; with no
                            // client alert text, only the patient alert.
                            if (alert[0].IsDisplayAlert == true && alert[0].IsClientDisplayAlert == true && !string.IsNullOrEmpty(alert[0].Alert))
                            {
                                if (!string.IsNullOrEmpty(alert[0].Alert) && !string.IsNullOrEmpty(alert[0].ClientAlert))
                                {
                                    this.txtAlert.Clear();
                                    this.txtAlert.SetRTF(alert[0].ClientAlert);
                                    // The null-conditional lets a null patient text join the
                                    // client text without throwing.
                                    this.txtDisplayAlert.Content = this.txtDisplayAlert.Content?.ToString() + Environment.NewLine + txtAlert.text;
                                }
                            }
                            else if (alert[0].IsClientDisplayAlert == true)
                            {
                                this.txtDisplayAlert.Content = null;
                                this.txtAlert.Clear();
                                this.txtAlert.SetRTF(alert[0].ClientAlert);
                                this.txtDisplayAlert.Content = txtAlert.text;
                            }
                        }
                    }
                }
                #endregion
                #region Medical History Client
                // Phone and mail
                else if (Convert.ToInt32(this.rcbType.SelectedValue) == (int)AppointmentEnum.Phone ||
                  Convert.ToInt32(this.rcbType.SelectedValue) == (int)AppointmentEnum.Email)
                {
                    var cAlert = new ClientModel();
                    dynamic paramClient = new System.Dynamic.ExpandoObject();
                    paramClient.id = apm.ClientID;
                    // The client is fetched by ID. A null result leaves the alert panel exactly as
                    // it was before this call.
                    cAlert = APIHelper<ClientModel>.GetJsonAsync(ServiceRouteData.App.Client.GET_CLIENT, SourceIdenfifier.Web, paramClient);
                    if (cAlert != null)
                    {
                        #region Colient
                        // Only the client flag matters here. Off clears and hides the panel; on
                        // replaces any earlier text with the client alert.
                        if (cAlert.IsClientDisplayAlert == false)
                        {
                            this.txtAlert.Clear();
                            this.txtDisplayAlert.Content = null;
                            this.wrpAlert.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            this.wrpAlert.Visibility = Visibility.Visible;
                            this.txtDisplayAlert.Content = null;
                            this.txtAlert.Clear();
                            this.txtAlert.SetRTF(cAlert.ClientAlert);
                            this.txtDisplayAlert.Content = txtAlert.text;
                        }
                        #endregion
                    }
                }

                else
                {
                    // Referral, referral email, procedure note and any other type show no alert.
                    this.txtAlert.Clear();
                    this.txtDisplayAlert.Content = null;
                    this.wrpAlert.Visibility = Visibility.Collapsed;
                }
                #endregion
            }
            else
            {
                // New appointment: IsEdit is false, and the form is filled from application
                // properties instead of a model.
                this.IsEdit = false;
                ListCommonModel vetlist = CommonResource.BindVetDropdown(true);
                this.rcbAttendingVet.ItemsSource = vetlist;
                // A vet list with a single entry gets that vet preselected. A stored VetId below
                // overrides it when present.
                if (vetlist.Count == 1)
                {
                    this.rcbAttendingVet.SelectedIndex = 0;
                }

                // VetId may be any object whose text is a Guid. It is parsed to test for
                // Guid.Empty, and text that is not a Guid throws a FormatException here, outside
                // the try block.
                Guid vetId = Application.Current.Properties["VetId"] != null ? new Guid(Application.Current.Properties["VetId"].ToString()) : Guid.Empty;
                if (vetId != Guid.Empty)
                {
                    this.rcbAttendingVet.SelectedValue = Application.Current.Properties["VetId"];
                }

                try
                {
                    // The preset start time is read as text. When it is absent, DateTime.Now is
                    // parsed instead, but nothing is written, since the fields are set only for
                    // non-empty text. Parsing uses the current culture. An empty or unreadable
                    // text throws into the catch, which logs the raw value and leaves the time
                    // fields unchanged.
                    string checkDate = Application.Current.Properties["StartTime"]?.ToString();
                    DateTime? dt = Convert.ToDateTime(checkDate == null ? DateTime.Now.ToString() : checkDate);
                    if (!string.IsNullOrEmpty(checkDate))
                    {
                        // For a preset 14:30 the fields get "02", "30" and the PM designator.
                        // Duration items at indexes 0 and 2 are selected, and both the appointment
                        // date and the daily start date take the same value.
                        this.rcalStartHour.Text = dt.Value.ToString("hh");
                        this.rcalStartMin.Text = dt.Value.Minute.ToString().PadLeft(2, '0');
                        this.rcalTimeDay.Text = dt.Value.ToString("tt");
                        this.rcalHourDur.SelectedIndex = 0;
                        this.rcalMinDur.SelectedIndex = 2;
                        this.rcalDate.SelectedValue = (DateTime?)dt;
                        this.rcalDailyStartDate.SelectedValue = (DateTime?)dt;
                        if (rcalTimeDay.Text == "AM" && rcalStartHour.Text == "00") { rcalStartHour.Text = "12"; }
                    }
                }
                catch
                {

                    log(Application.Current.Properties["StartTime"].ToString());
                    string hj = Application.Current.Properties["StartTime"].ToString();
                    log(hj);
                }



                // Delete is hidden because a new appointment has nothing stored to delete.
                btnDelete.Visibility = Visibility.Collapsed;
                // The current user's client, read at the top of the method, is preselected when it
                // is set.
                if (ClientId != Guid.Empty)
                {
                    this.rcbClient.SelectedValue = ClientId;
                }
                // Notes and title are emptied so no text from an earlier Display remains.
                this.txtNotes.Text = string.Empty;
                this.txtTitle.Text = string.Empty;

                // The same practice-user list as in the edit path, with "All Users" added at index
                // 0 when missing.
                list = CommonResource.BindAnesthetistDropdown(Guid.Empty, "1,2,4,8,64,128", true);
                if (list.Count > 0)
                {
                    if (list[0].Name != "All Users")
                    {
                        list.Insert(0, new CommonModel() { Name = "All Users", ID = new Guid("99999999-9999-9999-9999-999999999999") }); //For BindAnesthetistDropdown
                    }
                }
                rcbPracticeUser.ItemsSource = list;
                // For a non-empty list, index 0 is always "All Users", so that entry starts
                // selected.
                rcbPracticeUser.SelectedIndex = 0;
            }
        }
        #endregion
    }
}
