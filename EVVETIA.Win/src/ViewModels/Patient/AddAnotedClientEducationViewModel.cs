using System;
using System.IO;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels.Base.Interface;

namespace EVVETIA.Win.ViewModels.Patient
{
    /// <summary>
    /// View model of the screen that adds or edits a annotated client education record, as the medical history
    /// opens it; client education's Annotate opens it for a new record of the sheet chosen.
    /// </summary>
    public class AddAnotedClientEducationViewModel : NoteFormViewModel
    {
        public AddAnotedClientEducationViewModel(IGenericView view) : base(view, NoteType.AnnotatedClientEducation)
        {
        }

        /// <summary>
        /// The education sheet annotated (its path, as client education's Annotate hands it on in
        /// the form data); a new record keeps it as its file.
        /// </summary>
        public string Sheet { get; } = AppHelper.GetFormData() as string;

        protected override NotesModel Note()
        {
            NotesModel note = base.Note();
            if (ID == Guid.Empty && !string.IsNullOrEmpty(Sheet))
            {
                note.FileDetails = UploadNoteFile(Sheet, Path.GetFileName(Sheet), null);
            }
            return note;
        }

        protected override string ScreenName => "_AnotedClientEducation";

        protected override object ListScreen()
        {
            return new Views.Partial.Patient._AnotedClientEducation();
        }
    }
}
