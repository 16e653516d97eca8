/*
 * Carries a database source's server, catalog, credentials and auth flag, plus an import style and
 * an untyped data array.
 */
namespace EVVETIA.Objects.Proxies.Import
{
    public class DBConnectionProxy
    {
        public bool IsSQLAuthEnabled { get; set; }
        public string DataSource { get; set; }
        public string InitialCatalog { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public RemoteExecutionStyle ImportStyle { get; set; }
        public object[] ImportData { get; set; }
    }
}
