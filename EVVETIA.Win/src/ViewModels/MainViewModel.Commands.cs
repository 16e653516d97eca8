using System.Windows.Input;
using EVVETIA.Win.Commands;

namespace EVVETIA.Win.ViewModels
{
    /// <summary>
    /// The commands of the main window's buttons, menus and left navigation (_ScrollableLeftNav).
    /// Each runs its Open... method, which shows the screen (MainViewModel.Screens.cs).
    /// </summary>
    public partial class MainViewModel
    {
        private DelegateCommand _listOwnersCommand;
        /// <summary>
        /// Opens the client list (the home page's Clients button).
        /// </summary>
        public ICommand ListOwnersCommand
        {
            get
            {
                if (_listOwnersCommand == null)
                    _listOwnersCommand = new DelegateCommand(() => OpenListOwners());
                return _listOwnersCommand;
            }
        }

        partial void OpenListOwners();

        private DelegateCommand _listPatientsCommand;
        /// <summary>
        /// Opens the patient list.
        /// </summary>
        public ICommand ListPatientsCommand
        {
            get
            {
                if (_listPatientsCommand == null)
                    _listPatientsCommand = new DelegateCommand(() => OpenListPatients());
                return _listPatientsCommand;
            }
        }

        partial void OpenListPatients();

        private DelegateCommand _listReferringVetCommand;
        /// <summary>
        /// Opens the referring vet list.
        /// </summary>
        public ICommand ListReferringVetCommand
        {
            get
            {
                if (_listReferringVetCommand == null)
                    _listReferringVetCommand = new DelegateCommand(() => OpenListReferringVet());
                return _listReferringVetCommand;
            }
        }

        partial void OpenListReferringVet();

        private DelegateCommand _showMedicalHistoryCommand;
        /// <summary>
        /// Opens the patient's medical history (_MedicalHistory).
        /// </summary>
        public ICommand ShowMedicalHistoryCommand
        {
            get
            {
                if (_showMedicalHistoryCommand == null)
                    _showMedicalHistoryCommand = new DelegateCommand(() => OpenShowMedicalHistory());
                return _showMedicalHistoryCommand;
            }
        }

        partial void OpenShowMedicalHistory();

        private DelegateCommand _newMedicalRecordCommand;
        /// <summary>
        /// Opens the medical records page: an empty form beside the left navigation, which opens each record.
        /// </summary>
        public ICommand NewMedicalRecordCommand
        {
            get
            {
                if (_newMedicalRecordCommand == null)
                    _newMedicalRecordCommand = new DelegateCommand(() => OpenNewMedicalRecord());
                return _newMedicalRecordCommand;
            }
        }

        partial void OpenNewMedicalRecord();

        private DelegateCommand _bodyWeightCommand;
        /// <summary>
        /// Opens the body weight records.
        /// </summary>
        public ICommand BodyWeightCommand
        {
            get
            {
                if (_bodyWeightCommand == null)
                    _bodyWeightCommand = new DelegateCommand(() => OpenBodyWeight());
                return _bodyWeightCommand;
            }
        }

        partial void OpenBodyWeight();

        private DelegateCommand _consultationCommand;
        /// <summary>
        /// Opens the consultation notes.
        /// </summary>
        public ICommand ConsultationCommand
        {
            get
            {
                if (_consultationCommand == null)
                    _consultationCommand = new DelegateCommand(() => OpenConsultation());
                return _consultationCommand;
            }
        }

        partial void OpenConsultation();

        private DelegateCommand _recheckCommand;
        /// <summary>
        /// Opens the recheck notes.
        /// </summary>
        public ICommand RecheckCommand
        {
            get
            {
                if (_recheckCommand == null)
                    _recheckCommand = new DelegateCommand(() => OpenRecheck());
                return _recheckCommand;
            }
        }

        partial void OpenRecheck();

        private DelegateCommand _masterProblemListCommand;
        /// <summary>
        /// Opens the master problem list.
        /// </summary>
        public ICommand MasterProblemListCommand
        {
            get
            {
                if (_masterProblemListCommand == null)
                    _masterProblemListCommand = new DelegateCommand(() => OpenMasterProblemList());
                return _masterProblemListCommand;
            }
        }

        partial void OpenMasterProblemList();

        private DelegateCommand _progressNotesCommand;
        /// <summary>
        /// Opens the progress notes (hospital flowsheet and notes).
        /// </summary>
        public ICommand ProgressNotesCommand
        {
            get
            {
                if (_progressNotesCommand == null)
                    _progressNotesCommand = new DelegateCommand(() => OpenProgressNotes());
                return _progressNotesCommand;
            }
        }

        partial void OpenProgressNotes();

        private DelegateCommand _caseSummaryCommand;
        /// <summary>
        /// Opens the case summaries.
        /// </summary>
        public ICommand CaseSummaryCommand
        {
            get
            {
                if (_caseSummaryCommand == null)
                    _caseSummaryCommand = new DelegateCommand(() => OpenCaseSummary());
                return _caseSummaryCommand;
            }
        }

