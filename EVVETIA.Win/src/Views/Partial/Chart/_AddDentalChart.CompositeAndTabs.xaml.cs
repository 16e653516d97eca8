/*
 * Handles the dental chart's image compositing and tab navigation for the add-chart view.
 * RemoveImageSameSize takes a base image and an edited image for the open jaw tab (MaxR, MaxL,
 * ManL or ManR). If the two files differ in byte length, it builds a fresh working copy of the
 * base chart, passes it to OverlayImage to write a composite, and shows the result in that tab's
 * image control. In either case it then clears stale edit files from the user's Temp folder. The
 * handlers keep tooth combo boxes in step, enable every tooth's controls, route focus after an
 * alert, and load a tab only after an internet check and validation; the shared handleSelection,
 * IsFisttime and _selectedTabIndex fields tie these calls together.
 */
namespace EVVETIA.Win.Views.Partial.Chart
{
    using EVVETIA.Win.ViewModels;
    using EVVETIA.Win.ViewModels.Base;
    using EVVETIA.Win.ViewModels.Base.Interface;
    using EVVETIA.Win.ViewModels.Common;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System.Windows.Shapes;
    using Telerik.Windows.Controls;
    using Path = System.IO.Path;
    using EVVETIA.Objects.Models.Admin;
    using EVVETIA.Objects.Constants;

