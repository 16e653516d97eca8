/*
 * Rewrites layout values in an anesthetic monitoring report definition, and builds, saves and
 * uploads two PDF reports (a detail chart and a summary chart) for one bone and soft tissue chart.
 * ResetTableCilumanWidth edits one of two RDLC files on disk in place and leaves the shared static
 * TimeInterval at 0, 1 or 2. It reads that value back within the same call to pick label
 * positions. PdfExportBoneSoftTissueChart reads one DataSet and one ReportViewer and uses them for
 * both reports, in a fixed order: detail render, upload and audit, then summary render, upload and
 * audit, then disposal of the viewer. Each render copies a template RDLC under a per-export name
 * and renders the copy, so the templates themselves are left unchanged.
 */
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.AuditLog;
using EVVETIA.Objects.Proxies;
using EVVETIA.Objects.Proxies.Charts;
using EVVETIA.Objects.Proxies.Common;
using EVVETIA.Objects.Proxies.Common.Files;
using EVVETIA.Win.ViewModels.Common;
using BusinessObjects;
using Microsoft.Reporting.WinForms;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models;
using System.Xml;

namespace EVVETIA.Win.Classes
{
    public static partial class ExportChart
    {

        /// <summary>
        /// Widens or narrows the time columns of the tblTimeChartDetails table and moves the time
        /// labels to match. rowsToSkip of 0 gives the narrow layout and any other value, negative
        /// included, gives the wide one. The result is saved over the report file itself, so every
        /// later load of that report uses these widths until the method runs again.
        /// </summary>
        private static void ResetTableCilumanWidth(int rowsToSkip, int pPagenumber)
        {
            // Cleared first because only the loop below sets it. If the table has fewer than two
            // width nodes it stays 0, and the label branches further down then take the same
            // values as for 1.
            TimeInterval = 0;
            string reportPath = string.Empty;
            // Page 1 edits the first report file. Any other number, including 0 or a negative,
            // edits the second file.
            if (pPagenumber == 1)
            {
                reportPath = currentUser.BasePath + "\\System\\Reports\\AnestheticMonitoringChartReport.rdlc";
            }
            else
            {
                reportPath = currentUser.BasePath + "\\System\\Reports\\AnestheticMonitoringChartReport1.rdlc";
            }


            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, external DTDs and entities named in the file are not fetched while
            // it loads.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(reportPath);
            XmlElement root = xmlDoc.DocumentElement;
            XmlNamespaceManager manager = new System.Xml.XmlNamespaceManager(xmlDoc.NameTable);
            // Every XPath step below uses this prefix, so it only matches elements in the 2010/01
            // report definition namespace. A file saved under another schema namespace matches
            // nothing and is saved back unchanged.
            manager.AddNamespace("ab", "http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition");

            // Returns the Width element of each column of the named tablix, in document order, so
            // index 0 is the first column.
            XmlNodeList nodes = xmlDoc.SelectNodes("//ab:Report//ab:ReportSections//ab:ReportSection//ab:Body//ab:ReportItems//ab:Rectangle//ab:ReportItems//ab:Tablix [@Name='tblTimeChartDetails']//ab:TablixBody//ab:TablixColumns//ab:TablixColumn//ab:Width", manager);

            if (nodes != null && nodes.Count > 0)
            {
                // Index 0 keeps its width from the file. Index 1 is set to one value and every
                // later index to another. For example, rowsToSkip 0 collapses column 1 to 0in and
                // sets columns 2 and up to 0.459in. rowsToSkip 3 sets column 1 to 0.15266in and
                // the rest to 0.449in.
                for (int nodeitrator = 0; nodeitrator < nodes.Count; nodeitrator++)
                {
                    // This is the only place TimeInterval is set: 1 for the narrow layout, 2 for
                    // the wide one. The label code below reads it to choose between each pair of
                    // positions.
                    if (nodeitrator == 1)
                    {
                        if (rowsToSkip == 0)
                        {
                            TimeInterval = 1;
                            nodes[nodeitrator].InnerText = "0in";
                        }
                        else
                        {
                            TimeInterval = 2;
                            nodes[nodeitrator].InnerText = "0.15266in";
                        }

                    }

                    // Every column after index 1 gets the same width, so the number of columns in
                    // the file decides the total table width.
                    if (nodeitrator > 1)
                    {
                        if (rowsToSkip == 0)
                        {
                            nodes[nodeitrator].InnerText = "0.45900in";
                        }
                        else
                        {
                            nodes[nodeitrator].InnerText = "0.44900in";

                        }
                    }
                }
            }

            // Only the Width of txtTime and the Left of txtTime1 to txtTime17 are queried. Each
            // query expects one match, and only the first node of each list is written.
            XmlNodeList nodes1 = xmlDoc.SelectNodes("//ab:Report//ab:ReportSections//ab:ReportSection//ab:Body//ab:ReportItems//ab:Rectangle//ab:ReportItems//ab:Textbox [@Name='txtTime']//ab:Width", manager);
            XmlNodeList nodesTxtTime1 = xmlDoc.SelectNodes("//ab:Report//ab:ReportSections//ab:ReportSection//ab:Body//ab:ReportItems//ab:Rectangle//ab:ReportItems//ab:Textbox [@Name='txtTime1']//ab:Left", manager);
            XmlNodeList nodesTxtTime2 = xmlDoc.SelectNodes("//ab:Report//ab:ReportSections//ab:ReportSection//ab:Body//ab:ReportItems//ab:Rectangle//ab:ReportItems//ab:Textbox [@Name='txtTime2']//ab:Left", manager);
            XmlNodeList nodesTxtTime3 = xmlDoc.SelectNodes("//ab:Report//ab:ReportSections//ab:ReportSection//ab:Body//ab:ReportItems//ab:Rectangle//ab:ReportItems//ab:Textbox [@Name='txtTime3']//ab:Left", manager);
            XmlNodeList nodesTxtTime4 = xmlDoc.SelectNodes("//ab:Report//ab:ReportSections//ab:ReportSection//ab:Body//ab:ReportItems//ab:Rectangle//ab:ReportItems//ab:Textbox [@Name='txtTime4']//ab:Left", manager);
            XmlNodeList nodesTxtTime5 = xmlDoc.SelectNodes("//ab:Report//ab:ReportSections//ab:ReportSection//ab:Body//ab:ReportItems//ab:Rectangle//ab:ReportItems//ab:Textbox [@Name='txtTime5']//ab:Left", manager);
            XmlNodeList nodesTxtTime6 = xmlDoc.SelectNodes("//ab:Report//ab:ReportSections//ab:ReportSection//ab:Body//ab:ReportItems//ab:Rectangle//ab:ReportItems//ab:Textbox [@Name='txtTime6']//ab:Left", manager);
            XmlNodeList nodesTxtTime7 = xmlDoc.SelectNodes("//ab:Report//ab:ReportSections//ab:ReportSection//ab:Body//ab:ReportItems//ab:Rectangle//ab:ReportItems//ab:Textbox [@Name='txtTime7']//ab:Left", manager);
            XmlNodeList nodesTxtTime8 = xmlDoc.SelectNodes("//ab:Report//ab:ReportSections//ab:ReportSection//ab:Body//ab:ReportItems//ab:Rectangle//ab:ReportItems//ab:Textbox [@Name='txtTime8']//ab:Left", manager);
            XmlNodeList nodesTxtTime9 = xmlDoc.SelectNodes("//ab:Report//ab:ReportSections//ab:ReportSection//ab:Body//ab:ReportItems//ab:Rectangle//ab:ReportItems//ab:Textbox [@Name='txtTime9']//ab:Left", manager);
            XmlNodeList nodesTxtTime10 = xmlDoc.SelectNodes("//ab:Report//ab:ReportSections//ab:ReportSection//ab:Body//ab:ReportItems//ab:Rectangle//ab:ReportItems//ab:Textbox [@Name='txtTime10']//ab:Left", manager);
            XmlNodeList nodesTxtTime11 = xmlDoc.SelectNodes("//ab:Report//ab:ReportSections//ab:ReportSection//ab:Body//ab:ReportItems//ab:Rectangle//ab:ReportItems//ab:Textbox [@Name='txtTime11']//ab:Left", manager);
            XmlNodeList nodesTxtTime12 = xmlDoc.SelectNodes("//ab:Report//ab:ReportSections//ab:ReportSection//ab:Body//ab:ReportItems//ab:Rectangle//ab:ReportItems//ab:Textbox [@Name='txtTime12']//ab:Left", manager);
            XmlNodeList nodesTxtTime13 = xmlDoc.SelectNodes("//ab:Report//ab:ReportSections//ab:ReportSection//ab:Body//ab:ReportItems//ab:Rectangle//ab:ReportItems//ab:Textbox [@Name='txtTime13']//ab:Left", manager);
            XmlNodeList nodesTxtTime14 = xmlDoc.SelectNodes("//ab:Report//ab:ReportSections//ab:ReportSection//ab:Body//ab:ReportItems//ab:Rectangle//ab:ReportItems//ab:Textbox [@Name='txtTime14']//ab:Left", manager);
            XmlNodeList nodesTxtTime15 = xmlDoc.SelectNodes("//ab:Report//ab:ReportSections//ab:ReportSection//ab:Body//ab:ReportItems//ab:Rectangle//ab:ReportItems//ab:Textbox [@Name='txtTime15']//ab:Left", manager);
            XmlNodeList nodesTxtTime16 = xmlDoc.SelectNodes("//ab:Report//ab:ReportSections//ab:ReportSection//ab:Body//ab:ReportItems//ab:Rectangle//ab:ReportItems//ab:Textbox [@Name='txtTime16']//ab:Left", manager);
            XmlNodeList nodesTxtTime17 = xmlDoc.SelectNodes("//ab:Report//ab:ReportSections//ab:ReportSection//ab:Body//ab:ReportItems//ab:Rectangle//ab:ReportItems//ab:Textbox [@Name='txtTime17']//ab:Left", manager);

            // txtTime gets 1.67264in in the wide layout and 1.41876in otherwise.
            if (nodes1 != null && nodes1.Count > 0)
            {
                if (TimeInterval == 2)
                {
                    nodes1[0].InnerText = "1.67264in";
                }
                else
                {
                    nodes1[0].InnerText = "1.41876in";
                }
            }

            // Each label's Left is a hard-coded pair of values, chosen only by TimeInterval and
            // not computed from the column widths set above. A change to the column widths needs
            // matching edits to these pairs. A label missing from the file is skipped by the count
            // check.
            if (nodesTxtTime1 != null && nodesTxtTime1.Count > 0)
            {
                if (TimeInterval == 2)
                {
                    nodesTxtTime1[0].InnerText = "1.69600in";
                }
                else
                {
                    nodesTxtTime1[0].InnerText = "1.54in";
                }
            }
            // For example, in the wide layout txtTime2 sits 0.454in to the right of txtTime1 (2.15
            // minus 1.696). In the narrow layout the gap is 0.46in (2 minus 1.54).
            if (nodesTxtTime2 != null && nodesTxtTime2.Count > 0)
            {
                if (TimeInterval == 2)
                {
                    nodesTxtTime2[0].InnerText = "2.15000in";
                }
                else
                {
                    nodesTxtTime2[0].InnerText = "2in";
                }
            }
            if (nodesTxtTime3 != null && nodesTxtTime3.Count > 0)
            {
                if (TimeInterval == 2)
                {
                    nodesTxtTime3[0].InnerText = "2.5900in";
                }
                else
                {
                    nodesTxtTime3[0].InnerText = "2.47in";
                }
            }
            if (nodesTxtTime4 != null && nodesTxtTime4.Count > 0)
            {
                if (TimeInterval == 2)
                {
                    nodesTxtTime4[0].InnerText = "3.04in";
                }
                else
                {
                    nodesTxtTime4[0].InnerText = "2.883in";
                }
            }
            if (nodesTxtTime5 != null && nodesTxtTime5.Count > 0)
            {
                if (TimeInterval == 2)
                {
                    nodesTxtTime5[0].InnerText = "3.50in";
                }
                else
                {
                    nodesTxtTime5[0].InnerText = "3.38in";
                }
            }
            if (nodesTxtTime6 != null && nodesTxtTime6.Count > 0)
            {
                if (TimeInterval == 2)
                {
                    nodesTxtTime6[0].InnerText = "3.94in";
                }
                else
                {
                    nodesTxtTime6[0].InnerText = "3.83in";
                }
            }
            if (nodesTxtTime7 != null && nodesTxtTime7.Count > 0)
            {
                if (TimeInterval == 2)
                {
                    nodesTxtTime7[0].InnerText = "4.39in";
                }
                else
                {
                    nodesTxtTime7[0].InnerText = "4.28in";
                }
            }
            if (nodesTxtTime8 != null && nodesTxtTime8.Count > 0)
            {
                if (TimeInterval == 2)
                {
                    nodesTxtTime8[0].InnerText = "4.85in";
                }
                else
                {
                    nodesTxtTime8[0].InnerText = "4.75in";
                }
            }
            if (nodesTxtTime9 != null && nodesTxtTime9.Count > 0)
            {
                if (TimeInterval == 2)
                {
                    nodesTxtTime9[0].InnerText = "5.30in";
                }
                else
                {
                    nodesTxtTime9[0].InnerText = "5.2in";
                }
            }
            if (nodesTxtTime10 != null && nodesTxtTime10.Count > 0)
            {
                if (TimeInterval == 2)
                {
                    nodesTxtTime10[0].InnerText = "5.75in";
                }
                else
                {
                    nodesTxtTime10[0].InnerText = "5.67in";
                }
            }
            if (nodesTxtTime11 != null && nodesTxtTime11.Count > 0)
            {
                if (TimeInterval == 2)
                {
                    nodesTxtTime11[0].InnerText = "6.19in";
                }
                else
                {
                    nodesTxtTime11[0].InnerText = "6.14in";
                }
            }
            if (nodesTxtTime12 != null && nodesTxtTime12.Count > 0)
            {
                if (TimeInterval == 2)
                {
                    nodesTxtTime12[0].InnerText = "6.64in";
                }
                else
                {
                    nodesTxtTime12[0].InnerText = "6.58in";
                }
            }
            if (nodesTxtTime13 != null && nodesTxtTime13.Count > 0)
            {
                if (TimeInterval == 2)
                {
                    nodesTxtTime13[0].InnerText = "7.09in";
                }
                else
                {
                    nodesTxtTime13[0].InnerText = "7.04in";
                }
            }
            if (nodesTxtTime14 != null && nodesTxtTime14.Count > 0)
            {
                if (TimeInterval == 2)
                {
                    nodesTxtTime14[0].InnerText = "7.54in";
                }
                else
                {
                    nodesTxtTime14[0].InnerText = "7.51in";
                }
            }
            if (nodesTxtTime15 != null && nodesTxtTime15.Count > 0)
            {
                if (TimeInterval == 2)
                {
                    nodesTxtTime15[0].InnerText = "7.99in";
                }
                else
                {
                    nodesTxtTime15[0].InnerText = "7.97in";
                }
            }
            if (nodesTxtTime16 != null && nodesTxtTime16.Count > 0)
            {
                if (TimeInterval == 2)
                {
                    nodesTxtTime16[0].InnerText = "8.43in";

                }
                else
                {
                    nodesTxtTime16[0].InnerText = "8.43in";
                }
            }
            if (nodesTxtTime17 != null && nodesTxtTime17.Count > 0)
            {
                if (TimeInterval == 2)
                {
                    nodesTxtTime17[0].InnerText = "8.88in";
                }
                else
                {
                    nodesTxtTime17[0].InnerText = "8.87in";
                }
            }

            // The file is written back even when no node matched. It fails if the report file is
            // read-only or locked.
            xmlDoc.Save(reportPath);
        }

