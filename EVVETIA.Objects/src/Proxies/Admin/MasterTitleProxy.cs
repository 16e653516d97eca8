namespace EVVETIA.Objects.Proxies.Admin
{
    /// <summary>
    /// A title of the master list (Dr, Mr, Ms ...): Code is stored, Name is shown.
    /// </summary>
    public class MasterTitleProxy
    {
        public string Code { get; set; }

        public string Name { get; set; }
    }
}
