using System.Windows;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Patient;

namespace EVVETIA.Win.Views.Partial.Patient
{
    /// <summary>
    /// Adds or edits a case summary: client, patient, vet, date, title, the note (rich text) with
    /// its referral placeholders, the attached files and the images shown on the report.
    /// </summary>
    public partial class _AddCaseSummary : BaseUserControl, IGenericView
    {
        public _AddCaseSummary()
        {
            InitializeComponent();
            var viewModel = new AddCaseSummaryViewModel(this);
            DataContext = viewModel;
            this.Loaded += (sender, e) => viewModel.LoadedCommand.Execute(null);
            this.Unloaded += (sender, e) => viewModel.UnloadedCommand.Execute(null);
        }

        /// <summary>
        /// Fills the form from the record it was opened for (an Animal: its ID, date and note; or
        /// the stored note an edit opens); anything else leaves it blank for a new summary.
        /// </summary>
        public void Display(object context)
        {
            SummaryFormViewModel.Show(context, txtID, rcbClient, rcbPatient, rcbVet, txtDate, txtTitle, txtNotes);
        }

        public void ShowMessage(string message)
        {
            MessageBox.Show(message, "EVVETIA Notice");
        }
    }
}
