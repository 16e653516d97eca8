/*
 * Renders a dental chart report in the control's reportViewer. The chart comes from a
 * DentalChartModels context or, for any other context, from the HistoryRecordID application
 * property through APIHelper. Each path loads the chart's DataSet, adds computed columns, crops
 * four jaw-quadrant images chosen by species and dentition, and picks an .rdlc template by the
 * same choice. The template is copied into System\Reports under a per-patient name after older
 * copies there are deleted, and then six tables and a parameter array are bound. PageName selects
 * the full chart or the summary chart. Fields such as currentUser, pPiandCIValue and the Is...Row
 * flags act as shared state.
 */
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.Chart;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.ViewModels.Reports;
using Microsoft.Reporting.WinForms;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace EVVETIA.Win.Views.Partial.Reports
{
    /// <summary>
    /// Interaction logic for _DentalChartReport.xaml
    /// </summary>
    public partial class _DentalChartReport : UserControl, IGenericView
    {
        /// <summary>
        /// Works only through side effects: files written to Temp and System\Reports, the shared
        /// fields, and reportViewer. Each branch reads every header value from Rows[0] of the
        /// Dental_Chart table, so that table needs at least one row. Each branch also calls
        /// ToString on the PageName application property without a null check, so that property
        /// must be set. A null or non-model context goes to the history branch, which leaves the
        /// viewer untouched when HistoryRecordID is absent.
        /// </summary>
        public void Display(object context)
        {
            // patientName, ChartID, SpeciesID and ClientfirstName are shared by both branches. The
            // current-chart branch fills them from the DataSet and the model; the history branch
            // fills them from the API result and the history id.
            string patientName = "";
            string ChartID = "";
            // Declared without a value, and each branch assigns it before reading. The test
            // SpeciesID == 1 picks canine over feline images and templates. The later test
            // SpeciesID != 0 decides whether any parameter array reaches the report at all.
            int SpeciesID;

            // Hold the two halves of the index label, built from the PICode/CICode and
            // PICode2/CICode2 columns. They are joined into the pPiandCIValue field with two
            // spaces between them.
            string PicodeValue = string.Empty;
            string CIcodeValue = string.Empty;

            // Receive the saved paths of the cropped images for the pRightMaxila, pLeftMaxila,
            // pRightMandible and pLeftMandible parameters, in that order. Each quadrant block
            // either assigns its path or throws, so on the full-chart path all four are set before
            // the parameters are built.
            string crPath = string.Empty;
            string clPath = string.Empty;
            string cdmPath = string.Empty;
            string cdlPath = string.Empty;

            // notes ends up in the Notes parameter and, converted to RTF, in the Note column.
            // Empty notes become a single space, and the later comparison with " " is how the row
            // loop knows nothing was written.
            string notes = "";
            // Filled from the ClientLastName column or from the API model's ClientLastName. It is
            // printed after the patient name in the header and, once cleaned, used in the report
            // file name.
            string ClientfirstName = "";

            // The "as" cast returns null for anything that is not a DentalChartModels, including
            // null itself. That sends the call to the history branch at the end instead of
            // throwing.
            EVVETIA.Win.Models.Chart.DentalChartModels DentalChart = context as EVVETIA.Win.Models.Chart.DentalChartModels;
            // Temp under BasePath receives the copied occlusal image named after the chart id.
            // CreateDirectory runs only when the folder is missing, and every later copy into it
            // overwrites the file of the same name.
            string directory = currentUser.BasePath + @"\Temp\";
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
            // IsDentalChartSettings picks the HeaderText parameter: true gives "PPD/GR/E" and
            // false gives "PAL/PPD". The value is stored in pDentalChartSettingsValue before
            // either branch runs, so both full-chart paths use it. The summary chart never passes
            // it.
            if (IsDentalChartSettings)
            {
                pDentalChartSettingsValue = "PPD/GR/E";
            }
            else
            {
                pDentalChartSettingsValue = "PAL/PPD";
            }

            if (DentalChart != null)
            {
                // The fresh DataSet is replaced at once by this.DentalChart's result. The "this."
                // qualifier reaches the class member named DentalChart, because the local model
                // variable of the same name would otherwise be found first.
                DataSet ds = new DataSet();
                ds = this.DentalChart(DentalChart.ChartID);
                DataTable dt = ds.Tables["Dental_Chart_Procedure_Desc"];
                // isDonePrevious ends true exactly when some non-blank Procedure contains "DONE
                // PREVIOUSLY". The first match breaks out of the loop, and a non-matching row can
                // only reset a flag that is still false. Example: rows "Extraction", blank,
                // "Scaling DONE PREVIOUSLY", "Polish" give false, skipped, true and stop, so
                // "Polish" is never read. The match is case-sensitive.
                bool isDonePrevious = false;
                foreach (var procedure in dt.Rows)
                {
                    // A DBNull Procedure becomes an empty string through ToString. It is then
                    // skipped like a blank or whitespace entry and never changes the flag.
                    if(!string.IsNullOrWhiteSpace(((DataRow)procedure)["Procedure"].ToString()))
                    {
                        if (((DataRow)procedure)["Procedure"].ToString().Contains("DONE PREVIOUSLY"))
                        {
                            isDonePrevious = true;
                            break;
                        }
                        else
                        {
                            // Setting false here can only overwrite a false, because a true result
                            // always leaves the loop through the break first.
                            isDonePrevious = false;
                            continue;
                        }
                    }                    
                }
                // UserSetting comes from the application properties with an "as" cast. The Flag
                // switch and the IsPICode assignment dereference it without a check, so the
                // property must hold a UserSetting object.
                UserSetting userSetting = App.Current.Properties["UserSetting"] as UserSetting;
                string clientName = ds.Tables["Dental_Chart"].Rows[0]["ClientName"].ToString();
                // Patient name and note come from the first Dental_Chart row. When the table has
                // no rows, this indexing throws before anything is written or rendered.
                patientName = ds.Tables["Dental_Chart"].Rows[0]["PatientName"].ToString();
                notes = ds.Tables["Dental_Chart"].Rows[0]["Note"].ToString();
                // An empty Note becomes one space, which keeps the Notes parameter non-empty. The
                // row loop compares against this exact " " value to decide whether "DONE
                // PREVIOUSLY" replaces the note.
                if (string.IsNullOrEmpty(notes))
                {
                    notes = " ";
                }
                ChartID = DentalChart.ChartID.ToString();
                // Both ids go through Convert.ToInt32 on their string form, which throws
                // FormatException for an empty or DBNull value, so these columns must hold
                // integers. DentitionID is written back onto the model, and the image and template
                // choice further down reads it from there.
                SpeciesID = Convert.ToInt32(ds.Tables["Dental_Chart"].Rows[0]["SpeciesID"].ToString());
                DentalChart.DentitionID = Convert.ToInt32(ds.Tables["Dental_Chart"].Rows[0]["DentitionID"].ToString());

                // The user's DateFormat is used twice. strDate formats the printed date with it
                // unchanged; after slashes become dashes, it formats the date inside the file
                // name. Example: "MM/dd/yyyy" stays slashed for printing, while the file name uses
                // "MM-dd-yyyy", keeping path separators out of it.
                string DateFormat = (App.Current.Properties["UserSetting"] as UserSetting).DateFormat;
                // ParseRdrDateTime converts the Date column's text. The one resulting DateTime
                // feeds both the printed date and the file name, so both show the same day.
                DateTime date = CommonResource.ParseRdrDateTime(ds.Tables["Dental_Chart"].Rows[0]["Date"].ToString());
                ClientfirstName = ds.Tables["Dental_Chart"].Rows[0]["ClientLastName"].ToString();
                // RemoveSpecialChars cleans the last name and patient name for the file name only,
                // and dots are stripped again where that name is built. The printed header uses
                // the raw names.
                string strLastName = CommonResource.RemoveSpecialChars(ClientfirstName);
                string strPatientName = CommonResource.RemoveSpecialChars(patientName);              
                string strDate = date.ToString(DateFormat);
                DateFormat = DateFormat.Replace("/", "-");
                // The header is the patient name, a space, then the client's last name. Both
                // values arrive through DataRow.ToString, so an empty last name still leaves a
                // trailing space after the patient name.
                string clientHeader = (patientName ?? "") + (ClientfirstName == null ? "" : " " + ClientfirstName);
                // DateFormate is the summary chart's date text. It is strDate, or a single space
                // when strDate is empty, so the summary's DateFormate parameter never receives an
                // empty string.
                string DateFormate = strDate;
                if (string.IsNullOrEmpty(DateFormate))
                {
                    DateFormate = " ";
                }
                // PatientCode and VetName take the same single-space fallback. They feed the
                // PatientID and Veterinarian parameters of both the full and the summary chart.
                string Patientid = ds.Tables["Dental_Chart"].Rows[0]["PatientCode"].ToString();
                if (string.IsNullOrEmpty(Patientid))
                {
                    Patientid = " ";
                }
                string Veterinarian = ds.Tables["Dental_Chart"].Rows[0]["VetName"].ToString();
                if (string.IsNullOrEmpty(Veterinarian))
                {
                    Veterinarian = " ";
                }

                // PI label: equal CICode and PICode show one score, different ones show
                // PICode-CICode, both over 3. Example: PICode "1" with CICode "1" gives "PI:1/3";
                // PICode "1" with CICode "2" gives "PI:1-2/3". The test compares strings, so "01"
                // and "1" count as different.
                if (ds.Tables["Dental_Chart"].Rows[0]["CICode"].ToString() == ds.Tables["Dental_Chart"].Rows[0]["PICode"].ToString())
                {
                    PicodeValue = "PI:" + ds.Tables["Dental_Chart"].Rows[0]["CICode"].ToString() + "/3";
                }
                else
                {
                    PicodeValue = "PI:" + ds.Tables["Dental_Chart"].Rows[0]["PICode"].ToString() + "-" + ds.Tables["Dental_Chart"].Rows[0]["CICode"].ToString() + "/3";
                }

                // The CI label applies the same rule to PICode2/CICode2, so PICode2 "0" with
                // CICode2 "2" gives "CI:0-2/3". The two labels joined by two spaces, such as
                // "PI:1/3  CI:0-2/3", are kept in pPiandCIValue for the PiandCIValue parameter.
                if (ds.Tables["Dental_Chart"].Rows[0]["CICode2"].ToString() == ds.Tables["Dental_Chart"].Rows[0]["PICode2"].ToString())
                {
                    CIcodeValue = "CI:" + ds.Tables["Dental_Chart"].Rows[0]["CICode2"].ToString() + "/3";
                }
                else
                {
                    CIcodeValue = "CI:" + ds.Tables["Dental_Chart"].Rows[0]["PICode2"].ToString() + "-" + ds.Tables["Dental_Chart"].Rows[0]["CICode2"].ToString() + "/3";
                }
                pPiandCIValue = PicodeValue + "  " + CIcodeValue;
                // dtOther is the Dental_Chart_Other_Detail table. Below, each of its rows gets a
                // Flag column that carries the user's on/off choice for that FieldCode into the
                // report data.
                DataTable dtOther = ds.Tables["Dental_Chart_Other_Detail"];
                // The bundled Logo-with-trademark.jpg under System is the default logo. When
                // UserSetting names a practice logo, its path under BasePath is taken if
                // currentUser's logo file exists there. Otherwise the file name of currentUser's
                // path is looked up under a folder named by the practice id, with no existence
                // check on that result.
                string filePath = Path.Combine(currentUser.BasePath, "System", "Logo-with-trademark.jpg");
                if ((App.Current.Properties["UserSetting"] as UserSetting).PracticeLogoFilePath != null)
                {
                    if (currentUser.PracticeLogoFilePath != null && File.Exists(Path.Combine(currentUser.BasePath, currentUser.PracticeLogoFilePath)))
                    {
                        filePath = Path.Combine(currentUser.BasePath, (App.Current.Properties["UserSetting"] as UserSetting).PracticeLogoFilePath);
                    }
                    else
                    {
                        filePath = Path.Combine(currentUser.BasePath, currentUser.CurrentUser.PracticeID.ToString(), Path.GetFileName(currentUser.PracticeLogoFilePath));
                    }
                }

                // The source is BasePath\<practice id>\<patient id>\DentalCharts\<chart
                // id>\Occlusal.Jpeg, with the enum name forming one folder. It is copied with
                // overwrite into Temp as <chart id>_Occlusal.Jpeg. The Temp path is written into
                // every row even when the source is absent, so the row points at that name whether
                // or not a file is there.
                string chartImageSourcepath = currentUser.BasePath + "\\" + currentUser.CurrentUser.PracticeID.ToString() + "\\" + DentalChart.PatientID.ToString() + "\\" + ChartType.DentalCharts.ToString() + "\\" + ChartID + "\\Occlusal.Jpeg";
                string chartImageDestinationPath = Path.Combine(currentUser.BasePath, "Temp", ChartID + "_Occlusal.Jpeg");
                if (File.Exists(chartImageSourcepath))
                {
                    File.Copy(chartImageSourcepath, chartImageDestinationPath, true);
                }
                // Columns.Add throws DuplicateNameException if a Flag column already exists, so
                // the table must arrive without one. GBI, AL, FE, Mobility, GI and PD take their
                // switches from UserSetting. Any other FieldCode, including an empty one, gets
                // true whatever the settings say.
                dtOther.Columns.Add("Flag", typeof(bool));
                foreach (DataRow drOthers in dtOther.Rows)
                {
                    switch (drOthers["FieldCode"].ToString())
                    {
                        case "GBI": drOthers["Flag"] = userSetting.IsGBIBRSelected; break;
                        case "AL": drOthers["Flag"] = userSetting.IsPALBRSelected; break;
                        case "FE": drOthers["Flag"] = userSetting.IsFESelected; break;
                        case "Mobility": drOthers["Flag"] = userSetting.IsMobilitySelected; break;
                        case "GI": drOthers["Flag"] = userSetting.IsGISelected; break;
                        case "PD": drOthers["Flag"] = userSetting.IsPDSelected; break;
                        default: drOthers["Flag"] = true; break;
                    }
                }

                // Nine computed columns are added to Dental_Chart under the same duplicate-name
                // rule. The loop below writes identical values into every row, so these columns
                // carry per-call settings and paths to the report through the row data.
                DataTable dtChart = ds.Tables["Dental_Chart"];
                dtChart.Columns.Add("IsPICode", typeof(bool));
                dtChart.Columns.Add("LogoPath", typeof(string));
                dtChart.Columns.Add("ChartImagePath", typeof(string));
                dtChart.Columns.Add("IsCrownHeightRow", typeof(bool));
                dtChart.Columns.Add("CrownHeightText", typeof(string));
                dtChart.Columns.Add("IsWorstPDScoreRow", typeof(bool));
                dtChart.Columns.Add("WorstPDScoreText", typeof(string));
                dtChart.Columns.Add("IsRADtakenRow", typeof(bool));
                dtChart.Columns.Add("CheakBoxImagePath", typeof(string));

                // Crown height text is built only when the IsCrownHeightRow field is set and the
                // column is non-empty. Otherwise the CrownHeightText field keeps the value it
                // already held. Example: CrownHeight "7.5" gives "Height of 104 or 204 crown: 7.5
                // mm".
                if (IsCrownHeightRow && !string.IsNullOrEmpty(ds.Tables["Dental_Chart"].Rows[0]["CrownHeight"].ToString()))
                {
                    CrownHeightText = "Height of 104 or 204 crown: " + ds.Tables["Dental_Chart"].Rows[0]["CrownHeight"]?.ToString() + " mm";
                }
                // WorstPDScoreText is set whenever IsWorstPDScoreRow is true, even for an empty
                // score, which leaves nothing after the colon. When the flag is false, the field
                // keeps its previous value.
                if (IsWorstPDScoreRow)
                {
                    WorstPDScoreText = "AVDC PD Score – worst tooth in mouth: " + ds.Tables["Dental_Chart"].Rows[0]["WorstPDScore"]?.ToString();
                }

                // RadText becomes the path to System\CheakBox.png or System\UnCheakBox.png, chosen
                // by IsRADtaken, and stays empty when the row is off. Convert.ToBoolean throws on
                // DBNull, so IsRADtaken must hold a value whenever IsRADtakenRow is true.
                string RadText = string.Empty;
                if (IsRADtakenRow)
                {
                    if (Convert.ToBoolean(ds.Tables["Dental_Chart"].Rows[0]["IsRADtaken"]))
                    {
                        RadText = Path.Combine(currentUser.BasePath, "System\\CheakBox.png");
                    }
                    else
                    {
                        RadText = Path.Combine(currentUser.BasePath, "System\\UnCheakBox.png");
                    }
                }

                // Every Dental_Chart row gets the same computed values, and its Note is replaced
                // by RTF from FullPlainTextToRtf. With a done-previously procedure and no note
                // (notes is " "), the RTF holds "DONE PREVIOUSLY". A written note is converted
                // unchanged, and without a done-previously procedure the note, even a blank one,
                // is converted as it stands.
                foreach (DataRow dr in dtChart.Rows)
                {
                    dr["IsPICode"] = userSetting.IsPlaqueandCalculusIndex;
                    dr["LogoPath"] = filePath;
                    dr["ChartImagePath"] = chartImageDestinationPath;
                    dr["IsCrownHeightRow"] = IsCrownHeightRow;
                    dr["CrownHeightText"] = CrownHeightText;
                    dr["IsWorstPDScoreRow"] = IsWorstPDScoreRow;
                    dr["WorstPDScoreText"] = WorstPDScoreText;
                    dr["IsRADtakenRow"] = IsRADtakenRow;
                    dr["CheakBoxImagePath"] = RadText;
                    // Only the combination of a matched procedure and a single-space note changes
                    // the text; every other case feeds notes to the converter directly.
                    if (isDonePrevious)
                    {
                        if (notes.ToString() == " ")
                        {
                            dr["Note"] = CommonResource.FullPlainTextToRtf("DONE PREVIOUSLY");
                        }
                        else
                        {
                            dr["Note"] = CommonResource.FullPlainTextToRtf(notes);
                        }
                    }
                    else
                    {
                        dr["Note"] = CommonResource.FullPlainTextToRtf(notes);
                    }
                }

                // PageName picks the report form. "DentalChart" builds the full chart into the
                // 13-slot chartReportPara with cropped quadrant images. Any other value builds the
                // summary into the 6-slot buttonClickChartReportPara without images. Only the
                // array for the chosen form is handed to the report later.
                var pageName = App.Current.Properties["PageName"];
                string uploadfilename = "";
                string allChartCompleteFilePath = "";
                string finalCopyFilePath = "";
                string deleteReportPath = "";
                List<string> deleteFilePath = new List<string>();
                // Full-chart slot layout: 0 title, 1 date, 2 to 5 the right maxilla, left maxilla,
                // right mandible and left mandible images, 6 notes, 7 PI/CI text, 8 header, 9
                // client header, 10 patient code, 11 veterinarian, 12 done-previously mark. All 13
                // slots are filled before SetParameters.
                ReportParameter[] chartReportPara = new ReportParameter[13];
                ReportParameter[] buttonClickChartReportPara = new ReportParameter[6];
                // The comparison is ordinal and case-sensitive, so "dentalchart" or an empty page
                // name goes to the summary form.
                if (pageName.ToString() == "DentalChart")
                {
                    // The full chart passes strDate directly, without the single-space fallback
                    // that the summary uses.
                    chartReportPara[1] = new ReportParameter("DateFormate", strDate);
                    chartReportPara[7] = new ReportParameter("PiandCIValue", pPiandCIValue);
                    chartReportPara[8] = new ReportParameter("HeaderText", pDentalChartSettingsValue);
                    chartReportPara[9] = new ReportParameter("ClientSirName", clientHeader);
                    chartReportPara[10] = new ReportParameter("PatientID", Patientid);
                    chartReportPara[11] = new ReportParameter("Veterinarian", Veterinarian);
                    // DonePreviously shows "* DONE PREVIOUSLY" when any procedure matched;
                    // otherwise it gets a single space.
                    if (isDonePrevious)
                    {
                        chartReportPara[12] = new ReportParameter("DonePreviously", "* DONE PREVIOUSLY");
                    }
                    else
                    {
                        chartReportPara[12] = new ReportParameter("DonePreviously", " ");
                    }
                    // File name: "Dental Chart for ", the cleaned patient name and client last
                    // name with dots removed, the date in the dashed format, then ".rdlc".
                    // Example: patient "A.B", last name "C" and format "dd/MM/yyyy" give "Dental
                    // Chart for AB C ", the dd-MM-yyyy date and ".rdlc". The name matches "*Chart
                    // for *.rdlc", so the next call's cleanup deletes it.
                    uploadfilename = "Dental Chart for " + strPatientName.Replace(".", "") + " " + strLastName.Replace(".", "") + " " + date.ToString(DateFormat) + ".rdlc";
                    // SpeciesID 1 selects the canine codes (CP, CD) and templates; any other value
                    // selects the feline codes (FP, FD). Within each, DentitionType.Permanent
                    // selects the permanent set and every other dentition the deciduous set,
                    // giving four image/template combinations.
                    if (SpeciesID == 1)
                    {
                        if (DentalChart.DentitionID == (int)DentitionType.Permanent)
                        {
                            // Each quadrant has two candidate inputs from ImagePathForDentalChart:
                            // the plain code, here CPMaxR, and its "Final" variant. The Final
                            // image is used when it exists. Otherwise the plain one is opened with
                            // no existence check, so if neither exists the Bitmap constructor
                            // throws and no report is shown.
                            string CPMaxRUpPath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "CPMaxR");
                            string CPMaxRSourcePath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "FinalCPMaxR");
                            string CPMaxRImagePath = "";
                            if (File.Exists(CPMaxRSourcePath))
                            {
                                // Output naming depends on whether the input path contains "Image"
                                // anywhere, compared case-sensitively. Without it, the output sits
                                // beside the input with ".Jpeg" replaced by "-out.Jpeg", so a name
                                // ending FinalCPMaxR.Jpeg becomes FinalCPMaxR-out.Jpeg. Replace is
                                // case-sensitive as well, so only that exact spelling of the
                                // extension is changed.
                                if (!CPMaxRSourcePath.Contains("Image"))
                                {
                                    CPMaxRImagePath = CPMaxRSourcePath.Replace(".Jpeg", "-out.Jpeg");
                                    // The input Bitmap is disposed when the using block ends. The
                                    // bitmap returned by CropWhiteSpace is saved as JPEG to the
                                    // output path, and crPath then holds that path so the report
                                    // receives the cropped image.
                                    using (Bitmap bmp1 = new Bitmap(CPMaxRSourcePath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(CPMaxRImagePath, ImageFormat.Jpeg);
                                        crPath = CPMaxRImagePath;
                                    }
                                }
                                else
                                {
                                    // With "Image" in the path, the output name comes from
                                    // ImagePathForDentalChart for "CPMaxR-out" rather than from
                                    // the input name. The Final and plain inputs therefore write
                                    // to the same output file.
                                    CPMaxRImagePath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "CPMaxR-out");
                                    using (Bitmap bmp1 = new Bitmap(CPMaxRSourcePath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(CPMaxRImagePath, ImageFormat.Jpeg);
                                        crPath = CPMaxRImagePath;
                                    }
                                }
                            }
                            else
                            {
                                // Plain CPMaxR fallback, used when no Final image exists. The same
                                // "Image" test chooses between the sibling "-out.Jpeg" name and
                                // the "CPMaxR-out" path.
                                if (!CPMaxRUpPath.Contains("Image"))
                                {
                                    CPMaxRImagePath = CPMaxRUpPath.Replace(".Jpeg", "-out.Jpeg");
                                    using (Bitmap bmp1 = new Bitmap(CPMaxRUpPath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(CPMaxRImagePath, ImageFormat.Jpeg);
                                        crPath = CPMaxRImagePath;
                                    }
                                }
                                else
                                {
                                    CPMaxRImagePath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "CPMaxR-out");
                                    using (Bitmap bmp1 = new Bitmap(CPMaxRUpPath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(CPMaxRImagePath, ImageFormat.Jpeg);
                                        crPath = CPMaxRImagePath;
                                    }

                                }
                            }
                            // The left maxilla repeats the choice: FinalCPMaxL before CPMaxL, the
                            // same naming rule, and a "CPMaxL-out" output. The saved path lands in
                            // clPath for pLeftMaxila.
                            string CPMaxLUpPath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "CPMaxL");
                            string CPMaxLSourcePath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "FinalCPMaxL");
                            string CPMaxLImagePath = "";
                            if (File.Exists(CPMaxLSourcePath))
                            {
                                if (!CPMaxLSourcePath.Contains("Image"))
                                {
                                    CPMaxLImagePath = CPMaxLSourcePath.Replace(".Jpeg", "-out.Jpeg");
                                    using (Bitmap bmp1 = new Bitmap(CPMaxLSourcePath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(CPMaxLImagePath, ImageFormat.Jpeg);
                                        clPath = CPMaxLImagePath;
                                    }
                                }
                                else
                                {
                                    CPMaxLImagePath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "CPMaxL-out");
                                    using (Bitmap bmp1 = new Bitmap(CPMaxLSourcePath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(CPMaxLImagePath, ImageFormat.Jpeg);
                                        clPath = CPMaxLImagePath;
                                    }
                                }

                            }
                            else
                            {
                                if (!CPMaxLUpPath.Contains("Image"))
                                {
                                    CPMaxLImagePath = CPMaxLUpPath.Replace(".Jpeg", "-out.Jpeg");
                                    using (Bitmap bmp1 = new Bitmap(CPMaxLUpPath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(CPMaxLImagePath, ImageFormat.Jpeg);
                                        clPath = CPMaxLImagePath;
                                    }
                                }
                                else
                                {
                                    CPMaxLImagePath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "CPMaxL-out");
                                    using (Bitmap bmp1 = new Bitmap(CPMaxLUpPath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(CPMaxLImagePath, ImageFormat.Jpeg);
                                        clPath = CPMaxLImagePath;
                                    }

                                }
                            }

                            // Right mandible: FinalCPManR, else CPManR, cropped and saved under
                            // the matching "-out" name. The result goes to cdmPath for
                            // pRightMandible.
                            string CPManRUpPath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "CPManR");
                            string CPManRSourcePath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "FinalCPManR");
                            string CPManRImagePath = "";
                            if (File.Exists(CPManRSourcePath))
                            {
                                if (!CPManRSourcePath.Contains("Image"))
                                {
                                    CPManRImagePath = CPManRSourcePath.Replace(".Jpeg", "-out.Jpeg");
                                    using (Bitmap bmp1 = new Bitmap(CPManRSourcePath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(CPManRImagePath, ImageFormat.Jpeg);
                                        cdmPath = CPManRImagePath;
                                    }
                                }
                                else
                                {
                                    CPManRImagePath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "CPManR-out");
                                    using (Bitmap bmp1 = new Bitmap(CPManRSourcePath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(CPManRImagePath, ImageFormat.Jpeg);
                                        cdmPath = CPManRImagePath;
                                    }
                                }
                            }
                            else
                            {
                                if (!CPManRUpPath.Contains("Image"))
                                {
                                    CPManRImagePath = CPManRUpPath.Replace(".Jpeg", "-out.Jpeg");
                                    using (Bitmap bmp1 = new Bitmap(CPManRUpPath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(CPManRImagePath, ImageFormat.Jpeg);
                                        cdmPath = CPManRImagePath;
                                    }
                                }
                                else
                                {
                                    CPManRImagePath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "CPManR-out");
                                    using (Bitmap bmp1 = new Bitmap(CPManRUpPath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(CPManRImagePath, ImageFormat.Jpeg);
                                        cdmPath = CPManRImagePath;
                                    }

                                }
                            }

                            // Left mandible: FinalCPManL, else CPManL, cropped into cdlPath for
                            // pLeftMandible. When this block finishes, all four quadrant paths
                            // hold freshly saved crops.
                            string CPManLUpPath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "CPManL");
                            string CPManLSourcePath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "FinalCPManL");
                            string CPManLImagePath = "";
                            if (File.Exists(CPManLSourcePath))
                            {
                                if (!CPManLSourcePath.Contains("Image"))
                                {
                                    CPManLImagePath = CPManLSourcePath.Replace(".Jpeg", "-out.Jpeg");
                                    using (Bitmap bmp1 = new Bitmap(CPManLSourcePath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(CPManLImagePath, ImageFormat.Jpeg);
                                        cdlPath = CPManLImagePath;
                                    }
                                }
                                else
                                {
                                    CPManLImagePath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "CPManL-out");
                                    using (Bitmap bmp1 = new Bitmap(CPManLSourcePath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(CPManLImagePath, ImageFormat.Jpeg);
                                        cdlPath = CPManLImagePath;
                                    }
                                }
                            }
                            else
                            {
                                if (!CPManLUpPath.Contains("Image"))
                                {
                                    CPManLImagePath = CPManLUpPath.Replace(".Jpeg", "-out.Jpeg");
                                    using (Bitmap bmp1 = new Bitmap(CPManLUpPath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(CPManLImagePath, ImageFormat.Jpeg);
                                        cdlPath = CPManLImagePath;
                                    }
                                }
                                else
                                {
                                    CPManLImagePath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "CPManL-out");
                                    using (Bitmap bmp1 = new Bitmap(CPManLUpPath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(CPManLImagePath, ImageFormat.Jpeg);
                                        cdlPath = CPManLImagePath;
                                    }

                                }
                            }

                            chartReportPara[0] = new ReportParameter("chartName", "Canine Dental Chart");
                            chartReportPara[2] = new ReportParameter("pRightMaxila", "file:///" + crPath);
                            chartReportPara[3] = new ReportParameter("pLeftMaxila", "file:///" + clPath);
                            chartReportPara[4] = new ReportParameter("pRightMandible", "file:///" + cdmPath);
                            chartReportPara[5] = new ReportParameter("pLeftMandible", "file:///" + cdlPath);
                            allChartCompleteFilePath = Path.Combine(currentUser.BasePath, "System\\Reports\\DentalChartReport.rdlc");
                        }
                        else
                        {
                            // Canine deciduous charts use the CD codes, CDMaxR here. They apply
                            // the same Final-first choice, "Image" naming test and crop-and-save,
                            // storing the right maxilla result in crPath.
                            string CDMaxRUpPath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "CDMaxR");
                            string CDMaxRSourcePath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "FinalCDMaxR");
                            string CDMaxRImagePath = "";
                            if (File.Exists(CDMaxRSourcePath))
                            {
                                if (!CDMaxRSourcePath.Contains("Image"))
                                {
                                    CDMaxRImagePath = CDMaxRSourcePath.Replace(".Jpeg", "-out.Jpeg");
                                    using (Bitmap bmp1 = new Bitmap(CDMaxRSourcePath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(CDMaxRImagePath, ImageFormat.Jpeg);
                                        crPath = CDMaxRImagePath;
                                    }
                                }
                                else
                                {
                                    CDMaxRImagePath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "CDMaxR-out");
                                    using (Bitmap bmp1 = new Bitmap(CDMaxRSourcePath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(CDMaxRImagePath, ImageFormat.Jpeg);
                                        crPath = CDMaxRImagePath;
                                    }

                                }
                            }
                            else
                            {
                                if (!CDMaxRUpPath.Contains("Image"))
                                {
                                    CDMaxRImagePath = CDMaxRUpPath.Replace(".Jpeg", "-out.Jpeg");
                                    using (Bitmap bmp1 = new Bitmap(CDMaxRUpPath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(CDMaxRImagePath, ImageFormat.Jpeg);
                                        crPath = CDMaxRImagePath;
                                    }
                                }
                                else
                                {
                                    CDMaxRImagePath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "CDMaxR-out");
                                    using (Bitmap bmp1 = new Bitmap(CDMaxRUpPath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(CDMaxRImagePath, ImageFormat.Jpeg);
                                        crPath = CDMaxRImagePath;
                                    }
                                }

                            }

                            // Left maxilla, canine deciduous: FinalCDMaxL, else CDMaxL. The output
                            // follows the "CDMaxL-out" rule and its path goes into clPath.
                            string CDMaxLUpPath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "CDMaxL");
                            string CDMaxLSourcePath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "FinalCDMaxL");
                            string CDMaxLImagePath = "";
                            if (File.Exists(CDMaxLSourcePath))
                            {
                                if (!CDMaxLSourcePath.Contains("Image"))
                                {
                                    CDMaxLImagePath = CDMaxLSourcePath.Replace(".Jpeg", "-out.Jpeg");
                                    using (Bitmap bmp1 = new Bitmap(CDMaxLSourcePath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(CDMaxLImagePath, ImageFormat.Jpeg);
                                        clPath = CDMaxLImagePath;
                                    }
                                }
                                else
                                {
                                    CDMaxLImagePath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "CDMaxL-out");
                                    using (Bitmap bmp1 = new Bitmap(CDMaxLSourcePath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(CDMaxLImagePath, ImageFormat.Jpeg);
                                        clPath = CDMaxLImagePath;
                                    }
                                }

                            }
                            else
                            {
                                if (!CDMaxLUpPath.Contains("Image"))
                                {
                                    CDMaxLImagePath = CDMaxLUpPath.Replace(".Jpeg", "-out.Jpeg");
                                    using (Bitmap bmp1 = new Bitmap(CDMaxLUpPath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(CDMaxLImagePath, ImageFormat.Jpeg);
                                        clPath = CDMaxLImagePath;
                                    }
                                }
                                else
                                {
                                    CDMaxLImagePath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "CDMaxL-out");
                                    using (Bitmap bmp1 = new Bitmap(CDMaxLUpPath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(CDMaxLImagePath, ImageFormat.Jpeg);
                                        clPath = CDMaxLImagePath;
                                    }

                                }
                            }

                            // Right mandible, canine deciduous: FinalCDManR, else CDManR. The
                            // output follows the "CDManR-out" rule and its path goes into cdmPath.
                            string CDManRUpPath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "CDManR");
                            string CDManRSourcePath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "FinalCDManR");
                            string CDManRImagePath = "";
                            if (File.Exists(CDManRSourcePath))
                            {
                                if (!CDManRSourcePath.Contains("Image"))
                                {
                                    CDManRImagePath = CDManRSourcePath.Replace(".Jpeg", "-out.Jpeg");
                                    using (Bitmap bmp1 = new Bitmap(CDManRSourcePath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(CDManRImagePath, ImageFormat.Jpeg);
                                        cdmPath = CDManRImagePath;
                                    }
                                }
                                else
                                {
                                    CDManRImagePath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "CDManR-out");
                                    using (Bitmap bmp1 = new Bitmap(CDManRSourcePath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(CDManRImagePath, ImageFormat.Jpeg);
                                        cdmPath = CDManRImagePath;
                                    }

                                }
                            }
                            else
                            {
                                if (!CDManRUpPath.Contains("Image"))
                                {
                                    CDManRImagePath = CDManRUpPath.Replace(".Jpeg", "-out.Jpeg");
                                    using (Bitmap bmp1 = new Bitmap(CDManRUpPath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(CDManRImagePath, ImageFormat.Jpeg);
                                        cdmPath = CDManRImagePath;
                                    }
                                }
                                else
                                {
                                    CDManRImagePath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "CDManR-out");
                                    using (Bitmap bmp1 = new Bitmap(CDManRUpPath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(CDManRImagePath, ImageFormat.Jpeg);
                                        cdmPath = CDManRImagePath;
                                    }

                                }
                            }

                            // Left mandible, canine deciduous: FinalCDManL, else CDManL. The
                            // output follows the "CDManL-out" rule and its path goes into cdlPath.
                            string CDManLUpPath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "CDManL");
                            string CDManLSourcePath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "FinalCDManL");
                            string CDManLImagePath = "";
                            if (File.Exists(CDManLSourcePath))
                            {
                                if (!CDManLSourcePath.Contains("Image"))
                                {
                                    CDManLImagePath = CDManLSourcePath.Replace(".Jpeg", "-out.Jpeg");
                                    using (Bitmap bmp1 = new Bitmap(CDManLSourcePath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(CDManLImagePath, ImageFormat.Jpeg);
                                        cdlPath = CDManLImagePath;
                                    }
                                }
                                else
                                {
                                    CDManLImagePath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "CDManL-out");
                                    using (Bitmap bmp1 = new Bitmap(CDManLSourcePath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(CDManLImagePath, ImageFormat.Jpeg);
                                        cdlPath = CDManLImagePath;
                                    }
                                }
                            }
                            else
                            {
                                if (!CDManLUpPath.Contains("Image"))
                                {
                                    CDManLImagePath = CDManLUpPath.Replace(".Jpeg", "-out.Jpeg");
                                    using (Bitmap bmp1 = new Bitmap(CDManLUpPath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(CDManLImagePath, ImageFormat.Jpeg);
                                        cdlPath = CDManLImagePath;
                                    }
                                }
                                else
                                {
                                    CDManLImagePath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "CDManL-out");
                                    using (Bitmap bmp1 = new Bitmap(CDManLUpPath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(CDManLImagePath, ImageFormat.Jpeg);
                                        cdlPath = CDManLImagePath;
                                    }

                                }
                            }

                            // The deciduous canine chart keeps the title "Canine Dental Chart". It
                            // differs from the permanent one only in its images and in loading
                            // DentalChartCanineDeciduousReport.rdlc.
                            chartReportPara[0] = new ReportParameter("chartName", "Canine Dental Chart");
                            chartReportPara[2] = new ReportParameter("pRightMaxila", "file:///" + crPath);
                            chartReportPara[3] = new ReportParameter("pLeftMaxila", "file:///" + clPath);
                            chartReportPara[4] = new ReportParameter("pRightMandible", "file:///" + cdmPath);
                            chartReportPara[5] = new ReportParameter("pLeftMandible", "file:///" + cdlPath);
                            allChartCompleteFilePath = Path.Combine(currentUser.BasePath, "System\\Reports\\DentalChartCanineDeciduousReport.rdlc");
                        }
                    }
                    else
                    {
                        // Non-canine species: permanent dentition takes the FP codes and
                        // DentalChartFelinePermanentReport.rdlc. Any other dentition takes the FD
                        // codes and DentalChartFelineDeciduousReport.rdlc.
                        if (DentalChart.DentitionID == (int)DentitionType.Permanent)
                        {
                            // Feline permanent right maxilla: FinalFPMaxR if present, else FPMaxR.
                            // It is cropped and saved under the "FPMaxR-out" rule, with the result
                            // in crPath.
                            string FPMaxRUpPath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "FPMaxR");
                            string FPMaxRSourcePath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "FinalFPMaxR");
                            string FPMaxRImagePath = "";
                            if (File.Exists(FPMaxRSourcePath))
                            {
                                if (!FPMaxRSourcePath.Contains("Image"))
                                {
                                    FPMaxRImagePath = FPMaxRSourcePath.Replace(".Jpeg", "-out.Jpeg");
                                    using (Bitmap bmp1 = new Bitmap(FPMaxRSourcePath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(FPMaxRImagePath, ImageFormat.Jpeg);
                                        crPath = FPMaxRImagePath;
                                    }
                                }
                                else
                                {
                                    FPMaxRImagePath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "FPMaxR-out");
                                    using (Bitmap bmp1 = new Bitmap(FPMaxRSourcePath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(FPMaxRImagePath, ImageFormat.Jpeg);
                                        crPath = FPMaxRImagePath;
                                    }

                                }
                            }
                            else
                            {
                                if (!FPMaxRUpPath.Contains("Image"))
                                {
                                    FPMaxRImagePath = FPMaxRUpPath.Replace(".Jpeg", "-out.Jpeg");
                                    using (Bitmap bmp1 = new Bitmap(FPMaxRUpPath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(FPMaxRImagePath, ImageFormat.Jpeg);
                                        crPath = FPMaxRImagePath;
                                    }
                                }
                                else
                                {
                                    FPMaxRImagePath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "FPMaxR-out");
                                    using (Bitmap bmp1 = new Bitmap(FPMaxRUpPath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(FPMaxRImagePath, ImageFormat.Jpeg);
                                        crPath = FPMaxRImagePath;
                                    }

                                }
                            }

                            // Feline permanent left maxilla: FinalFPMaxL first, FPMaxL otherwise.
                            // The saved crop's path goes into clPath.
                            string FPMaxLUpPath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "FPMaxL");
                            string FPMaxLSourcePath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "FinalFPMaxL");
                            string FPMaxLImagePath = "";
                            if (File.Exists(FPMaxLSourcePath))
                            {
                                if (!FPMaxLSourcePath.Contains("Image"))
                                {
                                    FPMaxLImagePath = FPMaxLSourcePath.Replace(".Jpeg", "-out.Jpeg");
                                    using (Bitmap bmp1 = new Bitmap(FPMaxLSourcePath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(FPMaxLImagePath, ImageFormat.Jpeg);
                                        clPath = FPMaxLImagePath;
                                    }
                                }
                                else
                                {
                                    FPMaxLImagePath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "FPMaxL-out");
                                    using (Bitmap bmp1 = new Bitmap(FPMaxLSourcePath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(FPMaxLImagePath, ImageFormat.Jpeg);
                                        clPath = FPMaxLImagePath;
                                    }

                                }
                            }
                            else
                            {
                                if (!FPMaxLUpPath.Contains("Image"))
                                {
                                    FPMaxLImagePath = FPMaxLUpPath.Replace(".Jpeg", "-out.Jpeg");
                                    using (Bitmap bmp1 = new Bitmap(FPMaxLUpPath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(FPMaxLImagePath, ImageFormat.Jpeg);
                                        clPath = FPMaxLImagePath;
                                    }
                                }
                                else
                                {
                                    FPMaxLImagePath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "FPMaxL-out");
                                    using (Bitmap bmp1 = new Bitmap(FPMaxLUpPath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(FPMaxLImagePath, ImageFormat.Jpeg);
                                        clPath = FPMaxLImagePath;
                                    }

                                }
                            }

                            // Feline permanent right mandible: FinalFPManR first, FPManR
                            // otherwise. The saved crop's path goes into cdmPath.
                            string FPManRUpPath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "FPManR");
                            string FPManRSourcePath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "FinalFPManR");
                            string FPManRImagePath = "";
                            if (File.Exists(FPManRSourcePath))
                            {
                                if (!FPManRSourcePath.Contains("Image"))
                                {
                                    FPManRImagePath = FPManRSourcePath.Replace(".Jpeg", "-out.Jpeg");
                                    using (Bitmap bmp1 = new Bitmap(FPManRSourcePath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(FPManRImagePath, ImageFormat.Jpeg);
                                        cdmPath = FPManRImagePath;
                                    }
                                }
                                else
                                {
                                    FPManRImagePath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "FPManR-out");
                                    using (Bitmap bmp1 = new Bitmap(FPManRSourcePath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(FPManRImagePath, ImageFormat.Jpeg);
                                        cdmPath = FPManRImagePath;
                                    }
                                }
                            }
                            else
                            {
                                if (!FPManRUpPath.Contains("Image"))
                                {
                                    FPManRImagePath = FPManRUpPath.Replace(".Jpeg", "-out.Jpeg");
                                    using (Bitmap bmp1 = new Bitmap(FPManRUpPath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(FPManRImagePath, ImageFormat.Jpeg);
                                        cdmPath = FPManRImagePath;
                                    }
                                }
                                else
                                {
                                    FPManRImagePath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "FPManR-out");
                                    using (Bitmap bmp1 = new Bitmap(FPManRUpPath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(FPManRImagePath, ImageFormat.Jpeg);
                                        cdmPath = FPManRImagePath;
                                    }

                                }
                            }

                            // Feline permanent left mandible: FinalFPManL first, FPManL otherwise.
                            // The saved crop's path goes into cdlPath, completing the four
                            // quadrants.
                            string FPManLUpPath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "FPManL");
                            string FPManLSourcePath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "FinalFPManL");
                            string FPManLImagePath = "";
                            if (File.Exists(FPManLSourcePath))
                            {
                                if (!FPManLSourcePath.Contains("Image"))
                                {
                                    FPManLImagePath = FPManLSourcePath.Replace(".Jpeg", "-out.Jpeg");
                                    using (Bitmap bmp1 = new Bitmap(FPManLSourcePath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(FPManLImagePath, ImageFormat.Jpeg);
                                        cdlPath = FPManLImagePath;
                                    }
                                }
                                else
                                {
                                    FPManLImagePath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "FPManL-out");
                                    using (Bitmap bmp1 = new Bitmap(FPManLSourcePath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(FPManLImagePath, ImageFormat.Jpeg);
                                        cdlPath = FPManLImagePath;
                                    }

                                }
                            }
                            else
                            {
                                if (!FPManLUpPath.Contains("Image"))
                                {
                                    FPManLImagePath = FPManLUpPath.Replace(".Jpeg", "-out.Jpeg");
                                    using (Bitmap bmp1 = new Bitmap(FPManLUpPath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(FPManLImagePath, ImageFormat.Jpeg);
                                        cdlPath = FPManLImagePath;
                                    }
                                }
                                else
                                {
                                    FPManLImagePath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "FPManL-out");
                                    using (Bitmap bmp1 = new Bitmap(FPManLUpPath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(FPManLImagePath, ImageFormat.Jpeg);
                                        cdlPath = FPManLImagePath;
                                    }
                                }
                            }

                            // Feline permanent charts are titled "Feline Dental Chart". They send
                            // the four saved crops as file URLs and load
                            // DentalChartFelinePermanentReport.rdlc.
                            chartReportPara[0] = new ReportParameter("chartName", "Feline Dental Chart");
                            chartReportPara[2] = new ReportParameter("pRightMaxila", "file:///" + crPath);
                            chartReportPara[3] = new ReportParameter("pLeftMaxila", "file:///" + clPath);
                            chartReportPara[4] = new ReportParameter("pRightMandible", "file:///" + cdmPath);
                            chartReportPara[5] = new ReportParameter("pLeftMandible", "file:///" + cdlPath);
                            allChartCompleteFilePath = currentUser.BasePath + "\\System\\Reports\\DentalChartFelinePermanentReport.rdlc";
                        }
                        else
                        {
                            // Feline deciduous right maxilla: FinalFDMaxR first, FDMaxR otherwise.
                            // The crop is saved under the "FDMaxR-out" rule and its path goes into
                            // crPath.
                            string FDMaxRUpPath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "FDMaxR");
                            string FDMaxRSourcePath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "FinalFDMaxR");
                            string FDMaxRImagePath = "";
                            if (File.Exists(FDMaxRSourcePath))
                            {
                                if (!FDMaxRSourcePath.Contains("Image"))
                                {
                                    FDMaxRImagePath = FDMaxRSourcePath.Replace(".Jpeg", "-out.Jpeg");
                                    using (Bitmap bmp1 = new Bitmap(FDMaxRSourcePath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(FDMaxRImagePath, ImageFormat.Jpeg);
                                        crPath = FDMaxRImagePath;
                                    }
                                }
                                else
                                {
                                    FDMaxRImagePath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "FDMaxR-out");
                                    using (Bitmap bmp1 = new Bitmap(FDMaxRSourcePath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(FDMaxRImagePath, ImageFormat.Jpeg);
                                        crPath = FDMaxRImagePath;
                                    }
                                }
                            }
                            else
                            {
                                if (!FDMaxRUpPath.Contains("Image"))
                                {
                                    FDMaxRImagePath = FDMaxRUpPath.Replace(".Jpeg", "-out.Jpeg");
                                    using (Bitmap bmp1 = new Bitmap(FDMaxRUpPath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(FDMaxRImagePath, ImageFormat.Jpeg);
                                        crPath = FDMaxRImagePath;
                                    }
                                }
                                else
                                {
                                    FDMaxRImagePath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "FDMaxR-out");
                                    using (Bitmap bmp1 = new Bitmap(FDMaxRUpPath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(FDMaxRImagePath, ImageFormat.Jpeg);
                                        crPath = FDMaxRImagePath;
                                    }

                                }
                            }

                            // Feline deciduous left maxilla: FinalFDMaxL first, FDMaxL otherwise.
                            // The crop's path goes into clPath.
                            string FDMaxLUpPath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "FDMaxL");
                            string FDMaxLSourcePath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "FinalFDMaxL");
                            string FDMaxLImagePath = "";
                            if (File.Exists(FDMaxLSourcePath))
                            {
                                if (!FDMaxLSourcePath.Contains("Image"))
                                {
                                    FDMaxLImagePath = FDMaxLSourcePath.Replace(".Jpeg", "-out.Jpeg");
                                    using (Bitmap bmp1 = new Bitmap(FDMaxLSourcePath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(FDMaxLImagePath, ImageFormat.Jpeg);
                                        clPath = FDMaxLImagePath;
                                    }
                                }
                                else
                                {
                                    FDMaxLImagePath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "FDMaxL-out");
                                    using (Bitmap bmp1 = new Bitmap(FDMaxLSourcePath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(FDMaxLImagePath, ImageFormat.Jpeg);
                                        clPath = FDMaxLImagePath;
                                    }
                                }
                            }
                            else
                            {
                                if (!FDMaxLUpPath.Contains("Image"))
                                {
                                    FDMaxLImagePath = FDMaxLUpPath.Replace(".Jpeg", "-out.Jpeg");
                                    using (Bitmap bmp1 = new Bitmap(FDMaxLUpPath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(FDMaxLImagePath, ImageFormat.Jpeg);
                                        clPath = FDMaxLImagePath;
                                    }
                                }
                                else
                                {
                                    FDMaxLImagePath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "FDMaxL-out");
                                    using (Bitmap bmp1 = new Bitmap(FDMaxLUpPath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(FDMaxLImagePath, ImageFormat.Jpeg);
                                        clPath = FDMaxLImagePath;
                                    }
                                }
                            }

                            // Feline deciduous right mandible: FinalFDManR first, FDManR
                            // otherwise. The crop's path goes into cdmPath.
                            string FDManRUpPath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "FDManR");
                            string FDManRSourcePath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "FinalFDManR");
                            string FDManRImagePath = "";
                            if (File.Exists(FDManRSourcePath))
                            {
                                if (!FDManRSourcePath.Contains("Image"))
                                {
                                    FDManRImagePath = FDManRSourcePath.Replace(".Jpeg", "-out.Jpeg");
                                    using (Bitmap bmp1 = new Bitmap(FDManRSourcePath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(FDManRImagePath, ImageFormat.Jpeg);
                                        cdmPath = FDManRImagePath;
                                    }
                                }
                                else
                                {
                                    FDManRImagePath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "FDManR-out");
                                    using (Bitmap bmp1 = new Bitmap(FDManRSourcePath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(FDManRImagePath, ImageFormat.Jpeg);
                                        cdmPath = FDManRImagePath;
                                    }

                                }
                            }
                            else
                            {
                                if (!FDManRUpPath.Contains("Image"))
                                {
                                    FDManRImagePath = FDManRUpPath.Replace(".Jpeg", "-out.Jpeg");
                                    using (Bitmap bmp1 = new Bitmap(FDManRUpPath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(FDManRImagePath, ImageFormat.Jpeg);
                                        cdmPath = FDManRImagePath;
                                    }

                                }
                                else
                                {
                                    FDManRImagePath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "FDManR-out");

                                    using (Bitmap bmp1 = new Bitmap(FDManRUpPath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(FDManRImagePath, ImageFormat.Jpeg);
                                        cdmPath = FDManRImagePath;
                                    }

                                }
                            }

                            // Feline deciduous left mandible: FinalFDManL first, FDManL otherwise.
                            // The crop's path goes into cdlPath.
                            string FDManLUpPath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "FDManL");
                            string FDManLSourcePath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "FinalFDManL");
                            string FDManLImagePath = "";
                            if (File.Exists(FDManLSourcePath))
                            {
                                if (!FDManLSourcePath.Contains("Image"))
                                {
                                    FDManLImagePath = FDManLSourcePath.Replace(".Jpeg", "-out.Jpeg");
                                    using (Bitmap bmp1 = new Bitmap(FDManLSourcePath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(FDManLImagePath, ImageFormat.Jpeg);
                                        cdlPath = FDManLImagePath;
                                    }
                                }
                                else
                                {
                                    FDManLImagePath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "FDManL-out");
                                    using (Bitmap bmp1 = new Bitmap(FDManLSourcePath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(FDManLImagePath, ImageFormat.Jpeg);
                                        cdlPath = FDManLImagePath;
                                    }

                                }
                            }
                            else
                            {
                                if (!FDManLUpPath.Contains("Image"))
                                {
                                    FDManLImagePath = FDManLUpPath.Replace(".Jpeg", "-out.Jpeg");
                                    using (Bitmap bmp1 = new Bitmap(FDManLUpPath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(FDManLImagePath, ImageFormat.Jpeg);
                                        cdlPath = FDManLImagePath;
                                    }

                                }
                                else
                                {
                                    FDManLImagePath = CommonResource.ImagePathForDentalChart(DentalChart.PatientID.ToString(), ChartID, "FDManL-out");
                                    using (Bitmap bmp1 = new Bitmap(FDManLUpPath))
                                    {
                                        Bitmap newBitmap = CropWhiteSpace(bmp1);
                                        newBitmap.Save(FDManLImagePath, ImageFormat.Jpeg);
                                        cdlPath = FDManLImagePath;
                                    }
                                }
                            }


                            // Feline deciduous charts share the "Feline Dental Chart" title and
                            // load DentalChartFelineDeciduousReport.rdlc.
                            chartReportPara[0] = new ReportParameter("chartName", "Feline Dental Chart");
                            chartReportPara[2] = new ReportParameter("pRightMaxila", "file:///" + crPath);
                            chartReportPara[3] = new ReportParameter("pLeftMaxila", "file:///" + clPath);
                            chartReportPara[4] = new ReportParameter("pRightMandible", "file:///" + cdmPath);
                            chartReportPara[5] = new ReportParameter("pLeftMandible", "file:///" + cdlPath);
                            allChartCompleteFilePath = Path.Combine(currentUser.BasePath, "System\\Reports\\DentalChartFelineDeciduousReport.rdlc");
                        }
                    }                    
                    // Before the template is copied to finalCopyFilePath, every file in
                    // System\Reports matching "*Chart for *.rdlc" or "*Annotated Client Education
                    // for *.rdlc" is deleted. That removes earlier per-patient copies. The fixed
                    // template names contain no "Chart for " and are kept.
                    finalCopyFilePath = Path.Combine(currentUser.BasePath, "System\\Reports\\" + uploadfilename);
                    deleteReportPath = Path.Combine(currentUser.BasePath, "System\\Reports\\");
                    deleteFilePath.Add("*Chart for *.rdlc");
                    deleteFilePath.Add("*Annotated Client Education for *.rdlc");
                    // Notes fills slot 6 after the species branch, completing the 13 full-chart
                    // slots.
                    chartReportPara[6] = new ReportParameter("Notes", notes);
                }
                else
                {
                    // Summary form: only the species changes the title, because both dentition
                    // branches set the same text. No quadrant images are cropped and no image
                    // parameters are sent on this path.
                    if (SpeciesID == 1)
                    {
                        if (DentalChart.DentitionID == (int)DentitionType.Permanent)
                        {
                            buttonClickChartReportPara[0] = new ReportParameter("chartName", "Canine  Dental Summary Chart");
                        }
                        else
                        {
                            buttonClickChartReportPara[0] = new ReportParameter("chartName", "Canine  Dental Summary Chart");
                        }
                    }
                    else if (DentalChart.DentitionID == (int)DentitionType.Permanent)
                    {
                        buttonClickChartReportPara[0] = new ReportParameter("chartName", "Feline  Dental Summary Chart");
                    }
                    else
                    {
                        buttonClickChartReportPara[0] = new ReportParameter("chartName", "Feline  Dental Summary Chart");
                    }                    
                    // Summary slots 1 to 5 are the date with its single-space fallback, notes,
                    // client header, patient code and veterinarian. PI/CI text, HeaderText and
                    // DonePreviously are not part of this array.
                    buttonClickChartReportPara[1] = new ReportParameter("DateFormate", DateFormate);
                    buttonClickChartReportPara[2] = new ReportParameter("Notes", notes);
                    buttonClickChartReportPara[3] = new ReportParameter("ClientSirName", clientHeader);
                    buttonClickChartReportPara[4] = new ReportParameter("PatientID", Patientid);
                    buttonClickChartReportPara[5] = new ReportParameter("Veterinarian", Veterinarian);
                    // The summary file name is "Dental Summary Chart for " plus the same cleaned
                    // names and dashed date. It also matches "*Chart for *.rdlc", so the next
                    // cleanup removes it.
                    uploadfilename = "Dental Summary Chart for " + strPatientName.Replace(".", "") + " " + strLastName.Replace(".", "") + " " + date.ToString(DateFormat) + ".rdlc";
                    // Every summary chart, canine or feline, uses the
                    // DentalSummaryChartReport.rdlc template.
                    allChartCompleteFilePath = Path.Combine(currentUser.BasePath, "System\\Reports\\DentalSummaryChartReport.rdlc");
                    finalCopyFilePath = Path.Combine(currentUser.BasePath, "System\\Reports\\" + uploadfilename);
                    deleteReportPath = Path.Combine(currentUser.BasePath, "System\\Reports\\");
                    deleteFilePath.Add("*Chart for *.rdlc");
                    deleteFilePath.Add("*Annotated Client Education for *.rdlc");
                }
                // Matches for both patterns are collected from the Reports folder first, then
                // deleted one by one in the next loop.
                var deleteFile = new List<string>();
                foreach (string item in deleteFilePath)
                {
                    deleteFile.AddRange(Directory.GetFiles(deleteReportPath, item).ToList());                    
                }
                foreach (string item in deleteFile)
                {
                    // Attributes are reset to Normal before each delete so that a read-only copy
                    // can still be removed.
                    File.SetAttributes(item, FileAttributes.Normal);
                    File.Delete(item);
                }
                // The chosen template is copied with overwrite to the per-patient name, and the
                // viewer loads that copy. The rendered report therefore carries the patient's file
                // name rather than the template's.
                File.Copy(allChartCompleteFilePath, finalCopyFilePath, true);
                reportViewer.LocalReport.ReportPath = finalCopyFilePath;
                // Each ReportDataSource name equals its DataSet table name. The report binds
                // datasets by these names, so both sides must change together. The sources are
                // appended to the viewer's DataSources collection.
                ReportDataSource dsChart = new ReportDataSource("Dental_Chart", ds.Tables["Dental_Chart"]);
                ReportDataSource dsPalppd = new ReportDataSource("Dental_Chart_PALPPD_Detail", ds.Tables["Dental_Chart_PALPPD_Detail"]);
                ReportDataSource dsOtherGrid = new ReportDataSource("Dental_Chart_Other_Detail", ds.Tables["Dental_Chart_Other_Detail"]);
                ReportDataSource dsDiagnosis = new ReportDataSource("Dental_Chart_Diagnosis_Desc", ds.Tables["Dental_Chart_Diagnosis_Desc"]);
                ReportDataSource dsProcedure = new ReportDataSource("Dental_Chart_Procedure_Desc", ds.Tables["Dental_Chart_Procedure_Desc"]);
                ReportDataSource dsToothHeader = new ReportDataSource("Dental_Chart_Tooth_Header", ds.Tables["Dental_Chart_Tooth_Header"]);

                reportViewer.LocalReport.EnableExternalImages = true;
                reportViewer.LocalReport.DataSources.Add(dsChart);
                reportViewer.LocalReport.DataSources.Add(dsPalppd);
                reportViewer.LocalReport.DataSources.Add(dsOtherGrid);
                reportViewer.LocalReport.DataSources.Add(dsDiagnosis);
                reportViewer.LocalReport.DataSources.Add(dsProcedure);
                reportViewer.LocalReport.DataSources.Add(dsToothHeader);
                // With SpeciesID 0, no parameter array is handed to the report. Otherwise the
                // array matching the PageName choice is set and the report is refreshed.
                if (SpeciesID != 0)
                {
                    // The same exact "DentalChart" comparison as above decides which of the two
                    // arrays is passed. The two branches therefore always agree on the form.
                    if (pageName.ToString() == "DentalChart")
                    {
                        (reportViewer.LocalReport as Report).SetParameters(chartReportPara);
                        (reportViewer.LocalReport as Report).Refresh();
                    }
                    else
                    {
                        (reportViewer.LocalReport as Report).SetParameters(buttonClickChartReportPara);
                        (reportViewer.LocalReport as Report).Refresh();
                    }
                }
                // RefreshReport runs last, so the viewer renders with the copied report path, all
                // six data sources and any parameters in place.
                reportViewer.RefreshReport();

            }
            else
            {
                // History branch. HistoryRecordID, when present, must be text that a Guid can
                // parse, because the Guid constructor throws FormatException otherwise. A missing
                // property gives Guid.Empty, and the method then ends without touching the viewer.
                var id = App.Current.Properties["HistoryRecordID"] == null ? Guid.Empty : new Guid(App.Current.Properties["HistoryRecordID"].ToString());
                if (id != Guid.Empty)
                {
                    EVVETIA.Objects.Models.Chart.DentalChart dentalChartDetails = new EVVETIA.Objects.Models.Chart.DentalChart();
                    // The id travels to the API in an ExpandoObject property named id.
                    // GetJsonAsync's return value is assigned directly as the DentalChart model,
                    // so its fields are read right after the call.
                    dynamic param = new ExpandoObject();
                    param.id = id;
                    dentalChartDetails = APIHelper<EVVETIA.Objects.Models.Chart.DentalChart>.GetJsonAsync(ServiceRouteData.App.Chart.GET_DENTAL_CHART_BY_ID, SourceIdenfifier.Win, param);

                    // Patient name, species, patient id, dentition and client last name come from
                    // the API model. Dates, codes, flags and tables come from the DataSet loaded
                    // for the same id.
                    patientName = dentalChartDetails.PatientName;
                    ChartID = id.ToString();
                    SpeciesID = dentalChartDetails.SpeciesID;
                    UserSetting userSetting = App.Current.Properties["UserSetting"] as UserSetting;
                   
                    // The client last name goes into ClientfirstName and, once cleaned, into
                    // clientname1 for the file name, as in the other branch.
                    ClientfirstName = dentalChartDetails.ClientLastName;
                    var clientname1 = CommonResource.RemoveSpecialChars(ClientfirstName);
                    var patientname1 = CommonResource.RemoveSpecialChars(patientName);                   

                    // Loads the history chart's DataSet and runs the same done-previously scan
                    // into isDonePrevious1. The flag is true exactly when a non-blank Procedure
                    // contains "DONE PREVIOUSLY".
                    DataSet dsHistory = new DataSet();
                    dsHistory = this.DentalChart(id);
                    DataTable dtHistory = dsHistory.Tables["Dental_Chart_Procedure_Desc"];
                    bool isDonePrevious1 = false;
                    foreach (var procedure in dtHistory.Rows)
                    {
                        if (!string.IsNullOrWhiteSpace(((DataRow)procedure)["Procedure"].ToString()))
                        {
                            if (((DataRow)procedure)["Procedure"].ToString().Contains("DONE PREVIOUSLY"))
                            {
                                isDonePrevious1 = true;
                                break;
                            }
                            else
                            {
                                isDonePrevious1 = false;
                                continue;
                            }
                        }
                    }
                    // Same date rules as the current-chart branch: the unchanged format for the
                    // printed date and the dashed one for the file name.
                    string historyDateFormat = (App.Current.Properties["UserSetting"] as UserSetting).DateFormat;
                    DateTime historyDate = CommonResource.ParseRdrDateTime(dsHistory.Tables["Dental_Chart"].Rows[0]["Date"].ToString());
                    string strhistoryDate = historyDate.ToString(historyDateFormat);
                    historyDateFormat = historyDateFormat.Replace("/", "-");
                    // The history header is the API patient name, a space, then the API client
                    // last name.
                    string historyclientHeader = (patientName ?? "") + (ClientfirstName == null ? "" : " " + ClientfirstName);
                    
                    // Summary date with the single-space fallback, matching DateFormate in the
                    // other branch.
                    string DateFormate1 = strhistoryDate;
                    if (string.IsNullOrEmpty(DateFormate1))
                    {
                        DateFormate1 = " ";
                    }
                    // PatientCode and VetName come from the DataSet row, not the API model, and
                    // each gets the single-space fallback.
                    string Patientid1 = dsHistory.Tables["Dental_Chart"].Rows[0]["PatientCode"].ToString();
                    if (string.IsNullOrEmpty(Patientid1))
                    {
                        Patientid1 = " ";
                    }
                    string Veterinarian1 = dsHistory.Tables["Dental_Chart"].Rows[0]["VetName"].ToString();
                    if (string.IsNullOrEmpty(Veterinarian1))
                    {
                        Veterinarian1 = " ";
                    }

                    // The PI and CI labels follow the same equal-or-range rule and overwrite the
                    // pPiandCIValue field.
                    if (dsHistory.Tables["Dental_Chart"].Rows[0]["CICode"].ToString() == dsHistory.Tables["Dental_Chart"].Rows[0]["PICode"].ToString())
                    {
                        PicodeValue = "PI:" + dsHistory.Tables["Dental_Chart"].Rows[0]["CICode"].ToString() + "/3";
                    }
                    else
                    {
                        PicodeValue = "PI:" + dsHistory.Tables["Dental_Chart"].Rows[0]["PICode"].ToString() + "-" + dsHistory.Tables["Dental_Chart"].Rows[0]["CICode"].ToString() + "/3";
                    }

                    if (dsHistory.Tables["Dental_Chart"].Rows[0]["CICode2"].ToString() == dsHistory.Tables["Dental_Chart"].Rows[0]["PICode2"].ToString())
                    {
                        CIcodeValue = "CI:" + dsHistory.Tables["Dental_Chart"].Rows[0]["CICode2"].ToString() + "/3";
                    }
                    else
                    {
                        CIcodeValue = "CI:" + dsHistory.Tables["Dental_Chart"].Rows[0]["PICode2"].ToString() + "-" + dsHistory.Tables["Dental_Chart"].Rows[0]["CICode2"].ToString() + "/3";
                    }
                    pPiandCIValue = PicodeValue + "  " + CIcodeValue;
                    DataTable dtOther = dsHistory.Tables["Dental_Chart_Other_Detail"];
                    // Here the logo path starts empty instead of at the bundled logo. Without a
                    // practice logo in UserSetting, every row's LogoPath is therefore blank.
                    string filePath = "";
                    if ((App.Current.Properties["UserSetting"] as UserSetting).PracticeLogoFilePath != null)
                    {
                        if (currentUser.PracticeLogoFilePath != null && File.Exists(Path.Combine(currentUser.BasePath, currentUser.PracticeLogoFilePath)))
                        {
                            filePath = Path.Combine(currentUser.BasePath, (App.Current.Properties["UserSetting"] as UserSetting).PracticeLogoFilePath);
                        }
                        else
                        {
                            filePath = Path.Combine(currentUser.BasePath, currentUser.CurrentUser.PracticeID.ToString(), Path.GetFileName(currentUser.PracticeLogoFilePath));
                        }
                    }
                    // Notes come from the pHistoryNotes field, not the DataSet's Note column. An
                    // empty value becomes a single space, so the done-previously rule in the row
                    // loop still applies.
                    if (string.IsNullOrEmpty(pHistoryNotes))
                    {
                        notes = " ";
                    }
                    else
                    {
                        notes = pHistoryNotes;
                    }                                    
                    // The occlusal copy works as before, using the API model's PatientID and the
                    // history id for the source folder and the Temp file name.
                    string chartImageSourcepath = currentUser.BasePath + "\\" + currentUser.CurrentUser.PracticeID.ToString() + "\\" + dentalChartDetails.PatientID.ToString() + "\\" + ChartType.DentalCharts.ToString() + "\\" + ChartID + "\\Occlusal.Jpeg";
                    string chartImageDestinationPath = Path.Combine(currentUser.BasePath, "Temp", ChartID + "_Occlusal.Jpeg");
                    if (File.Exists(chartImageSourcepath))
                    {
                        File.Copy(chartImageSourcepath, chartImageDestinationPath, true);
                    }                    
                    // Adds Flag to the history Other_Detail table and fills it from the same
                    // FieldCode switch, with unknown codes set to true.
                    dtOther.Columns.Add("Flag", typeof(bool));
                    foreach (DataRow drOthers in dtOther.Rows)
                    {
                        switch (drOthers["FieldCode"].ToString())
                        {
                            case "GBI": drOthers["Flag"] = userSetting.IsGBIBRSelected; break;
                            case "AL": drOthers["Flag"] = userSetting.IsPALBRSelected; break;
                            case "FE": drOthers["Flag"] = userSetting.IsFESelected; break;
                            case "Mobility": drOthers["Flag"] = userSetting.IsMobilitySelected; break;
                            case "GI": drOthers["Flag"] = userSetting.IsGISelected; break;
                            case "PD": drOthers["Flag"] = userSetting.IsPDSelected; break;
                            default: drOthers["Flag"] = true; break;
                        }
                    }
                    // The same nine computed columns are added to the history Dental_Chart table,
                    // under the same duplicate-name rule.
                    DataTable dtChart = dsHistory.Tables["Dental_Chart"];
                    dtChart.Columns.Add("IsPICode", typeof(bool));
                    dtChart.Columns.Add("LogoPath", typeof(string));
                    dtChart.Columns.Add("ChartImagePath", typeof(string));
                    dtChart.Columns.Add("IsCrownHeightRow", typeof(bool));
                    dtChart.Columns.Add("CrownHeightText", typeof(string));
                    dtChart.Columns.Add("IsWorstPDScoreRow", typeof(bool));
                    dtChart.Columns.Add("WorstPDScoreText", typeof(string));
                    dtChart.Columns.Add("IsRADtakenRow", typeof(bool));
                    dtChart.Columns.Add("CheakBoxImagePath", typeof(string));

                    // The crown height and worst PD score texts are written into the same fields
                    // as in the other branch. They keep earlier values when their conditions are
                    // false.
                    if (IsCrownHeightRow && !string.IsNullOrEmpty(dsHistory.Tables["Dental_Chart"].Rows[0]["CrownHeight"].ToString()))
                    {
                        CrownHeightText = "Height of 104 or 204 crown: " + dsHistory.Tables["Dental_Chart"].Rows[0]["CrownHeight"]?.ToString() + " mm";
                    }
                    if (IsWorstPDScoreRow)
                    {
                        WorstPDScoreText = "AVDC PD Score – worst tooth in mouth: " + dsHistory.Tables["Dental_Chart"].Rows[0]["WorstPDScore"]?.ToString();
                    }

                    // The checkbox image path comes from the history IsRADtaken value. A DBNull
                    // there throws when IsRADtakenRow is set.
                    string RadText = string.Empty;
                    if (IsRADtakenRow)
                    {
                        if (Convert.ToBoolean(dsHistory.Tables["Dental_Chart"].Rows[0]["IsRADtaken"]))
                        {
                            RadText = Path.Combine(currentUser.BasePath, "System\\CheakBox.png");
                        }
                        else
                        {
                            RadText = Path.Combine(currentUser.BasePath, "System\\UnCheakBox.png");
                        }
                    }

                    // History rows receive the same values. The note rule uses isDonePrevious1
                    // together with the history notes.
                    foreach (DataRow dr in dtChart.Rows)
                    {
                        dr["IsPICode"] = userSetting.IsPlaqueandCalculusIndex;
                        dr["LogoPath"] = filePath;
                        dr["ChartImagePath"] = chartImageDestinationPath;
                        dr["IsCrownHeightRow"] = IsCrownHeightRow;
                        dr["CrownHeightText"] = CrownHeightText;
                        dr["IsWorstPDScoreRow"] = IsWorstPDScoreRow;
                        dr["WorstPDScoreText"] = WorstPDScoreText;
                        dr["IsRADtakenRow"] = IsRADtakenRow;
                        dr["CheakBoxImagePath"] = RadText;
                        // A matched procedure with a blank history note writes "DONE PREVIOUSLY"
                        // as RTF; any other case converts the notes text unchanged.
                        if (isDonePrevious1)
                        {
                            if(notes.ToString()==" ")
                            {
                                dr["Note"] = CommonResource.FullPlainTextToRtf("DONE PREVIOUSLY");
                            }
                            else
                            {
                                dr["Note"] = CommonResource.FullPlainTextToRtf(notes);
                            }                            
                        }
                        else
                        {
                            dr["Note"] = CommonResource.FullPlainTextToRtf(notes);
                        }
                    }

                    // PageName again chooses between the full chart with 13 parameters and the
                    // summary with 6.
                    var pageName = App.Current.Properties["PageName"];
                    string uploadfilename = "";
                    string allChartCompleteFilePath = "";
                    string finalCopyFilePath = "";
                    string deleteReportPath = "";
                    List<string> deleteFilePath = new List<string>();
                    ReportParameter[] chartReportPara = new ReportParameter[13];
                    ReportParameter[] buttonClickChartReportPara = new ReportParameter[6];
                    if (pageName.ToString() == "DentalChart")
                    {
                        // Full-chart slots are filled from history values. Unlike the
                        // current-chart branch, slot 6 (Notes) is set inside each species block.
                        chartReportPara[1] = new ReportParameter("DateFormate", strhistoryDate);
                        chartReportPara[7] = new ReportParameter("PiandCIValue", pPiandCIValue);
                        chartReportPara[8] = new ReportParameter("HeaderText", pDentalChartSettingsValue);
                        chartReportPara[9] = new ReportParameter("ClientSirName", historyclientHeader);
                        chartReportPara[10] = new ReportParameter("PatientID", Patientid1);
                        chartReportPara[11] = new ReportParameter("Veterinarian", Veterinarian1);

                        if (isDonePrevious1)
                        {
                            chartReportPara[12] = new ReportParameter("DonePreviously", "* DONE PREVIOUSLY");
                        }
                        else
                        {
                            chartReportPara[12] = new ReportParameter("DonePreviously", " ");
                        }
                        // The file name is built from the cleaned history names and the dashed
                        // history date. It matches the cleanup pattern just like the current-chart
                        // name.
                        uploadfilename = "Dental Chart for " + patientname1.Replace(".", "") + " " + clientname1.Replace(".", "") + " " + historyDate.ToString(historyDateFormat) + ".rdlc";
                        // Species and dentition are read from the API model here and lead to the
                        // same four image/template combinations.
                        if (SpeciesID == 1)
                        {
                            if (dentalChartDetails.DentitionID == (int)DentitionType.Permanent)
                            {
                                // Canine permanent right maxilla, with paths built from the API
                                // model's PatientID: FinalCPMaxR if present, else CPMaxR, cropped
                                // into crPath.
                                string CPMaxRUpPath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "CPMaxR");
                                string CPMaxRSourcePath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "FinalCPMaxR");
                                string CPMaxRImagePath = "";
                                if (File.Exists(CPMaxRSourcePath))
                                {
                                    // Naming follows the same "Image" test: the sibling
                                    // "-out.Jpeg" name without it, the "CPMaxR-out" path with it.
                                    if (!CPMaxRSourcePath.Contains("Image"))
                                    {
                                        CPMaxRImagePath = CPMaxRSourcePath.Replace(".Jpeg", "-out.Jpeg");
                                        using (Bitmap bmp1 = new Bitmap(CPMaxRSourcePath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(CPMaxRImagePath, ImageFormat.Jpeg);
                                            crPath = CPMaxRImagePath;
                                        }
                                    }
                                    else
                                    {
                                        CPMaxRImagePath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "CPMaxR-out");
                                        using (Bitmap bmp1 = new Bitmap(CPMaxRSourcePath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(CPMaxRImagePath, ImageFormat.Jpeg);
                                            crPath = CPMaxRImagePath;
                                        }
                                    }
                                }
                                else
                                {
                                    if (!CPMaxRUpPath.Contains("Image"))
                                    {
                                        CPMaxRImagePath = CPMaxRUpPath.Replace(".Jpeg", "-out.Jpeg");
                                        using (Bitmap bmp1 = new Bitmap(CPMaxRUpPath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(CPMaxRImagePath, ImageFormat.Jpeg);
                                            crPath = CPMaxRImagePath;
                                        }
                                    }
                                    else
                                    {
                                        CPMaxRImagePath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "CPMaxR-out");
                                        using (Bitmap bmp1 = new Bitmap(CPMaxRUpPath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(CPMaxRImagePath, ImageFormat.Jpeg);
                                            crPath = CPMaxRImagePath;
                                        }
                                    }
                                }



                                // History left maxilla, canine permanent: FinalCPMaxL first,
                                // CPMaxL otherwise. The crop's path goes into clPath.
                                string CPMaxLUpPath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "CPMaxL");
                                string CPMaxLSourcePath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "FinalCPMaxL");
                                string CPMaxLImagePath = "";
                                if (File.Exists(CPMaxLSourcePath))
                                {
                                    if (!CPMaxLSourcePath.Contains("Image"))
                                    {
                                        CPMaxLImagePath = CPMaxLSourcePath.Replace(".Jpeg", "-out.Jpeg");
                                        using (Bitmap bmp1 = new Bitmap(CPMaxLSourcePath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(CPMaxLImagePath, ImageFormat.Jpeg);
                                            clPath = CPMaxLImagePath;
                                        }
                                    }
                                    else
                                    {
                                        CPMaxLImagePath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "CPMaxL-out");
                                        using (Bitmap bmp1 = new Bitmap(CPMaxLSourcePath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(CPMaxLImagePath, ImageFormat.Jpeg);
                                            clPath = CPMaxLImagePath;
                                        }
                                    }
                                }
                                else
                                {
                                    if (!CPMaxLUpPath.Contains("Image"))
                                    {
                                        CPMaxLImagePath = CPMaxLUpPath.Replace(".Jpeg", "-out.Jpeg");
                                        using (Bitmap bmp1 = new Bitmap(CPMaxLUpPath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(CPMaxLImagePath, ImageFormat.Jpeg);
                                            clPath = CPMaxLImagePath;
                                        }
                                    }
                                    else
                                    {
                                        CPMaxLImagePath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "CPMaxL-out");
                                        using (Bitmap bmp1 = new Bitmap(CPMaxLUpPath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(CPMaxLImagePath, ImageFormat.Jpeg);
                                            clPath = CPMaxLImagePath;
                                        }
                                    }
                                }



                                // History right mandible, canine permanent: FinalCPManR first,
                                // CPManR otherwise. The crop's path goes into cdmPath.
                                string CPManRUpPath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "CPManR");
                                string CPManRSourcePath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "FinalCPManR");
                                string CPManRImagePath = "";
                                if (File.Exists(CPManRSourcePath))
                                {
                                    if (!CPManRSourcePath.Contains("Image"))
                                    {
                                        CPManRImagePath = CPManRSourcePath.Replace(".Jpeg", "-out.Jpeg");
                                        using (Bitmap bmp1 = new Bitmap(CPManRSourcePath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(CPManRImagePath, ImageFormat.Jpeg);
                                            cdmPath = CPManRImagePath;
                                        }
                                    }
                                    else
                                    {
                                        CPManRImagePath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "CPManR-out");
                                        using (Bitmap bmp1 = new Bitmap(CPManRSourcePath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(CPManRImagePath, ImageFormat.Jpeg);
                                            cdmPath = CPManRImagePath;
                                        }
                                    }
                                }
                                else
                                {
                                    if (!CPManRUpPath.Contains("Image"))
                                    {
                                        CPManRImagePath = CPManRUpPath.Replace(".Jpeg", "-out.Jpeg");
                                        using (Bitmap bmp1 = new Bitmap(CPManRUpPath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(CPManRImagePath, ImageFormat.Jpeg);
                                            cdmPath = CPManRImagePath;
                                        }
                                    }
                                    else
                                    {
                                        CPManRImagePath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "CPManR-out");
                                        using (Bitmap bmp1 = new Bitmap(CPManRUpPath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(CPManRImagePath, ImageFormat.Jpeg);
                                            cdmPath = CPManRImagePath;
                                        }
                                    }
                                }



                                // History left mandible, canine permanent: FinalCPManL first,
                                // CPManL otherwise. The crop's path goes into cdlPath.
                                string CPManLUpPath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "CPManL");
                                string CPManLSourcePath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "FinalCPManL");
                                string CPManLImagePath = "";
                                if (File.Exists(CPManLSourcePath))
                                {
                                    if (!CPManLSourcePath.Contains("Image"))
                                    {
                                        CPManLImagePath = CPManLSourcePath.Replace(".Jpeg", "-out.Jpeg");
                                        using (Bitmap bmp1 = new Bitmap(CPManLSourcePath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(CPManLImagePath, ImageFormat.Jpeg);
                                            cdlPath = CPManLImagePath;
                                        }
                                    }
                                    else
                                    {
                                        CPManLImagePath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "CPManL-out");
                                        using (Bitmap bmp1 = new Bitmap(CPManLSourcePath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(CPManLImagePath, ImageFormat.Jpeg);
                                            cdlPath = CPManLImagePath;
                                        }
                                    }
                                }
                                else
                                {
                                    if (!CPManLUpPath.Contains("Image"))
                                    {
                                        CPManLImagePath = CPManLUpPath.Replace(".Jpeg", "-out.Jpeg");
                                        using (Bitmap bmp1 = new Bitmap(CPManLUpPath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(CPManLImagePath, ImageFormat.Jpeg);
                                            cdlPath = CPManLImagePath;
                                        }
                                    }
                                    else
                                    {
                                        CPManLImagePath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "CPManL-out");
                                        using (Bitmap bmp1 = new Bitmap(CPManLUpPath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(CPManLImagePath, ImageFormat.Jpeg);
                                            cdlPath = CPManLImagePath;
                                        }
                                    }
                                }

                                // Canine permanent parameters and the DentalChartReport.rdlc
                                // template, with Notes set in slot 6 here.
                                chartReportPara[0] = new ReportParameter("chartName", "Canine Dental Chart");
                                chartReportPara[2] = new ReportParameter("pRightMaxila", "file:///" + crPath);
                                chartReportPara[3] = new ReportParameter("pLeftMaxila", "file:///" + clPath);
                                chartReportPara[4] = new ReportParameter("pRightMandible", "file:///" + cdmPath);
                                chartReportPara[5] = new ReportParameter("pLeftMandible", "file:///" + cdlPath);
                                chartReportPara[6] = new ReportParameter("Notes", notes);
                                allChartCompleteFilePath = Path.Combine(currentUser.BasePath, "System\\Reports\\DentalChartReport.rdlc");
                            }
                            else
                            {
                                // History canine deciduous right maxilla: FinalCDMaxR first,
                                // CDMaxR otherwise. The crop's path goes into crPath.
                                string CDMaxRUpPath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "CDMaxR");
                                string CDMaxRSourcePath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "FinalCDMaxR");
                                string CDMaxRImagePath = "";
                                if (File.Exists(CDMaxRSourcePath))
                                {
                                    if (!CDMaxRSourcePath.Contains("Image"))
                                    {
                                        CDMaxRImagePath = CDMaxRSourcePath.Replace(".Jpeg", "-out.Jpeg");
                                        using (Bitmap bmp1 = new Bitmap(CDMaxRSourcePath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(CDMaxRImagePath, ImageFormat.Jpeg);
                                            crPath = CDMaxRImagePath;
                                        }
                                    }
                                    else
                                    {
                                        CDMaxRImagePath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "CDMaxR-out");
                                        using (Bitmap bmp1 = new Bitmap(CDMaxRSourcePath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(CDMaxRImagePath, ImageFormat.Jpeg);
                                            crPath = CDMaxRImagePath;
                                        }
                                    }
                                }
                                else
                                {
                                    if (!CDMaxRUpPath.Contains("Image"))
                                    {
                                        CDMaxRImagePath = CDMaxRUpPath.Replace(".Jpeg", "-out.Jpeg");
                                        using (Bitmap bmp1 = new Bitmap(CDMaxRUpPath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(CDMaxRImagePath, ImageFormat.Jpeg);
                                            crPath = CDMaxRImagePath;
                                        }
                                    }
                                    else
                                    {
                                        CDMaxRImagePath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "CDMaxR-out");
                                        using (Bitmap bmp1 = new Bitmap(CDMaxRUpPath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(CDMaxRImagePath, ImageFormat.Jpeg);
                                            crPath = CDMaxRImagePath;
                                        }
                                    }
                                }

                                // History canine deciduous left maxilla: FinalCDMaxL first, CDMaxL
                                // otherwise. The crop's path goes into clPath.
                                string CDMaxLUpPath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "CDMaxL");
                                string CDMaxLSourcePath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "FinalCDMaxL");
                                string CDMaxLImagePath = "";
                                if (File.Exists(CDMaxLSourcePath))
                                {
                                    if (!CDMaxLSourcePath.Contains("Image"))
                                    {
                                        CDMaxLImagePath = CDMaxLSourcePath.Replace(".Jpeg", "-out.Jpeg");
                                        using (Bitmap bmp1 = new Bitmap(CDMaxLSourcePath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(CDMaxLImagePath, ImageFormat.Jpeg);
                                            clPath = CDMaxLImagePath;
                                        }
                                    }
                                    else
                                    {
                                        CDMaxLImagePath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "CDMaxL-out");
                                        using (Bitmap bmp1 = new Bitmap(CDMaxLSourcePath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(CDMaxLImagePath, ImageFormat.Jpeg);
                                            clPath = CDMaxLImagePath;
                                        }
                                    }
                                }
                                else
                                {
                                    if (!CDMaxLUpPath.Contains("Image"))
                                    {
                                        CDMaxLImagePath = CDMaxLUpPath.Replace(".Jpeg", "-out.Jpeg");
                                        using (Bitmap bmp1 = new Bitmap(CDMaxLUpPath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(CDMaxLImagePath, ImageFormat.Jpeg);
                                            clPath = CDMaxLImagePath;
                                        }
                                    }
                                    else
                                    {
                                        CDMaxLImagePath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "CDMaxL-out");
                                        using (Bitmap bmp1 = new Bitmap(CDMaxLUpPath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(CDMaxLImagePath, ImageFormat.Jpeg);
                                            clPath = CDMaxLImagePath;
                                        }
                                    }
                                }

                                // History canine deciduous right mandible: FinalCDManR first,
                                // CDManR otherwise. The crop's path goes into cdmPath.
                                string CDManRUpPath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "CDManR");
                                string CDManRSourcePath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "FinalCDManR");
                                string CDManRImagePath = "";
                                if (File.Exists(CDManRSourcePath))
                                {
                                    if (!CDManRSourcePath.Contains("Image"))
                                    {
                                        CDManRImagePath = CDManRSourcePath.Replace(".Jpeg", "-out.Jpeg");
                                        using (Bitmap bmp1 = new Bitmap(CDManRSourcePath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(CDManRImagePath, ImageFormat.Jpeg);
                                            cdmPath = CDManRImagePath;
                                        }
                                    }
                                    else
                                    {
                                        CDManRImagePath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "CDManR-out");
                                        using (Bitmap bmp1 = new Bitmap(CDManRSourcePath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(CDManRImagePath, ImageFormat.Jpeg);
                                            cdmPath = CDManRImagePath;
                                        }
                                    }
                                }
                                else
                                {
                                    if (!CDManRUpPath.Contains("Image"))
                                    {
                                        CDManRImagePath = CDManRUpPath.Replace(".Jpeg", "-out.Jpeg");
                                        using (Bitmap bmp1 = new Bitmap(CDManRUpPath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(CDManRImagePath, ImageFormat.Jpeg);
                                            cdmPath = CDManRImagePath;
                                        }
                                    }
                                    else
                                    {
                                        CDManRImagePath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "CDManR-out");
                                        using (Bitmap bmp1 = new Bitmap(CDManRUpPath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(CDManRImagePath, ImageFormat.Jpeg);
                                            cdmPath = CDManRImagePath;
                                        }
                                    }
                                }

                                // History canine deciduous left mandible: FinalCDManL first,
                                // CDManL otherwise. The crop's path goes into cdlPath.
                                string CDManLUpPath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "CDManL");
                                string CDManLSourcePath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "FinalCDManL");
                                string CDManLImagePath = "";
                                if (File.Exists(CDManLSourcePath))
                                {
                                    if (!CDManLSourcePath.Contains("Image"))
                                    {
                                        CDManLImagePath = CDManLSourcePath.Replace(".Jpeg", "-out.Jpeg");
                                        using (Bitmap bmp1 = new Bitmap(CDManLSourcePath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(CDManLImagePath, ImageFormat.Jpeg);
                                            cdlPath = CDManLImagePath;
                                        }
                                    }
                                    else
                                    {
                                        CDManLImagePath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "CDManL-out");
                                        using (Bitmap bmp1 = new Bitmap(CDManLSourcePath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(CDManLImagePath, ImageFormat.Jpeg);
                                            cdlPath = CDManLImagePath;
                                        }
                                    }
                                }
                                else
                                {
                                    if (!CDManLUpPath.Contains("Image"))
                                    {
                                        CDManLImagePath = CDManLUpPath.Replace(".Jpeg", "-out.Jpeg");
                                        using (Bitmap bmp1 = new Bitmap(CDManLUpPath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(CDManLImagePath, ImageFormat.Jpeg);
                                            cdlPath = CDManLImagePath;
                                        }
                                    }
                                    else
                                    {
                                        CDManLImagePath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "CDManL-out");
                                        using (Bitmap bmp1 = new Bitmap(CDManLUpPath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(CDManLImagePath, ImageFormat.Jpeg);
                                            cdlPath = CDManLImagePath;
                                        }
                                    }
                                }

                                // The canine deciduous history chart keeps the canine title and
                                // loads DentalChartCanineDeciduousReport.rdlc.
                                chartReportPara[0] = new ReportParameter("chartName", "Canine Dental Chart");
                                chartReportPara[2] = new ReportParameter("pRightMaxila", "file:///" + crPath);
                                chartReportPara[3] = new ReportParameter("pLeftMaxila", "file:///" + clPath);
                                chartReportPara[4] = new ReportParameter("pRightMandible", "file:///" + cdmPath);
                                chartReportPara[5] = new ReportParameter("pLeftMandible", "file:///" + cdlPath);
                                chartReportPara[6] = new ReportParameter("Notes", notes);
                                allChartCompleteFilePath = Path.Combine(currentUser.BasePath, "System\\Reports\\DentalChartCanineDeciduousReport.rdlc");
                            }
                        }
                        else
                        {
                            // Non-canine history charts take the FP set for permanent dentition
                            // and the FD set otherwise.
                            if (dentalChartDetails.DentitionID == (int)DentitionType.Permanent)
                            {
                                // History feline permanent right maxilla: FinalFPMaxR first,
                                // FPMaxR otherwise. The crop's path goes into crPath.
                                string FPMaxRUpPath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "FPMaxR");
                                string FPMaxRSourcePath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "FinalFPMaxR");
                                string FPMaxRImagePath = "";
                                if (File.Exists(FPMaxRSourcePath))
                                {
                                    if (!FPMaxRSourcePath.Contains("Image"))
                                    {
                                        FPMaxRImagePath = FPMaxRSourcePath.Replace(".Jpeg", "-out.Jpeg");
                                        using (Bitmap bmp1 = new Bitmap(FPMaxRSourcePath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(FPMaxRImagePath, ImageFormat.Jpeg);
                                            crPath = FPMaxRImagePath;
                                        }
                                    }
                                    else
                                    {
                                        FPMaxRImagePath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "FPMaxR-out");
                                        using (Bitmap bmp1 = new Bitmap(FPMaxRSourcePath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(FPMaxRImagePath, ImageFormat.Jpeg);
                                            crPath = FPMaxRImagePath;
                                        }
                                    }
                                }
                                else
                                {
                                    if (!FPMaxRUpPath.Contains("Image"))
                                    {
                                        FPMaxRImagePath = FPMaxRUpPath.Replace(".Jpeg", "-out.Jpeg");
                                        using (Bitmap bmp1 = new Bitmap(FPMaxRUpPath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(FPMaxRImagePath, ImageFormat.Jpeg);
                                            crPath = FPMaxRImagePath;
                                        }
                                    }
                                    else
                                    {
                                        FPMaxRImagePath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "FPMaxR-out");
                                        using (Bitmap bmp1 = new Bitmap(FPMaxRUpPath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(FPMaxRImagePath, ImageFormat.Jpeg);
                                            crPath = FPMaxRImagePath;
                                        }
                                    }
                                }

                                // History feline permanent left maxilla: FinalFPMaxL first, FPMaxL
                                // otherwise. The crop's path goes into clPath.
                                string FPMaxLUpPath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "FPMaxL");
                                string FPMaxLSourcePath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "FinalFPMaxL");
                                string FPMaxLImagePath = "";
                                if (File.Exists(FPMaxLSourcePath))
                                {
                                    if (!FPMaxLSourcePath.Contains("Image"))
                                    {
                                        FPMaxLImagePath = FPMaxLSourcePath.Replace(".Jpeg", "-out.Jpeg");
                                        using (Bitmap bmp1 = new Bitmap(FPMaxLSourcePath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(FPMaxLImagePath, ImageFormat.Jpeg);
                                            clPath = FPMaxLImagePath;
                                        }
                                    }
                                    else
                                    {
                                        FPMaxLImagePath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "FPMaxL-out");
                                        using (Bitmap bmp1 = new Bitmap(FPMaxLSourcePath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(FPMaxLImagePath, ImageFormat.Jpeg);
                                            clPath = FPMaxLImagePath;
                                        }
                                    }

                                }
                                else
                                {
                                    if (!FPMaxLUpPath.Contains("Image"))
                                    {
                                        FPMaxLImagePath = FPMaxLUpPath.Replace(".Jpeg", "-out.Jpeg");
                                        using (Bitmap bmp1 = new Bitmap(FPMaxLUpPath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(FPMaxLImagePath, ImageFormat.Jpeg);
                                            clPath = FPMaxLImagePath;
                                        }
                                    }
                                    else
                                    {
                                        FPMaxLImagePath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "FPMaxL-out");
                                        using (Bitmap bmp1 = new Bitmap(FPMaxLUpPath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(FPMaxLImagePath, ImageFormat.Jpeg);
                                            clPath = FPMaxLImagePath;
                                        }
                                    }
                                }

                                // History feline permanent right mandible: FinalFPManR first,
                                // FPManR otherwise. The crop's path goes into cdmPath.
                                string FPManRUpPath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "FPManR");
                                string FPManRSourcePath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "FinalFPManR");
                                string FPManRImagePath = "";
                                if (File.Exists(FPManRSourcePath))
                                {
                                    if (!FPManRSourcePath.Contains("Image"))
                                    {
                                        FPManRImagePath = FPManRSourcePath.Replace(".Jpeg", "-out.Jpeg");
                                        using (Bitmap bmp1 = new Bitmap(FPManRSourcePath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(FPManRImagePath, ImageFormat.Jpeg);
                                            cdmPath = FPManRImagePath;
                                        }
                                    }
                                    else
                                    {
                                        FPManRImagePath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "FPManR-out");
                                        using (Bitmap bmp1 = new Bitmap(FPManRSourcePath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(FPManRImagePath, ImageFormat.Jpeg);
                                            cdmPath = FPManRImagePath;
                                        }
                                    }
                                }
                                else
                                {
                                    if (!FPManRUpPath.Contains("Image"))
                                    {
                                        FPManRImagePath = FPManRUpPath.Replace(".Jpeg", "-out.Jpeg");
                                        using (Bitmap bmp1 = new Bitmap(FPManRUpPath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(FPManRImagePath, ImageFormat.Jpeg);
                                            cdmPath = FPManRImagePath;
                                        }
                                    }
                                    else
                                    {
                                        FPManRImagePath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "FPManR-out");
                                        using (Bitmap bmp1 = new Bitmap(FPManRUpPath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(FPManRImagePath, ImageFormat.Jpeg);
                                            cdmPath = FPManRImagePath;
                                        }
                                    }
                                }

                                // History feline permanent left mandible: FinalFPManL first,
                                // FPManL otherwise. The crop's path goes into cdlPath.
                                string FPManLUpPath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "FPManL");
                                string FPManLSourcePath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "FinalFPManL");
                                string FPManLImagePath = "";
                                if (File.Exists(FPManLSourcePath))
                                {
                                    if (!FPManLSourcePath.Contains("Image"))
                                    {
                                        FPManLImagePath = FPManLSourcePath.Replace(".Jpeg", "-out.Jpeg");
                                        using (Bitmap bmp1 = new Bitmap(FPManLSourcePath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(FPManLImagePath, ImageFormat.Jpeg);
                                            cdlPath = FPManLImagePath;
                                        }
                                    }
                                    else
                                    {
                                        FPManLImagePath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "FPManL-out");
                                        using (Bitmap bmp1 = new Bitmap(FPManLSourcePath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(FPManLImagePath, ImageFormat.Jpeg);
                                            cdlPath = FPManLImagePath;
                                        }
                                    }
                                }
                                else
                                {
                                    if (!FPManLUpPath.Contains("Image"))
                                    {
                                        FPManLImagePath = FPManLUpPath.Replace(".Jpeg", "-out.Jpeg");
                                        using (Bitmap bmp1 = new Bitmap(FPManLUpPath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(FPManLImagePath, ImageFormat.Jpeg);
                                            cdlPath = FPManLImagePath;
                                        }
                                    }
                                    else
                                    {
                                        FPManLImagePath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "FPManL-out");
                                        using (Bitmap bmp1 = new Bitmap(FPManLUpPath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(FPManLImagePath, ImageFormat.Jpeg);
                                            cdlPath = FPManLImagePath;
                                        }
                                    }
                                }

                                // Feline permanent history parameters, with Notes in slot 6 and
                                // the DentalChartFelinePermanentReport.rdlc template.
                                chartReportPara[0] = new ReportParameter("chartName", "Feline Dental Chart");
                                chartReportPara[2] = new ReportParameter("pRightMaxila", "file:///" + crPath);
                                chartReportPara[3] = new ReportParameter("pLeftMaxila", "file:///" + clPath);
                                chartReportPara[4] = new ReportParameter("pRightMandible", "file:///" + cdmPath);
                                chartReportPara[5] = new ReportParameter("pLeftMandible", "file:///" + cdlPath);
                                chartReportPara[6] = new ReportParameter("Notes", notes);
                                allChartCompleteFilePath = currentUser.BasePath + "\\System\\Reports\\DentalChartFelinePermanentReport.rdlc";
                            }
                            else
                            {
                                // History feline deciduous right maxilla: FinalFDMaxR first,
                                // FDMaxR otherwise. The crop's path goes into crPath.
                                string FDMaxRUpPath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "FDMaxR");
                                string FDMaxRSourcePath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "FinalFDMaxR");
                                string FDMaxRImagePath = "";
                                if (File.Exists(FDMaxRSourcePath))
                                {
                                    if (!FDMaxRSourcePath.Contains("Image"))
                                    {
                                        FDMaxRImagePath = FDMaxRSourcePath.Replace(".Jpeg", "-out.Jpeg");
                                        using (Bitmap bmp1 = new Bitmap(FDMaxRSourcePath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(FDMaxRImagePath, ImageFormat.Jpeg);
                                            crPath = FDMaxRImagePath;
                                        }
                                    }
                                    else
                                    {
                                        FDMaxRImagePath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "FDMaxR-out");
                                        using (Bitmap bmp1 = new Bitmap(FDMaxRSourcePath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(FDMaxRImagePath, ImageFormat.Jpeg);
                                            crPath = FDMaxRImagePath;
                                        }
                                    }
                                }
                                else
                                {
                                    if (!FDMaxRUpPath.Contains("Image"))
                                    {
                                        FDMaxRImagePath = FDMaxRUpPath.Replace(".Jpeg", "-out.Jpeg");
                                        using (Bitmap bmp1 = new Bitmap(FDMaxRUpPath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(FDMaxRImagePath, ImageFormat.Jpeg);
                                            crPath = FDMaxRImagePath;
                                        }
                                    }
                                    else
                                    {
                                        FDMaxRImagePath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "FDMaxR-out");
                                        using (Bitmap bmp1 = new Bitmap(FDMaxRUpPath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(FDMaxRImagePath, ImageFormat.Jpeg);
                                            crPath = FDMaxRImagePath;
                                        }
                                    }
                                }

                                // History feline deciduous left maxilla: FinalFDMaxL first, FDMaxL
                                // otherwise. The crop's path goes into clPath.
                                string FDMaxLUpPath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "FDMaxL");
                                string FDMaxLSourcePath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "FinalFDMaxL");
                                string FDMaxLImagePath = "";
                                if (File.Exists(FDMaxLSourcePath))
                                {
                                    if (!FDMaxLSourcePath.Contains("Image"))
                                    {
                                        FDMaxLImagePath = FDMaxLSourcePath.Replace(".Jpeg", "-out.Jpeg");
                                        using (Bitmap bmp1 = new Bitmap(FDMaxLSourcePath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(FDMaxLImagePath, ImageFormat.Jpeg);
                                            clPath = FDMaxLImagePath;
                                        }
                                    }
                                    else
                                    {
                                        FDMaxLImagePath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "FDMaxL-out");
                                        using (Bitmap bmp1 = new Bitmap(FDMaxLSourcePath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(FDMaxLImagePath, ImageFormat.Jpeg);
                                            clPath = FDMaxLImagePath;
                                        }
                                    }
                                }
                                else
                                {
                                    if (!FDMaxLUpPath.Contains("Image"))
                                    {
                                        FDMaxLImagePath = FDMaxLUpPath.Replace(".Jpeg", "-out.Jpeg");
                                        using (Bitmap bmp1 = new Bitmap(FDMaxLUpPath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(FDMaxLImagePath, ImageFormat.Jpeg);
                                            clPath = FDMaxLImagePath;
                                        }
                                    }
                                    else
                                    {
                                        FDMaxLImagePath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "FDMaxL-out");
                                        using (Bitmap bmp1 = new Bitmap(FDMaxLUpPath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(FDMaxLImagePath, ImageFormat.Jpeg);
                                            clPath = FDMaxLImagePath;
                                        }
                                    }
                                }

                                // History feline deciduous right mandible: FinalFDManR first,
                                // FDManR otherwise. The crop's path goes into cdmPath.
                                string FDManRUpPath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "FDManR");
                                string FDManRSourcePath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "FinalFDManR");
                                string FDManRImagePath = "";
                                if (File.Exists(FDManRSourcePath))
                                {
                                    if (!FDManRSourcePath.Contains("Image"))
                                    {
                                        FDManRImagePath = FDManRSourcePath.Replace(".Jpeg", "-out.Jpeg");
                                        using (Bitmap bmp1 = new Bitmap(FDManRSourcePath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(FDManRImagePath, ImageFormat.Jpeg);
                                            cdmPath = FDManRImagePath;
                                        }
                                    }
                                    else
                                    {
                                        FDManRImagePath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "FDManR-out");
                                        using (Bitmap bmp1 = new Bitmap(FDManRSourcePath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(FDManRImagePath, ImageFormat.Jpeg);
                                            cdmPath = FDManRImagePath;
                                        }
                                    }
                                }
                                else
                                {
                                    if (!FDManRUpPath.Contains("Image"))
                                    {
                                        FDManRImagePath = FDManRUpPath.Replace(".Jpeg", "-out.Jpeg");
                                        using (Bitmap bmp1 = new Bitmap(FDManRUpPath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(FDManRImagePath, ImageFormat.Jpeg);
                                            cdmPath = FDManRImagePath;
                                        }
                                    }
                                    else
                                    {
                                        FDManRImagePath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "FDManR-out");

                                        using (Bitmap bmp1 = new Bitmap(FDManRUpPath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(FDManRImagePath, ImageFormat.Jpeg);
                                            cdmPath = FDManRImagePath;
                                        }
                                    }
                                }

                                // History feline deciduous left mandible: FinalFDManL first,
                                // FDManL otherwise. The crop's path goes into cdlPath.
                                string FDManLUpPath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "FDManL");
                                string FDManLSourcePath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "FinalFDManL");
                                string FDManLImagePath = "";
                                if (File.Exists(FDManLSourcePath))
                                {
                                    if (!FDManLSourcePath.Contains("Image"))
                                    {
                                        FDManLImagePath = FDManLSourcePath.Replace(".Jpeg", "-out.Jpeg");
                                        using (Bitmap bmp1 = new Bitmap(FDManLSourcePath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(FDManLImagePath, ImageFormat.Jpeg);
                                            cdlPath = FDManLImagePath;
                                        }
                                    }
                                    else
                                    {
                                        FDManLImagePath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "FDManL-out");
                                        using (Bitmap bmp1 = new Bitmap(FDManLSourcePath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(FDManLImagePath, ImageFormat.Jpeg);
                                            cdlPath = FDManLImagePath;
                                        }

                                    }
                                }
                                else
                                {
                                    if (!FDManLUpPath.Contains("Image"))
                                    {
                                        FDManLImagePath = FDManLUpPath.Replace(".Jpeg", "-out.Jpeg");
                                        using (Bitmap bmp1 = new Bitmap(FDManLUpPath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(FDManLImagePath, ImageFormat.Jpeg);
                                            cdlPath = FDManLImagePath;
                                        }

                                    }
                                    else
                                    {
                                        FDManLImagePath = CommonResource.ImagePathForDentalChart(dentalChartDetails.PatientID.ToString(), ChartID, "FDManL-out");

                                        using (Bitmap bmp1 = new Bitmap(FDManLUpPath))
                                        {
                                            Bitmap newBitmap = CropWhiteSpace(bmp1);
                                            newBitmap.Save(FDManLImagePath, ImageFormat.Jpeg);
                                            cdlPath = FDManLImagePath;
                                        }
                                    }
                                }


                                // Feline deciduous history parameters, with Notes in slot 6 and
                                // the DentalChartFelineDeciduousReport.rdlc template.
                                chartReportPara[0] = new ReportParameter("chartName", "Feline Dental Chart");
                                chartReportPara[2] = new ReportParameter("pRightMaxila", "file:///" + crPath);
                                chartReportPara[3] = new ReportParameter("pLeftMaxila", "file:///" + clPath);
                                chartReportPara[4] = new ReportParameter("pRightMandible", "file:///" + cdmPath);
                                chartReportPara[5] = new ReportParameter("pLeftMandible", "file:///" + cdlPath);
                                chartReportPara[6] = new ReportParameter("Notes", notes);
                                allChartCompleteFilePath = Path.Combine(currentUser.BasePath, "System\\Reports\\DentalChartFelineDeciduousReport.rdlc");
                            }                            
                        }
                        
                        // The same two wildcard patterns mark earlier per-patient copies in
                        // System\Reports for deletion before the history copy is made.
                        finalCopyFilePath = Path.Combine(currentUser.BasePath, "System\\Reports\\" + uploadfilename);
                        deleteReportPath = Path.Combine(currentUser.BasePath, "System\\Reports\\");
                        deleteFilePath.Add("*Chart for *.rdlc");
                        deleteFilePath.Add("*Annotated Client Education for *.rdlc");
                    }
                    else
                    {
                        // History summary: as in the other branch, only the species changes the
                        // title, and both dentition branches set the same text.
                        if (SpeciesID == 1)
                        {
                            if (dentalChartDetails.DentitionID == (int)DentitionType.Permanent)
                            {
                                buttonClickChartReportPara[0] = new ReportParameter("chartName", "Canine Dental Summary Chart");
                            }
                            else
                            {
                                buttonClickChartReportPara[0] = new ReportParameter("chartName", "Canine Dental Summary Chart");
                            }
                        }
                        else if (dentalChartDetails.DentitionID == (int)DentitionType.Permanent)
                        {
                            buttonClickChartReportPara[0] = new ReportParameter("chartName", "Feline Dental Summary Chart");
                        }
                        else
                        {
                            buttonClickChartReportPara[0] = new ReportParameter("chartName", "Feline Dental Summary Chart");
                        }                        
                        // Summary slots 1 to 5 come from history values: date with fallback,
                        // history notes, header, patient code and veterinarian.
                        buttonClickChartReportPara[1] = new ReportParameter("DateFormate", DateFormate1);
                        buttonClickChartReportPara[2] = new ReportParameter("Notes", notes);
                        buttonClickChartReportPara[3] = new ReportParameter("ClientSirName", historyclientHeader);
                        buttonClickChartReportPara[4] = new ReportParameter("PatientID", Patientid1);
                        buttonClickChartReportPara[5] = new ReportParameter("Veterinarian", Veterinarian1);
                        // The summary file name uses the cleaned history names and dashed date,
                        // and matches "*Chart for *.rdlc" for later cleanup.
                        uploadfilename = "Dental Summary Chart for " + patientname1.Replace(".", "") + " " + clientname1.Replace(".", "") + " " + historyDate.ToString(historyDateFormat) + ".rdlc";
                        allChartCompleteFilePath = Path.Combine(currentUser.BasePath, "System\\Reports\\DentalSummaryChartReport.rdlc");
                        finalCopyFilePath = Path.Combine(currentUser.BasePath, "System\\Reports\\" + uploadfilename);
                        deleteReportPath = Path.Combine(currentUser.BasePath, "System\\Reports\\");
                        deleteFilePath.Add("*Chart for *.rdlc");
                        deleteFilePath.Add("*Annotated Client Education for *.rdlc");
                    }
                    
                    // Files matching either pattern are gathered, made writable by resetting
                    // attributes, and deleted before the template copy.
                    var deleteFile = new List<string>();
                    foreach (string item in deleteFilePath)
                    {
                        deleteFile.AddRange(Directory.GetFiles(deleteReportPath, item).ToList());                        
                    }
                    foreach (string item in deleteFile)
                    {
                        File.SetAttributes(item, FileAttributes.Normal);
                        File.Delete(item);
                    }
                    // The template is copied with overwrite to the per-patient name, and the
                    // viewer loads that copy rather than the template.
                    File.Copy(allChartCompleteFilePath, finalCopyFilePath, true);
                    reportViewer.LocalReport.ReportPath = finalCopyFilePath;
                    // The six sources bind the history tables under the same dataset names the
                    // report expects, and are appended to the viewer's collection.
                    ReportDataSource dsChart = new ReportDataSource("Dental_Chart", dsHistory.Tables["Dental_Chart"]);
                    ReportDataSource dsPalppd = new ReportDataSource("Dental_Chart_PALPPD_Detail", dsHistory.Tables["Dental_Chart_PALPPD_Detail"]);
                    ReportDataSource dsOtherGrid = new ReportDataSource("Dental_Chart_Other_Detail", dsHistory.Tables["Dental_Chart_Other_Detail"]);
                    ReportDataSource dsDiagnosis = new ReportDataSource("Dental_Chart_Diagnosis_Desc", dsHistory.Tables["Dental_Chart_Diagnosis_Desc"]);
                    ReportDataSource dsProcedure = new ReportDataSource("Dental_Chart_Procedure_Desc", dsHistory.Tables["Dental_Chart_Procedure_Desc"]);
                    ReportDataSource dsToothHeader = new ReportDataSource("Dental_Chart_Tooth_Header", dsHistory.Tables["Dental_Chart_Tooth_Header"]);

                    reportViewer.LocalReport.EnableExternalImages = true;
                    reportViewer.LocalReport.DataSources.Add(dsChart);
                    reportViewer.LocalReport.DataSources.Add(dsPalppd);
                    reportViewer.LocalReport.DataSources.Add(dsOtherGrid);
                    reportViewer.LocalReport.DataSources.Add(dsDiagnosis);
                    reportViewer.LocalReport.DataSources.Add(dsProcedure);
                    reportViewer.LocalReport.DataSources.Add(dsToothHeader);

                    // As in the other branch, SpeciesID 0 skips parameters, and PageName picks
                    // which array is set.
                    if (SpeciesID != 0)
                    {
                        if (pageName.ToString() == "DentalChart")
                        {
                            (reportViewer.LocalReport as Report).SetParameters(chartReportPara);
                            (reportViewer.LocalReport as Report).Refresh();
                        }
                        else
                        {
                            (reportViewer.LocalReport as Report).SetParameters(buttonClickChartReportPara);
                            (reportViewer.LocalReport as Report).Refresh();
                        }
                        
                    }
                    // Renders the history report once path, data and parameters are in place; it
                    // runs only for a non-empty history id.
                    reportViewer.RefreshReport();

                }
            }


        }

    }
}
