/*
 * Builds the record-type filter list and toolbar button layout for the medical history screen, and
 * loads a client's patients from the patient API as display models. FillListboxData replaces
 * lstRecordTypeClass with a fixed, ordered list headed by a preselected "All" entry, raises a
 * change notification so bindings refresh, then sets button visibility from the current user's
 * role values and the IsClearSearch flag. listClientPatientHistoryRecord sends one request, sorts
 * the reply by patient name and copies each record into a Models.Patient, deriving display text
 * for weight, age, sex, alert icons and a species image. Both methods use members declared
 * elsewhere in the partial class: View must hold a _MedicalHistory, and currentUser must be set.
 */
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using Telerik.Windows.Controls;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows;
using EVVETIA.Win.Models;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Win.Views.Partial.Patient;

namespace EVVETIA.Win.ViewModels.Patient
{
    public partial class MedicalHistoryViewModel : GenericFormViewModel, IGenericView
    {
        #region CONSTRUCTOR

        #endregion

        #region EVENTS

        #endregion

        #region OVERRIDE METHODS

        #endregion

        #region PRIVATE / PUBLIC METHODS

        /// <summary>
        /// Passing true switches to the cleared-search layout; the default false keeps the normal
        /// layout.
        /// </summary>
        void FillListboxData(bool IsClearSearch = false)
        {

            // A new list is assigned rather than cleared, so any earlier selection state is
            // discarded.
            lstRecordTypeClass = new List<RecordTypeClass>();

            //ALL
            RecordTypeClass objRTC = new RecordTypeClass();
            // "All" comes first, uses ID 0 instead of a NoteType value, and is the only entry that
            // starts selected.
            objRTC.NoteType = "All";
            objRTC.NoteTypeID = 0;
            objRTC.IsSelected = true;
            lstRecordTypeClass.Add(objRTC);
            objRTC = new RecordTypeClass();
            // This label differs from its enum member (SOAP), so the displayed text here cannot
            // come from the enum name.
            objRTC.NoteType = "Medical History";
            objRTC.NoteTypeID = (int)Objects.Constants.NoteType.SOAP;
            objRTC.IsSelected = false;
            lstRecordTypeClass.Add(objRTC);
            objRTC = new RecordTypeClass();
            objRTC.NoteType = "Body Weight";
            objRTC.NoteTypeID = (int)Objects.Constants.NoteType.BodyWeight;
            objRTC.IsSelected = false;
            lstRecordTypeClass.Add(objRTC);
            objRTC = new RecordTypeClass();
            // Diagnostics and ConsentForm take their label from the enum name through ToString(),
            // so renaming those enum members changes the text the user sees.
            objRTC.NoteType = Objects.Constants.NoteType.Diagnostics.ToString();
            objRTC.NoteTypeID = (int)Objects.Constants.NoteType.Diagnostics;
            objRTC.IsSelected = false;
            lstRecordTypeClass.Add(objRTC);
            objRTC = new RecordTypeClass();
            objRTC.NoteType = Objects.Constants.NoteType.ConsentForm.ToString();
            objRTC.NoteTypeID = (int)Objects.Constants.NoteType.ConsentForm;
            objRTC.IsSelected = false;
            lstRecordTypeClass.Add(objRTC);
            
            objRTC = new RecordTypeClass();
            objRTC.NoteType = "Admission And Consent Form";
            objRTC.NoteTypeID = (int)Objects.Constants.NoteType.AdmissionAndConsentForm;
            objRTC.IsSelected = false;
            lstRecordTypeClass.Add(objRTC);
            objRTC = new RecordTypeClass();
            objRTC.NoteType = "Master Problem List";
            objRTC.NoteTypeID = (int)Objects.Constants.NoteType.MasterProblemList;
            objRTC.IsSelected = false;
            lstRecordTypeClass.Add(objRTC);

            objRTC = new RecordTypeClass();
            objRTC.NoteType = "Anesthetic Monitoring Chart";
            objRTC.NoteTypeID = (int)Objects.Constants.NoteType.AnestheticMonitoringChart;
            objRTC.IsSelected = false;
            lstRecordTypeClass.Add(objRTC);

            objRTC = new RecordTypeClass();
            objRTC.NoteType = "Dental Chart";
            objRTC.NoteTypeID = (int)Objects.Constants.NoteType.DentalChart;
            objRTC.IsSelected = false;
            lstRecordTypeClass.Add(objRTC);

            objRTC = new RecordTypeClass();
            objRTC.NoteType = "Occlusal Dental Chart";
            objRTC.NoteTypeID = (int)Objects.Constants.NoteType.OcclusalDentalChart;
            objRTC.IsSelected = false;
            lstRecordTypeClass.Add(objRTC);
            objRTC = new RecordTypeClass();
            objRTC.NoteType = "Dental Summary Chart";
            objRTC.NoteTypeID = (int)Objects.Constants.NoteType.DentalSummaryChart;
            objRTC.IsSelected = false;
            lstRecordTypeClass.Add(objRTC);
            objRTC = new RecordTypeClass();
            objRTC.NoteType = "Bone And Soft Tissue Chart";
            objRTC.NoteTypeID = (int)Objects.Constants.NoteType.BoneandSoftTissueChart;
            objRTC.IsSelected = false;
            lstRecordTypeClass.Add(objRTC);
            objRTC = new RecordTypeClass();
            objRTC.NoteType = "Bone And Soft Tissue Summary Chart";
            objRTC.NoteTypeID = (int)Objects.Constants.NoteType.BoneandSoftTissueSummaryChart;
            objRTC.IsSelected = false;
            lstRecordTypeClass.Add(objRTC);

            objRTC = new RecordTypeClass();
            objRTC.NoteType = "Hospital Flowsheet and Notes";
            objRTC.NoteTypeID = (int)Objects.Constants.NoteType.HospitalFlowsheetandNotes;
            objRTC.IsSelected = false;
            lstRecordTypeClass.Add(objRTC);

            objRTC = new RecordTypeClass();
            objRTC.NoteType = "Case Summary";
            objRTC.NoteTypeID = (int)Objects.Constants.NoteType.CaseSummary;
            objRTC.IsSelected = false;
            lstRecordTypeClass.Add(objRTC);

            objRTC = new RecordTypeClass();
            objRTC.NoteType = "Annotated Client Education";
            objRTC.NoteTypeID = (int)Objects.Constants.NoteType.AnnotatedClientEducation;
            objRTC.IsSelected = false;
            lstRecordTypeClass.Add(objRTC);


            objRTC = new RecordTypeClass();
            objRTC.NoteType = "Discharge Summary";
            objRTC.NoteTypeID = (int)Objects.Constants.NoteType.DischargeSummary;
            objRTC.IsSelected = false;
            lstRecordTypeClass.Add(objRTC);

            // The notification names the member as a string because the list was reassigned; the
            // string must match the bound property's name or the filter list will not refresh.
            OnPropertyChanged("lstRecordTypeClass");
            // The cast throws InvalidCastException if View holds another type, and a null View
            // fails on the first button access below.
            var v = (_MedicalHistory)View;
            Boolean IsSysAdmin = false;
            int roleValue = currentUser.CurrentUser.RoleBitValue;
            int sumOfRoleValue = currentUser.SumOfRoleBitValue;
            // The result comes from checkRole, given the summed role bits and the user's own role
            // bit.
            IsSysAdmin = checkRole(sumOfRoleValue, roleValue);
            // The audit log button shows when the user's role bit value is exactly 1 or checkRole
            // returned true. The cleared-search branch below can still hide it, so this step must
            // run first.
            if (roleValue == 1 || IsSysAdmin)
            {
                v.btnRetrieveAuditLog.Visibility = Visibility.Visible;
            }
            else
            {
                v.btnRetrieveAuditLog.Visibility = Visibility.Collapsed;
            }
            // The btnMarge button is collapsed in every case, whatever the role or flag.
            v.btnMarge.Visibility = Visibility.Collapsed;
            // The normal path leaves AddButton and btnBack as they already are. The cleared-search
            // path hides Add, Search and the audit log button, even if the role check made it
            // visible, and shows Back.
            if (!IsClearSearch)
            {
                v.btnExport.Visibility = Visibility.Visible;
                v.btnSearchPatientMedicalHistory.Visibility = Visibility.Visible;
            }
            else
            {
                v.AddButton.Visibility = Visibility.Collapsed;
                v.btnSearchPatientMedicalHistory.Visibility = Visibility.Collapsed;
                v.btnRetrieveAuditLog.Visibility = Visibility.Collapsed;
                v.btnBack.Visibility = Visibility.Visible;
                v.btnExport.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// The default Guid parameters equal Guid.Empty, so omitted IDs are sent as empty GUIDs.
        /// InActive is passed on as isInActive.
        /// </summary>
        private List<Models.Patient> listClientPatientHistoryRecord(Guid clientId = new Guid(), Guid patientId = new Guid(), bool InActive =false)
        {
            List<Models.Patient> result = new List<Models.Patient>();

            dynamic parameters = new ExpandoObject();
            parameters.clientId = clientId;
            parameters.Id = patientId;
            // The referring and practice vet IDs are always sent as Guid.Empty from here.
            parameters.refVetId = Guid.Empty;
            parameters.pracVetId = Guid.Empty;
            parameters.isInActive = InActive;
          
            List<EVVETIA.Objects.Models.Patient.PatientModel> clientPatientRecord = new List<EVVETIA.Objects.Models.Patient.PatientModel>();
            // The request is synchronous. It must return a list rather than null, because OrderBy
            // below throws on a null source.
            clientPatientRecord = APIHelper<List<EVVETIA.Objects.Models.Patient.PatientModel>>.GetJsonAsync(ServiceRouteData.App.Patient.GET_PATIENT_BY_CLIENT, SourceIdenfifier.PMS, parameters);
            // OrderBy is a stable sort, so patients with equal names keep the order the API
            // returned.
            clientPatientRecord = clientPatientRecord.OrderBy(x => x.PatientName).ToList();
            if (clientPatientRecord.Count > 0)
            {
                Models.Patient patient;
                foreach (var patientmodel in clientPatientRecord)
                {
                    patient = new Models.Patient();
                    patient.ID = patientmodel.ID;
                    patient.PatientName = patientmodel.PatientName;
                    // The code is appended after a space only when present: name "Bella" with code
                    // "P12" gives "Bella P12", and with no code it stays "Bella".
                    patient.PatientNameWithCode = patientmodel.PatientName;
                    if (!string.IsNullOrEmpty(patientmodel.PatientCode))
                    {
                        patient.PatientNameWithCode = patient.PatientNameWithCode + " " + patientmodel.PatientCode;
                    }

                    patient.clientID = patientmodel.ClientID;
                    patient.clientName = patientmodel.ClientName;
                    patient.ClientEmail = patientmodel.ClientEmail;
                    patient.PatientCode = patientmodel.PatientCode;
                    // BodyWeight is converted to text even when it is zero, unlike Weight below,
                    // which is filled only for positive weights.
                    patient.BodyWeight = patientmodel.BodyWeight.ToString();
                    patient.BodyWeightID = patientmodel.BodyWeightID;
                    patient.UOM = patientmodel.UOM;

                    // Weight and Unit are set only for a positive weight. UOM 346 gives "lbs", and
                    // any other UOM value gives "kg".
                    if (patientmodel.BodyWeight > 0)
                    {
                        patient.Weight = patientmodel.BodyWeight.ToString();
                        if (patientmodel.UOM == 346)
                        {
                            patient.Unit = "lbs";
                        }
                        else
                        {
                            patient.Unit = "kg";
                        }
                    }

                    // This runs for every patient. A weight of 12.5 with UOM 346 becomes "12.5
                    // lbs". For a zero weight, Weight and Unit keep their initial values, and if
                    // both are still null, Weight becomes a single space.
                    patient.Weight = patient.Weight + " " + patient.Unit;
                    patient.Species = patientmodel.SpeciesID;
                    patient.SpeciesName = patientmodel.Species;
                    patient.Location = patientmodel.Location;
                    patient.PhoneNumber = patientmodel.PhoneNumber;
                    patient.AlternatePhone = patientmodel.AlternatePhone;
                    patient.Breed = patientmodel.Breed;
                    patient.Color = patientmodel.Color;
                    patient.DOB = patientmodel.DOB;
                    // Local time is read again for each patient in the loop.
                    DateTime currentDate = DateTime.Now;

                    // A DOB equal to or after the current moment gives an empty age string, so
                    // DateDifference is only called for past dates.
                    if (currentDate > patientmodel.DOB)
                    {
                        patient.PatientAgeYearsMonth = CommonResource.DateDifference(patientmodel.DOB, currentDate);
                    }
                    else
                    {
                        patient.PatientAgeYearsMonth = "";
                    }

                    // The matches are exact and case-sensitive: "FS" becomes "Female Spayed",
                    // while "fs" or "Spayed" falls through to null.
                    if (patientmodel.Sex == "Male" || patientmodel.Sex == "MA" || patientmodel.Sex == "M")
                        patient.Sex = "Male";
                    else if (patientmodel.Sex == "Female" || patientmodel.Sex == "Fe" || patientmodel.Sex == "F")
                        patient.Sex = "Female";
                    else if (patientmodel.Sex == "Male Neutered" || patientmodel.Sex == "Neutered Male" || patientmodel.Sex == "MN")
                        patient.Sex = "Male Neutered";
                    else if (patientmodel.Sex == "Female Spayed" || patientmodel.Sex == "Spayed Female" || patientmodel.Sex == "FS")
                        patient.Sex = "Female Spayed";
                    else
                        patient.Sex = null;

                    patient.referringVet = patientmodel.ReferringVet;
                    patient.ReferringVetName = patientmodel.ReferringVetName;
                    patient.ReferringVetPracticeName = patientmodel.ReferringVetPracticeName;
                    patient.ReferringVetPhone = patientmodel.ReferringVetPhone;
                    patient.ReferringVetEmail = patientmodel.ReferringVetEmail;
                    patient.DefaultVetId = patientmodel.DefaultVet;
                    patient.ClientAddress1 = patientmodel.ClientAddress1;
                    patient.ReferringVetAddress1 = patientmodel.ReferringVetAddress1;
                    patient.ClientAddress2 = patientmodel.ClientAddress2;
                    patient.ReferringVetAddress2 = patientmodel.ReferringVetAddress2;
                    patient.ClientAddress3 = patientmodel.ClientAddress3;
                    patient.ReferringVetAddress3 = patientmodel.ReferringVetAddress3;
                    patient.ClientAlert = patientmodel.ClientAlert;
                    patient.Alert = patientmodel.Alert;
                    patient.IsDisplayAlert = patientmodel.IsDisplayAlert;
                    patient.IsClientDisplayAlert = patientmodel.IsClientDisplayAlert;
                    // The two alert flags drive the visibility of the exclamation icons for the
                    // client and for the patient separately.
                    if (patientmodel.IsClientDisplayAlert)
                    {
                        patient.IsExclamationForClient = Visibility.Visible;
                    }
                    else
                    {
                        patient.IsExclamationForClient = Visibility.Collapsed;
                    }
                    if (patientmodel.IsDisplayAlert)
                    {
                        patient.IsExclamationForPatient = Visibility.Visible;
                    }
                    else
                    {
                        patient.IsExclamationForPatient = Visibility.Collapsed;
                    }

                    // SpeciesID 1 gets the cat icon. Every other value, including an unset one,
                    // gets the dog icon.
                    if (patientmodel.SpeciesID == 1)
                    {
                        patient.image = "/Views/Images/Icons/cat.png";
                    }
                    else
                    {
                        patient.image = "/Views/Images/Icons/dog.jpg";
                    }

                    result.Add(patient);
                }
            }
            // An empty API reply returns an empty list, not null.
            return result;
        }
        #endregion
    }
}
