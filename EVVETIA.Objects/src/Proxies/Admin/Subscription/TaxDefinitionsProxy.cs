namespace EVVETIA.Objects.Proxies.Admin.Subscription
{
    /// <summary>
    /// An id, a name and a number for one dropdown entry; used for tax definitions and, with the
    /// same shape, for other fixed pick lists (years, months, hours, billing types).
    /// </summary>
    public class TaxDefinitionsProxy
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public decimal value { get; set; }
    }
}
