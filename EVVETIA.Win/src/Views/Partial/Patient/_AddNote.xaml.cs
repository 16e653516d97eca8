using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Patient;

namespace EVVETIA.Win.Views.Partial.Patient
{
    /// <summary>
    /// Adds or edits a note of the type its view model (a NoteFormViewModel, given by the data
    /// template that picks this view) stands for: client, patient, vet, date, title and text.
    /// </summary>
    public partial class _AddNote : BaseUserControl
    {
        public _AddNote()
        {
            InitializeComponent();
            this.Loaded += (sender, e) => (DataContext as NoteFormViewModel)?.LoadedCommand.Execute(null);
        }
    }
}
