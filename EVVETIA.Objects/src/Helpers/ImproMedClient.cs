/*
 * Sends tabular import data to a remote service in chunks and reports one combined result. The
 * parameter constructor first posts the import parameters with the execution style set to Off. It
 * keeps the returned status, chunk size and provider SQL query. ProcessImport later reads that
 * chunk size and the stored AdditionalParams, so it needs an instance built that way.
 * ProcessImport stores the source table and lets a DataTableAggregate iterator cut it into chunks.
 * It posts each chunk with the ProcessIncoming style and a rising chunk ID, then merges the
 * returned statuses and error rows into one ImportResults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Proxies.Import;
using System.Data;
using EVVETIA.Objects.Infrastructure.Iterator;
using EVVETIA.Objects.Infrastructure.Iterator.Base;
using Ionic.Zip;
using EVVETIA.Objects.Extensions;
using System.Configuration;
namespace EVVETIA.Objects.Helpers
{
    public class ImproMedClient
    {
        #region Fields
        DataTable _dataTableSource;
        ImportParamProxy _importParams;
        string _providerSQL;
        ResponseProxyStatus _resultStatus;
        /// <summary>
        /// Filled only from the constructor's response and handed to DataTableAggregate as the
        /// chunk size. It stays 0 if the post failed or returned no SQLProviderResults.
        /// </summary>
        int _chunkSizeForDataReceive;
        #endregion

        public ImproMedClient() { }
        public ImproMedClient(ImportParamProxy importParams)
        {
            try
            {
                _importParams = importParams;
                // This changes the caller's own ImportParamProxy, since the same object is kept in
                // _importParams and sent in the post.
                importParams.ImportDBConnection.ImportStyle = RemoteExecutionStyle.Off;
                var result = APIHelper<ImportResults>.PostJsonAsync(Constants.ServiceRouteData.App.ImportData.GENERIC_IMPORT, importParams, SourceIdenfifier.App);
                // A null result, or any exception below, leaves status, chunk size and query at
                // their defaults.
                if (result != null)
                {
                    _resultStatus = result.Status;
                    if (result.SQLProviderResults != null)
                    {
                        _chunkSizeForDataReceive = result.SQLProviderResults.ChunkSizeForDataReceiving;
                        _providerSQL = result.SQLProviderResults.SQLProviderQuery;
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }



        #region Properties

        public string DBConnectionString
        {
            get
            {
                string conStr = string.Empty;

                // The appSettings entries are format templates. The SQL-auth one receives data
                // source, catalog, user name and password as {0} to {3}; the Windows one receives
                // only data source and catalog as {0} and {1}. A missing key gives a null format,
                // on which string.Format throws.
                if (_importParams.ImportDBConnection.IsSQLAuthEnabled)
                    conStr = string.Format(ConfigurationManager.AppSettings["SQLAuthConnectionString"],
                        _importParams.ImportDBConnection.DataSource,_importParams.ImportDBConnection.InitialCatalog,_importParams.ImportDBConnection.Username,_importParams.ImportDBConnection.Password);
                else
                    conStr = string.Format(ConfigurationManager.AppSettings["WindowsAuthConnectionString"], _importParams.ImportDBConnection.DataSource, _importParams.ImportDBConnection.InitialCatalog);

                return conStr;
            }
        }
        public string ProviderSQL { get { return _providerSQL; } }
        public ResponseProxyStatus ResultStatus { get { return _resultStatus; } }
        public int ChunkSizeForDataReceive { get { return _chunkSizeForDataReceive; } }
        public DataTable DataSource { get { return _dataTableSource; } }

        #endregion


        #region General Methods

        public ImportResults ProcessImport(DataSet dataSource, ref List<ErrorRow> errors)
        {
            // Only the first table of the set is imported; any further tables are ignored.
            if (dataSource != null && dataSource.Tables != null && dataSource.Tables.Count > 0)
                _dataTableSource = dataSource.Tables[0];

            return ProcessImport(ref errors);
        }
        public ImportResults ProcessImport(DataTable dataSource, ref List<ErrorRow> errors)
        {
            _dataTableSource = dataSource;

            return ProcessImport(ref errors);
        }

        ImportResults ProcessImport(ref List<ErrorRow> errors)
        {
            // Incremented before each post, so the first chunk is sent as ID 1, the second as 2,
            // and so on. The lambda captures it along with the merged error list.
            int chunkId = 0;
            List<ErrorRow> responseErrorRows = null;
            ResponseProxyStatus rStatus = ResponseProxyStatus.Fail;
            Func<object, ResponseProxyStatus> CreateChunkForProcess = item =>
            {
                ResponseProxyStatus status = ResponseProxyStatus.Fail;

                var iData = item as DataTable;
                // An item that is not a DataTable is not posted and counts as a failed chunk.
                if (iData != null)
                {
                    var objData = iData.ToArray(true);

                    {
                        chunkId++;
                        // Each chunk request carries only the rows, the chunk number and the
                        // AdditionalParams from the constructor's parameters; no connection
                        // details are sent.
                        ImportParamProxy requestDataStruct = new ImportParamProxy()
                        {
                            ImportDBConnection = new DBConnectionProxy { ImportStyle = RemoteExecutionStyle.ProcessIncoming, ImportData = objData },
                            ImportType = ImportType.Impromed,
                            ChunkID = chunkId,
                            AdditionalParams = _importParams.AdditionalParams
                        };

                        ImportResults response = APIHelper<ImportResults>.PostJsonAsync(Constants.ServiceRouteData.App.ImportData.GENERIC_IMPORT, requestDataStruct, SourceIdenfifier.App);

                        // A failed post returns no response and leaves this chunk's status at Fail.
                        if (response != null)
                            status = response.Status;
                        if (response != null && response.ErrorRows != null)
                        {
                            // Worked example: chunk 1 returns 3 error rows and all 3 are kept;
                            // chunk 2 returns 4, of which 3 are appended, giving 6.
                            if (responseErrorRows == null)
                            {
                                responseErrorRows = new List<ErrorRow>();
                                responseErrorRows.AddRange(response.ErrorRows);
                            }
                            else
                            {
                                // Later chunks drop their row 0, so it appears once in the merged
                                // list. A later chunk with no rows at all adds nothing.
                                if (response.ErrorRows.Count > 1)
                                    responseErrorRows.AddRange(response.ErrorRows.GetRange(1, response.ErrorRows.Count - 1));
                            } 
                        }
                    }
                }
                return status;
            };

            // With no rows, no chunk is posted and errors is not assigned, so the result carries
            // whatever list the caller passed in.
            if (DataSource != null && DataSource.Rows != null && DataSource.Rows.Count > 0)
            {
                CollectionIterator iterator = new DataTableAggregate(DataSource, ChunkSizeForDataReceive).Instantiate();
                // The last chunk's status is kept, unless an earlier chunk failed, in which case
                // the overall status is Fail.
                bool anyChunkFailed = false;
                while (iterator.Read())
                {
                    var obj = iterator.Current();
                    rStatus = CreateChunkForProcess(obj);
                    if (rStatus == ResponseProxyStatus.Fail)
                        anyChunkFailed = true;
                }
                if (anyChunkFailed)
                    rStatus = ResponseProxyStatus.Fail;
                // This is null when no chunk response included error rows.
                errors = responseErrorRows;
            }
            else
                rStatus = ResponseProxyStatus.ImportSourceDataEmpty;

            ImportResults result = new ImportResults
            {
                Status = rStatus,
                ErrorRows = errors,
                ImportType = ImportType.Impromed
            };
           
            return result;
        }
        #endregion
    }
}
