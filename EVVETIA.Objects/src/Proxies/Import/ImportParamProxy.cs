/*
 * Bundles the inputs of one import: its type, chunk number, user email, an uploaded sheet or
 * database connection, extra key-value parameters and an optional species. The connection string
 * lives in a private field that only SetConnectionString writes and DBConnectionString reads.
 */
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Proxies.Common.Files;
using System.Collections.Generic;
namespace EVVETIA.Objects.Proxies.Import
{
    public class ImportParamProxy
    {
        private string _connectionString;
        public ImportType ImportType { set; get; }
        public int ChunkID { get; set; }
        public string UserEmail { get; set; }
        public FileResultProxy ImportSheet { set; get; }
        public DBConnectionProxy ImportDBConnection { set; get; }
        public string DBConnectionString
        {
            get { return this._connectionString; }
        }
        public List<AdditionalParam> AdditionalParams { get; set; }
        public SpeciesType? PatientSpeciesType { set; get; }
        public void SetConnectionString(string connectionString)
        {
            this._connectionString = connectionString;
        }
        /// <summary>
        /// Fills a format template from ImportDBConnection, which must be non-null: {0} DataSource
        /// and {1} InitialCatalog, plus {2} Username and {3} Password when isSQLAuthEnabled is
        /// true. The flag comes from the argument, not from ImportDBConnection.IsSQLAuthEnabled,
        /// and the result is not stored. For example, "Data Source={0};Initial Catalog={1}" with
        /// srv and db gives "Data Source=srv;Initial Catalog=db".
        /// </summary>
        public string GetConnectionString(string template, bool isSQLAuthEnabled = false)
        {
            string connString = string.Empty;
            if (isSQLAuthEnabled)
            {
                connString = string.Format(template,
                    this.ImportDBConnection.DataSource,
                    this.ImportDBConnection.InitialCatalog,
                    this.ImportDBConnection.Username,
                    this.ImportDBConnection.Password);
            }
            else
            {
                connString = string.Format(template,
                    this.ImportDBConnection.DataSource,
                    this.ImportDBConnection.InitialCatalog);
            }
            return connString;
        }
    }
}
