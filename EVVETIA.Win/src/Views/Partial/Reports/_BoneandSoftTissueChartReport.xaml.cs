/*
 * Renders one bone and soft tissue chart record as an RDLC local report inside a WPF user control.
 * Display takes either a BoneSoftTissueChart model or, failing that, the record id in the
 * HistoryRecordID application property. Both paths fetch the record as a three-table DataSet
 * through BoneSoftTissueChart(Guid) and ToDataTable, download the chart image, and fill each row's
 * image, logo and note columns. They then copy a template chosen by the PageName property to a
 * per-patient file and bind it to reportViewer. The fetch stores the first row's note in
 * pHistoryNotes, which the history path reads afterwards. reportViewer_Load hides the Excel export
 * formats.
 */
namespace EVVETIA.Win.Views.Partial.Reports {
    using EVVETIA.Objects.Constants;
    using EVVETIA.Objects.Helpers;
    using EVVETIA.Objects.Models.Admin;
    using EVVETIA.Objects.Models.Chart;
    using EVVETIA.Objects.Proxies.Charts;
    using EVVETIA.Win.Helpers;
    using EVVETIA.Win.ViewModels.Base.Interface;
    using EVVETIA.Win.ViewModels.Common;
    using EVVETIA.Win.ViewModels.Reports;
    using BusinessObjects;
    using Microsoft.Reporting.WinForms;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    
    
    /// <summary>
    /// _BoneandSoftTissueChartReport
    /// </summary>
    public partial class _BoneandSoftTissueChartReport : System.Windows.Controls.UserControl, EVVETIA.Win.ViewModels.Base.Interface.IGenericView {
        
        /// <summary>
        /// Settings captured once, when the control is built; base path, practice id, logo path and
        /// date format below come from this copy, while some checks read
        /// Application.Current.Properties["UserSetting"] afresh on each call.
        /// </summary>
        private readonly UserSetting currentUser = AppHelper.GetCurrentUserSetting();
        
        /// <summary>
        /// Note text of the most recently fetched record, written by BoneSoftTissueChart(Guid) from
        /// the first row's Note column and read by the history branch of Display, so it only has
        /// meaning after a fetch.
        /// </summary>
        public string pHistoryNotes = string.Empty;
        
        /// <summary>
        /// Starts the view model with an empty BoneSoftTissueChart and hands it a back-reference to
        /// this control through its View property; the report itself is only filled when Display is
        /// called.
        /// </summary>
        public _BoneandSoftTissueChartReport() {
            this.InitializeComponent();
            BoneSoftTissueChart dataContext = new BoneSoftTissueChart();
            this.DataContext = new BoneandSoftTissueChartReportViewModel(dataContext);
            (this.DataContext as BoneandSoftTissueChartReportViewModel).View = this;
        }
        
