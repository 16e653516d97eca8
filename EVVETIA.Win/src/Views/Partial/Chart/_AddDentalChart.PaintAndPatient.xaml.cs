/*
 * Renders dental chart artwork to JPEG and reloads saved or template chart images into the paint
 * editor. It also validates the malocclusion selections, relabels the tooth buttons for the chosen
 * dentition and reacts to patient and combo-box input. savefile and LoadImageonpaint both read a
 * cut-off date from IsProductionDate and compare it with the chart's creation date. That
 * comparison decides whether the SVG teeth element is enlarged and which blank template is used.
 * Several handlers set the shared "IsSaveChanged" flag in Application.Current.Properties. The
 * patient handler also stores the selected client and patient under "QuickViewSearchDetail".
 */
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.Views.Partial.Patient;
using EVVETIA.Win.ViewModels;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Common;
using ImageMagick;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml;
using Telerik.Windows.Controls;
using System.Drawing;

namespace EVVETIA.Win.Views.Partial.Chart
{
    /// <summary>
    /// Interaction logic for _AddDentalChart.xaml
    /// </summary>
    public partial class _AddDentalChart : BaseUserControl, IGenericView
    {
        #region Methods
        /// <summary>
        /// Converts an SVG file into a JPEG at FilePath and returns that path. It loads the XML,
        /// enlarges the teeth element for charts created after the cut-off date, saves a temporary
        /// SVG, rasterises it to a temporary PNG with Magick.NET, and then flattens that PNG
        /// through saveJpegFile.
        /// </summary>
        public string savefile(string svgFilePath, string FileName, string FilePath)
        {
            System.Xml.XmlDocument doc = new XmlDocument();

            XmlReaderSettings settings = new XmlReaderSettings();
            // DTDs in the SVG are ignored, so the document loads without resolving or validating a
            // DOCTYPE.
            settings.ValidationType = ValidationType.None;
            settings.DtdProcessing = DtdProcessing.Ignore;

            using (Stream stream = File.OpenRead(svgFilePath))
            {
                doc.Load(XmlReader.Create(stream, settings));
            }

            DateTime creationDate = CommonResource.ParseRdrDateTime(txtCreationDate.DateTimeText);

            // IsProductionDate is expected to hold year, month and day separated by commas. Fewer
            // than three parts, or non-numeric parts, throw here before any file is written.
            string[] IsProduction = IsProductionDate.Split(',');

            int year = Convert.ToInt32(IsProduction[0]);
            int month = Convert.ToInt32(IsProduction[1]);
            int day = Convert.ToInt32(IsProduction[2]);

            DateTime valdate = new DateTime(year, month, day);

            // Only the date parts are compared, so a chart created on the cut-off day itself keeps
            // its original size.
            if (creationDate.Date > valdate.Date)
            {
                // Matches every element whose id attribute is 'teeth', at any depth in the
                // document.
                XmlNodeList nodes = doc.DocumentElement.SelectNodes("//*[@id='teeth']");
                if (nodes != null)
                {
                    foreach (XmlElement ele in nodes)
                    {
                        var width = ele.Attributes.GetNamedItem("width");
                        var height = ele.Attributes.GetNamedItem("height");
                        var enable_background = ele.Attributes.GetNamedItem("enable-background");
                        // Both values start at zero, so a missing width or height leaves 0 in the
                        // enable-background string built below.
                        decimal Page_w = 0, Page_h = 0;
                        if (width != null)
                        {
                            // Strips the "px" unit and doubles the number. For example, "400px"
                            // becomes 800 and is written back as "800px".
                            Page_w = Convert.ToDecimal(width.Value.Replace("px", string.Empty)) * 2;
                            width.Value = Page_w.ToString() + "px";
                        }
                        if (height != null)
                        {
                            Page_h = Convert.ToDecimal(height.Value.Replace("px", string.Empty)) * 2;
                            height.Value = Page_h.ToString() + "px";
                        }
                        if (enable_background != null)
                        {
                            // Rebuilds the viewport from the doubled sizes. With width 400px and
                            // height 300px this becomes "new 0 0 800 600".
                            enable_background.Value = "new 0 0 " + Page_w.ToString() + " " + Page_h.ToString();
                        }

                    }
                }

            }
            string testFolder = currentUser.BasePath + "\\Temp";

            // If not exist then create Dir  
            if (!Directory.Exists(testFolder))
            {
                Directory.CreateDirectory(testFolder);
            }
            // The file name comes from a new GUID, so concurrent or repeated calls never write
            // over each other's temporary files.
            var filepath = testFolder + "\\" + Guid.NewGuid().ToString() + ".Png";

            var filePathSvg = Path.ChangeExtension(filepath, ".svg");
            try
            {
                // The modified document has to be on disk because MagickImage is constructed from
                // a file path.
                doc.Save(filePathSvg);

                using (var image = new MagickImage(filePathSvg))
                {
                    try
                    {                       
                        image.Format = MagickFormat.Png;
                        image.Write(filepath);

                    }
                    catch (Exception e)
                    {
                    }
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                // The temporary SVG is deleted whether or not rasterising succeeded. Failures
                // during the delete are swallowed.
                try
                {
                    File.Delete(filePathSvg);
                }
                catch
                {

                }
            }
            // The returned value is the JPEG path from saveJpegFile, which is FilePath whenever
            // the PNG path is non-empty.
            return saveJpegFile(filepath, FilePath);
        }
        /// <summary>
        /// Draws the PNG onto a white bitmap of the same pixel size and resolution and saves it as
        /// JPEG to filename. Transparent areas therefore come out white rather than black. Returns
        /// null for a null or empty PNG path.
        /// </summary>
        private string saveJpegFile(string pngPath, string filename)
        {
            if (string.IsNullOrEmpty(pngPath))
                return null;        

            // A "file:" prefix is removed, so the method also accepts a path given in that form.
            System.Drawing.Image png = System.Drawing.Image.FromFile(pngPath.Replace("file:", ""));

            using (var output = new System.Drawing.Bitmap(png.Width, png.Height))
            {
                output.SetResolution(png.HorizontalResolution, png.VerticalResolution);

                using (var g = System.Drawing.Graphics.FromImage(output))
                {
                    g.Clear(System.Drawing.Color.White);
                    // DrawImageUnscaled places the PNG at its native size from the top-left
                    // corner, matching the output bitmap's dimensions exactly.
                    g.DrawImageUnscaled(png, 0, 0);
                }
                output.Save(filename, System.Drawing.Imaging.ImageFormat.Jpeg);
            }

            return filename; 
        }
        /// <summary>
        /// Chooses the image to edit and opens it in the paint editor. The image is always copied
        /// to a fresh temp file first, so LoadPaint never works on the source. The search order is:
        /// the newest temp copy for this patient and view, then the stored chart image, then a
        /// blank system template.
        /// </summary>
        private void LoadImageonpaint(string PatientID, string Species, int tabindex)
        {
            Uri uri = new Uri(CommonResource.GetFileUrl(Guid.NewGuid()), UriKind.Absolute);

            // The dentition letter is "P" only when the combo text is exactly "Permanent"; any
            // other text gives "D".
            var dType = rcbDentitionType.Text.ToString() == "Permanent" ? "P" : "D";
            // Combines the species letter, the dentition letter and the tab name. For example,
            // "C", "P" and the current tab's name give "CP" followed by that name.
            var filetype = Species + dType + GetRadTabName(tabindex);
            var finalpath = currentUser.BasePath + "\\" + currentUser.CurrentUser.PracticeID + "\\"
                + PatientID + "\\" + ChartType.Dental_Chart + "\\"
                + this.txtChartID.Text + "\\" + "Edit" + filetype + ".Jpeg";
            var testFolder = currentUser.BasePath + "\\Temp\\";

            // If not exist then create Dir  
            if (!Directory.Exists(testFolder))
            {
                Directory.CreateDirectory(testFolder);
            }

            // Temp copies from earlier edits share this prefix, so they can be found again by
            // species, dentition, view and patient.
            var tempPrefix = "Edit" + filetype + "_" + PatientID + "_";
            var tempFile = testFolder + tempPrefix + Guid.NewGuid().ToString() + ".Jpeg";

            //used to check the file exist in temp folder.
            var is_exist_file = false;
            if (Directory.Exists(testFolder))
            {

                DirectoryInfo d = new DirectoryInfo(testFolder);
                // Files are sorted newest first by last write time, so the loop below picks the
                // most recent matching copy.
                var files = from p in d.GetFiles()
                            orderby p.LastWriteTimeUtc descending
                            select p;

                foreach (var ifile in files)
                {
                    if (ifile.Name.StartsWith(tempPrefix))
                    {
                        // Copying to the new GUID-named file leaves the earlier temp copy
                        // untouched.
                        File.Copy(testFolder + ifile.Name, tempFile);
                        is_exist_file = true;
                        break;
                    }

                }
            }

            //used to check the file exist in local storage.
            if (!is_exist_file && File.Exists(finalpath))
            {
                File.Copy(finalpath, tempFile);
                is_exist_file = true;
            }

            //finally get file from the system.
            DateTime creationDate = CommonResource.ParseRdrDateTime(txtCreationDate.DateTimeText);

            string[] IsProduction = IsProductionDate.Split(',');

            int year = Convert.ToInt32(IsProduction[0]);
            int month = Convert.ToInt32(IsProduction[1]);
            int day = Convert.ToInt32(IsProduction[2]);

            DateTime valdate = new DateTime(year, month, day);

            // Uses the same cut-off comparison as savefile. Charts created after the cut-off, with
            // no existing image, start from the "_EditNew" template; older charts start from
            // "_Edit".
            if (creationDate.Date > valdate.Date)
            {                
                if (!is_exist_file)
                {
                    File.Copy(currentUser.BasePath + "\\System\\Image\\DentalChart\\" + filetype + "_EditNew.jpeg", tempFile);
                }
            }
            else if (!is_exist_file)
            {
                // last resort load blank chart template.
                File.Copy(this.currentUser.BasePath + "\\System\\Image\\DentalChart\\" + filetype + "_Edit.jpeg", tempFile);
            }


            try
            {
                // Errors from LoadPaint are logged and the busy cursor is cleared. Response time
                // is logged either way.
                LoadPaint(tempFile);
            }
            catch (Exception ex)
            {
                CommonResource.LogException(ex);
                CommonResource.RemoveCursor();
            }
            CommonResource.logResponsetime(tempFile, "LoadPaint");


        }
        #endregion
        #region Events
        /// <summary>
        /// Opens the paint editor for the selected patient after checking connectivity. A species
        /// of exactly "Canine" maps to "C"; anything else maps to "F".
        /// </summary>
        private void btnEd_Click(object sender, RoutedEventArgs e)
        {
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }

            // The key is removed before Add because adding an existing key to
            // Application.Properties throws.
            if (Application.Current.Properties.Contains("IsSaveChanged")) Application.Current.Properties.Remove("IsSaveChanged"); 
            Application.Current.Properties.Add("IsSaveChanged", true);

            try
            {
                // A null patient selection throws here. The exception is caught, logged and ends
                // the handler.
                LoadImageonpaint(rcbPatient.SelectedValue.ToString(), txtSpecies.Content.ToString() == "Canine" ? "C" : "F", radTabControl.SelectedIndex);
            }
            catch (Exception ex)
            {
                CommonResource.LogException(ex);
                CommonResource.RemoveCursor();
                return;
            }
        }
        /// <summary>
        /// Returns true when the page passes, despite the variable name. IsDefault is used as the
        /// selected state of each toggle button. If "No" is selected, at least one malocclusion
        /// abbreviation and one functional Yes/No answer are required; otherwise validation passes
        /// without further checks.
        /// </summary>
        private bool PageValidate()
        {
            bool isError = false;

            if (btnNo.IsDefault)
            {
                if (btnMal1.IsDefault || btnMal2.IsDefault || btnMal3.IsDefault || btnCxb.IsDefault || btnRxb.IsDefault || btnMmaLtoR.IsDefault)
                {
                    if (btnYesPro.IsDefault || btnNoPro.IsDefault)
                    { isError = true; }
                    else
                    {
                        //Please select if the malocclusion is functional.
                        CommonResource.RemoveCursor();
                        // A notice is shown for each failing rule, and the method then returns
                        // false.
                        frmAllertConfirmFor_OK frmAllertConfirmFor_OK = new frmAllertConfirmFor_OK("EVVETIA Notice", "Please select if the malocclusion is functional.", false);
                        frmAllertConfirmFor_OK.ShowDialog();
                    }
                }
                else
                {
                    //Please select at least one malocclusion abbreviation.
                    CommonResource.RemoveCursor();
                    frmAllertConfirmFor_OK frmAllertConfirmFor_OK = new frmAllertConfirmFor_OK("EVVETIA Notice", "Please select at least one malocclusion abbreviation.", false);
                    frmAllertConfirmFor_OK.ShowDialog();
                }
            }
            else
            {
                isError = true;
            }
            return isError;
        }
        /// <summary>
        /// Shows the alert popup and disables both this control and the main window until something
        /// re-enables them. The cast assumes the main window is of type Main.
        /// </summary>
        public void OpenAlertPopup(string pString)
        {
            popupAlert.IsOpen = true;
            lblAlertMessage.Content = "";
            this.IsEnabled = false;
            Main w = Application.Current.MainWindow as Main;
            w.IsEnabled = false;
            w.ResizeMode = System.Windows.ResizeMode.CanResize;
            lblAlertMessage.Content = pString;
        }
        /// <summary>
        /// Relabels the tooth buttons without renaming them. Buttons keep their permanent-tooth
        /// names, and for any dentition other than "Permanent" the leading quadrant digit is raised
        /// by four (101 becomes 501, 311 becomes 711). Quadrants 1 and 2 have ten buttons each;
        /// quadrants 3 and 4 have eleven.
        /// </summary>
        public void btnChangeText()
        {
            if (rcbDentitionType.Text == "Permanent")
            {
                btn101.Content = "101";
                btn102.Content = "102";
                btn103.Content = "103";
                btn104.Content = "104";
                btn105.Content = "105";
                btn106.Content = "106";
                btn107.Content = "107";
                btn108.Content = "108";
                btn109.Content = "109";
                btn110.Content = "110";

                btn201.Content = "201";
                btn202.Content = "202";
                btn203.Content = "203";
                btn204.Content = "204";
                btn205.Content = "205";
                btn206.Content = "206";
                btn207.Content = "207";
                btn208.Content = "208";
                btn209.Content = "209";
                btn210.Content = "210";

                btn301.Content = "301";
                btn302.Content = "302";
                btn303.Content = "303";
                btn304.Content = "304";
                btn305.Content = "305";
                btn306.Content = "306";
                btn307.Content = "307";
                btn308.Content = "308";
                btn309.Content = "309";
                btn310.Content = "310";
                btn311.Content = "311";

                btn401.Content = "401";
                btn402.Content = "402";
                btn403.Content = "403";
                btn404.Content = "404";
                btn405.Content = "405";
                btn406.Content = "406";
                btn407.Content = "407";
                btn408.Content = "408";
                btn409.Content = "409";
                btn410.Content = "410";
                btn411.Content = "411";

            }
            else
            {

                btn101.Content = "501";
                btn102.Content = "502";
                btn103.Content = "503";
                btn104.Content = "504";
                btn105.Content = "505";
                btn106.Content = "506";
                btn107.Content = "507";
                btn108.Content = "508";
                btn109.Content = "509";
                btn110.Content = "510";

                btn201.Content = "601";
                btn202.Content = "602";
                btn203.Content = "603";
                btn204.Content = "604";
                btn205.Content = "605";
                btn206.Content = "606";
                btn207.Content = "607";
                btn208.Content = "608";
                btn209.Content = "609";
                btn210.Content = "610";

                btn301.Content = "701";
                btn302.Content = "702";
                btn303.Content = "703";
                btn304.Content = "704";
                btn305.Content = "705";
                btn306.Content = "706";
                btn307.Content = "707";
                btn308.Content = "708";
                btn309.Content = "709";
                btn310.Content = "710";
                btn311.Content = "711";

                btn401.Content = "801";
                btn402.Content = "802";
                btn403.Content = "803";
                btn404.Content = "804";
                btn405.Content = "805";
                btn406.Content = "806";
                btn407.Content = "807";
                btn408.Content = "808";
                btn409.Content = "809";
                btn410.Content = "810";
                btn411.Content = "811";

            }
        }
        /// <summary>
        /// Loads the chosen patient from the API and updates species, date of birth, referral vet,
        /// page header and shared selection state. Without a connection it hides the loader and
        /// stops before any change.
        /// </summary>
        private void rcbPatient_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            if (!AppNetworkListUser.IsInternetAvailable())
            {
                HideLoader();
                CommonResource.NoInternetConnection();
                return;
            }

