/*
 * Shows one note's date, title, patient and client name and its rich text in a read-only layout.
 * On load the view wraps the record ID left in the application properties as an Animal, builds
 * MedicalRecordsReportViewModel around it, gives the view model this view as its View and fetches
 * the note only when the network check passes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Win.Models;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.ViewModels.Reports;

namespace EVVETIA.Win.Views.Partial.Reports
{
    /// <summary>
    /// The medical records report of one note. The medical history opens it in a window after
    /// setting the application properties "HistoryRecordID" (the note) and "PageName" (its kind,
    /// e.g. "Consultation").
    /// </summary>
    public partial class _MedicalRecordsReport : UserControl, IGenericView
    {
        public _MedicalRecordsReport()
        {
            InitializeComponent();
            this.Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            object recordID = Application.Current.Properties["HistoryRecordID"];
            Guid id;
            // A missing or unreadable ID leaves id as Guid.Empty, and that still goes to the view
            // model rather than stopping here.
            Guid.TryParse(recordID == null ? string.Empty : recordID.ToString(), out id);
            var viewModel = new MedicalRecordsReportViewModel(new Animal { ID = id });
            viewModel.View = this;
            DataContext = viewModel;

            object pageName = Application.Current.Properties["PageName"];
            txtHeader.Text = pageName == null ? string.Empty : pageName.ToString();
            // With no connection the header is set but no note is fetched, so the details line
            // stays empty.
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }
            Display(viewModel.GetNote());
        }

        public void Display(object context)
        {
            var note = context as NotesModel;
            // Anything other than a NotesModel, null included, puts the message in the details
            // line and leaves the notes editor as it was.
            if (note == null)
            {
                ShowMessage("No record was found.");
                return;
            }
            txtDetails.Text = note.Date.ToShortDateString() + "  " + (note.Title ?? string.Empty) + "  "
                + (note.PatientName ?? string.Empty) + " " + (note.ClientLastName ?? string.Empty);
            txtNotes.SetRTF(note.Notes);
            txtNotes.HideToolBar();
        }

        public void ShowMessage(string message)
        {
            txtDetails.Text = message;
        }
    }
}
