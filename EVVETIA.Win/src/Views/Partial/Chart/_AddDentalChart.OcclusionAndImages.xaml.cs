/*
 * Drives the occlusion section and the four quadrant chart images of the dental chart form. Toggle
 * buttons keep their selected state in Button.IsDefault. Yes, No and Unable to assess exclude one
 * another, and No opens a row of malocclusion abbreviation buttons. btnMal_Click joins the chosen
 * abbreviations into txtOcclusion and into the shared ListMlocValue field, which the Functional
 * and Non-functional handlers later extend with their own suffix. Every occlusion handler first
 * writes true under IsSaveChanged in the application properties. LoadDentalChartFile builds the
 * per-tab file name, copies saved images or prepares a system SVG template in a Temp folder, and
 * passes those paths to SetImage, which picks the image and sets the layout for the species and
 * dentition type.
 */
using EVVETIA.Objects;
using EVVETIA.Win.BusinessLogic;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Common;
using Ionic.Zip;
using Microsoft.CSharp;
using Svg;
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Data;
#pragma warning disable 1591

namespace EVVETIA.Win.Views.Partial.Chart
{
    // EVVETIA.Win.Constants would otherwise hide the constants namespace of EVVETIA.Objects.
    using Constants = EVVETIA.Objects.Constants;

    public partial class _AddDentalChart : BaseUserControl, IGenericView
    {
        /// <summary>
        /// Sets IsDefault to false on all 42 tooth buttons (ten each in the 101 and 201 series,
        /// eleven each in the 301 and 401 series), which clears every tooth selection at once.
        /// </summary>
        private void IsUnSelected()
        {
            this.Leftmaxilla101.IsDefault = false;
            this.Leftmaxilla102.IsDefault = false;
            this.Leftmaxilla103.IsDefault = false;
            this.Leftmaxilla104.IsDefault = false;
            this.Leftmaxilla105.IsDefault = false;
            this.Leftmaxilla106.IsDefault = false;
            this.Leftmaxilla107.IsDefault = false;
            this.Leftmaxilla108.IsDefault = false;
            this.Leftmaxilla109.IsDefault = false;
            this.Leftmaxilla110.IsDefault = false;
            this.Rightmaxilla201.IsDefault = false;
            this.Rightmaxilla202.IsDefault = false;
            this.Rightmaxilla203.IsDefault = false;
            this.Rightmaxilla204.IsDefault = false;
            this.Rightmaxilla205.IsDefault = false;
            this.Rightmaxilla206.IsDefault = false;
            this.Rightmaxilla207.IsDefault = false;
            this.Rightmaxilla208.IsDefault = false;
            this.Rightmaxilla209.IsDefault = false;
            this.Rightmaxilla210.IsDefault = false;
            this.RightMandible301.IsDefault = false;
            this.RightMandible302.IsDefault = false;
            this.RightMandible303.IsDefault = false;
            this.RightMandible304.IsDefault = false;
            this.RightMandible305.IsDefault = false;
            this.RightMandible306.IsDefault = false;
            this.RightMandible307.IsDefault = false;
            this.RightMandible308.IsDefault = false;
            this.RightMandible309.IsDefault = false;
            this.RightMandible310.IsDefault = false;
            this.RightMandible311.IsDefault = false;
            this.LeftMandible401.IsDefault = false;
            this.LeftMandible402.IsDefault = false;
            this.LeftMandible403.IsDefault = false;
            this.LeftMandible404.IsDefault = false;
            this.LeftMandible405.IsDefault = false;
            this.LeftMandible406.IsDefault = false;
            this.LeftMandible407.IsDefault = false;
            this.LeftMandible408.IsDefault = false;
            this.LeftMandible409.IsDefault = false;
            this.LeftMandible410.IsDefault = false;
            this.LeftMandible411.IsDefault = false;
        }
        /// <summary>
        /// Mirror of IsUnSelected: sets IsDefault to true on the same 42 tooth buttons, which marks
        /// every tooth as selected.
        /// </summary>
        private void IsSelectedAll()
        {
            this.Leftmaxilla101.IsDefault = true;
            this.Leftmaxilla102.IsDefault = true;
            this.Leftmaxilla103.IsDefault = true;
            this.Leftmaxilla104.IsDefault = true;
            this.Leftmaxilla105.IsDefault = true;
            this.Leftmaxilla106.IsDefault = true;
            this.Leftmaxilla107.IsDefault = true;
            this.Leftmaxilla108.IsDefault = true;
            this.Leftmaxilla109.IsDefault = true;
            this.Leftmaxilla110.IsDefault = true;
            this.Rightmaxilla201.IsDefault = true;
            this.Rightmaxilla202.IsDefault = true;
            this.Rightmaxilla203.IsDefault = true;
            this.Rightmaxilla204.IsDefault = true;
            this.Rightmaxilla205.IsDefault = true;
            this.Rightmaxilla206.IsDefault = true;
            this.Rightmaxilla207.IsDefault = true;
            this.Rightmaxilla208.IsDefault = true;
            this.Rightmaxilla209.IsDefault = true;
            this.Rightmaxilla210.IsDefault = true;
            this.RightMandible301.IsDefault = true;
            this.RightMandible302.IsDefault = true;
            this.RightMandible303.IsDefault = true;
            this.RightMandible304.IsDefault = true;
            this.RightMandible305.IsDefault = true;
            this.RightMandible306.IsDefault = true;
            this.RightMandible307.IsDefault = true;
            this.RightMandible308.IsDefault = true;
            this.RightMandible309.IsDefault = true;
            this.RightMandible310.IsDefault = true;
            this.RightMandible311.IsDefault = true;
            this.LeftMandible401.IsDefault = true;
            this.LeftMandible402.IsDefault = true;
            this.LeftMandible403.IsDefault = true;
            this.LeftMandible404.IsDefault = true;
            this.LeftMandible405.IsDefault = true;
            this.LeftMandible406.IsDefault = true;
            this.LeftMandible407.IsDefault = true;
            this.LeftMandible408.IsDefault = true;
            this.LeftMandible409.IsDefault = true;
            this.LeftMandible410.IsDefault = true;
            this.LeftMandible411.IsDefault = true;
        }
        /// <summary>
        /// Shared toggle handler. IsDefault acts as the selected flag, so each click flips it; the
        /// early return stops the final assignment from selecting a button that was just cleared.
        /// </summary>
        private void btn_Click(object sender, RoutedEventArgs e)
        {

            if (((Button)sender).IsDefault)
            {
                ((Button)sender).IsDefault = false;
                return;
            }
            ((Button)sender).IsDefault = true;
        }
        /// <summary>
        /// Handles the Yes answer. Unlike btn_Click, a second click on a selected Yes leaves it
        /// selected, unless No is also selected, so the label stays MAL0 (normal).
        /// </summary>
        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            // Application.Current.Properties is a dictionary whose Add throws on an existing key,
            // so the entry is removed first; every occlusion handler opens with this same pair of
            // lines.
            Application.Current.Properties.Remove("IsSaveChanged");
            Application.Current.Properties.Add("IsSaveChanged", true);

