namespace EVVETIA.Objects.Constants
{
    /// <summary>
    /// To provide the list of HTTP Headers
    /// </summary>
    public sealed class HeaderKey
    {
        /// <summary>
        /// Client Type
        /// </summary>
        public const string CLIENT_TYPE = "hkCt";
        /// <summary>
        /// Installation ID
        /// </summary>
        public const string INSTALLATION_ID = "hkIId";
        /// <summary>
        /// Master Practice ID
        /// </summary>
        public const string MASTER_PRACTICE_ID = "hkIPrId";
        /// <summary>
        /// Sub-Domain
        /// </summary>
        public const string SUB_DOMAIN = "hkD";
        /// <summary>
        /// Patient ID
        /// </summary>
        public const string PATIENT_ID = "hkPid";
        /// <summary>
        /// Chart Type
        /// </summary>
        public const string CHART_TYPE = "hkChT";
        /// <summary>
        /// Chart ID
        /// </summary>
        public const string CHART_ID = "hkChId";


        /// <summary>
        /// Audit Log ID
        /// </summary>
        public const string AUDIT_LOG_ID = "hkAuId";

        /// <summary>
        /// Attachment File(s) flag
        /// </summary>
        public const string IS_ATTACHMENT_EXIST = "hkiae";

        /// <summary>
        /// PDF Sign Date
        /// </summary>
        public const string PDF_SIGN_DATE = "hkpsd";

        /// <summary>
        /// PDF Signature By
        /// </summary>
        public const string PDF_SIGNATURE_BY = "hkpsb";

        /// <summary>
        /// Time Zone ID
        /// </summary>
        public const string TIME_ZNE_ID = "hktzi";
    }

    /// <summary>
    /// To provide the list of cache keys
    /// </summary>
    public sealed class SessionKey
    {
        /// <summary>
        /// Cached Global Config
        /// </summary>
        public const string GLOBAL_CACHE_CONFIG = "skGlobalCache";
        /// <summary>
        /// Sub Domain
        /// </summary>
        public const string SUB_DOMAIN = "skSubDomain";

        /// <summary>
        /// Application practice key type
        /// </summary>
        public const string APP_PRACTICE_KEY_TYPE = "skAppPrKey";

        /// <summary>
        /// Time Zone ID
        /// </summary>
        public const string TIME_ZNE_ID = "skTimeZoneID";
    }

    /// <summary>
    /// To provide the list of Temp data keys
    /// </summary>
    public sealed class TempDataKey
    {
        /// <summary>
        /// Data object
        /// </summary>
        public const string DATA = "tdData";
        /// <summary>
        /// JSON Response
        /// </summary>
        public const string RESPONSE = "tdResponse";
        /// <summary>
        /// Show the unapproved practices
        /// </summary>
        public const string SHOW_UNAPPROVED = "tdShowUnapproved";
        /// <summary>
        /// For selected practice id
        /// </summary>
        public const string SELECTED_PRACTICE_ID = "tdPracID";
        /// <summary>
        /// For selected practice name
        /// </summary>
        public const string SELECTED_PRACTICE_NAME = "tdPracName";
    }

    /// <summary>
    /// Groups the user-facing message texts by area. All members are const, so each string is
    /// copied into every assembly that uses it. A changed text reaches callers only after they are
    /// rebuilt.
    /// </summary>
    public sealed class Messages
    {
        /// <summary>
        /// Fallback text for a failed request. It has no placeholders, so it can be shown as it is.
        /// </summary>
        public const string GENERIC_ERROR = "An error occurred while processing your request. Please try again.";
        /// <summary>
        /// Not a full sentence: it ends with "in use by " and a trailing space, so the caller must
        /// append who holds the record. The embedded \n is a hard line break in the shown text.
        /// </summary>
        public const string RECORD_IN_USE = "This record is currently\n in use by ";

        /// <summary>
        /// Messages for the administration side: practices, subscriptions, support entries and user
        /// listing.
        /// </summary>
        public static class Admin
        {
            /// <summary>
            /// Practice registration and lifecycle messages. Entries with {0} etc. are composite
            /// format strings. The number of arguments passed must cover every placeholder, or
            /// formatting throws a FormatException.
            /// </summary>
            public static class Practice
            {
                /// <summary>
                /// Contains &lt;br&gt; tags. It only renders as intended where the text is output
                /// as raw HTML; a plain-text or encoded display would show the tags literally.
                /// </summary>
                public const string PROSPECT_ADDED_SUCCESS = "Thank you for submitting your registration request. <br><br>Upon confirmation of your veterinary license, your registration will be approved. <br><br>You will then receive an e-mail with login credentials to download and install the EVVETIA application.";
                /// <summary>
                /// {0} is the practice name. Literal double quotes are escaped with \" so the name
                /// appears quoted.
                /// </summary>
                public const string PROSPECT_ALREADY_SUBMITTED = "The request for Practice \"{0}\" has already been submitted.";
                /// <summary>
                /// {0} is the requested practice name.
                /// </summary>
                public const string PROSPECT_EXISTS = "The requested Practice \"{0}\" already exists.";
                /// <summary>
                /// {0} is the practice name.
                /// </summary>
                public const string EXISTS = "Practice \"{0}\" already exists.";
                /// <summary>
                /// {0} is the subdomain that is already taken.
                /// </summary>
                public const string SUBDOMAIN_EXISTS = "Practice with subdomain \"{0}\" already exists.";
                /// <summary>
                /// {0} is the e-mail address already registered.
                /// </summary>
                public const string ADMIN_EMAIL_IN_USE = "E-mail Address \"{0}\" is already registered. Please try again.";
                /// <summary>
                /// {0} is the practice name.
                /// </summary>
                public const string EDIT_SUCCESS = "Practice \"{0}\" updated successfully.";
                /// <summary>
                /// Needs three arguments: {0} practice name, {1} the link target placed in the href
                /// attribute, {2} the link text. Passing only two throws a FormatException. It must
                /// be rendered as raw HTML for the anchor to work.
                /// </summary>
                public const string PRACTICE_APPROVE_SUCCESS = "Practice \"{0}\" with Licensing Body link <a href=\"{1}\" target=\"_blank\">{2}</a> approved successfully.";
                /// <summary>
                /// {0} is the practice name.
                /// </summary>
                public const string SUSPEND_SUCCESS = "Practice \"{0}\" suspended successfully.";
                /// <summary>
                /// {0} is the practice name.
                /// </summary>
                public const string DELETED_SUCCESS = "Practice \"{0}\" deleted successfully.";
                /// <summary>
                /// No placeholders; shown as is.
                /// </summary>
                public const string PRACTICE_LICENSE_PWD_RESET_SUCCESS = "License password reset request generated successfully.";
                /// <summary>
                /// No placeholders; shown as is.
                /// </summary>
                public const string PRACTICE_UPDATE_REMOTE_USERS_COUNT_SUCCESS = "No of active remote licenses updated successfully.";
                /// <summary>
                /// {0} is the practice name.
                /// </summary>
                public const string UNSUSPEND_SUCCESS = "Practice \"{0}\" un-suspended successfully.";
                /// <summary>
                /// Plural-neutral wording "(s)", so one text serves one or many subscriptions.
                /// </summary>
                public const string DATE_EXTEND_SUCCESS = "Subscription(s) extended successfully.";
            }

