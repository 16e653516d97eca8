/*
 * Builds a PDF of one medical record (note) from a local RDLC report, saves it in the user's Temp
 * folder, uploads it as a patient report, and on success writes an audit-log entry that can
 * trigger a second upload. Report data comes from MedicalRecordsReport, and only the first row of
 * "Medical_Record_Report" supplies the header values. The notes HTML decides the layout. If it
 * contains a table, the table template is bound with the 86-entry param array and a NotesTable
 * source; otherwise the image or flowsheet template is bound with the 69-entry param1 array. The
 * method relies on shared state in currentUser, IsImageViewShow and the
 * Application.Current.Properties entries "UserSetting" and "PracticeID".
 */
#pragma warning disable 1591
namespace EVVETIA.Win.Classes
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    using EVVETIA.Objects;
    using EVVETIA.Objects.Constants;
    using EVVETIA.Objects.Helpers;
    using EVVETIA.Objects.Models.Admin;
    using EVVETIA.Objects.Proxies;
    using EVVETIA.Objects.Proxies.Charts;
    using EVVETIA.Objects.Proxies.Common;
    using EVVETIA.Objects.Proxies.Common.Files;
    using EVVETIA.Win.ViewModels.Common;

    using Telerik.Windows.Controls;

    using EVVETIA.Objects.Models.AuditLog;
    public static partial class ExportChart
    {
        #region PDF
        /// <summary>
        /// pNotesID selects the record and pRecordTitel becomes both the report heading and the
        /// start of the file names. pBodyWeight is read only when the title is "Body Weight".
        /// pActionType chooses the "Created by"/"Edited by" signature line. pIsFile is copied into
        /// the audit log. When IsAdmissionAndConsentForm is true, the audit log and the second
        /// upload are skipped.
        /// </summary>
        public static void PdfMedicalRecordsReportbyAuditlog(Guid pNotesID, string pRecordTitel, NoteType pRecordType, ActionType pActionType, string pBodyWeight = null, bool pIsFile = false, bool IsAdmissionAndConsentForm = false)
        {
            // The flowsheet flag is passed to the data load and later chooses
            // HospitalFlowsheet.rdlc and its four extra data sources. It also blanks the notes, so
            // a flowsheet can never take the table layout.
            bool IsHospitalFlowSheetReport = false;
            if (pRecordType == NoteType.HospitalFlowsheet)
            {
                IsHospitalFlowSheetReport = true;
            }
            // Removing the key first lets Add succeed whether or not "IsSaveChanged" was already
            // set, since adding an existing key to the properties dictionary fails.
            Application.Current.Properties.Remove("IsSaveChanged");
            Application.Current.Properties.Add("IsSaveChanged", false);
            // The Temp folder receives the finished PDF, and the upload later reads it from there.
            // It is created on demand so that the FileStream write further down has a target.
            string directoryPath =  currentUser.BasePath+ "\\Temp\\";
            if (!System.IO.Directory.Exists(directoryPath))
            {
                System.IO.Directory.CreateDirectory(directoryPath);
            }
            List<string> columnsWidth = new List<string>();
            List<System.Data.DataRow> tableAttchment = new List<System.Data.DataRow>();
            string beforeTableText = string.Empty;
            string afterTableText = string.Empty;
            string strClientName = "";
            string strPatientName = "";
            string strPatientID = "";
            string strClientlastname = string.Empty;
            string strClientname1 = string.Empty;
            string NotesDateTime = string.Empty;
            string Notes = "";


            // The viewer is never shown. It is used only to load the copied template, bind data
            // and parameters, and render PDF bytes, and it is disposed after writing.
            Microsoft.Reporting.WinForms.ReportViewer rptv = new Microsoft.Reporting.WinForms.ReportViewer();
            string getPath = currentUser.BasePath;

            DataSet dsReport = new DataSet();
            // Every header value below is read from Rows[0] of "Medical_Record_Report", so the
            // dataset is expected to hold at least one row for this note.
            dsReport = EVVETIA.Win.Classes.ExportChart.MedicalRecordsReport(pNotesID, IsHospitalFlowSheetReport);
            strClientName = dsReport.Tables["Medical_Record_Report"].Rows[0]["ClientName"].ToString();
            strPatientName = dsReport.Tables["Medical_Record_Report"].Rows[0]["PatientName"].ToString();
            strPatientID = dsReport.Tables["Medical_Record_Report"].Rows[0]["PatientID"].ToString();
            // recordID is reused as the ChartID of the first upload and as the audit log's
            // RecordID.
            Guid recordID = new Guid(dsReport.Tables["Medical_Record_Report"].Rows[0]["NoteId"].ToString());
            if (!IsHospitalFlowSheetReport)
            {
                // The stored notes are RTF. They are converted to HTML and then passed through
                // FormatedNotes, and an empty result is replaced by a single space before
                // formatting.
                Notes = convertRtfToHTML(dsReport.Tables["Medical_Record_Report"].Rows[0]["Notes"].ToString());
                if (string.IsNullOrEmpty(Notes))
                {
                    Notes = " ";
                }
                Notes = FormatedNotes(Notes);
                // Discharge notes keep no body text. A single space cannot contain "<table", so
                // discharge notes always use the image templates and param1.
                if (pRecordType == NoteType.DischargeNotes)// AD-4154
                {
                    Notes = " ";
                }

            }
            else
            {
                // Flowsheet reports print their own tables from the Note_Flowsheet sources, so the
                // notes body is reduced to a single space.
                Notes = " ";
            }
            // Despite its name, NotesDateTime holds the client's last name. Its
            // special-character-stripped copy, and that of the patient name, are used only in the
            // .rdlc and .pdf file names.
            NotesDateTime = dsReport.Tables["Medical_Record_Report"].Rows[0]["ClientLastName"].ToString();
            strClientlastname = EVVETIA.Win.ViewModels.Common.CommonResource.RemoveSpecialChars(NotesDateTime);
            strClientname1 = EVVETIA.Win.ViewModels.Common.CommonResource.RemoveSpecialChars(strPatientName);

            // AD-1830
            string showPatientName = (strPatientName ?? "") + ((NotesDateTime == null ? "" : " " + NotesDateTime));
            
            // table2 is the same header table read above, and each of its rows is stamped below.
            // table3 holds the file rows bound as "File_Details_Table".
            DataTable table2 = dsReport.Tables["Medical_Record_Report"];
            DataTable table3 = dsReport.Tables["File_Details_Table"];
            string logoPath = "";
            string AuditlogImagePath = "";
            // Every header row receives this Temp-folder image path in its FilePath column.
            string badgepath = directoryPath + "MedicalRecord.Jpeg";
            string path = currentUser.BasePath;
            // The logo is set only when the user settings name a logo file. Otherwise logoPath
            // stays empty in every row.
            if ((Application.Current.Properties["UserSetting"] as UserSetting).PracticeLogoFilePath != null)
            {
                if ((currentUser.PracticeLogoFilePath != null && System.IO.File.Exists((System.IO.Path.Combine(currentUser.BasePath, currentUser.PracticeLogoFilePath)))))
                {
                    // When the current user's logo exists under BasePath, the path is built from
                    // the UserSetting value instead.
                    logoPath = System.IO.Path.Combine(currentUser.BasePath, (Application.Current.Properties["UserSetting"] as UserSetting).PracticeLogoFilePath);
                }
                else
                {
                    // Fallback: BasePath\<PracticeID>\<logo file name>, built from the file-name
                    // part of the user's logo path alone.
                    logoPath = System.IO.Path.Combine(currentUser.BasePath, currentUser.CurrentUser.PracticeID.ToString(), System.IO.Path.GetFileName(currentUser.PracticeLogoFilePath));
                }
            }
            string sDateFormat = (Application.Current.Properties["UserSetting"] as UserSetting).DateFormat;
            // Dateformat is the record date in the user's display format and becomes the
            // DateFormate parameter. sDateFormat is then altered for file names only.
            DateTime sdate = EVVETIA.Win.ViewModels.Common.CommonResource.ParseRdrDateTime(dsReport.Tables["Medical_Record_Report"].Rows[0]["Date"].ToString());
            string Dateformat = sdate.ToString(sDateFormat);
            // Slashes cannot appear in a Windows file name, so a format such as "MM/dd/yyyy"
            // becomes "MM-dd-yyyy" for the .rdlc and .pdf names built later.
            sDateFormat = sDateFormat.Replace("/", "-");


            string DateFormat = (System.Windows.Application.Current.Properties["UserSetting"] as UserSetting).DateFormat;
            DataTable dtImageDetails = dsReport.Tables["Images_ShownOnReport_FileDetails"];
            // Each header row gets the logo and image paths plus an IsFileShowPageBreak flag. The
            // flag is true when images are shown and either the first row has notes or at least
            // one image row exists.
            foreach (System.Data.DataRow r in table2.Rows)
            {
                r["LogoPath"] = logoPath;
                r["FilePath"] = badgepath;
                //AD-4154
                if (pRecordType == NoteType.DischargeNotes)
                {
                    // This runs before the page-break test. For discharge notes, Rows[0]["Notes"]
                    // is therefore already empty when tested, and the flag depends only on
                    // IsImageViewShow and the image row count.
                    r["Notes"] = "";
                }
                //AD-1709
                if (!string.IsNullOrEmpty(dsReport.Tables["Medical_Record_Report"].Rows[0]["Notes"].ToString()) && IsImageViewShow)
                    r["IsFileShowPageBreak"] = true;
                else
                {
                    // Reached when the first row has no notes or images are hidden. With images
                    // shown, the flag follows whether any image rows exist.
                    if (IsImageViewShow)
                    {
                        if (dtImageDetails.Rows.Count > 0)
                            r["IsFileShowPageBreak"] = true;
                        else
                            r["IsFileShowPageBreak"] = false;

                    }
                    else
                        r["IsFileShowPageBreak"] = false;
                }
            }
            // Every file row shows the same audit-log button image from the System folder.
            AuditlogImagePath = System.IO.Path.Combine(path, "System\\ShowAuditlogButtion.png");
            // CreatedDate is rewritten with the user's date format plus a 24-hour time. With
            // "dd/MM/yyyy" the pattern is "dd/MM/yyyy HH:mm:ss".
            foreach (System.Data.DataRow r in table3.Rows)
            {
                // CreatedDate is replaced with formatted text.
                r["CreatedDate"] = Convert.ToDateTime(r["CreatedDate"]).ToString(DateFormat + " HH:mm:ss");
                r["ViewImagePath"] = AuditlogImagePath;
            }
            string ReportName = "";
            string templatePath = "";
            string templatePath1 = "";
            string reportPath = "";
            string tempReportPath = "";
            List<string> sResultPath = new List<string>();
            DataSet NotesTable = new DataSet();
            // This test picks the table layout. The same Notes.Contains("<table") check is
            // repeated later to choose the parameter array and the data sources, so all three
            // decisions stay in step.
            if (Notes.Contains("<table"))
            {
                // ConvertHTMLTablesToDataSet turns the HTML table into the "NotesTable" data
                // source (its first table is bound) and fills columnsWidth, one entry per column.
                NotesTable = ConvertHTMLTablesToDataSet(Notes, ref columnsWidth);
                string columnWidthsizing = "";
                // The sizing mode passed on is "0" for any title other than "Case Summary", "2"
                // for a Case Summary with at most six image rows, and empty for a Case Summary
                // with more.
                if (pRecordTitel != "Case Summary")
                {
                    columnWidthsizing = "0";
                }
                else if (dtImageDetails.Rows.Count <= 6)
                {
                    columnWidthsizing = "2";
                }

                ResetTableCilumanWidth(columnsWidth, columnWidthsizing);
                beforeTableText = string.Empty;
                beforeTableText = Notes;
                // The text before the table is everything after the first "<div>" (5 characters
                // skipped) up to the first "<table".
                beforeTableText = beforeTableText.Substring(beforeTableText.IndexOf("<div>") + 5);
                beforeTableText = beforeTableText.Substring(0, beforeTableText.IndexOf("<table"));
                afterTableText = string.Empty;
                afterTableText = Notes;
                // The text after the table starts just past the first "</table>" (8 characters)
                // and runs to the next "</div>". Its paragraph tags are then turned into divs.
                afterTableText = afterTableText.Substring(afterTableText.IndexOf("</table>") + 8);
                afterTableText = afterTableText.Substring(0, afterTableText.IndexOf("</div>"));
                afterTableText = afterTableText.Replace("<p style=\"", "<div style=\"");
                afterTableText = afterTableText.Replace("</p>", "</div>");
            }
            // Slot counts follow the layouts. The table layout uses 11 fixed, 15 column-width, 30
            // image and 30 title parameters (11+15+30+30 = 86). The image layout uses 9 fixed, 30
            // image and 30 title parameters (9+30+30 = 69).
            Microsoft.Reporting.WinForms.ReportParameter[] param = new Microsoft.Reporting.WinForms.ReportParameter[86];
            Microsoft.Reporting.WinForms.ReportParameter[] param1 = new Microsoft.Reporting.WinForms.ReportParameter[69];
            // ReportName is the per-record template copy name: title, " for ", cleaned patient
            // name, cleaned client last name and the dash-formatted date, ending in ".rdlc". It
            // matches the "* for *.rdlc" cleanup pattern below.
            ReportName = pRecordTitel + " for " + strClientname1.Replace(".", "") + " " + strClientlastname.Replace(".", "") + " " + sdate.ToString(sDateFormat) + ".rdlc";
            // CleintlastName keeps the combined patient and client name for the ClientSirName
            // parameter. Empty header values are replaced by a single space before being passed as
            // parameters.
            string CleintlastName = showPatientName;
            if (string.IsNullOrEmpty(showPatientName))
            {
                showPatientName = " ";
            }
            string DateTimeS = Dateformat;
            if (string.IsNullOrEmpty(DateTimeS))
            {
                DateTimeS = " ";
            }
            string PatientCode = dsReport.Tables["Medical_Record_Report"].Rows[0]["PatientCode"].ToString();
            if (string.IsNullOrEmpty(PatientCode))
            {
                PatientCode = " ";
            }
            //AD-4444
            string Veterinarian = string.Empty;
            // Admission/consent forms and discharge notes print the row's Title column in the
            // Veterinarian slot. Other record types print VetName.
            if (pRecordType == NoteType.AdmissionAndConsentForm || pRecordType == NoteType.DischargeNotes)
            {
                Veterinarian = dsReport.Tables["Medical_Record_Report"].Rows[0]["Title"].ToString();
            }
            else
            {
                Veterinarian = dsReport.Tables["Medical_Record_Report"].Rows[0]["VetName"].ToString();
            }
            if (string.IsNullOrEmpty(Veterinarian))
            {
                Veterinarian = " ";
            }
            string strBodyWeight = string.Empty;
            // pBodyWeight is "unit[$]value", printed as "value unit". For example, "kg[$]12.5"
            // splits into "kg" and "12.5" and prints "12.5 kg", while "kg[$]" prints "0.0 kg".
            if (string.IsNullOrEmpty(pBodyWeight))
            {
                strBodyWeight = "Not Exist";
            }
            else
            {
                string[] weight1 = new string[] { "[$]" };
                string[] CalWeight = pBodyWeight.Split(weight1, StringSplitOptions.None);
                string weight = CalWeight[0];
                string weight2 = CalWeight[1];
                if (string.IsNullOrEmpty(weight2))
                {
                    weight2 = "0.0";
                }
                strBodyWeight = weight2 + " " + weight;
            }
            // For any title other than "Body Weight", the weight is replaced by "Not Exist"
            // whatever pBodyWeight held.
            if (pRecordTitel != "Body Weight")
            {
                strBodyWeight = "Not Exist";
            }
            if (Notes.Contains("<table"))
            {
                // The parameter names must match those declared in the table templates. Indexes
                // 0–10 are the fixed fields, and IsFileShow passes IsImageViewShow as "True" or
                // "False".
                param[0] = new Microsoft.Reporting.WinForms.ReportParameter("DateFormate", DateTimeS);
                param[1] = new Microsoft.Reporting.WinForms.ReportParameter("RecordType", pRecordTitel);
                param[2] = new Microsoft.Reporting.WinForms.ReportParameter("PracticeName", currentUser.CurrentUser.PracticeName);
                param[3] = new Microsoft.Reporting.WinForms.ReportParameter("Notes", Notes);
                param[4] = new Microsoft.Reporting.WinForms.ReportParameter("ClientSirName", CleintlastName);
                param[5] = new Microsoft.Reporting.WinForms.ReportParameter("TableBeforeText", beforeTableText);
                param[6] = new Microsoft.Reporting.WinForms.ReportParameter("TableAfterText", afterTableText);
                param[7] = new Microsoft.Reporting.WinForms.ReportParameter("PatientID", PatientCode);
                param[8] = new Microsoft.Reporting.WinForms.ReportParameter("Veterinarian", Veterinarian);
                param[9] = new Microsoft.Reporting.WinForms.ReportParameter("BodyWeight", strBodyWeight);
                param[10] = new Microsoft.Reporting.WinForms.ReportParameter("IsFileShow", IsImageViewShow.ToString());
                // NotesWidth1–NotesWidth15 fill slots 11–25. A column with a null width sends "0",
                // and slots beyond the converted column count send "0in".
                for (int i = 0; i < 15; i++)
                {
                    string targetNotes = "NotesWidth" + (i + 1);
                    if (i < columnsWidth.Count)
                    {
                        param[i + 11] = new Microsoft.Reporting.WinForms.ReportParameter(targetNotes, columnsWidth[i] != null ? columnsWidth[i] : "0");
                    }
                    else
                    {
                        param[i + 11] = new Microsoft.Reporting.WinForms.ReportParameter(targetNotes, "0in");
                    }
                }
                DataTable dtAttchment = dsReport.Tables["Images_ShownOnReport_FileDetails"];

                int m = 0, j = 0;
                // Each pass fills two image slots from one row's FilePath and FilePath2. m steps
                // 0,2,…,28 while j steps 0…14, so at most 15 rows yield Image1–Image30 in slots
                // 26–55.
                while (m < 30)
                {
                    string Image1 = "Image" + (m + 1);
                    string Image2 = "Image" + (m + 2);
                    if (dtAttchment.Rows.Count > 0)
                    {
                        if (j < dtAttchment.Rows.Count)
                        {
                            string blanckImage = string.Empty;
                            blanckImage = "file:///" + currentUser.BasePath + "\\System\\Reports\\BlankImage.png";
                            param[m + 26] = new Microsoft.Reporting.WinForms.ReportParameter(Image1, !string.IsNullOrEmpty(dtAttchment.Rows[j]["FilePath"].ToString()) ? "file:///" + dtAttchment.Rows[j]["FilePath"].ToString() : blanckImage);
                            param[m + 27] = new Microsoft.Reporting.WinForms.ReportParameter(Image2, !string.IsNullOrEmpty(dtAttchment.Rows[j]["FilePath2"].ToString()) ? "file:///" + dtAttchment.Rows[j]["FilePath2"].ToString() : blanckImage);
                        }
                        else
                        {
                            param[m + 26] = new Microsoft.Reporting.WinForms.ReportParameter(Image1, "NotDefine");
                            param[m + 27] = new Microsoft.Reporting.WinForms.ReportParameter(Image2, "NotDefine");
                        }
                    }
                    else
                    {
                        param[m + 26] = new Microsoft.Reporting.WinForms.ReportParameter(Image1, "NotDefine");
                        param[m + 27] = new Microsoft.Reporting.WinForms.ReportParameter(Image2, "NotDefine");
                    }
                    m = m + 2;
                    j++;
                }
                // The titles mirror the image loop: row k2 supplies ImageTitle and ImageTitle2 for
                // slots 56–85, and empty or missing values send "NotDefine".
                int t2 = 0, k2 = 0;
                while (t2 < 30)
                {
                    string Imagelable1 = "ImageTitle" + (t2 + 1);
                    string Imagelable2 = "ImageTitle" + (t2 + 2);
                    if (dtAttchment.Rows.Count > 0)
                    {
                        if (k2 < dtAttchment.Rows.Count)
                        {
                            param[t2 + 56] = new Microsoft.Reporting.WinForms.ReportParameter(Imagelable1, !string.IsNullOrEmpty(dtAttchment.Rows[k2]["ImageTitle"].ToString()) ? dtAttchment.Rows[k2]["ImageTitle"].ToString() : "NotDefine");
                            param[t2 + 57] = new Microsoft.Reporting.WinForms.ReportParameter(Imagelable2, !string.IsNullOrEmpty(dtAttchment.Rows[k2]["ImageTitle2"].ToString()) ? dtAttchment.Rows[k2]["ImageTitle2"].ToString() : "NotDefine");
                        }
                        else
                        {
                            param[t2 + 56] = new Microsoft.Reporting.WinForms.ReportParameter(Imagelable1, "NotDefine");
                            param[t2 + 57] = new Microsoft.Reporting.WinForms.ReportParameter(Imagelable2, "NotDefine");
                        }
                    }
                    else
                    {
                        param[t2 + 56] = new Microsoft.Reporting.WinForms.ReportParameter(Imagelable1, "NotDefine");
                        param[t2 + 57] = new Microsoft.Reporting.WinForms.ReportParameter(Imagelable2, "NotDefine");
                    }
                    t2 = t2 + 2;
                    k2++;
                }
                // More than six image rows select the larger table template. Any title other than
                // "Case Summary" then overrides this with MedicalRecordNotesTableReport0.
                if (dsReport.Tables["Images_ShownOnReport_FileDetails"].Rows.Count <= 6)
                {
                    templatePath = currentUser.BasePath + "\\System\\Reports\\MedicalRecordNotesTableReport2.rdlc";
                }
                else
                {
                    templatePath = currentUser.BasePath + "\\System\\Reports\\MedicalRecordNotesTableReport.rdlc";
                }
                if (pRecordTitel != "Case Summary") { templatePath = currentUser.BasePath + "\\System\\Reports\\MedicalRecordNotesTableReport0.rdlc"; }
            }
            else
            {
                // In the image layout, indexes 0–8 are the fixed fields. It has no
                // TableBeforeText, TableAfterText or width parameters, so the slots shift down
                // compared with param.
                param1[0] = new Microsoft.Reporting.WinForms.ReportParameter("DateFormate", DateTimeS);
                param1[1] = new Microsoft.Reporting.WinForms.ReportParameter("RecordType", pRecordTitel);
                param1[2] = new Microsoft.Reporting.WinForms.ReportParameter("PracticeName", currentUser.CurrentUser.PracticeName);
                param1[3] = new Microsoft.Reporting.WinForms.ReportParameter("Notes", Notes);
                param1[4] = new Microsoft.Reporting.WinForms.ReportParameter("ClientSirName", CleintlastName);
                param1[5] = new Microsoft.Reporting.WinForms.ReportParameter("PatientID", PatientCode);
                param1[6] = new Microsoft.Reporting.WinForms.ReportParameter("Veterinarian", Veterinarian);
                param1[7] = new Microsoft.Reporting.WinForms.ReportParameter("BodyWeight", strBodyWeight);
                param1[8] = new Microsoft.Reporting.WinForms.ReportParameter("IsFileShow", IsImageViewShow.ToString());
                DataTable dtAttchment1 = dsReport.Tables["Images_ShownOnReport_FileDetails"];
                int m1 = 0, j1 = 0;
                // These are the same pairing rules as the table layout, written to param1 slots
                // 9–38: rows 0–14 supply Image1–Image30.
                while (m1 < 30)
                {
                    string Image1 = "Image" + (m1 + 1);
                    string Image2 = "Image" + (m1 + 2);
                    if (dtAttchment1.Rows.Count > 0)
                    {
                        if (j1 < dtAttchment1.Rows.Count)
                        {
                            string blanckImage = string.Empty;
                            blanckImage = "file:///" + currentUser.BasePath + "\\System\\Reports\\BlankImage.png";
                            param1[m1 + 9] = new Microsoft.Reporting.WinForms.ReportParameter(Image1, !string.IsNullOrEmpty(dtAttchment1.Rows[j1]["FilePath"].ToString()) ? "file:///" + dtAttchment1.Rows[j1]["FilePath"].ToString() : blanckImage);
                            param1[m1 + 10] = new Microsoft.Reporting.WinForms.ReportParameter(Image2, !string.IsNullOrEmpty(dtAttchment1.Rows[j1]["FilePath2"].ToString()) ? "file:///" + dtAttchment1.Rows[j1]["FilePath2"].ToString() : blanckImage);

                        }
                        else
                        {
                            param1[m1 + 9] = new Microsoft.Reporting.WinForms.ReportParameter(Image1, "NotDefine");
                            param1[m1 + 10] = new Microsoft.Reporting.WinForms.ReportParameter(Image2, "NotDefine");
                        }
                    }
                    else
                    {
                        param1[m1 + 9] = new Microsoft.Reporting.WinForms.ReportParameter(Image1, "NotDefine");
                        param1[m1 + 10] = new Microsoft.Reporting.WinForms.ReportParameter(Image2, "NotDefine");
                    }
                    m1 = m1 + 2;
                    j1++;
                }
                // Titles for the image layout go to param1 slots 39–68, with the same "NotDefine"
                // fallbacks.
                int t = 0, k = 0;
                while (t < 30)
                {
                    string Imagelable1 = "ImageTitle" + (t + 1);
                    string Imagelable2 = "ImageTitle" + (t + 2);
                    if (dtAttchment1.Rows.Count > 0)
                    {
                        if (k < dtAttchment1.Rows.Count)
                        {
                            param1[t + 39] = new Microsoft.Reporting.WinForms.ReportParameter(Imagelable1, !string.IsNullOrEmpty(dtAttchment1.Rows[k]["ImageTitle"].ToString()) ? dtAttchment1.Rows[k]["ImageTitle"].ToString() : "NotDefine");
                            param1[t + 40] = new Microsoft.Reporting.WinForms.ReportParameter(Imagelable2, !string.IsNullOrEmpty(dtAttchment1.Rows[k]["ImageTitle2"].ToString()) ? dtAttchment1.Rows[k]["ImageTitle2"].ToString() : "NotDefine");
                        }
                        else
                        {
                            param1[t + 39] = new Microsoft.Reporting.WinForms.ReportParameter(Imagelable1, "NotDefine");
                            param1[t + 40] = new Microsoft.Reporting.WinForms.ReportParameter(Imagelable2, "NotDefine");
                        }
                    }
                    else
                    {
                        param1[t + 39] = new Microsoft.Reporting.WinForms.ReportParameter(Imagelable1, "NotDefine");
                        param1[t + 40] = new Microsoft.Reporting.WinForms.ReportParameter(Imagelable2, "NotDefine");
                    }
                    t = t + 2;
                    k++;

                }
                DataTable dt2 = dsReport.Tables["Images_ShownOnReport_FileDetails"];
                // The template chosen here must declare the param1 names. Flowsheets always use
                // HospitalFlowsheet.rdlc, while other records choose by image count and title as
                // in the table layout.
                if (!IsHospitalFlowSheetReport)
                {
                    if (dt2.Rows.Count <= 6)
                    {
                        templatePath = currentUser.BasePath + "\\System\\Reports\\MedicalRecordNotesImageReport2.rdlc";
                    }
                    else
                    {
                        templatePath = currentUser.BasePath + "\\System\\Reports\\MedicalRecordNotesImageReport.rdlc";
                    }
                    if (pRecordTitel != "Case Summary") { templatePath = currentUser.BasePath + "\\System\\Reports\\MedicalRecordNotesImageReport0.rdlc"; }
                }
                else
                {
                    templatePath = currentUser.BasePath + "\\System\\Reports\\HospitalFlowsheet.rdlc";
                }
            }
            // The chosen template is copied to a record-specific name in the shared Reports
            // folder, and that copy is what the viewer loads.
            tempReportPath = currentUser.BasePath + "\\System\\Reports\\" + ReportName;
            reportPath = currentUser.BasePath + "\\System\\Reports\\";
            // Both patterns match earlier per-record copies. A file matched by both appears twice,
            // and the Exists check skips it the second time.
            sResultPath.Add("*Chart for *.rdlc");
            sResultPath.Add("* for *.rdlc");
            List<string> matchingFiles = new List<string>();
            foreach (string sPath in sResultPath)
            {
                matchingFiles.AddRange(System.IO.Directory.GetFiles(reportPath, sPath).ToList());
            }
            // AD-1684 
            foreach (string s in matchingFiles)
            {
                // Read-only attributes are cleared before deleting. Any file that still cannot be
                // removed is silently skipped so that generation continues.
                try
                {
                    if (System.IO.File.Exists(s))
                    {
                        System.IO.File.SetAttributes(s, System.IO.FileAttributes.Normal);
                        System.IO.File.Delete(s);
                    }
                }
                catch (Exception ex)
                {

                }
            }
            // Copying overwrites any copy with the same name that survived the cleanup.
            System.IO.File.Copy(templatePath, tempReportPath, true);
            rptv.LocalReport.ReportPath = tempReportPath;
            // The data-source names must match the datasets declared in the chosen template. The
            // table layout adds NotesTable; flowsheets add their four detail tables.
            if (Notes.Contains("<table"))
            {
                Microsoft.Reporting.WinForms.ReportDataSource rptdata = new Microsoft.Reporting.WinForms.ReportDataSource("Medical_Record_Report", dsReport.Tables["Medical_Record_Report"]);
                Microsoft.Reporting.WinForms.ReportDataSource rptdata2 = new Microsoft.Reporting.WinForms.ReportDataSource("NotesTable", NotesTable.Tables[0]);
                Microsoft.Reporting.WinForms.ReportDataSource rptdata3 = new Microsoft.Reporting.WinForms.ReportDataSource("File_Details_Table", dsReport.Tables["File_Details_Table"]);
                rptv.LocalReport.EnableExternalImages = true;
                rptv.LocalReport.EnableHyperlinks = true;
                rptv.LocalReport.DataSources.Add(rptdata);
                rptv.LocalReport.DataSources.Add(rptdata2);
                rptv.LocalReport.DataSources.Add(rptdata3);
            }
            else
            {
                if (IsHospitalFlowSheetReport)
                {
                    Microsoft.Reporting.WinForms.ReportDataSource rptdata = new Microsoft.Reporting.WinForms.ReportDataSource("Medical_Record_Report", dsReport.Tables["Medical_Record_Report"]);
                    Microsoft.Reporting.WinForms.ReportDataSource rptdata3 = new Microsoft.Reporting.WinForms.ReportDataSource("File_Details_Table", dsReport.Tables["File_Details_Table"]);
                    Microsoft.Reporting.WinForms.ReportDataSource Note_Flowsheet_Table = new Microsoft.Reporting.WinForms.ReportDataSource("Note_Flowsheet_Table", dsReport.Tables["Note_Flowsheet_Table"]);
                    Microsoft.Reporting.WinForms.ReportDataSource Note_Flowsheet_FluidTherapy_Table = new Microsoft.Reporting.WinForms.ReportDataSource("Note_Flowsheet_FluidTherapy_Table", dsReport.Tables["Note_Flowsheet_FluidTherapy_Table"]);
                    Microsoft.Reporting.WinForms.ReportDataSource Note_Flowsheet_DrugDosage_Table = new Microsoft.Reporting.WinForms.ReportDataSource("Note_Flowsheet_DrugDosage_Table", dsReport.Tables["Note_Flowsheet_DrugDosage_Table"]);
                    Microsoft.Reporting.WinForms.ReportDataSource Note_Flowsheet_Diagnostics_Table = new Microsoft.Reporting.WinForms.ReportDataSource("Note_Flowsheet_Diagnostics_Table", dsReport.Tables["Note_Flowsheet_Diagnostics_Table"]);
                    rptv.LocalReport.EnableExternalImages = true;
                    rptv.LocalReport.EnableHyperlinks = true;
                    rptv.LocalReport.DataSources.Add(rptdata);
                    rptv.LocalReport.DataSources.Add(rptdata3);
                    rptv.LocalReport.DataSources.Add(Note_Flowsheet_Table);
                    rptv.LocalReport.DataSources.Add(Note_Flowsheet_FluidTherapy_Table);
                    rptv.LocalReport.DataSources.Add(Note_Flowsheet_DrugDosage_Table);
                    rptv.LocalReport.DataSources.Add(Note_Flowsheet_Diagnostics_Table);
                }
                else
                {
                    Microsoft.Reporting.WinForms.ReportDataSource rptdata = new Microsoft.Reporting.WinForms.ReportDataSource("Medical_Record_Report", dsReport.Tables["Medical_Record_Report"]);
                    Microsoft.Reporting.WinForms.ReportDataSource rptdata3 = new Microsoft.Reporting.WinForms.ReportDataSource("File_Details_Table", dsReport.Tables["File_Details_Table"]);
                    rptv.LocalReport.EnableExternalImages = true;
                    rptv.LocalReport.EnableHyperlinks = true;
                    rptv.LocalReport.DataSources.Add(rptdata);
                    rptv.LocalReport.DataSources.Add(rptdata3);
                }
            }

            // AD-1701

            if (Dateformat != "")
            {
                // SetParameters needs every name it is given to exist in the loaded template. This
                // is why param goes only with the table templates and param1 with the image and
                // flowsheet templates.
                if (Notes.Contains("<table"))
                {
                    rptv.LocalReport.SetParameters(param);
                }
                else
                {
                    if (IsHospitalFlowSheetReport)
                    {
                        rptv.LocalReport.SetParameters(param1);
                    }
                    else
                    {
                        rptv.LocalReport.SetParameters(param1);
                    }
                }
                rptv.LocalReport.Refresh();
            }
            rptv.RefreshReport();
            Microsoft.Reporting.WinForms.Warning[] warnings;
            string[] streamids;
            string filenameExtension, encoding, mimeType;
            string devinfo = null;

            // Rendering to "PDF" with no device info returns the whole document as one byte array.
            // The out values are not used afterwards.
            var bytes = rptv.LocalReport.Render(
                                    "PDF", devinfo, out filenameExtension,
                                    out encoding,
                                    out mimeType,
                                    out streamids,
                                    out warnings);


            // The PDF name follows the same pattern as the .rdlc copy. FileMode.Create overwrites
            // an earlier export of the same record and date.
            string fileName = pRecordTitel +" for " + strClientname1.Replace(".", "") + " " + strClientlastname.Replace(".", "") + " " + sdate.ToString(sDateFormat) + ".pdf";
            using (var fs = new System.IO.FileStream(getPath + "\\Temp\\" + fileName, System.IO.FileMode.Create))
            {
                fs.Write(bytes, 0, bytes.Length);
            }
            // This will ensure the Report is NOT locked

            rptv.LocalReport.ReleaseSandboxAppDomain();
            // The viewer is disposed only after the bytes are written. The local report and the
            // viewer are both disposed.
            rptv.LocalReport.Dispose();
            rptv.Dispose();

            // sResultFolderPath is not read after this point. The upload below locates the file
            // through sourcePath and fileName instead.
            string sResultFolderPath = getPath + "\\Temp\\" + fileName;
            string SignedBy = string.Empty;
            // The PDF signature reads "Created by" only for ActionType.Created. Every other action
            // type reads "Edited by", followed by the current user's full name.
            if (pActionType == ActionType.Created)
            {
                SignedBy = "Created by " + currentUser.CurrentUser.FullName;
            }
            else
            {
                SignedBy = "Edited by " + currentUser.CurrentUser.FullName;
            }
            var sourcePath = getPath + "\\Temp\\";
            
            // The same single-file list is sent in both uploads.
            List<FileProxy> files = new List<FileProxy>();
            files.Add(
                                new FileProxy
                                {
                                    Path = sourcePath,
                                    FileName = fileName
                                });
            // The first upload stores the PDF as a MediProcessReport against the note's ID and
            // records whether attachments were shown.
            var ChartSetting = new PatientReportProxy
            {
                PatientID = new Guid(strPatientID),
                Type = ChartType.MediProcessReport,
                Files = files,
                ChartID = recordID,
                IsAttachmentExist = IsImageViewShow,
                PdfSignatureBy = SignedBy
            };

            // The audit log is written only when this upload returns at least one result.
            IEnumerable<FileResultProxy> result = EVVETIA.Objects.Helpers.APIHelper<FileResultProxy>.PostFilesAsync(
                                                                    ServiceRouteData.App.Common.UPLOAD_PATIENT_REPORT,
                                                                    ChartSetting, SourceIdenfifier.Desktop);

            // AD-1844
            if (result != null && result.Count() > 0)
            {
                // Admission and consent form exports stop here, with no audit entry and no second
                // upload.
                if (!IsAdmissionAndConsentForm)
                {
                    AuditlogModel SinFLogModel = new AuditlogModel();
                    SinFLogModel.PracticeID = new Guid(System.Windows.Application.Current.Properties["PracticeID"].ToString());
                    SinFLogModel.ClientID = new Guid(dsReport.Tables["Medical_Record_Report"].Rows[0]["ClientID"].ToString());
                    SinFLogModel.PatientID = new Guid(strPatientID);
                    // Admission/consent and discharge entries are attributed to the signed-in
                    // user, while other records use the VetID from the report row.
                    if (pRecordType == NoteType.AdmissionAndConsentForm || pRecordType == NoteType.DischargeNotes)
                    {
                        SinFLogModel.EVVETIAUserID = currentUser.CurrentUser.ID;
                    }
                    else
                    {
                        SinFLogModel.EVVETIAUserID = new Guid(dsReport.Tables["Medical_Record_Report"].Rows[0]["VetID"].ToString());
                    }
                    SinFLogModel.RecordType = (int)pRecordType;
                    SinFLogModel.ActionType = (int)pActionType;
                    SinFLogModel.MedicalRecordDate = sdate;
                    SinFLogModel.IsFile = pIsFile;
                    SinFLogModel.RecordID = recordID;
                    // The audit log is posted as JSON, and the call is expected to return the new
                    // audit record's ID in Data.
                    var responseAL = EVVETIA.Objects.Helpers.APIHelper<ResponseProxy>.PostJsonAsync(ServiceRouteData.App.AuditLog.SAVE_AUDIT_LOG, SinFLogModel);
                    var result2 = ResponseProxyStatus.Failed;
                    // The reply's Message is parsed as a ResponseProxyStatus. If parsing fails the
                    // value stays Failed, so only a literal Success status leads to the second
                    // upload.
                    Enum.TryParse(responseAL.Message, out result2);
                    if (result2 != ResponseProxyStatus.Failed && result2 == ResponseProxyStatus.Success)
                    {
                        // The second upload files the same PDF as an AdmissionConsentformReport,
                        // keyed by the new audit log ID rather than the note ID.
                        var ChartSetting1 = new PatientReportProxy
                        {
                            PatientID = new Guid(strPatientID),
                            Type = ChartType.AdmissionConsentformReport,
                            Files = files,
                            ChartID = new Guid(responseAL.Data.ToString()),
                            IsAttachmentExist = IsImageViewShow,
                            PdfSignatureBy = SignedBy
                        };
                        // The result of this upload is not checked.
                        var AdmissiondischageResult = EVVETIA.Objects.Helpers.APIHelper<FileResultProxy>.PostFilesAsync(
                                                                ServiceRouteData.App.Common.UPLOAD_PATIENT_REPORT,
                                                                ChartSetting1, SourceIdenfifier.Desktop);
                    }
                }
            }
        }
        #endregion
    }
}
#pragma warning restore 1591
