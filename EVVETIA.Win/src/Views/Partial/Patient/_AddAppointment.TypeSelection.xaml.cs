/*
 * Rebuilds the add-appointment form whenever the appointment type changes. For each type group it
 * shows or hides the client, patient, referring-vet, practice-user and title controls, moves them
 * between grid rows and columns, and fills the alert, contact and calendar-title text. The result
 * depends on what the patient, client, referring-vet and practice-user combos already hold. Data
 * comes from APIHelper service calls and CommonResource lookups. App.Current.Properties is shared
 * state: "QuickViewSearchDetail" is written or removed and "UserSetting" is read. The sections run
 * in a fixed order (type layouts, patient details, client contact, referring-vet contact), and
 * each may overwrite what an earlier one set.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using EVVETIA.Objects.Models.DoctorCalendar;
using EVVETIA.Objects.Models.Client;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Objects.Models;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Constants;
using Telerik.Windows.Controls;
using EVVETIA.Objects.Models.Doctor;
using EVVETIA.Objects.Models.Admin;


namespace EVVETIA.Win.Views.Partial.Patient
{
    /// <summary>
    /// Interaction logic for _AddAppointment.xaml
    /// </summary>
    public partial class _AddAppointment : UserControl, IGenericView
    {
        /// <summary>
        /// Runs on every change of appointment type and rebuilds the form for that type. Type
        /// groups are handled by separate if blocks rather than if/else, so later blocks can
        /// override what earlier ones set. Examples are the species/breed/DOB rows, the
        /// attending-vet row and the alert panel. Keep the block order when adding a type.
        /// </summary>
        private void rcbType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Recurrence is collapsed before any type block runs: the button stops being the
            // default (Enter) button and rowRecurrence drops to zero height. Only the PracticeAppt
            // block makes the button visible again. Nothing in this handler gives rowRecurrence a
            // height back, so that row stays collapsed after any type change.
            btnRecurrence.IsDefault = false;
            rowRecurrence.Height = new GridLength(0);
            // These four locals are assigned only near the end of the method: objClient and
            // clientId in the client-contact section, objvet and vetId in the referring-vet
            // section. Each section reuses them across its per-type blocks, and every client
            // lookup there reassigns objClient.
            ClientModel objClient;
            Guid clientId;
            VetModel objvet;
            Guid vetId;
            // Patient-based types: Consult, CPConsult, Procedure, Recheck and Technician. The same
            // five-type test is repeated further down, so a new patient type has to be added to
            // every copy.
            if (Convert.ToInt32(rcbType.SelectedValue)== (int)DoctorCalendarConstant.Consult||
                Convert.ToInt32(rcbType.SelectedValue)== (int)DoctorCalendarConstant.CPConsult || 
                Convert.ToInt32(rcbType.SelectedValue)== (int)DoctorCalendarConstant.Procedure||
                Convert.ToInt32(rcbType.SelectedValue)== (int)DoctorCalendarConstant.Recheck||
                Convert.ToInt32(rcbType.SelectedValue)== (int)DoctorCalendarConstant.Technician)
            {
                // This starts the patient layout: the client picker, its two contact lines and the
                // patient picker are shown, and every referring-vet, practice-user and detail
                // control is hidden. After the hide below, the referring-vet, detail and
                // attending-vet rows come back only in the patient-details section further down,
                // once a patient lookup succeeds.
                btnRecurrence.Visibility = Visibility.Hidden;
                wpClient.Visibility = Visibility.Visible;
                lblClient.Visibility = Visibility.Visible;
                txbPhoneandEmailDisplay.Visibility = Visibility.Visible;
                txbPhoneandAlternatePhoneDisplay.Visibility = Visibility.Visible;               
                wpPatient.Visibility = Visibility.Visible;
                lblPatient.Visibility = Visibility.Visible;
                wpAttendingVet.Visibility= Visibility.Visible;
                lblAttendingVet.Visibility = Visibility.Visible;
                row7.Height = new GridLength(1, GridUnitType.Star);
                wpReferringVet.Visibility = Visibility.Hidden;
                lblReferringVet.Visibility = Visibility.Hidden;
                txbPhoneandEmailDisplayForReferringVet.Visibility = Visibility.Hidden;
                lblRefvetPhoneDisplay.Visibility = Visibility.Hidden;
                lblReferringVetPractice.Visibility = Visibility.Hidden;
                lblPractice.Visibility = Visibility.Hidden;
                wpPracticeUser.Visibility = Visibility.Hidden;
                lblPracticeUser.Visibility = Visibility.Hidden;
                lblSpecies.Visibility = Visibility.Hidden;
                lblSpeciesValue.Visibility = Visibility.Hidden;
                lblBreed.Visibility = Visibility.Hidden;
                lblBreedValue.Visibility = Visibility.Hidden;
                lblDob.Visibility = Visibility.Hidden;
                lblDobValue.Visibility = Visibility.Hidden;
                lblSex.Visibility = Visibility.Hidden;
                lblSexValue.Visibility = Visibility.Hidden;                
                // The patient and client pickers sit at row 0 and row 4 here. The Phone/Email
                // layout moves the client picker to row 0, column 3, so these rows and columns
                // must be set again each time this layout is applied.
                lblPatient.SetValue(Grid.RowProperty, 0);
                wpPatient.SetValue(Grid.RowProperty, 0);               
                // In this layout the referring-vet pair is hidden but parked at row 4, the same
                // row as the client picker. When the patient has a referring vet, the
                // patient-details section moves it to row 5 and shows it.
                lblReferringVet.SetValue(Grid.RowProperty, 4);
                wpReferringVet.SetValue(Grid.RowProperty, 4);                
                lblClient.SetValue(Grid.RowProperty, 4);
                wpClient.SetValue(Grid.RowProperty, 4);
                lblClient.SetValue(Grid.ColumnProperty, 0);
                wpClient.SetValue(Grid.ColumnProperty, 1);
                // The contact lines sit under the client picker in column 1, with the e-mail line
                // at row 5 and the phone line at row 6. The Phone/Email layout stacks both at row
                // 1, column 3, so these four assignments are what put them back.
                txbPhoneandEmailDisplay.SetValue(Grid.RowProperty, 5);
                txbPhoneandEmailDisplay.SetValue(Grid.ColumnProperty, 1);
                txbPhoneandAlternatePhoneDisplay.SetValue(Grid.RowProperty, 6);
                txbPhoneandAlternatePhoneDisplay.SetValue(Grid.ColumnProperty, 1);
                lblAttendingVet.SetValue(Grid.RowProperty, 5);
                wpAttendingVet.SetValue(Grid.RowProperty, 5);
                // The attending-vet pair is made visible above and then hidden here. It only shows
                // again when a patient is selected, in the block further down that loads the
                // patient.
                lblAttendingVet.Visibility= Visibility.Hidden;
                wpAttendingVet.Visibility = Visibility.Hidden;                
                row7.Height = new GridLength(0);
                lblTitle.Visibility = Visibility.Hidden;
                txtTitle.Visibility = Visibility.Hidden;
                // Date, start time and duration go back to rows 1–3 because the PracticeAppt
                // layout pushes them to rows 2–4 to fit its title row. Without this they would
                // keep PracticeAppt's positions after switching away from it.
                lblDate.SetValue(Grid.RowProperty, 1);
                rcalDate.SetValue(Grid.RowProperty, 1);
                lblStartTime.SetValue(Grid.RowProperty, 2);
                gdStartTime.SetValue(Grid.RowProperty, 2);
                lblDuration.SetValue(Grid.RowProperty, 3);
                gdDuration.SetValue(Grid.RowProperty, 3);

                // The alert and quick-view details are loaded only when both a patient and a
                // client are chosen. Otherwise the shared "QuickViewSearchDetail" entry and the
                // alert panel are cleared so stale data from an earlier selection is not shown.
                if (rcbPatient.SelectedIndex != -1 )
                {
                    if (rcbClient.SelectedIndex != -1 || rcbClient.SelectedValue!=null)
                    {
                        // If the patient combo has an index but a null SelectedValue, the inner
                        // block is skipped entirely. On that path neither the quick-view entry nor
                        // the alert panel is changed.
                        PatientModel objPatientModel = new PatientModel();
                        if (rcbPatient.SelectedValue != null)
                        {                            
                            // The request parameters travel in an ExpandoObject. patientId is a
                            // Guid parsed from the selected value's string, and new Guid throws
                            // FormatException when that string is not in a Guid format.
                            dynamic objPatient = new System.Dynamic.ExpandoObject();
                            objPatient.patientId = new Guid(rcbPatient.SelectedValue.ToString());                            
                            // The patient is fetched from the service. If it returns null, the
                            // quick-view entry is filled from the combo boxes' selected values and
                            // text instead.
                            objPatientModel = APIHelper<PatientModel>.GetJsonAsync(ServiceRouteData.App.Patient.GET_PATIENT_BY_ID,SourceIdenfifier.APPWPF, objPatient);
                            // The quick-view entry holds ids as strings plus display names. On the
                            // service path ClientName is the model's ClientLastName. On the
                            // fallback path it is the client combo's whole display text, so the
                            // two paths can store different forms of the name.
                            MedicalHistoryClient objMedicalHistoryClient = new MedicalHistoryClient();
                            if (objPatientModel!=null)
                            {
                                objMedicalHistoryClient.ClientId = objPatientModel.ClientID.ToString();
                                objMedicalHistoryClient.PatientId = objPatientModel.ID.ToString();
                                objMedicalHistoryClient.ClientName = objPatientModel.ClientLastName;
                                objMedicalHistoryClient.PatientName = objPatientModel.PatientName;                            
                            }
                            else
                            {
                                objMedicalHistoryClient.ClientId = rcbClient.SelectedValue.ToString();
                                objMedicalHistoryClient.PatientId = rcbPatient.SelectedValue.ToString();
                                objMedicalHistoryClient.ClientName = rcbClient.Text;
                                objMedicalHistoryClient.PatientName = rcbPatient.Text;
                            }
                            // Remove before Add is needed because Add throws if the key already
                            // exists in App.Current.Properties.
                            App.Current.Properties.Remove("QuickViewSearchDetail");
                            App.Current.Properties.Add("QuickViewSearchDetail", objMedicalHistoryClient);  

                            // A second call loads this patient by client, with no inactive
                            // patients and empty referring and practice vet filters. Only the
                            // first returned item is used for the alert flags.
                            if (objPatientModel!=null)
                            {                            
                                bool IsInActive = false;
                                dynamic objClientModel = new System.Dynamic.ExpandoObject();
                                objClientModel.clientId = objPatientModel.ClientID;
                                objClientModel.Id = objPatientModel.ID;
                                objClientModel.refVetId = Guid.Empty;
                                objClientModel.pracVetId = Guid.Empty;
                                objClientModel.isInActive = IsInActive;
                                // The list allocated here is replaced by the call's result. When
                                // that result is null or empty, neither the show branch nor the
                                // hide branch runs, so the alert panel and txtAlert keep whatever
                                // the previous selection left in them.
                                List<PatientModel> patientModel = new List<PatientModel>();
                                patientModel = APIHelper<List<PatientModel>>.GetJsonAsync(ServiceRouteData.App.Patient.GET_PATIENT_BY_CLIENT, SourceIdenfifier.APPWPF, objClientModel);
                                if (patientModel != null && patientModel.Count > 0)
                                {
                                    // A true value in either flag shows the panel; with both flags
                                    // not true, the RTF box is cleared and the panel hidden. Each
                                    // flag is compared with == true, so only a true value counts.
                                    if (patientModel[0].IsDisplayAlert==true || patientModel[0].IsClientDisplayAlert==true)
                                    {
                                        wrpAlert.Visibility = Visibility.Visible;
                                        // The RTF alert is loaded into txtAlert to get its plain
                                        // text, and that text is what the label shows.
                                        txtAlert.SetRTF(patientModel[0].Alert);
                                        txtDisplayAlert.Content = txtAlert.text;
                                        // If both flags are set and both texts are present, the
                                        // output is the patient alert, then a new line, then the
                                        // client alert. If only the client flag is set, or both are
                                        // set with no patient alert text, only the client alert
                                        // shows. If only the patient flag is set, the text set
                                        // above stays.
                                        if (patientModel[0].IsDisplayAlert == true && patientModel[0].IsClientDisplayAlert == true && !String.IsNullOrEmpty(patientModel[0].Alert))
                                        {
                                            // The inner test repeats the Alert check, so only
                                            // ClientAlert decides here. Example: both flags are
                                            // true, Alert holds patient text P and ClientAlert is
                                            // empty. The inner test fails and the label keeps P
                                            // from the assignment above.
                                            if (!String.IsNullOrEmpty(patientModel[0].Alert) && !String.IsNullOrEmpty(patientModel[0].ClientAlert))
                                            {
                                                // txtAlert is cleared before the client alert is
                                                // loaded, so the appended text comes from the client
                                                // alert's RTF alone. The patient alert text is
                                                // already in the label at this point.
                                                txtAlert.Clear();
                                                txtAlert.SetRTF(patientModel[0].ClientAlert);
                                                txtDisplayAlert.Content = txtDisplayAlert.Content?.ToString() + Environment.NewLine + txtAlert.text;
                                            }
                                        }
                                        else if (patientModel[0].IsClientDisplayAlert == true)
                                        {
                                            // In the client-only case the label is emptied and
                                            // refilled from the client alert alone. This replaces
                                            // the patient-alert text that the shared assignment
                                            // above put there.
                                            txtDisplayAlert.Content = null;
                                            txtAlert.Clear();
                                            txtAlert.SetRTF(patientModel[0].ClientAlert);                                        
                                            txtDisplayAlert.Content = txtAlert.text;
                                        }
                                    }
                                    else
                                    {
                                        txtAlert.Clear();
                                        wrpAlert.Visibility = Visibility.Hidden;
                                    }
                                }
                            }
                            else
                            {                            
                                // The patient lookup returned null. The quick-view entry written
                                // above from the combo values stays, but the alert panel is hidden
                                // and emptied, since no alert flags are available without the
                                // model.
                                txtAlert.Clear();
                                wrpAlert.Visibility = Visibility.Hidden;                            
                            }
                        }
                    }
                    else
                    {
                        // A patient is selected but no client: the quick-view entry is dropped and
                        // the alert hidden, so a previous patient's entry and alert text do not
                        // remain.
                        App.Current.Properties.Remove("QuickViewSearchDetail");
                        txtAlert.Clear();
                        wrpAlert.Visibility = Visibility.Hidden;
                    }
                }
                else
                {                    
                    // No patient is selected for a patient-based type, so the same clearing as the
                    // no-client case is done.
                    App.Current.Properties.Remove("QuickViewSearchDetail");
                    txtAlert.Clear();
                    wrpAlert.Visibility = Visibility.Hidden;
                }
            }
            // Phone/Email types show only the client. The title is the type word followed by the
            // client's displayed text, for example "Phone " plus the client name.
            if (Convert.ToInt32(rcbType.SelectedValue)== (int)DoctorCalendarConstant.Phone||
                Convert.ToInt32(rcbType.SelectedValue)== (int)DoctorCalendarConstant.Email)
            {
                // Phone and Email appointments carry no patient, so the quick-view entry is
                // dropped before anything else.
                App.Current.Properties.Remove("QuickViewSearchDetail");
                // An empty Text passes this check. With no client text the title becomes just the
                // word and a trailing space, such as "Phone ".
                if (rcbClient.Text != null)
                {
                    if (Convert.ToInt32(rcbType.SelectedValue) == (int)DoctorCalendarConstant.Phone)
                    {
                        lblCalendarTitle.Content = "Phone " + rcbClient.Text;
                    }
                    else if(Convert.ToInt32(rcbType.SelectedValue) == (int)DoctorCalendarConstant.Email)
                    {
                        lblCalendarTitle.Content = "E-mail " + rcbClient.Text;
                    }
                    // The client comes from CommonResource, not from a service call, and only
                    // IsClientDisplayAlert and ClientAlert are used here. A null result leaves the
                    // alert panel as earlier code set it.
                    ClientModel objClientModel = new ClientModel();
                    // This builds a Guid from the selected value. The branch is guarded only by
                    // the client's Text, not by the selected value.
                    objClientModel = CommonResource.ClientListById(new Guid(rcbClient.SelectedValue.ToString()));
                    if (objClientModel!=null)
                    {
                        if (objClientModel.IsClientDisplayAlert==true)
                        {
                            // Only a client alert can apply to these types, so the label is
                            // emptied and filled from ClientAlert alone.
                            wrpAlert.Visibility = Visibility.Visible;
                            txtDisplayAlert.Content = null;
                            txtAlert.Clear();
                            txtAlert.SetRTF(objClientModel.ClientAlert);
                            txtDisplayAlert.Content = txtAlert.text;
                        }
                        else
                        {
                            txtAlert.Clear();
                            wrpAlert.Visibility = Visibility.Hidden;
                        }
                    }
                }
                // In the Phone/Email layout the client picker and its contact lines are shown.
                // Patient, attending vet, referring vet, practice user and title are hidden, and
                // row7 collapses.
                btnRecurrence.Visibility = Visibility.Hidden;
                wpClient.Visibility = Visibility.Visible;
                lblClient.Visibility = Visibility.Visible;
                txbPhoneandEmailDisplay.Visibility = Visibility.Visible;
                txbPhoneandAlternatePhoneDisplay.Visibility = Visibility.Visible;                
                wpPracticeUser.Visibility = Visibility.Hidden;
                lblPracticeUser.Visibility = Visibility.Hidden;
                wpPatient.Visibility = Visibility.Hidden;
                lblPatient.Visibility = Visibility.Hidden;
                wpAttendingVet.Visibility = Visibility.Hidden;
                lblAttendingVet.Visibility = Visibility.Hidden;
                row7.Height = new GridLength(0);
                wpReferringVet.Visibility = Visibility.Hidden;
                lblReferringVet.Visibility = Visibility.Hidden;
                txbPhoneandEmailDisplayForReferringVet.Visibility = Visibility.Hidden;
                lblRefvetPhoneDisplay.Visibility = Visibility.Hidden;
                lblReferringVetPractice.Visibility = Visibility.Hidden;
                lblPractice.Visibility = Visibility.Hidden;
                lblTitle.Visibility = Visibility.Hidden;
                txtTitle.Visibility = Visibility.Hidden;
                lblDate.SetValue(Grid.RowProperty, 1);
                rcalDate.SetValue(Grid.RowProperty, 1);
                lblStartTime.SetValue(Grid.RowProperty, 2);
                gdStartTime.SetValue(Grid.RowProperty, 2);
                lblDuration.SetValue(Grid.RowProperty, 3);
                gdDuration.SetValue(Grid.RowProperty, 3);
                // For Phone/Email the client picker moves to the top row of the right-hand columns
                // 2/3. Both contact lines share row 1, column 3.
                lblClient.SetValue(Grid.RowProperty, 0);
                wpClient.SetValue(Grid.RowProperty, 0);
                lblClient.SetValue(Grid.ColumnProperty, 2);
                wpClient.SetValue(Grid.ColumnProperty, 3);
                txbPhoneandEmailDisplay.SetValue(Grid.RowProperty, 1);
                txbPhoneandEmailDisplay.SetValue(Grid.ColumnProperty, 3);
                txbPhoneandAlternatePhoneDisplay.SetValue(Grid.RowProperty, 1);
                txbPhoneandAlternatePhoneDisplay.SetValue(Grid.ColumnProperty, 3);
                // The detail rows are hidden here, and the patient-details section below will not
                // show them again for this type, because it fills them only for the five
                // patient-based types. A patient still selected in the combo does not affect this
                // layout.
                lblSpecies.Visibility = Visibility.Hidden;
                lblSpeciesValue.Visibility = Visibility.Hidden;
                lblBreed.Visibility = Visibility.Hidden;
                lblBreedValue.Visibility = Visibility.Hidden;
                lblDob.Visibility = Visibility.Hidden;
                lblDobValue.Visibility = Visibility.Hidden;
                lblSex.Visibility = Visibility.Hidden;
                lblSexValue.Visibility = Visibility.Hidden;
            }
            // FollowUp and DiseaseManagement work from the referring vet, not the client. Their
            // titles use the words "Phone " and "E-mail " in that order.
            if (Convert.ToInt32(rcbType.SelectedValue) == (int)DoctorCalendarConstant.FollowUp||
                Convert.ToInt32(rcbType.SelectedValue) == (int)DoctorCalendarConstant.DiseaseManagement)
            {
                // FollowUp and DiseaseManagement have no patient either, so the quick-view entry
                // is removed.
                App.Current.Properties.Remove("QuickViewSearchDetail");  

                // Guid.Empty stands for no referring vet selected. A selected value whose string
                // is not a Guid makes the Guid constructor throw.
                var referringId = rcbReferringVet.SelectedValue == null 
                                        ? Guid.Empty : new Guid(rcbReferringVet.SelectedValue.ToString());

                // With no referring vet selected, the combo's text is cleared and it is
                // re-enabled. This matters because a patient-linked referring vet locks it further
                // down.
                if (referringId == Guid.Empty)
                {
                    rcbReferringVet.Text = "";
                    rcbReferringVet.IsEnabled = true;
                }
                // The titles use the referring vet's text. When no vet is selected, that text was
                // just emptied above, so the title is only the word and a space, for example
                // "E-mail " for DiseaseManagement.
                if (rcbReferringVet.Text != null)
                {
                    if (Convert.ToInt32(rcbType.SelectedValue) == (int)DoctorCalendarConstant.FollowUp)
                    {
                        lblCalendarTitle.Content = "Phone " + rcbReferringVet.Text;
                    }
                    else if (Convert.ToInt32(rcbType.SelectedValue) == (int)DoctorCalendarConstant.DiseaseManagement)
                    {
                        lblCalendarTitle.Content = "E-mail " + rcbReferringVet.Text;
                    }                   
                }
                // In the referring-vet layout, client, patient, attending vet and practice user
                // are hidden. The referring-vet pair, its phone/e-mail line and its practice label
                // are shown.
                btnRecurrence.Visibility = Visibility.Hidden;
                wpClient.Visibility = Visibility.Hidden;
                lblClient.Visibility = Visibility.Hidden;
                txbPhoneandEmailDisplay.Visibility = Visibility.Hidden;
                txbPhoneandAlternatePhoneDisplay.Visibility = Visibility.Hidden;                
                wpPracticeUser.Visibility = Visibility.Hidden;
                lblPracticeUser.Visibility = Visibility.Hidden;
                wpPatient.Visibility = Visibility.Hidden;
                lblPatient.Visibility = Visibility.Hidden;
                wpAttendingVet.Visibility= Visibility.Hidden;
                lblAttendingVet.Visibility = Visibility.Hidden;
                row7.Height = new GridLength(0);
                wpReferringVet.Visibility = Visibility.Visible;
                lblReferringVet.Visibility = Visibility.Visible;
                txbPhoneandEmailDisplayForReferringVet.Visibility = Visibility.Visible;
                lblRefvetPhoneDisplay.Visibility = Visibility.Visible;
                lblReferringVetPractice.Visibility = Visibility.Visible;
                lblPractice.Visibility = Visibility.Visible;
                // These rows undo the positions 5, 6, 7 and 9 that the patient-details section
                // assigns to the referring-vet controls when a patient has a referring vet.
                lblReferringVet.SetValue(Grid.RowProperty, 0);
                wpReferringVet.SetValue(Grid.RowProperty, 0);
                lblPractice.SetValue(Grid.RowProperty, 2);
                lblReferringVetPractice.SetValue(Grid.RowProperty, 2);
                txbPhoneandEmailDisplayForReferringVet.SetValue(Grid.RowProperty, 1);
                lblRefvetPhoneDisplay.SetValue(Grid.RowProperty, 1);
                // Zero top margin here. The patient layout below can set a 30-unit top margin on
                // this label when the alert panel is showing.
                lblRefvetPhoneDisplay.Margin = new Thickness(8, 0, 0, 0);
                lblTitle.Visibility = Visibility.Hidden;
                txtTitle.Visibility = Visibility.Hidden;
                lblDate.SetValue(Grid.RowProperty, 1);
                rcalDate.SetValue(Grid.RowProperty, 1);
                lblStartTime.SetValue(Grid.RowProperty, 2);
                gdStartTime.SetValue(Grid.RowProperty, 2);
                lblDuration.SetValue(Grid.RowProperty, 3);
                gdDuration.SetValue(Grid.RowProperty, 3);
                lblSpecies.Visibility = Visibility.Hidden;
                lblSpeciesValue.Visibility = Visibility.Hidden;
                lblBreed.Visibility = Visibility.Hidden;
                lblBreedValue.Visibility = Visibility.Hidden;
                lblDob.Visibility = Visibility.Hidden;
                lblDobValue.Visibility = Visibility.Hidden;
                lblSex.Visibility = Visibility.Hidden;
                lblSexValue.Visibility = Visibility.Hidden;
                // No patient or client alert applies to referring-vet appointments, so the panel
                // is emptied and hidden.
                txtAlert.Clear();
                wrpAlert.Visibility = Visibility.Hidden;
            }
            // A practice appointment shows the practice user and a free-text title. Date, start
            // time and duration each shift down one row (to rows 2–4) to make room for the title
            // at row 1.
            if (Convert.ToInt32(rcbType.SelectedValue) == (int)DoctorCalendarConstant.PracticeAppt)
            {
                // A practice appointment has no client or patient, so the alert and the quick-view
                // entry are cleared first.
                txtAlert.Clear();
                wrpAlert.Visibility = Visibility.Hidden;
                App.Current.Properties.Remove("QuickViewSearchDetail");
                // No other block in this handler sets rowDateTime, so its star height stays after
                // switching to another type.
                rowDateTime.Height = new GridLength(1, GridUnitType.Star);
                // Inside this block the type test always holds. The title is therefore copied
                // whenever the practice user's Text is not null, even when that Text is empty.
                if (rcbPracticeUser.Text != null && Convert.ToInt32(rcbType.SelectedValue) == (int)DoctorCalendarConstant.PracticeAppt)
                {
                    // The calendar title takes the title text as it is when the type changes. It
                    // is not updated by this handler afterwards.
                    lblCalendarTitle.Content = txtTitle.Text;
                }
                // The recurrence button is offered only when creating, not when editing.
                if (IsEdit == true)
                {
                    btnRecurrence.Visibility = Visibility.Hidden;
                }
                else
                {
                    btnRecurrence.Visibility = Visibility.Visible;
                }
                // In the practice layout, client, patient, attending-vet and referring-vet
                // controls are hidden, while the practice user and the title box are shown.
                wpClient.Visibility = Visibility.Hidden;
                lblClient.Visibility = Visibility.Hidden;
                txbPhoneandEmailDisplay.Visibility = Visibility.Hidden;
                txbPhoneandAlternatePhoneDisplay.Visibility = Visibility.Hidden;
                wpPracticeUser.Visibility = Visibility.Visible;
                lblPracticeUser.Visibility = Visibility.Visible;
                lblTitle.Visibility = Visibility.Visible;
                txtTitle.Visibility = Visibility.Visible;
                wpPatient.Visibility = Visibility.Hidden;
                lblPatient.Visibility = Visibility.Hidden;
                wpAttendingVet.Visibility = Visibility.Hidden;
                lblAttendingVet.Visibility = Visibility.Hidden;
                row7.Height = new GridLength(0);
                wpReferringVet.Visibility = Visibility.Hidden;
                lblReferringVet.Visibility = Visibility.Hidden;
                txbPhoneandEmailDisplayForReferringVet.Visibility = Visibility.Hidden;
                lblRefvetPhoneDisplay.Visibility = Visibility.Hidden;
                lblReferringVetPractice.Visibility = Visibility.Hidden;
                lblPractice.Visibility = Visibility.Hidden;
                lblPracticeUser.SetValue(Grid.RowProperty, 0);
                wpPracticeUser.SetValue(Grid.RowProperty, 0);
                lblTitle.SetValue(Grid.RowProperty, 1);
                txtTitle.SetValue(Grid.RowProperty, 1);
                lblDate.SetValue(Grid.RowProperty, 2);
                rcalDate.SetValue(Grid.RowProperty, 2);
                lblStartTime.SetValue(Grid.RowProperty, 3);
                gdStartTime.SetValue(Grid.RowProperty, 3);
                lblDuration.SetValue(Grid.RowProperty, 4);
                gdDuration.SetValue(Grid.RowProperty, 4);
                lblSpecies.Visibility = Visibility.Hidden;
                lblSpeciesValue.Visibility = Visibility.Hidden;
                lblBreed.Visibility = Visibility.Hidden;
                lblBreedValue.Visibility = Visibility.Hidden;
                lblDob.Visibility = Visibility.Hidden;
                lblDobValue.Visibility = Visibility.Hidden;
                lblSex.Visibility = Visibility.Hidden;
                lblSexValue.Visibility = Visibility.Hidden;
            }

            // Patient details and the attending vet are filled only for the five patient-based
            // types. The check inside that rejects FollowUp/DiseaseManagement/Email/Phone
            // therefore never matches within this branch.
            if (rcbPatient.SelectedValue != null)
            {
                if (Convert.ToInt32(rcbType.SelectedValue) == (int)DoctorCalendarConstant.Consult ||
                    Convert.ToInt32(rcbType.SelectedValue) == (int)DoctorCalendarConstant.CPConsult ||
                    Convert.ToInt32(rcbType.SelectedValue) == (int)DoctorCalendarConstant.Procedure ||
                    Convert.ToInt32(rcbType.SelectedValue) == (int)DoctorCalendarConstant.Recheck ||
                    Convert.ToInt32(rcbType.SelectedValue) == (int)DoctorCalendarConstant.Technician)
                {
                    // This lookup feeds both the attending-vet default and the species, breed, sex
                    // and DOB labels. A null result still goes through the attending-vet choice
                    // and then takes the branch that hides the detail rows and empties their
                    // values.
                    PatientModel objPatient = new PatientModel();
                    objPatient = CommonResource.GetPatientById(new Guid(rcbPatient.SelectedValue.ToString()));
                    // Attending vet choice, in order: the patient's default vet, then the current
                    // user's default vet. Failing both, the list of active non-referring vets is
                    // loaded, and it is auto-selected only when the list holds exactly one vet.
                    if (objPatient != null && objPatient.DefaultVet != Guid.Empty)
                    {
                        rcbAttendingVet.SelectedValue = objPatient.DefaultVet;
                    }
                    else if (currentUser.DefaultVetId!= Guid.Empty)
                    {
                        rcbAttendingVet.SelectedValue = currentUser.DefaultVetId;
                    }
                    else
                    {
                        // The vet list request asks for active vets that are not referring vets,
                        // with an empty vetId. The result replaces the combo's ItemsSource, so any
                        // earlier item list is gone.
                        ListCommonModel listvet = new ListCommonModel();
                        dynamic objvetPara = new System.Dynamic.ExpandoObject();
                        objvetPara.isReferring = false;
                        objvetPara.isActive = true;
                        objvetPara.vetId = Guid.Empty;
                        listvet = APIHelper<ListCommonModel>.GetJsonAsync(ServiceRouteData.App.Doctor.GET_VET_DDL, SourceIdenfifier.APPWPF, objvetPara);
                        rcbAttendingVet.ItemsSource = listvet;
                        if (listvet.Count == 1)
                        {
                            rcbAttendingVet.SelectedIndex = 0;
                        }
                    }
                    if (objPatient != null)
                    {

                        if (Convert.ToInt32(rcbType.SelectedValue) == (int)DoctorCalendarConstant.FollowUp
                            || Convert.ToInt32(rcbType.SelectedValue) == (int)DoctorCalendarConstant.DiseaseManagement
                            || Convert.ToInt32(rcbType.SelectedValue) == (int)DoctorCalendarConstant.Email
                            || Convert.ToInt32(rcbType.SelectedValue) == (int)DoctorCalendarConstant.Phone)
                        {
                            lblSpecies.Visibility = Visibility.Hidden;
                            lblSpeciesValue.Visibility = Visibility.Hidden;
                            lblBreed.Visibility = Visibility.Hidden;
                            lblBreedValue.Visibility = Visibility.Hidden;
                            lblDob.Visibility = Visibility.Hidden;
                            lblDobValue.Visibility = Visibility.Hidden;
                            lblSex.Visibility = Visibility.Hidden;
                            lblSexValue.Visibility = Visibility.Hidden;
                            lblAttendingVet.Visibility = Visibility.Hidden;
                            wpAttendingVet.Visibility= Visibility.Hidden;
                            row7.Height = new GridLength(0);
                        }
                        else
                        {
                            // Inside the five-type block this branch is the one taken. It shows
                            // the details and the attending vet again, undoing the hide from the
                            // patient layout, and gives row7 star height.
                            lblSpecies.Visibility = Visibility.Visible;
                            lblSpeciesValue.Visibility = Visibility.Visible;
                            lblBreed.Visibility = Visibility.Visible;
                            lblBreedValue.Visibility = Visibility.Visible;
                            lblDob.Visibility = Visibility.Visible;
                            lblDobValue.Visibility = Visibility.Visible;
                            lblSex.Visibility = Visibility.Visible;
                            lblSexValue.Visibility = Visibility.Visible;
                            lblAttendingVet.Visibility = Visibility.Visible;
                            wpAttendingVet.Visibility= Visibility.Visible;
                            row7.Height = new GridLength(1, GridUnitType.Star);
                        }
                        
                        // The referring-vet block is shown only when referring vets are accepted
                        // and the patient has one. In that case it is placed at rows 5–7, the
                        // attending vet moves to row 7, column 0/1, and the referring-vet combo is
                        // locked to the patient's vet.
                        if (IsReferringVetAccept == true)
                        {
                            // Guid.Empty on the patient means there is no referring vet on record.
                            if (objPatient.ReferringVet != Guid.Empty)
                            {
                                lblReferringVet.Visibility = Visibility.Visible;
                                wpReferringVet.Visibility = Visibility.Visible;
                                lblPractice.Visibility = Visibility.Visible;
                                lblReferringVetPractice.Visibility = Visibility.Visible;  
                                // Both else branches below reverse this by setting the attending
                                // vet back to row 5, columns 2/3.
                                lblAttendingVet.SetValue(Grid.RowProperty, 7);
                                wpAttendingVet.SetValue(Grid.RowProperty, 7);
                                lblAttendingVet.SetValue(Grid.ColumnProperty, 0);
                                wpAttendingVet.SetValue(Grid.ColumnProperty, 1);                                
                                lblReferringVet.SetValue(Grid.RowProperty, 5);
                                wpReferringVet.SetValue(Grid.RowProperty, 5);
                                lblPractice.SetValue(Grid.RowProperty, 6);
                                lblReferringVetPractice.SetValue(Grid.RowProperty, 6);
                                // The referring vet's e-mail line shares row 7 with the attending
                                // vet. The phone label's row depends on the alert panel, as
                                // decided next.
                                txbPhoneandEmailDisplayForReferringVet.SetValue(Grid.RowProperty, 7);
                                // The referring-vet phone label stays in row 7 with a 30-unit top
                                // margin while the alert panel is showing; otherwise it goes to
                                // row 9. This depends on wrpAlert having already been set by the
                                // alert logic above.
                                if (wrpAlert.Visibility == Visibility.Visible)
                                {
                                    lblRefvetPhoneDisplay.SetValue(Grid.RowProperty, 7);
                                    lblRefvetPhoneDisplay.Margin = new Thickness(8, 30, 0, 0);
                                }
                                else
                                {
                                    lblRefvetPhoneDisplay.SetValue(Grid.RowProperty, 9);
                                    lblRefvetPhoneDisplay.Margin = new Thickness(8, 0, 0, 0);
                                }                                
                                // Practice, name, e-mail and phone come straight from the patient
                                // model here, not from a referring-vet lookup. The referring-vet
                                // contact section at the end runs only for FollowUp and
                                // DiseaseManagement, so for these types it does not overwrite
                                // them.
                                lblReferringVetPractice.Content = objPatient.ReferringVetPractice;
                                rcbReferringVet.IsEnabled = false;
                                rcbReferringVet.Text = objPatient.ReferringVetName;
                                txbPhoneandEmailDisplayForReferringVet.Visibility = Visibility.Visible;
                                lblRefvetPhoneDisplay.Visibility = Visibility.Visible;
                                // When an e-mail exists, the phone is shown only if it is
                                // non-empty. Without an e-mail, the phone value is assigned as it
                                // is.
                                if (!String.IsNullOrEmpty(objPatient.ReferringVetEmail))
                                {
                                    lblReferringEmailDisplay.Visibility = Visibility.Visible;
                                    lblReferringEmailDisplay.Text = objPatient.ReferringVetEmail;
                                    if (!String.IsNullOrEmpty(objPatient.ReferringVetPhone))
                                    {
                                        lblRefvetPhoneDisplay.Content = objPatient.ReferringVetPhone;
                                    }
                                }
                                else
                                {
                                    lblReferringEmailDisplay.Visibility = Visibility.Hidden;
                                    lblRefvetPhoneDisplay.Content = objPatient.ReferringVetPhone;
                                }
                            }
                            else
                            {
                                // With no referring vet, the layout goes back to the default
                                // positions: attending vet at row 5, columns 2/3, and referring
                                // vet at row 4. Its fields are also emptied so a previous
                                // patient's vet does not linger.
                                txbPhoneandEmailDisplayForReferringVet.SetValue(Grid.RowProperty, 1);
                                lblRefvetPhoneDisplay.SetValue(Grid.RowProperty, 1);
                                lblRefvetPhoneDisplay.Margin = new Thickness(8, 0, 0, 0);
                                lblReferringVet.Visibility = Visibility.Hidden;
                                wpReferringVet.Visibility = Visibility.Hidden;
                                lblPractice.Visibility = Visibility.Hidden;
                                lblReferringVetPractice.Visibility = Visibility.Hidden;
                                txbPhoneandEmailDisplayForReferringVet.Visibility = Visibility.Hidden;
                                lblRefvetPhoneDisplay.Visibility = Visibility.Hidden;
                                lblAttendingVet.SetValue(Grid.RowProperty, 5);
                                wpAttendingVet.SetValue(Grid.RowProperty, 5);
                                lblAttendingVet.SetValue(Grid.ColumnProperty, 2);
                                wpAttendingVet.SetValue(Grid.ColumnProperty, 3);
                                lblReferringVet.SetValue(Grid.RowProperty, 4);
                                wpReferringVet.SetValue(Grid.RowProperty, 4);
                                lblPractice.SetValue(Grid.RowProperty, 2);
                                lblReferringVetPractice.SetValue(Grid.RowProperty, 2);
                                rcbReferringVet.IsEnabled = true;
                                rcbReferringVet.Text = "";
                                lblReferringVetPractice.Content = "";
                                lblRefvetPhoneDisplay.Content = "";
                                lblRefvetPhoneDisplay.Content = "";
                            }
                        }
                        else
                        {
                            // Referring vets are not accepted, so the same reset as the
                            // no-referring-vet branch runs, whatever the patient holds. The
                            // referring-vet controls stay hidden, and the combo is re-enabled and
                            // emptied.
                            txbPhoneandEmailDisplayForReferringVet.SetValue(Grid.RowProperty, 1);
                            lblRefvetPhoneDisplay.SetValue(Grid.RowProperty, 1);
                            lblRefvetPhoneDisplay.Margin = new Thickness(8, 0, 0, 0);
                            lblReferringVet.Visibility = Visibility.Hidden;
                            wpReferringVet.Visibility = Visibility.Hidden;
                            lblPractice.Visibility = Visibility.Hidden;
                            lblReferringVetPractice.Visibility = Visibility.Hidden;
                            txbPhoneandEmailDisplayForReferringVet.Visibility = Visibility.Hidden;
                            lblRefvetPhoneDisplay.Visibility = Visibility.Hidden;
                            lblAttendingVet.SetValue(Grid.RowProperty, 5);
                            wpAttendingVet.SetValue(Grid.RowProperty, 5);
                            lblAttendingVet.SetValue(Grid.ColumnProperty, 2);
                            wpAttendingVet.SetValue(Grid.ColumnProperty, 3);
                            lblReferringVet.SetValue(Grid.RowProperty, 4);
                            wpReferringVet.SetValue(Grid.RowProperty, 4);
                            lblPractice.SetValue(Grid.RowProperty, 2);
                            lblReferringVetPractice.SetValue(Grid.RowProperty, 2);
                            rcbReferringVet.IsEnabled = true;
                            rcbReferringVet.Text = "";
                            lblReferringVetPractice.Content = "";
                            lblRefvetPhoneDisplay.Content = "";
                            lblRefvetPhoneDisplay.Content = "";
                        }
                        string dateFormat;
                        UserSetting setting = new UserSetting();
                        // The date format comes from the "UserSetting" entry in application
                        // properties. It is only used when the DOB is not in the past.
                        setting = Application.Current.Properties["UserSetting"] as UserSetting;
                        dateFormat = setting.DateFormat;
                        // Species and breed are copied as they come, while sex codes are mapped
                        // below.
                        lblSpeciesValue.Content = objPatient.Species;
                        lblBreedValue.Content = objPatient.Breed;
                        // Sex codes are normalised to four labels, for example "MN" or "Neutered
                        // Male" both become "Male Neutered". Any code not listed leaves the label
                        // empty.
                        if (objPatient.Sex == "Male" || objPatient.Sex == "MA" || objPatient.Sex == "M")
                        {
                            lblSexValue.Content = "Male";
                        }
                        else if (objPatient.Sex == "Female" || objPatient.Sex == "Fe" || objPatient.Sex == "F")
                        {
                            lblSexValue.Content = "Female";
                        }
                        else if (objPatient.Sex == "Male Neutered" || objPatient.Sex == "Neutered Male" || objPatient.Sex == "MN")
                        {
                            lblSexValue.Content = "Male Neutered";
                        }
                        else if (objPatient.Sex == "Female Spayed" || objPatient.Sex == "Spayed Female" || objPatient.Sex == "FS")
                        {
                            lblSexValue.Content = "Female Spayed";
                        }
                        else 
                        {
                            lblSexValue.Content = null;
                        }
                        // A DOB before now is shown as an age computed from the local clock.
                        // Otherwise the formatted DOB is shown using the user's date format.
                        DateTime serverDate = DateTime.Now;                        
                        if (serverDate > objPatient.DOB)
                        {
                            lblDobValue.Content = CommonResource.DateDifference(objPatient.DOB, serverDate);
                        }
                        else
                        {
                            // The test reads DOB while this branch prints FormattedDOB, a separate
                            // property, in the format taken from the user setting.
                            lblDobValue.Content = objPatient.FormattedDOB.ToString(dateFormat);
                        }
                    }
                    else
                    {
                        // The patient lookup returned null, so the detail rows and the attending
                        // vet are hidden and their values emptied. row5 is collapsed here; the
                        // client-contact section below sets it back to star height when a client
                        // is selected.
                        lblSpecies.Visibility = Visibility.Hidden;
                        lblSpeciesValue.Visibility = Visibility.Hidden;
                        lblBreed.Visibility = Visibility.Hidden;
                        lblBreedValue.Visibility = Visibility.Hidden;
                        lblDob.Visibility = Visibility.Hidden;
                        lblDobValue.Visibility = Visibility.Hidden;
                        lblSex.Visibility = Visibility.Hidden;
                        lblSexValue.Visibility = Visibility.Hidden;
                        lblAttendingVet.Visibility = Visibility.Hidden;
                        wpAttendingVet.Visibility= Visibility.Hidden;
                        row5.Height = new GridLength(0);
                        lblSpeciesValue.Content = "";
                        lblBreedValue.Content = "";
                        lblDobValue.Content = "";
                        lblSexValue.Content = "";
                    }
                }
            }
            else
            {
                // No patient is selected, so for every type the values are emptied and the detail
                // rows hidden. This also removes details shown for an earlier patient.
                lblSpeciesValue.Content = "";
                lblBreedValue.Content = "";
                lblDobValue.Content = "";
                lblSexValue.Content = "";
                lblSpecies.Visibility = Visibility.Hidden;
                lblSpeciesValue.Visibility = Visibility.Hidden;
                lblBreed.Visibility = Visibility.Hidden;
                lblBreedValue.Visibility = Visibility.Hidden;
                lblDob.Visibility = Visibility.Hidden;
                lblDobValue.Visibility = Visibility.Hidden;
                lblSex.Visibility = Visibility.Hidden;
                lblSexValue.Visibility = Visibility.Hidden;
                // With no patient, the alert is cleared for every type except Phone and Email.
                // Those two keep the client alert loaded in their own block.
                if (Convert.ToInt32(rcbType.SelectedValue) == (int)DoctorCalendarConstant.Consult ||
                    Convert.ToInt32(rcbType.SelectedValue) == (int)DoctorCalendarConstant.CPConsult ||
                    Convert.ToInt32(rcbType.SelectedValue) == (int)DoctorCalendarConstant.Procedure ||
                    Convert.ToInt32(rcbType.SelectedValue) == (int)DoctorCalendarConstant.Recheck ||
                    Convert.ToInt32(rcbType.SelectedValue) == (int)DoctorCalendarConstant.Technician
                    || Convert.ToInt32(rcbType.SelectedValue) == (int)DoctorCalendarConstant.PracticeAppt
                    || Convert.ToInt32(rcbType.SelectedValue) == (int)DoctorCalendarConstant.DiseaseManagement
                    || Convert.ToInt32(rcbType.SelectedValue) == (int)DoctorCalendarConstant.FollowUp)
                {
                    txtAlert.Clear();
                    wrpAlert.Visibility = Visibility.Hidden;
                }
            }


            // The client's contact details are filled in for the patient-based types. When the
            // client is set, row5 is expanded to show them.
            objClient = new ClientModel();
            // clientId is Guid.Empty when no client is selected. The blocks below use it to decide
            // whether to look the client up.
            clientId = rcbClient.SelectedValue == null
                     ? Guid.Empty : new Guid(rcbClient.SelectedValue.ToString());
            if (Convert.ToInt32(rcbType.SelectedValue) == (int)DoctorCalendarConstant.Consult || 
                Convert.ToInt32(rcbType.SelectedValue) == (int)DoctorCalendarConstant.CPConsult ||
                Convert.ToInt32(rcbType.SelectedValue) == (int)DoctorCalendarConstant.Technician ||
                Convert.ToInt32(rcbType.SelectedValue) == (int)DoctorCalendarConstant.Procedure || 
                Convert.ToInt32(rcbType.SelectedValue) == (int)DoctorCalendarConstant.Recheck)
            {
                // The texts are reset before the lookup, so a previous client's e-mail and phone
                // do not remain when this client has none.
                lblEmailDisplay.Text = "";
                lblPhoneDisplay.Text = "";
                if (clientId != Guid.Empty)
                {
                    row5.Height = new GridLength(1, GridUnitType.Star);
                    // row5 is given star height so the contact lines have space, and the client is
                    // looked up again through CommonResource by the selected id.
                    objClient = CommonResource.ClientListById(new Guid(rcbClient.SelectedValue.ToString()));
                    if (objClient.Contact!=null)
                    {

                        // Both lines are hidden first and each is shown only when it has text. The
                        // separate empty checks below then hide a line whose value is missing.
                        lblPhoneDisplay.Visibility = Visibility.Hidden;
                        lblEmailDisplay.Visibility = Visibility.Hidden;
                        if (!String.IsNullOrEmpty(objClient.Contact.Email))
                        {
                            lblEmailDisplay.Text = objClient.Contact.Email;
                            lblEmailDisplay.Visibility = Visibility.Visible;
                        }                        
                        if (String.IsNullOrEmpty(objClient.Contact.Email))
                        {
                            lblEmailDisplay.Visibility = Visibility.Hidden;
                        }

                        // These phone checks overwrite one another in order. With only a primary
                        // phone, the primary is shown; with only an alternate, the alternate is
                        // shown. With both, the result is "primary, alternate", for example
                        // "555-1234, 555-9876".
                        if (objClient.Contact.PrimaryPhone != "" && objClient.Contact.PrimaryPhone != null)
                        {
                            lblPhoneDisplay.Text = objClient.Contact.PrimaryPhone;
                            lblPhoneDisplay.Visibility = Visibility.Visible;

                        }                        
                        if (objClient.Contact.AlternatePhone != "" && objClient.Contact.AlternatePhone != null)
                        {
                            lblPhoneDisplay.Text = objClient.Contact.AlternatePhone;
                            lblPhoneDisplay.Visibility = Visibility.Visible;
                        }
                        if (!String.IsNullOrEmpty(objClient.Contact.PrimaryPhone) &&
                            !String.IsNullOrEmpty(objClient.Contact.AlternatePhone))
                        {
                            lblPhoneDisplay.Text = objClient.Contact.PrimaryPhone + ", " + objClient.Contact.AlternatePhone;
                            lblPhoneDisplay.Visibility = Visibility.Visible;
                        }
                        if (String.IsNullOrEmpty(objClient.Contact.PrimaryPhone)
                         && String.IsNullOrEmpty(objClient.Contact.AlternatePhone))
                        {
                            lblPhoneDisplay.Visibility = Visibility.Hidden;
                        }
                        if (Convert.ToInt32(rcbType.SelectedValue) == (int)DoctorCalendarConstant.Consult)
                        {
                            // "[PATIENT_NAME]" is kept as literal text in the title, followed by
                            // the client's last name. The PracticeAppt branch below cannot match,
                            // because the outer test only admits the five patient types.
                            lblCalendarTitle.Content = "Consult for [PATIENT_NAME] " + objClient.LastName;
                        }
                        else if (Convert.ToInt32(rcbType.SelectedValue) == (int)DoctorCalendarConstant.CPConsult)
                        {
                            lblCalendarTitle.Content = "Con/Proc for [PATIENT_NAME] " + objClient.LastName;
                        }
                        else if (Convert.ToInt32(rcbType.SelectedValue) == (int)DoctorCalendarConstant.Procedure)
                        {
                            lblCalendarTitle.Content = "Procedure for [PATIENT_NAME] " + objClient.LastName;
                        }
                        else if (Convert.ToInt32(rcbType.SelectedValue) == (int)DoctorCalendarConstant.Recheck)
                        {
                            // Example: for a Recheck with a client whose LastName is Smith, the
                            // title becomes "Recheck for [PATIENT_NAME] Smith".
                            lblCalendarTitle.Content = "Recheck for [PATIENT_NAME] " + objClient.LastName;
                        }
                        else if (Convert.ToInt32(rcbType.SelectedValue) == (int)DoctorCalendarConstant.Technician)
                        {
                            lblCalendarTitle.Content = "Technician Appointment for [PATIENT_NAME] " + objClient.LastName;
                        }
                        else if (Convert.ToInt32(rcbType.SelectedValue) == (int)DoctorCalendarConstant.PracticeAppt)
                        {
                            lblCalendarTitle.Content = rcbPatient.Text + " " + objClient.LastName;
                        }
                    }
                    else
                    {
                        // The client was found but has no Contact, so both lines are emptied and
                        // hidden and the calendar title is left as it was.
                        lblEmailDisplay.Text = "";
                        lblPhoneDisplay.Text = "";
                        lblPhoneDisplay.Visibility = Visibility.Hidden;
                        lblEmailDisplay.Visibility = Visibility.Hidden;
                    }
                    
                }
                else
                {
                    // No client: the texts are emptied, but visibility and row5 height are left as
                    // earlier code set them.
                    lblEmailDisplay.Text = "";
                    lblPhoneDisplay.Text = "";
                }
            }
            // For the Email type this runs after the Phone/Email layout block, so the client
            // picker and its lines are already positioned. Only the e-mail line is filled here.
            if (Convert.ToInt32(rcbType.SelectedValue) == (int)DoctorCalendarConstant.Email)
            {
                lblEmailDisplay.Text = "";
                lblPhoneDisplay.Text = "";
                lblPhoneDisplay.Visibility = Visibility.Hidden;
                lblEmailDisplay.Visibility = Visibility.Visible;
                // The Email type shows only the client's e-mail line. Phone is hidden and the text
                // is cleared first, so an empty e-mail leaves a blank line.
                if (rcbClient.SelectedIndex != -1 || clientId != Guid.Empty)
                {
                    // row5 gets star height and the client is looked up. The e-mail is checked for
                    // null at every level, and for being empty, before it is used.
                    row5.Height = new GridLength(1, GridUnitType.Star);                    
                    objClient = CommonResource.ClientListById(new Guid(rcbClient.SelectedValue.ToString()));
                    if (objClient != null && objClient.Contact != null && objClient.Contact.Email != "" && objClient.Contact.Email != null)
                    {
                        lblEmailDisplay.Text = objClient.Contact.Email;                        
                    }
                    else
                    {
                        lblEmailDisplay.Text = "";
                    }
                }
                else
                {
                    lblEmailDisplay.Text = "";
                }
            }
            // For the Phone type both texts start empty. The labels' visibility changes only when
            // the client has a Contact; otherwise it stays as the layout block left it.
            if (Convert.ToInt32(rcbType.SelectedValue) == (int)DoctorCalendarConstant.Phone)
            {
                lblEmailDisplay.Text = "";
                lblPhoneDisplay.Text = "";
                if (clientId != Guid.Empty)
                {
                    row5.Height = new GridLength(1, GridUnitType.Star);                    
                    objClient = CommonResource.ClientListById(new Guid(rcbClient.SelectedValue.ToString()));
                    // The phone line is shown and the e-mail line hidden before the phone text is
                    // chosen below.
                    if (objClient.Contact != null)
                    {
                        lblPhoneDisplay.Visibility = Visibility.Visible;
                        lblEmailDisplay.Visibility = Visibility.Hidden;
                        // For the Phone type, the alternate phone is written first and the primary
                        // overrides it. With both present, the result is "Tel: primary - Alt:
                        // alternate".
                        if (objClient.Contact.AlternatePhone != "" && objClient.Contact.AlternatePhone != null)
                        {
                            lblPhoneDisplay.Text = objClient.Contact.AlternatePhone;

                        }
                        if (objClient.Contact.PrimaryPhone != "" && objClient.Contact.PrimaryPhone != null)
                        {
                            lblPhoneDisplay.Text = objClient.Contact.PrimaryPhone;
                        }
                        if (objClient.Contact.AlternatePhone != "" && objClient.Contact.AlternatePhone != null
                            && objClient.Contact.PrimaryPhone != null && objClient.Contact.PrimaryPhone != "")
                        {
                            lblPhoneDisplay.Text = "Tel: " + objClient.Contact.PrimaryPhone + " - Alt: " + objClient.Contact.AlternatePhone;
                        }
                        if ((objClient.Contact.AlternatePhone == "" && objClient.Contact.PrimaryPhone == "") 
                            && (objClient.Contact.AlternatePhone == null && objClient.Contact.PrimaryPhone == null) )
                        {
                            lblPhoneDisplay.Text = "";
                        }

                    }
                }
                else
                {
                    // No client: only the e-mail text is cleared again, because the phone text was
                    // already emptied at the top of this block.
                    lblEmailDisplay.Text = "";
                }
            }

            objvet = new VetModel();
            // The referring-vet contact is loaded for FollowUp and DiseaseManagement. FollowUp
            // shows the vet's primary phone; DiseaseManagement shows the vet's e-mail. The
            // practice name is shown when the vet is found.
            vetId = rcbReferringVet.SelectedValue == null
                   ? Guid.Empty : new Guid(rcbReferringVet.SelectedValue.ToString());
            // For FollowUp the phone label is shown and the e-mail line hidden. All three
            // referring-vet fields are emptied first, so a previously selected vet's data does not
            // remain.
            if (Convert.ToInt32(rcbType.SelectedValue)== (int)DoctorCalendarConstant.FollowUp)
            {
                lblRefvetPhoneDisplay.Content = "";
                lblReferringEmailDisplay.Text = "";
                lblReferringVetPractice.Content = "";
                lblRefvetPhoneDisplay.Visibility = Visibility.Visible;
                lblReferringEmailDisplay.Visibility = Visibility.Hidden;
                
                if (vetId != Guid.Empty)
                {
                    // The vet comes from CommonResource.ReferringVetListById. A null result
                    // empties the practice label and both contact fields.
                    objvet = CommonResource.ReferringVetListById(new Guid(rcbReferringVet.SelectedValue.ToString()));
                    if (objvet != null)
                    {
                        lblReferringVetPractice.Content = objvet.PracticeName;
                    }
                    else
                    {
                        lblReferringVetPractice.Content = "";
                    }
                    // Contact is read only when objvet was found just above.
                    if (objvet != null && objvet.Contact!=null)
                    {
                        // Only PrimaryPhone is read for FollowUp. An empty or null phone leaves
                        // both contact fields empty.
                        if (objvet.Contact.PrimaryPhone != "" && objvet.Contact.PrimaryPhone != null)
                        {
                            lblRefvetPhoneDisplay.Content = objvet.Contact.PrimaryPhone;

                        }
                        else
                        {
                            lblRefvetPhoneDisplay.Content = "";
                            lblReferringEmailDisplay.Text = "";
                        }
                    }
                    else
                    {
                        lblRefvetPhoneDisplay.Content = "";
                        lblReferringEmailDisplay.Text = "";
                    }
                }
                else
                {
                    // No vet is selected: only the e-mail text is cleared again, since the other
                    // fields were emptied at the top of this block.
                    lblReferringEmailDisplay.Text = "";
                }
            }
            // DiseaseManagement mirrors FollowUp with the roles swapped: the e-mail line is shown
            // and the phone label hidden.
            if (Convert.ToInt32(rcbType.SelectedValue)== (int)DoctorCalendarConstant.DiseaseManagement)
            {
                lblRefvetPhoneDisplay.Content = "";
                lblReferringEmailDisplay.Text = "";
                lblReferringVetPractice.Content = "";
                lblRefvetPhoneDisplay.Visibility = Visibility.Hidden;
                lblReferringEmailDisplay.Visibility = Visibility.Visible;
                if (vetId != Guid.Empty)
                {
                    objvet = CommonResource.ReferringVetListById(new Guid(rcbReferringVet.SelectedValue.ToString()));
                    if (objvet != null)
                    {
                        lblReferringVetPractice.Content = objvet.PracticeName;
                    }
                    else
                    {
                        lblReferringVetPractice.Content = "";
                    }
                    if (objvet != null && objvet.Contact!=null)
                    {
                        // Only the vet's Email is read here. It is shown when non-empty; otherwise
                        // both contact fields are emptied.
                        if (objvet.Contact.Email != "" && objvet.Contact.Email != null)
                        {
                            lblReferringEmailDisplay.Text = objvet.Contact.Email;
                        }
                        else
                        {
                            lblRefvetPhoneDisplay.Content = "";
                            lblReferringEmailDisplay.Text = "";
                        }
                    }
                    else
                    {
                        lblRefvetPhoneDisplay.Content = "";
                        lblReferringEmailDisplay.Text = "";
                    }
                }
                else
                {
                    // No referring vet is selected, so both contact fields are emptied. The
                    // practice label was already emptied at the top of this block.
                    lblRefvetPhoneDisplay.Content = "";
                    lblReferringEmailDisplay.Text = "";
                }
            }                
        }
    }
}
