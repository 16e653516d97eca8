/*
 * Checks that the report data sets for charts, audit logs and notes are built for the record asked
 * for, using records saved through PortalApiFixture. SavedChart saves a client, then a patient,
 * then a dental chart, and every test starts from it. The private report builders of ExportChart
 * and MedicalHistoryViewModel are reached by reflection and called with a record ID. Most tests
 * also save a record of another patient, so that a builder reading the wrong rows fails its
 * assertion. The "PortalApi" collection stops xUnit from running these tests in parallel with
 * others in that collection, which share the fixture.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.AuditLog;
using EVVETIA.Objects.Models.Chart;
using EVVETIA.Objects.Models.Client;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Objects.Models.User;
using EVVETIA.Objects.Proxies;
using EVVETIA.Objects.Proxies.Charts;
using EVVETIA.Objects.Proxies.Common;
using EVVETIA.Objects.Proxies.Common.Files;
using EVVETIA.Tests.Api;
using EVVETIA.Win.Classes;
using EVVETIA.Win.Models;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.ViewModels.Patient;
using EVVETIA.Win.ViewModels.Reports;
using Ionic.Zip;
using Xunit;
using AnaestheticAdd = EVVETIA.Win.BusinessLogic.Controller.MedicalRecords.AnestheticMonitoringChart.Add;
using AnaestheticChartDetail = EVVETIA.Win.BusinessLogic.Controller.MedicalRecords.AnestheticMonitoringChart.ChartDetail;

namespace EVVETIA.Tests.Win
{
    /// <summary>
    /// The reports' data against the stand-in: each report's data is built for the record asked for.
    /// </summary>
    [Collection("PortalApi")]
    public class ReportTests
    {
        /// <summary>A dental chart of a new patient of a new client, saved as the dental chart's save posts it.</summary>
        private static DentalChart SavedChart(string patientName)
        {
            // The client is saved first because the patient needs its ID. Its last name "Owner" is
            // what the audit log and note tests expect.
            Guid clientId = PortalApiFixture.Save(ServiceRouteData.App.Client.SAVE_CLIENT, new ClientModel { FirstName = "Jo", LastName = "Owner" });
            Guid patientId = PortalApiFixture.Save(ServiceRouteData.App.Patient.SAVE_PATIENT, new PatientModel { PatientName = patientName, ClientID = clientId, SpeciesID = 1 });
            var chart = new DentalChart { PatientID = patientId, DentitionID = 417, Date = DateTime.Today, NotesDetail = new NotesModel { Notes = "scaled" } };
            // One tooth with one diagnosis gives the chart detail rows for the report to read.
            chart.DentalChartDetails = new List<DentalChartDetail>
            {
                new DentalChartDetail { Tooth = 104, MesialPAL = "3", DiagnosisDetails = new List<DentalChartDiagProcDetail> { new DentalChartDiagProcDetail { DiagProcAbbreviation = "FX" } } },
            };
            // The ID returned by the save is written back, so callers can use chart.ID as well as
            // chart.PatientID.
            chart.ID = PortalApiFixture.Save(ServiceRouteData.App.Chart.SAVE_DENTAL_CHART, chart);
            return chart;
        }

        /// <summary>The chart reports' data as the program's report code (ExportChart) builds it from the report proxies.</summary>
        [Theory]
        [InlineData("DentalChart", "Dental_Chart")]
        [InlineData("OcclusalDentalChart", "Dental_Chart")]
        [InlineData("BoneSoftTissueChart", "Bone_Soft_Tissue_Chart")]
        [InlineData("AnestheticChart", "Anesthetic_Monitoring_Chart")]
        [InlineData("AnnotatedClientEducationChart", "Annotated_Client_Education_Chart")]
        public void ChartReportDataIsBuiltForTheChartAskedFor(string builder, string table)
        {
            PortalApiFixture.SignIn(new LogonModel { ID = Guid.NewGuid(), RoleBitValue = 4 });
            // Another patient's note is saved before "Coco" exists. A builder that picked up the
            // wrong record would then report "Other" instead of "Coco".
            PortalApiFixture.Save(ServiceRouteData.App.Notes.SAVE_NOTES, new NotesModel { PatientID = SavedChart("Other").PatientID, Date = DateTime.Today });
            DentalChart dental = SavedChart("Coco");
            // The dental and occlusal builders read the dental chart itself. The other branches
            // replace id with the record their builder expects.
            Guid id = dental.ID;
            if (builder == "BoneSoftTissueChart")
            {
                // The bone and soft tissue chart is posted as a proxy with one chart row and one
                // diagnosis, and the save returns the chart's ID.
                id = PortalApiFixture.Save(ServiceRouteData.App.Chart.SAVE_BONESOFTTISSUE_CHART, new BoneSoftTissueChartProxy
                {
                    BoneSoftTissue = new List<BoneSoftTissueChart> { new BoneSoftTissueChart { PatientID = dental.PatientID, Date = DateTime.Today } },
                    Diagnosis = new List<BoneSoftTissueChartRecordProxy> { new BoneSoftTissueChartRecordProxy { Code = "OM", Description = "Oral mass" } },
                });
            }
            else if (builder == "AnestheticChart")
            {
                // The anesthetic chart is saved through the desktop controller. Its returned ID
                // then carries one time detail at 09:00 today.
                id = new AnaestheticAdd("_AnestheticMonitoringChart").Save(new AnestheticMonitoringChart { PatientID = dental.PatientID, Date = DateTime.Today }).ID;
                var times = new List<AnestheticChartTimeDetail> { new AnestheticChartTimeDetail { ChartID = id, Time = DateTime.Today.AddHours(9) } };
                new AnaestheticChartDetail().SaveChartTimeDetails(id, 0, 0, 423, times);
            }
            else if (builder == "AnnotatedClientEducationChart")
            {
                // The annotated client education builder is given a note's ID for the same
                // patient.
                id = PortalApiFixture.Save(ServiceRouteData.App.Notes.SAVE_NOTES, new NotesModel { PatientID = dental.PatientID, Date = DateTime.Today });
            }

            // Each builder is a private static method found by its name. If the name is missing,
            // GetMethod returns null and the Invoke call throws.
            var data = (DataSet)typeof(ExportChart).GetMethod(builder, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { id });

            // Only the first row of the named table is checked. Dental and occlusal charts both
            // fill "Dental_Chart".
            Assert.Equal("Coco", data.Tables[table].Rows[0]["PatientName"]);
        }

        /// <summary>The patient's audit log report data, as the medical history's Audit Log button builds it.</summary>
        private static DataSet AuditLogReportData(Guid patientId)
        {
            // GetUninitializedObject makes the view model without running its constructor, so the
            // report method runs with all fields at their defaults.
            object history = FormatterServices.GetUninitializedObject(typeof(MedicalHistoryViewModel));
            return (DataSet)typeof(MedicalHistoryViewModel).GetMethod("AuditlogRecordsReportData", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(history, new object[] { patientId, null });
        }

        [Fact]
        public void AuditLogOfAPatientHoldsOnlyItsEntriesAndDetails()
        {
            Guid patientId = SavedChart("Luna").PatientID;
            PortalApiFixture.Save(ServiceRouteData.App.AuditLog.SAVE_AUDIT_LOG, new AuditlogModel { PatientID = patientId, RecordID = Guid.NewGuid() });
            // An entry for a random patient ID must not appear in this patient's report.
            PortalApiFixture.Save(ServiceRouteData.App.AuditLog.SAVE_AUDIT_LOG, new AuditlogModel { PatientID = Guid.NewGuid(), RecordID = Guid.NewGuid() });

            DataSet data = AuditLogReportData(patientId);

            // Assert.Single fails on zero or two rows, which proves the filter. Comparing string
            // forms keeps the check independent of the column's type.
            Assert.Equal(patientId.ToString(), Assert.Single(data.Tables["Audit_Log_Record_Report"].Rows.Cast<DataRow>())["PatientID"].ToString());
            Assert.Equal("Owner", Assert.Single(data.Tables["Audit_Log_Patient_Details"].Rows.Cast<DataRow>())["ClientSurName"]);
        }

        /// <summary>
        /// The Audit Log button's rows, on a machine that reads month first: PdfAuditedPatientHistoryReport writes their
        /// dates back as display text in the practice's format, and each names its entry's record type and action.
        /// </summary>
        [Fact]
        public void AuditLogRowsTakeTheirDatesAsDisplayTextAndNameRecordTypeAndAction()
        {
            Guid patientId = SavedChart("Milo").PatientID;
            // Day 13 cannot be a month, so a swap of day and month would show. Hour 4 reads "04"
            // in both 12- and 24-hour formats.
            var date = new DateTime(2026, 12, 13, 4, 8, 36);
            PortalApiFixture.Save(ServiceRouteData.App.AuditLog.SAVE_AUDIT_LOG, new AuditlogModel { PatientID = patientId, RecordID = Guid.NewGuid(), RecordType = (int)NoteType.Consultation, ActionType = (int)ActionType.Deleted, MedicalRecordDate = date, CreatedDate = date });
            CultureInfo culture = CultureInfo.CurrentCulture;
            // en-US reads month first. The finally block restores the caller's culture even when
            // an assertion fails.
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            try
            {
                DataRow row = Assert.Single(AuditLogReportData(patientId).Tables["Audit_Log_Record_Report"].Rows.Cast<DataRow>());
                // As PdfAuditedPatientHistoryReport writes them, with the practice's format dd/MM/yyyy.
                row["MedicalRecordDate"] = CommonResource.ParseRdrDateTime(row["MedicalRecordDate"]).ToString("dd/MM/yyyy");
                // "hh" is the 12-hour hour with no AM/PM marker, so 04:08:36 stays "04:08:36". An
                // afternoon time would not match its 24-hour form.
                row["CreatedDate"] = Convert.ToDateTime(row["CreatedDate"]).ToString("dd/MM/yyyy hh:mm:ss");

                // The last two expected values are the names of NoteType.Consultation and
                // ActionType.Deleted, the values saved above.
                Assert.Equal(new[] { "13/12/2026", "13/12/2026 04:08:36", "Consultation", "Deleted" }, new[] { "MedicalRecordDate", "CreatedDate", "MedicalRecordType", "ActionTypeDesc" }.Select(c => row[c].ToString()));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        /// <summary>The medical history's Audit Log button uploads the PDF of the patient's audit log and opens the copy CommonResource.DownloadAuditlogFile unpacks.</summary>
        [Fact]
        public void AuditLogPdfUploadedForAPatientIsDownloadedWithItsEntries()
        {
            Guid patientId = SavedChart("Nala").PatientID;
            PortalApiFixture.Save(ServiceRouteData.App.AuditLog.SAVE_AUDIT_LOG, new AuditlogModel { PatientID = patientId, RecordID = Guid.NewGuid() });
            PortalApiFixture.Save(ServiceRouteData.App.AuditLog.SAVE_AUDIT_LOG, new AuditlogModel { PatientID = patientId, RecordID = Guid.NewGuid() });
            // The report's RecordIDs become the file's lines, so the downloaded copy can be
            // matched back to these entries.
            string[] entries = AuditLogReportData(patientId).Tables["Audit_Log_Record_Report"].Rows.Cast<DataRow>().Select(r => r["RecordID"].ToString()).ToArray();

            // As PdfAuditedPatientHistoryReport uploads the PDF made from those rows.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            // A random part in the name keeps this upload apart from files of earlier runs.
            string name = "Audited Patient Medical History for Nala " + Guid.NewGuid().ToString("N") + ".pdf";
            Directory.CreateDirectory(folder);
            File.WriteAllLines(Path.Combine(folder, name), entries);
            var report = new PatientReportProxy { PatientID = patientId, ChartID = Guid.NewGuid(), Type = ChartType.ChartHistory, Files = new List<FileProxy> { new FileProxy { Path = folder, FileName = name } } };
            // The upload result must hold exactly one element.
            Assert.Single(APIHelper<FileResultProxy>.PostFilesAsync(ServiceRouteData.App.Common.UPLOAD_PATIENT_REPORT, report, SourceIdenfifier.Desktop, null));
            // The local copy is deleted, so the file read below can only come from the download.
            Directory.Delete(folder, true);

            // DownloadAuditlogFile returns a folder, and the file keeps the name it was uploaded
            // with.
            string downloaded = Path.Combine(CommonResource.DownloadAuditlogFile(patientId), name);
            // Intersect removes duplicates, so a count of 2 means both saved record IDs came back.
            Assert.Equal(2, File.ReadAllLines(downloaded).Intersect(entries).Count());
            File.Delete(downloaded);
        }

        /// <summary>The medical records report shows the note that its view model reads, with the note's patient and owner.</summary>
        [Fact]
        public void NoteReportNamesItsPatientAndOwner()
        {
            Guid noteId = PortalApiFixture.Save(ServiceRouteData.App.Notes.SAVE_NOTES, new NotesModel { PatientID = SavedChart("Pip").PatientID, Date = DateTime.Today });

            // The note's ID is passed as the Animal's ID, and GetNote reads the note by it.
            NotesModel note = new MedicalRecordsReportViewModel(new Animal { ID = noteId }).GetNote();

            Assert.Equal(new[] { "Pip", "Owner" }, new[] { note.PatientName, note.ClientLastName });
        }

        /// <summary>A note's tables as the medical record export reads them (ExportChart.ConvertHTMLTablesToDataSet).</summary>
        private static DataSet NoteTables(string html, List<string> widths)
        {
            // widths is a reference type, so rows the method adds to it are seen by the caller's
            // list after Invoke.
            var args = new object[] { html, widths };
            return (DataSet)typeof(ExportChart).GetMethod("ConvertHTMLTablesToDataSet", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
        }

        [Fact]
        public void NoteTableWithHeadersIsReadForTheExport()
        {
            // The header cells become the column names. The upper-case tags check that the reader
            // does not depend on tag case.
            DataSet tables = NoteTables("<div><TABLE><TR><TH>Tooth</TH><TH>Finding</TH></TR><TR><TD>104</TD><TD>Fracture</TD></TR></TABLE></div>", new List<string>());

            Assert.Equal(new object[] { "104", "Fracture" }, new[] { tables.Tables[0].Rows[0]["Tooth"], tables.Tables[0].Rows[0]["Finding"] });
        }

        [Fact]
        public void NoteTableCellWithoutAWidthIsReadForTheExport()
        {
            var widths = new List<string>();
            // Only the first cell has a width, and the table has no header row.
            DataSet tables = NoteTables("<div><table><tr><td style=\"width:72pt;\">104</td><td>Fracture</td></tr></table></div>", widths);

            // With no headers, columns are named Notes1 and Notes2 in cell order.
            Assert.Equal(new object[] { "104", "Fracture" }, new[] { tables.Tables[0].Rows[0]["Notes1"], tables.Tables[0].Rows[0]["Notes2"] });
            // 72pt is one inch at 72 points per inch, so the first width reads "1in". The cell
            // without a width adds null.
            Assert.Equal(new[] { "1in", null }, widths);
        }
    }
}