        partial void OpenCaseSummary();

        private DelegateCommand _listChartCommand;
        /// <summary>
        /// Opens the anesthetic monitoring charts.
        /// </summary>
        public ICommand ListChartCommand
        {
            get
            {
                if (_listChartCommand == null)
                    _listChartCommand = new DelegateCommand(() => OpenListChart());
                return _listChartCommand;
            }
        }

        partial void OpenListChart();

        private DelegateCommand _dentalChartCommand;
        /// <summary>
        /// Opens the dental charts.
        /// </summary>
        public ICommand DentalChartCommand
        {
            get
            {
                if (_dentalChartCommand == null)
                    _dentalChartCommand = new DelegateCommand(() => OpenDentalChart());
                return _dentalChartCommand;
            }
        }

        partial void OpenDentalChart();

        private DelegateCommand _occlusalDentalChartCommand;
        /// <summary>
        /// Opens the occlusal dental charts.
        /// </summary>
        public ICommand OcclusalDentalChartCommand
        {
            get
            {
                if (_occlusalDentalChartCommand == null)
                    _occlusalDentalChartCommand = new DelegateCommand(() => OpenOcclusalDentalChart());
                return _occlusalDentalChartCommand;
            }
        }

        partial void OpenOcclusalDentalChart();

        private DelegateCommand _dentalSummaryChartCommand;
        /// <summary>
        /// Opens the dental summary charts.
        /// </summary>
        public ICommand DentalSummaryChartCommand
        {
            get
            {
                if (_dentalSummaryChartCommand == null)
                    _dentalSummaryChartCommand = new DelegateCommand(() => OpenDentalSummaryChart());
                return _dentalSummaryChartCommand;
            }
        }

        partial void OpenDentalSummaryChart();

        private DelegateCommand _boneAndSoftTissueChartCommand;
        /// <summary>
        /// Opens the bone and soft tissue charts.
        /// </summary>
        public ICommand BoneAndSoftTissueChartCommand
        {
            get
            {
                if (_boneAndSoftTissueChartCommand == null)
                    _boneAndSoftTissueChartCommand = new DelegateCommand(() => OpenBoneAndSoftTissueChart());
                return _boneAndSoftTissueChartCommand;
            }
        }

        partial void OpenBoneAndSoftTissueChart();

        private DelegateCommand _boneandSoftTissueSummaryChartCommand;
        /// <summary>
        /// Opens the bone and soft tissue summary charts.
        /// </summary>
        public ICommand BoneandSoftTissueSummaryChartCommand
        {
            get
            {
                if (_boneandSoftTissueSummaryChartCommand == null)
                    _boneandSoftTissueSummaryChartCommand = new DelegateCommand(() => OpenBoneandSoftTissueSummaryChart());
                return _boneandSoftTissueSummaryChartCommand;
            }
        }

        partial void OpenBoneandSoftTissueSummaryChart();

        private DelegateCommand _dischargeSummaryCommand;
        /// <summary>
        /// Opens the discharge summaries.
        /// </summary>
        public ICommand DischargeSummaryCommand
        {
            get
            {
                if (_dischargeSummaryCommand == null)
                    _dischargeSummaryCommand = new DelegateCommand(() => OpenDischargeSummary());
                return _dischargeSummaryCommand;
            }
        }

        partial void OpenDischargeSummary();

        private DelegateCommand _clientEducationCommand;
        /// <summary>
        /// Opens client education.
        /// </summary>
        public ICommand ClientEducationCommand
        {
            get
            {
                if (_clientEducationCommand == null)
                    _clientEducationCommand = new DelegateCommand(() => OpenClientEducation());
                return _clientEducationCommand;
            }
        }

        partial void OpenClientEducation();

        private DelegateCommand _anotedClientEducationCommand;
        /// <summary>
        /// Opens annotated client education.
        /// </summary>
        public ICommand AnotedClientEducationCommand
        {
            get
            {
                if (_anotedClientEducationCommand == null)
                    _anotedClientEducationCommand = new DelegateCommand(() => OpenAnotedClientEducation());
                return _anotedClientEducationCommand;
            }
        }

        partial void OpenAnotedClientEducation();

        private DelegateCommand _abbreviationCommand;
        /// <summary>
        /// Opens the abbreviations.
        /// </summary>
        public ICommand AbbreviationCommand
        {
            get
            {
                if (_abbreviationCommand == null)
                    _abbreviationCommand = new DelegateCommand(() => OpenAbbreviation());
                return _abbreviationCommand;
            }
        }

        partial void OpenAbbreviation();

