/*
 * Builds the printable dental chart for one chart id and sends it to the server. The chart and its
 * report tables are fetched, the four jaw-quadrant drawings are cropped into new JPEG files, and a
 * local report template is filled and rendered to a PDF in the user's Temp folder. That PDF is
 * uploaded as a patient report. When asked, it is also recorded in the audit log, and when that
 * entry is created a second copy is uploaded against it. The same ReportViewer is then pointed at
 * a summary template and rendered again, as a Word file when IsProduction is set and as a PDF
 * otherwise, and uploaded with its own audit entry. Templates are copied under patient-specific
 * names into System\Reports after earlier copies matching the same pattern are deleted, so the
 * steps must run in this order, with the occlusal export last. State shared with the rest of the
 * class includes currentUser, IsProduction, pAuditLogID and the UserSetting and PracticeID entries
 * of App.Current.Properties.
 */
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Chart;
using EVVETIA.Objects.Proxies.Common;
using EVVETIA.Objects.Proxies.Common.Files;
using EVVETIA.Objects.Proxies.Charts;
using EVVETIA.Win.ViewModels.Common;
using Microsoft.Reporting.WinForms;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Dynamic;
using System.IO;
using System.Linq;

namespace EVVETIA.Win.Classes
{
    public static partial class ExportChart
    {
        /// <summary>
        /// Generate PDF Dental Chart
        /// </summary>
        public static void DentalChartPdfExport(Guid chartId, string notes, ActionType pActionType, DateTime? pCreationDate = null, bool IsAuditLogEntry = true)
        {

            // The rendered PDF and Word files and the first occlusal image lookup all use
            // BasePath\Temp, so the folder is created before anything is written there.
            // CreateDirectory also creates any missing parent folders on the way.
            var SourcePath = currentUser.BasePath + @"\Temp\";
            if (!Directory.Exists(SourcePath))
            {
                Directory.CreateDirectory(SourcePath);
            }
            // These are declared before the chart-id check, so they exist even when chartId is
            // empty. In that case none of them is filled and the method ends after this setup.
            string dentalPiandCIValue = string.Empty;
            string clientIdForLastName = "";
            string PatientNameForFile = "";
            string dentalPIValue = string.Empty;
            string dentalCIValue = string.Empty;


            // The header text goes to the main report as the HeaderText parameter: "PPD/GR/E" when
            // IsDentalChartSettings is true, "PAL/PPD" otherwise. The UserSetting entry must be
            // present in App.Current.Properties, because the as-cast yields null otherwise and the
            // property access then throws.
            string Header = "";
            if (((App.Current.Properties["UserSetting"] as Objects.Models.Admin.UserSetting)).IsDentalChartSettings)
            {
                Header = "PPD/GR/E";
            }
            else
            {
                Header = "PAL/PPD";
            }

            // speciesId is read from the first Dental_Chart row. A value of 1 selects the canine
            // images and templates, every other value the feline ones, and 0 also stops the main
            // report parameters from being set.
            int speciesId;
            string imageLeftMaxila = string.Empty;
            string imageRightMaxila = string.Empty;
            string imageLeftMandible = string.Empty;
            string imageRightMandible = string.Empty;

            // Blank or null notes become a single space, so the Notes parameter and the Note
            // column never get an empty string. A note stored on the chart itself replaces this
            // value further down.
            if (string.IsNullOrEmpty(notes))
                notes = " ";

            #region GetPatientDentalChartData
            // Everything from here on runs only for a non-empty chart id, including the uploads,
            // audit entries and the occlusal export. With Guid.Empty the call does nothing beyond
            // the Temp folder check.
            if (chartId != Guid.Empty)
            {
                Objects.Models.Chart.DentalChart obj = new Objects.Models.Chart.DentalChart();

                // The request data is an ExpandoObject with a single id member set to the chart
                // id. It is passed to GetJsonAsync together with the dental-chart route.
                dynamic expObj = new ExpandoObject();
                expObj.id = chartId;

                // obj must come back non-null. Later steps read its PatientID, DentitionID,
                // ClientID, VetID, NoteID and name fields without further checks.
                obj = APIHelper<DentalChart>.GetJsonAsync(Objects.Constants.ServiceRouteData.App.Chart.GET_DENTAL_CHART_BY_ID, Objects.Constants.SourceIdenfifier.WPF, expObj);

                var clientName = obj.ClientName;
                string patientName = obj.PatientName;
                string dentalChartId = chartId.ToString();
                // The chart's stored note text wins over the notes argument only when NotesDetail
                // exists and its Notes text is non-empty.
                if (obj.NotesDetail != null && !string.IsNullOrEmpty(obj.NotesDetail.Notes))
                    notes = obj.NotesDetail.Notes;
                string clientLastName = obj.ClientLastName;
                // The patient name and client last name are cleaned with RemoveSpecialChars
                // because both go into the template copy and output file names below. Dots are
                // stripped separately where those names are built.
                PatientNameForFile = CommonResource.RemoveSpecialChars(patientName);
                clientIdForLastName = CommonResource.RemoveSpecialChars(obj.ClientLastName);

                // The chart's linked note is loaded so its attached files can be downloaded before
                // rendering. noteObj must be non-null, since FileDetails is read from it straight
                // away.
                var noteObj = new Objects.Models.Patient.NotesModel();
                noteObj = CommonResource.GetNoteById(obj.NoteID);

                if (noteObj.FileDetails != null)
                {
                    // The download runs only when the note has a file list with at least one
                    // entry. The files are fetched by id under the DentalChart note type, the
                    // patient id and the chart id.
                    var fileids = noteObj.FileDetails.Select(l => l.ID).ToList();
                    if (fileids.Count > 0)
                        CommonResource.DownloadFiles(fileids, Objects.Constants.NoteType.DentalChart.ToString(), obj.PatientID.ToString(), dentalChartId.ToString(), false);
                }
                // DentalChart(chartId) supplies the data set for the report. Its table names must
                // match the data set names declared in the templates, because the ReportDataSource
                // objects below are built with the same names.
                DataSet responseDataset = new DataSet();
                responseDataset = DentalChart(chartId);

                // Rows[0] must exist, so a chart with no Dental_Chart row throws here. SpeciesID
                // is converted through its string form: a DBNull gives an empty string, and
                // Convert.ToInt32 then throws a FormatException.
                speciesId = Convert.ToInt32(responseDataset.Tables["Dental_Chart"].Rows[0]["SpeciesID"].ToString());

                #region Set PDF Custom settings
                // customSettings is the same UserSetting object that is read again by name further
                // on. Here it drives the per-index Flag values.
                var customSettings = ((App.Current.Properties["UserSetting"] as Objects.Models.Admin.UserSetting));
                var otherDetails = responseDataset.Tables["Dental_Chart_Other_Detail"];
                // The bundled System\Logo-with-trademark.jpg is the default logo. When the user
                // setting names a practice logo, one of two paths replaces the default.
                string logoPath = Path.Combine(currentUser.BasePath, "System", "Logo-with-trademark.jpg");
                if (((App.Current.Properties["UserSetting"] as Objects.Models.Admin.UserSetting)).PracticeLogoFilePath != null)
                {
                    // The existence test uses currentUser.PracticeLogoFilePath under BasePath.
                    // When it passes, the path taken is the setting's PracticeLogoFilePath under
                    // BasePath.
                    if (currentUser.PracticeLogoFilePath != null && File.Exists(Path.Combine(currentUser.BasePath, currentUser.PracticeLogoFilePath)))
                    {
                        logoPath = Path.Combine(currentUser.BasePath, ((App.Current.Properties["UserSetting"] as Objects.Models.Admin.UserSetting)).PracticeLogoFilePath);
                    }
                    else
                    {
                        // Otherwise only the file name of currentUser.PracticeLogoFilePath is kept
                        // and looked for in the BasePath\<PracticeID> folder. This branch does not
                        // check that the file exists.
                        logoPath = Path.Combine(currentUser.BasePath, currentUser.CurrentUser.PracticeID.ToString(), System.IO.Path.GetFileName(currentUser.PracticeLogoFilePath));
                    }
                }
                // The occlusal image is Temp\Occlusal.Jpeg when that file exists. Otherwise it is
                // taken from the chart's own folder,
                // BasePath\<PracticeID>\<PatientID>\<ChartType.DentalChart>\<chartId>. The chosen
                // path is written into every Dental_Chart row as ChartImagePath.
                var imagePath = "";
                imagePath = currentUser.BasePath + @"\Temp\" + "Occlusal.Jpeg";

                if (!System.IO.File.Exists(imagePath))
                {
                    imagePath = currentUser.BasePath + @"\" + currentUser.CurrentUser.PracticeID + @"\" + obj.PatientID + @"\" + Objects.Constants.ChartType.DentalChart + @"\" + chartId + @"\Occlusal.Jpeg";
                }
                // Flag lets the template show or hide each index row according to the user's
                // choices. DataTable.Columns.Add throws if the table already has a Flag column.
                otherDetails.Columns.Add("Flag", typeof(bool));
                foreach (DataRow chartDetailsRow in otherDetails.Rows)
                {
                    // FE, Mobility, GI and PD rows copy their matching boolean setting. Any other
                    // field code falls to the default and is always flagged true, so it stays
                    // visible.
                    switch (chartDetailsRow["FieldCode"].ToString())
                    {
                        case "FE":
                            chartDetailsRow["Flag"] = customSettings.IsFESelected;
                            break;
                        case "Mobility":
                            chartDetailsRow["Flag"] =  customSettings.IsMobilitySelected;
                            break;
                        case "GI":
                            chartDetailsRow["Flag"] = customSettings.IsGISelected;
                            break;
                        case "PD":
                            chartDetailsRow["Flag"] = customSettings.IsPDSelected;
                            break;
                        default:
                            chartDetailsRow["Flag"] = true;
                            break;

                    }
                }
                // Three columns are added so that per-chart values reach the template through the
                // Dental_Chart rows: the plaque and calculus index setting, the logo path and the
                // occlusal image path. Each must not already exist in the table, for the same
                // reason as Flag.
                var chartTable = responseDataset.Tables["Dental_Chart"];
                chartTable.Columns.Add("IsPICode", typeof(bool));
                chartTable.Columns.Add("LogoPath", typeof(string));
                chartTable.Columns.Add("ChartImagePath", typeof(string));

                // Every row gets the same three values and the resolved notes. Note must already
                // be a column of the table, or the assignment throws.
                foreach (DataRow chartDetailsRow in chartTable.Rows)
                {
                    chartDetailsRow["IsPICode"] = (App.Current.Properties["UserSetting"] as Objects.Models.Admin.UserSetting).IsPlaqueandCalculusIndex;
                    chartDetailsRow["LogoPath"] = logoPath;
                    chartDetailsRow["ChartImagePath"] = imagePath;
                    chartDetailsRow["Note"] = notes;
                }
                #endregion

                // dateFormat is the user's date pattern. It formats the chart date for the report,
                // and a dashed copy of it is used for file names.
                var dateFormat = (App.Current.Properties["UserSetting"] as Objects.Models.Admin.UserSetting).DateFormat;
                // The chart date is parsed from the first row's Date value with ParseRdrDateTime.
                // It feeds both reports, the file names and the audit entries.
                DateTime chartDate = CommonResource.ParseRdrDateTime(responseDataset.Tables["Dental_Chart"].Rows[0]["Date"].ToString());
                string dateForUi = chartDate.ToString(dateFormat);
                // In a .NET custom format a "/" stands for the date separator, which cannot appear
                // in a Windows file name. Replacing it with "-" gives literal dashes, so
                // "MM/dd/yyyy" becomes "MM-dd-yyyy" for every file name built below.
                dateFormat = dateFormat.Replace("/", "-");

                // This joins the patient name with the client last name. A null part is dropped,
                // and the separating space is added only when the last name is present. The result
                // feeds the ClientSirName parameter of both reports.
                string clientNameForUi = (patientName == null ? "" : patientName) + (clientLastName == null ? "" : " " + clientLastName);
                // The date, patient code and vet name fall back to a single space when empty, so
                // neither report gets an empty value for them. dateFormateIs feeds only the
                // summary report, while the main report receives dateForUi as it is.
                string dateFormateIs = dateForUi;
                if (string.IsNullOrEmpty(dateFormateIs))
                    dateFormateIs = " ";

                string pPatientId = responseDataset.Tables["Dental_Chart"].Rows[0]["PatientCode"].ToString();
                if (string.IsNullOrEmpty(pPatientId))
                    pPatientId = " ";

                string pPatientVeterinarian = responseDataset.Tables["Dental_Chart"].Rows[0]["VetName"].ToString();
                if (string.IsNullOrEmpty(pPatientVeterinarian))
                    pPatientVeterinarian = " ";

                var pageName = App.Current.Properties["PageName"];

                // The plaque text collapses to one number when PICode and CICode match. For
                // example, PICode 1 and CICode 1 give "PI:1/3", while PICode 1 and CICode 2 give
                // "PI:1-2/3". The values are compared as strings, so a DBNull and an empty string
                // count as equal.
                if (responseDataset.Tables["Dental_Chart"].Rows[0]["CICode"].ToString() == responseDataset.Tables["Dental_Chart"].Rows[0]["PICode"].ToString())
                {
                    dentalPIValue = "PI:" + responseDataset.Tables["Dental_Chart"].Rows[0]["CICode"].ToString() + "/3";
                }
                else
                {
                    dentalPIValue = "PI:" + responseDataset.Tables["Dental_Chart"].Rows[0]["PICode"].ToString() + "-" + responseDataset.Tables["Dental_Chart"].Rows[0]["CICode"].ToString() + "/3";
                }

                // The calculus text is built the same way from PICode2 and CICode2 with a "CI:"
                // prefix. PICode2 2 and CICode2 2 give "CI:2/3", so together with the example
                // above the joined value is "PI:1-2/3  CI:2/3".
                if (responseDataset.Tables["Dental_Chart"].Rows[0]["CICode2"].ToString() == responseDataset.Tables["Dental_Chart"].Rows[0]["PICode2"].ToString())
                {
                    dentalCIValue = "CI:" + responseDataset.Tables["Dental_Chart"].Rows[0]["CICode2"].ToString() + "/3";
                }
                else
                {
                    dentalCIValue = "CI:" + responseDataset.Tables["Dental_Chart"].Rows[0]["PICode2"].ToString() + "-" + responseDataset.Tables["Dental_Chart"].Rows[0]["CICode2"].ToString() + "/3";
                }

                dentalPiandCIValue = dentalPIValue + "  " + dentalCIValue;

                string chartPath1 = "";
                string reportPath = "";
                string tempPath = "";
                string reportPath_ToDelete = "";
                // parms holds the twelve main-report parameters by fixed slot. Slots 1 and 7 to 11
                // are set right here, and slots 0 and 2 to 6 are set by whichever species and
                // dentition branch runs below.
                ReportParameter[] parms = new ReportParameter[12];

                // parms1 holds the six summary-report parameters. It is filled only after the main
                // PDF has been uploaded.
                ReportParameter[] parms1 = new ReportParameter[6];

                parms[1] = new ReportParameter("DateFormate", dateForUi);
                parms[7] = new ReportParameter("PiandCIValue", dentalPiandCIValue);
                parms[8] = new ReportParameter("HeaderText", Header);
                parms[9] = new ReportParameter("ClientSirName", clientNameForUi);
                parms[10] = new ReportParameter("PatientID", pPatientId);
                parms[11] = new ReportParameter("Veterinarian", pPatientVeterinarian);

                // chartPath1 is the name of the per-chart template copy, "Dental Chart for
                // <patient> <last name> <date>.rdlc", with dots removed from both names and the
                // dashed date format applied. The rendered PDF reuses the same pattern with a .pdf
                // extension.
                chartPath1 = "Dental Chart for " + PatientNameForFile.Replace(".", "") + " " + clientIdForLastName.Replace(".", "") + " " + chartDate.ToString(dateFormat) + ".rdlc";

                // Four branches follow, chosen by species and dentition. Each handles the same
                // four quadrants in the same way but with its own image-code prefix (CP, CD, FP or
                // FD) and its own template file.
                if (speciesId == 1)
                {
                    // Canine with Permanent dentition: the image codes are CPMaxR, CPMaxL, CPManR
                    // and CPManL, and the template is DentalChartReport.rdlc.
                    if (obj.DentitionID == (int)DentitionType.Permanent)
                    {
                        #region Upper Right Canine Chart
                        // ImagePathForDentalChart gives one path for the plain drawing and one for
                        // its "Final" variant. The Final file is used when it exists on disk,
                        // otherwise the plain drawing. new Bitmap throws if the chosen file is
                        // missing, so a quadrant without a Final image needs its plain drawing
                        // present.
                        var originalImage1 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "CPMaxR");
                        var finalImage1 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "FinalCPMaxR");

                        // destinationfile names the cropped output. When the source path does not
                        // contain "Image", ".Jpeg" is replaced in the path, so a source ending in
                        // X.Jpeg is saved as X-out.Jpeg. Contains and Replace are case-sensitive,
                        // so other spellings of the extension are left as they are.
                        string destinationfile = "";
                        if (File.Exists(finalImage1))
                        {
                            if (!finalImage1.Contains("Image"))
                            {
                                destinationfile = finalImage1.Replace(".Jpeg", "-out.Jpeg");
                                // The source Bitmap is disposed after the save, which releases
                                // GDI+'s lock on the source file. CropWhiteSpace's cropped result
                                // is what gets written as JPEG.
                                using (Bitmap image = new Bitmap(finalImage1))
                                {
                                    CropWhiteSpace(image).Save(destinationfile, ImageFormat.Jpeg);
                                    // The quadrant path is assigned only after Save returns. If
                                    // cropping or saving fails, the exception leaves the method
                                    // before any template is copied.
                                    imageRightMaxila = destinationfile;
                                }
                            }
                            else
                            {
                                // When the source path contains "Image", the output path comes
                                // from ImagePathForDentalChart with the "CPMaxR-out" code instead
                                // of a string replace. The input is still the Final image.
                                destinationfile = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "CPMaxR-out");
                                using (Bitmap image = new Bitmap(finalImage1))
                                {
                                    CropWhiteSpace(image).Save(destinationfile, ImageFormat.Jpeg);
                                    imageRightMaxila = destinationfile;
                                }
                            }
                        }
                        else
                        {
                            // No Final image exists on disk, so the plain CPMaxR drawing is
                            // cropped instead. The output is named in the same two ways as above.
                            if (!originalImage1.Contains("Image"))
                            {
                                destinationfile = originalImage1.Replace(".Jpeg", "-out.Jpeg");
                                using (Bitmap image = new Bitmap(originalImage1))
                                {
                                    CropWhiteSpace(image).Save(destinationfile, ImageFormat.Jpeg);
                                    imageRightMaxila = destinationfile;
                                }
                            }
                            else
                            {
                                // Here too the "-out" code decides the output path when the plain
                                // drawing's path contains "Image".
                                destinationfile = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "CPMaxR-out");
                                using (Bitmap image = new Bitmap(originalImage1))
                                {
                                    CropWhiteSpace(image).Save(destinationfile, ImageFormat.Jpeg);
                                    imageRightMaxila = destinationfile;
                                }
                            }
                        }
                        #endregion

