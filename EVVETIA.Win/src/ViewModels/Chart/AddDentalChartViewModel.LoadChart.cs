/*
 * Loads one quadrant of a dental chart into the _AddDentalChart view and swaps in a merged image
 * when an earlier edit of that quadrant is found. The tab index picks the quadrant, and savefile
 * turns the chart XML into the template picture that is shown first. When IsAutoSaveDefault is
 * set, the method looks for a saved edit for the same quadrant and patient: first the newest
 * matching copy in the user's Temp folder, then the patient's chart folder. If one is found, the
 * edit and a copy of the template go to OverlayImage, and the merged result replaces the template
 * on screen. All working copies get fresh GUID names in Temp, so repeated loads add files there
 * rather than replace them.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using System.Windows;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Media.Imaging;
using System.Xml;
using System.Windows.Controls;
using System.Drawing.Printing;
using QuickZip.IO.PIDL.UserControls;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Common;
using AForge.Imaging.Filters;
using System.Runtime.InteropServices;
using EVVETIA.Win.Views.Partial;
using Telerik.Windows.Controls.ScheduleView;
using System.Net.Mail;
using EVVETIA.Win.Views.Partial.Chart;
using BusinessObjects;
using EVVETIA.Objects.Constants;

namespace EVVETIA.Win.ViewModels.Chart
{
    public partial class AddDentalChartViewModel : GenericFormViewModel
    {
        /// <summary>
        /// This function enables the user to load a saved chart's templates.
        /// </summary>
        private void LoadDentalChart(int dentitionId, int SpeciesID, XmlDocument xmlDocument, int tabindex, bool pAutosave = false)
        {
            // Only the exact text "Canine" gives "C". Any other species text, empty text included,
            // gives "F", and this letter starts every image name built below.
            var Species = ((_AddDentalChart)View).txtSpecies.Content.ToString() == "Canine" ? "C" : "F";
            // Only "Permanent" gives "P", and anything else gives "D". The image name follows this
            // combo text, while the margins and heights set at the end of each case follow the
            // dentitionId parameter.
            var Dentition = ((_AddDentalChart)View).rcbDentitionType.Text.ToString() == "Permanent" ? "P" : "D";
            // With no patient selected, Guid.Empty is used, so every unselected load shares one
            // name pattern in Temp. A selected value whose text is not a GUID makes the Guid
            // constructor throw FormatException.
            var PatientID = ((_AddDentalChart)View).rcbPatient.SelectedValue == null ? Guid.Empty : new Guid(((_AddDentalChart)View).rcbPatient.SelectedValue.ToString());
            // The chart id is used only in the chart-folder fallback path. Empty text leaves an
            // empty folder segment in that path.
            var DocumentID = ((_AddDentalChart)View).txtChartID.Text;

            // Both values name the Temp folder under BasePath: path is joined by plain
            // concatenation, DBPath by Path.Combine, which adds a separator only when BasePath
            // lacks one. The folder scan and the edit copies use path, while the Temp lookup and
            // the merged images use DBPath.
            var path = currentUser.BasePath + "\\Temp";
            var DBPath = System.IO.Path.Combine(currentUser.BasePath, "Temp");

            // The folder has to exist before GetFiles is called on it below, or the scan would
            // throw DirectoryNotFoundException.
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            // Each case calls GetFiles on this one DirectoryInfo when it runs, so the scan sees
            // the folder's contents at that moment.
            var dir = new DirectoryInfo(path);

            // SpeciesID 1 selects the layout with image height 164. Any other value, zero or
            // negative included, takes the else branch with height 174. The letter in the image
            // names still comes from the species text, not from SpeciesID.
            if (SpeciesID == 1)
            {
                // Tab 1 or 5 loads maxillary right, 2 or 6 maxillary left, 3 or 7 mandibular left,
                // and 4 or 8 mandibular right. Any other value matches no case, and the method
                // returns with the view unchanged.
                switch (tabindex)
                {
                    /*Maxillary Right*/
                    case 1:
                    case 5:
                        // A quadrant is loaded only when its paint text box holds text, the call
                        // is an autosave, or _isCopy is set. Otherwise its image is left as it is.
                        if (((_AddDentalChart)View).txtMaxRPaint.Text != "" || pAutosave == true || _isCopy == true)
                        {
                            // Example: canine permanent gives "CPMaxR" and feline deciduous gives
                            // "FDMaxR". This key is passed to savefile and embedded in every file
                            // name for the quadrant.
                            string tempimgname = Species + Dentition + "MaxR";
                            // Stays false unless a saved edit is actually copied. Only then does
                            // the overlay step run.
                            bool hassaveddoc = false;
                            // Example: Temp\EditCPMaxR_<patient>_<new guid>.Jpeg. The fresh GUID
                            // keeps the non-overwriting File.Copy from finding an existing target.
                            // The name also fits the search pattern, so a later load can pick this
                            // copy up.
                            string outputPath = path + "\\Edit" + tempimgname + "_" + PatientID + "_" + Guid.NewGuid() + ".Jpeg";

                            // With autosave off, no saved edit is looked for, and only the plain
                            // template is shown.
                            if (IsAutoSaveDefault)
                            {
                                // Stays empty when no name in Temp matches.
                                string Filename = string.Empty;
                                // Files are sorted newest first, so the first match is the most
                                // recent autosave for this quadrant and patient. The "_" around the
                                // patient's id keeps another quadrant's or patient's copy out.
                                foreach (var file in dir.GetFiles().OrderByDescending(f => f.LastWriteTimeUtc))
                                {
                                    // Contains, not StartsWith, is used here. Because of the
                                    // trailing underscore, the merged "_Final" images, which lack
                                    // "Edit" before the key, never match.
                                    if (file.Name.Contains("Edit" + tempimgname + "_" + PatientID + "_"))
                                    {
                                        // The first hit is taken, and the loop stops at once.
                                        Filename = file.Name;
                                        break;
                                    }
                                }

                                // When Filename is empty, Combine returns DBPath itself.
                                // File.Exists is false for a directory, so the lookup falls
                                // through to the chart-folder file.
                                string dbfile = System.IO.Path.Combine(DBPath, Filename);

                                // Chart-folder fallback:
                                // BasePath\PracticeID\PatientID\<PerioDental chart
                                // type>\DocumentID\EditCPMaxR.Jpeg. This name has no patient or
                                // GUID suffix, so the folder holds one saved edit per quadrant per
                                // chart.
                                string extfile = currentUser.BasePath + "\\" + currentUser.CurrentUser.PracticeID + "\\" + PatientID.ToString() + "\\" + EVVETIA.Objects.Constants.ChartType.PerioDental + "\\" + DocumentID + "\\Edit" + tempimgname + ".Jpeg";

                                // A matching Temp copy is preferred over the chart-folder file, so
                                // the newest autosaved edit takes precedence over the stored one.
                                if (File.Exists(dbfile))
                                {
                                    // From here on only the copy at outputPath is used; it is the
                                    // edit handed to OverlayImage.
                                    File.Copy(dbfile, outputPath);
                                    hassaveddoc = true;
                                }
                                else if (File.Exists(extfile))
                                {
                                    // Used only when Temp has no match, for example on the first
                                    // load of a stored chart in a session.
                                    File.Copy(extfile, outputPath);
                                    hassaveddoc = true;
                                }
                            }

                            // The template is always loaded and shown first, whether or not an
                            // edit was found.
                            var MaxTemplatesource = new BitmapImage();
                            MaxTemplatesource.BeginInit();
                            // OnLoad reads the whole image during EndInit, so the file is not held
                            // open afterwards, and a missing or unreadable file raises its error
                            // at EndInit.
                            MaxTemplatesource.CacheOption = BitmapCacheOption.OnLoad;
                            // savefile receives the chart XML and the image key and returns the
                            // path to load. UriKind.Absolute makes a relative path throw
                            // UriFormatException.
                            MaxTemplatesource.UriSource = new Uri(savefile(xmlDocument, tempimgname), UriKind.Absolute);
                            MaxTemplatesource.EndInit();

                            ((_AddDentalChart)View).MaxR.Source = MaxTemplatesource;

                            // The merge runs only when an edit was copied into outputPath.
                            if (hassaveddoc)
                            {
                                // Example: Temp\<new guid>_CPMaxR.Jpeg, a private copy of the
                                // template for the merge.
                                var FinalImgFileName = DBPath + "\\" + Guid.NewGuid() + "_" + tempimgname + ".Jpeg";
                                var imagename = ((_AddDentalChart)View).MaxR.Source.ToString().Replace("file:///", "");

                                // Backslashes are swapped in so the string works as a local path
                                // for File.Copy.
                                imagename = imagename.Replace("/", "\\");

                                // If the displayed template's path already contains "_Final", no
                                // overlay is made, and the edit copy at outputPath simply stays in
                                // Temp.
                                if (!imagename.Contains("_Final"))
                                {
                                    // The target name is new, so the overwrite flag only matters
                                    // if a GUID ever repeats.
                                    File.Copy(imagename, FinalImgFileName, true);

                                    // Example: Temp\<guid>_FinalCPMaxR.Jpeg. The "_Final" marker
                                    // lets the check above recognise this merged image if it is
                                    // ever the displayed source.
                                    string FinalfileName = System.IO.Path.Combine(DBPath, Guid.NewGuid() + "_Final" + tempimgname + ".Jpeg");

                                    // OverlayImage gets the template copy, the image key, the edit
                                    // copy and the target path. The lines below load the target
                                    // path, so the merged image must exist there by then or
                                    // EndInit throws.
                                    OverlayImage(FinalImgFileName, tempimgname, outputPath, FinalfileName);

                                    // This follows the same OnLoad pattern as the template load,
                                    // so the merged file is not locked once it is shown.
                                    var MaxTemplateFinalsource = new BitmapImage();
                                    MaxTemplateFinalsource.BeginInit();
                                    MaxTemplateFinalsource.CacheOption = BitmapCacheOption.OnLoad;
                                    // The merged image now replaces the template as the quadrant's
                                    // source.
                                    MaxTemplateFinalsource.UriSource = new Uri(FinalfileName, UriKind.Absolute);
                                    MaxTemplateFinalsource.EndInit();

                                    ((_AddDentalChart)View).MaxR.Source = MaxTemplateFinalsource;
                                }
                            }

                            // In this layout both arms give maxillary right the same margin and
                            // height, so dentitionId has no effect on it.
                            if (dentitionId == (int)DentitionType.Deciduous)
                            {
                                ((_AddDentalChart)View).wpl101Upper.Margin = new Thickness(3, 10, 0, 10);
                                ((_AddDentalChart)View).MaxR.Height = 164;
                            }
                            else
                            {
                                ((_AddDentalChart)View).wpl101Upper.Margin = new Thickness(3, 10, 0, 10);
                                ((_AddDentalChart)View).MaxR.Height = 164;
                            }
                        }
                        // Breaking here loads exactly one quadrant per call.
                        break;
                    /*Mandibular Right*/
                    case 4:
                    // Mandibular right follows the same steps as maxillary right, with its own
                    // paint box, image key and image control.
                    case 8:
                        // Mandibular right is gated by its own paint box, txtManRPaint.
                        if (((_AddDentalChart)View).txtManRPaint.Text != "" || pAutosave == true || _isCopy == true)
                        {
                            // Example: feline deciduous gives "FDManR".
                            string tempimgname = Species + Dentition + "ManR";
                            bool hassaveddoc = false;
                            // Both the edit copy name and the search pattern below include "ManR",
                            // so the other quadrants' copies in Temp are never picked up for this
                            // one.
                            string outputPath = path + "\\Edit" + tempimgname + "_" + PatientID + "_" + Guid.NewGuid() + ".Jpeg";

                            // The edit lookup runs only with autosave on.
                            if (IsAutoSaveDefault)
                            {
                                string Filename = string.Empty;
                                // The folder is listed again for this case, newest first.
                                foreach (var file in dir.GetFiles().OrderByDescending(f => f.LastWriteTimeUtc))
                                {
                                    if (file.Name.Contains("Edit" + tempimgname + "_" + PatientID + "_"))
                                    {
                                        Filename = file.Name;
                                        break;
                                    }
                                }

                                // An empty Filename again resolves to the folder itself and fails
                                // File.Exists.
                                string dbfile = System.IO.Path.Combine(DBPath, Filename);

                                // The chart-folder file for this quadrant is EditCPManR.Jpeg, or
                                // whichever key applies, inside the chart's folder.
                                string extfile = currentUser.BasePath + "\\" + currentUser.CurrentUser.PracticeID + "\\" + PatientID.ToString() + "\\" + EVVETIA.Objects.Constants.ChartType.PerioDental + "\\" + DocumentID + "\\Edit" + tempimgname + ".Jpeg";

                                if (File.Exists(dbfile))
                                {
                                    // Copying into a fresh Temp name keeps the found edit apart
                                    // from the copy later passed to OverlayImage.
                                    File.Copy(dbfile, outputPath);
                                    hassaveddoc = true;
                                }
                                else if (File.Exists(extfile))
                                {
                                    File.Copy(extfile, outputPath);
                                    hassaveddoc = true;
                                }
                            }

                            // The template for mandibular right is shown first, whatever the
                            // lookup found.
                            var ManTemplatesource = new BitmapImage();
                            ManTemplatesource.BeginInit();
                            ManTemplatesource.CacheOption = BitmapCacheOption.OnLoad;
                            // savefile is called once per load, so every load rebuilds the
                            // template from the XML it is given.
                            ManTemplatesource.UriSource = new Uri(savefile(xmlDocument, tempimgname), UriKind.Absolute);
                            ManTemplatesource.EndInit();

                            ((_AddDentalChart)View).ManR.Source = ManTemplatesource;

                            // The overlay runs only when a saved edit reached outputPath.
                            if (hassaveddoc)
                            {
                                var FinalImgFileName = DBPath + "\\" + Guid.NewGuid() + "_" + tempimgname + ".Jpeg";
                                // The path is taken back from the displayed source, so whatever
                                // savefile returned is what gets copied and merged.
                                var imagename = ((_AddDentalChart)View).ManR.Source.ToString().Replace("file:///", "");

                                imagename = imagename.Replace("/", "\\");

                                // A source path already containing "_Final" skips the merge.
                                if (!imagename.Contains("_Final"))
                                {
                                    // The template is copied to a new GUID name in Temp before
                                    // merging.
                                    File.Copy(imagename, FinalImgFileName, true);

                                    // The merged target is named "<guid>_FinalXXManR.Jpeg" in
                                    // Temp.
                                    string FinalfileName = System.IO.Path.Combine(DBPath, Guid.NewGuid() + "_Final" + tempimgname + ".Jpeg");

                                    // OverlayImage receives the template copy first and the edit
                                    // copy third.
                                    OverlayImage(FinalImgFileName, tempimgname, outputPath, FinalfileName);

                                    // The merged file replaces the template on the ManR control
                                    // once loaded.
                                    var ManTemplateFinalsource = new BitmapImage();
                                    ManTemplateFinalsource.BeginInit();
                                    ManTemplateFinalsource.CacheOption = BitmapCacheOption.OnLoad;
                                    ManTemplateFinalsource.UriSource = new Uri(FinalfileName, UriKind.Absolute);
                                    ManTemplateFinalsource.EndInit();

                                    ((_AddDentalChart)View).ManR.Source = ManTemplateFinalsource;
                                }
                            }

                            // In this layout mandibular right moves wpnl401Upper: left margin 3
                            // for deciduous, 4 otherwise, with height 164 either way.
                            if (dentitionId == (int)DentitionType.Deciduous)
                            {
                                ((_AddDentalChart)View).wpnl401Upper.Margin = new Thickness(3, 10, 0, 10);
                                ((_AddDentalChart)View).ManR.Height = 164;
                            }
                            else
                            {
                                ((_AddDentalChart)View).wpnl401Upper.Margin = new Thickness(4, 10, 0, 10);
                                ((_AddDentalChart)View).ManR.Height = 164;
                            }
                        }
                        // One quadrant per call, as above.
                        break;
                    /*Maxillary Left*/
                    case 2:
                    // Maxillary left follows the same sequence with the MaxL controls.
                    case 6:
                        // Gated by txtMaxLPaint, autosave or copying.
                        if (((_AddDentalChart)View).txtMaxLPaint.Text != "" || pAutosave == true || _isCopy == true)
                        {
                            // Example: canine deciduous gives "CDMaxL".
                            string tempimgname = Species + Dentition + "MaxL";
                            bool hassaveddoc = false;
                            // Edit copy: Temp\EditCDMaxL_<patient>_<guid>.Jpeg.
                            string outputPath = path + "\\Edit" + tempimgname + "_" + PatientID + "_" + Guid.NewGuid() + ".Jpeg";

                            // Saved edits are considered only when IsAutoSaveDefault is set.
                            if (IsAutoSaveDefault)
                            {
                                string Filename = string.Empty;
                                // Newest-first scan of Temp for this quadrant and patient.
                                foreach (var file in dir.GetFiles().OrderByDescending(f => f.LastWriteTimeUtc))
                                {
                                    if (file.Name.Contains("Edit" + tempimgname + "_" + PatientID + "_"))
                                    {
                                        Filename = file.Name;
                                        break;
                                    }
                                }

                                // An empty name falls back to the folder path and fails the
                                // existence check.
                                string dbfile = System.IO.Path.Combine(DBPath, Filename);

                                // Stored-chart location for the maxillary left edit.
                                string extfile = currentUser.BasePath + "\\" + currentUser.CurrentUser.PracticeID + "\\" + PatientID.ToString() + "\\" + EVVETIA.Objects.Constants.ChartType.PerioDental + "\\" + DocumentID + "\\Edit" + tempimgname + ".Jpeg";

                                // The Temp copy is checked before the chart folder.
                                if (File.Exists(dbfile))
                                {
                                    File.Copy(dbfile, outputPath);
                                    hassaveddoc = true;
                                }
                                else if (File.Exists(extfile))
                                {
                                    // The chart-folder edit is used when Temp has none.
                                    File.Copy(extfile, outputPath);
                                    hassaveddoc = true;
                                }
                            }

                            // The template is shown on MaxL first.
                            var MaxTemplatesource = new BitmapImage();
                            MaxTemplatesource.BeginInit();
                            MaxTemplatesource.CacheOption = BitmapCacheOption.OnLoad;
                            // An absolute path from savefile is required here.
                            MaxTemplatesource.UriSource = new Uri(savefile(xmlDocument, tempimgname), UriKind.Absolute);
                            MaxTemplatesource.EndInit();

                            ((_AddDentalChart)View).MaxL.Source = MaxTemplatesource;

                            // Merging is skipped when no saved edit was found.
                            if (hassaveddoc)
                            {
                                // Private template copy in Temp under a new GUID.
                                var FinalImgFileName = DBPath + "\\" + Guid.NewGuid() + "_" + tempimgname + ".Jpeg";
                                var imagename = ((_AddDentalChart)View).MaxL.Source.ToString().Replace("file:///", "");

                                imagename = imagename.Replace("/", "\\");

                                // A "_Final" source path means no new overlay.
                                if (!imagename.Contains("_Final"))
                                {
                                    File.Copy(imagename, FinalImgFileName, true);

                                    // The merged output gets its own GUID and the "_Final" marker.
                                    string FinalfileName = System.IO.Path.Combine(DBPath, Guid.NewGuid() + "_Final" + tempimgname + ".Jpeg");

                                    // Template copy, key, edit copy and target go to OverlayImage
                                    // in that order.
                                    OverlayImage(FinalImgFileName, tempimgname, outputPath, FinalfileName);

                                    var MaxTemplateFinalsource = new BitmapImage();
                                    MaxTemplateFinalsource.BeginInit();
                                    MaxTemplateFinalsource.CacheOption = BitmapCacheOption.OnLoad;
                                    MaxTemplateFinalsource.UriSource = new Uri(FinalfileName, UriKind.Absolute);
                                    MaxTemplateFinalsource.EndInit();

                                    ((_AddDentalChart)View).MaxL.Source = MaxTemplateFinalsource;
                                }
                            }

                            // In this layout maxillary left moves wpnl201Upper: left margin 3 for
                            // deciduous, 4 otherwise, with height 164.
                            if (dentitionId == (int)DentitionType.Deciduous)
                            {
                                ((_AddDentalChart)View).wpnl201Upper.Margin = new Thickness(3, 10, 0, 10);
                                ((_AddDentalChart)View).MaxL.Height = 164;
                            }
                            else
                            {
                                ((_AddDentalChart)View).wpnl201Upper.Margin = new Thickness(4, 10, 0, 10);
                                ((_AddDentalChart)View).MaxL.Height = 164;
                            }
                        }
                        // Leaves the switch after maxillary left.
                        break;
                    /*Mandibular Left*/
                    case 3:
                    // Mandibular left follows the same sequence with the ManL controls.
                    case 7:
                        // Gated by txtManLPaint, autosave or copying.
                        if (((_AddDentalChart)View).txtManLPaint.Text != "" || pAutosave == true || _isCopy == true)
                        {
                            // Example: canine permanent gives "CPManL".
                            string tempimgname = Species + Dentition + "ManL";
                            bool hassaveddoc = false;
                            // Unique edit-copy name for mandibular left.
                            string outputPath = path + "\\Edit" + tempimgname + "_" + PatientID + "_" + Guid.NewGuid() + ".Jpeg";

                            // The lookup runs only with autosave on.
                            if (IsAutoSaveDefault)
                            {
                                string Filename = string.Empty;
                                // Newest matching file in Temp wins.
                                foreach (var file in dir.GetFiles().OrderByDescending(f => f.LastWriteTimeUtc))
                                {
                                    if (file.Name.Contains("Edit" + tempimgname + "_" + PatientID + "_"))
                                    {
                                        Filename = file.Name;
                                        break;
                                    }
                                }

                                // The Temp candidate, or the bare folder when nothing matched.
                                string dbfile = System.IO.Path.Combine(DBPath, Filename);

                                // Stored-chart edit path for mandibular left.
                                string extfile = currentUser.BasePath + "\\" + currentUser.CurrentUser.PracticeID + "\\" + PatientID.ToString() + "\\" + EVVETIA.Objects.Constants.ChartType.PerioDental + "\\" + DocumentID + "\\Edit" + tempimgname + ".Jpeg";

                                // Temp is preferred over the chart folder.
                                if (File.Exists(dbfile))
                                {
                                    File.Copy(dbfile, outputPath);
                                    hassaveddoc = true;
                                }
                                else if (File.Exists(extfile))
                                {
                                    File.Copy(extfile, outputPath);
                                    hassaveddoc = true;
                                }
                            }

                            // The mandibular left template is shown first.
                            var ManTemplatesource = new BitmapImage();
                            ManTemplatesource.BeginInit();
                            ManTemplatesource.CacheOption = BitmapCacheOption.OnLoad;
                            // The template is built from the XML for the "ManL" key.
                            ManTemplatesource.UriSource = new Uri(savefile(xmlDocument, tempimgname), UriKind.Absolute);
                            ManTemplatesource.EndInit();

                            ((_AddDentalChart)View).ManL.Source = ManTemplatesource;

                            // The overlay is applied only after a successful copy.
                            if (hassaveddoc)
                            {
                                // Template copy used as the merge's first input.
                                var FinalImgFileName = DBPath + "\\" + Guid.NewGuid() + "_" + tempimgname + ".Jpeg";
                                var imagename = ((_AddDentalChart)View).ManL.Source.ToString().Replace("file:///", "");

                                imagename = imagename.Replace("/", "\\");

                                // A "_Final" source path skips the merge.
                                if (!imagename.Contains("_Final"))
                                {
                                    File.Copy(imagename, FinalImgFileName, true);

                                    // The merged output is written into Temp.
                                    string FinalfileName = System.IO.Path.Combine(DBPath, Guid.NewGuid() + "_Final" + tempimgname + ".Jpeg");

                                    // The merge result is loaded from FinalfileName just below.
                                    OverlayImage(FinalImgFileName, tempimgname, outputPath, FinalfileName);

                                    var ManTemplateFinalsource = new BitmapImage();
                                    ManTemplateFinalsource.BeginInit();
                                    ManTemplateFinalsource.CacheOption = BitmapCacheOption.OnLoad;
                                    ManTemplateFinalsource.UriSource = new Uri(FinalfileName, UriKind.Absolute);
                                    ManTemplateFinalsource.EndInit();

                                    ((_AddDentalChart)View).ManL.Source = ManTemplateFinalsource;
                                }
                            }

                            // In this layout mandibular left moves wpnl301Upper: left margin 3 for
                            // deciduous, 4 otherwise, with height 164.
                            if (dentitionId == (int)DentitionType.Deciduous)
                            {
                                ((_AddDentalChart)View).wpnl301Upper.Margin = new Thickness(3, 10, 0, 10);
                                ((_AddDentalChart)View).ManL.Height = 164;
                            }
                            else
                            {
                                ((_AddDentalChart)View).wpnl301Upper.Margin = new Thickness(4, 10, 0, 10);
                                ((_AddDentalChart)View).ManL.Height = 164;
                            }
                        }
                        // Last quadrant of the SpeciesID 1 layout.
                        break;
                }
            }
            else
            {
                // This layout runs the same steps with image height 174 and a left margin of 3 for
                // both dentitions. Here mandibular right sets wpnl201Upper and maxillary left sets
                // wpnl401Upper, the opposite pairing from the SpeciesID 1 layout.
                switch (tabindex)
                {
                    /*Maxillary Right*/
                    case 1:
                    // Tabs 1 and 5 load maxillary right in this layout too.
                    case 5:
                        // The same paint-box, autosave or copy condition applies.
                        if (((_AddDentalChart)View).txtMaxRPaint.Text != "" || pAutosave == true || _isCopy == true)
                        {
                            // The key still comes from the species text, so a SpeciesID other than
                            // 1 with "Canine" text still gives "C…" names.
                            string tempimgname = Species + Dentition + "MaxR";
                            bool hassaveddoc = false;
                            // Fresh edit-copy name, as in the first layout.
                            string outputPath = path + "\\Edit" + tempimgname + "_" + PatientID + "_" + Guid.NewGuid() + ".Jpeg";

                            // No search happens unless autosave is the default.
                            if (IsAutoSaveDefault)
                            {
                                // Empty until a matching Temp file is found.
                                string Filename = string.Empty;

                                // Files in Temp, newest first, so the most recent autosave wins.
                                foreach (var file in dir.GetFiles().OrderByDescending(f => f.LastWriteTimeUtc))
                                {
                                    if (file.Name.Contains("Edit" + tempimgname + "_" + PatientID + "_"))
                                    {
                                        Filename = file.Name;
                                        break;
                                    }
                                }

                                // With no match this is the Temp folder itself, which File.Exists
                                // rejects.
                                string dbfile = System.IO.Path.Combine(DBPath, Filename);
                                // Fallback to the saved chart's folder for this quadrant.
                                string extfile = currentUser.BasePath + "\\" + currentUser.CurrentUser.PracticeID + "\\" + PatientID.ToString() + "\\" + EVVETIA.Objects.Constants.ChartType.PerioDental + "\\" + DocumentID + "\\Edit" + tempimgname + ".Jpeg";

                                // The Temp autosave takes precedence over the stored chart.
                                if (File.Exists(dbfile))
                                {
                                    File.Copy(dbfile, outputPath);
                                    hassaveddoc = true;
                                }
                                else if (File.Exists(extfile))
                                {
                                    // The stored chart's edit is copied when Temp has none.
                                    File.Copy(extfile, outputPath);
                                    hassaveddoc = true;
                                }
                            }

                            // The template is shown on MaxR before any merge.
                            var MaxTemplatesource = new BitmapImage();
                            MaxTemplatesource.BeginInit();
                            MaxTemplatesource.CacheOption = BitmapCacheOption.OnLoad;
                            // savefile supplies the absolute template path.
                            MaxTemplatesource.UriSource = new Uri(savefile(xmlDocument, tempimgname), UriKind.Absolute);
                            MaxTemplatesource.EndInit();

                            ((_AddDentalChart)View).MaxR.Source = MaxTemplatesource;

                            // Only a copied edit triggers the overlay.
                            if (hassaveddoc)
                            {
                                // Fresh GUID name for the template copy.
                                var FinalImgFileName = DBPath + "\\" + Guid.NewGuid() + "_" + tempimgname + ".Jpeg";

                                // File URI text of the shown template, turned back into a path.
                                var imagename = ((_AddDentalChart)View).MaxR.Source.ToString().Replace("file:///", "");

                                // Forward slashes become backslashes for the file APIs.
                                imagename = imagename.Replace("/", "\\");

                                // A "_Final" source path means no new overlay.
                                if (!imagename.Contains("_Final"))
                                {
                                    // The template is copied before merging, so the displayed file
                                    // is only read.
                                    File.Copy(imagename, FinalImgFileName, true);

                                    // Merged target named "<guid>_Final<key>.Jpeg".
                                    string FinalfileName = System.IO.Path.Combine(DBPath, Guid.NewGuid() + "_Final" + tempimgname + ".Jpeg");

                                    // Merges the edit copy onto the template copy into
                                    // FinalfileName.
                                    OverlayImage(FinalImgFileName, tempimgname, outputPath, FinalfileName);

                                    // The merged image is loaded fully into memory and shown.
                                    var MaxTemplateFinalsource = new BitmapImage();
                                    MaxTemplateFinalsource.BeginInit();
                                    MaxTemplateFinalsource.CacheOption = BitmapCacheOption.OnLoad;
                                    MaxTemplateFinalsource.UriSource = new Uri(FinalfileName, UriKind.Absolute);
                                    MaxTemplateFinalsource.EndInit();

                                    ((_AddDentalChart)View).MaxR.Source = MaxTemplateFinalsource;
                                }
                            }

                            // Maxillary right here always gets left margin 3 on wpl101Upper and
                            // height 174.
                            if (dentitionId == (int)DentitionType.Deciduous)
                            {
                                ((_AddDentalChart)View).wpl101Upper.Margin = new Thickness(3, 10, 0, 10);
                                ((_AddDentalChart)View).MaxR.Height = 174;
                            }
                            else
                            {
                                ((_AddDentalChart)View).wpl101Upper.Margin = new Thickness(3, 10, 0, 10);
                                ((_AddDentalChart)View).MaxR.Height = 174;
                            }
                        }
                        // Ends the maxillary right case.
                        break;
                    /*Mandibular Right*/
                    case 4:
                    // Tabs 4 and 8 load mandibular right.
                    case 8:
                        // Gated by txtManRPaint, autosave or copying.
                        if (((_AddDentalChart)View).txtManRPaint.Text != "" || pAutosave == true || _isCopy == true)
                        {
                            // Example: feline permanent gives "FPManR".
                            string tempimgname = Species + Dentition + "ManR";
                            bool hassaveddoc = false;
                            // New edit-copy path for this load.
                            string outputPath = path + "\\Edit" + tempimgname + "_" + PatientID + "_" + Guid.NewGuid() + ".Jpeg";

                            // The autosave lookup runs only when IsAutoSaveDefault is set.
                            if (IsAutoSaveDefault)
                            {
                                string Filename = string.Empty;
                                // Newest-first scan of Temp.
                                foreach (var file in dir.GetFiles().OrderByDescending(f => f.LastWriteTimeUtc))
                                {
                                    if (file.Name.Contains("Edit" + tempimgname + "_" + PatientID + "_"))
                                    {
                                        Filename = file.Name;
                                        break;
                                    }
                                }

                                // The Temp candidate path, or the bare folder.
                                string dbfile = System.IO.Path.Combine(DBPath, Filename);
                                // Stored-chart candidate for mandibular right.
                                string extfile = currentUser.BasePath + "\\" + currentUser.CurrentUser.PracticeID + "\\" + PatientID.ToString() + "\\" + EVVETIA.Objects.Constants.ChartType.PerioDental + "\\" + DocumentID + "\\Edit" + tempimgname + ".Jpeg";

                                // Temp first, then the chart folder.
                                if (File.Exists(dbfile))
                                {
                                    File.Copy(dbfile, outputPath);
                                    hassaveddoc = true;
                                }
                                else if (File.Exists(extfile))
                                {
                                    File.Copy(extfile, outputPath);
                                    hassaveddoc = true;
                                }
                            }

                            // The mandibular right template is shown first.
                            var ManTemplatesource = new BitmapImage();
                            ManTemplatesource.BeginInit();
                            ManTemplatesource.CacheOption = BitmapCacheOption.OnLoad;
                            // Template built from the XML for the "ManR" key.
                            ManTemplatesource.UriSource = new Uri(savefile(xmlDocument, tempimgname), UriKind.Absolute);
                            ManTemplatesource.EndInit();

                            ((_AddDentalChart)View).ManR.Source = ManTemplatesource;

                            // The merge happens only with a copied edit.
                            if (hassaveddoc)
                            {
                                // Template copy name in Temp.
                                var FinalImgFileName = DBPath + "\\" + Guid.NewGuid() + "_" + tempimgname + ".Jpeg";

                                // Local path recovered from the image source URI.
                                var imagename = ((_AddDentalChart)View).ManR.Source.ToString().Replace("file:///", "");

                                imagename = imagename.Replace("/", "\\");

                                // A "_Final" source path skips the merge.
                                if (!imagename.Contains("_Final"))
                                { 

                                    // The template is copied, overwriting only on a repeated GUID.
                                    File.Copy(imagename, FinalImgFileName, true);

                                    // Merged output path in Temp.
                                    string FinalfileName = System.IO.Path.Combine(DBPath, Guid.NewGuid() + "_Final" + tempimgname + ".Jpeg");

                                    // Writes the merged image for mandibular right.
                                    OverlayImage(FinalImgFileName, tempimgname, outputPath, FinalfileName);

                                    var ManTemplateFinalsource = new BitmapImage();
                                    ManTemplateFinalsource.BeginInit();
                                    ManTemplateFinalsource.CacheOption = BitmapCacheOption.OnLoad;
                                    ManTemplateFinalsource.UriSource = new Uri(FinalfileName, UriKind.Absolute);
                                    ManTemplateFinalsource.EndInit();

                                    ((_AddDentalChart)View).ManR.Source = ManTemplateFinalsource;
                                }
                            }

                            // In this layout mandibular right adjusts wpnl201Upper, with left
                            // margin 3 and height 174 for both dentitions.
                            if (dentitionId == (int)DentitionType.Deciduous)
                            {
                                ((_AddDentalChart)View).wpnl201Upper.Margin = new Thickness(3, 10, 0, 10);
                                ((_AddDentalChart)View).ManR.Height = 174;
                            }
                            else
                            {
                                ((_AddDentalChart)View).wpnl201Upper.Margin = new Thickness(3, 10, 0, 10);
                                ((_AddDentalChart)View).ManR.Height = 174;
                            }
                        }
                        // Ends the mandibular right case.
                        break;
                    /*Maxillary Left*/
                    case 2:
                    // Tabs 2 and 6 load maxillary left.
                    case 6:
                        // Gated by txtMaxLPaint, autosave or copying.
                        if (((_AddDentalChart)View).txtMaxLPaint.Text != "" || pAutosave == true || _isCopy == true)
                        {
                            // Example: canine permanent gives "CPMaxL".
                            string tempimgname = Species + Dentition + "MaxL";
                            bool hassaveddoc = false;
                            // Per-load edit copy name in Temp.
                            string outputPath = path + "\\Edit" + tempimgname + "_" + PatientID + "_" + Guid.NewGuid() + ".Jpeg";

                            // The lookup needs autosave on.
                            if (IsAutoSaveDefault)
                            {
                                string Filename = string.Empty;
                                // The newest match is chosen.
                                foreach (var file in dir.GetFiles().OrderByDescending(f => f.LastWriteTimeUtc))
                                {
                                    if (file.Name.Contains("Edit" + tempimgname + "_" + PatientID + "_"))
                                    {
                                        Filename = file.Name;
                                        break;
                                    }
                                }

                                // No match makes this the folder path, which fails File.Exists.
                                string dbfile = System.IO.Path.Combine(DBPath, Filename);
                                // Stored-chart edit path for maxillary left.
                                string extfile = currentUser.BasePath + "\\" + currentUser.CurrentUser.PracticeID + "\\" + PatientID.ToString() + "\\" + EVVETIA.Objects.Constants.ChartType.PerioDental + "\\" + DocumentID + "\\Edit" + tempimgname + ".Jpeg";

                                // The Temp autosave wins over the stored chart.
                                if (File.Exists(dbfile))
                                {
                                    File.Copy(dbfile, outputPath);
                                    hassaveddoc = true;
                                }
                                else if (File.Exists(extfile))
                                {
                                    File.Copy(extfile, outputPath);
                                    hassaveddoc = true;
                                }
                            }

                            // The maxillary left template is shown first.
                            var MaxTemplatesource = new BitmapImage();
                            MaxTemplatesource.BeginInit();
                            MaxTemplatesource.CacheOption = BitmapCacheOption.OnLoad;
                            // Absolute template path from savefile.
                            MaxTemplatesource.UriSource = new Uri(savefile(xmlDocument, tempimgname), UriKind.Absolute);
                            MaxTemplatesource.EndInit();

                            ((_AddDentalChart)View).MaxL.Source = MaxTemplatesource;

                            // The overlay needs a found edit.
                            if (hassaveddoc)
                            {
                                // Private template copy name.
                                var FinalImgFileName = DBPath + "\\" + Guid.NewGuid() + "_" + tempimgname + ".Jpeg";

                                // Source URI text converted to a path.
                                var imagename = ((_AddDentalChart)View).MaxL.Source.ToString().Replace("file:///", "");

                                imagename = imagename.Replace("/", "\\");

                                // No new overlay when the source is already a "_Final" image.
                                if (!imagename.Contains("_Final"))
                                {
                                    // Copies the displayed template for the merge.
                                    File.Copy(imagename, FinalImgFileName, true);

                                    // Target path for the merged image.
                                    string FinalfileName = System.IO.Path.Combine(DBPath, Guid.NewGuid() + "_Final" + tempimgname + ".Jpeg");

                                    // Produces the merged maxillary left image.
                                    OverlayImage(FinalImgFileName, tempimgname, outputPath, FinalfileName);

                                    var MaxTemplateFinalsource = new BitmapImage();
                                    MaxTemplateFinalsource.BeginInit();
                                    MaxTemplateFinalsource.CacheOption = BitmapCacheOption.OnLoad;
                                    MaxTemplateFinalsource.UriSource = new Uri(FinalfileName, UriKind.Absolute);
                                    MaxTemplateFinalsource.EndInit();

                                    ((_AddDentalChart)View).MaxL.Source = MaxTemplateFinalsource;
                                }
                            }

                            // In this layout maxillary left adjusts wpnl401Upper, with left margin
                            // 3 and height 174 for both dentitions.
                            if (dentitionId == (int)DentitionType.Deciduous)
                            {
                                ((_AddDentalChart)View).wpnl401Upper.Margin = new Thickness(3, 10, 0, 10);
                                ((_AddDentalChart)View).MaxL.Height = 174;
                            }
                            else
                            {
                                ((_AddDentalChart)View).wpnl401Upper.Margin = new Thickness(3, 10, 0, 10);
                                ((_AddDentalChart)View).MaxL.Height = 174;
                            }
                        }
                        // Ends the maxillary left case.
                        break;
                    /*Mandibular Left*/
                    case 3:
                    // Tabs 3 and 7 load mandibular left.
                    case 7:
                        // Gated by txtManLPaint, autosave or copying.
                        if (((_AddDentalChart)View).txtManLPaint.Text != "" || pAutosave == true || _isCopy == true)
                        {
                            // Example: feline deciduous gives "FDManL".
                            string tempimgname = Species + Dentition + "ManL";
                            bool hassaveddoc = false;
                            // Unique Temp name for the edit copy.
                            string outputPath = path + "\\Edit" + tempimgname + "_" + PatientID + "_" + Guid.NewGuid() + ".Jpeg";

                            // The saved-edit search runs only with autosave on.
                            if (IsAutoSaveDefault)
                            {
                                string Filename = string.Empty;
                                // Newest-first file scan.
                                foreach (var file in dir.GetFiles().OrderByDescending(f => f.LastWriteTimeUtc))
                                {
                                    if (file.Name.Contains("Edit" + tempimgname + "_" + PatientID + "_"))
                                    {
                                        Filename = file.Name;
                                        break;
                                    }
                                }

                                // Temp candidate, or the folder itself when nothing matched.
                                string dbfile = System.IO.Path.Combine(DBPath, Filename);
                                // Stored-chart edit for mandibular left.
                                string extfile = currentUser.BasePath + "\\" + currentUser.CurrentUser.PracticeID + "\\" + PatientID.ToString() + "\\" + EVVETIA.Objects.Constants.ChartType.PerioDental + "\\" + DocumentID + "\\Edit" + tempimgname + ".Jpeg";

                                // Temp is checked before the chart folder.
                                if (File.Exists(dbfile))
                                {
                                    File.Copy(dbfile, outputPath);
                                    hassaveddoc = true;
                                }
                                else if (File.Exists(extfile))
                                {
                                    File.Copy(extfile, outputPath);
                                    hassaveddoc = true;
                                }
                            }

                            // The template is shown on ManL first.
                            var ManTemplatesource = new BitmapImage();
                            ManTemplatesource.BeginInit();
                            ManTemplatesource.CacheOption = BitmapCacheOption.OnLoad;
                            // The "ManL" key selects the template from the XML.
                            ManTemplatesource.UriSource = new Uri(savefile(xmlDocument, tempimgname), UriKind.Absolute);
                            ManTemplatesource.EndInit();

                            ((_AddDentalChart)View).ManL.Source = ManTemplatesource;

                            // The merge runs only after an edit was copied.
                            if (hassaveddoc)
                            {
                                // Template copy path in Temp.
                                var FinalImgFileName = DBPath + "\\" + Guid.NewGuid() + "_" + tempimgname + ".Jpeg";

                                // Path of the shown template, taken back from its URI.
                                var imagename = ((_AddDentalChart)View).ManL.Source.ToString().Replace("file:///", "");

                                imagename = imagename.Replace("/", "\\");

                                // A "_Final" source path means the merge is skipped.
                                if (!imagename.Contains("_Final"))
                                {
                                    // The displayed template is copied before merging.
                                    File.Copy(imagename, FinalImgFileName, true);

                                    // Merged image target in Temp.
                                    string FinalfileName = System.IO.Path.Combine(DBPath, Guid.NewGuid() + "_Final" + tempimgname + ".Jpeg");

                                    // Merges the mandibular left edit onto the template.
                                    OverlayImage(FinalImgFileName, tempimgname, outputPath, FinalfileName);

                                    var ManTemplateFinalsource = new BitmapImage();
                                    ManTemplateFinalsource.BeginInit();
                                    ManTemplateFinalsource.CacheOption = BitmapCacheOption.OnLoad;
                                    ManTemplateFinalsource.UriSource = new Uri(FinalfileName, UriKind.Absolute);
                                    ManTemplateFinalsource.EndInit();

                                    ((_AddDentalChart)View).ManL.Source = ManTemplateFinalsource;
                                }
                            }

                            // Mandibular left here sets wpnl301Upper's left margin to 3 and the
                            // height to 174 for both dentitions.
                            if (dentitionId == (int)DentitionType.Deciduous)
                            {
                                ((_AddDentalChart)View).wpnl301Upper.Margin = new Thickness(3, 10, 0, 10);
                                ((_AddDentalChart)View).ManL.Height = 174;
                            }
                            else
                            {
                                ((_AddDentalChart)View).wpnl301Upper.Margin = new Thickness(3, 10, 0, 10);
                                ((_AddDentalChart)View).ManL.Height = 174;
                            }
                        }
                        // Last case; any tabindex outside 1 to 8 falls through the switch without
                        // effect.
                        break;
                }
            }
        }
    }
}
