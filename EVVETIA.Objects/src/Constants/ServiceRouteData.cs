/*
 * Defines named string triples, grouped by area (Portal, top-level Common, Public, App) and then
 * by topic in nested static classes. Each field is a public static string array of three elements:
 * the text returned by ToString on a ServiceModule member, then two literal strings. A reader
 * picks a triple by its full path, e.g. ServiceRouteData.App.Client.SAVE_CLIENT. Each array is
 * built once, when its own nested class is initialized, and every reader gets that same instance,
 * so writing into it changes the value for all later readers. The enclosing class names are labels
 * only; the first element sometimes names a different module than the group it sits in.
 */
using System;

namespace EVVETIA.Objects.Constants
{
    /// <summary>
    /// Holds no members of its own; all values are reached through its nested static classes, so an
    /// instance of it carries nothing.
    /// </summary>
    public sealed class ServiceRouteData
    {
        /// <summary>
        /// Reading a field of a nested class such as Portal.User initializes only that nested type,
        /// not Portal's own AUTHENTICATE_SUBDOMAIN.
        /// </summary>
        public static class Portal
        {
            /// <summary>
            /// Each collection expression builds a new three-element array at type initialization.
            /// If ServiceModule is an enum, ToString yields the member's name, giving {"User",
            /// "Auth", "AuthenticateSubDomain"}. This field sits directly on Portal rather than in
            /// Portal.User, yet its first element is the same User text.
            /// </summary>
            public static string[] AUTHENTICATE_SUBDOMAIN = [ServiceModule.User.ToString(), "Auth", "AuthenticateSubDomain"];
            public static class User
            {
                /// <summary>
                /// Uses the "Auth" middle segment, like AUTHENTICATE_SUBDOMAIN; the other three
                /// entries here use "User".
                /// </summary>
                public static string[] AUTHENTICATE_USER = [ServiceModule.User.ToString(), "Auth", "AuthenticateUser"];
                /// <summary>
                /// Equal element for element to App.User.FORGOT_PASSWORD_EMAIL, but the two are
                /// separate array instances: a reference comparison between them is false, while a
                /// sequence comparison is true.
                /// </summary>
                public static string[] FORGOT_PWD = [ServiceModule.User.ToString(), "User", "ForgotPassword"];
                public static string[] GET_USERS = [ServiceModule.User.ToString(), "User", "GetUsers"];
                public static string[] GET_PRACTICE_VETS = [ServiceModule.User.ToString(), "User", "GetPracticeVets"];
            }

            public static class Patient
            {
                /// <summary>
                /// Every Portal.Patient triple uses "MedicalHistory" as its middle segment. So this
                /// one shares its last segment, "GetPatientById", with
                /// App.Patient.GET_PATIENT_BY_ID but differs in the middle ("MedicalHistory"
                /// against "Patient").
                /// </summary>
                public static string[] GET_PATIENT = [ServiceModule.Patient.ToString(), "MedicalHistory", "GetPatientById"];
                public static string[] GET_MEDICAL_HISTORY = [ServiceModule.Patient.ToString(), "MedicalHistory", "GetPatientHistory"];
                public static string[] GET_SELECTED_PATIENT_MEDICAL_HISTORY = [ServiceModule.Patient.ToString(), "MedicalHistory", "GetSelectedPatientHistory"];
                public static string[] GET_MEDICAL_HISTORY_BY_ID = [ServiceModule.Patient.ToString(), "MedicalHistory", "GetMedicalHistoryById"];
                /// <summary>
                /// Ends in "SaveNotes" like App.Notes.SAVE_NOTES, but carries the Patient module
                /// text and "MedicalHistory" where that one has the Notes text and "Notes".
                /// </summary>
                public static string[] SAVE_MEDICAL_HISTORY_NOTES = [ServiceModule.Patient.ToString(), "MedicalHistory", "SaveNotes"];
                /// <summary>
                /// Shares its last segment, "GetNoteById", with App.Notes.GET_NOTE_BY_ID, but the
                /// first two elements differ, so the two triples are not equal.
                /// </summary>
                public static string[] GET_NOTES_BY_ID = [ServiceModule.Patient.ToString(), "MedicalHistory", "GetNoteById"];

            }

            /// <summary>
            /// All four entries carry the Doctor module text with the same "MedicalHistory" middle
            /// segment that Portal.Patient uses; only the first and last elements tell the two
            /// groups apart.
            /// </summary>
            public static class Doctor
            {
                public static string[] GET_MEDICAL_HISTORY = [ServiceModule.Doctor.ToString(), "MedicalHistory", "GetClientPatientHistory"];
                public static string[] GET_SELECTED_PATIENT_MEDICAL_HISTORY = [ServiceModule.Doctor.ToString(), "MedicalHistory", "GetSelectedClientPatientHistory"];
                /// <summary>
                /// Same field name and last segment as App.Client.SEARCH_CLIENT. The values still
                /// differ: {Doctor text, "MedicalHistory", "SearchClient"} here against {Client
                /// text, "Client", "SearchClient"} there.
                /// </summary>
                public static string[] SEARCH_CLIENT = [ServiceModule.Doctor.ToString(), "MedicalHistory", "SearchClient"];
                public static string[] EXPORT_PATIENT_HISTORY = [ServiceModule.Doctor.ToString(), "MedicalHistory", "ExportPatientHistory"];
            }

            /// <summary>
            /// Every entry here is the Support module text, the "SupportRecord" middle segment and
            /// an operation string.
            /// </summary>
            public static class Support
            {
                /// <summary>
                /// The last string is taken verbatim, including its letter case, so any edit to it
                /// changes the value every reader of this field receives.
                /// </summary>
                public static string[] GET_SUPPORT_LIST = [ServiceModule.Support.ToString(), "SupportRecord", "GetsupportList"];

                public static string[] SUPPORT_SEARCH = [ServiceModule.Support.ToString(), "SupportRecord", "SupportSearch"];

                public static string[] REMOTE_DESKTOP_LICENSES_SEARCH = [ServiceModule.Support.ToString(), "SupportRecord", "RemoteDesktopLicensesSearch"];

                public static string[] SUPPORT_LOGON_USER_ACCESS_DETAILS = [ServiceModule.Support.ToString(), "SupportRecord", "GetSupportLogonUserAccessDetails"];

                public static string[] SUPPORT_SUMMARY = [ServiceModule.Support.ToString(), "SupportRecord", "GetSupportSummary"];

                public static string[] GET_SUPPORT_BY_ID = [ServiceModule.Support.ToString(), "SupportRecord", "GetSupportByID"];

                public static string[] GET_SUPPORT_BY_PRACTICE_ID = [ServiceModule.Support.ToString(), "SupportRecord", "GetSupportByPracticeID"];

                public static string[] ADD_SUPPORT = [ServiceModule.Support.ToString(), "SupportRecord", "AddSupport"];

                public static string[] ADD_SUPPORT_USER = [ServiceModule.Support.ToString(), "SupportRecord", "AddSupportUser"];

                public static string[] DELETE_SUPPORT = [ServiceModule.Support.ToString(), "SupportRecord", "DeleteSupport"];

                /// <summary>
                /// Carries the Support module text, so it stays distinct from
                /// Admin.Practice.GET_PRACTICE_LIST even though both names speak of a practice
                /// list.
                /// </summary>
                public static string[] GET_ALL_PRACTICE_LIST = [ServiceModule.Support.ToString(), "SupportRecord", "GetAllPracticelist"];

                public static string[] GET_ALL_ACTIVE_PRACTICE_LIST = [ServiceModule.Support.ToString(), "SupportRecord", "GetAllActivePracticelist"];
            }