                        #region Upper Left Canine Chart
                        // The upper-left quadrant repeats the same steps with CPMaxL and
                        // FinalCPMaxL, and its output goes to imageLeftMaxila.
                        var originalImage2 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "CPMaxL");

                        var finalImage2 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "FinalCPMaxL");
                        string destinationfile2 = "";

                        // Final image first, plain drawing as the fallback, exactly as for the
                        // right upper quadrant.
                        if (File.Exists(finalImage2))
                        {
                            if (!finalImage2.Contains("Image"))
                            {
                                destinationfile2 = finalImage2.Replace(".Jpeg", "-out.Jpeg");
                                using (Bitmap image = new Bitmap(finalImage2))
                                {
                                    CropWhiteSpace(image).Save(destinationfile2, ImageFormat.Jpeg);
                                    imageLeftMaxila = destinationfile2;
                                }
                            }
                            else
                            {
                                // The "Image" case asks for the "CPMaxL-out" path rather than
                                // replacing the extension.
                                destinationfile2 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "CPMaxL-out");
                                using (Bitmap image = new Bitmap(finalImage2))
                                {
                                    CropWhiteSpace(image).Save(destinationfile2, ImageFormat.Jpeg);
                                    imageLeftMaxila = destinationfile2;
                                }
                            }
                        }
                        else
                        {
                            if (!originalImage2.Contains("Image"))
                            {
                                destinationfile2 = originalImage2.Replace(".Jpeg", "-out.Jpeg");
                                using (Bitmap image = new Bitmap(originalImage2))
                                {
                                    CropWhiteSpace(image).Save(destinationfile2, ImageFormat.Jpeg);
                                    imageLeftMaxila = destinationfile2;
                                }
                            }
                            else
                            {
                                destinationfile2 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "CPMaxL-out");
                                using (Bitmap image = new Bitmap(originalImage2))
                                {
                                    CropWhiteSpace(image).Save(destinationfile2, ImageFormat.Jpeg);
                                    imageLeftMaxila = destinationfile2;
                                }
                            }
                        }
                        #endregion

                        #region Lower right canine chart
                        // The lower-right quadrant uses CPManR and FinalCPManR, and its cropped
                        // output becomes imageRightMandible.
                        var originalImage3 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "CPManR");
                        var finalImage3 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "FinalCPManR");
                        string destinationfile3 = "";

                        if (File.Exists(finalImage3))
                        {
                            if (!finalImage3.Contains("Image"))
                            {
                                destinationfile3 = finalImage3.Replace(".Jpeg", "-out.Jpeg");
                                using (Bitmap image = new Bitmap(finalImage3))
                                {
                                    CropWhiteSpace(image).Save(destinationfile3, ImageFormat.Jpeg);
                                    imageRightMandible = destinationfile3;
                                }
                            }
                            else
                            {
                                // The output for the "Image" case comes from the "CPManR-out"
                                // code.
                                destinationfile3 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "CPManR-out");
                                using (Bitmap image = new Bitmap(finalImage3))
                                {
                                    CropWhiteSpace(image).Save(destinationfile3, ImageFormat.Jpeg);
                                    imageRightMandible = destinationfile3;
                                }
                            }
                        }
                        else
                        {
                            if (!originalImage3.Contains("Image"))
                            {
                                destinationfile3 = originalImage3.Replace(".Jpeg", "-out.Jpeg");
                                using (Bitmap image = new Bitmap(originalImage3))
                                {
                                    CropWhiteSpace(image).Save(destinationfile3, ImageFormat.Jpeg);
                                    imageRightMandible = destinationfile3;
                                }
                            }
                            else
                            {
                                destinationfile3 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "CPManR-out");
                                using (Bitmap image = new Bitmap(originalImage3))
                                {
                                    CropWhiteSpace(image).Save(destinationfile3, ImageFormat.Jpeg);
                                    imageRightMandible = destinationfile3;
                                }
                            }
                        }
                        #endregion

                        #region Lower left canine chart
                        // The lower-left quadrant uses CPManL and FinalCPManL and fills
                        // imageLeftMandible. Once it is done, all four quadrant paths are set.
                        var originalImage4 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "CPManL");
                        var finalImage4 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "FinalCPManL");
                        string destinationfile4 = "";

                        if (File.Exists(finalImage4))
                        {
                            if (!finalImage4.Contains("Image"))
                            {
                                destinationfile4 = finalImage4.Replace(".Jpeg", "-out.Jpeg");
                                using (Bitmap image = new Bitmap(finalImage4))
                                {
                                    CropWhiteSpace(image).Save(destinationfile4, ImageFormat.Jpeg);
                                    imageLeftMandible = destinationfile4;
                                }
                            }
                            else
                            {
                                // The output for the "Image" case comes from the "CPManL-out"
                                // code.
                                destinationfile4 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "CPManL-out");
                                using (Bitmap image = new Bitmap(finalImage4))
                                {
                                    CropWhiteSpace(image).Save(destinationfile4, ImageFormat.Jpeg);
                                    imageLeftMandible = destinationfile4;
                                }
                            }
                        }
                        else
                        {
                            if (!originalImage4.Contains("Image"))
                            {
                                destinationfile4 = originalImage4.Replace(".Jpeg", "-out.Jpeg");
                                using (Bitmap image = new Bitmap(originalImage4))
                                {
                                    CropWhiteSpace(image).Save(destinationfile4, ImageFormat.Jpeg);
                                    imageLeftMandible = destinationfile4;
                                }
                            }
                            else
                            {
                                destinationfile4 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "CPManL-out");
                                using (Bitmap image = new Bitmap(originalImage4))
                                {
                                    CropWhiteSpace(image).Save(destinationfile4, ImageFormat.Jpeg);
                                    imageLeftMandible = destinationfile4;
                                }
                            }
                        }
                        #endregion
                        parms[0] = new ReportParameter("chartName", "Canine Dental Chart");
                        parms[2] = new ReportParameter("pRightMaxila", "file:///" + imageRightMaxila);
                        parms[3] = new ReportParameter("pLeftMaxila", "file:///" + imageLeftMaxila);
                        parms[4] = new ReportParameter("pRightMandible", "file:///" + imageRightMandible);
                        parms[5] = new ReportParameter("pLeftMandible", "file:///" + imageLeftMandible);
                        // Slot 6 passes the notes as a parameter as well, even though the same
                        // text was already written into each row's Note column.
                        parms[6] = new ReportParameter("Notes", notes);

                        // The canine permanent template is never changed here. It is copied to the
                        // chart-specific name below, and that copy is what the viewer loads.
                        tempPath = Path.Combine(currentUser.BasePath, @"System\Reports\DentalChartReport.rdlc");
                    }
                    else
                    {
                        #region UpperRightCanine

                        // Canine with any dentition other than Permanent: the same quadrant steps
                        // with the CD codes (CDMaxR, CDMaxL, CDManR, CDManL) and the
                        // DentalChartCanineDeciduousReport template.
                        var originalImage1 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "CDMaxR");
                        var finalImage1 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "FinalCDMaxR");
                        string destinationfile = "";

                        if (File.Exists(finalImage1))
                        {
                            if (!finalImage1.Contains("Image"))
                            {
                                destinationfile = finalImage1.Replace(".Jpeg", "-out.Jpeg");
                                using (Bitmap image = new Bitmap(finalImage1))
                                {
                                    CropWhiteSpace(image).Save(destinationfile, ImageFormat.Jpeg);
                                    imageRightMaxila = destinationfile;
                                }
                            }
                            else
                            {
                                // The "Image" case takes its output path from "CDMaxR-out".
                                destinationfile = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "CDMaxR-out");
                                using (Bitmap image = new Bitmap(finalImage1))
                                {
                                    CropWhiteSpace(image).Save(destinationfile, ImageFormat.Jpeg);
                                    imageRightMaxila = destinationfile;
                                }
                            }
                        }
                        else
                        {
                            if (!originalImage1.Contains("Image"))
                            {
                                destinationfile = originalImage1.Replace(".Jpeg", "-out.Jpeg");
                                using (Bitmap image = new Bitmap(originalImage1))
                                {
                                    CropWhiteSpace(image).Save(destinationfile, ImageFormat.Jpeg);
                                    imageRightMaxila = destinationfile;
                                }
                            }
                            else
                            {
                                destinationfile = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "CDMaxR-out");
                                using (Bitmap image = new Bitmap(originalImage1))
                                {
                                    CropWhiteSpace(image).Save(destinationfile, ImageFormat.Jpeg);
                                    imageRightMaxila = destinationfile;
                                }
                            }
                        }
                        #endregion

                        #region Upper Left Canine Chart
                        // The upper-left quadrant uses CDMaxL and FinalCDMaxL and fills
                        // imageLeftMaxila.
                        var originalImage2 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "CDMaxL");

                        var finalImage2 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "FinalCDMaxL");
                        string destinationfile2 = "";

                        if (File.Exists(finalImage2))
                        {
                            if (!finalImage2.Contains("Image"))
                            {
                                destinationfile2 = finalImage2.Replace(".Jpeg", "-out.Jpeg");
                                using (Bitmap image = new Bitmap(finalImage2))
                                {
                                    CropWhiteSpace(image).Save(destinationfile2, ImageFormat.Jpeg);
                                    imageLeftMaxila = destinationfile2;
                                }
                            }
                            else
                            {
                                destinationfile2 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "CDMaxL-out");
                                using (Bitmap image = new Bitmap(finalImage2))
                                {
                                    CropWhiteSpace(image).Save(destinationfile2, ImageFormat.Jpeg);
                                    imageLeftMaxila = destinationfile2;
                                }
                            }
                        }
                        else
                        {
                            if (!originalImage2.Contains("Image"))
                            {
                                destinationfile2 = originalImage2.Replace(".Jpeg", "-out.Jpeg");
                                using (Bitmap image = new Bitmap(originalImage2))
                                {
                                    CropWhiteSpace(image).Save(destinationfile2, ImageFormat.Jpeg);
                                    imageLeftMaxila = destinationfile2;
                                }
                            }
                            else
                            {
                                destinationfile2 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "CDMaxL-out");
                                using (Bitmap image = new Bitmap(originalImage2))
                                {
                                    CropWhiteSpace(image).Save(destinationfile2, ImageFormat.Jpeg);
                                    imageLeftMaxila = destinationfile2;
                                }
                            }
                        }
                        #endregion

                        #region Lower right canine chart
                        // The lower-right quadrant uses CDManR and FinalCDManR and fills
                        // imageRightMandible.
                        var originalImage3 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "CDManR");
                        var finalImage3 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "FinalCDManR");
                        string destinationfile3 = "";

                        if (File.Exists(finalImage3))
                        {
                            if (!finalImage3.Contains("Image"))
                            {
                                destinationfile3 = finalImage3.Replace(".Jpeg", "-out.Jpeg");
                                using (Bitmap image = new Bitmap(finalImage3))
                                {
                                    CropWhiteSpace(image).Save(destinationfile3, ImageFormat.Jpeg);
                                    imageRightMandible = destinationfile3;
                                }
                            }
                            else
                            {
                                destinationfile3 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "CDManR-out");
                                using (Bitmap image = new Bitmap(finalImage3))
                                {
                                    CropWhiteSpace(image).Save(destinationfile3, ImageFormat.Jpeg);
                                    imageRightMandible = destinationfile3;
                                }
                            }
                        }
                        else
                        {
                            if (!originalImage3.Contains("Image"))
                            {
                                destinationfile3 = originalImage3.Replace(".Jpeg", "-out.Jpeg");
                                using (Bitmap image = new Bitmap(originalImage3))
                                {
                                    CropWhiteSpace(image).Save(destinationfile3, ImageFormat.Jpeg);
                                    imageRightMandible = destinationfile3;
                                }
                            }
                            else
                            {
                                destinationfile3 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "CDManR-out");
                                using (Bitmap image = new Bitmap(originalImage3))
                                {
                                    CropWhiteSpace(image).Save(destinationfile3, ImageFormat.Jpeg);
                                    imageRightMandible = destinationfile3;
                                }
                            }
                        }
                        #endregion

                        #region Lower left canine chart
                        // The lower-left quadrant uses CDManL and FinalCDManL and fills
                        // imageLeftMandible.
                        var originalImage4 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "CDManL");
                        var finalImage4 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "FinalCDManL");
                        string destinationfile4 = "";

                        if (File.Exists(finalImage4))
                        {
                            if (!finalImage4.Contains("Image"))
                            {
                                destinationfile4 = finalImage4.Replace(".Jpeg", "-out.Jpeg");
                                using (Bitmap image = new Bitmap(finalImage4))
                                {
                                    CropWhiteSpace(image).Save(destinationfile4, ImageFormat.Jpeg);
                                    imageLeftMandible = destinationfile4;
                                }
                            }
                            else
                            {
                                destinationfile4 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "CDManL-out");
                                using (Bitmap image = new Bitmap(finalImage4))
                                {
                                    CropWhiteSpace(image).Save(destinationfile4, ImageFormat.Jpeg);
                                    imageLeftMandible = destinationfile4;
                                }
                            }
                        }
                        else
                        {
                            if (!originalImage4.Contains("Image"))
                            {
                                destinationfile4 = originalImage4.Replace(".Jpeg", "-out.Jpeg");
                                using (Bitmap image = new Bitmap(originalImage4))
                                {
                                    CropWhiteSpace(image).Save(destinationfile4, ImageFormat.Jpeg);
                                    imageLeftMandible = destinationfile4;
                                }
                            }
                            else
                            {
                                destinationfile4 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "CDManL-out");
                                using (Bitmap image = new Bitmap(originalImage4))
                                {
                                    CropWhiteSpace(image).Save(destinationfile4, ImageFormat.Jpeg);
                                    imageLeftMandible = destinationfile4;
                                }
                            }
                        }
                        #endregion

                        // This branch sets the same parameter slots as the permanent canine
                        // branch; only the image codes and the template differ.
                        parms[0] = new ReportParameter("chartName", "Canine Dental Chart");
                        parms[2] = new ReportParameter("pRightMaxila", "file:///" + imageRightMaxila);
                        parms[3] = new ReportParameter("pLeftMaxila", "file:///" + imageLeftMaxila);
                        parms[4] = new ReportParameter("pRightMandible", "file:///" + imageRightMandible);
                        parms[5] = new ReportParameter("pLeftMandible", "file:///" + imageLeftMandible);
                        parms[6] = new ReportParameter("Notes", notes);

                        // The template for canine charts whose dentition is not Permanent.
                        tempPath = Path.Combine(currentUser.BasePath, @"System\Reports\DentalChartCanineDeciduousReport.rdlc");
                    }
                }
                else
                {
                    // Feline is reached for every speciesId other than 1, including 0. Permanent
                    // dentition uses the FP codes, and anything else uses the FD codes.
                    if (obj.DentitionID == (int)DentitionType.Permanent)
                    {
                        #region "PermanentTeethForFelineOccIndexschart"
                        #region Upper Right Final chart
                        // The feline permanent codes are FPMaxR, FPMaxL, FPManR and FPManL. The
                        // upper-right output variable here is destinationfile1.
                        var originalImage1 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "FPMaxR");
                        var finalImage1 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "FinalFPMaxR");
                        string destinationfile1 = "";

                        if (File.Exists(finalImage1))
                        {
                            if (!finalImage1.Contains("Image"))
                            {
                                destinationfile1 = finalImage1.Replace(".Jpeg", "-out.Jpeg");
                                using (Bitmap image = new Bitmap(finalImage1))
                                {
                                    CropWhiteSpace(image).Save(destinationfile1, ImageFormat.Jpeg);
                                    imageRightMaxila = destinationfile1;
                                }
                            }
                            else
                            {
                                // The "Image" case takes its output path from "FPMaxR-out".
                                destinationfile1 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "FPMaxR-out");
                                using (Bitmap image = new Bitmap(finalImage1))
                                {
                                    CropWhiteSpace(image).Save(destinationfile1, ImageFormat.Jpeg);
                                    imageRightMaxila = destinationfile1;
                                }
                            }
                        }
                        else
                        {
                            if (!originalImage1.Contains("Image"))
                            {
                                destinationfile1 = originalImage1.Replace(".Jpeg", "-out.Jpeg");
                                using (Bitmap image = new Bitmap(originalImage1))
                                {
                                    CropWhiteSpace(image).Save(destinationfile1, ImageFormat.Jpeg);
                                    imageRightMaxila = destinationfile1;
                                }
                            }
                            else
                            {
                                destinationfile1 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "FPMaxR-out");
                                using (Bitmap image = new Bitmap(originalImage1))
                                {
                                    CropWhiteSpace(image).Save(destinationfile1, ImageFormat.Jpeg);
                                    imageRightMaxila = destinationfile1;
                                }
                            }
                        }
                        #endregion

                        #region Upper Left Final Chart
                        // The upper-left quadrant uses FPMaxL and FinalFPMaxL and fills
                        // imageLeftMaxila.
                        var originalImage2 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "FPMaxL");

                        var finalImage2 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "FinalFPMaxL");
                        string destinationfile2 = "";

                        if (File.Exists(finalImage2))
                        {
                            if (!finalImage2.Contains("Image"))
                            {
                                destinationfile2 = finalImage2.Replace(".Jpeg", "-out.Jpeg");
                                using (Bitmap image = new Bitmap(finalImage2))
                                {
                                    CropWhiteSpace(image).Save(destinationfile2, ImageFormat.Jpeg);
                                    imageLeftMaxila = destinationfile2;
                                }
                            }
                            else
                            {
                                destinationfile2 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "FPMaxL-out");
                                using (Bitmap image = new Bitmap(finalImage2))
                                {
                                    CropWhiteSpace(image).Save(destinationfile2, ImageFormat.Jpeg);
                                    imageLeftMaxila = destinationfile2;
                                }
                            }
                        }
                        else
                        {
                            if (!originalImage2.Contains("Image"))
                            {
                                destinationfile2 = originalImage2.Replace(".Jpeg", "-out.Jpeg");
                                using (Bitmap image = new Bitmap(originalImage2))
                                {
                                    CropWhiteSpace(image).Save(destinationfile2, ImageFormat.Jpeg);
                                    imageLeftMaxila = destinationfile2;
                                }
                            }
                            else
                            {
                                destinationfile2 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "FPMaxL-out");
                                using (Bitmap image = new Bitmap(originalImage2))
                                {
                                    CropWhiteSpace(image).Save(destinationfile2, ImageFormat.Jpeg);
                                    imageLeftMaxila = destinationfile2;
                                }
                            }
                        }
                        #endregion

                        #region Lower right Final chart
                        // The lower-right quadrant uses FPManR and FinalFPManR and fills
                        // imageRightMandible.
                        var originalImage3 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "FPManR");
                        var finalImage3 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "FinalFPManR");
                        string destinationfile3 = "";

                        if (File.Exists(finalImage3))
                        {
                            if (!finalImage3.Contains("Image"))
                            {
                                destinationfile3 = finalImage3.Replace(".Jpeg", "-out.Jpeg");
                                using (Bitmap image = new Bitmap(finalImage3))
                                {
                                    CropWhiteSpace(image).Save(destinationfile3, ImageFormat.Jpeg);
                                    imageRightMandible = destinationfile3;
                                }
                            }
                            else
                            {
                                destinationfile3 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "FPManR-out");
                                using (Bitmap image = new Bitmap(finalImage3))
                                {
                                    CropWhiteSpace(image).Save(destinationfile3, ImageFormat.Jpeg);
                                    imageRightMandible = destinationfile3;
                                }
                            }
                        }
                        else
                        {
                            if (!originalImage3.Contains("Image"))
                            {
                                destinationfile3 = originalImage3.Replace(".Jpeg", "-out.Jpeg");
                                using (Bitmap image = new Bitmap(originalImage3))
                                {
                                    CropWhiteSpace(image).Save(destinationfile3, ImageFormat.Jpeg);
                                    imageRightMandible = destinationfile3;
                                }
                            }
                            else
                            {
                                destinationfile3 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "FPManR-out");
                                using (Bitmap image = new Bitmap(originalImage3))
                                {
                                    CropWhiteSpace(image).Save(destinationfile3, ImageFormat.Jpeg);
                                    imageRightMandible = destinationfile3;
                                }
                            }
                        }
                        #endregion

                        #region Lower left Final chart
                        // The lower-left quadrant uses FPManL and FinalFPManL and fills
                        // imageLeftMandible.
                        var originalImage4 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "FPManL");
                        var finalImage4 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "FinalFPManL");
                        string destinationfile4 = "";

                        if (File.Exists(finalImage4))
                        {
                            if (!finalImage4.Contains("Image"))
                            {
                                destinationfile4 = finalImage4.Replace(".Jpeg", "-out.Jpeg");
                                using (Bitmap image = new Bitmap(finalImage4))
                                {
                                    CropWhiteSpace(image).Save(destinationfile4, ImageFormat.Jpeg);
                                    imageLeftMandible = destinationfile4;
                                }
                            }
                            else
                            {
                                destinationfile4 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "FPManL-out");
                                using (Bitmap image = new Bitmap(finalImage4))
                                {
                                    CropWhiteSpace(image).Save(destinationfile4, ImageFormat.Jpeg);
                                    imageLeftMandible = destinationfile4;
                                }
                            }
                        }
                        else
                        {
                            if (!originalImage4.Contains("Image"))
                            {
                                destinationfile4 = originalImage4.Replace(".Jpeg", "-out.Jpeg");
                                using (Bitmap image = new Bitmap(originalImage4))
                                {
                                    CropWhiteSpace(image).Save(destinationfile4, ImageFormat.Jpeg);
                                    imageLeftMandible = destinationfile4;
                                }
                            }
                            else
                            {
                                destinationfile4 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "FPManL-out");
                                using (Bitmap image = new Bitmap(originalImage4))
                                {
                                    CropWhiteSpace(image).Save(destinationfile4, ImageFormat.Jpeg);
                                    imageLeftMandible = destinationfile4;
                                }
                            }
                        }
                        #endregion
                        // Both feline branches set chartName to "Feline Dental Chart". The rest of
                        // slots 2 to 6 is filled as in the canine branches.
                        parms[0] = new ReportParameter("chartName", "Feline Dental Chart");
                        parms[2] = new ReportParameter("pRightMaxila", "file:///" + imageRightMaxila);
                        parms[3] = new ReportParameter("pLeftMaxila", "file:///" + imageLeftMaxila);
                        parms[4] = new ReportParameter("pRightMandible", "file:///" + imageRightMandible);
                        parms[5] = new ReportParameter("pLeftMandible", "file:///" + imageLeftMandible);
                        parms[6] = new ReportParameter("Notes", notes);

                        // This path is built by plain string concatenation rather than
                        // Path.Combine and resolves to
                        // BasePath\System\Reports\DentalChartFelinePermanentReport.rdlc.
                        tempPath = currentUser.BasePath + @"\System\Reports\DentalChartFelinePermanentReport.rdlc";
                        #endregion
                    }
                    else
                    {
                        #region "DeciduousTeethForFelineOccIndexs"
                        #region Upper Right Final Chart
                        // Feline with any dentition other than Permanent: the FD codes (FDMaxR,
                        // FDMaxL, FDManR, FDManL) and the DentalChartFelineDeciduousReport
                        // template.
                        var originalImage1 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "FDMaxR");
                        var finalImage1 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "FinalFDMaxR");
                        string destinationfile = "";

                        if (File.Exists(finalImage1))
                        {
                            if (!finalImage1.Contains("Image"))
                            {
                                destinationfile = finalImage1.Replace(".Jpeg", "-out.Jpeg");
                                using (Bitmap image = new Bitmap(finalImage1))
                                {
                                    CropWhiteSpace(image).Save(destinationfile, ImageFormat.Jpeg);
                                    imageRightMaxila = destinationfile;
                                }
                            }
                            else
                            {
                                // The "Image" case takes its output path from "FDMaxR-out".
                                destinationfile = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "FDMaxR-out");
                                using (Bitmap image = new Bitmap(finalImage1))
                                {
                                    CropWhiteSpace(image).Save(destinationfile, ImageFormat.Jpeg);
                                    imageRightMaxila = destinationfile;
                                }
                            }
                        }
                        else
                        {
                            if (!originalImage1.Contains("Image"))
                            {
                                destinationfile = originalImage1.Replace(".Jpeg", "-out.Jpeg");
                                using (Bitmap image = new Bitmap(originalImage1))
                                {
                                    CropWhiteSpace(image).Save(destinationfile, ImageFormat.Jpeg);
                                    imageRightMaxila = destinationfile;
                                }
                            }
                            else
                            {
                                destinationfile = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "FDMaxR-out");
                                using (Bitmap image = new Bitmap(originalImage1))
                                {
                                    CropWhiteSpace(image).Save(destinationfile, ImageFormat.Jpeg);
                                    imageRightMaxila = destinationfile;
                                }
                            }
                        }
                        #endregion

                        #region Upper Left Final chart
                        // The upper-left quadrant uses FDMaxL and FinalFDMaxL and fills
                        // imageLeftMaxila.
                        var originalImage2 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "FDMaxL");

                        var finalImage2 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "FinalFDMaxL");
                        string destinationfile2 = "";

                        if (File.Exists(finalImage2))
                        {
                            if (!finalImage2.Contains("Image"))
                            {
                                destinationfile2 = finalImage2.Replace(".Jpeg", "-out.Jpeg");
                                using (Bitmap image = new Bitmap(finalImage2))
                                {
                                    CropWhiteSpace(image).Save(destinationfile2, ImageFormat.Jpeg);
                                    imageLeftMaxila = destinationfile2;
                                }
                            }
                            else
                            {
                                destinationfile2 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "FDMaxL-out");
                                using (Bitmap image = new Bitmap(finalImage2))
                                {
                                    CropWhiteSpace(image).Save(destinationfile2, ImageFormat.Jpeg);
                                    imageLeftMaxila = destinationfile2;
                                }
                            }
                        }
                        else
                        {
                            if (!originalImage2.Contains("Image"))
                            {
                                destinationfile2 = originalImage2.Replace(".Jpeg", "-out.Jpeg");
                                using (Bitmap image = new Bitmap(originalImage2))
                                {
                                    CropWhiteSpace(image).Save(destinationfile2, ImageFormat.Jpeg);
                                    imageLeftMaxila = destinationfile2;
                                }
                            }
                            else
                            {
                                destinationfile2 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "FDMaxL-out");
                                using (Bitmap image = new Bitmap(originalImage2))
                                {
                                    CropWhiteSpace(image).Save(destinationfile2, ImageFormat.Jpeg);
                                    imageLeftMaxila = destinationfile2;
                                }
                            }
                        }
                        #endregion

                        #region Lower Right Final chart
                        // The lower-right quadrant uses FDManR and FinalFDManR and fills
                        // imageRightMandible.
                        var originalImage3 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "FDManR");
                        var finalImage3 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "FinalFDManR");
                        string destinationfile3 = "";

                        if (File.Exists(finalImage3))
                        {
                            if (!finalImage3.Contains("Image"))
                            {
                                destinationfile3 = finalImage3.Replace(".Jpeg", "-out.Jpeg");
                                using (Bitmap image = new Bitmap(finalImage3))
                                {
                                    CropWhiteSpace(image).Save(destinationfile3, ImageFormat.Jpeg);
                                    imageRightMandible = destinationfile3;
                                }
                            }
                            else
                            {
                                destinationfile3 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "FDManR-out");
                                using (Bitmap image = new Bitmap(finalImage3))
                                {
                                    CropWhiteSpace(image).Save(destinationfile3, ImageFormat.Jpeg);
                                    imageRightMandible = destinationfile3;
                                }
                            }
                        }
                        else
                        {
                            if (!originalImage3.Contains("Image"))
                            {
                                destinationfile3 = originalImage3.Replace(".Jpeg", "-out.Jpeg");
                                using (Bitmap image = new Bitmap(originalImage3))
                                {
                                    CropWhiteSpace(image).Save(destinationfile3, ImageFormat.Jpeg);
                                    imageRightMandible = destinationfile3;
                                }
                            }
                            else
                            {
                                destinationfile3 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "FDManR-out");
                                using (Bitmap image = new Bitmap(originalImage3))
                                {
                                    CropWhiteSpace(image).Save(destinationfile3, ImageFormat.Jpeg);
                                    imageRightMandible = destinationfile3;
                                }
                            }
                        }
                        #endregion

                        #region Lower left Final chart
                        // The lower-left quadrant uses FDManL and FinalFDManL and fills
                        // imageLeftMandible.
                        var originalImage4 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "FDManL");
                        var finalImage4 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "FinalFDManL");
                        string destinationfile4 = "";

                        if (File.Exists(finalImage4))
                        {
                            if (!finalImage4.Contains("Image"))
                            {
                                destinationfile4 = finalImage4.Replace(".Jpeg", "-out.Jpeg");
                                using (Bitmap image = new Bitmap(finalImage4))
                                {
                                    CropWhiteSpace(image).Save(destinationfile4, ImageFormat.Jpeg);
                                    imageLeftMandible = destinationfile4;
                                }
                            }
                            else
                            {
                                destinationfile4 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "FDManL-out");
                                using (Bitmap image = new Bitmap(finalImage4))
                                {
                                    CropWhiteSpace(image).Save(destinationfile4, ImageFormat.Jpeg);
                                    imageLeftMandible = destinationfile4;
                                }
                            }
                        }
                        else
                        {
                            if (!originalImage4.Contains("Image"))
                            {
                                destinationfile4 = originalImage4.Replace(".Jpeg", "-out.Jpeg");
                                using (Bitmap image = new Bitmap(originalImage4))
                                {
                                    CropWhiteSpace(image).Save(destinationfile4, ImageFormat.Jpeg);
                                    imageLeftMandible = destinationfile4;
                                }
                            }
                            else
                            {
                                destinationfile4 = EVVETIA.Win.ViewModels.Common.CommonResource.ImagePathForDentalChart(obj.PatientID.ToString(), dentalChartId, "FDManL-out");
                                using (Bitmap image = new Bitmap(originalImage4))
                                {
                                    CropWhiteSpace(image).Save(destinationfile4, ImageFormat.Jpeg);
                                    imageLeftMandible = destinationfile4;
                                }
                            }
                        }
                        #endregion

                        parms[0] = new ReportParameter("chartName", "Feline Dental Chart");
                        parms[2] = new ReportParameter("pRightMaxila", "file:///" + imageRightMaxila);
                        parms[3] = new ReportParameter("pLeftMaxila", "file:///" + imageLeftMaxila);
                        parms[4] = new ReportParameter("pRightMandible", "file:///" + imageRightMandible);
                        parms[5] = new ReportParameter("pLeftMandible", "file:///" + imageLeftMandible);
                        parms[6] = new ReportParameter("Notes", notes);

                        // The template for feline charts whose dentition is not Permanent.
                        tempPath = Path.Combine(currentUser.BasePath, @"System\Reports\DentalChartFelineDeciduousReport.rdlc");
                        #endregion
                    }
                }
                // The chart-specific template copy lives next to the templates in System\Reports.
                reportPath = Path.Combine(currentUser.BasePath, @"System\Reports\" + chartPath1);
                reportPath_ToDelete = Path.Combine(currentUser.BasePath, @"System\Reports\");
                // The pattern "*Chart for *.rdlc" matches every earlier per-chart copy, both
                // "Dental Chart for" and "Dental Summary Chart for" names, from any patient. It
                // does not match the templates themselves, because none of their names contain
                // "Chart for ". The same pattern is reused for the summary cleanup.
                string fileNameAll = "*" + "Chart for " + "*.rdlc";
                foreach (var filepath in Directory.GetFiles(reportPath_ToDelete, fileNameAll))
                {
                    if (File.Exists(filepath))
                    {
                        // Attributes are reset to Normal first because File.Delete refuses a
                        // read-only file.
                        File.SetAttributes(filepath, FileAttributes.Normal);
                        File.Delete(filepath);
                    }
                }
                // One viewer renders both reports. It loads the main copy now and is pointed at
                // the summary copy later. It is released in the catch below if the main render
                // fails, and after the summary render otherwise.
                var reportViewer = new ReportViewer();
                // The template is copied to the chart-specific name, and the viewer loads it from
                // that path. overwrite is true, although the loop above has already removed any
                // file of that name.
                File.Copy(tempPath, reportPath, true);
                reportViewer.LocalReport.ReportPath = reportPath;
                // Each data source name equals a table name in the data set. The tables are passed
                // with the columns added above, so the template can read Flag, IsPICode, LogoPath,
                // ChartImagePath and the overwritten Note.
                ReportDataSource rpt1 = new ReportDataSource("Dental_Chart", responseDataset.Tables["Dental_Chart"]);
                ReportDataSource rpt2 = new ReportDataSource("Dental_Chart_PALPPD_Detail", responseDataset.Tables["Dental_Chart_PALPPD_Detail"]);
                ReportDataSource rpt3 = new ReportDataSource("Dental_Chart_Other_Detail", responseDataset.Tables["Dental_Chart_Other_Detail"]);
                ReportDataSource rpt4 = new ReportDataSource("Dental_Chart_Diagnosis_Desc", responseDataset.Tables["Dental_Chart_Diagnosis_Desc"]);
                ReportDataSource rpt5 = new ReportDataSource("Dental_Chart_Procedure_Desc", responseDataset.Tables["Dental_Chart_Procedure_Desc"]);
                ReportDataSource rpt6 = new ReportDataSource("Dental_Chart_Tooth_Header", responseDataset.Tables["Dental_Chart_Tooth_Header"]);

                reportViewer.LocalReport.EnableExternalImages = true;
                reportViewer.LocalReport.DataSources.Add(rpt1);
                reportViewer.LocalReport.DataSources.Add(rpt2);
                reportViewer.LocalReport.DataSources.Add(rpt3);
                reportViewer.LocalReport.DataSources.Add(rpt4);
                reportViewer.LocalReport.DataSources.Add(rpt5);
                reportViewer.LocalReport.DataSources.Add(rpt6);


                // Parameters are set only for a non-zero speciesId. With speciesId 0 the feline
                // branch has still filled the array, but nothing from it is passed to the main
                // report.
                if (speciesId != 0)
                {
                    reportViewer.LocalReport.SetParameters(parms);
                    reportViewer.LocalReport.Refresh();
                }
                reportViewer.RefreshReport();

                // A null deviceInfo makes Render use the renderer's default device settings.
                string deviceInfo = null;
                string vetChartName = string.Empty;
                Warning[] warnings;
                string[] streams;
                string mimeType;
                string encoding;
                string extension;
                byte[] bytes;
                // The out values other than bytes are not read afterwards.
                try
                {
                    // Any failure while rendering or writing releases the viewer and is passed
                    // on to the caller, so no upload or audit step runs without the PDF.
                    bytes = reportViewer.LocalReport.Render("PDF", deviceInfo, out mimeType, out encoding, out extension, out streams, out warnings);
                    // The PDF keeps the template copy's base name with a .pdf extension.
                    // FileMode.Create replaces any earlier export for the same patient name, last
                    // name and date in Temp.
                    vetChartName = "Dental Chart for " + PatientNameForFile.Replace(".", "") + " " + clientIdForLastName.Replace(".", "") + " " + chartDate.ToString(dateFormat) + ".pdf";
                    using (FileStream fs = new FileStream(currentUser.BasePath + @"\Temp\" + vetChartName, FileMode.Create))
                    {
                        fs.Write(bytes, 0, bytes.Length);
                    }
                }
                catch (Exception)
                {
                    // The report's sandbox app domain is released before the viewer is disposed,
                    // then the original exception is rethrown unchanged.
                    reportViewer.LocalReport.ReleaseSandboxAppDomain();
                    reportViewer.LocalReport.Dispose();
                    reportViewer.Dispose();
                    throw;
                }

                var chartPath = currentUser.BasePath + @"\Temp\" + vetChartName;


                string reportPathIs = string.Empty;
                // reportPathIs is the signature text sent as PdfSignatureBy with every upload in
                // this method: "Created by <full name>" for ActionType.Create and "Edited by <full
                // name>" for any other action.
                if (pActionType == ActionType.Create)
                {
                    reportPathIs = "Created by " + currentUser.CurrentUser.FullName;
                }
                else
                {
                    reportPathIs = "Edited by " + currentUser.CurrentUser.FullName;
                }


                // The upload names the PDF by its folder and file name. The request ties it to the
                // patient and chart and carries pCreationDate, which may be null, as the signed
                // date.
                var sourcePath = currentUser.BasePath + @"\Temp\";
                var fileSource = new List<FileProxy>();

                fileSource.Add(new FileProxy { Path = sourcePath, FileName = vetChartName });
                var chartReq = new PatientReportProxy { PatientID = obj.PatientID, Type = Objects.Constants.ChartType.DentalChart, Files = fileSource, ChartID = chartId, PdfSignedDate = pCreationDate, PdfSignatureBy = reportPathIs };


                // A null or empty result counts as a failed upload. It skips the audit steps for
                // the main chart, but the summary report is still built and uploaded afterwards.
                var responseModel = APIHelper<FileResultProxy>.PostFilesAsync(Objects.Constants.ServiceRouteData.App.Common.UPLOAD_PATIENT_REPORT, chartReq, SourceIdenfifier.Desktop);
                #region Audit log entry for the added dental chart
                if (responseModel != null && responseModel.Count() > 0)
                {
                    if (IsAuditLogEntry)
                    {

                        // The audit record links the practice taken from
                        // App.Current.Properties["PracticeID"], the client, the patient, the vet
                        // and the chart id. new Guid throws on a null or badly formed PracticeID
                        // or obj.ClientID.
                        var rec = new Objects.Models.AuditLog.AuditlogModel();
                        rec.PracticeID = new Guid(App.Current.Properties["PracticeID"].ToString());
                        rec.ClientID = new Guid(obj.ClientID);
                        rec.PatientID = obj.PatientID;
                        rec.EVVETIAUserID = obj.VetID;
                        rec.RecordType = (int)Objects.Constants.NoteType.DentalChart;
                        rec.ActionType = (int)pActionType;
                        rec.MedicalRecordDate = chartDate;
                        // A null pCreationDate also passes this test. Convert.ToDateTime turns the
                        // boxed null into DateTime.MinValue, so CreatedDate is set to MinValue in
                        // that case.
                        if (pCreationDate != DateTime.MinValue)
                        {
                            rec.CreatedDate = Convert.ToDateTime(pCreationDate);
                        }
                        // IsPdfUpload is true here, and the record carries no file name, unlike
                        // the Word summary entry further down.
                        rec.IsFile = false;
                        rec.IsPdfUpload = true;
                        rec.RecordID = chartId;
                        //Inserting Audit log related upto DentalChart table only.
                        var response = APIHelper<Objects.Proxies.ResponseProxy>.PostJsonAsync(Objects.Constants.ServiceRouteData.App.AuditLog.SAVE_AUDIT_LOG, rec);

                        // response.Message is parsed as a ResponseProxyStatus name or number. When
                        // parsing fails, TryParse leaves 0, so in practice only a Created status
                        // leads to the second upload.
                        ResponseProxyStatus auditlogStatus = 0;
                        Enum.TryParse(response.Message, out auditlogStatus);

                        if (auditlogStatus != ResponseProxyStatus.Unknown && auditlogStatus == ResponseProxyStatus.Created)
                        {
                            // The same Temp PDF is uploaded again with type AuditLog, using the
                            // new audit id from response.Data as its ChartID, so the audit entry
                            // has its own copy. This copy is sent without a signed date.
                            var reqIds = new PatientReportProxy { PatientID = obj.PatientID, Type = Objects.Constants.ChartType.AuditLog, Files = fileSource, ChartID = new Guid(response.Data.ToString()), PdfSignatureBy = reportPathIs };
                            APIHelper<FileResultProxy>.PostFilesAsync(Objects.Constants.ServiceRouteData.App.Common.UPLOAD_PATIENT_REPORT, reqIds, SourceIdenfifier.Desktop);
                        }

                    }

                }
                #endregion
                // The summary title depends only on species: both dentition branches give the same
                // canine or feline name.
                if (speciesId == 1)
                {
                    if (obj.DentitionID == (int)DentitionType.Permanent)
                    {
                        parms1[0] = new ReportParameter("chartName", "Canine Dental Summary Chart");
                    }
                    else
                    {
                        parms1[0] = new ReportParameter("chartName", "Canine Dental Summary Chart");
                    }
                }
                else if (obj.DentitionID == (int)DentitionType.Permanent)
                {
                    parms1[0] = new ReportParameter("chartName", "Feline Dental Summary Chart");
                }
                else
                {
                    parms1[0] = new ReportParameter("chartName", "Feline Dental Summary Chart");
                }

                // The summary gets the padded date, the notes, the name pair, the patient code and
                // the vet. It has no image, header or PI/CI parameters.
                parms1[1] = new ReportParameter("DateFormate", dateFormateIs);
                parms1[2] = new ReportParameter("Notes", notes);
                parms1[3] = new ReportParameter("ClientSirName", clientNameForUi);
                parms1[4] = new ReportParameter("PatientID", pPatientId);
                parms1[5] = new ReportParameter("Veterinarian", pPatientVeterinarian);
                // The summary copy follows the same naming rule with a "Dental Summary Chart for"
                // prefix. The cleanup below also deletes the main report copy that the viewer
                // loaded above.
                chartPath1 = "Dental Summary Chart for " + PatientNameForFile.Replace(".", "") + " " + clientIdForLastName.Replace(".", "") + " " + chartDate.ToString(dateFormat) + ".rdlc";
                tempPath = Path.Combine(currentUser.BasePath, @"System\Reports\DentalSummaryChartReport.rdlc");
                reportPath = Path.Combine(currentUser.BasePath, @"System\Reports\" + chartPath1);
                reportPath_ToDelete = currentUser.BasePath + @"\System\Reports\";
                foreach (var filepath in Directory.GetFiles(reportPath_ToDelete, fileNameAll))
                {
                    if (File.Exists(filepath))
                    {
                        File.SetAttributes(filepath, FileAttributes.Normal);
                        File.Delete(filepath);
                    }
                }
                #region File Copy
                File.Copy(tempPath, reportPath, true);
                #endregion
                // The viewer keeps the six data sources added for the main report; only the report
                // path and the parameters change.
                reportViewer.LocalReport.ReportPath = reportPath;
                // Unlike the main report, the summary parameters are set whatever the speciesId.
                reportViewer.LocalReport.SetParameters(parms1);
                reportViewer.LocalReport.Refresh();
                // IsProduction chooses the summary's form: a Word .doc sent through the Word
                // upload route with an audit id attached, or a PDF sent through the normal report
                // route.
                if (IsProduction)
                {
                    #region Produciton Enviroment
                    // The "WORD" format renders to a .doc file in Temp. The viewer is released
                    // right after, as nothing else renders from it.
                    bytes = reportViewer.LocalReport.Render("WORD", deviceInfo, out mimeType, out encoding, out extension, out streams, out warnings);
                    vetChartName = "Dental Summary Chart for " + PatientNameForFile.Replace(".", "") + " " + clientIdForLastName.Replace(".", "") + " " + chartDate.ToString(dateFormat) + ".doc";
                    using (FileStream fs = new FileStream(currentUser.BasePath + @"\Temp\" + vetChartName, FileMode.Create))
                    {
                        fs.Write(bytes, 0, bytes.Length);
                    }
                    reportViewer.LocalReport.ReleaseSandboxAppDomain();
                    reportViewer.LocalReport.Dispose();
                    reportViewer.Dispose();
                    #endregion
                    #region AuditLogEntry
                    // On this path the audit entry is saved before the upload, because its id goes
                    // into the upload request as AuditLogID. The record names chartId plus ".pdf"
                    // as its file and sets IsPdfUpload to false. The status in response.Message is
                    // not checked here.
                    if (IsAuditLogEntry)
                    {
                        try
                        {
                            var rec = new Objects.Models.AuditLog.AuditlogModel();
                            rec.PracticeID = new Guid(App.Current.Properties["PracticeID"].ToString());
                            rec.ClientID = new Guid(obj.ClientID);
                            rec.PatientID = obj.PatientID;
                            rec.EVVETIAUserID = obj.VetID;
                            rec.RecordType = (int)Objects.Constants.NoteType.DentalSummaryChart;
                            rec.ActionType = (int)pActionType;
                            rec.MedicalRecordDate = chartDate;
                            rec.Filename = chartId.ToString() + ".pdf";
                            rec.IsFile = false;
                            rec.IsPdfUpload = false;
                            if (pCreationDate != DateTime.MinValue)
                            {
                                rec.CreatedDate = Convert.ToDateTime(pCreationDate);
                            }
                            rec.RecordID = chartId;
                            var response = APIHelper<Objects.Proxies.ResponseProxy>.PostJsonAsync(Objects.Constants.ServiceRouteData.App.AuditLog.SAVE_AUDIT_LOG, rec);
                            // The id is reset first. If saving or parsing fails, the exception is
                            // passed on to the caller, so the Word upload is not sent without it.
                            pAuditLogID = Guid.Empty;
                            // new Guid throws when Data is missing or not a Guid string.
                            pAuditLogID = new Guid(response.Data.ToString());
                        }
                        catch (Exception)
                        {
                            throw;
                        }
                    }
                    #endregion


                    var sourcePathDental = currentUser.BasePath + @"\Temp\";
                    var fileSourceDental = new List<FileProxy>();

                    fileSourceDental.Add(new FileProxy { Path = sourcePathDental, FileName = vetChartName });
                    // When IsAuditLogEntry is false, this method does not assign pAuditLogID, so
                    // the request carries whatever the shared field holds at that moment.
                    var chartReqDental = new PatientReportProxy { PatientID = obj.PatientID, Type = Objects.Constants.ChartType.DentalSummaryChart, Files = fileSourceDental, ChartID = chartId, AuditLogID = pAuditLogID, PdfSignedDate = pCreationDate, PdfSignatureBy = reportPathIs };
                    var responseModelDental = APIHelper<FileResultProxy>.PostFilesAsync(Objects.Constants.ServiceRouteData.App.Common.UPLOAD_PATIENT_REPORT_WORD, chartReqDental, SourceIdenfifier.Desktop);
                    if (responseModelDental != null && responseModelDental.Count() > 0)
                    {

                    }
                }
                else
                {
                    #region DevelopmentEnviroment
                    // Outside production the summary is rendered as a PDF to Temp, and the viewer
                    // is released before the upload.
                    bytes = reportViewer.LocalReport.Render("PDF", deviceInfo, out mimeType, out encoding, out extension, out streams, out warnings);
                    vetChartName = "Dental Summary Chart for " + PatientNameForFile.Replace(".", "") + " " + clientIdForLastName.Replace(".", "") + " " + chartDate.ToString(dateFormat) + ".pdf";

                    using (FileStream fs = new FileStream(currentUser.BasePath + @"\Temp\" + vetChartName, FileMode.Create))
                    {
                        fs.Write(bytes, 0, bytes.Length);
                    }
                    reportViewer.LocalReport.ReleaseSandboxAppDomain();
                    reportViewer.LocalReport.Dispose();
                    reportViewer.Dispose();

                    var chartPathIs = currentUser.BasePath + @"\Temp\" + vetChartName;
                    //Uploaded Dental Chart


                    var sourcePath_IS = currentUser.BasePath + @"\Temp\";
                    // Here the order is reversed compared with the Word path: the summary PDF is
                    // uploaded first, and the audit entry is written only when that upload returns
                    // a non-empty result. No AuditLogID is sent.
                    var fileSource_IS = new List<FileProxy>();

                    fileSource_IS.Add(new FileProxy { Path = sourcePath_IS, FileName = vetChartName });
                    var chartReqDental_IS = new PatientReportProxy { PatientID = obj.PatientID, Type = Objects.Constants.ChartType.DentalSummaryChart, Files = fileSource_IS, ChartID = chartId, PdfSignedDate = pCreationDate, PdfSignatureBy = reportPathIs };
                    var responseModelDental_IS = APIHelper<FileResultProxy>.PostFilesAsync(Objects.Constants.ServiceRouteData.App.Common.UPLOAD_PATIENT_REPORT, chartReqDental_IS, SourceIdenfifier.Desktop);
                    if (responseModelDental_IS != null && responseModelDental_IS.Count() > 0)
                    {

                        #region Audit log entry
                        if (IsAuditLogEntry)
                        {
                            var rec = new Objects.Models.AuditLog.AuditlogModel();
                            rec.PracticeID = new Guid(App.Current.Properties["PracticeID"].ToString());
                            rec.ClientID = new Guid(obj.ClientID);
                            rec.PatientID = obj.PatientID;
                            rec.EVVETIAUserID = obj.VetID;
                            rec.RecordType = (int)Objects.Constants.NoteType.DentalSummaryChart;
                            rec.ActionType = (int)pActionType;
                            rec.MedicalRecordDate = chartDate;
                            rec.IsFile = false;
                            rec.IsPdfUpload = true;
                            // CreatedDate is set here without the MinValue test used elsewhere. A
                            // null pCreationDate becomes DateTime.MinValue.
                            rec.CreatedDate = Convert.ToDateTime(pCreationDate);
                            rec.RecordID = chartId;
                            //Inserting Audit log related upto DentalChart table only.
                            var response = APIHelper<Objects.Proxies.ResponseProxy>.PostJsonAsync(Objects.Constants.ServiceRouteData.App.AuditLog.SAVE_AUDIT_LOG, rec);
                            ResponseProxyStatus auditlogStatus = 0;
                            Enum.TryParse(response.Message, out auditlogStatus);
                            // As with the main chart, only a parsed Created status uploads the
                            // audit copy of the summary PDF.
                            if (auditlogStatus != ResponseProxyStatus.Unknown && auditlogStatus == ResponseProxyStatus.Created)
                            {
                                // This audit copy, unlike the main chart's, carries pCreationDate
                                // as its signed date.
                                var reqIds = new PatientReportProxy { PatientID = obj.PatientID, Type = Objects.Constants.ChartType.AuditLog, Files = fileSource_IS, ChartID = new Guid(response.Data.ToString()), PdfSignedDate = pCreationDate, PdfSignatureBy = reportPathIs };
                                var responseIs = APIHelper<FileResultProxy>.PostFilesAsync(Objects.Constants.ServiceRouteData.App.Common.UPLOAD_PATIENT_REPORT, reqIds, SourceIdenfifier.Desktop);
                            }

                        }
                        #endregion

                    }
                    #endregion
                }
                // The occlusal export runs last with the same arguments, after both reports have
                // been rendered and uploaded. Any exception above leaves the method before this
                // call is reached.
                OcclusalDentalChartExport(chartId, notes, pActionType, pCreationDate, IsAuditLogEntry);
            }
            #endregion
        }
    }
}
