using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels.Common;
using System;
using System.Collections.Generic;
using System.Windows;

namespace EVVETIA.Win.Views.Partial.Patient
{
    /// <summary>
    /// The add patient screen's Display (IGenericView), written for the build: fills the form from
    /// the patient it is shown.
    /// </summary>
    public partial class _NewPatient
    {
        /// <summary>
        /// The patient the form shows; null for a new one.
        /// </summary>
        private PatientModel shownPatient;

        /// <summary>
        /// Fills the form from a PatientModel; with no patient (a new one) it loads the patient
        /// whose id the application property HistoryRecordID holds, if any, and otherwise leaves
        /// the form empty but for the default vet list.
        /// </summary>
        public void Display(object context)
        {
            PatientModel patient = context as PatientModel;
            if (patient == null && Application.Current != null)
            {
                object recordId = Application.Current.Properties[APIRouterProps.HistoryRecordID];
                Guid patientId;
                if (recordId != null && Guid.TryParse(recordId.ToString(), out patientId) && patientId != Guid.Empty)
                {
                    if (!AppNetworkListUser.IsInternetAvailable())
                    {
                        CommonResource.NoInternetConnection();
                        return;
                    }
                    patient = CommonResource.GetPatientById(patientId);
                }
            }
            // The default vet is one of the practice's active vets.
            rcDefaultVet.ItemsSource = CommonResource.BindVetDropdown(true);
            if (patient == null)
            {
                return;
            }
            // Save sends this patient back with the form's values (its ID names it).
            shownPatient = patient;

            txtName.Text = patient.PatientName;
            txtCastorID.Text = patient.PatientCode;

            // Species and sex are shown by marking one button of each group (IsDefault).
            bool feline = patient.SpeciesID == (int)SpeciesType.Feline;
            btnCanine.IsDefault = !feline;
            btnFeline.IsDefault = feline;
            string sex = (patient.Sex ?? string.Empty).Replace(" ", string.Empty).ToLowerInvariant();
            btnMale.IsDefault = sex == "male" || sex == string.Empty;
            btnMaleNeutered.IsDefault = sex == "maleneutered";
            btnFemale.IsDefault = sex == "female";
            btnFemaleSpayed.IsDefault = sex == "femalespayed";

            if (patient.DOB != DateTime.MinValue)
            {
                txtDOB.SelectedDate = patient.DOB;
            }

            // The owner and referring vet boxes hold only the patient's own entry until the user
            // searches again.
            if (patient.ClientID != Guid.Empty)
            {
                rcbClient.ItemsSource = new List<CommonModel> { new CommonModel { ID = patient.ClientID, Name = (patient.ClientName + " " + patient.ClientLastName).Trim(), FirstName = patient.ClientName, LastName = patient.ClientLastName } };
                rcbClient.SelectedValue = patient.ClientID;
            }
            if (patient.ReferringVet != Guid.Empty)
            {
                rcbReferral.ItemsSource = new List<CommonModel> { new CommonModel { ID = patient.ReferringVet, Name = patient.ReferringVetName } };
                rcbReferral.SelectedValue = patient.ReferringVet;
            }

            if (patient.DefaultVet != Guid.Empty)
            {
                rcDefaultVet.SelectedValue = patient.DefaultVet;
            }

            chkDisplayAlert.IsChecked = patient.IsDisplayAlert;
            txtAlert.Visibility = patient.IsDisplayAlert ? Visibility.Visible : Visibility.Hidden;
            if (!string.IsNullOrEmpty(patient.Alert))
            {
                txtAlert.SetRTF(patient.Alert);
            }
        }
    }
}
