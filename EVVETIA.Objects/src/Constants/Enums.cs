namespace EVVETIA.Objects.Constants
{
    /// <summary>
    /// To provide auth status
    /// </summary>
    public enum AuthStatus
    {
        /// <summary>
        /// Login Success.
        /// </summary>
        Active = 0,
        /// <summary>
        /// Inactive Login
        /// </summary>
        Inactive = 1,
        /// <summary>
        /// Practice Suspended.
        /// </summary>
        PracticeSuspended = 2,
        /// <summary>
        /// Subscription Expired.
        /// </summary>
        SubscriptionExpired = 3,
        /// <summary>
        /// Unauthorized Application Access.
        /// </summary>
        UnauthorizedAppAccess = 4,
        /// <summary>
        /// Newer Version Available.
        /// </summary>
        NewerVersionAvailable = 5,
        /// <summary>
        /// The names sign-in and the main window read the web API's answer under; each has the
        /// value of the status it stands for (the stand-in's seed.json "authStatus").
        /// </summary>
        Success = Active,
        Authenticated = Active,
        Suspended = PracticeSuspended,
        Expired = SubscriptionExpired,
        NotAllowed = UnauthorizedAppAccess,
        InvalidAppVersion = NewerVersionAvailable,
        /// <summary>
        /// No user has this e-mail address and password.
        /// </summary>
        DoesNotExist = 6
    }

    /// <summary>
    /// To provide the list of Client Types
    /// </summary>
    public enum ClientType
    {
        /// <summary>
        /// Windows Client.
        /// </summary>
        Windows = 0,
        /// <summary>
        /// Web Client.
        /// </summary>
        Web = 1
    }

    /// <summary>
    /// To provide the list of email templates
    /// </summary>
    public enum Emailers
    {
        /// <summary>
        /// None
        /// </summary>
        None = 0,
        /// <summary>
        /// Forgot Password
        /// </summary>
        ForgotPassword = 1,
        /// <summary>
        /// Reset Password
        /// </summary>
        ResetPassword = 2,
        /// <summary>
        /// Welcome Client
        /// </summary>
        WelcomeClient = 3,
        /// <summary>
        /// Welcome Referring Vet
        /// </summary>
        WelcomeReferringVet = 4,
        /// <summary>
        /// Welcome User
        /// </summary>
        WelcomeUser = 5,
        /// <summary>
        /// Practice Approval
        /// </summary>
        PracticeApproval = 6,
        /// <summary>
        /// Practice Registration
        /// </summary>
        PracticeRegistration = 7,
        /// <summary>
        /// System Error
        /// </summary>
        SystemError = 8,
        /// <summary>
        /// Impromed Data Import
        /// </summary>
        ImpromedDataImport = 9,

        /// <summary>
        /// Values from 10 up carry no doc comments. Explicit numbers keep each template's integer
        /// fixed even if members are reordered.
        /// </summary>
        WelcomeRemoteUser = 10,

        /// <summary>
        /// Template for a remote user password reset.
        /// </summary>
        RemoteUserResetPassword = 11,

        /// <summary>
        /// Template for a requested change in the remote user count.
        /// </summary>
        RemoteUserCountUpdateRequested = 12,

        /// <summary>
        /// Template sent at the end of a free trial.
        /// </summary>
        EndOfFreeTrial = 13,

        /// <summary>
        /// Last template value. A new template needs the next unused number; reusing one would make
        /// two templates share an integer.
        /// </summary>
        NoticeUploadFilesofMedicalRecord = 14
    }

    /// <summary>
    /// Practice Term
    /// </summary>
    public enum PracticeTerm
    {
        /// <summary>
        /// Unknown
        /// </summary>
        None = -1,
        /// <summary>
        /// Trial
        /// </summary>
        Trial = 0,
        /// <summary>
        /// Monthly
        /// </summary>
        Monthly = 1,
        /// <summary>
        /// Quarterly
        /// </summary>
        Quarterly = 2,
        /// <summary>
        /// Annual
        /// </summary>
        Annual = 3
    }

    /// <summary>
    /// To provide the list of practice types
    /// </summary>
    public enum PracticeType
    {
        /// <summary>
        /// Unknown
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Teaching Hospital
        /// </summary>
        TeachingHospital = 1,
        /// <summary>
        /// General Practice
        /// </summary>
        GeneralPractice = 2,
        /// <summary>
        /// Dental Practice
        /// </summary>
        DentalPractice = 3
    }

    /// <summary>
    /// To provide the application practice key type list
    /// </summary>
    public enum PracticeKeyType
    {
        /// <summary>
        /// Practice ID
        /// </summary>
        PracticeID = 0,
        /// <summary>
        /// Installation ID
        /// </summary>
        InstallationID = 1,
        /// <summary>
        /// Remote server key: file addresses carry this key in place of the installation ID
        /// </summary>
        RemoteServerKey = 2,
        /// <summary>
        /// The names the sign-in window sets the key type under.
        /// </summary>
        Practice = PracticeID,
        Installation = InstallationID
    }

    /// <summary>
    /// To provide the list of recurrence types
    /// </summary>
    public enum RecurrencePatternType
    {
        /// <summary>
        /// Daily
        /// </summary>
        Daily = 0,
        /// <summary>
        /// Weekly
        /// </summary>
        Weekly = 1,
        /// <summary>
        /// Monthly
        /// </summary>
        Monthly = 2
    }

    /// <summary>
    /// To provide the list of recurrence range types
    /// </summary>
    public enum RecurrenceRangeType
    {
        /// <summary>
        /// End After
        /// </summary>
        EndAfter = 0,
        /// <summary>
        /// End by
        /// </summary>
        EndBy = 1
    }

    /// <summary>
    /// To provide the list of daily repeat types
    /// </summary>
    public enum RecurrenceDailyRepeatType
    {
        /// <summary>
        /// Daily
        /// </summary>
        Daily = 0,
        /// <summary>
        /// WeekDay
        /// </summary>
        WeekDay = 1,
    }

    /// <summary>
    /// To provide the list of monthly repeat types
    /// </summary>
    public enum RecurrenceMonthlyRepeatType
    {
        /// <summary>
        /// Days
        /// </summary>
        Days = 0,
        /// <summary>
        /// Day of Week
        /// </summary>
        DayOfWeek = 1
    }

    /// <summary>
    /// To provide the list of appointment importance
    /// </summary>
    public enum AppointmentImportance
    {
        /// <summary>
        /// Low
        /// </summary>
        Low = 0,
        /// <summary>
        /// Normal
        /// </summary>
        Normal = 1,
        /// <summary>
        /// High
        /// </summary>
        High = 2
    }

    /// <summary>
    /// To provide the list of execution modes
    /// </summary>
    public enum ExecutionMode
    {
        /// <summary>
        /// Executed in debug mode
        /// </summary>
        Debug = 0,
        /// <summary>
        /// Executed in release mode
        /// </summary>
        Release = 1
    }

    /// <summary>
    /// To provide the list of executed sources
    /// </summary>
    public enum ExecutionSource
    {
        /// <summary>
        /// Executed from Application
        /// </summary>
        App = 0,
        /// <summary>
        /// Executed from API
        /// </summary>
        API = 1
    }

    /// <summary>
    /// To provide the list of artifact chart actual observation labels
    /// </summary>
    public enum LabelStatus
    {
        /// <summary>
        /// None
        /// </summary>
        None = 0,
        /// <summary>
        /// Active
        /// </summary>
        Active = 1,
        /// <summary>
        /// InActive
        /// </summary>
        Inactive = 2,
        /// <summary>
        /// Warning
        /// </summary>
        Warning = 3
    }

    /// <summary>
    /// To provide the list of chart types
    /// </summary>
    public enum ChartType
    {
        /// <summary>
        /// None
        /// </summary>
        None = 0,
        /// <summary>
        /// Bone &amp; Soft Tissue Chart
        /// </summary>
        BoneSoftTissueChart = 1,
        /// <summary>
        /// Dental Chart
        /// </summary>
        DentalChart = 2,
        /// <summary>
        /// Occlusal Dental Chart
        /// </summary>
        OcclusalDentalChart = 3,
        /// <summary>
        /// Anaesthetic Monitoring Chart
        /// </summary>
        AnaestheticMonitoringChart = 4,
        /// <summary>
        /// Bone &amp; Soft Tissue Chart Summary
        /// </summary>
        BoneSoftTissueChartSummary = 5,
        /// <summary>
        /// Dental Chart Summary
        /// </summary>
        DentalChartSummary = 6,
        /// <summary>
        /// Annotated Client Education
        /// </summary>
        AnnotatedClientEducation = 7,
        /// <summary>
        /// Medical Records Report
        /// </summary>
        MedicalRecordsReport = 8,
        /// <summary>
        /// Audit Log
        /// </summary>
        AuditLog = 9,
        /// <summary>
        /// Medical History
        /// </summary>
        MedicalHistory = 99,
        AdmissionConsentformReport = 100,
        AnestheticMonitoringChart,
        AnnotatedClientEducationChart,
        AuditLogChart,
        BonAndSoftTissueGraph,
        BonAndSoftTissueSummaryGraph,
        Dental,
        DentalChartAudit,
        DentalCharts,
        DentalSummaryChart,
        Generic,
        MediProcessReport,
        MedicalRecord,
        OccusalDentalChart,
        PatientCharts,
        Teeth,
        Occlusal,
        PatientDentalChart,
        PerioDental,
        dentalChart,
        Dental_Chart,
        /// <summary>
        /// Report and file kinds the medical history and medical record screens name (each its own number, as the name is sent as text).
        /// </summary>
        Note,
        Tooth,
        DentalSummary,
        ClientEducation,
        Surgical,
        BSTSummary,
        OcclusalTooth,
        Anesthetic,
        CaseSummaryReport,
        ToothChart,
        ToothChartSummary,
        PlanOfCareForm,
        BoneTissueChart,
        BoneandSoftTissueChartSummary,
        ChartHistory,
        CASE_SUMMARY,
        DischargeSummary
    }

    /// <summary>
    /// To provide the list of note types
    /// </summary>
    public enum NoteType
    {
        /// <summary>
        /// None
        /// </summary>
        None = 0,
        /// <summary>
        /// Contact Us
        /// </summary>
        ContactUs = 1,
        /// <summary>
        /// Appointment
        /// </summary>
        Appointment = 2,
        /// <summary>
        /// Body Weight
        /// </summary>
        BodyWeight = 3,
        /// <summary>
        /// Consultation
        /// </summary>
        Consultation = 4,
        /// <summary>
        /// Re-Check
        /// </summary>
        Recheck = 5,
        /// <summary>
        /// Medical History
        /// </summary>
        MedicalHistory = 6,
        /// <summary>
        /// Annotated Client Education
        /// </summary>
        AnnotatedClientEducation = 7,
        /// <summary>
        /// Anesthetic Chart
        /// </summary>
        AnestheticChart = 8,
        /// <summary>
        /// Dental Chart
        /// </summary>
        DentalChart = 9,
        /// <summary>
        /// Practice
        /// </summary>
        Practice = 10,
        /// <summary>
        /// Bone &amp; Soft Tissue Chart
        /// </summary>
        BoneSoftTissueChart = 11,
        /// <summary>
        /// Master Problem List
        /// </summary>
        MasterProblemList = 12,
        /// <summary>
        /// Hospital Flowsheet and Notes
        /// </summary>
        HospitalFlowsheetandNotes = 13,
        /// <summary>
        /// Case Summary
        /// </summary>
        CaseSummary = 14,
        /// <summary>
        /// Occlusal Dental Chart
        /// </summary>
        OcclusalDentalChart = 15,
        /// <summary>
        /// Anaesthetic Monitoring Chart
        /// </summary>
        AnestheticMonitoringChart = 16,
        /// <summary>
        /// Dental Summary Chart
        /// </summary>
        DentalSummaryChart = 17,
        /// <summary>
        /// Bone and Soft Tissue Summary Chart
        /// </summary>
        BoneandSoftTissueSummaryChart = 18,
        /// <summary>
        /// Admission &amp; Consent Form
        /// </summary>
        AdmissionAndConsentForm = 19,
        /// <summary>
        /// Home Care
        /// </summary>
        HomeCare = 20,
        /// <summary>
        /// Medical Records Report
        /// </summary>
        MedicalRecordsReport = 99,

        /// <summary>
        /// NoteType values jump past the contiguous range: 99, then 999, then 1001 and up. New
        /// members must avoid these numbers as well as 0 to 20.
        /// </summary>
        PatientImagesViewing = 999,

        /// <summary>
        /// Starts the 1001+ block of entity-level types.
        /// </summary>
        Client = 1001,

        /// <summary>
        /// Entity-level type for patients.
        /// </summary>
        Patient = 1002,

        /// <summary>
        /// Entity-level type for referring vets.
        /// </summary>
        ReferringVet = 1003,

        /// <summary>
        /// Highest value in this enum.
        /// </summary>
        DischargeSummary = 1004,
        AnnotatedClientEducationChart = 1005,
        AnnotatedMedicalCharts,
        BoneSoftTissue,
        BoneSoftTissueChartSummary,
        DischargeNotes,
        HospitalFlowsheet,
        NotesFile,
        Occlusal,
        /// <summary>
        /// Notes imported with the clients and patients of another practice system.
        /// </summary>
        Notes,
        TreatmentNote,
        Chart,
        /// <summary>
        /// Record kinds the medical history and medical record screens name (each its own number, as some are shown by name).
        /// </summary>
        SOAP,
        Diagnostics,
        ConsentForm,
        BoneandSoftTissueChart,
        Admission_Form,
        Consent_Form,
        ToothDentalChart,
        Discharge_Summary,
        Hospital_Flowsheet_and_Notes,
        Master_Problem_List,
        Bone_Soft_Tissue_Chart,
        Anesthetic_Monitoring_Chart,
        CaseSummaryVeterinarian
    }

    /// <summary>
    /// To provide the list of other details type
    /// </summary>
    public enum OtherDetailType
    {
        /// <summary>
        /// Furcation Exposure
        /// </summary>
        FurcationExposure = 0,
        /// <summary>
        /// Mobility
        /// </summary>
        Mobility = 1,
        /// <summary>
        /// Gingivitis Index
        /// </summary>
        GingivitisIndex = 2,
        /// <summary>
        /// Periodontal Disease
        /// </summary>
        PeriodontalDisease = 3,
        /// <summary>
        /// Gingival bleeding index
        /// </summary>
        Gingivalbleedingindex = 4,
        /// <summary>
        /// Diagnosis
        /// </summary>
        Diagnosis = 5,
        /// <summary>
        /// Procedure
        /// </summary>
        Procedure = 6,
        /// <summary>
        /// AttachmentLoss
        /// </summary>
        AttachmentLoss = 7,
    }

    /// <summary>
    /// To provide the list of different import types
    /// </summary>
    public enum ImportType
    {
        /// <summary>
        /// None
        /// </summary>
        None = 0,
        /// <summary>
        /// Avimark
        /// </summary>
        Avimark = 1,
        /// <summary>
        /// Cornerstone
        /// </summary>
        Cornerstone = 2,
        /// <summary>
        /// Impromed
        /// </summary>
        Impromed = 3,
        /// <summary>
        /// Excel sheet
        /// </summary>
        Excel = 4,
        /// <summary>
        /// QuickBooks
        /// </summary>
        QuickBooks = 5
    }

    /// <summary>
    /// To provide the list of diagnosis types
    /// </summary>
    public enum DiagnosisProcedureType
    {
        /// <summary>
        /// Diagnosis
        /// </summary>
        Diagnosis = 0,
        /// <summary>
        /// Procedure
        /// </summary>
        Procedure = 1
    }

    /// <summary>
    /// To provide the list of PAL/PPD types
    /// </summary>
    public enum PALPPDType
    {
        /// <summary>
        /// Mesial
        /// </summary>
        Mesial = 0,
        /// <summary>
        /// Buccal
        /// </summary>
        Buccal = 1,
        /// <summary>
        /// Distal
        /// </summary>
        Distal = 2,
        /// <summary>
        /// Palatal
        /// </summary>
        Palatal = 3,
        /// <summary>
        /// lingual
        /// </summary>
        lingual = 4,
        /// <summary>
        /// Broots
        /// </summary>
        Broots = 5,
        NORMAL,
        Caries,
        CVP
    }

    /// <summary>
    /// To Provide Background Service Types
    /// </summary>
    public enum BackgroundServiceType
    {
        /// <summary>
        /// None
        /// </summary>
        None = 0,
        /// <summary>
        /// Dental Chart
        /// </summary>
        DentalChart = 1
    }
    /// <summary>
    /// To provide the list of dose UOMs
    /// </summary>
    public enum DoseUOM { mg = 392, ug = 393, ml = 433 }

    /// <summary>
    /// To Provide MasterTypes
    /// </summary>
    public enum MasterType
    {
        /// <summary>
        /// Explicit 1-based values; 0 is not a member, so default(MasterType) is not a named value.
        /// Spellings such as PeriodondalDisease, AsaCetegory and TemplateTegs are the member names;
        /// renaming them changes the text that Enum.ToString and Enum.Parse produce and accept.
        /// </summary>
        Species = 1,
        /// <summary>
        /// Master data category value 2.
        /// </summary>
        StateCatBreed = 2,
        /// <summary>
        /// Master data category value 3.
        /// </summary>
        DogBreed = 3,
        /// <summary>
        /// Master data category value 4.
        /// </summary>
        Colour = 4,
        /// <summary>
        /// Master data category value 5.
        /// </summary>
        WeightUOM = 5,
        /// <summary>
        /// Master data category value 6.
        /// </summary>
        ContactUs = 6,
        /// <summary>
        /// Master data category value 7.
        /// </summary>
        AppointmentType = 7,
        /// <summary>
        /// Master data category value 8.
        /// </summary>
        Currency = 8,
        /// <summary>
        /// Master data category value 9.
        /// </summary>
        DiagnosisCategory = 9,
        /// <summary>
        /// Master data category value 10.
        /// </summary>
        ProcedureCategory = 10,
        /// <summary>
        /// Master data category value 11.
        /// </summary>
        Inhalant = 11,
        /// <summary>
        /// Master data category value 12.
        /// </summary>
        Circuit = 12,
        /// <summary>
        /// Master data category value 13.
        /// </summary>
        CRI = 13,
        /// <summary>
        /// Master data category value 14.
        /// </summary>
        CatheterLocation =14,
        /// <summary>
        /// Same name as the DoseUOM enum but a different thing: this is category number 15, while
        /// the DoseUOM enum holds individual unit values.
        /// </summary>
        DoseUOM = 15,
        /// <summary>
        /// Master data category value 16.
        /// </summary>
        PlaqueIndex = 16,
        /// <summary>
        /// Master data category value 17.
        /// </summary>
        CalculusIndex = 17,
        /// <summary>
        /// Master data category value 18.
        /// </summary>
        FurcationExposure = 18,
        /// <summary>
        /// Master data category value 19.
        /// </summary>
        Mobility = 19,
        /// <summary>
        /// Master data category value 20.
        /// </summary>
        GingivitisIndex = 20,
        /// <summary>
        /// Master data category value 21.
        /// </summary>
        PeriodondalDisease = 21,
        /// <summary>
        /// Master data category value 22. Its members appear in DentitionType.
        /// </summary>
        Dentition = 22,
        /// <summary>
        /// Master data category value 23.
        /// </summary>
        PremedicationRoute = 23,
        /// <summary>
        /// Master data category value 24.
        /// </summary>
        TemperatureUOM = 24,
        /// <summary>
        /// Master data category value 25.
        /// </summary>
        ToothColor = 25,
        /// <summary>
        /// Master data category value 26.
        /// </summary>
        InductionRoute = 26,
        /// <summary>
        /// Master data category value 27.
        /// </summary>
        AsaCetegory = 27,
        /// <summary>
        /// Last category value. A trailing comma is allowed in C# enums.
        /// </summary>
        TemplateTegs = 28,
    }

    /// <summary>
    /// Members carry fixed, non-contiguous integer values. 0 is not a member, so an uninitialised
    /// field holds an unnamed value.
    /// </summary>
    public enum IVCatheterLocation
    {
        /// <summary>
        /// Four members declared on one line with explicit values 388 to 391. Keep these numbers
        /// unchanged when editing.
        /// </summary>
        LF = 388,RF=389,LH=390,RH=391
    }

    /// <summary>
    /// Values start at 1, so default(BreedType) is 0 and is not named.
    /// </summary>
    public enum BreedType
    {
        /// <summary>
        /// Values 1 to 4, in the listed order.
        /// </summary>
        Hospital=1,City=2,State=3,Country=4

    }

    /// <summary>
    /// Values start at 1; 0 has no name.
    /// </summary>
    public enum AnestheticChartDetailType
    {
        /// <summary>
        /// Detail type 1.
        /// </summary>
        Premedication = 1,
        /// <summary>
        /// Detail type 2.
        /// </summary>
        Induction = 2,
    }

    /// <summary>
    /// None=0 makes the default value explicit, meaning no recognised extension.
    /// </summary>
    public enum FileExtns
    {
        /// <summary>
        /// Default for an unset value.
        /// </summary>
        None=0,
        /// <summary>
        /// Extension value 1.
        /// </summary>
        Xls=1,
        /// <summary>
        /// Extension value 2.
        /// </summary>
        Xlsx=2,
        /// <summary>
        /// Extension value 3.
        /// </summary>
        Csv=3,
        /// <summary>
        /// Extension value 4.
        /// </summary>
        Pdf=4,
        /// <summary>
        /// Lower-case names, so a file extension read with a case-sensitive parse ("xls", "xlsx")
        /// finds the same values as Xls and Xlsx.
        /// </summary>
        xls=Xls,
        xlsx=Xlsx
    }

    /// <summary>
    /// Explicit non-contiguous values. Other (441) and TechnicianAppointment (466) sit outside the
    /// 350 to 357 run. 0 is not a member.
    /// </summary>
    public enum AppointmentType
    {
        /// <summary>
        /// Start of the 350 to 357 run.
        /// </summary>
        Consultation = 350,
        /// <summary>
        /// Value 351.
        /// </summary>
        ConsultAndProcedure = 351,
        /// <summary>
        /// Value 352.
        /// </summary>
        Procedure = 352,
        /// <summary>
        /// Value 353.
        /// </summary>
        Recheck = 353,
        /// <summary>
        /// Value 354.
        /// </summary>
        PhoneOwner = 354,
        /// <summary>
        /// Value 355.
        /// </summary>
        EmailOwner = 355,
        /// <summary>
        /// Value 356.
        /// </summary>
        PhoneRefVet = 356,
        /// <summary>
        /// Value 357.
        /// </summary>
        EmailRefVet = 357,
        /// <summary>
        /// Value 466, outside the main run.
        /// </summary>
        TechnicianAppointment=466,
        /// <summary>
        /// Declared last but numerically between the others; member order does not affect the
        /// values.
        /// </summary>
        Other=441
    }

    /// <summary>
    /// Two fixed values, 418 and 419. 0 is not a member.
    /// </summary>
    public enum DentitionType
    {
        /// <summary>
        /// Value 418.
        /// </summary>
        Permanent = 418,
        /// <summary>
        /// Value 419.
        /// </summary>
        Deciduous =419,
        All
    }

    /// <summary>
    /// No explicit values, so the members get 0 to 3 in declaration order. Inserting or reordering
    /// members shifts every later number.
    /// </summary>
    public enum ActionType
    {
        /// <summary>
        /// Gets 0, which is also default(ActionType).
        /// </summary>
        None,
        /// <summary>
        /// Gets 1.
        /// </summary>
        Added,
        /// <summary>
        /// Gets 2.
        /// </summary>
        Changed, 
        /// <summary>
        /// Gets 3.
        /// </summary>
        Deleted,
        Add = Added,
        Create = Added,
        Created = Added,
        Insert = Added,
        New = Added,
        Update = Changed,
        /// <summary>
        /// The name the medical history's delete audit entry uses.
        /// </summary>
        Removed = Deleted
    }

    /// <summary>
    /// To provide the list of report templates
    /// </summary>
    public enum ReportTemplate
    {
        /// <summary>
        /// Explicit values 0 to 6. ChartBaseTemplate2 is a distinct member with its own value, 6,
        /// not an alias of value 0.
        /// </summary>
        ChartBaseTemplate = 0,
        /// <summary>
        /// Value 1.
        /// </summary>
        ChartChildNotesListTemplate = 1,
        /// <summary>
        /// Value 2.
        /// </summary>
        ChartChildNotesListRowTemplate = 2,
        /// <summary>
        /// Value 3.
        /// </summary>
        ChartChildImageListTemplate = 3,
        /// <summary>
        /// Value 4.
        /// </summary>
        ChartChildImageListRowTemplate = 4,
        /// <summary>
        /// Value 5.
        /// </summary>
        HospitalFlowsheetBaseTemplate = 5,
        /// <summary>
        /// Value 6, the highest. A new template should take 7.
        /// </summary>
        ChartBaseTemplate2 = 6
    }
} 