        /// <summary>
        /// Builds the detail and summary PDFs for one chart, uploads both, and writes an audit
        /// record for each successful upload. pActionType chooses "Created by" for New and "Edited
        /// by" otherwise, and is also stored in the audit records. pCreationDate sets the audit
        /// CreatedDate only when it is given and is not DateTime.MinValue.
        /// </summary>
        public static void PdfExportBoneSoftTissueChart(Guid ChartId, string notes, ActionType pActionType, DateTime? pCreationDate = null)
        {
            // Both PDFs are written to this Temp folder under BasePath and uploaded from it.
            string DownloadDir = currentUser.BasePath + "\\Temp\\";

            //Create Folder
            if (!Directory.Exists(DownloadDir))
            {
                Directory.CreateDirectory(DownloadDir);
            }
            var PatientId = "";
            var Patientname = "";
            var FirstName = string.Empty;
            var LastName = string.Empty;
            var ClientName = string.Empty;
            int SpeciesID, DentitionID;

            // One viewer serves both renders. It is released and disposed only after the summary
            // PDF is written.
            ReportViewer reportViewer = new ReportViewer();
            string apppathTemp = currentUser.BasePath;

            // Blank notes become a single space, so the Note column and the Notes parameter never
            // hold an empty value.
            if (string.IsNullOrEmpty(notes))
            {
                notes = " ";
            }
            DataSet BoneSoftTissueChartDataSet = new DataSet();
            // All header fields come from row 0 of Bone_Soft_Tissue_Chart, so an empty table
            // throws here. A blank SpeciesID or DentitionID throws in Convert.ToInt32. A
            // ChartFileID that is not a GUID string throws in the Guid constructor.
            BoneSoftTissueChartDataSet = ExportChart.BoneSoftTissueChart(ChartId);
            ClientName = BoneSoftTissueChartDataSet.Tables["Bone_Soft_Tissue_Chart"].Rows[0]["ClientName"].ToString();
            Patientname = BoneSoftTissueChartDataSet.Tables["Bone_Soft_Tissue_Chart"].Rows[0]["PatientName"].ToString();
            PatientId = BoneSoftTissueChartDataSet.Tables["Bone_Soft_Tissue_Chart"].Rows[0]["PatientID"].ToString();
            SpeciesID = Convert.ToInt32(BoneSoftTissueChartDataSet.Tables["Bone_Soft_Tissue_Chart"].Rows[0]["SpeciesID"].ToString());
            DentitionID = Convert.ToInt32(BoneSoftTissueChartDataSet.Tables["Bone_Soft_Tissue_Chart"].Rows[0]["DentitionID"].ToString());
            Guid ChartFileID = new Guid(BoneSoftTissueChartDataSet.Tables["Bone_Soft_Tissue_Chart"].Rows[0]["ChartFileID"].ToString());
            LastName = BoneSoftTissueChartDataSet.Tables["Bone_Soft_Tissue_Chart"].Rows[0]["ClientLastName"].ToString();

            // From here on, FirstName holds the cleaned client last name and ClientName the
            // cleaned patient name. Both appear only in the report and PDF file names below. The
            // caption uses the uncleaned values.
            FirstName = CommonResource.RemoveSpecialChars(LastName);
            ClientName = CommonResource.RemoveSpecialChars(Patientname);

            // Runs before the File.Exists checks below, which look for the chart image in this
            // patient's and chart's notes folder.
            ImageDownloadFromServer(ChartFileID, PatientId, ChartId.ToString());
            DataTable BoneSoftTissueChart = BoneSoftTissueChartDataSet.Tables["Bone_Soft_Tissue_Chart"];
            string ClientLogo = "";
            // The logo stays an empty string when UserSetting has no logo path. If the currentUser
            // logo file exists under BasePath, the UserSetting path is combined with BasePath.
            // Otherwise the path falls back to BasePath, then the practice ID folder, then only
            // the file name of the currentUser logo path.
            if ((System.Windows.Application.Current.Properties["UserSetting"] as UserSetting).PracticeLogoFilePath != null)
            {
                if (currentUser.PracticeLogoFilePath != null && File.Exists(Path.Combine(currentUser.BasePath, currentUser.PracticeLogoFilePath)))
                {
                    ClientLogo = Path.Combine(currentUser.BasePath, (System.Windows.Application.Current.Properties["UserSetting"] as UserSetting).PracticeLogoFilePath);
                }
                else
                {
                    ClientLogo = Path.Combine(currentUser.BasePath, currentUser.CurrentUser.PracticeID.ToString(), Path.GetFileName(currentUser.PracticeLogoFilePath));
                }
            }
            // The chart date is shown in the user's date format. The slashes are swapped for
            // hyphens afterwards because the same format builds file names, and Windows file names
            // cannot contain slashes.
            string Dateformate = (System.Windows.Application.Current.Properties["UserSetting"] as UserSetting).DateFormat;
            DateTime ModifiedChart = CommonResource.ParseRdrDateTime(BoneSoftTissueChartDataSet.Tables["Bone_Soft_Tissue_Chart"].Rows[0]["Date"].ToString());
            var Date = ModifiedChart.ToString(Dateformate);
            Dateformate = Dateformate.Replace("/", "-");
            // Patient name, a space, then the client last name. The header shows it as the
            // ClientSirName parameter.
            string caption = (Patientname == null ? "" : Patientname) + (LastName == null ? "" : " " + LastName);
            string strDate = Date;
            if (string.IsNullOrEmpty(strDate))
            {
                strDate = " ";
            }
            // Empty patient code and vet name are padded to a single space, just like the notes
            // and the date.
            var PID = BoneSoftTissueChartDataSet.Tables["Bone_Soft_Tissue_Chart"].Rows[0]["PatientCode"].ToString();
            if (string.IsNullOrEmpty(PID))
            {
                PID = " ";
            }
            var provider = BoneSoftTissueChartDataSet.Tables["Bone_Soft_Tissue_Chart"].Rows[0]["VetName"].ToString();
            if (string.IsNullOrEmpty(provider))
            {
                provider = " ";
            }
            // The folder is BasePath, then practice ID, then patient ID, then the enum member name
            // BoneSoftTissueChart, then the chart ID.
            var NotesDirectoryPath = Path.Combine(currentUser.BasePath, currentUser.CurrentUser.PracticeID.ToString(), PatientId, NoteType.BoneSoftTissueChart.ToString() + "\\" + ChartId.ToString());
            // The expected chart image is the file name taken from row 0's FilePath, placed inside
            // that notes folder.
            var DestinationBonAndSoftTissueGraph = NotesDirectoryPath + "\\" + Path.GetFileName(BoneSoftTissueChart.Rows[0]["FilePath"].ToString());
            // Every row gets the same image path, logo and note. The report reads these from the
            // data rows, not from parameters.
            foreach (DataRow row in BoneSoftTissueChart.Rows)
            {

                if (NotesDirectoryPath.Trim() == "")
                {
                    row["FilePath"] = apppathTemp;
                }
                else if (SpeciesID == 1)
                {
                    if (DentitionID == (int)DentitionType.Permanent)
                    {
                        if (File.Exists(DestinationBonAndSoftTissueGraph))
                        {
                            row["FilePath"] = DestinationBonAndSoftTissueGraph;
                        }
                        else
                        {
                            row["FilePath"] = NotesDirectoryPath + "\\canine-permanent dentition.png";
                        }
                    }
                    else
                    {
                        if (File.Exists(DestinationBonAndSoftTissueGraph))
                        {
                            row["FilePath"] = DestinationBonAndSoftTissueGraph;
                        }
                        else
                        {
                            row["FilePath"] = NotesDirectoryPath + "\\canine-deciduous dentition.png";
                        }
                    }
                }
                else
                {
                    if (DentitionID == (int)DentitionType.Permanent)
                    {
                        if (File.Exists(DestinationBonAndSoftTissueGraph))
                        {
                            row["FilePath"] = DestinationBonAndSoftTissueGraph;
                        }
                        else
                        {
                            row["FilePath"] = NotesDirectoryPath + "\\feline-permanent dentition.png";
                        }
                    }
                    else
                    {
                        if (File.Exists(DestinationBonAndSoftTissueGraph))
                        {
                            row["FilePath"] = DestinationBonAndSoftTissueGraph;
                        }
                        else
                        {
                            row["FilePath"] = NotesDirectoryPath + "\\feline-deciduous dentition.png";
                        }
                    }
                }
                // The logo is set on every row, even when it is the empty string.
                row["LogoPath"] = ClientLogo;
                row["Note"] = notes;
            }
            var userSetting = System.Windows.Application.Current.Properties["UserSetting"];
            var PageName = System.Windows.Application.Current.Properties["PageName"];
            var ReportFileName = "";
            var Src = "";
            var dest = "";
            string Filter = "";
            // Six parameters are set, and their names must match those declared in the copied
            // report definition. The same array is reused for the summary report, where only
            // chartName and Notes are replaced.
            ReportParameter[] reportCollection = new ReportParameter[6];
            reportCollection[0] = new ReportParameter("DateFormate", strDate);
            // Only the species changes the title text. Both dentition branches give the same
            // string.
            if (SpeciesID == 1)
            {
                if (DentitionID == (int)DentitionType.Permanent)
                {
                    reportCollection[1] = new ReportParameter("chartName", "Canine Bone and Soft Tissue Chart");
                }
                else
                {
                    reportCollection[1] = new ReportParameter("chartName", "Canine Bone and Soft Tissue Chart");
                }
            }
            else
            {
                if (DentitionID == (int)DentitionType.Permanent)
                {
                    reportCollection[1] = new ReportParameter("chartName", "Feline Bone and Soft Tissue Chart");
                }
                else
                {
                    reportCollection[1] = new ReportParameter("chartName", "Feline Bone and Soft Tissue Chart");
                }
            }

            reportCollection[2] = new ReportParameter("Notes", notes);

            reportCollection[3] = new ReportParameter("ClientSirName", caption);
            reportCollection[4] = new ReportParameter("PatientID", PID);
            reportCollection[5] = new ReportParameter("Veterinarian", provider);

            // The name is "Bone and Soft Tissue Chart for ", then the cleaned patient name, a
            // space, the cleaned client last name, a space, the hyphenated date and ".rdlc". Dots
            // are stripped from both names.
            ReportFileName = "Bone and Soft Tissue Chart for " + ClientName.Replace(".", "") + " " + FirstName.Replace(".", "") + " " + ModifiedChart.ToString(Dateformate) + ".rdlc";
            Src = currentUser.BasePath + "\\System\\Reports\\BoneandSoftTissueChartReport.rdlc";
            dest = currentUser.BasePath + "\\System\\Reports\\" + ReportFileName;
            var PatientFileDestination = currentUser.BasePath + "\\System\\Reports\\";
            // The pattern matches both detail and summary copies ("Summary Chart for" contains
            // "Chart for "), so copies left by earlier exports are cleared. The templates lack
            // "Chart for " and are never matched. Attributes are reset to Normal first so
            // read-only copies can still be deleted.
            Filter = "*Chart for *.rdlc";
            foreach (string filePath in Directory.GetFiles(PatientFileDestination, Filter))
            {
                if (File.Exists(filePath))
                {
                    File.SetAttributes(filePath, FileAttributes.Normal);
                    File.Delete(filePath);
                }
            }
            // The template is copied over any file of the same name, and the viewer renders the
            // copy.
            System.IO.File.Copy(Src, dest, true);
            reportViewer.LocalReport.ReportPath = dest;


            // The three names must match the dataset names in the report definition. Each wraps a
            // table from the same DataSet that was edited above.
            ReportDataSource reportDataSource = new ReportDataSource("Bone_Soft_Tissue_Chart", BoneSoftTissueChartDataSet.Tables["Bone_Soft_Tissue_Chart"]);
            ReportDataSource reportDataSource1 = new ReportDataSource("Bone_Soft_Tissue_Chart_Diagnosis", BoneSoftTissueChartDataSet.Tables["Bone_Soft_Tissue_Chart_Diagnosis"]);
            ReportDataSource reportDataSource2 = new ReportDataSource("Bone_Soft_Tissue_Chart_Procedures", BoneSoftTissueChartDataSet.Tables["Bone_Soft_Tissue_Chart_Procedures"]);
            // Required because the FilePath and LogoPath columns point at local image files
            // outside the report.
            reportViewer.LocalReport.EnableExternalImages = true;
            reportViewer.LocalReport.DataSources.Add(reportDataSource);
            reportViewer.LocalReport.DataSources.Add(reportDataSource1);
            reportViewer.LocalReport.DataSources.Add(reportDataSource2);
            // Parameters are applied only when the formatted date is not empty. Otherwise the
            // report renders with whatever parameter defaults its definition holds.
            if (Date != "")
            {
                reportViewer.LocalReport.SetParameters(reportCollection);
                reportViewer.LocalReport.Refresh();
            }

            reportViewer.RefreshReport();
            string reportType = null;
            // A null device info string renders the PDF with default page settings. Only the
            // returned bytes are used.
            byte[] bytes = reportViewer.LocalReport.Render("PDF", reportType, out string mimeType, out string encoding, out string extension, out string[] streams, out Microsoft.Reporting.WinForms.Warning[] warnings);
            // Uses the same name pattern as the RDLC copy, with a .pdf extension.
            var reportName = "Bone and Soft Tissue Chart for " + ClientName.Replace(".", "") + " " + FirstName.Replace(".", "") + " " + ModifiedChart.ToString(Dateformate) + ".pdf";

            // FileMode.Create replaces any earlier PDF with the same name in Temp.
            using (FileStream stream = new FileStream(apppathTemp + "\\Temp\\" + reportName, FileMode.Create))
            {
                stream.Write(bytes, 0, bytes.Length);
            }
            var sourceUrl = Path.Combine(apppathTemp + "\\Temp\\" + reportName);



            var signedBy = string.Empty;
            // Written into the upload as PdfSignatureBy. New gives "Created by" and every other
            // action gives "Edited by".
            if (pActionType == ActionType.New)
            {
                signedBy = "Created by " + currentUser.CurrentUser.FullName;
            }
            else
            {
                signedBy = "Edited by " + currentUser.CurrentUser.FullName;
            }


            //Added to upload the chart content
            var supportingFilePath = apppathTemp + "\\Temp\\";
            // The file entry holds the Temp folder and the PDF name separately. The same list is
            // sent again in the second upload below.
            List<FileProxy> supportinglstProxey = new List<FileProxy>();
            supportinglstProxey.Add(new FileProxy { Path = supportingFilePath, FileName = reportName });
            PatientReportProxy lsPRProxy = new PatientReportProxy()
            {
                PatientID = new Guid(PatientId),
                Type = ChartType.BonAndSoftTissueGraph,
                Files = supportinglstProxey,
                ChartID = ChartId,
                PdfSignatureBy = signedBy
            };
            // The detail PDF goes up as a BonAndSoftTissueGraph linked to this chart. An audit
            // record is written only when the call returns a non-empty list.
            List<FileResultProxy> resulProxies = APIHelper<FileResultProxy>.PostFilesAsync(ServiceRouteData.App.Common.UPLOAD_PATIENT_REPORT, lsPRProxy, SourceIdenfifier.DESKTOP, null);




            //Logging into audit log table
            if (resulProxies != null && resulProxies.Count() > 0)
            {
                // The client ID and vet ID come from row 0 of the chart table. The record type
                // marks the detail chart and RecordID is the chart ID.
                AuditlogModel auditlogModel = new AuditlogModel();
                auditlogModel.PracticeID = new Guid(Application.Current.Properties["PracticeID"].ToString());
                auditlogModel.ClientID = new Guid(BoneSoftTissueChartDataSet.Tables["Bone_Soft_Tissue_Chart"].Rows[0]["ClientID"].ToString());
                auditlogModel.PatientID = new Guid(PatientId);
                auditlogModel.EVVETIAUserID = new Guid(BoneSoftTissueChartDataSet.Tables["Bone_Soft_Tissue_Chart"].Rows[0]["VetID"].ToString());
                auditlogModel.RecordType = Convert.ToInt32(NoteType.BoneSoftTissueChart);
                auditlogModel.ActionType = Convert.ToInt32(pActionType);
                auditlogModel.MedicalRecordDate = ModifiedChart;
                auditlogModel.IsFile = false;
                //M-1866- Pdf in Audit log
                auditlogModel.IsPdfUpload = true;
                // When the date is missing or MinValue, CreatedDate keeps the model's own default.
                if (pCreationDate != null && pCreationDate != DateTime.MinValue)
                {
                    auditlogModel.CreatedDate = Convert.ToDateTime(pCreationDate);
                }
                auditlogModel.RecordID = ChartId;

                // The response Message is parsed into a status. The follow-up upload runs only
                // when that status is Success.
                ResponseProxy response = APIHelper<ResponseProxy>.PostJsonAsync(ServiceRouteData.App.AuditLog.SAVE_AUDIT_LOG, auditlogModel, SourceIdenfifier.DESKTOP);
                ResponseProxyStatus userStatus = ResponseProxyStatus.Failed;
                Enum.TryParse(response.Message, out userStatus);
                if (userStatus != ResponseProxyStatus.Failed && userStatus == ResponseProxyStatus.Success)
                {
                    // M-1359 - Audit log issues in v9 - added for sending the audit log information to client supporting files also
                    PatientReportProxy lstPRProxy = new PatientReportProxy()
                    {
                        PatientID = new Guid(PatientId),
                        Type = ChartType.PatientCharts,
                        Files = supportinglstProxey,
                        ChartID = new Guid(response.Data.ToString()),
                        PdfSignatureBy = signedBy
                    };
                    APIHelper<FileResultProxy>.PostFilesAsync(ServiceRouteData.App.Common.UPLOAD_PATIENT_REPORT, lstPRProxy, SourceIdenfifier.DESKTOP);
                }
            }

            // The second pass reuses the DataSet, data sources and parameter array. Only the title
            // is changed to the summary wording, and again only the species changes it.
            if (SpeciesID == 1)
            {
                if (DentitionID == (int)DentitionType.Permanent)
                {
                    reportCollection[1] = new ReportParameter("chartName", "Canine Bone and Soft Tissue Summary Chart");
                }
                else
                {
                    reportCollection[1] = new ReportParameter("chartName", "Canine Bone and Soft Tissue Summary Chart");
                }
            }
            else
            {
                if (DentitionID == (int)DentitionType.Permanent)
                {
                    reportCollection[1] = new ReportParameter("chartName", "Feline Bone and Soft Tissue Summary Chart");
                }
                else
                {
                    reportCollection[1] = new ReportParameter("chartName", "Feline Bone and Soft Tissue Summary Chart");
                }
            }

            reportCollection[2] = new ReportParameter("Notes", notes);

            // The delete loop below also removes the detail RDLC copy made above, which has
            // already been rendered. Only the summary copy is left on disk.
            ReportFileName = "Bone and Soft Tissue Summary Chart for " + ClientName.Replace(".", "") + " " + FirstName.Replace(".", "") + " " + ModifiedChart.ToString(Dateformate) + ".rdlc";
            Src = currentUser.BasePath + "\\System\\Reports\\BoneandSoftTissueSummaryChartReport.rdlc";
            dest = currentUser.BasePath + "\\System\\Reports\\" + ReportFileName;
            PatientFileDestination = currentUser.BasePath + "\\System\\Reports\\";
            Filter = "*Chart for *.rdlc";
            foreach (string filePath in Directory.GetFiles(PatientFileDestination, Filter))
            {
                if (File.Exists(filePath))
                {
                    File.SetAttributes(filePath, FileAttributes.Normal);
                    File.Delete(filePath);
                }
            }
            System.IO.File.Copy(Src, dest, true);
            // The same viewer is pointed at the summary copy before the data sources are added
            // again and the report is rendered.
            reportViewer.LocalReport.ReportPath = dest;
            reportViewer.LocalReport.EnableExternalImages = true;
            reportViewer.LocalReport.DataSources.Add(reportDataSource);
            reportViewer.LocalReport.DataSources.Add(reportDataSource1);
            reportViewer.LocalReport.DataSources.Add(reportDataSource2);
            if (Date != "")
            {
                reportViewer.LocalReport.SetParameters(reportCollection);
                reportViewer.LocalReport.Refresh();
            }

            reportViewer.RefreshReport();
            // Overwrites the detail bytes. The detail PDF is already on disk in Temp.
            bytes = reportViewer.LocalReport.Render("PDF", reportType, out mimeType, out encoding, out extension, out streams, out warnings);
            reportName = "Bone and Soft Tissue Summary Chart for " + ClientName.Replace(".", "") + " " + FirstName.Replace(".", "") + " " + ModifiedChart.ToString(Dateformate) + ".pdf";

            using (FileStream stream = new FileStream(apppathTemp + "\\Temp\\" + reportName, FileMode.Create))
            {
                stream.Write(bytes, 0, bytes.Length);
            }

            // The sandbox domain is released and the report and viewer are disposed only after the
            // last render. The viewer must not be used after this.
            reportViewer.LocalReport.ReleaseSandboxAppDomain();
            reportViewer.LocalReport.Dispose();
            reportViewer.Dispose();
            var srcUrl = Path.Combine(apppathTemp + "\\Temp\\" + reportName);
            //Added to upload the summary chart content

            supportingFilePath = apppathTemp + "\\Temp\\";
            supportinglstProxey = new List<FileProxy>();
            supportinglstProxey.Add(new FileProxy { Path = supportingFilePath, FileName = reportName });
            // The summary PDF goes up as a BonAndSoftTissueSummaryGraph under the same chart ID,
            // with the same signature text as the detail PDF.
            PatientReportProxy lssPRProxy = new PatientReportProxy()
            {
                PatientID = new Guid(PatientId),
                Type = ChartType.BonAndSoftTissueSummaryGraph,
                Files = supportinglstProxey,
                ChartID = ChartId,
                PdfSignatureBy = signedBy
            };
            resulProxies = APIHelper<FileResultProxy>.PostFilesAsync(ServiceRouteData.App.Common.UPLOAD_PATIENT_REPORT, lssPRProxy, SourceIdenfifier.DESKTOP, null);

            //Logging into audit log table
            if (resulProxies != null && resulProxies.Count() > 0)
            {
                // This audit record matches the detail one except that its record type marks the
                // summary chart.
                AuditlogModel auditlogModel = new AuditlogModel();
                auditlogModel.PracticeID = new Guid(Application.Current.Properties["PracticeID"].ToString());
                auditlogModel.ClientID = new Guid(BoneSoftTissueChartDataSet.Tables["Bone_Soft_Tissue_Chart"].Rows[0]["ClientID"].ToString());
                auditlogModel.PatientID = new Guid(PatientId);
                auditlogModel.EVVETIAUserID = new Guid(BoneSoftTissueChartDataSet.Tables["Bone_Soft_Tissue_Chart"].Rows[0]["VetID"].ToString());
                auditlogModel.RecordType = Convert.ToInt32(NoteType.BoneSoftTissueChartSummary);
                auditlogModel.ActionType = Convert.ToInt32(pActionType);
                auditlogModel.MedicalRecordDate = ModifiedChart;
                auditlogModel.IsFile = false;
                //M-1866- Pdf in Audit log
                auditlogModel.IsPdfUpload = true;
                if (pCreationDate != null && pCreationDate != DateTime.MinValue)
                {
                    auditlogModel.CreatedDate = Convert.ToDateTime(pCreationDate);
                }
                auditlogModel.RecordID = ChartId;

                // Same rule as for the detail report: only a Success status triggers the
                // PatientCharts re-upload of the summary PDF under the returned GUID.
                ResponseProxy response = APIHelper<ResponseProxy>.PostJsonAsync(ServiceRouteData.App.AuditLog.SAVE_AUDIT_LOG, auditlogModel, SourceIdenfifier.DESKTOP);
                ResponseProxyStatus userStatus = ResponseProxyStatus.Failed;
                Enum.TryParse(response.Message, out userStatus);
                if (userStatus != ResponseProxyStatus.Failed && userStatus == ResponseProxyStatus.Success)
                {
                    // M-1359 - Audit log issues in v9 - added for sending the audit log information to client supporting files also
                    PatientReportProxy lstPRProxy = new PatientReportProxy()
                    {
                        PatientID = new Guid(PatientId),
                        Type = ChartType.PatientCharts,
                        Files = supportinglstProxey,
                        ChartID = new Guid(response.Data.ToString()),
                        PdfSignatureBy = signedBy
                    };
                    APIHelper<FileResultProxy>.PostFilesAsync(ServiceRouteData.App.Common.UPLOAD_PATIENT_REPORT, lstPRProxy, SourceIdenfifier.DESKTOP);
                }
            }
        }
    }
}
