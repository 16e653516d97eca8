namespace EVVETIA.Objects.Proxies.Admin
{
    /// <summary>
    /// A state or province of the master list, with the country it belongs to.
    /// </summary>
    public class MasterStateProxy
    {
        public int ID { get; set; }

        public int CountryID { get; set; }

        public string Name { get; set; }
    }
}