            /// <summary>
            /// Messages for subscription rate maintenance.
            /// </summary>
            public static class Subscription
            {
                /// <summary>
                /// No placeholders; shown as is.
                /// </summary>
                public const string ADD_RATE_SUCCESS = "Subscription rate saved successfully.";
            }

            /// <summary>
            /// Messages for support entries.
            /// </summary>
            public static class Support
            {
                /// <summary>
                /// {0} identifies the support entry by whatever the caller passes.
                /// </summary>
                public const string DELETED_SUCCESS = "Support \"{0}\" deleted successfully.";
            }

            /// <summary>
            /// Messages shown when users of a practice cannot be listed.
            /// </summary>
            public static class User
            {
                /// <summary>
                /// {0} is the practice name. Used when listing is refused because the practice is
                /// suspended.
                /// </summary>
                public const string PRACTICE_SUSPENDED = "User(s) cannot be listed as practice \"{0}\" is suspended.";
                /// <summary>
                /// {0} is the practice name. Used when listing is refused because the practice is
                /// deleted.
                /// </summary>
                public const string PRACTICE_DELETED = "User(s) cannot be listed as practice \"{0}\" is deleted.";
            }
        }

        /// <summary>
        /// Messages for the application side, one nested class per entity. Equal texts under
        /// different classes are separate constants, so editing one does not change the other.
        /// </summary>
        public static class App
        {
            /// <summary>
            /// Client deletion messages.
            /// </summary>
            public static class Client
            {
                /// <summary>
                /// Shown after a client delete succeeds.
                /// </summary>
                public const string DELETE_SUCCESS = "Client deleted.";
                /// <summary>
                /// Shown when a delete is refused because the client still has patients. The \n
                /// splits the text into two lines.
                /// </summary>
                public const string IN_USE = "Cannot delete this Client.\n Note all existing Patients of the Client must be deleted or assigned to a different Client first.";
            }

            /// <summary>
            /// Messages shared by several application screens.
            /// </summary>
            public static class Common
            {
                /// <summary>
                /// Same wording as RefVet.EMAIL_IN_USE, but a separate constant.
                /// </summary>
                public const string EMAIL_IS_IN_US = "This e-mail address is in use.\n Please enter another address.";
            }

            /// <summary>
            /// Dental chart deletion messages.
            /// </summary>
            public static class DentalChart
            {
                /// <summary>
                /// Shown after a dental chart delete succeeds.
                /// </summary>
                public const string DELETE_SUCCESS = "Dental chart deleted.";
                /// <summary>
                /// Starts in lower case with no subject, so the caller must prefix it with who is
                /// acting. Shown as is, it reads as a fragment.
                /// </summary>
                public const string NON_ASSOCIATED_PATIENT = "does not have permission to delete the dental chart of a non-associated Patient.";
            }

            /// <summary>
            /// Messages for diagnosis and procedure abbreviations.
            /// </summary>
            public static class DiagnosisProcedure
            {
                /// <summary>
                /// Shown after an abbreviation delete succeeds.
                /// </summary>
                public const string DELETE_SUCCESS = "Abbreviation deleted.";
            }

            /// <summary>
            /// Vet deletion messages.
            /// </summary>
            public static class Doctor
            {
                /// <summary>
                /// Shown after a vet delete succeeds.
                /// </summary>
                public const string DELETE_SUCCESS = "Vet deleted.";
                /// <summary>
                /// Same wording as RefVet.IN_USE, but a separate constant.
                /// </summary>
                public const string IN_USE = "This Referring Vet is assigned to a Patient and\n cannot be deleted.";
            }

            /// <summary>
            /// Consultation note messages.
            /// </summary>
            public static class Notes
            {
                /// <summary>
                /// Shown after a delete in this area.
                /// </summary>
                public const string DELETE_SUCCESS = "Client deleted.";
                /// <summary>
                /// Like the dental chart variant, this starts without a subject, so the caller must
                /// prefix who is acting.
                /// </summary>
                public const string NON_ASSOCIATED_PATIENT = "does not have permission to delete the consultation of a non-associated Patient.";
            }

            /// <summary>
            /// Patient deletion messages.
            /// </summary>
            public static class Patient
            {
                /// <summary>
                /// Shown after a patient delete succeeds.
                /// </summary>
                public const string DELETE_SUCCESS = "Patient deleted.";
                /// <summary>
                /// Shown when a delete is refused because medical history remains. The \n gives a
                /// two-line display.
                /// </summary>
                public const string IN_USE = "Cannot delete this Patient with a Medical History.\n Delete all of the Medical History,then retry deleting this Patient.";
            }