            /// <summary>
            /// The first two entries use the "Email" middle segment and the rest use "RemoteUser",
            /// all under the Common module text.
            /// </summary>
            public static class Common
            {
                public static string[] SEND_WELCOME_REMOTE_USER_EMAILER = [ServiceModule.Common.ToString(), "Email", "SendWelcomeRemoteUserEmailer"];

                public static string[] SEND_PWD_RESET_REMOTE_USER_EMAILER = [ServiceModule.Common.ToString(), "Email", "SendPwdResetRemoteUserEmailer"];

                public static string[] GET_PRACTICE_REMOTE_USERS = [ServiceModule.Common.ToString(), "RemoteUser", "GetPracticeRemoteUsers"];

                public static string[] SEND_REMOTE_USER_PWD_RESET_REQUEST = [ServiceModule.Common.ToString(), "RemoteUser", "SendPwdResetRequest"];

                public static string[] UPDATE_NO_OF_ACTIVE_REMOTE_USERS_COUNT_IN_PRACTICE = [ServiceModule.Common.ToString(), "RemoteUser", "UpdateNoOfActiveRemoteUsersCount"];

                /// <summary>
                /// The processing-related entries from here to UPDATE_PWD_RESET_PROCESSING_STATUS
                /// are plain data; nothing here fixes an order in which they must be used, whatever
                /// order their names suggest.
                /// </summary>
                public static string[] GET_REMOTE_USER_COUNTS_FOR_PROCESSING = [ServiceModule.Common.ToString(), "RemoteUser", "GetRemoteUserCountsForProcessing"];

                public static string[] GET_UNPROCESSED_REMOTE_USER_COUNTS = [ServiceModule.Common.ToString(), "RemoteUser", "GetUnprocessedRemoteUserCounts"];

                public static string[] GET_UNPROCESSED_REMOTE_USERS = [ServiceModule.Common.ToString(), "RemoteUser", "GetUnprocessedRemoteUsers"];

                public static string[] GET_SUSPENDED_PRACTICE_REMOTE_USERS = [ServiceModule.Common.ToString(), "RemoteUser", "GetSuspendedPracticeRemoteUsers"];

                public static string[] DELETE_SUSPENDED_REMOTE_USERS = [ServiceModule.Common.ToString(), "RemoteUser", "DeleteSuspendedRemoteUsers"];

                public static string[] INSERT_REMOTE_USER = [ServiceModule.Common.ToString(), "RemoteUser", "InsertRemoteUser"];

                public static string[] DELETE_REMOTE_USER = [ServiceModule.Common.ToString(), "RemoteUser", "DeleteRemoteUser"];

                public static string[] MARK_PROCESSED_REMOTE_USER_HISTORY = [ServiceModule.Common.ToString(), "RemoteUser", "MarkProcessedRemoteUserHistory"];

                public static string[] LOG_REMOTE_USER_PROCESSING_ERROR = [ServiceModule.Common.ToString(), "RemoteUser", "LogRemoteUserProcessingError"];

                public static string[] UPDATE_PROCESSING_STATUS = [ServiceModule.Common.ToString(), "RemoteUser", "UpdateProcessingStatus"];

                public static string[] GET_PWD_RESET_REMOTE_USERS = [ServiceModule.Common.ToString(), "RemoteUser", "GetPwdResetRemoteUsers"];

                public static string[] UPDATE_PWD_RESET_PROCESSING_STATUS = [ServiceModule.Common.ToString(), "RemoteUser", "UpdatePwdResetProcessingStatus"];
            }

            /// <summary>
            /// The class is named Chart, but the module text comes from ServiceModule.Charts, the
            /// same member App.Chart uses.
            /// </summary>
            public static class Chart
            {
                public static string[] GET_BONE_SOFT_TISSUE_CHART = [ServiceModule.Charts.ToString(), "BoneSoftTissue", "GetBoneSoftTissueChart"];
                public static string[] GET_ANESTHETIC_MONITORING_CHART = [ServiceModule.Charts.ToString(), "AnestheticMonitoring", "AnestheticMonitoringChart"];
                /// <summary>
                /// Equal element for element to App.Chart.GET_DENTAL_CHART_BY_ID: both are {Charts
                /// text, "DentalChart", "GetDentalChart"}.
                /// </summary>
                public static string[] GET_DENTAL_CHART = [ServiceModule.Charts.ToString(), "DentalChart", "GetDentalChart"];
                public static string[] GET_OCCLUSAL_DENTAL_CHART = [ServiceModule.Charts.ToString(), "DentalChart", "GetOcclusalDentalChart"];
            }

            /// <summary>
            /// Every entry in these nested classes carries the Admin module text except the single
            /// one in Admin.User.
            /// </summary>
            public static class Admin
            {
                /// <summary>
                /// All fifteen entries use "Practice" as the middle segment.
                /// </summary>
                public static class Practice
                {
                    public static string[] GET_PRACTICE = [ServiceModule.Admin.ToString(), "Practice", "GetPractice"];
                    public static string[] GET_UNAPPROVED_PRACTICE = [ServiceModule.Admin.ToString(), "Practice", "GetUnapprovedPractice"];
                    public static string[] GET_PRACTICE_LIST = [ServiceModule.Admin.ToString(), "Practice", "GetPracticeList"];
                    public static string[] GET_UNAPPROVED_PRACTICE_LIST = [ServiceModule.Admin.ToString(), "Practice", "GetUnapprovedPracticeList"];
                    public static string[] GET_TRIAL_PRACTICE_LIST = [ServiceModule.Admin.ToString(), "Practice", "GetTrialPracticeList"];
                    public static string[] SUSPEND_PRACTICE = [ServiceModule.Admin.ToString(), "Practice", "SuspendPractice"];
                    public static string[] DELETE_UNAPPROVED_PRACTICE = [ServiceModule.Admin.ToString(), "Practice", "DeleteUnapprovedPractice"];
                    public static string[] UNSUSPEND_PRACTICE = [ServiceModule.Admin.ToString(), "Practice", "UnSuspendPractice"];
                    public static string[] SAVE_PRACTICE = [ServiceModule.Admin.ToString(), "Practice", "SavePractice"];
                    public static string[] ADD_PROSPECT_PRACTICE = [ServiceModule.Admin.ToString(), "Practice", "AddProspectPractice"];
                    public static string[] APPROVE_PRACTICE = [ServiceModule.Admin.ToString(), "Practice", "ApprovePractice"];
                    public static string[] EDIT_PROSPECT_PRACTICE = [ServiceModule.Admin.ToString(), "Practice", "EditProspectPractice"];
                    /// <summary>
                    /// Sits under the "Practice" middle segment, unlike Admin.Master's country and
                    /// state entries, which use "Master".
                    /// </summary>
                    public static string[] GET_MASTER_COUNTRY_STATE_LIST = [ServiceModule.Admin.ToString(), "Practice", "GetMasterCountryStateList"];
                    public static string[] INSERT_GET_PRACTICE_REMOTE_USER_SUBSCRIPTION = [ServiceModule.Admin.ToString(), "Practice", "InsertGetPraceRemoteUserSubscription"];
                    public static string[] GET_REMOTE_USER_INVOICES = [ServiceModule.Admin.ToString(), "Practice", "GetRemoteUserInvoices"];
                }
                /// <summary>
                /// Mixes two middle segments: EXTEND_SUBSCRIPTION_PRACTICE uses "Practice", and the
                /// three rate entries use "SubscriptionRate".
                /// </summary>
                public static class Subscription
                {
                    public static string[] EXTEND_SUBSCRIPTION_PRACTICE = [ServiceModule.Admin.ToString(), "Practice", "ExtendSubscription"];
                    /// <summary>
                    /// The last segment "Save" is generic, so only the middle segment
                    /// "SubscriptionRate" separates this triple from others ending in "Save", such
                    /// as App.Notes.SAVE_CUSTOMLIBRARY, which is {Notes text, "CustomLibrary",
                    /// "Save"}.
                    /// </summary>
                    public static string[] SAVE_SUBSCRIPTION_RATES = [ServiceModule.Admin.ToString(), "SubscriptionRate", "Save"];
                    public static string[] GET_MASTER_SUBSCRIPTION_RATE = [ServiceModule.Admin.ToString(), "SubscriptionRate", "GetSubscriptionRate"];
                    public static string[] GET_MASTER_SUBSCRIPTION_RATE_LIST = [ServiceModule.Admin.ToString(), "SubscriptionRate", "GetSubscriptionRateList"];
                }
                /// <summary>
                /// Short field names such as GET and DELETE are unique only inside this class, so
                /// code elsewhere must reach them through the full path, e.g.
                /// ServiceRouteData.Portal.Admin.SubscriptionCoupon.GET.
                /// </summary>
                public static class SubscriptionCoupon
                {
                    public static string[] GET_LIST = [ServiceModule.Admin.ToString(), "SubscriptionCoupon", "GetList"];
                    public static string[] GET = [ServiceModule.Admin.ToString(), "SubscriptionCoupon", "Get"];
                    public static string[] GET_SUBSCRIPTION_COUPON_DETAILS = [ServiceModule.Admin.ToString(), "SubscriptionCoupon", "GetSubscriptionCouponDetails"];
                    public static string[] UPSERT = [ServiceModule.Admin.ToString(), "SubscriptionCoupon", "Upsert"];
                    public static string[] DELETE = [ServiceModule.Admin.ToString(), "SubscriptionCoupon", "Delete"];
                    public static string[] ACTIVATE = [ServiceModule.Admin.ToString(), "SubscriptionCoupon", "Activate"];
                    public static string[] DEACTIVATE = [ServiceModule.Admin.ToString(), "SubscriptionCoupon", "Deactivate"];


                }
                /// <summary>
                /// Uses the "Master" middle segment with the Admin text. App.Common.Master also
                /// uses "Master" but with the Common text, so no triple here equals one there.
                /// </summary>
                public static class Master
                {
                    public static string[] GET_MASTER_COUNTRIES = [ServiceModule.Admin.ToString(), "Master", "GetCountryList"];
                    public static string[] GET_MASTER_STATES = [ServiceModule.Admin.ToString(), "Master", "GetStateList"];
                    public static string[] GET_MASTER_STATES_BY_COUNTRY = [ServiceModule.Admin.ToString(), "Master", "GetStateListByCountry"];
                }