            // Choosing Yes discards any malocclusion abbreviations and any Functional or
            // Non-functional choice; the label is blanked before the branches below write it
            // again.
            this.isDefaultUnselect();
            this.txtOcclusion.Content = "";
            if (((Button)sender).IsDefault)
            {

                if (this.btnNo.IsDefault || this.btnNo.IsDefault)
                {

                    ((Button)sender).IsDefault = false;
                    this.txtOcclusion.Content = "";
                }
                else
                {
                    this.txtOcclusion.Content = "MAL0 (normal)";
                }
            }
            else
            {
                ((Button)sender).IsDefault = true;
                this.txtOcclusion.Content = "MAL0 (normal)";
            }

            // Both the abbreviation row and the functional prompt row collapse to zero height,
            // because those buttons only apply after No.
            this.btnOcclusionRow.Height = new GridLength(0);
            this.IsthemalocclusionfunctionalpromptRow.Height = new GridLength(0);

            // Whatever branch ran, No and Unable to assess end up unselected, so at most one
            // answer stays selected.
            this.btnNo.IsDefault = false;
            this.btnUnabletoassess.IsDefault = false;
        }
        /// <summary>
        /// Handles the No answer. Unlike Yes and Unable to assess, it opens the abbreviation row
        /// instead of writing a label; the label stays empty until btnMal_Click records an
        /// abbreviation.
        /// </summary>
        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Properties.Remove("IsSaveChanged");
            Application.Current.Properties.Add("IsSaveChanged", true);

            this.isDefaultUnselect();
            this.txtOcclusion.Content = "";