            /// <summary>
            /// Referring vet messages.
            /// </summary>
            public static class RefVet
            {
                /// <summary>
                /// Shown after a referring vet delete succeeds.
                /// </summary>
                public const string DELETE_SUCCESS = "Reffering Vet deleted.";
                /// <summary>
                /// Shown when a referring vet still assigned to a patient cannot be deleted.
                /// </summary>
                public const string IN_USE = "This Referring Vet is assigned to a Patient and\n cannot be deleted.";
                /// <summary>
                /// Shown when a referring vet's e-mail address is already taken.
                /// </summary>
                public const string EMAIL_IN_USE = "This e-mail address is in use.\n Please enter another address.";
            }

            /// <summary>
            /// Application user deletion messages.
            /// </summary>
            public static class User
            {
                /// <summary>
                /// Shown after a user delete succeeds.
                /// </summary>
                public const string DELETE_SUCCESS = "User deleted.";
                /// <summary>
                /// Shown when a user delete is refused.
                /// </summary>
                public const string IN_USE = "This user is in use and cannot be deleted.";
            }
        }

        /// <summary>
        /// Login and password messages. NEWER_VERSION_AVAILABLE needs {0} as the download link and
        /// must be rendered as HTML for the anchor to work.
        /// </summary>
        public static class User
        {
            /// <summary>
            /// Message to display when authentication fails
            /// </summary>
            public const string AUTH_FAILED = "The E-mail Address or Password you entered do not match.\n Please try again.";
            /// <summary>
            /// Message to display when sub-domain does not have valid practice
            /// </summary>
            public const string UNAUTHORIZED_ACCESS = "You are not authorized to access this application.\n Please contact the Administrator.";
            /// <summary>
            /// Message to display when a newer version is available
            /// </summary>
            public const string NEWER_VERSION_AVAILABLE = "A new version is available, please download it from <a href=\"{0}\">here</a>.";
            /// <summary>
            /// Message to display when the login has been successful but the practice is suspended for later payment.
            /// </summary>
            public const string PRACTICE_SUSPENDED = "Your practice is suspended.\n Please contact support@vetcharting.example.";
            /// <summary>
            /// Message to display when the login has been successful but the subscription is expired.
            /// </summary>
            public const string SUBSCRIPTION_EXPIRED = "Your subscription is expired.\n Please contact support@vetcharting.example.";

            /// <summary>
            /// Message to display password reset user does not exist.
            /// </summary>
            public const string PWD_CHANGED_INVALID_USER = "E-mail Address is not valid.\n Please try again.";
            /// <summary>
            /// Message to display password reset successfully.
            /// </summary>
            public const string PWD_CHANGED = "Your password has been reset.\n Please check your e-mail.";

            /// <summary>
            /// Shown when a client account tries to log in through the Windows application. It
            /// pairs with ClientType.Windows.
            /// </summary>
            public const string CLIENT_LOGIN_NOT_ALLOW = "Clients may not use the Windows application.";
        }
    }

    /// <summary>
    /// To provide a list of regular expressions
    /// </summary>
    public sealed class RegularExpressions
    {
        /// <summary>
        /// To provide a email address regular expression
        /// </summary>
        public const string EMAIL_ADDRESS = @"^([a-zA-Z0-9_\.\-])+\@(([a-zA-Z0-9\-])+\.)+([a-zA-Z0-9]{2,4})+$";
        /// <summary>
        /// To provide an optional two digit number regular expression
        /// </summary>
        public const string TWO_DIGIT_NUMBER_OPTIONAL = @"^(([1-9]{1})([0-9]{0,1}))|(|[0]{1})$";
        /// <summary>
        /// To provide a two digit number regular expression
        /// </summary>
        public const string TWO_DIGIT_NUMBER = @"^([1-9]{1})([0-9]{0,1})$";
        /// <summary>
        /// To provide a three digit number regular expression
        /// </summary>
        public const string THRE_DIGIT_NUMBER = @"^([1-9]{1})([0-9]{0,2})$";
        /// <summary>
        /// To provide a five digit number with two decimal places regular expression
        /// </summary>
        public const string FIVE_DIGIT_NUMBER_WITH_2_DECIMAL_PLACES = @"^-?(0|[1-9]\d{0,4})([\.]\d{1,2})?$";
        /// <summary>
        /// To provide a registration key regular expression
        /// </summary>
        public const string REGISTRATION_KEY = @"^([a-zA-Z0-9]{4})\-([a-zA-Z0-9]{4})\-([a-zA-Z0-9]{4})$";
        /// <summary>
        /// To provide a PracticeName regular expression
        /// </summary>
        public const string PRACTICE_NAME = @"^([A-Za-z0-9' ]+)$";
        /// <summary>
        /// To provide a subscription stripe coupon code regular expression
        /// </summary>
        public const string SUBSCRIPTION_COUPON_CODE = @"^([A-Za-z0-9' ]+)$";
        /// <summary>
        /// To provide a SubDomain regular expression
        /// </summary>
        public const string SUB_DOMAIN = @"^([A-Za-z0-9\-]+)$";
        /// <summary>
        /// To provide a smtp host name regular expression
        /// </summary>
        public const string SMTP_HOST_NAME = @"^([A-Za-z0-9]+)([A-Za-z0-9\-\.]*)$";
        /// <summary>
        /// To provide a URL regular expression
        /// </summary>
        public const string URL = @"(http|https)://([\w-]+\.)+[\w-]+(/[\w- ./?%&=]*)?";
        /// <summary>
        /// To provide a email sender's reserved variable
        /// </summary>
        public const string RESERVED_EMAIL_VARIABLES_MATCH = @"(\[)(?<CONFIGURABLE_VARIABLE>.*?)(_!RESERVED!_\])";

        /// <summary>
        /// To provide a number regular expression
        /// </summary>
        public const string NUMBER = @"^[1-9]{1}[0-9]{0,3}$";

        /// <summary>
        /// Maximum 80 character regular expression
        /// </summary>
        public const string Length80 = @"^[\s\S]{0,80}$";

        /// <summary>
        /// Maximum 1024 character regular expression
        /// </summary>
        public const string Length1024 = @"^[\s\S]{0,1024}$";