                /// <summary>
                /// Although nested under Admin, this entry carries the User module text, giving
                /// {User text, "User", "GetManyUsersByIDs"}, the same shape as the User groups
                /// rather than Admin's.
                /// </summary>
                public static class User
                {
                    public static string[] GET_MANY_USERS_BY_IDS = [ServiceModule.User.ToString(), "User", "GetManyUsersByIDs"];
                }

                /// <summary>
                /// Both entries have the Admin text and "Report" middle segment;
                /// ServiceRouteData.Common.Report is a separate class whose entries use
                /// "GenericChart".
                /// </summary>
                public static class Report
                {
                    public static string[] GET_PRACTICE_INSTALLATIONS = [ServiceModule.Admin.ToString(), "Report", "GetPracticeInstallationReport"];
                    public static string[] GET_DESKTOP_LICENCES = [ServiceModule.Admin.ToString(), "Report", "GetDeskTopLicenceReport"];
                }
                /// <summary>
                /// Four Admin-module triples under the "Licensing" middle segment; each last
                /// segment is used exactly as its literal is spelled and cased.
                /// </summary>
                public static class Licensing
                {
                    public static string[] GET_LICENSING_LIST = [ServiceModule.Admin.ToString(), "Licensing", "GetlicensingList"];

                    public static string[] GET_LICENSING_BY_ID = [ServiceModule.Admin.ToString(), "Licensing", "GetlicensingByID"];

                    public static string[] ADD_LICENSING = [ServiceModule.Admin.ToString(), "Licensing", "Addlicensing"];

                    public static string[] DELETE_LICENSING = [ServiceModule.Admin.ToString(), "Licensing", "Deletelicensing"];
                }
            }
        }
        /// <summary>
        /// A top-level group, separate from Portal.Common and App.Common; every triple in it and
        /// its nested classes carries the Common module text.
        /// </summary>
        public static class Common
        {
            /// <summary>
            /// The value's last segment is "GetRegistrationKey"; readers receive only the literal,
            /// and the field name has no effect on it.
            /// </summary>
            public static string[] GENERATE_REGISTRATION_KEY = [ServiceModule.Common.ToString(), "Key", "GetRegistrationKey"];
            public static class Settings
            {
                /// <summary>
                /// Equal element for element to App.Common.Settings.GET_SYSTEM_SETTINGS;
                /// GET_PRACTICE_SETTINGS below likewise equals its App.Common.Settings namesake.
                /// Each field still has its own initializer, so editing one leaves the other
                /// unchanged.
                /// </summary>
                public static string[] GET_SYSTEM_SETTINGS = [ServiceModule.Common.ToString(), "Settings", "GetSystemSettings"];
                public static string[] SAVE_SYSTEM_SETTINGS = [ServiceModule.Common.ToString(), "Settings", "SaveSystemSettings"];
                public static string[] SAVE_ADCHOMEPAGE_IMAGE_AND_URL = [ServiceModule.Common.ToString(), "Settings", "SaveADChomePageImageandURL"];
                public static string[] GET_PRACTICE_SETTINGS = [ServiceModule.Common.ToString(), "Settings", "GetPracticeSettings"];
            }
            /// <summary>
            /// Both entries use the "GenericChart" middle segment, which App.Common also uses for
            /// its report-upload and log entries.
            /// </summary>
            public static class Report
            {
                public static string[] GET_PATIENT_CHART_REPORT = [ServiceModule.Common.ToString(), "GenericChart", "GetChartReport"];
                public static string[] GET_EVVETIA_USER_GUIDE = [ServiceModule.Common.ToString(), "GenericChart", "GetEVVETIAUserGuide"];
            }
            /// <summary>
            /// Inside ServiceRouteData.Common, the simple name Version binds to this nested class
            /// before the System.Version brought in by the using directive, so code in this scope
            /// must qualify System.Version to reach the latter.
            /// </summary>
            public static class Version
            {
                public static string[] GET_CURRENT_VERSION = [ServiceModule.Common.ToString(), "Version", "GetCurrentVersion"];
            }
        }