            if (((Button)sender).IsDefault)
            {

                // A click on an already selected No clears it and collapses the row only when
                // another answer is also selected; otherwise No stays selected and the row stays
                // open.
                if (this.btnYes.IsDefault || this.btnUnabletoassess.IsDefault)
                {

                    ((Button)sender).IsDefault = false;
                    this.btnOcclusionRow.Height = new GridLength(0);
                    this.IsthemalocclusionfunctionalpromptRow.Height = new GridLength(0);
                    this.txtOcclusion.Content = "";
                }
                else
                {
                    // A star height lets the abbreviation row take the remaining space. The
                    // functional prompt row stays collapsed because isDefaultUnselect has just
                    // cleared every abbreviation.
                    this.btnOcclusionRow.Height = new GridLength(1, GridUnitType.Star);
                    this.IsthemalocclusionfunctionalpromptRow.Height = new GridLength(0);
                    this.txtOcclusion.Content = "";
                }
            }
            else
            {
                ((Button)sender).IsDefault = true;
                this.btnOcclusionRow.Height = new GridLength(1, GridUnitType.Star);
                this.IsthemalocclusionfunctionalpromptRow.Height = new GridLength(0);
                this.txtOcclusion.Content = "";

            }
            // Yes and Unable to assess are cleared, so No is the only answer that can remain
            // selected.
            this.btnYes.IsDefault = false;
            this.btnUnabletoassess.IsDefault = false;

        }
        /// <summary>
        /// Handles Unable to assess the same way btnYes_Click handles Yes, using Unable to assess
        /// as the label text and clearing Yes and No at the end.
        /// </summary>
        private void btnUnabletoassess_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Properties.Remove("IsSaveChanged");
            Application.Current.Properties.Add("IsSaveChanged", true);

            this.isDefaultUnselect();
            this.txtOcclusion.Content = "";

            if (((Button)sender).IsDefault)
            {

                if (this.btnYes.IsDefault || this.btnNo.IsDefault)
                {

                    ((Button)sender).IsDefault = false;
                    this.txtOcclusion.Content = "";
                }
                else
                {
                    this.txtOcclusion.Content = "Unable to assess";
                }
            }
            else
            {
                ((Button)sender).IsDefault = true;
                this.txtOcclusion.Content = "Unable to assess";
            }
            this.btnOcclusionRow.Height = new GridLength(0);
            this.IsthemalocclusionfunctionalpromptRow.Height = new GridLength(0);

            this.btnYes.IsDefault = false;
            this.btnNo.IsDefault = false;
        }
        /// <summary>
        /// Shared handler for the six malocclusion abbreviation buttons. It toggles the sender,
        /// then rebuilds the label from every selected abbreviation plus the functional choice.
        /// </summary>
        private void btnMal_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Properties.Remove("IsSaveChanged");
            Application.Current.Properties.Add("IsSaveChanged", true);

            // malname collects the full label text. The shared ListMlocValue keeps only the
            // abbreviations, so that btnYesPro_Click and btnNoPro_Click can append their own
            // suffix to it.
            string malname = "";
            ListMlocValue = "";

            // text is the separator. It is empty before the first item and a slash after it, so
            // the label never starts with a slash.
            string text = string.Empty;
            if (((Button)sender).IsDefault)
            {
                ((Button)sender).IsDefault = false;
            }
            else
            {
                ((Button)sender).IsDefault = true;
            }
            // A new dictionary is built on each click. Keys 1 to 6 stand for the abbreviation
            // buttons in the order they are checked below, and keys 7 and 8 stand for Functional
            // and Non-functional. Entries are added in key order, and the joined text follows that
            // order.
            Dictionary<int, string> ListMloc = new Dictionary<int, string>();

            if (this.btnMal1.IsDefault)
            {
                ListMloc.Add(1, this.btnMal1.Content.ToString());
            }
            else
            {
                ListMloc.Remove(1);
            }
            if (this.btnMal2.IsDefault)
            {
                ListMloc.Add(2, this.btnMal2.Content.ToString());
            }
            else
            {
                ListMloc.Remove(2);
            }
            if (this.btnMal3.IsDefault)
            {
                ListMloc.Add(3, this.btnMal3.Content.ToString());
            }
            else
            {
                ListMloc.Remove(3);
            }
            if (this.btnCxb.IsDefault)
            {
                ListMloc.Add(4, this.btnCxb.Content.ToString());
            }
            else
            {
                ListMloc.Remove(4);
            }

            if (this.btnRxb.IsDefault)
            {
                ListMloc.Add(5, this.btnRxb.Content.ToString());
            }
            else
            {
                ListMloc.Remove(5);
            }
            if (this.btnMmaLtoR.IsDefault)
            {
                ListMloc.Add(6, this.btnMmaLtoR.Content.ToString());
            }
            else
            {
                ListMloc.Remove(6);
            }

            if (this.btnYesPro.IsDefault)
            {
                // The functional keys use fixed words rather than button content; the words match
                // the suffixes that btnYesPro_Click and btnNoPro_Click write.
                ListMloc.Add(7, "Functional");
            }
            else
            {
                ListMloc.Remove(7);
            }
            if (this.btnNoPro.IsDefault)
            {
                ListMloc.Add(8, "Non-functional");
            }
            else
            {
                ListMloc.Remove(8);
            }

            // Any selection opens the functional prompt row, so the Functional and Non-functional
            // buttons appear once an abbreviation is picked.
            if (ListMloc.Count != 0)
            {
                this.IsthemalocclusionfunctionalpromptRow.Height = new GridLength(1, GridUnitType.Star);
                foreach (KeyValuePair<int, string> item in ListMloc)
                {

                    // Example: with btnMal2 and btnRxb selected and Functional chosen, malname
                    // becomes the Mal2 content, a slash, the Rxb content, a slash and Functional.
                    // ListMlocValue holds the same text without the last slash and Functional.
                    malname = malname + text + item.Value;
                    if ((item.Key != 7) && (item.Key != 8))
                    {
                        ListMlocValue = ListMlocValue + text + item.Value;
                    }
                    text = "/";
                    // A single entry with key 7 or 8 means the last abbreviation was just
                    // deselected while Functional or Non-functional was still on. A functional
                    // choice cannot stand alone, so the row collapses and all eight buttons are
                    // reset.
                    if (ListMloc.Count == 1)
                    {
                        if ((item.Key == 7) || (item.Key == 8))
                        {
                            this.IsthemalocclusionfunctionalpromptRow.Height = new GridLength(0);
                            this.txtOcclusion.Content = "";
                            malname = "";
                            this.isDefaultUnselect();
                        }

                    }
                }

            }
            else
            {
                // With nothing selected, the functional prompt row is hidden again.
                this.IsthemalocclusionfunctionalpromptRow.Height = new GridLength(0);
            }


            // This assignment runs after the loop, so it overrides any blanking done inside it.
            // When the reset branch ran, malname is empty and the label ends up blank.
            this.txtOcclusion.Content = malname;
        }
        /// <summary>
        /// Clears all eight malocclusion-related buttons: the six abbreviations plus Functional and
        /// Non-functional. The Yes, No and Unable to assess handlers call it, so a change of answer
        /// starts from an empty abbreviation set.
        /// </summary>
        private void isDefaultUnselect()
        {
            this.btnMal1.IsDefault = false;
            this.btnMal2.IsDefault = false;
            this.btnMal3.IsDefault = false;
            this.btnCxb.IsDefault = false;
            this.btnRxb.IsDefault = false;
            this.btnMmaLtoR.IsDefault = false;
            this.btnYesPro.IsDefault = false;
            this.btnNoPro.IsDefault = false;
        }
        /// <summary>
        /// Handles Functional. It toggles the button, keeps it exclusive with Non-functional and
        /// rewrites the label as the abbreviations from the last btnMal_Click plus a suffix.
        /// </summary>
        private void btnYesPro_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Properties.Remove("IsSaveChanged");
            Application.Current.Properties.Add("IsSaveChanged", true);

            ListMlocFunctionalValue = "";
            // A functional choice needs at least one abbreviation. Without one, nothing is toggled
            // and a notice asks the user to pick an abbreviation.
            if (this.btnMal1.IsDefault || this.btnMal2.IsDefault || this.btnMal3.IsDefault || this.btnCxb.IsDefault || this.btnRxb.IsDefault || this.btnMmaLtoR.IsDefault)
            {
                if (((Button)sender).IsDefault)
                {

                    ((Button)sender).IsDefault = false;
                    this.btnYesPro.IsDefault = false;
                    this.btnNoPro.IsDefault = false;
                    ListMlocFunctionalValue = "";
                }
                else
                {
                    ((Button)sender).IsDefault = true;
                    this.btnYesPro.IsDefault = true;
                    this.btnNoPro.IsDefault = false;
                    // The leading slash joins the suffix to ListMlocValue. For example, if
                    // ListMlocValue holds two abbreviations joined by a slash, the label becomes
                    // those two followed by /Functional.
                    ListMlocFunctionalValue = "/Functional";
                }
                this.txtOcclusion.Content = "";
                this.txtOcclusion.Content = ListMlocValue + ListMlocFunctionalValue;


            }
            else
            {
                ListMlocFunctionalValue = "";
                frmAllertConfirmFor_OK frmconfirm = new frmAllertConfirmFor_OK("EVVETIA Notice", "Please select at least one malocclusion abbreviation.", false);
                frmconfirm.ShowDialog();

            }


        }
        /// <summary>
        /// Counterpart of btnYesPro_Click for Non-functional. It checks the same precondition and
        /// shows the same notice, clears Functional when Non-functional is selected and uses
        /// /Non-functional as the suffix.
        /// </summary>
        private void btnNoPro_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Properties.Remove("IsSaveChanged");
            Application.Current.Properties.Add("IsSaveChanged", true);

            ListMlocFunctionalValue = "";
            if (this.btnMal1.IsDefault || this.btnMal2.IsDefault || this.btnMal3.IsDefault || this.btnCxb.IsDefault || this.btnRxb.IsDefault || this.btnMmaLtoR.IsDefault)
            {
                if (((Button)sender).IsDefault)
                {

                    ((Button)sender).IsDefault = false;
                    this.btnYesPro.IsDefault = false;
                    this.btnNoPro.IsDefault = false;
                    ListMlocFunctionalValue = "";
                }
                else
                {
                    ((Button)sender).IsDefault = true;
                    this.btnYesPro.IsDefault = false;
                    this.btnNoPro.IsDefault = true;
                    ListMlocFunctionalValue = "/Non-functional";
                }
                this.txtOcclusion.Content = "";
                this.txtOcclusion.Content = ListMlocValue + ListMlocFunctionalValue;

            }
            else
            {
                ListMlocFunctionalValue = "";
                frmAllertConfirmFor_OK frmconfirm = new frmAllertConfirmFor_OK("EVVETIA Notice", "Please select at least one malocclusion abbreviation.", false);
                frmconfirm.ShowDialog();
            }


        }
        /// <summary>
        /// Maps a tab index to the name used in chart file names and image controls: 1 is MaxR, 2
        /// is ManR, 3 is MaxL and 4 is ManL. Any other index, such as 0, gives GeneralInfo, which
        /// matches none of the branches in SetImage.
        /// </summary>
        string GetRadTabName(int index)
        {
            string tabName = "GeneralInfo";

            switch (index)
            {
                case 1: tabName = "MaxR"; break;
                case 2: tabName = "ManR"; break;
                case 3: tabName = "MaxL"; break;
                case 4: tabName = "ManL"; break;
            }
            return tabName;
        }
        #region Dental Chart Files Process

        /// <summary>
        /// Prepares the chart image for one quadrant tab and shows it through SetImage. A saved
        /// image for this patient and chart is used unless IsChange is set. Otherwise the method
        /// uses the system SVG template for the species, dentition and tab, downloading it first if
        /// it is missing.
        /// </summary>
        public void LoadDentalChartFile(string PatientID, string Species, int tabindex)
        {

            Uri filePath = new Uri(CommonResource.GetFileUrl(Guid.NewGuid()), UriKind.Absolute);
            // Any dentition text other than Permanent maps to D. Example: species C, Permanent and
            // tab index 1 give the file name CPMaxR.
            string DentitionTypeName = (this.rcbDentitionType.Text.ToString() == "Permanent") ? "P" : "D";
            string fileName = Species + DentitionTypeName + GetRadTabName(tabindex);
            // The saved images sit under BasePath, the practice ID, the patient ID, the chart type
            // name and the chart ID. For CPMaxR the four candidate files are CPMaxR.Jpeg,
            // CPMaxR_Edit.Jpeg, FinalCPMaxR.Jpeg and EditCPMaxR.Jpeg.
            string Download_Path = currentUser.BasePath + "\\" + currentUser.CurrentUser.PracticeID.ToString() + "\\" + PatientID + "\\" + Constants.ChartType.DentalChart.ToString() + "\\" + this.txtChartID.Text + "\\" + fileName + ".Jpeg";
            string EditPaint_Download_Path = currentUser.BasePath + "\\" + currentUser.CurrentUser.PracticeID.ToString() + "\\" + PatientID + "\\" + Constants.ChartType.DentalChart.ToString() + "\\" + this.txtChartID.Text + "\\" + fileName + "_Edit.Jpeg";
            string Final_Download_Path = currentUser.BasePath + "\\" + currentUser.CurrentUser.PracticeID.ToString() + "\\" + PatientID + "\\" + Constants.ChartType.DentalChart.ToString() + "\\" + this.txtChartID.Text + "\\Final" + fileName + ".Jpeg";
            string Edit_Download_Path = currentUser.BasePath + "\\" + currentUser.CurrentUser.PracticeID.ToString() + "\\" + PatientID + "\\" + Constants.ChartType.DentalChart.ToString() + "\\" + this.txtChartID.Text + "\\Edit" + fileName + ".Jpeg";
            // Working copies go to a Temp folder under BasePath, which is created when missing so
            // the copies below have a target directory.
            string Temp_File_Path = currentUser.BasePath + "\\Temp\\";
            if (!Directory.Exists(Temp_File_Path))
                Directory.CreateDirectory(Temp_File_Path);

            // Each working copy gets a new GUID in its name, so repeated loads never target an
            // earlier copy; File.Copy without the overwrite flag would throw on an existing file.
            string Temp_Path = Temp_File_Path + Guid.NewGuid().ToString() + "_" + fileName + ".Jpeg";
            string EditPaint_Temp_Path = Temp_File_Path + Guid.NewGuid().ToString() + "_Edit.Jpeg";
            string Final_Image_Path = Temp_File_Path + Guid.NewGuid().ToString() + "_Final.Jpeg";
            string Edit_Image_Path = Temp_File_Path + "Edit" + fileName + "_" + Guid.NewGuid().ToString() + ".Jpeg";
            //downloaded file exist on specified folder
            bool IsEditForm = false;
            // IsEditForm records that a saved chart exists and IsChange is not set. IsChange is
            // checked again for each optional image.
            if (File.Exists(Download_Path) && !IsChange)
            {
                IsEditForm = true;
                // Copies are made only while at least one quadrant image is empty. When all four
                // images are set, the temp paths point at files that do not exist, and SetImage
                // only adjusts layout because it loads a source only into an empty image.
                if (this.MaxR.Source == null || this.MaxL.Source == null || this.ManR.Source == null || this.ManL.Source == null)
                {
                    // In this branch the base image is always copied; the edit-paint, final and
                    // edit images are copied only when they exist.
                    System.IO.File.Copy(Download_Path, Temp_Path);
                    if (File.Exists(EditPaint_Download_Path) && !IsChange)
                    {
                        System.IO.File.Copy(EditPaint_Download_Path, EditPaint_Temp_Path);
                    }
                    if (File.Exists(Final_Download_Path) && !IsChange)
                    {
                        System.IO.File.Copy(Final_Download_Path, Final_Image_Path);
                    }
                    if (File.Exists(Edit_Download_Path) && !IsChange)
                    {
                        System.IO.File.Copy(Edit_Download_Path, Edit_Image_Path);
                    }
                }

            }
            else
            {

                // Template path, for example System\Image\DentalChart\CPMaxR.svg under BasePath.
                string systemPath = currentUser.BasePath + "\\System\\Image\\DentalChart\\" + fileName + ".svg";
                if (!File.Exists(systemPath))
                {
                    // After the download attempt the file is checked again. savefile receives the
                    // template and Temp_Path, the file that SetImage falls back to.
                    CommonResource.DownloadSystemFolderFile(@"System\Image\DentalChart", fileName + ".svg");
                    if (File.Exists(systemPath))
                    {
                        savefile(systemPath, fileName, Temp_Path);
                    }
                    else
                    {
                        // If the template is still missing, the path is logged, all four quadrant
                        // images are emptied and collapsed to zero width, and the method returns
                        // without calling SetImage.
                        CommonResource.logResponsetime(systemPath, "");
                        this.MaxR.Source = null;
                        this.MaxL.Source = null;
                        this.ManR.Source = null;
                        this.ManL.Source = null;
                        this.MaxR.Width = 0;
                        this.MaxL.Width = 0;
                        this.ManL.Width = 0;
                        this.ManR.Width = 0;
                        return;
                    }
                }
                else
                {
                    savefile(systemPath, fileName, Temp_Path);

                }

            }
            // Temp paths that were never filled do not exist, and SetImage's File.Exists checks
            // treat them as absent.
            SetImage(tabindex, Temp_Path, IsEditForm, Species, EditPaint_Temp_Path, Final_Image_Path);
        }


        /// <summary>
        /// With OnLoad, BitmapImage reads the whole file during EndInit and then releases it, so
        /// temp files are not held open. The path must be absolute, because UriKind.Absolute
        /// rejects a relative one.
        /// </summary>
        BitmapImage CreateImage(string Uri)
        {
            BitmapImage img = new BitmapImage();
            img.BeginInit();
            img.CacheOption = BitmapCacheOption.OnLoad;
            img.UriSource = new Uri(@Uri, UriKind.Absolute);
            img.EndInit();
            return img;
        }
        /// <summary>
        /// For the given tab, fills the quadrant image if it is still empty, then sets its height
        /// and margins. The source order is the edit-paint copy, then the final copy, then
        /// Temp_Path; the first two are skipped while IsChange is set.
        /// </summary>
        public void SetImage(int tabindex, string Temp_Path, bool IsEditForm, string Species, string EditPaint_Temp_Path, string Final_Image_Path)
        {
            string tabName = GetRadTabName(tabindex);
            // Unlike LoadDentalChartFile, this keeps the full dentition text. Only Permanent is
            // matched; any other text takes the second set of margins.
            string DentitionTypeName = rcbDentitionType.Text;
            if (tabName == "MaxR")
            {
                // An image that is already set is not reloaded, so a later call for the same tab
                // only updates the layout.
                if (this.MaxR.Source == null)
                {

                    if (File.Exists(EditPaint_Temp_Path) && !IsChange)
                    {
                        this.MaxR.Source = CreateImage(EditPaint_Temp_Path);
                    }
                    else if (File.Exists(Final_Image_Path) && !IsChange)
                    {
                        this.MaxR.Source = CreateImage(Final_Image_Path);
                    }
                    else
                    {
                        this.MaxR.Source = CreateImage(Temp_Path);
                    }
                }

                // Species C gets a height of 164 and any other species 174. The grid's left margin
                // depends on species and dentition: in this quadrant, 43 for C with Permanent and
                // 50 for C otherwise.
                if (Species == "C")
                {
                    this.MaxR.Height = 164;
                    if (DentitionTypeName == "Permanent")
                    {
                        this.wpl101Upper.Margin = new Thickness(3, 10, 0, 10);
                        this.GridMaxR.Margin = new Thickness(43, 0, 0, 0);

                    }
                    else
                    {
                        this.wpl101Upper.Margin = new Thickness(3, 10, 0, 10);
                        this.GridMaxR.Margin = new Thickness(50, 0, 0, 0);
                    }

                }
                else
                {
                    this.MaxR.Height = 174;
                    if (DentitionTypeName == "Permanent")
                    {
                        this.wpl101Upper.Margin = new Thickness(3, 10, 0, 10);
                        this.GridMaxR.Margin = new Thickness(50, 0, 0, 0);

                    }
                    else
                    {
                        this.wpl101Upper.Margin = new Thickness(3, 10, 0, 10);
                        this.GridMaxR.Margin = new Thickness(44, 0, 0, 0);
                    }

                }
            }
            // MaxL follows the same pattern with its own left margins: 43 or 36 for C, and 50 or
            // 44 for other species.
            if (tabName == "MaxL")
            {
                if (this.MaxL.Source == null)
                {
                    if (File.Exists(EditPaint_Temp_Path) && !IsChange)
                    {
                        this.MaxL.Source = CreateImage(EditPaint_Temp_Path);
                    }
                    else if (File.Exists(Final_Image_Path) && !IsChange)
                    {
                        this.MaxL.Source = CreateImage(Final_Image_Path);
                    }
                    else
                    {
                        this.MaxL.Source = CreateImage(Temp_Path);
                    }
                }

                if (Species == "C")
                {
                    this.MaxL.Height = 164;
                    if (DentitionTypeName == "Permanent")
                    {
                        this.wpnl201Upper.Margin = new Thickness(3, 10, 0, 10);
                        this.GridMaxL.Margin = new Thickness(43, 0, 0, 0);
                    }
                    else
                    {
                        this.wpnl201Upper.Margin = new Thickness(3, 10, 0, 10);
                        this.GridMaxL.Margin = new Thickness(36, 0, 0, 0);
                    }

                }
                else
                {
                    this.MaxL.Height = 174;
                    if (DentitionTypeName == "Permanent")
                    {
                        this.wpnl201Upper.Margin = new Thickness(3, 10, 0, 10);
                        this.GridMaxL.Margin = new Thickness(50, 0, 0, 0);
                    }
                    else
                    {
                        this.wpnl201Upper.Margin = new Thickness(3, 10, 0, 10);
                        this.GridMaxL.Margin = new Thickness(44, 0, 0, 0);

                    }

                }
            }
            // ManR positions the wpnl401Upper panel. Its left margins are 43 or 50 for C, and 49
            // or 38 for other species.
            if (tabName == "ManR")
            {
                if (this.ManR.Source == null)
                {
                    if (File.Exists(EditPaint_Temp_Path) && !IsChange)
                    {
                        this.ManR.Source = CreateImage(EditPaint_Temp_Path);
                    }
                    else if (File.Exists(Final_Image_Path) && !IsChange)
                    {
                        this.ManR.Source = CreateImage(Final_Image_Path);
                    }
                    else
                    {
                        this.ManR.Source = CreateImage(Temp_Path);
                    }
                }

                if (Species == "C")
                {
                    this.ManR.Height = 164;
                    if (DentitionTypeName == "Permanent")
                    {
                        this.wpnl401Upper.Margin = new Thickness(3, 10, 0, 10);
                        this.GridManR.Margin = new Thickness(43, 0, 0, 0);

                    }
                    else
                    {
                        this.wpnl401Upper.Margin = new Thickness(3, 10, 0, 10);
                        this.GridManR.Margin = new Thickness(50, 0, 0, 0);

                    }


                }
                else
                {
                    this.ManR.Height = 174;
                    if (DentitionTypeName == "Permanent")
                    {
                        this.wpnl401Upper.Margin = new Thickness(3, 10, 0, 10);
                        this.GridManR.Margin = new Thickness(49, 0, 0, 0);
                    }
                    else
                    {
                        this.wpnl401Upper.Margin = new Thickness(3, 10, 0, 10);
                        this.GridManR.Margin = new Thickness(38, 0, 0, 0);

                    }

                }

            }
            // ManL positions the wpnl301Upper panel. Its left margins are 43 or 36 for C, and 34
            // or 38 for other species.
            if (tabName == "ManL")
            {
                if (this.ManL.Source == null)
                {
                    if (File.Exists(EditPaint_Temp_Path) && !IsChange)
                    {
                        this.ManL.Source = CreateImage(EditPaint_Temp_Path);
                    }
                    else if (File.Exists(Final_Image_Path) && !IsChange)
                    {
                        this.ManL.Source = CreateImage(Final_Image_Path);
                    }
                    else
                    {
                        this.ManL.Source = CreateImage(Temp_Path);
                    }
                }

                if (Species == "C")
                {
                    this.ManL.Height = 164;
                    if (DentitionTypeName == "Permanent")
                    {
                        this.wpnl301Upper.Margin = new Thickness(3, 10, 0, 10);
                        this.GridManL.Margin = new Thickness(43, 0, 0, 0);
                    }
                    else
                    {
                        this.wpnl301Upper.Margin = new Thickness(3, 10, 0, 10);
                        this.GridManL.Margin = new Thickness(36, 0, 0, 0);

                    }

                }
                else
                {
                    this.ManL.Height = 174;
                    if (DentitionTypeName == "Permanent")
                    {
                        // Only this case gives the panel a right margin of 10 instead of 0.
                        this.wpnl301Upper.Margin = new Thickness(3, 10, 10, 10);
                        this.GridManL.Margin = new Thickness(34, 0, 0, 0);
                    }
                    else
                    {
                        this.wpnl301Upper.Margin = new Thickness(3, 10, 0, 10);
                        this.GridManL.Margin = new Thickness(38, 0, 0, 0);

                    }

                }
            }
        }
        #endregion


    }
}
