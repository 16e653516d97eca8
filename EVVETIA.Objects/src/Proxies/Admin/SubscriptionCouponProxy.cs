using System;

namespace EVVETIA.Objects.Proxies.Admin
{
    /// <summary>
    /// A subscription coupon as the web API describes it: its code, whether it is active, the
    /// days it is valid, and its discount (SubscriptionCouponTypeId 1: Amount is a sum taken off;
    /// otherwise Amount is a percentage).
    /// </summary>
    public class SubscriptionCouponProxy
    {
        public string Code { get; set; }
        public bool IsActive { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public int SubscriptionCouponTypeId { get; set; }
        public decimal Amount { get; set; }
    }
}