        /// <summary>
        /// All seven entries carry the Common module text and the "Generic" middle segment; the
        /// class name Public is only a grouping label and sets nothing on the values.
        /// </summary>
        public static class Public
        {
            /// <summary>
            /// Shares its field name with App.Common.GET_IMAGE, but the values differ: {Common
            /// text, "Generic", "Image"} here against {Common text, "Images", "Get"} there.
            /// </summary>
            public static string[] GET_IMAGE = [ServiceModule.Common.ToString(), "Generic", "Image"];
            public static string[] BACKUP_PRACTICE_DBS = [ServiceModule.Common.ToString(), "Generic", "BackupPracticeDBs"];
            public static string[] LOG_EXCEPTION = [ServiceModule.Common.ToString(), "Generic", "LogException"];
            public static string[] LOG_GUI_EXCEPTION = [ServiceModule.Common.ToString(), "Generic", "LogGuiException"];
            public static string[] LOG_EXECUTION_TIME = [ServiceModule.Common.ToString(), "Generic", "LogExecutionTime"];
            public static string[] GET_LOGON_PRACTICE_ID = [ServiceModule.Common.ToString(), "Generic", "LogonPracticeID"];
            public static string[] LOG_REMOTE_LOGON_TIME = [ServiceModule.Common.ToString(), "Generic", "LogRemoteLogonTime"];
        }
        /// <summary>
        /// Each nested class here is its own static type. Its arrays are created no later than the
        /// first access to one of that class's fields, not all at once with App.
        /// </summary>
        public static class App
        {
            /// <summary>
            /// Ten Client-module triples, all with the "Client" middle segment.
            /// </summary>
            public static class Client
            {
                public static string[] GET_ALL_CLIENT = [ServiceModule.Client.ToString(), "Client", "GetAllClient"];
                /// <summary>
                /// Its last segment, "GetLastModifiedRecord", also ends
                /// App.Doctor.GET_LAST_MODIFIED_RECORD; only the module text and the middle segment
                /// ("Client" against "Doctor") keep the two apart.
                /// </summary>
                public static string[] GET_LASTMODIFIED_RECORD = [ServiceModule.Client.ToString(), "Client", "GetLastModifiedRecord"];

                public static string[] GET_CLIENT = [ServiceModule.Client.ToString(), "Client", "GetClient"];

                public static string[] SAVE_CLIENT = [ServiceModule.Client.ToString(), "Client", "SaveClient"];

                public static string[] SEARCH_CLIENT = [ServiceModule.Client.ToString(), "Client", "SearchClient"];

                public static string[] DELETE_CLIENT = [ServiceModule.Client.ToString(), "Client", "DeleteClient"];

                public static string[] ACTIVE_INACTIVE_CLIENT = [ServiceModule.Client.ToString(), "Client", "ActiveInActiveClient"];

                public static string[] GET_CLIENT_HAS_PATIENTS_DDL = [ServiceModule.Client.ToString(), "Client", "GetClientHasPatientsDDL"];

                public static string[] GET_ALL_CLIENT_HAS_PATIENTS_DDL = [ServiceModule.Client.ToString(), "Client", "GetAllClientHasPatientsDDL"];

                public static string[] GET_ALL_CLIENT_FOR_DDL = [ServiceModule.Client.ToString(), "Client", "GetAllClientForDDL"];


            }
            /// <summary>
            /// All entries carry the Patient module text but use three middle segments: "Patient",
            /// "BodyWeight" and "Appointment". The class name alone does not tell which one a field
            /// has.
            /// </summary>
            public static class Patient
            {
                public static string[] GET_ALL_PATIENT = [ServiceModule.Patient.ToString(), "Patient", "GetAllPatient"];

                public static string[] GET_PATIENT_BY_ID = [ServiceModule.Patient.ToString(), "Patient", "GetPatientById"];

                public static string[] GET_NOTETEMPLATE_WITHREPLACE_TAGVALUE = [ServiceModule.Patient.ToString(), "Patient", "GetNoteTemplateWithReplaceTagValue"];

                public static string[] GET_PATIENT_HISTORY_BY_ID = [ServiceModule.Patient.ToString(), "Patient", "GetPatientHistoryById"];

                public static string[] GET_PATIENT_BY_CLIENTID = [ServiceModule.Patient.ToString(), "Patient", "GetPatientByClientId"];

                public static string[] GET_ALL_PATIENTS_HAS_CLIENT = [ServiceModule.Patient.ToString(), "Patient", "GetAllPatientsHasClient"];

                public static string[] GET_PATIENT_BY_CLIENT = [ServiceModule.Patient.ToString(), "Patient", "GetPatientByClient"];

                public static string[] SEARCH_PATIENT_BY_CLIENTID = [ServiceModule.Patient.ToString(), "Patient", "SearchPatientByClientID"];

                public static string[] SEARCH_PATIENT = [ServiceModule.Patient.ToString(), "Patient", "SearchPatient"];

                /// <summary>
                /// The underscore after "Get" in this and the next two last segments is part of the
                /// literal; removing it changes the value.
                /// </summary>
                public static string[] MEDICAL_RECORDSEARCH_PATIENT = [ServiceModule.Patient.ToString(), "Patient", "Get_MedicalRecordSearchPatients"];

                public static string[] DATA_ANALYSIS_DETAILS = [ServiceModule.Patient.ToString(), "Patient", "Get_DataAnalysisDetails"];

                public static string[] DATA_ANALYSIS_SUMMARY = [ServiceModule.Patient.ToString(), "Patient", "Get_DataAnalysisSummary"];

                /// <summary>
                /// Despite the audit-log field name, the value is {Patient text, "Patient",
                /// "GetPatientDetails"}, not an AuditLog-module triple.
                /// </summary>
                public static string[] GET_AUDIT_LOG_PATIENT_DETAILS = [ServiceModule.Patient.ToString(), "Patient", "GetPatientDetails"];

                public static string[] SEARCH_CLIENT_PATIENT = [ServiceModule.Patient.ToString(), "Patient", "SearchClientPatient"];

                public static string[] SAVE_PATIENT = [ServiceModule.Patient.ToString(), "Patient", "SavePatient"];

                public static string[] DELETE_PATIENT = [ServiceModule.Patient.ToString(), "Patient", "DeletePatient"];

                public static string[] ACTIVE_INACTIVE_PATIENT = [ServiceModule.Patient.ToString(), "Patient", "ActiveInActivePatient"];

                public static string[] UPDATE_BODYWEIGHT_UOM = [ServiceModule.Patient.ToString(), "Patient", "UpdateBodyWeightUOM"];

                public static string[] UPDATE_PATIENT_BODYWEIGHT = [ServiceModule.Patient.ToString(), "Patient", "UpdatePatientBodyWeight"];

                public static string[] IS_VALID_PATIENT = [ServiceModule.Patient.ToString(), "Patient", "IsValidPatient"];

                /// <summary>
                /// From here to DELETE_BODYWEIGHT the middle segment is "BodyWeight"; the module
                /// text stays Patient.
                /// </summary>
                public static string[] SAVE_BODY_WEIGHT = [ServiceModule.Patient.ToString(), "BodyWeight", "SaveBodyWeight"];

                /// <summary>
                /// Differs from UPDATE_PATIENT_BODYWEIGHT above: that one is {Patient text,
                /// "Patient", "UpdatePatientBodyWeight"}, while this one is {Patient text,
                /// "BodyWeight", "UpdateBodyWeight"}.
                /// </summary>
                public static string[] UPDATE_BODY_WEIGHT = [ServiceModule.Patient.ToString(), "BodyWeight", "UpdateBodyWeight"];

                public static string[] SEARCH_BODYWEIGHT = [ServiceModule.Patient.ToString(), "BodyWeight", "SearchBodyWeight"];

                public static string[] GET_ALL_BODYWEIGHT = [ServiceModule.Patient.ToString(), "BodyWeight", "GetAllBodyWeight"];

                public static string[] GET_BODYWEIGHT = [ServiceModule.Patient.ToString(), "BodyWeight", "GetBodyWeightById"];

                public static string[] GET_BODYWEIGHT_BYFOR_ANESTHETIC = [ServiceModule.Patient.ToString(), "BodyWeight", "GetBodyWeightByForAnesthetic"];

                public static string[] LOCK_BODYWEIGHT = [ServiceModule.Patient.ToString(), "BodyWeight", "LockBodyWeight"];

                public static string[] DELETE_BODYWEIGHT = [ServiceModule.Patient.ToString(), "BodyWeight", "DeleteBodyWeight"];

                /// <summary>
                /// The final six entries use the "Appointment" middle segment, still with the
                /// Patient module text.
                /// </summary>
                public static string[] SAVE_APPOINTMENT = [ServiceModule.Patient.ToString(), "Appointment", "SaveAppointment"];

