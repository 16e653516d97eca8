/*
 * Implements the screen-opening partial methods of MainViewModel. Each one builds a new view (or,
 * in one case, a GenericViewModel) and passes it with a title to Open. Open puts it in the content
 * area through AppHelper and then sets the page header. Because every call creates a new instance,
 * a screen starts over each time it is opened rather than resuming. Only the system settings
 * screen is gated, on a permission check that can leave the current screen and title in place.
 */
using EVVETIA.Win.Helpers;

namespace EVVETIA.Win.ViewModels
{
    /// <summary>
    /// The screens the main window's commands open (MainViewModel.Commands.cs), each with its
    /// title.
    /// </summary>
    public partial class MainViewModel
    {
        /// <summary>
        /// Shows the screen (a view, or a view model whose data template picks the view) in the
        /// content area and its title above it.
        /// </summary>
        private static void Open(object screen, string header)
        {
            // Open uses no instance state, only AppHelper, which lets it be static and called the
            // same way from every method below.
            AppHelper.LoadView(screen);
            AppHelper.SetPageHeader(header);
        }

        /// <summary>
        /// These implement partial methods declared in another part of the class. If one were
        /// deleted, the C# compiler would drop its calls without error and the matching command
        /// would quietly do nothing.
        /// </summary>
        partial void OpenAbbreviation()
        {
            Open(new Views.Partial.Patient._Abbreviation(), "Abbreviations");
        }

        partial void OpenAnotedClientEducation()
        {
            Open(new Views.Partial.Patient._AnotedClientEducation(), "Annotated Client Education");
        }

        partial void OpenBodyWeight()
        {
            Open(new Views.Partial.Patient._BodyWeight(), "Body Weight");
        }

        partial void OpenBoneAndSoftTissueChart()
        {
            Open(new Views.Partial.Chart._ListBoneAndSoftTissueChart(), "Bone And Soft Tissue Chart");
        }

        partial void OpenBoneandSoftTissueSummaryChart()
        {
            Open(new Views.Partial.Chart._ListBoneandSoftTissueSummaryChart(), "Bone And Soft Tissue Summary Chart");
        }

        partial void OpenCaseSummary()
        {
            Open(new Views.Partial.Patient._CaseSummary(), "Case Summary");
        }

        partial void OpenClientEducation()
        {
            Open(new Views.Partial.Patient._ClientEducation(), "Client Education");
        }

        partial void OpenConsultation()
        {
            Open(new Views.Partial.Patient._Consultation(), "Consultation");
        }

        partial void OpenContactUs()
        {
            Open(new Views.Partial._ContactUs(), "Request Support");
        }

        partial void OpenDentalChart()
        {
            Open(new Views.Partial.Chart._ListDentalChart(), "Dental Chart");
        }

        partial void OpenDentalSummaryChart()
        {
            Open(new Views.Partial.Chart._ListDentalSummaryChart(), "Dental Summary Chart");
        }

        partial void OpenDischargeSummary()
        {
            Open(new Views.Partial.Patient._DischargeSummary(), "Discharge Summary");
        }

        partial void OpenImport()
        {
            Open(new Views.Partial._ImportClientPatient(), "Import");
        }

        partial void OpenListChart()
        {
            // Despite the method's name, this opens the anesthetic monitoring chart screen itself,
            // titled to match.
            Open(new Views.Partial.Chart._AnestheticMonitoringChart(), "Anesthetic Monitoring Chart");
        }

        partial void OpenListOwners()
        {
            Open(new Views.Partial.Client._ListOwners(), "Clients");
        }

        partial void OpenListPatients()
        {
            Open(new Views.Partial.Patient._ListPatient(), "Patients");
        }

        partial void OpenListReferringVet()
        {
            Open(new Views.Partial.ReferringVet._ListReferringVet(), "Referring Vets");
        }

        partial void OpenMasterProblemList()
        {
            Open(new Views.Partial.Patient._MasterProblemList(), "Master Problem List");
        }

        partial void OpenMyAccount()
        {
            Open(new Views.Partial._MyAcount(), "My Account");
        }

        partial void OpenNewMedicalRecord()
        {
            // Unlike the other screens, this shows a fresh GenericViewModel, the same empty form
            // ConfigureApplication uses for the home page, so only the title says Medical Records.
            Open(new GenericViewModel(), "Medical Records");
        }

        partial void OpenNoteTemplates()
        {
            // The same _PreInstaller view also serves Practice Settings below. Only the header
            // text tells the two apart, so changing this view changes both screens.
            Open(new Views.Partial._PreInstaller(), "Note Templates");
        }

        partial void OpenOcclusalDentalChart()
        {
            Open(new Views.Partial.Chart._ListOcclusalDentalChart(), "Occlusal Dental Chart");
        }

        partial void OpenPatientCalendar()
        {
            Open(new Views.Partial.Patient._Calendar(), "EVVETIA Calendar");
        }

        partial void OpenPracticeSetting()
        {
            Open(new Views.Partial._PreInstaller(), "Practice Settings");
        }

        partial void OpenPracticeUsers()
        {
            Open(new Views.Partial._ListPracticeUsers(), "Practice Users");
        }

        partial void OpenProgressNotes()
        {
            Open(new Views.Partial.Patient._ProgressNotes(), "Hospital Flowsheet and Notes");
        }

        partial void OpenRecheck()
        {
            Open(new Views.Partial.Patient._Recheck(), "Recheck");
        }

        partial void OpenRemoteUsers()
        {
            Open(new Views.Partial._RemoteUsers(), "Remote Desktop License(s)");
        }

        partial void OpenRolePermission()
        {
            Open(new Views.Partial._RolePermissions(), "Role Permissions");
        }

        partial void OpenShowMedicalHistory()
        {
            Open(new Views.Partial.Patient._MedicalHistory(), "Medical History");
        }

        partial void OpenChangePassword()
        {
            Open(new Views.Partial._ChangePassword(), "Change Password");
        }

        partial void OpenSystemSettings()
        {
            // The screen reads its save rights from the permission named "AddSystemSettings".
            if (new BusinessLogic.Controller.BaseController("AddSystemSettings").ScreenPermission != null)
            {
                // Reached only when the permission lookup returns a value; with null, nothing is
                // loaded and the previous screen and header stay as they were. A new
                // BaseController is created on every call, so the check is made anew each time the
                // command runs.
                Open(new Views.Partial.AddSystemSettings(), "System Settings");
            }
        }

        partial void OpenManagePractices()
        {
            Open(new Views.Partial._ListManagePractice(), "Manage Practices");
        }
    }
}