        /// <summary>
        /// To provide a MM-DD-YYYY hyphen separated date regular expression
        /// </summary>
        public const string MM_DD_YYYY_HYPHEN_SEPARATED = @"^([0]{0,1}[1-9]|1[012])-([1-9]|([012][0-9])|(3[01]))-(\d\d\d\d)$";
        /// <summary>
        /// To provide a MM-DD-YY hyphen separated date regular expression
        /// </summary>
        public const string MM_DD_YY_HYPHEN_SEPARATED = @"^([0]{0,1}[1-9]|1[012])-([1-9]|([012][0-9])|(3[01]))-(\d\d)$";
        /// <summary>
        /// To provide a MM-DD-YYYY slash separated date regular expression
        /// </summary>
        public const string MM_DD_YYYY_SLASH_SEPARATED = @"^([0]{0,1}[1-9]|1[012])\/([1-9]|([012][0-9])|(3[01]))\/(\d\d\d\d)$";
        /// <summary>
        /// To provide a MM-DD-YY slash separated date regular expression
        /// </summary>
        public const string MM_DD_YY_SLASH_SEPARATED = @"^([0]{0,1}[1-9]|1[012])\/([1-9]|([012][0-9])|(3[01]))\/(\d\d)$";

        /// <summary>
        /// To provide a MM-DD-YYYY regular expression to match
        /// </summary>
        public const string MM_DD_YYYY_MATCH = @"^(?<MONTH_VALUE>.*?)-(?<DAY_VALUE>.*?)-(?<YEAR_VALUE>.*?)$";

        /// <summary>
        /// To provide a MM-DD-YYYY hyphen parse to match
        /// </summary>
        public const string MM_DD_YYYY_HYPHEN_PARSE_MATCH = "MM-dd-yyyy";
        /// <summary>
        /// To provide a DD-MM-YYYY hyphen parse to match
        /// </summary>
        public const string DD_MM_YYYY_HYPHEN_PARSE_MATCH = "dd-MM-yyyy";
        /// <summary>
        /// To provide a MM-DD-YYYY slash parse to match
        /// </summary>
        public const string MM_DD_YYYY_SLASH_PARSE_MATCH = "MM/dd/yyyy";
        /// <summary>
        /// To provide a DD-MM-YYYY slash parse to match
        /// </summary>
        public const string DD_MM_YYYY_SLASH_PARSE_MATCH = "dd/MM/yyyy";

        /// <summary>
        /// To provide a M-DD-YYYY hyphen parse to match
        /// </summary>
        public const string M_DD_YYYY_HYPHEN_PARSE_MATCH = "M-dd-yyyy";
        /// <summary>
        /// To provide a M-D-YYYY hyphen parse to match
        /// </summary>
        public const string M_D_YYYY_HYPHEN_PARSE_MATCH = "M-d-yyyy";
        /// <summary>
        /// To provide a M-DD-YYYY slash parse to match
        /// </summary>
        public const string M_DD_YYYY_SLASH_PARSE_MATCH = "M/dd/yyyy";
        /// <summary>
        /// To provide a M-D-YYYY slash parse to match
        /// </summary>
        public const string M_D_YYYY_SLASH_PARSE_MATCH = "M/d/yyyy";

        /// <summary>
        /// To provide a MM-D-YYYY hyphen parse to match
        /// </summary>
        public const string MM_D_YYYY_HYPHEN_PARSE_MATCH = "MM-d-yyyy";
        /// <summary>
        /// To provide a MM-D-YYYY slash parse to match
        /// </summary>
        public const string MM_D_YYYY_SLASH_PARSE_MATCH = "MM/d/yyyy";

        /// <summary>
        /// To provide a MM-DD-YY hyphen parse to match
        /// </summary>
        public const string MM_DD_YY_HYPHEN_PARSE_MATCH = "MM-dd-yy";
        /// <summary>
        /// To provide a MM-DD-YY slash parse to match
        /// </summary>
        public const string MM_DD_YY_SLASH_PARSE_MATCH = "MM/dd/yy";

        /// <summary>
        /// To provide a M-DD-YY hyphen parse to match
        /// </summary>
        public const string M_DD_YY_HYPHEN_PARSE_MATCH = "M-dd-yy";
        /// <summary>
        /// To provide a M-DD-YY slash parse to match
        /// </summary>
        public const string M_DD_YY_SLASH_PARSE_MATCH = "M/dd/yy";
        /// <summary>
        /// To provide a M-D-YY slash parse to match
        /// </summary>
        public const string M_D_YY_SLASH_PARSE_MATCH = "M/d/yy";

        /// <summary>
        /// To provide a MM-D-YY hyphen parse to match
        /// </summary>
        public const string MM_D_YY_HYPHEN_PARSE_MATCH = "MM-d-yy";
        /// <summary>
        /// To provide a M-D-YY hyphen parse to match
        /// </summary>
        public const string M_D_YY_HYPHEN_PARSE_MATCH = "M-d-yy";
        /// <summary>
        /// To provide a MM-D-YY slash parse to match
        /// </summary>
        public const string MM_D_YY_SLASH_PARSE_MATCH = "MM/d/yy";


        /// <summary>
        /// To provide a YYYY-MM-DD slash parse to match
        /// </summary>
        public const string YYYY_MM_DD_SLASH_PARSE_MATCH = "yyyy/MM/dd";
        /// <summary>
        /// To provide a YYYY-MM-DD hyphen parse to match
        /// </summary>
        public const string YYYY_MM_DD_HYPHEN_PARSE_MATCH = "yyyy-MM-dd";

