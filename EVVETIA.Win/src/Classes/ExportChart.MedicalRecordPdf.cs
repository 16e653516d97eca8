/*
 * Renders one medical-record note to a PDF and uploads it as a patient report.
 * PdfMedicalRecordsReport loads the note's dataset, converts the RTF notes to HTML and picks one
 * of two RDLC templates: a table layout when the HTML holds a "<table", otherwise a plain one. The
 * header fields are passed to the template as small HTML snippets through report parameters. The
 * chosen template is copied into the Reports folder under a per-record name, after earlier
 * generated copies there are deleted. A local ReportViewer then renders it, the PDF is written
 * under the user's Temp folder, and that file is posted to the patient-report upload route.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Proxies;
using EVVETIA.Objects.Proxies.Charts;
using EVVETIA.Objects.Proxies.Common;
using EVVETIA.Objects.Proxies.Common.Files;
using EVVETIA.Win.ViewModels.Common;
using BusinessObjects;
using Microsoft.Reporting.WinForms;
using Telerik.Windows.Data;
using Application = System.Windows.Application;
using Cursors = System.Windows.Input.Cursors;
using DataTable = System.Data.DataTable;
using DataView = System.Data.DataView;
using PageOrientation = Microsoft.Reporting.WinForms.PageOrientation;
using Size = System.Windows.Size;
using SizeF = System.Drawing.SizeF;

namespace EVVETIA.Win.Classes
{
    public static partial class ExportChart
    {
        /// <summary>
        /// Only row 0 of Medical_Record_Report supplies the header values, so an empty table
        /// throws. When given, pBodyWeight must contain "[$]", or reading actResult[1] fails.
        /// pRecordType is used both in the output file names and to decide whether body weight is
        /// shown.
        /// </summary>
        public static void PdfMedicalRecordsReport(Guid pNotesID, string pRecordType, string pBodyWeight = null)
        {
            // The Temp folder is created up front because the finished PDF is written there near
            // the end.
            var TempPath = currentUser.BasePath + "\\Temp\\";
            if (!System.IO.Directory.Exists(TempPath))
            {
                System.IO.Directory.CreateDirectory(TempPath);
            }
            List<string> colWidthList = new List<string>();

            string Notextbeforetable = string.Empty;
            string Notextaftertable = string.Empty;
            string Client = "";
            string PatientName = "";
            string PatientID = "";
            string ClientDetails = string.Empty;
            string ClientLastName = string.Empty;
            string ClientFrontName = string.Empty;
            string RdrNotes = "";
            ReportViewer reportViewer = new ReportViewer();
            var spath1 = currentUser.BasePath;
            DataSet ds = new DataSet();
            ds = MedicalRecordsReport(pNotesID, false);
            Client = ds.Tables["Medical_Record_Report"].Rows[0]["ClientName"].ToString();
            PatientName = ds.Tables["Medical_Record_Report"].Rows[0]["PatientName"].ToString();
            PatientID = ds.Tables["Medical_Record_Report"].Rows[0]["PatientID"].ToString();
            // NoteId must hold a Guid string, or the constructor throws FormatException; it later
            // becomes the uploaded report's ChartID.
            Guid NoteID = new Guid(ds.Tables["Medical_Record_Report"].Rows[0]["NoteId"].ToString());
            RdrNotes = convertRtfToHTML(ds.Tables["Medical_Record_Report"].Rows[0]["Notes"].ToString());
            // An empty conversion is replaced with a single space, so the Notes parameter and the
            // later "<table" checks always work on a non-empty string.
            if (string.IsNullOrEmpty(RdrNotes))
                RdrNotes = " ";
            RdrNotes = FormatedNotes(RdrNotes);
            ClientDetails = ds.Tables["Medical_Record_Report"].Rows[0]["ClientLastName"].ToString();
            ClientLastName = CommonResource.RemoveSpecialChars(ClientDetails);
            ClientFrontName = CommonResource.RemoveSpecialChars(PatientName);
            string clientname = (PatientName == null ? "" : PatientName) + (ClientDetails == null ? "" : " " + ClientDetails);
            var dt = ds.Tables["Medical_Record_Report"];
            var fileDt = ds.Tables["File_Details_Table"];
            var logoPath = "";
            var filepath = TempPath + "MedicalRecord.Jpeg";
            // A logo path is set only when the UserSetting has one. If the currentUser logo file
            // exists under BasePath, the UserSetting path is combined with BasePath; otherwise the
            // path falls back to BasePath\PracticeID\<logo file name>. With no logo setting,
            // logoPath stays empty.
            if (((EVVETIA.Objects.Models.Admin.UserSetting)Application.Current.Properties["UserSetting"]).PracticeLogoFilePath != null)
            {
                if (currentUser.PracticeLogoFilePath != null && System.IO.File.Exists(System.IO.Path.Combine(currentUser.BasePath,
                        currentUser.PracticeLogoFilePath)))
                {
                    logoPath = System.IO.Path.Combine(currentUser.BasePath,
                        ((EVVETIA.Objects.Models.Admin.UserSetting)Application.Current.Properties["UserSetting"]).PracticeLogoFilePath);
                }
                else
                {
                    logoPath = System.IO.Path.Combine(currentUser.BasePath, currentUser.CurrentUser.PracticeID.ToString(),
                        System.IO.Path.GetFileName(currentUser.PracticeLogoFilePath));
                }
            }

            string datefmt = ((EVVETIA.Objects.Models.Admin.UserSetting)Application.Current.Properties["UserSetting"]).DateFormat;
            var date1 = CommonResource.ParseRdrDateTime(ds.Tables["Medical_Record_Report"].Rows[0]["Date"].ToString());
            // The display date uses the user's format unchanged. The next line swaps "/" for "-"
            // so the same format can go into file names, for example "dd/MM/yyyy" becomes
            // "dd-MM-yyyy".
            var date = date1.ToString(datefmt);           
            datefmt = datefmt.Replace("/", "-");
            // This is re-read because datefmt was just altered, and file timestamps should keep
            // the user's original separators.
            var printDateTimeFormat = ((EVVETIA.Objects.Models.Admin.UserSetting)Application.Current.Properties["UserSetting"]).DateFormat;
            // Every report row gets the same logo and image paths, so the template can bind them
            // per row.
            foreach (DataRow dr in dt.Rows)
            {
                dr["LogoPath"] = logoPath;
                dr["FilePath"] = filepath;
            }
            foreach (DataRow dr in fileDt.Rows)
            {
                // CreatedDate is rewritten as text in the user's format plus " HH:mm:ss".
                // Convert.ToDateTime throws on a DBNull value here.
                dr["CreatedDate"] = Convert.ToDateTime(dr["CreatedDate"]).ToString(printDateTimeFormat + " HH:mm:ss");
            }



            var redPath = "";
            var pdfPath = "";
            var outPath = "";
            DataSet Objds = new DataSet();
            if (RdrNotes.Contains("<table"))
            {
                // This fills colWidthList with the HTML column widths; the first table of Objds is
                // later bound as the "NotesTable" data source.
                Objds = ConvertHTMLTablesToDataSet(RdrNotes, ref colWidthList);
                ResetTableCilumanWidth(colWidthList, "");
                Notextbeforetable = string.Empty;
                Notextbeforetable = RdrNotes;
                // Only the first table is split out. The text before it runs from just after the
                // first "<div>" up to "<table", and the text after runs from just past "</table>"
                // to the next "</div>". For "<div>A<table>..</table>B</div>" this gives "A" and
                // "B".
                Notextbeforetable = Notextbeforetable.Substring(Notextbeforetable.IndexOf("<div>") + 5);
                Notextbeforetable = Notextbeforetable.Substring(0, Notextbeforetable.IndexOf("<table"));
                Notextaftertable = string.Empty;
                Notextaftertable = RdrNotes;
                Notextaftertable = Notextaftertable.Substring(Notextaftertable.IndexOf("</table>") + 8);
                Notextaftertable = Notextaftertable.Substring(0, Notextaftertable.IndexOf("</div>"));
                // In the after-text, paragraphs are rewritten as divs, keeping their inline style
                // attribute.
                Notextaftertable = Notextaftertable.Replace("<p style=\"", "<div style=\"");
                Notextaftertable = Notextaftertable.Replace("</p>", "</div>");
            }
            // The array sizes match the templates: 9 parameters for the plain report, and 26 for
            // the table report (11 fixed plus 15 column widths).
            var MdicalRecordparam = new ReportParameter[9];
            var MdicalRecordparamTable = new ReportParameter[26];
            // The template copy is named "<RecordType> for <patient> <client last name>
            // <date>.rdlc", with dots removed from the names. The PDF later reuses the same base
            // name.
            outPath = pRecordType + " for " + ClientFrontName.Replace(".", "") + " " + ClientLastName.Replace(".", "") + " " + date1.ToString(datefmt) + ".rdlc";
            // Each header snippet is a fixed HTML line with a bold label and a placeholder that is
            // replaced by the record's value.
            var DatecliPara = "<div style=\"margin:0pt 0pt 0pt 0pt;\"><span style=\"font-family:'Segoe UI';font-size:10pt;color:#000000;font-weight:bold\">&nbsp;&nbsp;&nbsp;&nbsp Patient: </span><span style=\"font-family:'Segoe UI';font-size:9pt;color:#000000;\">[CLIENTNAME]</span></div>";
            DatecliPara = DatecliPara.Replace("[CLIENTNAME]", clientname);
            var DatePara = "<div style=\"margin:0pt 0pt 0pt 0pt;\"><span style=\"font-family:'Segoe UI';font-size:10pt;color:#000000;font-weight:bold\">Date: </span><span style=\"font-family:'Segoe UI';font-size:9pt;color:#000000;\">[DATE]</span></div>";
            DatePara = DatePara.Replace("[DATE]", date);
            var PatiendIDPara = "<div style=\"margin:0pt 0pt 0pt 0pt;\"><span style=\"font-family:'Segoe UI';font-size:10pt;color:#000000;font-weight:bold\">Patient ID: </span><span style=\"font-family:'Segoe UI';font-size:9pt;color:#000000;\">[PatientID]</span></div>";
            PatiendIDPara = PatiendIDPara.Replace("[PatientID]", ds.Tables["Medical_Record_Report"].Rows[0]["PatientCode"].ToString());
            var VeterinarianPara = "<div style=\"margin:0pt 0pt 0pt 0pt;\"><span style=\"font-family:'Segoe UI';font-size:10pt;color:#000000;font-weight:bold\">Veterinarian: </span><span style=\"font-family:'Segoe UI';font-size:9pt;color:#000000;\">[Veterinarian]</span></div>";
            VeterinarianPara = VeterinarianPara.Replace("[Veterinarian]", ds.Tables["Medical_Record_Report"].Rows[0]["VetName"].ToString());
            var bodyweight = string.Empty;
            // The string "Not Exist" marks body weight as absent. Otherwise pBodyWeight is split
            // as "label[$]value", for example "Weight:[$]12.5" becomes label "Weight:" and value
            // "12.5". An empty value becomes "0.0".
            if (string.IsNullOrEmpty(pBodyWeight))
            {
                bodyweight = "Not Exist";
            }
            else
            {
                string[] actSplit = new string[] { "[$]" };
                var actResult = pBodyWeight.Split(actSplit, StringSplitOptions.None);
                var type = actResult[0];
                var result = actResult[1];
                if (string.IsNullOrEmpty(result))
                    result = "0.0";
                bodyweight = "<div style=\"margin:0pt 0pt 0pt 0pt;\"><span style=\"font-family:'Segoe UI';font-size:10pt;color:#000000;font-weight:bold\">" + type + " </span><span style=\"font-family:'Segoe UI';font-size:9pt;color:#000000;\">[BODYWEIGHT]</span></div>";
                bodyweight = bodyweight.Replace("[BODYWEIGHT]", result);

            }
            // Body weight is kept only for record types starting with "Body"; for any other type
            // it is reset even when supplied.
            if (!pRecordType.StartsWith("Body"))
            {
                bodyweight = "Not Exist";
            }
            if (RdrNotes.Contains("<table"))
            {
                MdicalRecordparamTable[0] = new ReportParameter("DateFormate", DatePara);
                MdicalRecordparamTable[1] = new ReportParameter("RecordType", pRecordType);
                MdicalRecordparamTable[2] = new ReportParameter("PracticeName", currentUser.CurrentUser.PracticeName);
                MdicalRecordparamTable[3] = new ReportParameter("Notes", RdrNotes);
                MdicalRecordparamTable[4] = new ReportParameter("ClientSirName", DatecliPara);

                MdicalRecordparamTable[5] = new ReportParameter("TableBeforeText", Notextbeforetable);
                MdicalRecordparamTable[6] = new ReportParameter("TableAfterText", Notextaftertable);
                MdicalRecordparamTable[7] = new ReportParameter("PatientID", PatiendIDPara);
                MdicalRecordparamTable[8] = new ReportParameter("Veterinarian", VeterinarianPara);
                MdicalRecordparamTable[9] = new ReportParameter("BodyWeight", bodyweight);
                MdicalRecordparamTable[10] = new ReportParameter("IsFileShow", IsImageViewShow.ToString());
                // This fills NotesWidth1..NotesWidth15 at indices 11..25. With 3 HTML columns,
                // widths 1-3 come from colWidthList (null becomes "0") and widths 4-15 are "0in".
                for (var i = 0; i < 15; i++)
                {
                    var colname = "NotesWidth" + (i + 1);
                    if (i < colWidthList.Count)
                    {
                        MdicalRecordparamTable[i + 11] = new ReportParameter(colname, (colWidthList[i] != null ? colWidthList[i] : "0"));
                    }
                    else
                    {
                        MdicalRecordparamTable[i + 11] = new ReportParameter(colname, "0in");
                    }
                }
                // The template path is chosen alongside the parameter array, because each template
                // expects its own parameter set.
                redPath = currentUser.BasePath + "\\System\\Reports\\MedicalRecordNotesTableReport.rdlc";
            }
            else
            {
                MdicalRecordparam[0] = new ReportParameter("DateFormate", DatePara);
                MdicalRecordparam[1] = new ReportParameter("RecordType", pRecordType);
                MdicalRecordparam[2] = new ReportParameter("PracticeName", currentUser.CurrentUser.PracticeName);
                MdicalRecordparam[3] = new ReportParameter("Notes", RdrNotes);
                MdicalRecordparam[4] = new ReportParameter("ClientSirName", DatecliPara);
                MdicalRecordparam[5] = new ReportParameter("PatientID", PatiendIDPara);
                MdicalRecordparam[6] = new ReportParameter("Veterinarian", VeterinarianPara);
                MdicalRecordparam[7] = new ReportParameter("BodyWeight", bodyweight);
                MdicalRecordparam[8] = new ReportParameter("IsFileShow", IsImageViewShow.ToString());
                redPath = currentUser.BasePath + "\\System\\Reports\\MedicalRecordNotesImageReport.rdlc";
            }

            pdfPath = currentUser.BasePath + "\\System\\Reports\\" + outPath;
            var fPath = currentUser.BasePath + "\\System\\Reports\\";
            var lDelFiles = new List<string>();
            // "* for *.rdlc" also matches what "*Chart for *.rdlc" matches, so one file can be
            // listed twice. The existence check in the loop below stops the second delete from
            // throwing.
            lDelFiles.Add("*Chart for *.rdlc");
            lDelFiles.Add("* for *.rdlc");
            var Files = new List<string>();
            foreach (var s in lDelFiles)
            {
                Files.AddRange(Directory.GetFiles(fPath, s).ToList());
            }

            foreach (string file in Files)
            {
                //Check if is file exist
                if (System.IO.File.Exists(file))
                {
                    //Change file mode to 'Normal'
                    System.IO.File.SetAttributes(file, FileAttributes.Normal);
                    //Delete file
                    System.IO.File.Delete(file);
                }
            }

            // The template is copied over any file with the same name, and the viewer then loads
            // this copy instead of the shared template.
            System.IO.File.Copy(redPath, pdfPath, true);


            reportViewer.LocalReport.ReportPath = pdfPath;

            if (RdrNotes.Contains("<table"))
            {
                // These data source names must match the dataset names defined in the RDLC, or
                // rendering fails.
                var _MedicalRec = new ReportDataSource("Medical_Record_Report", ds.Tables["Medical_Record_Report"]);
                var NotesDataSource = new ReportDataSource("NotesTable", Objds.Tables[0]);
                var FileDetails = new ReportDataSource("File_Details_Table", ds.Tables["File_Details_Table"]);
                // Set report data source
                reportViewer.LocalReport.EnableExternalImages = true;
                reportViewer.LocalReport.DataSources.Add(_MedicalRec);
                reportViewer.LocalReport.DataSources.Add(NotesDataSource);
                reportViewer.LocalReport.DataSources.Add(FileDetails);
            }
            else
            {
                var _MedicalRec = new ReportDataSource("Medical_Record_Report", ds.Tables["Medical_Record_Report"]);
                var FileDetails = new ReportDataSource("File_Details_Table", ds.Tables["File_Details_Table"]);

                
                    reportViewer.LocalReport.EnableExternalImages = true;
                reportViewer.LocalReport.DataSources.Add(_MedicalRec);
                    reportViewer.LocalReport.DataSources.Add(FileDetails);

            }


            // Parameters are applied only when the formatted date is non-empty. The array applied
            // must come from the same branch as the loaded template.
            if (date != "")
            {
                if (RdrNotes.Contains("<table"))
                {
                    reportViewer.LocalReport.SetParameters(MdicalRecordparamTable);
                }
                else
                {
                    reportViewer.LocalReport.SetParameters(MdicalRecordparam);

                }
                reportViewer.LocalReport.Refresh();
            }
            reportViewer.RefreshReport();

            string encoding = null;
            string mimeType;
            string fileNameExtension;
            Warning[] warnings;
            string[] streams;
            // Render("PDF") returns the whole document as a byte array; the out values are not
            // used afterwards.
            var bytes = reportViewer.LocalReport.Render("PDF", null, out mimeType, out encoding, out fileNameExtension, out streams, out warnings);
            var fileFullName = pRecordType + " for " + ClientFrontName.Replace(".", "") + " " + ClientLastName.Replace(".", "") + " " + date1.ToString(datefmt) + ".pdf";
            // FileMode.Create overwrites an earlier PDF with the same record type, names and date.
            using (var stream = new FileStream(spath1 + "\\Temp\\" + fileFullName, FileMode.Create))
            {
                stream.Write(bytes, 0, bytes.Length);
            }
            // The viewer's report resources are released once the bytes are on disk.
            reportViewer.LocalReport.ReleaseSandboxAppDomain();
            reportViewer.LocalReport.Dispose();
            reportViewer.Dispose();
            var TempPath2 = spath1 + "\\Temp\\";
            var MercuyReportFiles = new List<FileProxy>();
            MercuyReportFiles.Add(new FileProxy
            {
                Path = TempPath2,
                FileName = fileFullName
            });

            // The PatientID column must parse as a Guid. The report is tagged as a MedicalRecord
            // chart for this note.
            var MercuyReportmodel = new PatientReportProxy
            {
                PatientID = new Guid(PatientID),
                Type = ChartType.MedicalRecord,
                Files = MercuyReportFiles,
                ChartID = NoteID
            };
            // This posts the PDF from Temp to the patient-report upload route. Nothing after it
            // waits for or inspects the result.
            APIHelper<FileResultProxy>.PostFilesAsync(ServiceRouteData.App.Common.UPLOAD_PATIENT_REPORT, MercuyReportmodel, SourceIdenfifier.Desktop);
        }
    }
}