        public void ShowMessage(string message) {
        }
        /// <summary>
        /// A BoneSoftTissueChart context is used directly; any other context, null included, falls
        /// back to the HistoryRecordID application property. Both branches read values from Rows[0]
        /// of the fetched chart table, so the record must have at least one row, and both need the
        /// PageName application property to be set.
        /// </summary>
        public void Display(object context) {
            string patientName = "";
            string patientId = "";
            string notesData = "";
            // Species and dentition ids held in these locals are assigned only in the history
            // branch.
            int speciesid;
            int dentitionid;
            string clientLastName = string.Empty;
            var boneSoftTissueChart = context as BoneSoftTissueChart;
            if (boneSoftTissueChart != null) {
                // The chart image is downloaded by chart file id, patient and chart first, ahead
                // of the File.Exists checks below that look for it locally.
                ImageDownloadFromServer((Guid)boneSoftTissueChart.ChartFileID, boneSoftTissueChart.PatientID.ToString(), boneSoftTissueChart.ID.ToString());
                // Report notes fall back to a single space when the model has no note detail or
                // its text is empty, so the Notes parameter in this branch is not given an empty
                // string.
                if (boneSoftTissueChart.NoteDetail != null) {
                    notesData = boneSoftTissueChart.NoteDetail.Notes;
                    if ((string.IsNullOrEmpty(notesData))) {
                        notesData = " ";
                    }
                }
                else {
                    notesData = " ";
                }
                string clientName = boneSoftTissueChart.ClientName;
                patientName = boneSoftTissueChart.PatientName;
                DataSet dataSet = new DataSet();
                // The record is fetched again by id; the names, codes, date and paths the report
                // needs are read from the first row of this result.
                dataSet = BoneSoftTissueChart(new Guid(boneSoftTissueChart.ID.ToString()));
                DataTable dataTable1 = dataSet.Tables["Bone_Soft_Tissue_Chart"];
                string logoPath = "";
                // Logo part
                #region Logo
                if((Application.Current.Properties["UserSetting"] as UserSetting).PracticeLogoFilePath != null)
                {
                    if(currentUser.PracticeLogoFilePath != null && File.Exists(Path.Combine(currentUser.BasePath, currentUser.PracticeLogoFilePath)))
                    {
                        logoPath = Path.Combine(currentUser.BasePath, (Application.Current.Properties["UserSetting"] as UserSetting).PracticeLogoFilePath);
                    }else
                    {
                        logoPath = Path.Combine(currentUser.BasePath, currentUser.CurrentUser.PracticeID.ToString(), Path.GetFileName(currentUser.PracticeLogoFilePath));
                    }
                }
                #endregion

                //Report Wise Settings
                var userSetting = (Application.Current.Properties["UserSetting"] as UserSetting);
                string dateFormate = userSetting.DateFormat;
                // The first row's date is parsed and reformatted with the user's date format for
                // the DateFormate parameter; ToDataTable already wrote it in that format, so this
                // reads it back.
                var txtDate = CommonResource.ParseRdrDateTime(dataSet.Tables["Bone_Soft_Tissue_Chart"].Rows[0]["Date"].ToString());
                string benSoftTissueChartDate = txtDate.ToString(dateFormate);
                clientLastName = dataSet.Tables["Bone_Soft_Tissue_Chart"].Rows[0]["ClientLastName"].ToString();
                // Special characters are stripped from both names because they end up in the
                // report copy's file name.
                string strClientFamilyName = CommonResource.RemoveSpecialChars(clientLastName);
                string strPatientLastName = CommonResource.RemoveSpecialChars(patientName);

                // Slashes in the format become hyphens for the file name only, since a "/" there
                // would act as a folder separator; e.g. "dd/MM/yyyy" becomes "dd-MM-yyyy". The
                // displayed date was already formatted above with the original format.
                dateFormate = dateFormate.Replace("/", "-");
                string ClientSirName;
                (ClientSirName = (patientName == null ? "" : patientName) + (clientLastName == null ? "" : " " + clientLastName)).ToString();
                string BenSoftChartDate = benSoftTissueChartDate;
                // Empty values become a single space, the same fallback used for the notes, before
                // they are passed as report parameters.
                if (string.IsNullOrEmpty(BenSoftChartDate))
                {
                    BenSoftChartDate = " ";
                }
                string PatientNumber = dataSet.Tables["Bone_Soft_Tissue_Chart"].Rows[0]["PatientCode"].ToString();
                if (string.IsNullOrEmpty(PatientNumber))
                {
                    PatientNumber = " ";
                }
                string Veterinarian = dataSet.Tables["Bone_Soft_Tissue_Chart"].Rows[0]["VetName"].ToString();
                if (string.IsNullOrEmpty(Veterinarian))
                {
                    Veterinarian = " ";
                }

                // A FilePath already on the model is kept; only an empty one is filled from the
                // fetched row.
                if (String.IsNullOrEmpty(boneSoftTissueChart.FilePath))
                {
                    boneSoftTissueChart.FilePath = dataSet.Tables["Bone_Soft_Tissue_Chart"].Rows[0]["FilePath"].ToString();
                }
                // Species and dentition are overwritten from the fetched row whatever the model
                // carried; Convert.ToInt32 throws when the column text is empty or not a number.
                boneSoftTissueChart.SpeciesID = Convert.ToInt32(dataSet.Tables["Bone_Soft_Tissue_Chart"].Rows[0]["SpeciesID"].ToString());
                boneSoftTissueChart.DentitionID = Convert.ToInt32(dataSet.Tables["Bone_Soft_Tissue_Chart"].Rows[0]["DentitionID"].ToString());

                // Folder for this chart's files:
                // BasePath\PracticeID\PatientID\<NoteType.BoneSoftTissueChart name>\ChartID, with
                // the last part joined by hand with a backslash rather than by Path.Combine.
                var YourPath = Path.Combine(currentUser.BasePath,
                    currentUser.CurrentUser.PracticeID.ToString(),
                    boneSoftTissueChart.PatientID.ToString(),
                    NoteType.BoneSoftTissueChart.ToString() + @"\" + boneSoftTissueChart.ID);

                // Expected local copy of the chart image: the file name from the chart's FilePath
                // placed in that folder.
                var upperFilePath = YourPath + "\\" + Path.GetFileName(boneSoftTissueChart.FilePath);
                // Each row gets the same image path: the chart image if it exists locally,
                // otherwise a default dentition picture in the same folder chosen by species and
                // dentition. Species 1 selects the canine names and any other species the feline
                // ones; e.g. species 2, non-permanent dentition and no local image gives
                // ...\feline-deciduous dentition.png.
                for (int i = 0; i < dataTable1.Rows.Count; i++)
                {
                    if (YourPath.Trim() == "")
                        dataTable1.Rows[i]["FilePath"] = YourPath;
                    else
                    {
                        if (boneSoftTissueChart.SpeciesID == 1)
                        {
                            if (boneSoftTissueChart.DentitionID == (int)DentitionType.Permanent)
                            {
                                if (File.Exists(upperFilePath))
                                {
                                    dataTable1.Rows[i]["FilePath"] = upperFilePath;
                                }
                                else
                                {
                                    dataTable1.Rows[i]["FilePath"] = YourPath + "\\" + "canine-permanent dentition.png";
                                }
                            }
                            else
                            {
                                if (File.Exists(upperFilePath))
                                {
                                    dataTable1.Rows[i]["FilePath"] = upperFilePath;
                                }
                                else
                                {
                                    dataTable1.Rows[i]["FilePath"] = YourPath + "\\" + "canine-deciduous dentition.png";
                                }
                            }
                        }
                        else
                        {
                            if (boneSoftTissueChart.DentitionID == (int)DentitionType.Permanent)
                            {
                                if (File.Exists(upperFilePath))
                                {
                                    dataTable1.Rows[i]["FilePath"] = upperFilePath;
                                }
                                else
                                {
                                    dataTable1.Rows[i]["FilePath"] = YourPath + "\\" + "feline-permanent dentition.png";
                                }
                            }
                            else
                            {
                                if (File.Exists(upperFilePath))
                                {
                                    dataTable1.Rows[i]["FilePath"] = upperFilePath;
                                }
                                else
                                {
                                    dataTable1.Rows[i]["FilePath"] = YourPath + "\\" + "feline-deciduous dentition.png";
                                }
                            }

                        }
                    }

                    // Every row also carries the logo path and its note converted to RTF for the
                    // report to render.
                    dataTable1.Rows[i]["LogoPath"] = logoPath;
                    dataTable1.Rows[i]["Note"] = CommonResource.FullPlainTextToRtf(dataTable1.Rows[i]["Note"].ToString());
                }

                // PageName chooses the template: exactly "BoneandSoftTissueChartReport" gives the
                // full chart and any other value the summary chart; a missing entry makes the
                // ToString call below throw.
                object SettingPage = Application.Current.Properties["PageName"];
                
                

                string Chartfile = "";
                string Chartfilesource = "";
                string Chartfilepath = "";
                string Searchfile = "";

                // Six parameters in a fixed order; every slot is filled in either branch before
                // SetParameters receives the array.
                ReportParameter[] param = new ReportParameter[6];

                if (SettingPage.ToString() == "BoneandSoftTissueChartReport")
                {
                    param[0] = new ReportParameter("DateFormate", BenSoftChartDate);
                    // The chart title depends on species only; both dentition branches set the
                    // same text.
                    if (boneSoftTissueChart.SpeciesID == 1)
                    {
                        if (boneSoftTissueChart.DentitionID == (int)DentitionType.Permanent)
                            param[1] = new ReportParameter("chartName", "Canine Bone and Soft Tissue Chart");
                        else
                            param[1] = new ReportParameter("chartName", "Canine Bone and Soft Tissue Chart");
                    }
                    else
                    {
                        if (boneSoftTissueChart.DentitionID == (int)DentitionType.Permanent)
                            param[1] = new ReportParameter("chartName", "Feline Bone and Soft Tissue Chart");
                        else
                            param[1] = new ReportParameter("chartName", "Feline Bone and Soft Tissue Chart");
                    }
                    param[2] = new ReportParameter("Notes", notesData);
                    param[3] = new ReportParameter("ClientSirName", ClientSirName);
                    param[4] = new ReportParameter("PatientID", PatientNumber);
                    param[5] = new ReportParameter("Veterinarian", Veterinarian);
                    // Chartfile first holds the generated name, e.g. "Bone and Soft Tissue Chart
                    // for A B <formatted date>.rdlc" with dots removed from the names, and builds
                    // Chartfilepath before being reused as the Reports folder for the search
                    // below, so that order must be kept.
                    Chartfile = "Bone and Soft Tissue Chart for " + strPatientLastName.Replace(".", "") + " " + strClientFamilyName.Replace(".", "") + " " + txtDate.ToString(dateFormate) + ".rdlc";
                    Chartfilesource = currentUser.BasePath + "\\System\\Reports\\BoneandSoftTissueChartReport.rdlc";
                    Chartfilepath = currentUser.BasePath + "\\System\\Reports\\" + Chartfile;
                    Chartfile = currentUser.BasePath + "\\System\\Reports\\";
                    // The pattern matches generated copies of both the chart and summary kinds for
                    // any patient, but not the two templates, whose names lack "Chart for ".
                    Searchfile = "*Chart for *.rdlc";
                }
                else
                {
                    // Summary template with the same six parameters; only the titles, template and
                    // generated file name differ.
                    param[0] = new ReportParameter("DateFormate", BenSoftChartDate);
                    if (boneSoftTissueChart.SpeciesID == 1)
                    {
                        if (boneSoftTissueChart.DentitionID == (int)DentitionType.Permanent)
                            param[1] = new ReportParameter("chartName", "Canine Bone and Soft Tissue Summary Chart");
                        else
                            param[1] = new ReportParameter("chartName", "Canine Bone and Soft Tissue Summary Chart");
                    }
                    else
                    {
                        if (boneSoftTissueChart.DentitionID == (int)DentitionType.Permanent)
                            param[1] = new ReportParameter("chartName", "Feline Bone and Soft Tissue Summary Chart");
                        else
                            param[1] = new ReportParameter("chartName", "Feline Bone and Soft Tissue Summary Chart");
                    }
                    param[2] = new ReportParameter("Notes", notesData);
                    param[3] = new ReportParameter("ClientSirName", ClientSirName);
                    param[4] = new ReportParameter("PatientID", PatientNumber);
                    param[5] = new ReportParameter("Veterinarian", Veterinarian);
                    Chartfile = "Bone and Soft Tissue Summary Chart for " + strPatientLastName.Replace(".", "") + " " + strClientFamilyName.Replace(".", "") + " " + txtDate.ToString(dateFormate) + ".rdlc";
                    Chartfilesource = currentUser.BasePath + "\\System\\Reports\\BoneandSoftTissueSummaryChartReport.rdlc";
                    Chartfilepath = currentUser.BasePath + "\\System\\Reports\\" + Chartfile;
                    Chartfile = currentUser.BasePath + "\\System\\Reports\\";
                    Searchfile = "*Chart for *.rdlc";
                }

                // Every earlier generated copy in the Reports folder is deleted before the new one
                // is made, so only one exists at a time; the read-only flag is cleared first
                // because File.Delete fails on read-only files.
                string[] allfiles = Directory.GetFiles(Chartfile, Searchfile);
                foreach (string file in allfiles)
                {
                    File.SetAttributes(file, FileAttributes.Normal);
                    File.Delete(file);
                }
                // Overwrite is allowed, so a file with the same name that survived the deletion is
                // replaced instead of raising an IOException.
                File.Copy(Chartfilesource, Chartfilepath, true);

                // The viewer loads the per-patient copy, not the template.
                reportViewer.LocalReport.ReportPath = Chartfilepath;
                // These names must match the data set names inside the template; all three tables
                // exist because BoneSoftTissueChart(Guid) always adds them, even when empty.
                var datasource = new ReportDataSource("Bone_Soft_Tissue_Chart", dataSet.Tables["Bone_Soft_Tissue_Chart"]);
                var datasource1 = new ReportDataSource("Bone_Soft_Tissue_Chart_Diagnosis", dataSet.Tables["Bone_Soft_Tissue_Chart_Diagnosis"]);
                var datasource2 = new ReportDataSource("Bone_Soft_Tissue_Chart_Procedures", dataSet.Tables["Bone_Soft_Tissue_Chart_Procedures"]);
                // Lets the report load images from the local file paths stored in FilePath and
                // LogoPath.
                reportViewer.LocalReport.EnableExternalImages = true;
                // DataSources is cleared first, so calling Display again on the same control
                // replaces the earlier sources instead of adding a second set.
                reportViewer.LocalReport.DataSources.Clear();
                reportViewer.LocalReport.DataSources.Add(datasource);
                reportViewer.LocalReport.DataSources.Add(datasource1);
                reportViewer.LocalReport.DataSources.Add(datasource2);
                // Parameters are set only when the formatted date is non-empty; the viewer is
                // refreshed either way.
                if (benSoftTissueChartDate != "")
                {
                    reportViewer.LocalReport.SetParameters(param);
                    reportViewer.LocalReport.Refresh();
                }
                reportViewer.RefreshReport();
            }
            else
            {
                // History path: the record id comes from the HistoryRecordID application property,
                // and a missing or empty id leaves the viewer untouched.
                var historyRecordID = Application.Current.Properties["HistoryRecordID"] == null ? Guid.Empty : new Guid(Application.Current.Properties["HistoryRecordID"].ToString());
                if (historyRecordID != Guid.Empty)
                {
                    DataSet dsBoneSoftTissueChart = new DataSet();
                    // This call also sets pHistoryNotes, which supplies the notes below.
                    dsBoneSoftTissueChart = BoneSoftTissueChart(historyRecordID);
                    // notesData briefly holds the client last name here, is copied into
                    // clientLastName, and is replaced by the history notes further down.
                    notesData = dsBoneSoftTissueChart.Tables["Bone_Soft_Tissue_Chart"].Rows[0]["ClientLastName"].ToString();
                    patientName = dsBoneSoftTissueChart.Tables["Bone_Soft_Tissue_Chart"].Rows[0]["PatientName"].ToString();
                    patientId = dsBoneSoftTissueChart.Tables["Bone_Soft_Tissue_Chart"].Rows[0]["PatientID"].ToString();
                    speciesid = Convert.ToInt32(dsBoneSoftTissueChart.Tables["Bone_Soft_Tissue_Chart"].Rows[0]["SpeciesID"].ToString());
                    dentitionid = Convert.ToInt32(dsBoneSoftTissueChart.Tables["Bone_Soft_Tissue_Chart"].Rows[0]["DentitionID"].ToString());
                    // Species, dentition and chart file id come only from the fetched row in this
                    // path, since there is no model to read them from.
                    var jawImgId = new Guid(dsBoneSoftTissueChart.Tables["Bone_Soft_Tissue_Chart"].Rows[0]["ChartFileID"].ToString());
                    clientLastName = notesData;
                    string strClientFamilyName = CommonResource.RemoveSpecialChars(clientLastName);
                    string strPatientLastName = CommonResource.RemoveSpecialChars(patientName);

                    var YourPath = Path.Combine(currentUser.BasePath, currentUser.CurrentUser.PracticeID.ToString(), patientId, NoteType.BoneSoftTissueChart.ToString() +"\\"+ historyRecordID);

                    // Downloads the chart image before the existence checks in the row loop.
                    this.ImageDownloadFromServer(jawImgId, patientId, historyRecordID.ToString());

                    DataTable dataTable1 = dsBoneSoftTissueChart.Tables["Bone_Soft_Tissue_Chart"];
                    string logoPath = "";
                    #region Logo
                    // Logo part
                    if ((Application.Current.Properties["UserSetting"] as UserSetting).PracticeLogoFilePath != null)
                    {
                        if (currentUser.PracticeLogoFilePath != null && File.Exists(Path.Combine(currentUser.BasePath, currentUser.PracticeLogoFilePath)))
                        {
                            logoPath = Path.Combine(currentUser.BasePath, (Application.Current.Properties["UserSetting"] as UserSetting).PracticeLogoFilePath);
                        }
                        else
                        {
                            logoPath = Path.Combine(currentUser.BasePath, currentUser.CurrentUser.PracticeID.ToString(), Path.GetFileName(currentUser.PracticeLogoFilePath));
                        }
                    }
                    #endregion

                    // Notes come from the fetched record's first-row Note through pHistoryNotes,
                    // with a single space when empty.
                    if (String.IsNullOrEmpty(pHistoryNotes)) notesData = " "; else notesData = pHistoryNotes.ToString();

                    //Report Wise Settings
                    var userSetting = (Application.Current.Properties["UserSetting"] as UserSetting);
                    string dateFormate = userSetting.DateFormat;
                    var txtDate = CommonResource.ParseRdrDateTime(dsBoneSoftTissueChart.Tables["Bone_Soft_Tissue_Chart"].Rows[0]["Date"].ToString());
                    string benSoftTissueChartDate = txtDate.ToString(dateFormate);
                    dateFormate = dateFormate.Replace("/", "-");
                    string ClientSirName;
                    (ClientSirName = (patientName == null ? "" : patientName) + (clientLastName == null ? "" : " " + clientLastName)).ToString();
                    string BenSoftChartDate = benSoftTissueChartDate;
                    if (string.IsNullOrEmpty(BenSoftChartDate))
                    {
                        BenSoftChartDate = " ";
                    }
                    string PatientNumber = dsBoneSoftTissueChart.Tables["Bone_Soft_Tissue_Chart"].Rows[0]["PatientCode"].ToString();
                    if (string.IsNullOrEmpty(PatientNumber))
                    {
                        PatientNumber = " ";
                    }
                    string Veterinarian = dsBoneSoftTissueChart.Tables["Bone_Soft_Tissue_Chart"].Rows[0]["VetName"].ToString();
                    if (string.IsNullOrEmpty(Veterinarian))
                    {
                        Veterinarian = " ";
                    }

                    // Here the image file name always comes from the fetched row's FilePath, as
                    // there is no model value to prefer.
                    var upperFilePath = YourPath + "\\" + Path.GetFileName(dsBoneSoftTissueChart.Tables["Bone_Soft_Tissue_Chart"].Rows[0]["FilePath"].ToString());
                    
                    // Same per-row image, logo and RTF note rules as the model path.
                    for (int i = 0; i < dataTable1.Rows.Count; i++)
                    {
                        if (YourPath.Trim() == "")
                            dataTable1.Rows[i]["FilePath"] = YourPath;
                        else
                        {
                            if (speciesid == 1)
                            {
                                if (dentitionid == (int)DentitionType.Permanent)
                                {
                                    if (File.Exists(upperFilePath))
                                    {
                                        dataTable1.Rows[i]["FilePath"] = upperFilePath;
                                    }
                                    else
                                    {
                                        dataTable1.Rows[i]["FilePath"] = YourPath + "\\" + "canine-permanent dentition.png";
                                    }
                                }
                                else
                                {
                                    if (File.Exists(upperFilePath))
                                    {
                                        dataTable1.Rows[i]["FilePath"] = upperFilePath;
                                    }
                                    else
                                    {
                                        dataTable1.Rows[i]["FilePath"] = YourPath + "\\" + "canine-deciduous dentition.png";
                                    }
                                }
                            }
                            else
                            {
                                if (dentitionid == (int)DentitionType.Permanent)
                                {
                                    if (File.Exists(upperFilePath))
                                    {
                                        dataTable1.Rows[i]["FilePath"] = upperFilePath;
                                    }
                                    else
                                    {
                                        dataTable1.Rows[i]["FilePath"] = YourPath + "\\" + "feline-permanent dentition.png";
                                    }
                                }
                                else
                                {
                                    if (File.Exists(upperFilePath))
                                    {
                                        dataTable1.Rows[i]["FilePath"] = upperFilePath;
                                    }
                                    else
                                    {
                                        dataTable1.Rows[i]["FilePath"] = YourPath + "\\" + "feline-deciduous dentition.png";
                                    }
                                }

                            }
                        }

                        dataTable1.Rows[i]["LogoPath"] = logoPath;
                        dataTable1.Rows[i]["Note"] = CommonResource.FullPlainTextToRtf(dataTable1.Rows[i]["Note"].ToString());
                    }

                    // Template choice, parameters and file naming follow the same rules as the
                    // model path.
                    object objSettingPage = Application.Current.Properties["PageName"];

                    string Chartfile = "";
                    string Chartfilesource = "";
                    string Chartfilepath = "";
                    string Searchfile = "";
                    ReportParameter[] param = new ReportParameter[6];
                    if (objSettingPage.ToString() == "BoneandSoftTissueChartReport")
                    {
                        param[0] = new ReportParameter("DateFormate", BenSoftChartDate);

                        if (speciesid == 1)
                        {
                            if (dentitionid == (int)DentitionType.Permanent)
                                param[1] = new ReportParameter("chartName", "Canine Bone and Soft Tissue Chart");
                            else
                                param[1] = new ReportParameter("chartName", "Canine Bone and Soft Tissue Chart");
                        }
                        else
                        {
                            if (dentitionid == (int)DentitionType.Permanent)
                                param[1] = new ReportParameter("chartName", "Feline Bone and Soft Tissue Chart");
                            else
                                param[1] = new ReportParameter("chartName", "Feline Bone and Soft Tissue Chart");
                        }

                        param[2] = new ReportParameter("Notes", notesData);
                        param[3] = new ReportParameter("ClientSirName", ClientSirName);
                        param[4] = new ReportParameter("PatientID", PatientNumber);
                        param[5] = new ReportParameter("Veterinarian", Veterinarian);

                        Chartfile = "Bone and Soft Tissue Chart for " + strPatientLastName.Replace(".", "") + " " + strClientFamilyName.Replace(".", "") + " " + txtDate.ToString(dateFormate) + ".rdlc";
                        Chartfilesource = currentUser.BasePath + "\\System\\Reports\\BoneandSoftTissueChartReport.rdlc";
                        Chartfilepath = currentUser.BasePath + "\\System\\Reports\\" + Chartfile;
                        Chartfile = currentUser.BasePath + "\\System\\Reports\\";
                        Searchfile = "*Chart for *.rdlc";
                    }
                    else
                    {
                        param[0] = new ReportParameter("DateFormate", BenSoftChartDate);
                        if (speciesid == 1)
                        {
                            if (dentitionid == (int)DentitionType.Permanent)
                                param[1] = new ReportParameter("chartName", "Canine Bone and Soft Tissue Summary Chart");
                            else
                                param[1] = new ReportParameter("chartName", "Canine Bone and Soft Tissue Summary Chart");
                        }
                        else
                        {
                            if (dentitionid == (int)DentitionType.Permanent)
                                param[1] = new ReportParameter("chartName", "Feline Bone and Soft Tissue Summary Chart");
                            else
                                param[1] = new ReportParameter("chartName", "Feline Bone and Soft Tissue Summary Chart");
                        }
                        param[2] = new ReportParameter("Notes", notesData);
                        param[3] = new ReportParameter("ClientSirName", ClientSirName);
                        param[4] = new ReportParameter("PatientID", PatientNumber);
                        param[5] = new ReportParameter("Veterinarian", Veterinarian);

                        Chartfile = "Bone and Soft Tissue Summary Chart for " + strPatientLastName.Replace(".", "") + " " + strClientFamilyName.Replace(".", "") + " " + txtDate.ToString(dateFormate) + ".rdlc";
                        Chartfilesource = currentUser.BasePath + "\\System\\Reports\\BoneandSoftTissueSummaryChartReport.rdlc";
                        Chartfilepath = currentUser.BasePath + "\\System\\Reports\\" + Chartfile;
                        Chartfile = currentUser.BasePath + "\\System\\Reports\\";
                        Searchfile = "*Chart for *.rdlc";
                    }

                    // Clears old generated copies and makes the new one, as in the model path.
                    string[] allfiles = Directory.GetFiles(Chartfile, Searchfile);
                    foreach (string file in allfiles)
                    {
                        File.SetAttributes(file, FileAttributes.Normal);
                        File.Delete(file);
                    }

                    File.Copy(Chartfilesource, Chartfilepath, true);
                    reportViewer.LocalReport.ReportPath = Chartfilepath;

                    var datasource = new ReportDataSource("Bone_Soft_Tissue_Chart", dsBoneSoftTissueChart.Tables["Bone_Soft_Tissue_Chart"]);
                    var datasource1 = new ReportDataSource("Bone_Soft_Tissue_Chart_Diagnosis", dsBoneSoftTissueChart.Tables["Bone_Soft_Tissue_Chart_Diagnosis"]);
                    var datasource2 = new ReportDataSource("Bone_Soft_Tissue_Chart_Procedures", dsBoneSoftTissueChart.Tables["Bone_Soft_Tissue_Chart_Procedures"]);
                    reportViewer.LocalReport.EnableExternalImages = true;
                    reportViewer.LocalReport.DataSources.Clear();
                    reportViewer.LocalReport.DataSources.Add(datasource);
                    reportViewer.LocalReport.DataSources.Add(datasource1);
                    reportViewer.LocalReport.DataSources.Add(datasource2);
                    if (benSoftTissueChartDate != "")
                    {
                        reportViewer.LocalReport.SetParameters(param);
                        reportViewer.LocalReport.Refresh();
                    }
                    reportViewer.RefreshReport();
                }

            }

        }

        /// <summary>
        /// Splits the input at each literal "[/r/n]" token, trims each piece, joins the pieces with
        /// "!&lt;&gt;" and drops the final separator; e.g. "a [/r/n] b" gives "a!&lt;&gt;b". Null
        /// or empty input returns an empty string.
        /// </summary>
        string ChangeToNewLineString(string inputString)
        {
            string filterString = "";
            if (inputString != null && inputString.Length > 0)
            {
                string[] delimitedStrings = { "[/r/n]" };

                string[] delimitedOutput = inputString.Split(delimitedStrings, StringSplitOptions.None);
                for (int i = 0; i < delimitedOutput.Length; i++)
                {
                    if (delimitedOutput[0] != "")
                        filterString = filterString + (delimitedOutput[i].Trim() + "!<>");
                }
                filterString = filterString.Substring(0, filterString.Length - 3);
            }
            return filterString;
        }

        /// <summary>
        /// Asks CommonResource.DownloadFiles for the single chart file, filed under the chart note
        /// type, patient id and chart id, with both trailing flags false.
        /// </summary>
        private void ImageDownloadFromServer(Guid chartFileId, string patientId, string chartId)
        {
            CommonResource.DownloadFiles(new List<Guid> { chartFileId }, NoteType.BoneSoftTissueChart.ToString(),
                                 patientId, chartId, false, false);
        }

        /// <summary>
        /// Hides the Excel and Excel Open XML export choices by setting each extension's non-public
        /// m_isVisible field to false through reflection; a format that is not listed is skipped.
        /// </summary>
        private void reportViewer_Load(object sender, EventArgs e)
        {
            string strRenderingExtensionName = "Excel"; 
            // Names are compared ignoring case; the LINQ filter already narrows the list, so Find
            // returns its first match or null.
            RenderingExtension extension = (from ext in reportViewer.LocalReport.ListRenderingExtensions()
                                            where ext.Name.Equals(strRenderingExtensionName, StringComparison.CurrentCultureIgnoreCase)
                                            select ext).ToList().Find(x => x.Name.Equals(strRenderingExtensionName, StringComparison.CurrentCultureIgnoreCase));
            if (extension != null)
                extension.GetType().GetField("m_isVisible", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(extension, false);

            string enableExtOpenXml = "EXCELOPENXML"; 
            RenderingExtension extensionOpenXml = (from ext in reportViewer.LocalReport.ListRenderingExtensions()
                                                   where ext.Name.Equals(enableExtOpenXml, StringComparison.CurrentCultureIgnoreCase)
                                                   select ext).ToList().Find(x => x.Name.Equals(enableExtOpenXml, StringComparison.CurrentCultureIgnoreCase));
            if (extensionOpenXml != null)
                extensionOpenXml.GetType().GetField("m_isVisible", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(extensionOpenXml, false);
        }

        /// <summary>
        /// Fetches one chart by id from the app chart route, passing the id as an "id" member of an
        /// ExpandoObject, and builds a DataSet with tables named Bone_Soft_Tissue_Chart,
        /// Bone_Soft_Tissue_Chart_Diagnosis and Bone_Soft_Tissue_Chart_Procedures, the names
        /// Display and the report data sources use.
        /// </summary>
        private DataSet BoneSoftTissueChart(Guid recordId)
        {
            dynamic objIDs = new System.Dynamic.ExpandoObject();
            objIDs.id = recordId;

            var tbl = APIHelper<BoneSoftTissueChartProxy>.GetJsonAsync(ServiceRouteData.App.Chart.GET_APP_BONE_SOFT_TISSUE_CHART, SourceIdenfifier.APP, objIDs);

            // Diagnosis and procedure tables start as empty, column-less tables and stay so when
            // the response lists are null, so all three tables are always present.
            DataTable dtDiagnosis = new DataTable();
            DataTable dtProcedures = new DataTable();
            // The main list is converted even when null, which gives a table with columns but no
            // rows; the Rows[0] reads below then throw, so a record is expected.
            DataTable dtBoneSoftTissueChart = ToDataTable(tbl.BoneSoftTissue);

            if ((tbl.Diagnosis != null ))
            {
                dtDiagnosis = ToDataTable(tbl.Diagnosis);
            }

            if ((tbl.Procedure != null))
            {
                dtProcedures = ToDataTable(tbl.Procedure);
            }
            DataSet ds = new DataSet();

            dtBoneSoftTissueChart.TableName = "Bone_Soft_Tissue_Chart";
            ds.Tables.Add(dtBoneSoftTissueChart);

            var speciesid = Convert.ToInt32(ds.Tables["Bone_Soft_Tissue_Chart"].Rows[0]["SpeciesID"]).ToString();
            var dentitionid = Convert.ToInt32(ds.Tables["Bone_Soft_Tissue_Chart"].Rows[0]["DentitionID"]).ToString();
            // Records the first row's Note for the history path of Display; it is reset first so
            // it reflects only the latest fetch.
            pHistoryNotes = string.Empty;
            pHistoryNotes = Convert.ToString(ds.Tables["Bone_Soft_Tissue_Chart"].Rows[0]["Note"]);
            // LogoPath is not a property of the response rows, so the column is added here for
            // Display to fill.
            ds.Tables["Bone_Soft_Tissue_Chart"].Columns.Add("LogoPath", typeof(string));

            dtDiagnosis.TableName = "Bone_Soft_Tissue_Chart_Diagnosis";
            ds.Tables.Add(dtDiagnosis);

            dtProcedures.TableName = "Bone_Soft_Tissue_Chart_Procedures";
            ds.Tables.Add(dtProcedures);

            return ds;
        }
        /// <summary>
        /// Builds a table with one column per public instance property of T, in reflection order,
        /// and one row per item. Columns are added by name only, so each has the default string
        /// type. A null list gives the columns and no rows.
        /// </summary>
        private DataTable ToDataTable<T>(List<T> items)
        {
            DataTable dataTable = new DataTable(typeof(T).Name);
            PropertyInfo[] Props = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (PropertyInfo prop in Props)
            {
                dataTable.Columns.Add(prop.Name);
            }
            if ((items != null))
            {
                foreach (T item in items)
                {
                    var values = new object[Props.Length];
                    for (var i = 0; i < Props.Length; i++)
                    {
                        // A property named Date is reparsed and written in the user's date format,
                        // which Display later parses back; a null date leaves the cell unset.
                        if (Props[i].Name == "Date")
                        {
                            var dateValue = Props[i].GetValue(item, null);
                            if (dateValue != null)
                            {
                                var date = DateTime.Parse(dateValue.ToString());
                                values[i] = date.ToString(currentUser.DateFormat);
                            }
                        }
                        else
                        {
                            values[i] = Props[i].GetValue(item, null);
                        }
                    }
                    dataTable.Rows.Add(values);
                }
            }
            return dataTable;
        }
    }
}
