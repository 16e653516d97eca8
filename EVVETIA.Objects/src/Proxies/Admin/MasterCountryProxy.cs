namespace EVVETIA.Objects.Proxies.Admin
{
    /// <summary>
    /// A country of the master list.
    /// </summary>
    public class MasterCountryProxy
    {
        public int ID { get; set; }

        public string Name { get; set; }
    }
}