        /// <summary>
        /// To provide a M-DD-YY Time Meridian slash parse to match
        /// </summary>
        public const string M_dd_yy_SLASH_PARSE_MATCH = "M/dd/yy h:mm:ss tt";
        /// <summary>
        /// To provide a M-DD-YYYY Time Meridian slash parse to match
        /// </summary>
        public const string M_dd_yyyy_SLASH_PARSE_MATCH = "M/dd/yyyy h:mm:ss tt";
        /// <summary>
        /// To provide a M-D-YYYY Time Meridian slash parse to match
        /// </summary>
        public const string M_d_yyyy_SLASH_PARSE_MATCH = "M/d/yyyy h:mm:ss tt";
        /// <summary>
        /// To provide a D-M-YYYY Time Meridian slash parse to match
        /// </summary>
        public const string d_M_yyyy_SLASH_PARSE_MATCH = "d/M/yyyy h:mm:ss tt";
        /// <summary>
        /// To provide a D-MM-YYYY Time Meridian slash parse to match
        /// </summary>
        public const string d_MM_yyyy_SLASH_PARSE_MATCH = "d/MM/yyyy h:mm:ss tt";
        /// <summary>
        /// To provide a D-MM-YY Time Meridian slash parse to match
        /// </summary>
        public const string d_MM_yy_SLASH_PARSE_MATCH = "d/MM/yy h:mm:ss tt";
        /// <summary>
        /// To provide a DD-MMM-YY Time Meridian hyphen parse to match
        /// </summary>
        public const string DD_MMM_YY_H_MM_SS_TT_HYPHEN_PARSE_MATCH = "dd-MMM-yy h:mm:ss tt";
        /// <summary>
        /// To provide a DD-MMM-YYYY Time Meridian hyphen parse to match
        /// </summary>
        public const string DD_MMM_YYYY_H_MM_SS_TT_HYPHEN_PARSE_MATCH = "dd-MMM-yyyy h:mm:ss tt";
        /// <summary>
        /// To provide a DD-MMM-YY Time Meridian slash parse to match
        /// </summary>
        public const string DD_MMM_YY_H_MM_SS_TT_SLASH_PARSE_MATCH = "dd/MMM/yy h:mm:ss tt";
        /// <summary>
        /// To provide a DD-MMM-YYYY Time Meridian slash parse to match
        /// </summary>
        public const string DD_MMM_YYYY_H_MM_SS_TT_SLASH_PARSE_MATCH = "dd/MMM/yyyy h:mm:ss tt";

        /// <summary>
        /// To provide a YYYY-MM-DD Time Meridian hyphen parse to match
        /// </summary>
        public const string YYYY_MM_DD_H_MM_SS_TT_HYPHEN_PARSE_MATCH = "yyyy-MM-dd h:mm:ss tt";
        /// <summary>
        /// To provide a YYYY-MM-DD Time Meridian slash parse to match
        /// </summary>
        public const string YYYY_MM_DD_H_MM_SS_TT_SLASH_PARSE_MATCH = "yyyy/MM/dd h:mm:ss tt";

        /// <summary>
        /// To provide a YY-MM-DD Time Meridian hyphen parse to match
        /// </summary>
        public const string YY_MM_DD_H_MM_SS_TT_HYPHEN_PARSE_MATCH = "yy-MM-dd h:mm:ss tt";
        /// <summary>
        /// To provide a YY-MM-DD Time Meridian slash parse to match
        /// </summary>
        public const string YY_MM_DD_H_MM_SS_TT_SLASH_PARSE_MATCH = "yy/MM/dd h:mm:ss tt";

        /// <summary>
        /// To provide a D-M-YY Time Meridian slash parse to match
        /// </summary>
        public const string D_M_YY_H_MM_SS_TT_SLASH_PARSE_MATCH = "d/M/yy h:mm:ss tt";

        /// <summary>
        /// To provide a MM-DD-YYYY Time Meridian slash parse to match
        /// </summary>
        public const string MM_DD_YYYY_H_MM_SS_TT_SLASH_PARSE_MATCH = "MM/dd/yyyy h:mm:ss tt";
        /// <summary>
        /// To provide a MM-DD-YY Time Meridian slash parse to match
        /// </summary>
        public const string MM_DD_YY_H_MM_SS_TT_SLASH_PARSE_MATCH = "MM/dd/yy h:mm:ss tt";
        /// <summary>
        /// To provide a MM-DD-YYYY Time Meridian hyphen parse to match
        /// </summary>
        public const string MM_DD_YYYY_H_MM_SS_TT_HYPHEN_PARSE_MATCH = "MM-dd-yyyy h:mm:ss tt";
        /// <summary>
        /// To provide a MM-DD-YY Time Meridian hyphen parse to match
        /// </summary>
        public const string MM_DD_YY_H_MM_SS_TT_HYPHEN_PARSE_MATCH = "MM-dd-yy h:mm:ss tt";
    }

    /// <summary>
    /// To provide a list of validation messages
    /// </summary>
    public sealed class ValidationMessages
    {
        /// <summary>
        /// Message to display when password is empty
        /// </summary>
        public const string PASSWORD_REQUIRED = "Please enter Password.";
        /// <summary>
        /// Message to display when confirmation password is empty
        /// </summary>
        public const string CONFIRM_PASSWORD_REQUIRED = "Please confirm your Password.";
        /// <summary>
        /// Message to display when password and confirm password not matching
        /// </summary>
        public const string CONFIRM_PASSWORD = "Your Passwords do not match.";
        /// <summary>
        /// Message to display when email is empty
        /// </summary>
        public const string EMAIL_ADDRESS_REQUIRED = "Please enter E-mail Address.";
        /// <summary>
        /// Message to display when an email address is invalid
        /// </summary>
        public const string EMAIL_ADDRESS_INVALID = "Please enter an e-mail address.";
        /// <summary>
        /// Message to display when an practice name is null
        /// </summary>
        public const string PRACTICE_NAME_REQUIRED = "Please enter Practice Name.";
        /// <summary>
        /// Message to display when an practice is invalid
        /// </summary>
        public const string PRACTICE_NAME_INVALID = "Practice Name may be alphanumeric.";
        /// <summary>
        /// Message to display when a subscription stripe coupon code is null
        /// </summary>
        public const string SUBSCRIPTION_COUPON_CODE_REQUIRED = "Coupon Code is required.";
        /// <summary>
        /// Message to display when a subscription stripe coupon code is invalid
        /// </summary>
        public const string SUBSCRIPTION_COUPON_CODE_INVALID = "Coupon Code should be alphanumeric.";
        /// <summary>
        /// Message to display when a subscription stripe coupon code length is greater than max
        /// </summary>
        public const string SUBSCRIPTION_COUPON_CODE_MAX_LEN = "Coupon Code cannot be longer than 50 characters.";
        /// <summary>
        /// Message to display when a subscription stripe coupon description is null
        /// </summary>
        public const string SUBSCRIPTION_COUPON_DESCRIPTION_REQUIRED = "Coupon Description is required.";
        /// <summary>
        /// Message to display when a subscription stripe coupon description length is greater than max
        /// </summary>
        public const string SUBSCRIPTION_COUPON_DESCRIPTION_MAX_LEN = "Coupon Description cannot be longer than 100 characters.";
        /// <summary>
        /// Message to display when a subscription stripe coupon start date is null
        /// </summary>
        public const string SUBSCRIPTION_COUPON_START_DATE_REQUIRED = "Coupon Start Date is required.";
        /// <summary>
        /// Message to display when a subscription stripe coupon end date is null
        /// </summary>
        public const string SUBSCRIPTION_COUPON_END_DATE_REQUIRED = "Coupon End Date is required.";
        /// <summary>
        /// Message to display when a subscription stripe coupon amount is not provided
        /// </summary>
        public const string SUBSCRIPTION_COUPON_AMOUNT_REQUIRED = "Coupon Amount/Percentage is required.";
        /// <summary>
        /// Message to display when a subscription stripe coupon amount is invalid
        /// </summary>
        public const string SUBSCRIPTION_COUPON_AMOUNT_INVALID = "Coupon Amount should be a valid number with max 5-digits or contain 2-decimal places.";
        /// <summary>
        /// Message to display when a practice contact title is null
        /// </summary>
        public const string CONTACT_TITLE_REQUIRED = "Please select Title.";
        /// <summary>
        /// Message to display when other contact title is not specified
        /// </summary>
        public const string CONTACT_TITLE_OTHER_REQUIRED = "Please enter Other Title.";
        /// <summary>
        /// Message to display when a practice contact first name is null
        /// </summary>
        public const string CONTACT_FIRST_NAME_REQUIRED = "Please enter the First Name..";
        /// <summary>
        /// Message to display when a practice contact last name is null
        /// </summary>
        public const string CONTACT_LAST_NAME_REQUIRED = "Please enter the Last Name..";

