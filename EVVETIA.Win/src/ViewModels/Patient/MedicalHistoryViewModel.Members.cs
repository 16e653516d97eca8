using EVVETIA.Objects.Constants;
using EVVETIA.Win.Commands;

namespace EVVETIA.Win.ViewModels.Patient
{
    /// <summary>
    /// The commands the medical history screen binds its buttons to, over the actions the other
    /// pieces define, and the role check of the audit log button.
    /// </summary>
    public partial class MedicalHistoryViewModel
    {
        public DelegateCommand<Models.Patient> PatientHistoryCommand
        {
            get { return _PatientHistoryCommand ?? (_PatientHistoryCommand = new DelegateCommand<Models.Patient>(PatientHistory, c => c != null)); }
        }

        public DelegateCommand<Models.Patient> PatientHistoryDeleteCommand
        {
            get { return _PatientHistoryDeleteCommand ?? (_PatientHistoryDeleteCommand = new DelegateCommand<Models.Patient>(PatientHistoryDelete, c => c != null)); }
        }

        public DelegateCommand<Models.Patient> PatientViewHistoryCommand
        {
            get { return _PatientViewHistoryCommand ?? (_PatientViewHistoryCommand = new DelegateCommand<Models.Patient>(PatientViewHistory, c => c != null)); }
        }

        public DelegateCommand<Models.Patient> ShowReportCommand
        {
            get { return _showReportCommand ?? (_showReportCommand = new DelegateCommand<Models.Patient>(ShowReport, c => c != null)); }
        }

        public DelegateCommand<Models.Patient> ExcelCommand
        {
            get { return _excelCommand ?? (_excelCommand = new DelegateCommand<Models.Patient>(Export_to_Excel, c => c != null)); }
        }

        public DelegateCommand<Models.Auditlog> AuditlogCommand
        {
            get { return _auditlogCommand ?? (_auditlogCommand = new DelegateCommand<Models.Auditlog>(AuditlogHistory, c => true)); }
        }

        public DelegateCommand AddMedicalHistoryCommand
        {
            get { return _addMedicalHistoryCommand ?? (_addMedicalHistoryCommand = new DelegateCommand(AddMedicalHistory)); }
        }

        public DelegateCommand ExportSignPdfReportCommand
        {
            get { return _exportSignPdfReportCommand ?? (_exportSignPdfReportCommand = new DelegateCommand(ExportSignPdfReport)); }
        }

        public DelegateCommand MargePdfReportCommand
        {
            get { return _MargePdfReportCommand ?? (_MargePdfReportCommand = new DelegateCommand(MargePdfReport)); }
        }

        /// <summary>
        /// True when the user's role (roleValue) or the sum of all the user's role bits
        /// (sumOfRoleValue) holds the system administrator bit (UserRole.SysAdmin, 1).
        /// </summary>
        private static bool checkRole(int sumOfRoleValue, int roleValue)
        {
            int sysAdmin = (int)UserRole.SysAdmin;
            return (sumOfRoleValue & sysAdmin) == sysAdmin || (roleValue & sysAdmin) == sysAdmin;
        }
    }
}