                public static string[] GET_APPOINTMENT = [ServiceModule.Patient.ToString(), "Appointment", "GetAppointment"];

                public static string[] DELETE_APPOINTMENT = [ServiceModule.Patient.ToString(), "Appointment", "DeleteAppointment"];

                public static string[] GET_APPOINTMENTS_FOR_DATERANGE = [ServiceModule.Patient.ToString(), "Appointment", "GetAppointmentsForDateRange"];

                public static string[] UPDATE_APPOINTMENT_SLOT = [ServiceModule.Patient.ToString(), "Appointment", "UpdateAppointmentSlot"];

                public static string[] GET_APPOINTMENTS_FOR_CLIENTID = [ServiceModule.Patient.ToString(), "Appointment", "GetAppointmentsForClientID"];
            }
            /// <summary>
            /// Has no module member of its own: all four triples carry the Doctor module text, with
            /// "ReferringVetPractice" as the middle segment.
            /// </summary>
            public static class ReferringVetPractice
            {
                public static string[] GET_ALL_REFERRING_VET_PRACTICE = [ServiceModule.Doctor.ToString(), "ReferringVetPractice", "GetAllPractice"];
                public static string[] GET_CONTACT_DETAILS_BY_REFVETPRACTICEID = [ServiceModule.Doctor.ToString(), "ReferringVetPractice", "GetContactDetailsbyRefVetPracticeID"];
                public static string[] GET_CONTACT_DETAILS_BY_ID = [ServiceModule.Doctor.ToString(), "ReferringVetPractice", "GetContactDetailsbyID"];
                public static string[] SAVE_REFERRING_VET_PRACTICE = [ServiceModule.Doctor.ToString(), "ReferringVetPractice", "SaveReferringVetPractice"];
            }

            /// <summary>
            /// Fourteen Doctor-module triples, all under the "Doctor" middle segment.
            /// </summary>
            public static class Doctor
            {
                public static string[] GET_ALL_VET = [ServiceModule.Doctor.ToString(), "Doctor", "GetAllVet"];
                public static string[] GET_LAST_MODIFIED_RECORD = [ServiceModule.Doctor.ToString(), "Doctor", "GetLastModifiedRecord"];
                public static string[] GET_REFERRING_VET_SHARE_EMAILADDRESS = [ServiceModule.Doctor.ToString(), "Doctor", "GetReferringVetshareEmailaddresslist"];
                public static string[] GET_VET_BY_ID = [ServiceModule.Doctor.ToString(), "Doctor", "GetVetById"];
                public static string[] GET_TAGSDETAILS_BY_REFERRINGVETID = [ServiceModule.Doctor.ToString(), "Doctor", "GetTagsDetailsByReferringVetID"];
                public static string[] GET_VET_BY_REFERRINGVETPRACTICEID = [ServiceModule.Doctor.ToString(), "Doctor", "GetVetByReferringVetPracticeID"];
                public static string[] GET_VET_BY_USERID = [ServiceModule.Doctor.ToString(), "Doctor", "GetVetByUserId"];
                /// <summary>
                /// The value ends in "GetReferringVetName"; only this literal reaches readers,
                /// whatever the field name says.
                /// </summary>
                public static string[] GET_REFERRING_VET_BY_USERID_EMAIL = [ServiceModule.Doctor.ToString(), "Doctor", "GetReferringVetName"];
                public static string[] SEARCH_VET = [ServiceModule.Doctor.ToString(), "Doctor", "SearchVet"];
                public static string[] SAVE_VET = [ServiceModule.Doctor.ToString(), "Doctor", "SaveVet"];
                public static string[] UPDATE_ISEMAILSENT_DATE = [ServiceModule.Doctor.ToString(), "Doctor", "UpdateIsEmailSentDate"];
                public static string[] DELETE_VET = [ServiceModule.Doctor.ToString(), "Doctor", "DeleteVet"];
                public static string[] ACTIVE_INACTIVE_VET = [ServiceModule.Doctor.ToString(), "Doctor", "ActiveInActiveVet"];
                public static string[] GET_VET_DDL = [ServiceModule.Doctor.ToString(), "Doctor", "GetVetDDL"];

            }
            /// <summary>
            /// Every entry carries the ScreenRolePermission module text and a middle segment
            /// spelled the same way.
            /// </summary>
            public static class ScreenRolePermission
            {
                public static string[] SAVE_SCREENROLE_PERMISSION = [ServiceModule.ScreenRolePermission.ToString(), "ScreenRolePermission", "SaveScreenRolePermission"];
                public static string[] SAVE_SCREENROLE_PERMISSION_LIST = [ServiceModule.ScreenRolePermission.ToString(), "ScreenRolePermission", "SaveScreenRolePermissionList"];
                public static string[] GET_ALL_SCREENROLE_PERMISSION = [ServiceModule.ScreenRolePermission.ToString(), "ScreenRolePermission", "GetAllRolePermission"];
                public static string[] GET_SCREENROLE_PERMISSION_BYROLEID = [ServiceModule.ScreenRolePermission.ToString(), "ScreenRolePermission", "GetRoleScreenPermissionByRoleId"];
                public static string[] DELETE_ROLE_PERMISSIONID = [ServiceModule.ScreenRolePermission.ToString(), "ScreenRolePermission", "DeleteRolePermission"];
                /// <summary>
                /// Its last segment, "GetRolesForPracticeUsers", also ends
                /// App.Common.Master.GET_ROLES_FOR_PRACTICEUSERS, which carries the Common text and
                /// "Master" instead.
                /// </summary>
                public static string[] GET_ROLE_PRACTICEUSERS = [ServiceModule.ScreenRolePermission.ToString(), "ScreenRolePermission", "GetRolesForPracticeUsers"];
                public static string[] GET_ROLE_PERMISSION_DROPDOWN = [ServiceModule.ScreenRolePermission.ToString(), "ScreenRolePermission", "GetRolePermissionDropDown"];
            }

