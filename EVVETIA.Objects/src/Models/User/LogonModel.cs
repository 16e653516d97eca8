using EVVETIA.Objects.Models.Admin;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace EVVETIA.Objects.Models.User
{
    /// <summary>
    /// A user of a practice as sign-in returns it: the person, their roles and screen permissions,
    /// and the practice's subscription state (rates, term, dates, suspension).
    /// </summary>
    public class LogonModel : BaseClass
    {
        #region User
        public Guid ID { get; set; }
        public string Title { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string FullName
        {
            get
            {
                return string.Join(" ", new[] { Title, FirstName, LastName }.Where(p => !string.IsNullOrWhiteSpace(p)).Select(p => p.Trim()));
            }
        }
        public string Email { get; set; }
        /// <summary>
        /// MD5 hash (EVVETIAHelper.GetMD5HashData), never the plain text.
        /// </summary>
        public string Password { get; set; }
        public ContactModel Contact { get; set; }
        public bool IsActive { get; set; }
        public bool IsVisualChangePassword { get; set; }
        public string Theme { get; set; }
        /// <summary>
        /// Set when the user is a client (animal owner) of the practice.
        /// </summary>
        public Guid ClientID { get; set; }
        /// <summary>
        /// Set when the user is a referring vet.
        /// </summary>
        public Guid RefVatId { get; set; }
        /// <summary>
        /// The user's roles as UserRole bits.
        /// </summary>
        public int RoleBitValue { get; set; }
        public int RoleID { get; set; }
        public string RoleName { get; set; }
        public List<ScreenRolePermissionModel> Permissions { get; set; }
        public bool IsResearch { get; set; }
        public DateTime ResearchDate { get; set; }
        #endregion

        #region Practice and subscription
        public Guid PracticeID { get; set; }
        public string PracticeName { get; set; }
        public string PracticeSubDomain { get; set; }
        public int? PracticeTypeID { get; set; }
        public int? SubscriptionPracticeID { get; set; }
        public int FreeTrialLength { get; set; }
        public int LeftDays { get; set; }
        /// <summary>
        /// A PracticeTerm value; 0 is the trial.
        /// </summary>
        public int Term { get; set; }
        public bool IsSubscription { get; set; }
        public bool Active_Subscriber { get; set; }
        public bool IsExpired { get; set; }
        public bool IsSuspended { get; set; }
        public bool Is_Revoked { get; set; }
        public bool Subscription_Cancelled { get; set; }
        public DateTime? SubscriptionStartDate { get; set; }
        public DateTime? SubscriptionStartDateForFirstYear { get; set; }
        public DateTime EndDate { get; set; }
        public decimal MonthlyRate { get; set; }
        public decimal QuarterlyRate { get; set; }
        public decimal AnnualRate { get; set; }
        public decimal AnnualRateDiscountFirstYear { get; set; }
        public decimal MonthlyRateRemoteLicenses { get; set; }
        public decimal AnnualRateRemoteLicenses { get; set; }
        public int NoOfActiveRemoteUsers { get; set; }
        public decimal Annual_Support_Fee { get; set; }
        public decimal Annual_Support_Fee_DiscountFirstYear { get; set; }
        public decimal Device_Hourly_Support_Fee { get; set; }
        public bool IsAnnualDiscountFirstYearApply { get; set; }
        public decimal SubscriptionAmount { get; set; }
        public decimal SubscriptionAmountDiscountFirstYear { get; set; }
        #endregion

        #region Program version
        public DateTime InstallDate { get; set; }
        public DateTime ReleaseDate { get; set; }
        public string DownloadLink { get; set; }
        #endregion

        #region View state, set by the user list for display
        public Visibility IsEdit { get; set; }
        public Visibility IsDelete { get; set; }
        public Visibility IsReport { get; set; }
        public Visibility IsShowActive { get; set; }
        public Visibility IsShowDeActive { get; set; }
        public bool IsViewOnly { get; set; }
        #endregion

        #region Set by the practice user screens when saving or deleting a user
        public Guid CreatedBy { get; set; }
        public Guid ModifiedBy { get; set; }
        /// <summary>
        /// Whether the new user is sent a welcome e-mail with the password.
        /// </summary>
        public bool IsChecked { get; set; }
        /// <summary>
        /// Whether the user is the practice's default veterinarian.
        /// </summary>
        public bool IsDefaultPracticeVet { get; set; }
        #endregion
    }
}
