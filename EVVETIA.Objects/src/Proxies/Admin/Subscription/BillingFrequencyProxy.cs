using EVVETIA.Objects.Constants;

namespace EVVETIA.Objects.Proxies.Admin.Subscription
{
    /// <summary>
    /// One billing term a practice can subscribe for.
    /// </summary>
    public class BillingFrequencyProxy
    {
        public int Id { get; set; }

        public PracticeTerm Frequency { get; set; }
    }
}
