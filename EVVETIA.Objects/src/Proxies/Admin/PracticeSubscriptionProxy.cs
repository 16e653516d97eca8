using EVVETIA.Objects.Helpers;
using System;

namespace EVVETIA.Objects.Proxies.Admin
{
    /// <summary>
    /// A practice's subscription: its rates, the term it runs for and its dates.
    /// </summary>
    public class PracticeSubscriptionProxy
    {
        public int Practice_PracticeID { get; set; }
        public int Practice_PracticeTypeID { get; set; }
        public decimal PracticeMonthlyRate { get; set; }
        public decimal PracticeQuarterlyRate { get; set; }
        public decimal PracticeAnnualRate { get; set; }
        public decimal PracticeAnnualRateDiscountFirstYear { get; set; }
        public decimal PracticeAnnualSupportRate { get; set; }
        public decimal PracticeAnnualSupportRateDiscountFirstYear { get; set; }
        public decimal MonthlyRateRemoteLicenses { get; set; }
        public decimal AnnualRateRemoteLicenses { get; set; }
        public int NoOfActiveRemoteUsers { get; set; }
        public bool IsAnnualDiscountFirstYearApply { get; set; }
        public DateTime PracticeSubscriptionStartDate { get; set; }
        public DateTime PracticeSubscriptionStartDateForFirstYear { get; set; }
        public DateTime EndDate { get; set; }
        public DateTime NextCycleStartDate { get; set; }

        /// <summary>
        /// End date in the practice's date format; empty while no end date is set.
        /// </summary>
        public string FormattedEndDate
        {
            get
            {
                return this.EndDate != DateTime.MinValue ? EVVETIAHelper.GetFormattedDate(this.EndDate) : string.Empty;
            }
        }

        /// <summary>
        /// Start of the next billing cycle in the practice's date format; empty while not set.
        /// </summary>
        public string FormattedNextCycleStartDate
        {
            get
            {
                return this.NextCycleStartDate != DateTime.MinValue ? EVVETIAHelper.GetFormattedDate(this.NextCycleStartDate) : string.Empty;
            }
        }
    }
}
