using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Patient;

namespace EVVETIA.Win.Views.Partial.Patient
{
    /// <summary>
    /// Adds or edits a hospital flowsheet and notes record (its view model, an
    /// AddProgressNotesViewModel, is given by the data template that picks this view): the note's
    /// client, patient, vet, date, title and text, with the flowsheet procedure and notes.
    /// </summary>
    public partial class _AddProgressNotes : BaseUserControl
    {
        public _AddProgressNotes()
        {
            InitializeComponent();
            this.Loaded += (sender, e) => (DataContext as NoteFormViewModel)?.LoadedCommand.Execute(null);
        }
    }
}