        private DelegateCommand _patientCalendarCommand;
        /// <summary>
        /// Opens the calendar's appointments (_Calendar, the screen of the "_Calendar" permission).
        /// </summary>
        public ICommand PatientCalendarCommand
        {
            get
            {
                if (_patientCalendarCommand == null)
                    _patientCalendarCommand = new DelegateCommand(() => OpenPatientCalendar());
                return _patientCalendarCommand;
            }
        }

        partial void OpenPatientCalendar();

        private DelegateCommand _myAccountCommand;
        /// <summary>
        /// Opens the signed-in user's account (settings menu).
        /// </summary>
        public ICommand MyAccountCommand
        {
            get
            {
                if (_myAccountCommand == null)
                    _myAccountCommand = new DelegateCommand(() => OpenMyAccount());
                return _myAccountCommand;
            }
        }

        partial void OpenMyAccount();

        private DelegateCommand _practiceSettingCommand;
        /// <summary>
        /// Opens the practice settings (settings menu).
        /// </summary>
        public ICommand PracticeSettingCommand
        {
            get
            {
                if (_practiceSettingCommand == null)
                    _practiceSettingCommand = new DelegateCommand(() => OpenPracticeSetting());
                return _practiceSettingCommand;
            }
        }

        partial void OpenPracticeSetting();

        private DelegateCommand _noteTemplatesCommand;
        /// <summary>
        /// Opens the practice's note templates (settings menu): they are kept on the practice settings
        /// screen, _PreInstaller, whose view model loads the default templates.
        /// </summary>
        public ICommand NoteTemplatesCommand
        {
            get
            {
                if (_noteTemplatesCommand == null)
                    _noteTemplatesCommand = new DelegateCommand(() => OpenNoteTemplates());
                return _noteTemplatesCommand;
            }
        }

        partial void OpenNoteTemplates();

        private DelegateCommand _practiceUsersCommand;
        /// <summary>
        /// Opens the practice's users (settings menu).
        /// </summary>
        public ICommand PracticeUsersCommand
        {
            get
            {
                if (_practiceUsersCommand == null)
                    _practiceUsersCommand = new DelegateCommand(() => OpenPracticeUsers());
                return _practiceUsersCommand;
            }
        }

        partial void OpenPracticeUsers();

        private DelegateCommand _remoteUsersCommand;
        /// <summary>
        /// Opens the remote desktop licences (settings menu).
        /// </summary>
        public ICommand RemoteUsersCommand
        {
            get
            {
                if (_remoteUsersCommand == null)
                    _remoteUsersCommand = new DelegateCommand(() => OpenRemoteUsers());
                return _remoteUsersCommand;
            }
        }

        partial void OpenRemoteUsers();

        private DelegateCommand _rolePermissionCommand;
        /// <summary>
        /// Opens the role permissions (settings menu).
        /// </summary>
        public ICommand RolePermissionCommand
        {
            get
            {
                if (_rolePermissionCommand == null)
                    _rolePermissionCommand = new DelegateCommand(() => OpenRolePermission());
                return _rolePermissionCommand;
            }
        }

        partial void OpenRolePermission();

        private DelegateCommand _importCommand;
        /// <summary>
        /// Opens the client and patient import (settings menu).
        /// </summary>
        public ICommand ImportCommand
        {
            get
            {
                if (_importCommand == null)
                    _importCommand = new DelegateCommand(() => OpenImport());
                return _importCommand;
            }
        }

        partial void OpenImport();

        private DelegateCommand _contactUsCommand;
        /// <summary>
        /// Opens the support request form (help menu).
        /// </summary>
        public ICommand ContactUsCommand
        {
            get
            {
                if (_contactUsCommand == null)
                    _contactUsCommand = new DelegateCommand(() => OpenContactUs());
                return _contactUsCommand;
            }
        }

        partial void OpenContactUs();

        private DelegateCommand _changePasswordCommand;
        /// <summary>
        /// Opens the change-password form (settings menu).
        /// </summary>
        public ICommand ChangePasswordCommand
        {
            get
            {
                if (_changePasswordCommand == null)
                    _changePasswordCommand = new DelegateCommand(() => OpenChangePassword());
                return _changePasswordCommand;
            }
        }

        partial void OpenChangePassword();

        private DelegateCommand _systemSettingsCommand;
        /// <summary>
        /// Opens the system settings (settings menu).
        /// </summary>
        public ICommand SystemSettingsCommand
        {
            get
            {
                if (_systemSettingsCommand == null)
                    _systemSettingsCommand = new DelegateCommand(() => OpenSystemSettings());
                return _systemSettingsCommand;
            }
        }

        partial void OpenSystemSettings();

        private DelegateCommand _managePracticesCommand;
        /// <summary>
        /// Opens the list of practices (settings menu).
        /// </summary>
        public ICommand ManagePracticesCommand
        {
            get
            {
                if (_managePracticesCommand == null)
                    _managePracticesCommand = new DelegateCommand(() => OpenManagePractices());
                return _managePracticesCommand;
            }
        }

        partial void OpenManagePractices();
    }
}
