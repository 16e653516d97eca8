/*
 * Drives the client and patient import as ImportViewModel does. A CSV is written to a temporary
 * folder and uploaded through UPLOAD_FILES, then the returned file record goes to GENERIC_IMPORT
 * with an import type and a user email. The results are checked by opening the owner and patient
 * list view models under a freshly signed-in user and reading their list property by name. Error
 * reporting is checked through ImportResults.ErrorsToDataTable, and chunking through
 * DataTableAggregate's iterator. Names in each CSV carry a new GUID tag, so rows left by other
 * tests in the shared API never match.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Infrastructure.Iterator;
using EVVETIA.Objects.Infrastructure.Iterator.Base;
using EVVETIA.Objects.Models.User;
using EVVETIA.Objects.Proxies.Common;
using EVVETIA.Objects.Proxies.Common.Files;
using EVVETIA.Objects.Proxies.Import;
using EVVETIA.Tests.Api;
using EVVETIA.Win.Models;
using EVVETIA.Win.ViewModels.Common;
using Xunit;

namespace EVVETIA.Tests.Win
{
    /// <summary>
    /// The import of clients and patients (_ImportClientPatient, ImportViewModel) against the web
    /// API stand-in: the file is uploaded and imported as the screen's view model does it; the error
    /// grid and ImproMed's chunks as the import builds them.
    /// </summary>
    [Collection("PortalApi")]
    public class ImportTests
    {
        /// <summary>
        /// The header must match the template's column names; renaming one column makes the import
        /// refuse the file, as FileNotInTheTemplatesFormIsRefused shows.
        /// </summary>
        private const string AvimarkHeader = "Client Name,Client Name 2,Patient Name,Phone,Email Address,Address,City Name,State Name,Postal Code Name\n";

        /// <summary>
        /// As ImportViewModel.ImportData: the file goes up by folder and name, then the first
        /// uploaded file is imported.
        /// </summary>
        private static ImportResults Import(string csv)
        {
            // A GUID-named folder keeps each call's file apart; the finally block deletes it
            // whether or not the import succeeds.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string finalPath = Path.Combine(folder, "Avimark_Data.csv");
            File.WriteAllText(finalPath, csv);
            try
            {
                // The upload takes the folder and the file name separately, so Path holds the
                // directory, not the full file path.
                var fileProxys = new List<FileProxy> { new FileProxy { Path = Path.GetDirectoryName(finalPath), FileName = "Avimark_Data.csv" } };
                List<FileResultProxy> results = APIHelper<FileResultProxy>.PostFilesAsync(ServiceRouteData.App.Common.UPLOAD_FILES, fileProxys, SourceIdenfifier.DesktopApplication);
                // Exactly one file record must come back, since only the first one is passed on to
                // the import.
                Assert.Single(results);
                var paramProxy = new ImportParamProxy { ImportSheet = results[0], ImportType = ImportType.Avimark, UserEmail = "vet@practice.example" };
                return APIHelper<ImportResults>.PostJsonAsync(ServiceRouteData.App.ImportData.GENERIC_IMPORT, paramProxy);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Signs in with new user and practice IDs, opens the view model named by its full type
        /// name and reads the named property as a list.
        /// </summary>
        private static List<T> Open<T>(string viewModel, string property)
        {
            PortalApiFixture.SignIn(new LogonModel { ID = Guid.NewGuid(), PracticeID = Guid.NewGuid() });
            return PortalApiFixture.Get<List<T>>(PortalApiFixture.Open(viewModel), property);
        }

        [Fact]
        public void ImportedFileGivesTheOwnersAndPatientsTheListsRead()
        {
            string tag = Guid.NewGuid().ToString("N");
            // The first row ends in \r\n and the second in a bare \n, and the second patient name
            // is quoted with a comma inside, so the import must accept both line endings and
            // quoted fields.
            ImportResults result = Import(AvimarkHeader
                + "Ann,Lee" + tag + ",Rex" + tag + ",0113 496 0000,ann@example.com,1 High St,Leeds,WY,LS1\r\n"
                + "Ann,Lee" + tag + ",\"Bella, the cat" + tag + "\",0113 496 0000,ann@example.com,1 High St,Leeds,WY,LS1\n");

            Assert.Equal(ResponseProxyStatus.Success, result.Status);
            Assert.Equal(ImportType.Avimark, result.ImportType);
            // Both rows name the same owner, so exactly one owner may exist for the tag, and both
            // patients attach to it.
            Owner owner = Assert.Single(Open<Owner>("EVVETIA.Win.ViewModels.Client.ListOwnersViewModel", "Owners"), o => o.LastName == "Lee" + tag);
            Assert.Equal(new[] { "Ann", "1 High St", "Leeds", "LS1", "ann@example.com" }, new[] { owner.FirstName, owner.Address, owner.City, owner.PostalCode, owner.EmailAddress });
            // The expected order puts the second file row first, so the patient list does not
            // follow file order.
            Assert.Equal(new[] { "Bella, the cat" + tag, "Rex" + tag }, CommonResource.GetPatientListByClientId(owner.ID).Select(p => p.PatientName));
            Assert.Equal(2, Open<EVVETIA.Objects.Models.Patient.PatientModel>("EVVETIA.Win.ViewModels.Patient.ListPatientsViewModel", "Patients").Count(p => p.PatientName.EndsWith(tag)));
        }

        [Fact]
        public void BadRowsAreListedAndTheOthersImported()
        {
            string tag = Guid.NewGuid().ToString("N");
            // Bob's row has no patient name and Cy's email is malformed, which leaves Ann's row as
            // the only valid one.
            ImportResults result = Import(AvimarkHeader
                + "Ann,Kerr" + tag + ",Max,,,,,,\n"
                + "Bob,Kerr" + tag + ",,,,,,,\n"
                + "Cy,Kerr" + tag + ",Tom,,not-an-email,,,,\n");

            // Rows that fail validation give their own status rather than a plain failure, while
            // valid rows are still imported.
            Assert.Equal(ResponseProxyStatus.ImportfailedwithValidations, result.Status);
            System.Data.DataTable grid = result.ErrorsToDataTable();
            // Column 2 is the first source column, after the Row Number and Error Desc columns.
            Assert.Equal("ClientName", grid.Columns[2].ColumnName);
            var rows = grid.Rows.Cast<System.Data.DataRow>().Select(r => r["Error Desc"]).ToArray();
            // There is one error per bad row, in file order.
            Assert.Equal(new object[] { "Patient Name is required.", "Email Address is not valid." }, rows);
            // Only Ann's row creates a Kerr owner, so the rejected rows store no owner of their
            // own.
            Assert.Single(Open<Owner>("EVVETIA.Win.ViewModels.Client.ListOwnersViewModel", "Owners"), o => o.LastName == "Kerr" + tag);
        }

        [Fact]
        public void FileNotInTheTemplatesFormIsRefused()
        {
            Assert.Equal(ResponseProxyStatus.ImportColumnMisMatch, Import(AvimarkHeader.Replace("Patient Name", "Pet")).Status);
        }

        [Fact]
        public void ErrorRowsAreNumberedAsTheSourceNumbersThem()
        {
            // RowNumber -1 marks the header row, whose values become the column names after Row
            // Number and Error Desc.
            var results = new ImportResults
            {
                ImportType = ImportType.Excel,
                ErrorRows = new List<ErrorRow>
                {
                    new ErrorRow { RowNumber = -1, Row = new List<object> { "Owner", "Pet" } },
                    new ErrorRow { RowNumber = 3, ErrorDesc = "No owner", Row = new List<object> { "", "Rex" } },
                },
            };

            System.Data.DataTable table = results.ErrorsToDataTable();
            Assert.Equal(new[] { "Row Number", "Error Desc", "Owner", "Pet" }, table.Columns.Cast<System.Data.DataColumn>().Select(c => c.ColumnName));
            // For this import type the shown number is RowNumber plus one, so 3 becomes "4".
            Assert.Equal("4", table.Rows[0][0]);
            Assert.Equal("Rex", table.Rows[0][3]);

            results.ImportType = ImportType.Impromed;
            // For this import type the number is shown as stored, so 3 stays "3".
            Assert.Equal("3", results.ErrorsToDataTable().Rows[0][0]);
            // With no error rows the method returns null rather than an empty table.
            Assert.Null(new ImportResults().ErrorsToDataTable());
        }

        [Fact]
        public void ImproMedRowsAreSentInChunks()
        {
            var table = new System.Data.DataTable();
            table.Columns.Add("Name");
            for (int i = 0; i < 10; i++)
            {
                table.Rows.Add("row" + i);
            }

            // The aggregate splits the table into chunks of at most 4 rows, so 10 rows give 4, 4
            // and a last chunk of 2.
            CollectionIterator iterator = new DataTableAggregate(table, 4).Instantiate();
            var chunks = new List<int>();
            // Read moves to the next chunk and returns false after the last one; Current returns
            // the chunk as an object, which is cast back to a DataTable.
            while (iterator.Read())
            {
                chunks.Add(((System.Data.DataTable)iterator.Current()).Rows.Count);
            }

            Assert.Equal(new[] { 4, 4, 2 }, chunks);
        }
    }
}