        /// <summary>
        /// Message to display when a sub-domain is invalid
        /// </summary>
        public const string SUB_DOMAIN_INVALID = "Subdomain should be an alphanumeric value, could contain hyphen (-).";
        /// <summary>
        /// Message to display when address is empty
        /// </summary>
        public const string ADDRESS1_REQUIRED = "Please enter Address1.";
        /// <summary>
        /// Message to display when city is empty
        /// </summary>
        public const string CITY_REQUIRED = "Please enter City.";
        /// <summary>
        /// Message to display when country is empty
        /// </summary>
        public const string COUNTRY_REQUIRED = "Please select Country.";
        /// <summary>
        /// Message to display when state is empty
        /// </summary>
        public const string STATE_REQUIRED = "Please select State.";
        /// <summary>
        /// Message to display when other country is empty
        /// </summary>
        public const string OTHER_COUNTRY_REQUIRED = "Please enter Country.";
        /// <summary>
        /// Message to display when other state is empty
        /// </summary>
        public const string OTHER_STATE_REQUIRED = "Please enter State.";
        /// <summary>
        /// Message to display when zip is empty
        /// </summary>
        public const string ZIP_REQUIRED = "Please enter Zip.";
        /// <summary>
        /// Message to display when telephone is empty
        /// </summary>
        public const string TELEPHONE_REQUIRED = "Please enter Telephone.";
        /// <summary>
        /// Message to display when veterinary license is empty
        /// </summary>
        public const string VETERINARY_LICENSE_REQUIRED = "Please enter Veterinary License.";
        /// <summary>
        /// Message to display when licensing body link is empty
        /// </summary>
        public const string LICENSING_BODY_LINK_REQUIRED = "Please enter Licensing Body Link.";
        /// <summary>
        /// Message to display when licensing body link is invalid.
        /// Note : licensing body link should be a valid url.
        /// </summary>
        public const string LICENSING_BODY_LINK_INVALID = "Please enter a valid Licensing Body Link.";

        /// <summary>
        /// Message to display when subdomain is empty
        /// </summary>
        public const string SUBDOMAIN_REQUIRED = "Please enter Practice sub-domain.";
        /// <summary>
        /// Message to display when billing type is empty
        /// </summary>
        public const string PRACTICE_TYPE_REQUIRED = "Practice type is required.";
        /// <summary>
        /// Message to display when amount is null
        /// </summary>
        public const string SUBSCRIPTION_AMOUNT_REQUIRED = "Amount is required.";
        /// <summary>
        /// Message to display when amount is invalid
        /// </summary>
        public const string SUBSCRIPTION_AMOUNT_INVALID = "Amount should be a valid number with max 5-digits or contain 2-decimal places.";
        /// <summary>
        /// Message to display when plan discount amount for first year is null
        /// </summary>
        public const string SUBSCRIPTION_AMOUNT_DISCOUNT_FIRST_YEAR_REQUIRED = "Amount Discount for first year is required.";
        /// <summary>
        /// Message to display when plan discount amount is invalid
        /// </summary>
        public const string SUBSCRIPTION_AMOUNT_DISCOUNT_FIRST_YEAR_INVALID = "Amount Discount for first year should be a valid number with max 5-digits or contain 2-decimal places.";
        /// <summary>
        /// Message to display when monthly rate is empty
        /// </summary>
        public const string PRACTICES_MONTHLY_RATE_REQUIRED = "Monthly Rate is required.";
        /// <summary>
        /// Message to display when monthly rate is invalid
        /// </summary>
        public const string PRACTICES_MONTHLY_RATE_INVALID = "Amount should be a valid number with max 5-digits or contain 2-decimal places.";
        /// <summary>
        /// Message to display when quarterly rate is empty
        /// </summary>
        public const string PRACTICES_QUARTERLY_RATE_REQUIRED = "Quarterly Rate is required.";
        /// <summary>
        /// Message to display when quarterly rate is invalid
        /// </summary>
        public const string PRACTICES_QUARTERLY_RATE_INVALID = "Quarterly Rate should be a valid number with max 5-digits or contain 2-decimal places.";
        /// <summary>
        /// Message to display when annual rate is empty
        /// </summary>
        public const string PRACTICES_ANNUAL_RATE_REQUIRED = "Annual Rate is required.";
        /// <summary>
        /// Message to display when annual rate is invalid
        /// </summary>
        public const string PRACTICES_ANNUAL_RATE_INVALID = "Annual Rate should be a valid number with max 5-digits or contain 2-decimal places.";
        /// <summary>
        /// Message to display when annual rate for first year is null
        /// </summary>
        public const string PRACTICES_ANNUAL_RATE_DISCOUNT_FIRST_YEAR_REQUIRED = "Annual Rate for first year is required.";
        /// <summary>
        /// Message to display when annual rate for first year is invalid
        /// </summary>
        public const string PRACTICES_ANNUAL_RATE_DISCOUNT_FIRST_YEAR_INVALID = "Annual Rate for first year should be a valid number with max 5-digits or contain 2-decimal places.";
        /// <summary>
        /// Message to display when annual support rate is empty
        /// </summary>
        public const string PRACTICES_ANNUAL_SUPPORT_RATE_REQUIRED = "Annual Support Rate is required.";
        /// <summary>
        /// Message to display when annual support rate is invalid
        /// </summary>
        public const string PRACTICES_ANNUAL_SUPPORT_RATE_INVALID = "Annual Support Rate should be a valid number with max 5-digits or contain 2-decimal places.";
        /// <summary>
        /// Message to display when annual support rate for first year is null
        /// </summary>
        public const string PRACTICES_ANNUAL_SUPPORT_RATE_DISCOUNT_FIRST_YEAR_REQUIRED = "Annual Support Rate for first year is required.";
        /// <summary>
        /// Message to display when annual support rate for first year is invalid
        /// </summary>
        public const string PRACTICES_ANNUAL_SUPPORT_RATE_DISCOUNT_FIRST_YEAR_INVALID = "Annual Support Rate for first year should be a valid number with max 5-digits or contain 2-decimal places.";