    /// <summary>
    /// Interaction logic for _AddDentalChart.xaml
    /// </summary>
    public partial class _AddDentalChart : BaseUserControl, IGenericView
    {
        #region Dental Chart Class Changes
        /// <summary>
        /// Removes the image same size.
        /// </summary>
        /// <param name="pFirstImage">The p first image.</param>
        /// <param name="pSecondImage">The p second image.</param>
        private void RemoveImageSameSize(string pFirstImage, string pSecondImage, RadTabControl cntrl)
        {
            // The two files are compared by byte length only, so two images of equal size count as
            // the same and no overlay is made. For example, 52,431 and 52,431 bytes skips straight
            // to cleanup, while 52,431 and 60,002 bytes rebuilds the chart for the selected tab.
            try
            {
                // Both TempFilepath and the later path variable name the same BasePath\Temp
                // folder; working copies go to the first, while composites and cleanup use the
                // second.
                var TempFilepath = Path.Combine(currentUser.BasePath, "Temp");
                var selected_tab = GetRadTabName(cntrl.SelectedIndex);
                // Any species text other than exactly "Canine" maps to "F", so the code here tells
                // only two species apart.
                string Species = txtSpecies.Content.ToString() == "Canine" ? "C" : "F";
                string DChartType = rcbDentitionType.Text.ToString() == "Permanent" ? "P" : "D";

                // The title joins species, dentition and tab name. For example, Canine + Permanent
                // on the MaxR tab gives "CPMaxR", which then names the working copy, the saved
                // chart file and the SVG template.
                string DentalChartFileTitle = Species + DChartType + GetRadTabName(radTabControl.SelectedIndex);

                // Only the file name of the edited image is kept; the cleanup loops compare
                // against it so the edited image itself is never deleted.
                string TempFilename = Path.GetFileName(pSecondImage);

                // FileMode.Open throws if either file is missing, and that exception lands in the
                // outer catch, which logs it and drops the cursor without touching the display.
                System.IO.FileStream fs1 = new FileStream(pFirstImage, FileMode.Open);
                System.IO.FileStream fs2 = new FileStream(pSecondImage, FileMode.Open);

                string path = currentUser.BasePath + "\\Temp";
                DirectoryInfo tempdir = new DirectoryInfo(path);

                // Lengths differ, so the edited image is treated as a real change and a new
                // composite is built.
                if (fs1.Length != fs2.Length)
                {
                    // The streams are closed here, before any copy, overlay or delete runs on the
                    // same files, since open handles would block those steps.
                    fs1.Close();
                    fs2.Close();
                    // The feline branch below repeats these four tab branches step for step;
                    // species matters only through the "C"/"F" letter already in
                    // DentalChartFileTitle.
                    if (Species == "C")
                    {
                        // The selected tab name picks which image control (MaxR, MaxL, ManL or
                        // ManR) supplies the current base and receives the composite.
                        if (GetRadTabName(radTabControl.SelectedIndex) == "MaxR")
                        {
                            // If the edited image is gone, nothing is composited for this tab,
                            // though the cleanup after the branches still runs.
                            if (File.Exists(pSecondImage))
                            {
                                // A new GUID makes each composite name unique, so a new result
                                // never overwrites the file an earlier composite came from; the
                                // "_Final" marker is what the check below looks for.
                                String FullName = path + @"\" + Guid.NewGuid() + "_Final.Jpeg";
                                string firstimage = MaxR.Source.ToString().Replace("file:///", "");
                                firstimage = firstimage.Replace("/", @"\");

                                // SecondImage is a GUID-named working copy of the base chart that
                                // OverlayImage draws on, so the source chart file is left
                                // untouched.
                                string SecondImage = Path.Combine(TempFilepath, Guid.NewGuid() + "_" + DentalChartFileTitle + ".Jpeg");
                                // A displayed image without "_Final" is still a base chart and is
                                // copied as it is; a "_Final" one is an earlier composite, so a
                                // base is found elsewhere and edits do not pile onto an old
                                // overlay.
                                if (!firstimage.Contains("_Final"))
                                {
                                    File.Copy(firstimage, SecondImage, true);
                                }
                                else
                                {
                                    // Fallback order for the base: first the Temp copy named after
                                    // the title, then the chart file saved for this patient and
                                    // chart, and last a render of the blank SVG template.
                                    String fulname = Path.Combine(TempFilepath, DentalChartFileTitle + ".Jpeg");
                                    if (File.Exists(fulname))
                                    {
                                        File.Copy(fulname, SecondImage, true);
                                    }
                                    else
                                    {
                                        // The saved chart file is found from the practice ID, the
                                        // selected patient, the file name, the Dental chart type
                                        // and the chart ID, so rcbPatient must have a selection
                                        // here.
                                        string funame = CommonResource.GetFileFullPath(currentUser.CurrentUser.PracticeID.ToString(), rcbPatient.SelectedValue.ToString(), DentalChartFileTitle + ".Jpeg", ChartType.Dental.ToString(), txtChartID.Text);
                                        if (File.Exists(funame))
                                        {
                                            File.Copy(funame, SecondImage, true);
                                        }
                                        else
                                        {
                                            // When no JPEG exists anywhere, savefile is handed the
                                            // SVG template under System\Image\DentalChart together
                                            // with the title and SecondImage as its destination,
                                            // so the working copy comes from the blank chart.
                                            String fh = currentUser.BasePath + @"\System\Image\DentalChart\" + DentalChartFileTitle + ".svg";
                                            savefile(fh, DentalChartFileTitle, SecondImage);
                                        }
                                    }
                                }
                                // The working copy, the title, the edited image and FullName go to
                                // OverlayImage; the bitmap below loads FullName, so the composite
                                // must exist at that path when the call returns.
                                OverlayImage(SecondImage, DentalChartFileTitle, pSecondImage, FullName);

                                var image = new System.Windows.Media.Imaging.BitmapImage();
                                image.BeginInit();
                                // OnLoad reads the whole file into memory during EndInit and lets
                                // go of it, so the Temp files can be deleted or replaced while the
                                // image stays on screen.
                                image.CacheOption = BitmapCacheOption.OnLoad;
                                image.UriSource = new Uri(FullName, UriKind.Absolute);
                                image.EndInit();
                                // The control's new Source points at a "_Final" file, so the next
                                // call on this tab takes the fallback path for its base.
                                MaxR.Source = image;
                            }
                        }
                        else if (GetRadTabName(radTabControl.SelectedIndex) == "MaxL")
                        {
                            // Same steps as the MaxR branch, applied to the MaxL control.
                            if (File.Exists(pSecondImage))
                            {
                                String FullName = path + @"\" + Guid.NewGuid() + "_Final.Jpeg";
                                string firstimage = MaxL.Source.ToString().Replace("file:///", "");
                                firstimage = firstimage.Replace("/", @"\");

                                string SecondImage = Path.Combine(TempFilepath, Guid.NewGuid() + "_" + DentalChartFileTitle + ".Jpeg");
                                if (!firstimage.Contains("_Final"))
                                {
                                    File.Copy(firstimage, SecondImage, true);
                                }
                                else
                                {
                                    String fulname = Path.Combine(TempFilepath, DentalChartFileTitle + ".Jpeg");
                                    if (File.Exists(fulname))
                                    {
                                        File.Copy(fulname, SecondImage, true);
                                    }
                                    else
                                    {
                                        string funame = CommonResource.GetFileFullPath(currentUser.CurrentUser.PracticeID.ToString(), rcbPatient.SelectedValue.ToString(), DentalChartFileTitle + ".Jpeg", ChartType.Dental.ToString(), txtChartID.Text);
                                        if (File.Exists(funame))
                                        {
                                            File.Copy(funame, SecondImage, true);
                                        }
                                        else
                                        {
                                            String fh = currentUser.BasePath + @"\System\Image\DentalChart\" + DentalChartFileTitle + ".svg";
                                            savefile(fh, DentalChartFileTitle, SecondImage);
                                        }
                                    }
                                }
                                OverlayImage(SecondImage, DentalChartFileTitle, pSecondImage, FullName);

                                var image = new System.Windows.Media.Imaging.BitmapImage();
                                image.BeginInit();
                                image.CacheOption = BitmapCacheOption.OnLoad;
                                image.UriSource = new Uri(FullName, UriKind.Absolute);
                                image.EndInit();
                                MaxL.Source = image;
                            }
                        }
                        else if (GetRadTabName(radTabControl.SelectedIndex) == "ManL")
                        {
                            // Same steps as the MaxR branch, applied to the ManL control.
                            if (File.Exists(pSecondImage))
                            {
                                String FullName = path + @"\" + Guid.NewGuid() + "_Final.Jpeg";
                                string firstimage = ManL.Source.ToString().Replace("file:///", "");
                                firstimage = firstimage.Replace("/", @"\");

                                string SecondImage = Path.Combine(TempFilepath, Guid.NewGuid() + "_" + DentalChartFileTitle + ".Jpeg");
                                if (!firstimage.Contains("_Final"))
                                {
                                    File.Copy(firstimage, SecondImage, true);
                                }
                                else
                                {
                                    String fulname = Path.Combine(TempFilepath, DentalChartFileTitle + ".Jpeg");
                                    if (File.Exists(fulname))
                                    {
                                        File.Copy(fulname, SecondImage, true);
                                    }
                                    else
                                    {
                                        string funame = CommonResource.GetFileFullPath(currentUser.CurrentUser.PracticeID.ToString(), rcbPatient.SelectedValue.ToString(), DentalChartFileTitle + ".Jpeg", ChartType.Dental.ToString(), txtChartID.Text);
                                        if (File.Exists(funame))
                                        {
                                            File.Copy(funame, SecondImage, true);
                                        }
                                        else
                                        {
                                            String fh = currentUser.BasePath + @"\System\Image\DentalChart\" + DentalChartFileTitle + ".svg";
                                            savefile(fh, DentalChartFileTitle, SecondImage);
                                        }
                                    }
                                }
                                OverlayImage(SecondImage, DentalChartFileTitle, pSecondImage, FullName);

                                var image = new System.Windows.Media.Imaging.BitmapImage();
                                image.BeginInit();
                                image.CacheOption = BitmapCacheOption.OnLoad;
                                image.UriSource = new Uri(FullName, UriKind.Absolute);
                                image.EndInit();
                                ManL.Source = image;
                            }
                        }
                        else if (GetRadTabName(radTabControl.SelectedIndex) == "ManR")
                        {
                            // Same steps as the MaxR branch, applied to the ManR control.
                            if (File.Exists(pSecondImage))
                            {
                                String FullName = path + @"\" + Guid.NewGuid() + "_Final.Jpeg";

                                string firstimage = ManR.Source.ToString().Replace("file:///", "");
                                firstimage = firstimage.Replace("/", @"\");

                                string SecondImage = Path.Combine(TempFilepath, Guid.NewGuid() + "_" + DentalChartFileTitle + ".Jpeg");
                                if (!firstimage.Contains("_Final"))
                                {
                                    File.Copy(firstimage, SecondImage, true);
                                }
                                else
                                {
                                    String fulname = Path.Combine(TempFilepath, DentalChartFileTitle + ".Jpeg");
                                    if (File.Exists(fulname))
                                    {
                                        File.Copy(fulname, SecondImage, true);
                                    }
                                    else
                                    {
                                        string funame = CommonResource.GetFileFullPath(currentUser.CurrentUser.PracticeID.ToString(), rcbPatient.SelectedValue.ToString(), DentalChartFileTitle + ".Jpeg", ChartType.Dental.ToString(), txtChartID.Text);
                                        if (File.Exists(funame))
                                        {
                                            File.Copy(funame, SecondImage, true);
                                        }
                                        else
                                        {
                                            String fh = currentUser.BasePath + @"\System\Image\DentalChart\" + DentalChartFileTitle + ".svg";
                                            savefile(fh, DentalChartFileTitle, SecondImage);
                                        }
                                    }
                                }
                                OverlayImage(SecondImage, DentalChartFileTitle, pSecondImage, FullName);

                                var image = new System.Windows.Media.Imaging.BitmapImage();
                                image.BeginInit();
                                image.CacheOption = BitmapCacheOption.OnLoad;
                                image.UriSource = new Uri(FullName, UriKind.Absolute);
                                image.EndInit();
                                ManR.Source = image;
                            }
                        }
                    }
                    else
                    {
                        // Feline (or any non-Canine) charts: the same four tab branches, with the
                        // "F" title letter leading to feline files and templates.
                        if (GetRadTabName(radTabControl.SelectedIndex) == "MaxR")
                        {
                            if (File.Exists(pSecondImage))
                            {
                                String FullName = path + @"\" + Guid.NewGuid() + "_Final.Jpeg";

                                string firstimage = MaxR.Source.ToString().Replace("file:///", "");
                                firstimage = firstimage.Replace("/", @"\");

                                string SecondImage = Path.Combine(TempFilepath, Guid.NewGuid() + "_" + DentalChartFileTitle + ".Jpeg");
                                if (!firstimage.Contains("_Final"))
                                {
                                    File.Copy(firstimage, SecondImage, true);
                                }
                                else
                                {
                                    String fulname = Path.Combine(TempFilepath, DentalChartFileTitle + ".Jpeg");
                                    if (File.Exists(fulname))
                                    {
                                        File.Copy(fulname, SecondImage, true);
                                    }
                                    else
                                    {
                                        string funame = CommonResource.GetFileFullPath(currentUser.CurrentUser.PracticeID.ToString(), rcbPatient.SelectedValue.ToString(), DentalChartFileTitle + ".Jpeg", ChartType.Dental.ToString(), txtChartID.Text);
                                        if (File.Exists(funame))
                                        {
                                            File.Copy(funame, SecondImage, true);
                                        }
                                        else
                                        {
                                            String fh = currentUser.BasePath + @"\System\Image\DentalChart\" + DentalChartFileTitle + ".svg";
                                            savefile(fh, DentalChartFileTitle, SecondImage);
                                        }
                                    }
                                }
                                OverlayImage(SecondImage, DentalChartFileTitle, pSecondImage, FullName);

                                var image = new System.Windows.Media.Imaging.BitmapImage();
                                image.BeginInit();
                                image.CacheOption = BitmapCacheOption.OnLoad;
                                image.UriSource = new Uri(FullName, UriKind.Absolute);
                                image.EndInit();
                                MaxR.Source = image;
                            }
                        }
                        else if (GetRadTabName(radTabControl.SelectedIndex) == "MaxL")
                        {
                            if (File.Exists(pSecondImage))
                            {
                                String FullName = path + @"\" + Guid.NewGuid() + "_Final.Jpeg";
                                string firstimage = MaxL.Source.ToString().Replace("file:///", "");
                                firstimage = firstimage.Replace("/", @"\");

                                string SecondImage = Path.Combine(TempFilepath, Guid.NewGuid() + "_" + DentalChartFileTitle + ".Jpeg");
                                if (!firstimage.Contains("_Final"))
                                {
                                    File.Copy(firstimage, SecondImage, true);
                                }
                                else
                                {
                                    String fulname = Path.Combine(TempFilepath, DentalChartFileTitle + ".Jpeg");
                                    if (File.Exists(fulname))
                                    {
                                        File.Copy(fulname, SecondImage, true);
                                    }
                                    else
                                    {
                                        string funame = CommonResource.GetFileFullPath(currentUser.CurrentUser.PracticeID.ToString(), rcbPatient.SelectedValue.ToString(), DentalChartFileTitle + ".Jpeg", ChartType.Dental.ToString(), txtChartID.Text);
                                        if (File.Exists(funame))
                                        {
                                            File.Copy(funame, SecondImage, true);
                                        }
                                        else
                                        {
                                            String fh = currentUser.BasePath + @"\System\Image\DentalChart\" + DentalChartFileTitle + ".svg";
                                            savefile(fh, DentalChartFileTitle, SecondImage);
                                        }
                                    }
                                }
                                OverlayImage(SecondImage, DentalChartFileTitle, pSecondImage, FullName);

                                var image = new System.Windows.Media.Imaging.BitmapImage();
                                image.BeginInit();
                                image.CacheOption = BitmapCacheOption.OnLoad;
                                image.UriSource = new Uri(FullName, UriKind.Absolute);
                                image.EndInit();
                                MaxL.Source = image;
                            }
                        }
                        else if (GetRadTabName(radTabControl.SelectedIndex) == "ManL")
                        {
                            if (File.Exists(pSecondImage))
                            {
                                String FullName = path + @"\" + Guid.NewGuid() + "_Final.Jpeg";
                                string firstimage = ManL.Source.ToString().Replace("file:///", "");
                                firstimage = firstimage.Replace("/", @"\");

                                string SecondImage = Path.Combine(TempFilepath, Guid.NewGuid() + "_" + DentalChartFileTitle + ".Jpeg");
                                if (!firstimage.Contains("_Final"))
                                {
                                    File.Copy(firstimage, SecondImage, true);
                                }
                                else
                                {
                                    String fulname = Path.Combine(TempFilepath, DentalChartFileTitle + ".Jpeg");
                                    if (File.Exists(fulname))
                                    {
                                        File.Copy(fulname, SecondImage, true);
                                    }
                                    else
                                    {
                                        string funame = CommonResource.GetFileFullPath(currentUser.CurrentUser.PracticeID.ToString(), rcbPatient.SelectedValue.ToString(), DentalChartFileTitle + ".Jpeg", ChartType.Dental.ToString(), txtChartID.Text);
                                        if (File.Exists(funame))
                                        {
                                            File.Copy(funame, SecondImage, true);
                                        }
                                        else
                                        {
                                            String fh = currentUser.BasePath + @"\System\Image\DentalChart\" + DentalChartFileTitle + ".svg";
                                            savefile(fh, DentalChartFileTitle, SecondImage);
                                        }
                                    }
                                }
                                OverlayImage(SecondImage, DentalChartFileTitle, pSecondImage, FullName);

                                var image = new System.Windows.Media.Imaging.BitmapImage();
                                image.BeginInit();
                                image.CacheOption = BitmapCacheOption.OnLoad;
                                image.UriSource = new Uri(FullName, UriKind.Absolute);
                                image.EndInit();
                                ManL.Source = image;
                            }
                        }
                        else if (GetRadTabName(radTabControl.SelectedIndex) == "ManR")
                        {
                            if (File.Exists(pSecondImage))
                            {
                                String FullName = path + @"\" + Guid.NewGuid() + "_Final.Jpeg";

                                string firstimage = ManR.Source.ToString().Replace("file:///", "");
                                firstimage = firstimage.Replace("/", @"\");

                                string SecondImage = Path.Combine(TempFilepath, Guid.NewGuid() + "_" + DentalChartFileTitle + ".Jpeg");
                                if (!firstimage.Contains("_Final"))
                                {
                                    File.Copy(firstimage, SecondImage, true);
                                }
                                else
                                {
                                    String fulname = Path.Combine(TempFilepath, DentalChartFileTitle + ".Jpeg");
                                    if (File.Exists(fulname))
                                    {
                                        File.Copy(fulname, SecondImage, true);
                                    }
                                    else
                                    {
                                        string funame = CommonResource.GetFileFullPath(currentUser.CurrentUser.PracticeID.ToString(), rcbPatient.SelectedValue.ToString(), DentalChartFileTitle + ".Jpeg", ChartType.Dental.ToString(), txtChartID.Text);
                                        if (File.Exists(funame))
                                        {
                                            File.Copy(funame, SecondImage, true);
                                        }
                                        else
                                        {
                                            String fh = currentUser.BasePath + @"\System\Image\DentalChart\" + DentalChartFileTitle + ".svg";
                                            savefile(fh, DentalChartFileTitle, SecondImage);
                                        }
                                    }
                                }
                                OverlayImage(SecondImage, DentalChartFileTitle, pSecondImage, FullName);

                                var image = new System.Windows.Media.Imaging.BitmapImage();
                                image.BeginInit();
                                image.CacheOption = BitmapCacheOption.OnLoad;
                                image.UriSource = new Uri(FullName, UriKind.Absolute);
                                image.EndInit();
                                ManR.Source = image;
                            }
                        }
                    }

                    // Cleanup removes Temp files whose names hold "FirstImageTempPath" or "Edit" +
                    // title + "_", e.g. "EditCPMaxR_..." for the CPMaxR chart; files for other
                    // tabs and charts are kept.
                    foreach (FileInfo file in tempdir.GetFiles())
                    {
                        if (file.Name.Contains("FirstImageTempPath") || file.Name.Contains("Edit" + DentalChartFileTitle + "_"))
                        {
                            try
                            {
                                // The edited image passed in is spared even when its name matches
                                // a cleanup pattern.
                                if (file.Name != TempFilename)
                                {
                                    // Collecting and running finalizers first lets any
                                    // unreferenced objects still holding file handles release them
                                    // before the delete.
                                    GC.Collect();
                                    GC.WaitForPendingFinalizers();
                                    // The read-only flag is cleared because FileInfo.Delete fails
                                    // on read-only files.
                                    file.IsReadOnly = false;
                                    file.Delete();
                                }
                            }
                            catch { }
                        }
                    }
                }
                else
                {
                    // Equal lengths: the display is left as is and only the stale edit files are
                    // cleared, using the same rule as above.
                    fs1.Close();
                    fs2.Close();

                    foreach (FileInfo file in tempdir.GetFiles())
                    {
                        if (file.Name.Contains("FirstImageTempPath") || file.Name.Contains("Edit" + DentalChartFileTitle + "_"))
                        {
                            try
                            {
                                if (file.Name != TempFilename)
                                {
                                    GC.Collect();
                                    GC.WaitForPendingFinalizers();
                                    file.IsReadOnly = false;
                                    file.Delete();
                                }
                            }
                            catch { }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Any failure in the compositing is logged and the busy cursor is removed, so the
                // user is not left with a wait cursor.
                CommonResource.LogException(exc);
                CommonResource.RemoveCursor();
            }


        }

        #endregion

        /// <summary>
        /// Copies the value chosen in one combo box to every combo box whose name starts with the
        /// name of a "tooth" path button on the chart panel.
        /// </summary>
        private void rcb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var rcba = (RadComboBox)sender;
            var cmbValue = rcba.SelectedValue;

            // Setting SelectedValue below can raise this same handler for the other combos;
            // handleSelection is false during those writes, so the nested calls return here and do
            // not spread the change again.
            if (!handleSelection)
                return;

            // The query is deferred, so the button names are read again each time the combo filter
            // below checks a name.
            var rcpNames = pnlDentalChart.ChildrenOfType<RadPathButton>()
                .Where(rcp => rcp.Name.StartsWith("tooth"))
                .Select(rcp1 => rcp1.Name);

            // A combo matches when its name starts with any tooth button name; for example, a
            // button named "tooth101" matches a combo named "tooth101Fe".
            foreach (var newcmb in pnlDentalChart.ChildrenOfType<RadComboBox>().Where(newcmb => rcpNames.Any(n => newcmb.Name.StartsWith(n))))
            {
                handleSelection = false;
                newcmb.SelectedValue = cmbValue;
            }
            // The flag is set back once all copies are done so the next user selection spreads as
            // normal.
            handleSelection = true;

            // Properties throws on Add when the key is already there, so the old IsSaveChanged
            // entry is removed first; the true value marks the chart as changed.
            Application.Current.Properties.Remove("IsSaveChanged");
            Application.Current.Properties.Add("IsSaveChanged", true);
        }

        private void btnUnselect_Click(object sender, RoutedEventArgs e)
        {
            // Without internet the click only shows the no-connection message and changes nothing.
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }
            // The column highlight is applied before IsUnSelected clears the selection, and the
            // chart is then marked changed.
            Highlightcoluman();
            IsUnSelected();
            Application.Current.Properties.Remove("IsSaveChanged");
            Application.Current.Properties.Add("IsSaveChanged", true);
        }

        private void btnSelectAll_Click(object sender, RoutedEventArgs e)
        {
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }

            // The chart is marked changed before IsSelectedAll runs, so the flag is set even if
            // later steps fail.
            Application.Current.Properties.Remove("IsSaveChanged");
            Application.Current.Properties.Add("IsSaveChanged", true);
            IsSelectedAll();
            // IsFisttime is reset to false by LoadTabs, so the column highlight runs once per tab
            // load and not on every Select All click.
            if (!IsFisttime)
            {
                IsFisttime = true;
                Highlightcoluman();
            }
            // Forty-four tooth numbers in four runs of eleven (x01 to x11 for x = 1 to 4); each
            // number builds the names of that tooth's rectangle, buttons and combos.
            foreach (int i in new List<int> { 101, 102, 103, 104, 105, 106, 107, 108, 109, 110, 111, 201, 202, 203,
                    204, 205, 206, 207, 208, 209, 210, 211, 301, 302, 303, 304, 305, 306, 307, 308, 309, 310, 311, 401, 402, 403,
                    404, 405, 406, 407, 408, 409, 410, 411 })
            {
                string strRec = "Rectangle" + i.ToString();
                // FindName returns null for a name not on the panel, which the null checks below
                // skip; a name found on a control of another type makes the direct cast throw.
                Rectangle rec = (Rectangle)pnlDentalChart.FindName(strRec);
                RadButton btnDia = (RadButton)pnlDentalChart.FindName("btn" + i.ToString() + "Diagnosis");
                RadButton btnPro = (RadButton)pnlDentalChart.FindName("btn" + i.ToString() + "Procedure");
                List<string> cmbList = new List<string>();
                cmbList.Add("rcbTooth" + i.ToString() + "Fe");
                cmbList.Add("rcbTooth" + i.ToString() + "Mobility");
                cmbList.Add("rcbTooth" + i.ToString() + "GI");
                cmbList.Add("rcbTooth" + i.ToString() + "PD");
                // The Fe, Mobility, GI and PD combos are enabled for each tooth where the panel
                // has them.
                for (int d = 0; d < cmbList.Count; d++)
                {
                    RadComboBox cmbTooths = (RadComboBox)pnlDentalChart.FindName(cmbList[d]);
                    if (cmbTooths != null)
                    {
                        cmbTooths.IsEnabled = true;
                    }
                }
                // A black stroke on the tooth's rectangle shows it as selected; the diagnosis and
                // procedure buttons are then enabled.
                if (rec != null)
                    rec.Stroke = new SolidColorBrush(Colors.Black);
                if (btnDia != null)
                {
                    btnDia.IsEnabled = true;
                }
                if (btnPro != null)
                {
                    btnPro.IsEnabled = true;
                }
            }
        }

        private void btnAlertok_Click(object sender, RoutedEventArgs e)
        {
            // Closes the alert popup, turns the view and the main window back on, and moves focus
            // to the field named in the alert.
            var currentPage = this;
            popupAlert.IsOpen = false;
            currentPage.IsEnabled = true;
            // The main window must be of type Main; the popup disables it, so it is enabled and
            // made resizable again here.
            Main mainWindow = (Main)Application.Current.MainWindow;
            mainWindow.IsEnabled = true;
            mainWindow.ResizeMode = ResizeMode.CanResize;
            // Focus is picked by exact message text, so any change to these strings where the
            // alert is raised must be matched here or focus falls to the notes box.
            if (Convert.ToString(lblAlertMessage.Content) == "Client, Patient and Vet are required.")
            {
                rcbClient.Focus();
            }
            else if (Convert.ToString(lblAlertMessage.Content) == "Patient and Vet are required.")
            {
                rcbPatient.Focus();
            }
            else if (Convert.ToString(lblAlertMessage.Content) == "Vet is required.")
            {
                rcbReferral.Focus();
            }
            else if (Convert.ToString(lblAlertMessage.Content) == "A Patient is required.")
            {
                rcbPatient.Focus();
            }
            else if (Convert.ToString(lblAlertMessage.Content) == "Client is required.")
            {
                rcbClient.Focus();
            }
            else if (Convert.ToString(lblAlertMessage.Content) == "Dentition Type is required.")
            {
                rcbDentitionType.Focus();
            }
            else
            {
                // Messages not listed above send focus to the notes field.
                txtNotes.Focus();
            }
            // The message is cleared so a later alert is not matched against old text.
            lblAlertMessage.Content = "";

        }

        private void radTabControl_SelectionChanged(object sender, RadSelectionChangedEventArgs e)
        {
            // Offline, the tab change is undone: the General Info tab is forced back on, the jaw
            // tabs are deselected and the Apply and edit-image buttons are hidden.
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                Mouse.OverrideCursor = null;
                // _selectedTabIndex goes back to 0 to match the General Info tab forced just
                // below.
                _selectedTabIndex = 0;
                TabGeneralinfo.IsSelected = true;
                TabLeftMaxilla.IsSelected = false;
                TabLeftMandible.IsSelected = false;
                TabRightMaxilla.IsSelected = false;
                TabRightMandible.IsSelected = false;
                btnApply.Visibility = Visibility.Hidden;
                btnEditImageRmx.Visibility = Visibility.Hidden;

                return;
            }
            // The new index is stored before LoadTabs, which reads _selectedTabIndex and not the
            // control.
            _selectedTabIndex = radTabControl.SelectedIndex;

            // A false result means tab validation failed, so the view returns to General Info
            // instead of showing an unloaded jaw tab.
            if (!LoadTabs())
            {
                TabGeneralinfo.IsSelected = true;
            }
            // On any jaw tab the crown-height row collapses to zero height and its RAD-taken and
            // crown-height controls are hidden.
            if (TabGeneralinfo.IsSelected != true)
            {
                IsCHrow.Height = new System.Windows.GridLength(0);
                wrpCrownHeight.Visibility = Visibility.Hidden;
                lblRADtaken.Visibility = Visibility.Hidden;
                chkRADtaken.Visibility = Visibility.Hidden;
                lblcrownHeight.Visibility = Visibility.Hidden;
                lblcrownHeightmm.Visibility = Visibility.Hidden;
                txtCrownHeight.Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// Loads the tab held in _selectedTabIndex and reports whether the switch may stand; it
        /// returns true unless LoadOtherTabs returns false.
        /// </summary>
        private bool LoadTabs()
        {
            bool IsTabChanged = true;
            // Offline, the no-connection message shows and the index goes to 0, but the result
            // stays true, so this call does not cause a revert.
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                _selectedTabIndex = 0;
            }
            else
            {
                // The wait cursor shows while the tab loads, and IsFisttime is reset so the next
                // Select All on this tab redraws the column highlight.
                Mouse.OverrideCursor = Cursors.Wait;
                IsFisttime = false;
                // Index 0 is General Info and loads through LoadTab1 with no validation; indexes 1
                // to 4 are the jaw tabs.
                if (_selectedTabIndex != 0)
                {
                    IsTabChanged = LoadOtherTabs(this, false);
                }
                else
                {
                    LoadTab1(this);
                }
                // The cursor and loader are cleared after either path returns normally.
                CommonResource.RemoveCursor();
                HideLoader();
            }
            return IsTabChanged;
        }
        /// <summary>
        /// Shows the Apply and edit-image buttons, then, when both tab and patient checks pass,
        /// loads the chart file, the patient and the tab's content.
        /// </summary>
        private bool LoadOtherTabs(_AddDentalChart view, bool loadAllTabs)
        {
            // The buttons are shown before validation, so they stay visible even when the checks
            // fail.
            view.btnApply.Visibility = Visibility.Visible;
            view.btnEditImageRmx.Visibility = Visibility.Visible;
            bool IstabValidate = ValidateTabs(view);
            // ValidatePatients runs only if ValidateTabs passed, because && stops at the first
            // false.
            if (IstabValidate && ValidatePatients(view))
            {
                // The chart file is loaded with the selected patient's value, the same
                // Canine-to-"C", else-"F" species code as RemoveImageSameSize, and the tab index;
                // rcbPatient must have a selection here.
                view.LoadDentalChartFile(view.rcbPatient.SelectedValue.ToString(), ((view.txtSpecies.Content.ToString() == "Canine") ? "C" : "F"), _selectedTabIndex);

                LoadSelectedPatient(view);
                string species = view.txtSpecies.Content.ToString();

                // Indexes 1 to 4 go to LoadTab2 to LoadTab5 with the species text; any other index
                // loads no tab content.
                if (_selectedTabIndex == 1)
                    LoadTab2(view, species);
                else if (_selectedTabIndex == 2)
                    LoadTab3(view, species);
                else if (_selectedTabIndex == 3)
                    LoadTab4(view, species);
                else if (_selectedTabIndex == 4)
                    LoadTab5(view, species);
            }
            // Only the tab check decides the result, so a failed patient check still returns true
            // and the tab stays selected without its content loaded.
            return IstabValidate;
        }
    }
}
