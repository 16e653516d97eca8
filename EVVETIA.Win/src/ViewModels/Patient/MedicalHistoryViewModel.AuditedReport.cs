/*
 * Builds a patient medical history PDF, either the audit-log variant or the plain one depending on
 * _isAuditLogReport, from the audit data returned by AuditlogRecordsReportData. The record rows
 * are rewritten for display, and header parameters are filled as HTML snippets. A fresh copy of
 * the RDLC template is rendered through a ReportViewer's LocalReport into the Temp folder under
 * currentUser.BasePath. The PDF is uploaded as a patient report. After a successful upload, the
 * service's copy, or else the newest matching file in the local AuditLog folder, is copied to a
 * name built from the client surname and opened. The order matters: rows are edited before the
 * table is bound, the template copy exists before ReportPath points at it, and the upload happens
 * before the local Temp PDF is deleted.
 */
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Proxies.Charts;
using EVVETIA.Objects.Proxies.Common;
using EVVETIA.Objects.Proxies.Common.Files;
using EVVETIA.Win.Models;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.Views.Partial;
using Microsoft.Reporting.WinForms;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;

namespace EVVETIA.Win.ViewModels.Patient
{
    public partial class MedicalHistoryViewModel : GenericFormViewModel, IGenericView
    {
        #region *** Audited Pdf Report ***
        /// <summary>
        /// Navigate to Audited Patient Medical History Report
        /// </summary>
        /// <param name="pPatientID">Patient Id</param>
        /// <param name="listPatientHistory">Audit Log Data</param>
        private void PdfAuditedPatientHistoryReport(Guid pPatientID, List<Models.Patient> listPatientHistory)
        {
            // The Temp folder under BasePath receives the rendered PDF and later the renamed copy
            // that is opened, so it must exist before the write below.
            string tempDir = currentUser.BasePath + "\\Temp\\";

            if (!Directory.Exists(tempDir))
            {
                Directory.CreateDirectory(tempDir);
            }
            var reportViewer = new Microsoft.Reporting.WinForms.ReportViewer();

            string outputFolder = currentUser.BasePath;

            // Both tables used below, Audit_Log_Record_Report and Audit_Log_Patient_Details, are
            // read through Rows[0], so each is expected to hold at least one row or indexing
            // throws.
            var ds = AuditlogRecordsReportData(pPatientID, listPatientHistory);

            DataTable dt = ds.Tables["Audit_Log_Record_Report"];

            string strPracticelogo = string.Empty;
            string strauditlogbtn = string.Empty;
            string strFilePath = ds.Tables["Audit_Log_Record_Report"].Rows[0]["FilePath"].ToString();
            string strPath = currentUser.BasePath;

            // The logo path stays empty unless the UserSetting stored in the application
            // properties has a logo path. If the user's own logo file exists under BasePath, the
            // setting's relative path is combined with BasePath. Otherwise the file name is looked
            // for in a folder named after the practice ID.
            if ((Application.Current.Properties["UserSetting"] as UserSetting).PracticeLogoFilePath != null)
            {

                if (currentUser.PracticeLogoFilePath != null && File.Exists(Path.Combine(currentUser.BasePath, currentUser.PracticeLogoFilePath)))
                {
                    strPracticelogo = Path.Combine(currentUser.BasePath, (Application.Current.Properties["UserSetting"] as UserSetting).PracticeLogoFilePath);
                }
                else
                {
                    strPracticelogo = Path.Combine(currentUser.BasePath, currentUser.CurrentUser.PracticeID.ToString(), Path.GetFileName(currentUser.PracticeLogoFilePath));
                }
            }

            string patientName = ds.Tables["Audit_Log_Patient_Details"].Rows[0]["PatientName"].ToString();
            string strClinetSurName = ds.Tables["Audit_Log_Patient_Details"].Rows[0]["ClientSurName"].ToString();
            // Both variables start from the same user date format. dateFormate is then changed for
            // use inside file names, while dtFormat keeps the original for the row values.
            string dateFormate = (Application.Current.Properties["UserSetting"] as UserSetting).DateFormat;
            string dtFormat = (Application.Current.Properties["UserSetting"] as UserSetting).DateFormat;
            var currentUTCDateTime = DateTime.UtcNow;
            // The header date is formatted before the slash replacement, so it keeps the user's
            // separators. For example, "dd/MM/yyyy" is used here, and "dd-MM-yyyy" is used for the
            // template file name below.
            var strCurrentDateTime = currentUTCDateTime.ToString(dateFormate);
            dateFormate = dateFormate.Replace("/", "-");

            // Every row that is not a deletion points at this image under System, and every row
            // gets the same logo path, so the report reads both as row fields.
            strauditlogbtn = Path.Combine(strPath, "System\\ShowAuditlogButtion.png");
            foreach (DataRow r in dt.Rows)
            {
                r["LogoPath"] = strPracticelogo;

                // HIC-274: Name should be consistent across all parts of the system
                if (r["MedicalRecordType"].ToString() == "Home Care")
                {
                    r["MedicalRecordType"] = "Annotated Client Education";
                }

                // This change is done for HIC-272, Deleted status should not be there.
                if (r["ActionTypeDesc"].ToString() == "Deleted")
                {
                    r["ViewImagePath"] = "";
                }
                else
                {
                    r["ViewImagePath"] = strauditlogbtn;
                }
                // This runs after the Home Care rename, so a file row of that type becomes
                // "Annotated Client Education *".
                if (Convert.ToBoolean(r["IsFile"]))
                {
                    r["MedicalRecordType"] = r["MedicalRecordType"]?.ToString() + " *";
                }

                // Dates are turned into display strings in the user's format here, so the template
                // receives text, not date values, times on the 24-hour clock.
                r["MedicalRecordDate"] = CommonResource.ParseRdrDateTime(r["MedicalRecordDate"]).ToString(dtFormat);
                r["CreatedDate"] = Convert.ToDateTime(r["CreatedDate"]).ToString(dtFormat + " HH:mm:ss");
            }

            string strLogoheader = "";
            string strsource = "";
            string strdest = "";
            string strFileReportDir = "";
            var filessource = new List<string>();

            // Seven parameters are passed by name, and the names must match those declared in the
            // template. Some names do not describe their content: DateFormate carries the date
            // HTML and Veterinarian carries the species HTML.
            var parameters = new ReportParameter[7];
            string strclient = "<div style=\"margin:0pt 0pt 0pt 0pt;\"><span style=\"font-family:'Segoe UI';font-size:10pt;color:#000000;font-weight:bold\">&nbsp;&nbsp;&nbsp;&nbsp;Patient: </span><span style=\"font-family:'Segoe UI';font-size:9pt;color:#000000;\">[CLIENTNAME]</span></div>";
            // Each HTML snippet has a bracketed placeholder that is replaced with a value from the
            // patient details row or with the current date string.
            strclient = strclient.Replace("[CLIENTNAME]", strClinetSurName);
            string strpatientid = "<div style=\"margin:0pt 0pt 0pt 0pt;\"><span style=\"font-family:'Segoe UI';font-size:10pt;color:#000000;font-weight:bold\">Patient ID: </span><span style=\"font-family:'Segoe UI';font-size:9pt;color:#000000;\">[PatientID]</span></div>";
            strpatientid = strpatientid.Replace("[PatientID]", ds.Tables["Audit_Log_Patient_Details"].Rows[0]["PatientCode"].ToString());
            string strspecies = "<div style=\"margin:0pt 0pt 0pt 0pt;\"><span style=\"font-family:'Segoe UI';font-size:10pt;color:#000000;font-weight:bold\">&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;Species: </span><span style=\"font-family:'Segoe UI';font-size:9pt;color:#000000;\">[Species]</span></div>";
            strspecies = strspecies.Replace("[Species]", ds.Tables["Audit_Log_Patient_Details"].Rows[0]["Species"].ToString());
            string strddate = "<div style=\"margin:0pt 0pt 0pt 0pt;\"><span style=\"font-family:'Segoe UI';font-size:10pt;color:#000000;font-weight:bold\">Date: </span><span style=\"font-family:'Segoe UI';font-size:9pt;color:#000000;\">[DATE]</span></div>";
            strddate = strddate.Replace("[DATE]", strCurrentDateTime);

            // This is the name of the per-run template copy: the patient name with dots removed,
            // then the UTC date in the dashed format, for example "Audited Patient Medical History
            // for Max dd-MM-yyyy.rdlc" when the patient name is "Max.".
            strsource = "Audited Patient Medical History for " + patientName.Replace(".", "") + " " + currentUTCDateTime.ToString(dateFormate) + ".rdlc";

            if (_isAuditLogReport)
            {
                parameters[0] = new ReportParameter("ReportTitle", "Patient Medical History Audit Log");
            }
            else
            {
                parameters[0] = new ReportParameter("ReportTitle", "Patient Medical History");
            }

            parameters[1] = new ReportParameter("DateFormate", strddate);
            parameters[2] = new ReportParameter("PracticeLogo", strPracticelogo);
            parameters[3] = new ReportParameter("PracticeName", currentUser.CurrentUser.PracticeName);
            parameters[4] = new ReportParameter("ClientSirName", strclient);
            parameters[5] = new ReportParameter("PatientID", strpatientid);
            parameters[6] = new ReportParameter("Veterinarian", strspecies);


            // The audit-log flag chooses both the title parameter above and which of the two
            // template files under System\Reports is copied.
            if (_isAuditLogReport)
            {
                strLogoheader = Path.Combine(currentUser.BasePath, "System\\Reports\\PatientMedicalHistoryAuditlogReport.rdlc");
            }
            else
            {
                strLogoheader = Path.Combine(currentUser.BasePath, "System\\Reports\\PatientMedicalHistoryReport.rdlc");
            }
            strFileReportDir = Path.Combine(currentUser.BasePath, "System\\Reports\\");
            strdest = currentUser.BasePath + "\\System\\Reports\\" + strsource;
            // This pattern matches earlier per-run copies made from strsource but not the two
            // source templates. Each match loses its attributes and is deleted, and a failure,
            // such as a file still in use, is ignored so the run continues.
            filessource.Add("*Audited Patient Medical History for *.rdlc");
            var allRptfiles = new List<string>();
            foreach (string filesource in filessource)
            {
                allRptfiles.AddRange((System.IO.Directory.GetFiles(strFileReportDir, filesource)).ToList());
            }
            foreach (var rptFile in allRptfiles)
            {
                try
                {
                    File.SetAttributes(rptFile, FileAttributes.Normal);
                    File.Delete(rptFile);
                }
                catch (Exception ex)
                {
                }
            }

            // The chosen template is copied over strdest, overwriting a copy of the same name, and
            // the viewer loads this copy rather than the source template.
            System.IO.File.Copy(strLogoheader, strdest, true);
            reportViewer.LocalReport.ReportPath = strdest;
            // Only the record table is bound. Its name must equal the dataset name inside the
            // template for LocalReport to fill it, while the patient details reach the report only
            // through the parameters.
            var rptDataSource = new ReportDataSource("Audit_Log_Record_Report", ds.Tables["Audit_Log_Record_Report"]);
            // External images must be enabled for the report to load images from file paths such
            // as the logo and button paths written into the rows.
            reportViewer.LocalReport.EnableExternalImages = true;
            reportViewer.LocalReport.EnableHyperlinks = true;

            reportViewer.LocalReport.DataSources.Add(rptDataSource);
            reportViewer.LocalReport.SetParameters(parameters);

            reportViewer.LocalReport.Refresh();
            reportViewer.RefreshReport();

            Warning[] warnings;
            string[] streamIds;
            string mimeType = null;
            string encoding = null;
            string filenameExtension = null;
            // Render returns the whole PDF as a byte array. The mime type, encoding, extension,
            // stream IDs and warnings it also returns are not used afterwards.
            var RenderedBytes = reportViewer.LocalReport.Render("PDF", null, out mimeType, out encoding, out filenameExtension, out streamIds, out warnings);

            // The PDF name has no date part, so each run for the same patient name replaces the
            // previous Temp file through FileMode.Create.
            var strfilename = "Audited Patient Medical History for " + patientName.Replace(".", "") + ".pdf";

            using (var fs = new FileStream(outputFolder + "\\Temp\\" + strfilename, FileMode.Create))
            {
                fs.Write(RenderedBytes, 0, RenderedBytes.Length);
            }

            //Release the handle of report
            reportViewer.LocalReport.ReleaseSandboxAppDomain();
            // The viewer is disposed only after the bytes have been written to disk, since nothing
            // else keeps them.
            reportViewer.LocalReport.Dispose();
            reportViewer.Dispose();

            string createdBy = string.Empty;
            createdBy = "Created by " + currentUser.CurrentUser.FullName;

            string filepath = outputFolder + "\\Temp\\";

            var files = new List<FileProxy>();
            files.Add(new FileProxy
            {
                Path = filepath,
                FileName = strfilename
            });

            // The PatientID Guid round trip through a string gives the same value. ChartID is a
            // new random Guid for each upload, and the PDF is tagged as chart history with a
            // "Created by" line holding the user's full name.
            PatientReportProxy proxy = new PatientReportProxy
            {
                PatientID = new Guid(pPatientID.ToString()),
                ChartID = new Guid(Guid.NewGuid().ToString()),
                Type = ChartType.ChartHistory,
                Files = files,
                PdfSignatureBy = createdBy
            };
            // The upload sends the Temp PDF described by the FileProxy path and name. Only a
            // non-null result with at least one item is treated as success below.
            var result = APIHelper<FileResultProxy>.PostFilesAsync(ServiceRouteData.App.Common.UPLOAD_PATIENT_REPORT, proxy, SourceIdenfifier.Desktop, null);


            // Nothing is opened and no notice is shown when the upload returns no result; the
            // progress loader is then hidden.
            if (result != null && result.Count > 0)
            {
                // After a successful upload the local Temp PDF is removed, and a failed delete is
                // ignored.
                if (File.Exists(outputFolder + "\\Temp\\" + strfilename))
                {
                    try
                    {
                        File.Delete(outputFolder + "\\Temp\\" + strfilename);
                    }
                    catch (Exception ex)
                    {
                    }
                }

                var downloadPath = "";

                // An empty folder path from DownloadAuditlogFile skips the copy-and-open steps,
                // and only the loader is hidden.
                downloadPath = CommonResource.DownloadAuditlogFile(new Guid(pPatientID.ToString()));

                if (!string.IsNullOrEmpty(downloadPath))
                {
                    // The downloaded file is expected under the same name as the uploaded one.
                    downloadPath = downloadPath + "\\" + strfilename;

                    // The opened copy is named after the client surname, with dots and colons
                    // removed. For a non-audit report the "Audited " prefix is dropped, so
                    // "Smith." gives "Patient Medical History for Smith.pdf".
                    var destFileName = "Audited Patient Medical History for " + strClinetSurName.Replace(".", "") + ".pdf";

                    destFileName = destFileName.Replace(":", "");
                    if (!_isAuditLogReport)
                    {
                        destFileName = destFileName.Replace("Audited ", string.Empty);
                    }
                    string strdestFilePath = outputFolder + "\\Temp\\" + destFileName;

                    // An existing copy is deleted first. If that delete, or anything else in the
                    // try, throws, for example because the PDF is still open in a viewer, the
                    // catch copies to a new numbered name instead.
                    if (File.Exists(strdestFilePath))
                    {
                        try
                        {
                            File.Delete(strdestFilePath);
                            if (File.Exists(downloadPath))
                            {
                                File.Copy(downloadPath, strdestFilePath, true);
                            }
                            else
                            {
                                // Fallback: this patient's audited history PDF in the local AuditLog
                                // folder is used, the newest by last write time. If the folder holds none,
                                // fileName stays empty and the combined path names the folder, so
                                // File.Exists is false and nothing is copied.
                                string localSharePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "EVVETIA", "AuditLog").Trim();

                                // In case of Audited Medical History if file is exist directly then file is copy other wise get the filename from audited medical history data path then file is copy
                                string fileName = string.Empty;
                                // GetFiles throws if the AuditLog folder does not exist. Here that
                                // lands in the catch below, but in the two later fallbacks it
                                // leaves the method.
                                var directory = new DirectoryInfo(localSharePath);
                                // The prefix is the uploaded PDF name without ".pdf", and the
                                // newest file by last write time wins. The foreach with break
                                // takes that single result.
                                var file = (from f in directory.GetFiles()
                                            where f.Name.StartsWith(Path.GetFileNameWithoutExtension(strfilename))
                                            orderby f.LastWriteTimeUtc descending
                                            select f).Take(1);

                                foreach (var filename in file)
                                {
                                    fileName = filename.Name;
                                    break;
                                }
                                downloadPath = string.Empty;
                                downloadPath = localSharePath + "\\" + fileName;
                                if (File.Exists(downloadPath))
                                {
                                    File.Copy(downloadPath, strdestFilePath, true);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // _pFileCount is a field, so the suffix grows across calls. For
                            // example, a count of 0 becomes 1 and gives "Audited Patient Medical
                            // History for Smith1.pdf".
                            _pFileCount++;

                            // This numbered name always keeps the "Audited " prefix, whatever
                            // _isAuditLogReport is.
                            string destFileName1 = "Audited Patient Medical History for " + strClinetSurName.Replace(".", "");
                            strdestFilePath = outputFolder + "\\Temp\\" + destFileName1 + _pFileCount.ToString() + ".pdf";
                            if (File.Exists(downloadPath))
                            {
                                File.Copy(downloadPath, strdestFilePath, true);
                            }
                            else
                            {
                                string localSharePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "EVVETIA", "AuditLog").Trim();

                                // In case of Audited Medical History if file is exist directly then file is copy other wise get the filename from audited medical history data path then file is copy
                                string fileName = string.Empty;
                                var directory = new DirectoryInfo(localSharePath);
                                var file = (from f in directory.GetFiles()
                                            where f.Name.StartsWith(Path.GetFileNameWithoutExtension(strfilename))
                                            orderby f.LastWriteTimeUtc descending
                                            select f).Take(1);

                                foreach (var filename in file)
                                {
                                    fileName = filename.Name;
                                    break;
                                }
                                downloadPath = string.Empty;
                                downloadPath = localSharePath + "\\" + fileName;
                                if (File.Exists(downloadPath))
                                {
                                    File.Copy(downloadPath, strdestFilePath, true);
                                }
                            }
                        }
                    }
                    else
                    {
                        // When no copy exists yet, the downloaded file is copied directly, or else
                        // the newest matching AuditLog file is used.
                        if (File.Exists(downloadPath))
                        {
                            File.Copy(downloadPath, strdestFilePath, true);
                        }
                        else
                        {
                            string localSharePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "EVVETIA", "AuditLog").Trim();

                            // In case of Audited Medical History if file is exist directly then file is copy other wise get the filename from audited medical history data path then file is copy
                            string fileName = string.Empty;
                            var directory = new DirectoryInfo(localSharePath);
                            var file = (from f in directory.GetFiles()
                                        where f.Name.StartsWith(Path.GetFileNameWithoutExtension(strfilename))
                                        orderby f.LastWriteTimeUtc descending
                                        select f).Take(1);

                            foreach (var filename in file)
                            {
                                fileName = filename.Name;
                                break;
                            }
                            downloadPath = string.Empty;
                            downloadPath = localSharePath + "\\" + fileName;
                            if (File.Exists(downloadPath))
                            {
                                File.Copy(downloadPath, strdestFilePath, true);
                            }
                        }
                    }
                    // This step runs after every branch above, using whatever downloadPath now
                    // holds (the download path or the AuditLog fallback), and copies over
                    // strdestFilePath again with overwrite.
                    if (File.Exists(downloadPath))
                    {
                        File.Copy(downloadPath, strdestFilePath, true);
                    }
                    else
                    {
                        string localSharePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "EVVETIA", "AuditLog").Trim();

                        // In case of Audited Medical History if file is exist directly then file is copy other wise get the filename from audited medical history data path then file is copy
                        string fileName = string.Empty;
                        var directory = new DirectoryInfo(localSharePath);
                        var file = (from f in directory.GetFiles()
                                    where f.Name.StartsWith(Path.GetFileNameWithoutExtension(strfilename))
                                    orderby f.LastWriteTimeUtc descending
                                    select f).Take(1);

                        foreach (var filename in file)
                        {
                            fileName = filename.Name;
                            break;
                        }
                        downloadPath = string.Empty;
                        downloadPath = localSharePath + "\\" + fileName;
                        if (File.Exists(downloadPath))
                        {
                            File.Copy(downloadPath, strdestFilePath, true);
                        }
                    }

                    // Opening depends only on whether the destination file exists. Process.Start
                    // with a file path hands it to the program associated with PDF files.
                    var strFile = new FileInfo(strdestFilePath);
                    if (strFile.Exists)
                    {
                        Process.Start(strdestFilePath);
                        HideChildFormProgressLoader();
                        CommonResource.RemoveCursor();
                    }
                    else
                    {
                        HideChildFormProgressLoader();
                        // When no copy was produced, the loader is hidden and a modal notice is
                        // shown before the cursor is reset.
                        frmAllertConfirmFor_OK AdccException = new frmAllertConfirmFor_OK("EVVETIA Notice", "A PDF file cannot be read by your system.\n Please install a PDF reader software.", false);
                        AdccException.ShowDialog();
                        CommonResource.RemoveCursor();
                    }
                }
                else
                {
                    // With no download folder, only the progress loader is hidden here.
                    HideChildFormProgressLoader();
                }
            }
            else
            {
                HideChildFormProgressLoader();
                CommonResource.RemoveCursor();
            }
        }
        #endregion
    }
}
