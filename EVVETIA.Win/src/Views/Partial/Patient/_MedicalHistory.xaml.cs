using System;
using System.Collections.Generic;
using EVVETIA.Objects.Models;
using EVVETIA.Win.ViewModels.Common;
using System.Windows;
using System.Windows.Controls;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Patient;

namespace EVVETIA.Win.Views.Partial.Patient
{
    /// <summary>
    /// The patient's medical history: pick a client and one of its patients, and the patient's
    /// records are listed with their view, edit, delete, report and export buttons.
    /// </summary>
    public partial class _MedicalHistory : BaseUserControl, IGenericView
    {
        public _MedicalHistory()
        {
            InitializeComponent();
            var viewModel = new MedicalHistoryViewModel();
            viewModel.View = this;
            DataContext = viewModel;
            this.Loaded += (sender, e) => viewModel.LoadedCommand.Execute(null);
            // A client chosen loads its patients (the view model's ClientID); a patient chosen
            // loads that patient's history.
            rcbClient.SelectionChanged += (sender, e) =>
            {
                Guid clientID;
                if (rcbClient.SelectedValue != null && Guid.TryParse(rcbClient.SelectedValue.ToString(), out clientID))
                {
                    viewModel.ClientID = clientID;
                }
            };
            // Typing two letters or more in the client box lists the matching clients that have
            // patients (narrowed by the user's "_MedicalHistory" rights).
            rcbClient.KeyUp += (sender, e) =>
            {
                string text = rcbClient.Text;
                if (string.IsNullOrEmpty(text) || text.Length < 2 || rcbClient.SelectedValue != null)
                {
                    return;
                }
                if (!AppNetworkListUser.IsInternetAvailable())
                {
                    CommonResource.NoInternetConnection();
                    return;
                }
                var clients = CommonResource.GetAllClientsHasPatient(text, new List<CommonModel>(), "_MedicalHistory", Guid.Empty);
                if (clients != null && clients.Count > 0)
                {
                    rcbClient.ItemsSource = clients;
                    rcbClient.IsDropDownOpen = true;
                }
            };
            rcbPatient.SelectionChanged += (sender, e) =>
            {
                if (rcbPatient.SelectedValue != null)
                {
                    // The view model reads the chosen client and patient from "searchdetail"; the
                    // forms opened from here go back to the history while "SearchPatientID" is set.
                    Application.Current.Properties["SearchPatientID"] = rcbPatient.SelectedValue;
                    Application.Current.Properties["searchdetail"] = new MedicalHistoryClient
                    {
                        ClientId = rcbClient.SelectedValue == null ? Guid.Empty.ToString() : rcbClient.SelectedValue.ToString(),
                        PatientId = rcbPatient.SelectedValue.ToString(),
                        ClientName = rcbClient.Text,
                        PatientName = rcbPatient.Text
                    };
                    viewModel.FilterPatient(rcbPatient);
                }
            };
        }

        public void Display(object context)
        {
            // Back from a record form: the client and patient kept in "searchdetail" are chosen
            // again; their SelectionChanged handlers load the patients and the patient's history.
            var kept = Application.Current.Properties["searchdetail"] as MedicalHistoryClient;
            Guid clientID, patientID;
            if (kept == null || !Guid.TryParse(kept.ClientId, out clientID) || !Guid.TryParse(kept.PatientId, out patientID))
            {
                return;
            }
            rcbClient.ItemsSource = new List<CommonModel> { new CommonModel { ID = clientID, Name = kept.ClientName } };
            rcbClient.SelectedIndex = 0;
            rcbPatient.SelectedValue = patientID;
        }

        public void ShowMessage(string message)
        {
            lblTotalCount.Content = message;
        }
    }
}