            /// <summary>
            /// Eleven User-module triples under the "User" middle segment.
            /// </summary>
            public static class User
            {
                public static string[] UPDATE_USERNAME = [ServiceModule.User.ToString(), "User", "UpdateUserName"];
                public static string[] SEARCH_USER = [ServiceModule.User.ToString(), "User", "SearchUser"];
                public static string[] DELETE_USER = [ServiceModule.User.ToString(), "User", "UserDelete"];
                public static string[] GETALL_USER = [ServiceModule.User.ToString(), "User", "GetAllUsers"];
                public static string[] GET_USER_BY_ID = [ServiceModule.User.ToString(), "User", "GetUserByID"];
                public static string[] GET_HOSPITAL_DIRECTOR_DETAILS_BY_ID = [ServiceModule.User.ToString(), "User", "GetHospitalDirectordetailsById"];
                public static string[] SAVE_USER = [ServiceModule.User.ToString(), "User", "SaveUser"];
                /// <summary>
                /// Although named for a vet, this carries the User module text;
                /// App.Doctor.ACTIVE_INACTIVE_VET is a separate triple with the Doctor module text.
                /// </summary>
                public static string[] INACTIVE_VET = [ServiceModule.User.ToString(), "User", "VetDeactivation"];
                public static string[] RESET_PASSWORD_EMAIL = [ServiceModule.User.ToString(), "User", "ResetPassword"];
                public static string[] CHANGE_PASSWORD = [ServiceModule.User.ToString(), "User", "ChangePassword"];
                public static string[] FORGOT_PASSWORD_EMAIL = [ServiceModule.User.ToString(), "User", "ForgotPassword"];
            }
            /// <summary>
            /// The middle segment is spelled "Auditlog" with a lower-case l, and that casing is
            /// part of each of the four values.
            /// </summary>
            public static class AuditLog
            {
                public static string[] SAVE_AUDIT_LOG = [ServiceModule.AuditLog.ToString(), "Auditlog", "SaveAuditlog"];
                public static string[] GET_ALL_AUDIT_LOG = [ServiceModule.AuditLog.ToString(), "Auditlog", "GetAuditlogList"];
                public static string[] GET_AUDIT_LOG_BY_ID = [ServiceModule.AuditLog.ToString(), "Auditlog", "GetAuditlogByID"];
                public static string[] GET_AUDIT_LOG_BY_PATIENTID = [ServiceModule.AuditLog.ToString(), "Auditlog", "GetAuditlogByPatientID"];
            }
            /// <summary>
            /// Notes-module triples under three middle segments: "Notes", then "CustomLibrary",
            /// then "NoteFlowsheet".
            /// </summary>
            public static class Notes
            {
                public static string[] SAVE_NOTES = [ServiceModule.Notes.ToString(), "Notes", "SaveNotes"];
                public static string[] DELETE_NOTE = [ServiceModule.Notes.ToString(), "Notes", "DeleteNote"];
                public static string[] LOCK_NOTE = [ServiceModule.Notes.ToString(), "Notes", "LockNote"];
                public static string[] GET_NOTE_BY_ID = [ServiceModule.Notes.ToString(), "Notes", "GetNoteById"];
                public static string[] GET_NOTE_DETAIL_BY_ID = [ServiceModule.Notes.ToString(), "Notes", "GetNoteDetailById"];
                public static string[] GET_FILEDETAILS_BY_PATIENTID = [ServiceModule.Notes.ToString(), "Notes", "GetFileDetailsByPatientId"];
                public static string[] GET_IMAGESSHOWNONREPORT_BY_NOTEID = [ServiceModule.Notes.ToString(), "Notes", "GetImagesShownOnReportByNoteId"];
                public static string[] GET_ANNOTATED_CLIENT_EDUCATION_CHART_BY_ID = [ServiceModule.Notes.ToString(), "Notes", "GetAnnotatedClientEducationChartById"];
				public static string[] SEARCH_NOTES = [ServiceModule.Notes.ToString(), "Notes", "SearchNotes"];
                public static string[] GET_ALL_NOTES = [ServiceModule.Notes.ToString(), "Notes", "GetAllNotes"];
                public static string[] GET_ALL_NOTE_TILES = [ServiceModule.Notes.ToString(), "Notes", "GetAllNoteTiles"];
                public static string[] SEARCH_NOTE_TILES = [ServiceModule.Notes.ToString(), "Notes", "SearchNoteTiles"];
                /// <summary>
                /// The "CustomLibrary" entries end in the generic "GetAllFiles", "Save" and
                /// "Delete", so their middle segment is what sets them apart from other triples
                /// with those last segments.
                /// </summary>
                public static string[] GET_ALL_CUSTOMLIBRARY = [ServiceModule.Notes.ToString(), "CustomLibrary", "GetAllFiles"];
                public static string[] SAVE_CUSTOMLIBRARY = [ServiceModule.Notes.ToString(), "CustomLibrary", "Save"];
                public static string[] DELETE_CUSTOMLIBRARY = [ServiceModule.Notes.ToString(), "CustomLibrary", "Delete"];
                public static string[] SAVE_NOTE_FLOWSHEET = [ServiceModule.Notes.ToString(), "NoteFlowsheet", "SaveNoteFlowsheet"];
                public static string[] GET_NOTE_FLOWSHEET_DETAIL_BY_NOTEID = [ServiceModule.Notes.ToString(), "NoteFlowsheet", "GetNoteFlowsheetDetailByNoteId"];
            }
            /// <summary>
            /// Charts-module triples under "DentalChart", "BoneSoftTissueChart", "AnestheticChart"
            /// and a single "ChartReport". Several middle segments differ from Portal.Chart's
            /// ("BoneSoftTissue", "AnestheticMonitoring").
            /// </summary>
            public static class Chart
            {
                /// <summary>
                /// Compare Portal.Chart.GET_BONE_SOFT_TISSUE_CHART: {Charts text, "BoneSoftTissue",
                /// "GetBoneSoftTissueChart"} there against {Charts text, "BoneSoftTissueChart",
                /// "GetBoneSoftTissueChartReport"} here.
                /// </summary>
                public static string[] GET_APP_BONE_SOFT_TISSUE_CHART = [ServiceModule.Charts.ToString(), "BoneSoftTissueChart", "GetBoneSoftTissueChartReport"];
                public static string[] GET_APP_ANESTHETIC_MONITORING_CHART = [ServiceModule.Charts.ToString(), "AnestheticChart", "AnestheticMonitoringChartReport"];
                public static string[] GET_APP_DENTAL_CHART = [ServiceModule.Charts.ToString(), "DentalChart", "GetDentalChartReport"];
                public static string[] GET_APP_OCCLUSAL_DENTAL_CHART = [ServiceModule.Charts.ToString(), "DentalChart", "GetOcclusalDentalChartReport"];
                public static string[] GET_APP_SUMMARY_DENTAL_CHART = [ServiceModule.Charts.ToString(), "DentalChart", "GetSummaryDentalChartReport"];
                public static string[] GET_DENTAL_CHART_BY_ID = [ServiceModule.Charts.ToString(), "DentalChart", "GetDentalChart"];
                public static string[] GET_ALL_DENTAL_CHART = [ServiceModule.Charts.ToString(), "DentalChart", "GetAllDentalChart"];
                public static string[] GET_ON_DEMAND_DENTAL_CHART = [ServiceModule.Charts.ToString(), "DentalChart", "GetOnDemandDentalChart"];
                public static string[] SEARCH_DENTAL_CHART = [ServiceModule.Charts.ToString(), "DentalChart", "SearchDentalChart"];
                public static string[] SAVE_DENTAL_CHART = [ServiceModule.Charts.ToString(), "DentalChart", "SaveDentalChart"];
                /// <summary>
                /// The only entry here with the "ChartReport" middle segment; the other dental
                /// entries use "DentalChart".
                /// </summary>
                public static string[] GENERATE_DENTAL_CHART_REPORT = [ServiceModule.Charts.ToString(), "ChartReport", "GenerateDentalChartReport"];
                public static string[] DELETE_DENTAL_CHART = [ServiceModule.Charts.ToString(), "DentalChart", "DeleteDentalChart"];
                public static string[] EXPORT_TO_EXCEL = [ServiceModule.Charts.ToString(), "DentalChart", "ExportToExcel"];
                public static string[] LOCK_DENTAL_CHART = [ServiceModule.Charts.ToString(), "DentalChart", "LockDentalChart"];
                public static string[] SAVE_OCCLUSAL_FILE = [ServiceModule.Charts.ToString(), "DentalChart", "SaveOcclusalFile"];
                public static string[] SAVE_BONESOFTTISSUE_CHART = [ServiceModule.Charts.ToString(), "BoneSoftTissueChart", "SaveBoneSoftTissueChart"];
                public static string[] SEARCH_BONESOFTTISSUE_CHART = [ServiceModule.Charts.ToString(), "BoneSoftTissueChart", "SearchBoneSoftTissueChart"];
                public static string[] ALL_BONESOFTTISSUE_CHART = [ServiceModule.Charts.ToString(), "BoneSoftTissueChart", "AllBoneSoftTissueChart"];
                public static string[] GET_BONESOFTTISSUE_CHART_BYID = [ServiceModule.Charts.ToString(), "BoneSoftTissueChart", "GetBoneSoftTissueChartById"];
                public static string[] LOCK_BONESOFT_TISSUE = [ServiceModule.Charts.ToString(), "BoneSoftTissueChart", "LockBoneSoftTissue"];
                public static string[] DELETE_BONESOFT_TISSUE = [ServiceModule.Charts.ToString(), "BoneSoftTissueChart", "DeleteBoneSoftTissue"];
                public static string[] GET_BONESOFT_DIAGNOSISPROCEDURE = [ServiceModule.Charts.ToString(), "BoneSoftTissueChart", "GetBoneSoftDiagnosisProcedure"];
                /// <summary>
                /// The entries from here to the end of the class all use the "AnestheticChart"
                /// middle segment.
                /// </summary>
                public static string[] GET_ANESTHETIC_CHART_BY_ID = [ServiceModule.Charts.ToString(), "AnestheticChart", "GetAnestheticChartById"];
                public static string[] GET_ALL_DRUGS_BY_DRUGTYPE = [ServiceModule.Charts.ToString(), "AnestheticChart", "GetAllDrugdByDrugType"];
                public static string[] DELETE_DRUG = [ServiceModule.Charts.ToString(), "AnestheticChart", "DeleteDrug"];
                public static string[] SAVE_DRUG = [ServiceModule.Charts.ToString(), "AnestheticChart", "SaveDrug"];
                public static string[] GET_CHART_DATASET_BY_ID = [ServiceModule.Charts.ToString(), "AnestheticChart", "GetChartDataSetById"];
                public static string[] GETALL_ANESTHETIC_CHART = [ServiceModule.Charts.ToString(), "AnestheticChart", "ListAnestheticChart"];
                public static string[] SEARCH_ANESTHETIC_CHART = [ServiceModule.Charts.ToString(), "AnestheticChart", "SearchAnestheticChart"];

