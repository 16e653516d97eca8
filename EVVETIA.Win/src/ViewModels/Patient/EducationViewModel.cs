using EVVETIA.Objects.Constants;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;

namespace EVVETIA.Win.ViewModels.Patient
{
    /// <summary>
    /// View model of the client education screen (_ClientEducation), which browses the practice's
    /// education folder and handles its own tabs and searches, its Annotate opening the chosen sheet
    /// in the annotated client education form; and, made with its view, of the
    /// annotated client education list (_AnotedClientEducation): the annotated sheets as tiles,
    /// each opening in its form.
    /// </summary>
    public class EducationViewModel : NoteTilesViewModel
    {
        public EducationViewModel()
        {
            Header = "Annotated Client Education";
        }

        public EducationViewModel(IGenericView view) : base(view, NoteType.AnnotatedClientEducation, "Annotated Client Education")
        {
        }

        protected override GenericFormViewModel NewForm()
        {
            return new AddAnotedClientEducationViewModel(null);
        }
    }
}