        /// <summary>
        /// Companion to PRACTICES_NO_OF_ACTIVE_REMOTE_USERS input. It has no separate "required"
        /// text.
        /// </summary>
        public const string PRACTICES_NO_OF_ACTIVE_REMOTE_USERS = "No of active remote users should be a valid number.";
        /// <summary>
        /// Message to display when minutes is null
        /// </summary>
        public const string MINUTES_REQUIRED = "Minutes is required.";
        /// <summary>
        /// Message to display when minutes is invalid
        /// </summary>
        public const string MINUTES_INVALID = "Minutes should be a valid number with only  maximum integer  value(10000).";
        /// <summary>
        /// Message to display when description is empty
        /// </summary>
        public const string DESCRIPTION_REQUIRED = "Support Notes is required.";
        /// <summary>
        /// Message to display when invoice description is null
        /// </summary>
        public const string INVOICE_DESCRIPTION = "Invoice Description is required.";
        /// <summary>
        /// Message to display when a text length is greater than 80 characters
        /// </summary>
        public const string MAXIMUM_CHARACTER_LENGTH80 = "Maximum 80 characters allowed.";
        /// <summary>
        /// Message to display when a text length is greater than 1024 characters
        /// </summary>
        public const string MAXIMUM_CHARACTER_LENGTH1024 = "Maximum 1024 characters allowed.";
        /// <summary>
        /// Message to display when trial length is empty
        /// </summary>
        public const string FREE_TRIAL_LENGTH_REQUIRED = "Trial Length is required.";
        /// <summary>
        /// Message to display when trial length is invalid
        /// </summary>
        public const string FREE_TRIAL_LENGTH_INVALID = "Trial Length should contain a non-zero value with max 3-digits.";
        /// <summary>
        ///  Monthly Rate is required.
        /// </summary>
        public const string MONTHLY_RATE_REQUIRED = "Monthly Rate is required.";
        /// <summary>
        /// Message to display when monthly rate is invalid
        /// </summary>
        public const string MONTHLY_RATE_INVALID = "Monthly Rate should be a valid number with max 5-digits or contain 2-decimal places.";
        /// <summary>
        ///  Quarterly Rate is required.
        /// </summary>
        public const string QUARTERLY_RATE_REQUIRED = "Quarterly Rate is required.";
        /// <summary>
        /// Message to display when quarterly rate is invalid
        /// </summary>
        public const string QUARTERLY_RATE_INVALID = "Quarterly Rate should be a valid number with max 5-digits or contain 2-decimal places.";

        /// <summary>
        /// Required-field text for the annual remote licenses rate. Note the double space inside
        /// the text; change it only if the displayed text should change.
        /// </summary>
        public const string ANNUAL_RATE_REMOTELICENSES = "Annual remote licenses Rate  is required.";
        /// <summary>
        /// Message to display when annual remote licenses rate is invalid
        /// </summary>
        public const string ANNUAL_RATE_REMOTELICENSES_INVALID = "Annual remote licenses Rate should be a valid number with max 5-digits or contain 2-decimal places.";