                public static string[] DELETE_ANESTHETIC_CHARTBY_PATIENTID = [ServiceModule.Charts.ToString(), "AnestheticChart", "DeleteAnestheticChartByPatientID"];
                public static string[] DELETE_ANESTHETIC_CHART = [ServiceModule.Charts.ToString(), "AnestheticChart", "DeleteAnestheticChart"];
                public static string[] UPDATE_ISFIRSTTIMESAVE_STATUS = [ServiceModule.Charts.ToString(), "AnestheticChart", "UpdateIsFirstTimeSaveStatus"];
                public static string[] LOCK_ANESTHETIC_CHART = [ServiceModule.Charts.ToString(), "AnestheticChart", "LockAnestheticChart"];
                public static string[] SAVE_ANESTHETIC_CHART_TIME_DETAILS = [ServiceModule.Charts.ToString(), "AnestheticChart", "SaveAnestheticChartTimeDetails"];
                public static string[] SAVE_ANESTHETIC_CHART = [ServiceModule.Charts.ToString(), "AnestheticChart", "SaveAnestheticChart"];
            }

            /// <summary>
            /// Common-module triples across several middle segments: "RecordModified_UserDetail",
            /// "Email", "ContentDownload", "FileUpload", "GenericChart", "Images" and "App". The
            /// nested Settings, Master and DiagnosisProcedure classes hold the rest.
            /// </summary>
            public static class Common
            {
                /// <summary>
                /// The underscores in the middle and last segments are part of the literals and of
                /// the value as written.
                /// </summary>
                public static string[] SAVE_RECORDMODIFIED_USERDETAIL = [ServiceModule.Common.ToString(), "RecordModified_UserDetail", "Save_RecordModified_UserDetail"];

                public static string[] GET_USERDETAILBY_USERIDANDRECORDID = [ServiceModule.Common.ToString(), "RecordModified_UserDetail", "GetUserDetailByUserIDandRecordID"];

                public static string[] DELETED_LOCKRECORDS = [ServiceModule.Common.ToString(), "RecordModified_UserDetail", "DeletedLockRecords"];

                public static string[] SEND_EMAILER = [ServiceModule.Common.ToString(), "Email", "SendEmailer"];

                /// <summary>
                /// The value ends in "GetSystemFolder"; go by the literal, not the field name. The
                /// entries through CONTENT_DOWNLOAD_MARGE_PDF_REPORT share the "ContentDownload"
                /// middle segment.
                /// </summary>
                public static string[] CONTENT_DOWNLOAD = [ServiceModule.Common.ToString(), "ContentDownload", "GetSystemFolder"];

                public static string[] GET_DIRECTORY_FOLDER = [ServiceModule.Common.ToString(), "ContentDownload", "GetDirectoryFolder"];

                public static string[] GET_ALLFilePath = [ServiceModule.Common.ToString(), "ContentDownload", "GetAllFilePath"];

                public static string[] AUDIT_LOG_CONTENT_DOWNLOAD = [ServiceModule.Common.ToString(), "ContentDownload", "GetAuditlogFile"];
                public static string[] SYSTEM_FILE_CONTENT_DOWNLOAD = [ServiceModule.Common.ToString(), "ContentDownload", "GetSystemFile"];
                public static string[] CONTENT_DOWNLOAD_FILES = [ServiceModule.Common.ToString(), "ContentDownload", "DownloadFiles"];
                public static string[] CONTENT_DOWNLOAD_SIGN_PDF_REPORT = [ServiceModule.Common.ToString(), "ContentDownload", "DownloadSignPdfReport"];
                public static string[] CONTENT_DOWNLOAD_RESEARCH_EXCEL_FILE = [ServiceModule.Common.ToString(), "ContentDownload", "DownloadResearchExcelFile"];
                public static string[] CONTENT_DOWNLOAD_ANESTHETIC_DRUG_QUICK_CALCULATOR = [ServiceModule.Common.ToString(), "ContentDownload", "DownloadAnestheticDrugQuickCalculator"];
                public static string[] CONTENT_DOWNLOAD_MARGE_PDF_REPORT = [ServiceModule.Common.ToString(), "ContentDownload", "DownloadMargePdfReport"];

                /// <summary>
                /// The value's last segment is "UploadMultiple"; this and UPLOAD_EXCEL_FILE are the
                /// only "FileUpload" entries.
                /// </summary>
                public static string[] UPLOAD_FILES = [ServiceModule.Common.ToString(), "FileUpload", "UploadMultiple"];
                public static string[] UPLOAD_EXCEL_FILE = [ServiceModule.Common.ToString(), "FileUpload", "UploadExcelFile"];

                /// <summary>
                /// This, ADDED_LOG_APP and UPLOAD_PATIENT_REPORT_WORD share the "GenericChart"
                /// middle segment with ServiceRouteData.Common.Report.
                /// </summary>
                public static string[] UPLOAD_PATIENT_REPORT = [ServiceModule.Common.ToString(), "GenericChart", "UploadPatientReport"];

                public static string[] ADDED_LOG_APP = [ServiceModule.Common.ToString(), "GenericChart", "AddedLog"];
                public static string[] UPLOAD_PATIENT_REPORT_WORD = [ServiceModule.Common.ToString(), "GenericChart", "UploadPatientReportWord"];

                public static string[] GET_IMAGE = [ServiceModule.Common.ToString(), "Images", "Get"];




                /// <summary>
                /// The only entry with the "App" middle segment.
                /// </summary>
                public static string[] CHECK_FOR_UPDATE = [ServiceModule.Common.ToString(), "App", "CheckForUpdate"];

                /// <summary>
                /// Every entry uses the Common text and the "Settings" middle segment.
                /// ServiceRouteData.Common.Settings is a different class, so code outside must give
                /// the full path to pick one.
                /// </summary>
                public static class Settings
                {
                    public static string[] GET_SETTINGS = [ServiceModule.Common.ToString(), "Settings", "GetSettings"];

