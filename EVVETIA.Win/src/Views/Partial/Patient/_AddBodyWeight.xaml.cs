using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Patient;

namespace EVVETIA.Win.Views.Partial.Patient
{
    /// <summary>
    /// Adds or edits a body weight record (its view model, an AddBodyWeightViewModel, is given by
    /// the data template that picks this view): patient, date and weight.
    /// </summary>
    public partial class _AddBodyWeight : BaseUserControl
    {
        public _AddBodyWeight()
        {
            InitializeComponent();
            this.Loaded += (sender, e) => (DataContext as NoteFormViewModel)?.LoadedCommand.Execute(null);
        }
    }
}