        /// <summary>
        /// Required-field text for the monthly remote licenses rate. It contains the same double
        /// space as the annual text.
        /// </summary>
        public const string MONTHLY_RATE_REMOTELICENSES = "Monthly remote licenses Rate  is required.";
        /// <summary>
        /// Message to display when monthly remote licenses rate is invalid
        /// </summary>
        public const string MONTHLY_RATE_REMOTELICENSES_INVALID = "Monthly remote licenses Rate should be a valid number with max 5-digits or contain 2-decimal places.";
        /// <summary>
        ///  Annual Rate is required.
        /// </summary>
        public const string ANNUAL_RATE_REQUIRED = "Annual Rate is required.";
        /// <summary>
        /// Message to display when annual rate is invalid
        /// </summary>
        public const string ANNUAL_RATE_INVALID = "Annual Rate should be a valid number with max 5-digits or contain 2-decimal places.";
        /// <summary>
        ///  Annual Rate for first year is required.
        /// </summary>
        public const string ANNUAL_RATE_FIRST_YEAR_REQUIRED = "Annual Rate for first year is required.";
        /// <summary>
        /// Message to display when annual rate for first year is invalid
        /// </summary>
        public const string ANNUAL_RATE_FIRST_YEAR_INVALID = "Annual Rate for first year should be a valid number with max 5-digits or contain 2-decimal places.";
        /// <summary>
        /// Annual Support Fee is required.
        /// </summary>
        public const string ANNUAL_SUPPORT_FEE_REQUIRED = "Annual Support Fee is required.";
        /// <summary>
        /// Message to display when annual support fee is invalid
        /// </summary>
        public const string ANNUAL_SUPPORT_FEE_INVALID = "Annual Support Fee should be a valid number with max 5-digits or contain 2-decimal places.";
        /// <summary>
        ///  Annual Support Fee for first year is required.
        /// </summary>
        public const string ANNUAL_SUPPORT_FEE_FIRST_YEAR_REQUIRED = "Annual Support Fee for first year is required.";
        /// <summary>
        /// Message to display when annual support fee for first year is invalid
        /// </summary>
        public const string ANNUAL_SUPPORT_FEE_FIRST_YEAR_INVALID = "Annual Support Fee for first year should be a valid number with max 5-digits or contain 2-decimal places.";
        /// <summary>
        /// Message to display when billing rate is empty
        /// </summary>
        public const string BILLING_RATE_REQUIRED = "Billing Rate is required.";
        /// <summary>
        /// Message to display when billing rate is invalid
        /// </summary>
        public const string BILLING_RATE_INVALID = "Billing Rate should be a valid number with max 5-digits or contain 2-decimal places.";
        /// <summary>
        /// Device Hourly Support Fee is required.
        /// </summary>
        public const string DEVICE_HOURLY_SUPPORT_FEE_REQUIRED = "Device Hourly Support Fee is required.";
        /// <summary>
        /// Message to display when device hourly support fee is invalid
        /// </summary>
        public const string DEVICE_HOURLY_SUPPORT_FEE_INVALID = "Device Hourly Support Fee should be a valid number with max 5-digits or contain 2-decimal places.";
        /// <summary>
        /// Emergency Device Hourly Support Fee is required.
        /// </summary>
        public const string DEVICE_EMERGENCY_HOURLY_SUPPORT_FEE_REQUIRED = "Emergency Device Hourly Support Fee is required.";
        /// <summary>
        /// Message to display when emergency device hourly support fee is invalid
        /// </summary>
        public const string DEVICE_EMERGENCY_HOURLY_SUPPORT_FEE_INVALID = "Emergency Device Hourly Support Fee should be a valid number with max 5-digits or contain 2-decimal places.";

        /// <summary>
        /// Note title required. Unlike most entries, this text has no closing period.
        /// </summary>
        public const string NOTE_TITLE_REQUIRED = "Please enter Title";
        /// <summary>
        /// Max-length text for the note title. It states a 50-character limit, which must stay in
        /// step with the limit actually enforced.
        /// </summary>
        public const string NOTE_TITLE_MAX_LEN = "Name cannot be longer than 50 characters.";
        /// <summary>
        /// Note date required.
        /// </summary>
        public const string NOTE_DATE_REQUIRED = "Please enter Note Date.";
        /// <summary>
        /// Message to display when a registration key is null
        /// </summary>
        public const string REGISTRATION_KEY_REQUIRED = "Registration Key is required.";
        /// <summary>
        /// Message to display when a registration key is invalid
        /// </summary>
        public const string REGISTRATION_KEY_INVALID = "Registration Key should be in {xxxx-xxxx-xxxx} format.";
        /// <summary>
        /// Message to display when subscription link value is invalid
        /// </summary>
        /// Note : Link value should be a valid url.
        public const string SUBSCRIPTION_LINK_INVALID = "Website Subscription Link should be a valid URL.";
        /// <summary>
        /// Message to display when about website link value is invalid
        /// </summary>
        /// Note : Link value should be a valid url.
        public const string ABOUT_LINK_INVALID = "About Website Link should be a valid URL.";
        /// <summary>
        /// Message to display when contact us link value is invalid
        /// </summary>
        /// Note : Link value should be a valid url.
        public const string CONTACT_US_LINK_INVALID = "Request Support Link should be a valid URL.";
        /// <summary>
        /// Message to display when EVVETIA home page link value is invalid
        /// </summary>
        /// Note : Link value should be a valid url.
        public const string EVVETIA_HOME_PAGE_LINK_INVALID = "EVVETIA Home Page Link should be a valid URL.";
        /// <summary>
        /// Message to display when SMTP Host Name is empty
        /// </summary>
        public const string SMTP_HOST_NAME_REQUIRED = "SMTP Host Name is required.";
        /// <summary>
        /// Message to display when SMTP Host Name is invalid
        /// </summary>
        public const string SMTP_HOST_NAME_INVALID = "SMTP Host Name is invalid.";
        /// <summary>
        /// Message to display when SMTP Username is empty
        /// </summary>
        public const string SMTP_USERNAME_NAME_REQUIRED = "SMTP Username is required.";
        /// <summary>
        /// Message to display when SMTP Username is invalid
        /// </summary>
        public const string SMTP_USERNAME_NAME_INVALID = "SMTP Username is invalid.";
        /// <summary>
        /// Message to display when SMTP Password is empty
        /// </summary>
        public const string SMTP_PASSWORD_NAME_REQUIRED = "SMTP Password is required.";
        /// <summary>
        /// Message to display when SMTP Port is empty
        /// </summary>
        public const string SMTP_PORT_NAME_REQUIRED = "SMTP Port is required.";
    }

    /// <summary>
    /// Names used as keys or property names. Because they are matched as exact strings, changing
    /// the text breaks any lookup that uses the old value.
    /// </summary>
    public sealed class ConstantProperties
    {
        /// <summary>
        /// Key for the collection of record lock settings.
        /// </summary>
        public const string ALL_LOCK_SETTINGS = "AllLockSettings";
        /// <summary>
        /// Key for the practice identifier.
        /// </summary>
        public const string PRACTICE_ID = "PracticeID";
        /// <summary>
        /// Key for the identifier of the locked record.
        /// </summary>
        public const string LOCK_RECORD_ID = "LockRecordID";
    }
}
