namespace EVVETIA.Objects.Proxies.Common
{
    /// <summary>
    /// Contact details of a practice as the admin pages edit them. Country and State hold master
    /// list ids; CountryDescription the country's name once the country list has matched it.
    /// </summary>
    public class ContactProxy
    {
        public int Country { get; set; }

        public string CountryDescription { get; set; }

        public int State { get; set; }
    }
}
