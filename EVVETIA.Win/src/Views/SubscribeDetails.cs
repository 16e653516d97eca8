/*
 * Holds subscription pricing, support-fee and status values as plain settable properties with no
 * logic, so each value is whatever the caller assigns.
 */
using System;

namespace EVVETIA.Win.Views
{
    public class SubscribeDetails
    {
        public int PracticeID { get; set; }
        public int Term { get; set; }
        public int PracticeTypeID { get; set; }
        /// <summary>
        /// Decimal amounts and rates default to zero when unset, and no sign or range checks apply
        /// here.
        /// </summary>
        public decimal Amount { get; set; }
        public decimal MonthlyRate { get; set; }
        public decimal QuarterlyRate { get; set; }
        public decimal AnnualRate { get; set; }
        public decimal MonthlyRateRemoteLicenses { get; set; }
        public decimal AnnualRateRemoteLicenses { get; set; }
        public int NoOfActiveRemoteUsers { get; set; }
        public decimal AnnualRateDiscountFirstYear { get; set; }
        public decimal AnnualSupportFee { get; set; }
        public decimal AnnualSupportRateDiscountFirstYear { get; set; }
        /// <summary>
        /// Left unassigned, this and the next date default to DateTime.MinValue rather than null,
        /// because DateTime is a non-nullable value type.
        /// </summary>
        public DateTime SubscriptionStartDate { get; set; }
        public DateTime SubscriptionStartDateForFirstYear { get; set; }
        public decimal DeviceHourlySupportFee { get; set; }
        public bool IsAnnualDiscountFirstYearApply { get; set; }
        public bool Active_Subscriber { get; set; }
    }
}
