using System;
using System.Linq;

namespace EVVETIA.Objects.Constants
{
    /// <summary>
    /// Backend service_module reflected as enum
    /// For updating screen_role_permission upon addition of a new navigational controller
    /// </summary>
    public enum ServiceModule
    {
        /// <summary>
        /// Values follow declaration order (Admin = 1 through ReferringVetPractice = 12), so add
        /// new modules at the end; inserting one would shift every value after it.
        /// </summary>
        None = 0,
        Admin,
        Client,
        Doctor,
        User,
        Patient,
        Charts,
        Common,
        Notes,
        ScreenRolePermission,
        Support,
        AuditLog,
        ReferringVetPractice
    }

    /// <summary>
    /// backend roles reflected as an enum, USED FOR Authorization purposes
    /// </summary>
    public enum UserRole
    {
        /// <summary>
        /// Each role is a distinct power of two, so roles can be combined bitwise and still read
        /// back, e.g. PracAdmin | PracVet = 6.
        /// </summary>
        None = 0,
        SysAdmin = 1,
        PracAdmin = 2,
        PracVet = 4,
        VetTech = 8,
        RefVet = 16,
        Client = 32,
        Receptionist = 64,
        PracticeManager = 128,
        /// <summary>
        /// A client's agent; like Client, offered a password reset in My Account.
        /// </summary>
        Agent = 256,
        /// <summary>
        /// The names the medical history reads the client, referring vet and practice vet roles under.
        /// </summary>
        ClientAdmin = Client,
        Veteran = RefVet,
        Practitioner = PracVet
    }

    /// <summary>
    /// backend role permission levels reflected as an enum
    /// </summary>
    public enum RolePermission
    {
        NoAccess = 0,
        /// <summary>
        /// Implicit values: AllRecords = 1, RelatedRecords = 2.
        /// </summary>
        AllRecords,
        RelatedRecords
    }

    ///<summary>
    /// Source of request identified as enum
    ///</summary>
    public enum SourceIdenfifier
    {
        /// <summary>
        /// Portal is 0, so an unassigned value reads as Portal, not None; None is 3.
        /// </summary>
        Portal = 0,
        App,
        Public,
        None,
        win,
        Local,
        NOVAX,
        API,
        ORGANIZATION_WEB,
        SErpApp,
        SErpPublic,
        internalApi,
        WIN,
        WINFORM,
        EVVETIA_WIN,
        EVVETIA_Win_App,
        APP,
        Application,
        APIServices,
        AppId,
        DESKTOP,
        Dental,
        Desktop,
        EVVETIA,
        EVVETIA_APP,
        NONE,
        Patient,
        Proxy,
        ServiceClient,
        WPF,
        Win,
        Wpf,
        AuthorizationServer,
        Self,
        ApiCare,
        AnimalDentalChart,
        Admin,
        DesktopApp,
        FileHandler,
        Native,
        Landing,
        PHP,
        Angular,
        SERVICE,
        DesktopApplication,
        WebAPIClient,
        ReferringVet,
        Web,
        View,
        Chart,
        Bone_STD,
        Unknown,
        PatientModel,
        POST,
        MANAGEMENT,
        /// <summary>
        /// Names the medical history and medical record screens send their calls under.
        /// </summary>
        Narrative,
        CURRENT_API,
        PMS,
        LOCAL,
        ADCAPIConsumer,
        AdminApi,
        MvcApp,
        ALL,
        Caseload,
        DOWNLOAD,
        UnAuth,
        PatientDischargeSummary,
        FROM_BILLER,
        EVVETIAWin,
        AppAuth,
        APPWPF,
        WEB
    }

    /// <summary>
    /// Feline or Canine enumeration for a patient
    /// </summary>
    public enum SpeciesType
    {
        /// <summary>
        /// No member is 0, so default(SpeciesType) matches no named species.
        /// </summary>
        Canine = 1,
        Feline = 2
    }

    /// <summary>
    /// Sex types of a patient
    /// </summary>
    public enum Sex
    {
        Male = 1,
        Female = 2,
        Male_Neutered = 3,
        Female_Spayed = 4
    }