            PatientModel model = new PatientModel();

            if (rcbPatient.SelectedValue != null)
            {
                // Clears the four jaw images so pictures from the previous patient are not shown.
                MaxL.Source = null;
                MaxR.Source = null;
                ManL.Source = null;
                ManR.Source = null;


                dynamic obj = new System.Dynamic.ExpandoObject();
                obj.patientId = new Guid(rcbPatient.SelectedValue.ToString());

                // The call is synchronous and may return null. Later code uses null checks and
                // null-conditional access, so the handler still completes.
                model = APIHelper<PatientModel>.GetJsonAsync(ServiceRouteData.App.Patient.GET_PATIENT_BY_ID, SourceIdenfifier.PatientModel, obj);

                if (model != null)
                {
                    txtSpecies.Content = model.Species;
                    txtPatientDob.SelectedValue = model.DOB;
                }

                // Referral priority is the patient's default vet, then the user's default vet,
                // then a freshly bound vet list that is auto-selected only when it has exactly one
                // entry.
                if (model != null && model.DefaultVet != Guid.Empty)
                {
                    rcbReferral.SelectedValue = model.DefaultVet;
                }
                else if (currentUser.DefaultVetId != Guid.Empty)
                {
                    rcbReferral.SelectedValue = currentUser.DefaultVetId;
                }
                else
                {
                    ListCommonModel cModel = new ListCommonModel();
                    cModel = CommonResource.BindVetDropdown(true);
                    rcbReferral.ItemsSource = cModel;
                    if (cModel.Count == 1)
                        rcbReferral.SelectedIndex = 0;
                }



                btnshowChart.Visibility = System.Windows.Visibility.Visible;

                // With a null model, the header ends with just the separator and spaces.
                AppHelper.SetPageHeader("Dental Chart - " + model?.PatientName + " " + model?.ClientLastName);
                if (Application.Current.Properties.Contains("IsSaveChanged")) Application.Current.Properties.Remove("IsSaveChanged"); Application.Current.Properties.Add("IsSaveChanged", true);

            }
            else
            {
                btnshowChart.Visibility = System.Windows.Visibility.Collapsed;
            }
            // Shared selection details are refreshed only when a patient and a client are
            // selected; otherwise they are removed.
            if (rcbPatient.SelectedIndex != -1 && (rcbClient.SelectedIndex != -1 || rcbClient.SelectedValue != null))
            {
                if (rcbPatient.SelectedValue != null)
                {
                    MedicalHistoryClient selectedrecord = new MedicalHistoryClient();
                    if (model != null)
                    {
                        selectedrecord.ClientId = model.ClientID.ToString();
                        selectedrecord.PatientId = model.ID.ToString();
                        selectedrecord.ClientName = model.ClientName;
                        selectedrecord.PatientName = model.PatientName;
                    }
                    else
                    {
                        // When the API returned nothing, ids and names come from the two combo
                        // boxes instead.
                        selectedrecord.ClientId = rcbClient.SelectedValue.ToString();
                        selectedrecord.PatientId = rcbPatient.SelectedValue.ToString();
                        selectedrecord.ClientName = rcbClient.Text;
                        selectedrecord.PatientName = rcbPatient.Text;
                    }

                    //Set selected patient details
                    if (Application.Current.Properties.Contains("QuickViewSearchDetail"))
                    {
                        Application.Current.Properties.Remove("QuickViewSearchDetail");
                    }
                    Application.Current.Properties.Add("QuickViewSearchDetail", selectedrecord);
                }
                if (Application.Current.Properties.Contains("IsSaveChanged")) Application.Current.Properties.Remove("IsSaveChanged"); Application.Current.Properties.Add("IsSaveChanged", true);

            }
            else
            {
                Application.Current.Properties.Remove("QuickViewSearchDetail");
            }
        }

        /// <summary>
        /// Marks every key as handled, so the date field cannot be typed into and changes only
        /// through its picker.
        /// </summary>
        private void txtDate_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Keeps the combo's drop-down open while the user types and closes it on Return. The caret
        /// is then moved to the end of the editable text with nothing selected, so the next
        /// keystroke adds to the text instead of replacing a selection.
        /// </summary>
        private void rcb_KeyUp(object sender, KeyEventArgs e)
        {
            RadComboBox rcb = (RadComboBox)sender;

            if (e.Key == Key.Return)
            {
                rcb.IsDropDownOpen = false;
            }
            else
            {
                rcb.IsDropDownOpen = true;
            }

            // The editable text box is found by its template part name. The save flag is set only
            // when that part exists.
            TextBox textBox = rcb.Template.FindName("PART_EditableTextBox", rcb) as TextBox;
            if (textBox != null)
            {
                textBox.SelectionLength = 0;
                textBox.SelectionStart = textBox.Text.Length;
                textBox.Focus();
                if (Application.Current.Properties.Contains("IsSaveChanged")) Application.Current.Properties.Remove("IsSaveChanged"); Application.Current.Properties.Add("IsSaveChanged", true);
            }
        }
        #endregion
    }
}