                    public static string[] SAVE_PRACTICE_CONFIGURATION = [ServiceModule.Common.ToString(), "Settings", "SavePracticeConfiguration"];

                    public static string[] MOVED_EXCEL_FILE = [ServiceModule.Common.ToString(), "Settings", "MovedExcelFile"];

                    /// <summary>
                    /// The value ends in "Get_TemplateState", whatever the Update in the field name
                    /// says; the literal is what readers receive.
                    /// </summary>
                    public static string[] UPDATE_TEMPLATE_STATE = [ServiceModule.Common.ToString(), "Settings", "Get_TemplateState"];

                    public static string[] GET_LOCKSETTING_BYNAME = [ServiceModule.Common.ToString(), "Settings", "GetLockSettingByName"];

                    public static string[] GET_ALL_LOCK_SETTING = [ServiceModule.Common.ToString(), "Settings", "GetAllLockSetting"];

                    /// <summary>
                    /// The value ends in "GetUnlockRecord"; as elsewhere, the literal and not the
                    /// field name decides the value.
                    /// </summary>
                    public static string[] UPDATE_LOCK_SETTING = [ServiceModule.Common.ToString(), "Settings", "GetUnlockRecord"];

                    public static string[] GET_SYSTEM_SETTINGS = [ServiceModule.Common.ToString(), "Settings", "GetSystemSettings"];

                    public static string[] GET_PRACTICE_SETTINGS = [ServiceModule.Common.ToString(), "Settings", "GetPracticeSettings"];

                    public static string[] GET_PRACTICE_SUBSCRIPTION = [ServiceModule.Common.ToString(), "Settings", "GetPracticeSubscription"];

                    public static string[] UPDATE_SUBSCRIPTION = [ServiceModule.Common.ToString(), "Settings", "UpdateSubscription"];

                    public static string[] INCREASE_FREETRIAL = [ServiceModule.Common.ToString(), "Settings", "IncreaseFreeTrial"];

                    public static string[] UN_SUBSCRIBE_PRACTICE = [ServiceModule.Common.ToString(), "Settings", "UnsubscribePractice"];

                    public static string[] AUTO_LOCK_SERVICE = [ServiceModule.Common.ToString(), "Settings", "AutoLockService"];

                    public static string[] GET_NOTETEMPLATESTITLE_BY_NOTETEMPLATESTYPEID = [ServiceModule.Common.ToString(), "Settings", "GetNoteTemplateTitle_TemplateTyoeID"];

                    public static string[] GET_NOTETEMPLATE_BY_ID = [ServiceModule.Common.ToString(), "Settings", "GetNoteTemplateById"];

                    public static string[] SAVE_NOTE_TEMPLATES = [ServiceModule.Common.ToString(), "Settings", "SaveNoteTemplates"];

                    public static string[] REMOVED_DATA = [ServiceModule.Common.ToString(), "Settings", "RemovedData"];


                }
                /// <summary>
                /// Common-module triples under the "Master" middle segment; Portal.Admin.Master
                /// uses the same middle segment but the Admin text, so no triple here equals one
                /// there.
                /// </summary>
                public static class Master
                {
                    public static string[] GET_MASTERITMS_DDL = [ServiceModule.Common.ToString(), "Master", "GetMasterItmsDDL"];

                    public static string[] GET_MASTERITMS_WITH_CODE_DDL = [ServiceModule.Common.ToString(), "Master", "GetMasterItmsWithCodeDDL"];

                    public static string[] GET_MASTERCOUNTRY_DDL = [ServiceModule.Common.ToString(), "Master", "GetMasterCountryDDL"];

                    public static string[] GET_MASTERSTATE_BY_COUNTRY_DDL = [ServiceModule.Common.ToString(), "Master", "GetMasterStateByCountryDDL"];

                    public static string[] GET_DDL_BY_TABLENAME = [ServiceModule.Common.ToString(), "Master", "GetDDLByTableName"];

                    public static string[] GET_IMPORTTYPE_DDL = [ServiceModule.Common.ToString(), "Master", "GetImportTypeDDL"];

                    public static string[] GET_CLIENT_DDL = [ServiceModule.Common.ToString(), "Master", "GetClientDDL"];
                    public static string[] GET_MASTER_CHARTTYPE_DDL = [ServiceModule.Common.ToString(), "Master", "GetMasterChartTypeDDL"];
                    public static string[] GET_CRI_DROPDOWN = [ServiceModule.Common.ToString(), "Master", "GetCRIDropdown"];
                    public static string[] GET_ANESTHETIST_DROPDOWN = [ServiceModule.Common.ToString(), "Master", "GetAnesthetistDropdown"];
                    public static string[] GET_ROLES_FOR_PRACTICEUSERS = [ServiceModule.Common.ToString(), "Master", "GetRolesForPracticeUsers"];



                }
                /// <summary>
                /// Six Common-module triples under "DiagnosisProcedure".
                /// App.Chart.GET_BONESOFT_DIAGNOSISPROCEDURE is separate, carrying the Charts text
                /// and the "BoneSoftTissueChart" middle segment.
                /// </summary>
                public static class DiagnosisProcedure
                {
                    public static string[] SEARCH_DIAGNOSIS_PROCEDURE_BYCHARTTYPE = [ServiceModule.Common.ToString(), "DiagnosisProcedure", "SearchDiagnosisProcedureGetByChartType"];

                    public static string[] GET_DIAGNOSIS_PROCEDURE_COLOR_DETAILS = [ServiceModule.Common.ToString(), "DiagnosisProcedure", "GetDiagnosisProcedureColorDetails"];

                    public static string[] GET_COMMAN_DIAGNOSIS_PROCEDURE_COLOR_DETAILS = [ServiceModule.Common.ToString(), "DiagnosisProcedure", "GetCommanDiagnosisProcedureColorDetails"];

                    public static string[] GETBY_CHARTTYPE_CATEGORY = [ServiceModule.Common.ToString(), "DiagnosisProcedure", "GetByChartTypeCategory"];

                    public static string[] SAVE_MASTER_DIAGNOSISPROCEDURE = [ServiceModule.Common.ToString(), "DiagnosisProcedure", "SaveMasterDiagnosisProcedure"];

                    public static string[] DELETE_MASTER_DIAGNOSISPROCEDURE = [ServiceModule.Common.ToString(), "DiagnosisProcedure", "DeleteMasterDiagnosisProcedure"];
                }
            }

            /// <summary>
            /// Both entries carry the Common module text and the "Installation" middle segment;
            /// nothing here imposes an order between install and uninstall.
            /// </summary>
            public static class Installation
            {
                public static string[] APP_INSTALL = [ServiceModule.Common.ToString(), "Installation", "Install"];
                public static string[] APP_UNINSTALL = [ServiceModule.Common.ToString(), "Installation", "Uninstall"];
            }

            /// <summary>
            /// Four Common-module triples under "ImportData". The last two pair a save of login
            /// details with a read by user id, but nothing in this class ties them together.
            /// </summary>
            public static class ImportData
            {
                public static string[] GENERIC_IMPORT = [ServiceModule.Common.ToString(), "ImportData", "GenericImport"];

                public static string[] SEND_EMAIL_WITH_IMPORTDATA = [ServiceModule.Common.ToString(), "ImportData", "SendEmailWithImportData"];

                public static string[] SAVE_IMPROMED_LOGINDETAILS = [ServiceModule.Common.ToString(), "ImportData", "SaveImproMedLoginDetails"];

                public static string[] GET_IMPROMED_LOGINDETAILS_BY_USERID = [ServiceModule.Common.ToString(), "ImportData", "GetLoginDetailsByUserId"];
            }
        }
    }
}