    /// <summary>
    /// Responses from all proxies
    /// </summary>
    public enum ResponseProxyStatus
    {
        /// <summary>
        /// Numbers are fixed explicitly, so reordering members keeps each code stable.
        /// </summary>
        Fail = 0,
        Success = 1,
        PatientInUse = 2,
        Exception = 3,
        InvalidInput = 4,
        EmailInUse = 5,
        RecordExist = 6,
        VetInUse = 7,
        ClientInUse = 8,
        PracticeDeleted = 9,
        PracticeSuspended = 10,
        PracticeRevoked = 11,
        InvalidRegistrationKey = 12,
        SubscriptionExpired = 13,
        NonAssociatedPatient = 14,
        ProspectPracticeExists = 15,
        PracticeExists = 16,
        UserInUse = 17,
        AbbreviationInUse = 18,
        AbbreviationExist = 19,
        PracticeSubDomainExists = 20,
        NewerVersionAvailable = 21,
        ErroredData = 22,
        ImportSheetCorrupted = 23,
        ImportSuccessWithErroredData = 24,
        ImportColumnCountMismatch = 25,
        ImportColumnNameMismatch = 26,
        ImportSheetNotFound = 27,
        ImportSheetReadFailure = 28,
        ImportDBReadFailure = 29,
        ImportSourceDataEmpty = 30,
        ExcelImportNotAllowed = 31,
        RemoteExecutionNotAllowed = 32,
        Error = 33,
        Created = 34,
        Failed = 35,
        NONE = 36,
        SUCCESS = 37,
        True = 38,
        Undefined = 39,
        Unknown = 40,
        ValidationFailed = 41,
        DB_CompleteFailure = 42,
        InternalError = 43,
        Referenced_Deleted = 44,
        Referenced_Active = 45,
        SaveNotDone = 46,
        EmailAlreadyExist = 47,
        SaveDone = 48,
        BUSINESS_ERROR = 49,
        SUCCESSFUL = 50,
        NO_RECORD = 51,
        FAILED = 52,
        NoContent = 53,
        Expcetion = 54,
        OK = 55,
        ConnectionSuccess = 56,
        inValidDatabase = 57,
        Invalid = 58,
        NotFound = 59,
        ImportPetsFailed = 60,
        ImportPetsPetFailed = 61,
        ImportColumnMisMatch = 62,
        ImportfailedwithValidations = 63,
        PatientPetsDvmClientFailed = 64,
        inValidDataFolder = 65,
        inValidDataFormat = 66,
        inValidSheet = 67,
        DBError = 68,
        StatusSuccess = 69,
        StatusError = 70,
        StatusUnknow = 71,
        StatusInvalid = 72,
        StatusNoFound = 73,
        Exist = 74,
        InUse = 75,
        Deleted = 76,
        Ok = 77,
        ExceptionFailure = 78,
        InvalidRequest = 79,
        /// <summary>
        /// Answers the medical history and medical record screens read (each its own number, so its name parses back).
        /// </summary>
        DoNotHavePermission = 80,
        InvalidModel = 81,
        UnAuthorize = 82,
        NoPermissionForOtherOD = 83,
        EXCEPTION = 84,
        INVALID_DATA = 85,
        NO_CONTENT = 86,
        PERMISSION_DENIED = 87,
        NoPermission = 88,
        BadRequest = 89,
        UPDATE_SUCCESS = 90,
        INSERT_SUCCESS = 91,
        ERROR = 92,
        DELETE_SUCCESS = 93,
        RESTORE_SUCCESS = 94,
        ValidationErrors = 95,
        ServerError = 96,
        NoRecordsFound = 97
    }

    /// <summary>
    /// Temperature Units of Measurments
    /// </summary>
    public enum TempUOM
    {
        Celcius = 423,
        Farenheit = 424,
    }

    /// <summary>
    /// Weight Units of Measurements
    /// </summary>
    public enum WeightUOM
    {
        kg = 345,
        lbs = 346,
    }

    /// <summary>
    /// Sedation requested/perfomed to a patient during surgical procedure identified as Enum
    /// </summary>
    public enum Sedation 
    {
        /// <summary>
        /// None is 1, not 0, and each level is a separate bit, e.g. M1 | M3 = 10; a value of 0
        /// matches no named member.
        /// </summary>
        None = 1,
        M1 = 2,
        M2 = 4,
        M3 = 8
    }

    /// <summary>
    /// days of the week as per .net convention
    /// </summary>
    public enum WeekDays
    {
        /// <summary>
        /// Values match System.DayOfWeek, so casting between the two keeps the same day.
        /// </summary>
        Sunday = 0,
        Monday = 1,
        Tuesday = 2,
        Wednesday = 3,
        Thursday = 4,
        Friday = 5,
        Saturday = 6
    }

    /// <summary>
    /// Weeks per month identifier
    /// </summary>
    public enum WeekType
    {
        /// <summary>
        /// Last is its own value, separate from Fourth, so a month with only four matching weekdays
        /// still has a last one.
        /// </summary>
        First = 0,
        Second = 1,
        Third = 2,
        Fourth = 3,
        Last = 4,
    }

    /// <summary>
    /// types of discount for subscription.
    /// </summary>
    public enum SubscriptionCouponType
    {
        //for asigning flat discount value 
        Amount = 1,

        //for asigning flat discount percentage 
        Percentage = 2,
    }
}

namespace EVVETIA.Objects.Proxies.Common
{
    /// <summary>
    /// Place Holders whose fixed values are predefined
    /// </summary>
    public enum ExplicitPlaceHolder
    {
        /// <summary>
        /// Each placeholder has an explicit number, so reordering does not change its value.
        /// </summary>
        PortalAddress = 0,
        PracticeName = 1,
        DownloadsPageLink = 2,
        RegistrationDateTime = 3,
        ClientWelcomeEmailText = 4,
        ReferringVetWelcomeEmailTex = 5,
        PracticeID = 6,
        Title = 7,
        LastName = 8,
        NewRemoteUserListHtml = 9,
        Telephonenumber = 10,
    }
}
