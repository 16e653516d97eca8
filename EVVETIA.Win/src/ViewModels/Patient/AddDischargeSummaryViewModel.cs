/*
 * Handles picking, shrinking, uploading and removing the images shown in a two-column image grid
 * on a discharge summary form. A picked file is checked for an image extension and for a name
 * already in the grid. It is then scaled into the Temp folder under the user's base path and
 * posted to the upload route one file at a time. The returned name and path are written into the
 * row at pRowindex, in the first or second column depending on the view's column-marker text box,
 * which OpenInsertImagepopup sets and SelectImage2 forces to the second column. Removal blanks one
 * column's image instead of dropping the row, and every add or remove raises the application-wide
 * IsSaveChanged flag and rebinds the grid while keeping its scroll position.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using Microsoft.Win32;
using Microsoft.Xaml.Behaviors;
using Telerik.Windows.Controls;

using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Proxies;
using EVVETIA.Objects.Proxies.Common;
using EVVETIA.Objects.Proxies.Common.Files;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.Views;
using EVVETIA.Win.Views.Partial.Patient;
using Telerik.Windows.Controls.GridView;
using System.Windows.Media.Imaging;
using EVVETIA.Win.Views.Partial;
using BusinessObjects;
using EVVETIA.Objects.Models.Admin;
using ImageMagick;
using System.Drawing;
using System.Drawing.Imaging;

namespace EVVETIA.Win.ViewModels.Patient
{
    public partial class AddDischargeSummaryViewModel : SummaryFormViewModel, IDataErrorInfo
    {
        /// <summary>
        /// Adds an image to the row at pRowindex, in the column named by the view's
        /// txtGridColumanNumber; both are set before this runs, so pRowindex must already address
        /// an existing row of ImagesShownOnReportFileList.
        /// </summary>
        private void OpenFileDialog()
        {
            // Stops before any dialog opens when offline, because the picked file is uploaded
            // within this same call.
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }
            var view = View as _AddDischargeSummary;
            Closepopup();
            // _Lstfiles collects the files to upload, and result ends up holding the local path of
            // the last file queued, which later names the thumbnail file.
            List<FileProxy> _Lstfiles = null;
            string result = string.Empty;

            OpenFileDialog openDialog = new OpenFileDialog();
            openDialog.Multiselect = false;
            openDialog.AddExtension = true;
            openDialog.Title = "Add Patient Image";
            openDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            // The final "All Files" entry lets any file be chosen, which is why the extension list
            // below is checked by hand after the dialog closes.
            openDialog.Filter = "All Images|*.BMP;*.DIB;*.RLE;*.JPG;*.JPEG;*.JPE;*.JFIF;*.GIF;*.TIF;*.TIFF;*.PNG|" +
                                     " BMP Files: (*.BMP;*.DIB;*.RLE)|*.BMP;*.DIB;*.RLE|" +
                                     " JPEG Files: (*.JPG;*.JPEG;*.JPE;*.JFIF)|*.JPG;*.JPEG;*.JPE;*.JFIF|" +
                                     " GIF Files: (*.GIF)|*.GIF|" +
                                     " TIFF Files: (*.TIF;*.TIFF)|*.TIF;*.TIFF|" +
                                     " PNG Files: (*.PNG)|*.PNG|" +
                                     " All Files|*.*";
            // Accepted extensions are listed without the dot and compared against the lowercased
            // extension of the picked file, so "PHOTO.JPG" passes as ".jpg".
            string[] stringArray = { "jpg", "jpeg", "png", "gif", "bmp", "dib", "rle", "jpe", "jfif", "tif", "tiff" };
            bool isFileTypeValid = false;


            if (openDialog.ShowDialog() == true)
            {
                Mouse.OverrideCursor = Cursors.Wait;
                // With Multiselect off this loop sees one name. isFileTypeValid turns true when
                // any picked name has a listed extension and is never reset.
                foreach (string filename in openDialog.FileNames)
                {
                    string ext = System.IO.Path.GetExtension(filename);
                    for (int i = 0; i < stringArray.Length; i++)
                    {
                        if (ext.ToLower() == "." + stringArray[i])
                        {
                            isFileTypeValid = true;
                        }
                    }
                }
                // A rejected file shows a notice and returns before anything is uploaded or
                // flagged. The cursor override is cleared here because the cleanup at the end of
                // the method is not reached.
                if (!isFileTypeValid)
                {
                    var win = new frmAllertConfirmFor_OK("EVVETIA Notice", "Invalid file. Please upload a file with one of the following extensions: \njpg, jpeg, png, gif, bmp, dib, rle, jpe, jfif, tif, or tiff", false);
                    win.ShowDialog();
                    Mouse.OverrideCursor = null;
                    return;
                }

                if (openDialog.FileNames != null && openDialog.FileNames.Length > 0)
                {
                    bool fileExit = false;
                    Mouse.OverrideCursor = Cursors.Wait;
                    _Lstfiles = new List<FileProxy>();
                    foreach (string filename in openDialog.FileNames)
                    {
                        // The bare name of the picked file is compared, case-sensitively, with
                        // both column names of every grid row. A match sets fileExit and breaks,
                        // and a non-matching row resets it, so the flag ends true only if some row
                        // matched. Removed images have their names nulled, so they no longer block
                        // a re-add.
                        foreach (var item in view.rgvCaseSummaryFiles.Items)
                        {
                            var fileName = Path.GetFileName(filename);
                            var itemfileName = ((BaseFileModel)item).FileName;
                            var itemfileName2 = ((BaseFileModel)item).FileName2;
                            if (fileName == itemfileName || fileName == itemfileName2)
                            {
                                fileExit = true;
                                break;
                            }
                            fileExit = false;

                        }
                        if (fileExit == false)
                        {
                            // Shrinks the file into BasePath\Temp, at most 300 wide and 254 high,
                            // never widening it. The Temp copy keeps the original file name, so
                            // the returned path also names the thumbnail built after upload.
                            var resizedFile = ResizeImage(filename, 300, 254, true);
                            if (resizedFile != null)
                            {
                                _Lstfiles.Add(new FileProxy()
                                {
                                    Path = Path.GetDirectoryName(resizedFile),
                                    FileName = Path.GetFileName(resizedFile)
                                });
                                result = string.Empty;
                                result = resizedFile;
                            }
                            else
                            {
                                // When no resized path comes back, the original file is queued and
                                // referenced in its place.
                                _Lstfiles.Add(new FileProxy()
                                {
                                    Path = Path.GetDirectoryName(filename),
                                    FileName = Path.GetFileName(filename)
                                });
                                result = string.Empty;
                                result = filename;
                            }


                        }
                        else
                        {
                            // A duplicate name aborts the whole pick with a notice, so nothing is
                            // uploaded and the save flag is left as it was.
                            var win = new frmAllertConfirmFor_OK("EVVETIA Notice", "Image has already been added to this Case Summary.", false);
                            win.ShowDialog();
                            Mouse.OverrideCursor = null;
                            return;
                        }
                    }
                    // The key is removed before it is added so Add never meets an existing key.
                    Application.Current.Properties.Remove("IsSaveChanged");
                    Application.Current.Properties.Add("IsSaveChanged", true);
                }
                // Each file is posted on its own in a one-item list under the discharge-summary
                // source identifier. A null response skips the row update for that file.
                foreach (FileProxy file in _Lstfiles)
                {
                    List<FileProxy> postData = new List<FileProxy>();
                    postData.Add(file);
                    List<FileResultProxy> resultImageUpload = APIHelper<List<FileResultProxy>>.PostFilesAsync(ServiceRouteData.App.Common.UPLOAD_FILES, postData, SourceIdenfifier.PatientDischargeSummary, null);
                    if (resultImageUpload != null)
                    {
                        // Creating the list only gives the indexer a target. The row at pRowindex
                        // must still be present for the assignment below.
                        if (ImagesShownOnReportFileList == null)
                        {
                            ImagesShownOnReportFileList = new List<BaseFileModel>();
                        }
                        if (ImagesShownOnReportFileList[pRowindex] != null)
                        {
                            // A single space in the column-marker box means the first column, as
                            // set by OpenInsertImagepopup for column 1. Any other text, such as
                            // "2", routes to the second-column fields.
                            if (view.txtGridColumanNumber.Text == " ")
                            //For Grid Comlumn 1
                            {
                                // Copies each upload result into the row, so with several results
                                // the last one wins. The server's Name becomes FileName and,
                                // joined to OriginalPath, filePath, while its FileName becomes the
                                // display Name. Clearing ImageStatus drops any earlier
                                // "RemovedImage" mark.
                                resultImageUpload.ForEach(f =>
                                {
                                    ImagesShownOnReportFileList[pRowindex].FileName = f.Name;
                                    ImagesShownOnReportFileList[pRowindex].filePath = Path.Combine(f.OriginalPath, f.Name);
                                    ImagesShownOnReportFileList[pRowindex].Name = f.FileName;
                                    ImagesShownOnReportFileList[pRowindex].ImageTitle = f.ImageTitle;
                                    ImagesShownOnReportFileList[pRowindex].ImageStatus = "";

                                });
                                // The thumbnail is loaded from the local Temp copy, not from the
                                // uploaded location. For example, C:\Pics\cat.jpg resized to
                                // <BasePath>\Temp\cat.jpg gives p1 = <BasePath>\Temp\cat.jpg.
                                var p1 = Path.Combine(currentUser.BasePath, "Temp", Path.GetFileName(result));

                                ImagesShownOnReportFileList[pRowindex].UrifilePath = CreateImage(p1);
                                ImagesShownOnReportFileList[pRowindex].IsDeleteView = Visibility.Visible;
                            }
                            else
                            //For Grid Comlumn 2
                            {
                                // Uses the same mapping as column 1 but fills the fields ending in
                                // 2, so both images of a row live side by side on one
                                // BaseFileModel.
                                resultImageUpload.ForEach(f =>
                                {
                                    ImagesShownOnReportFileList[pRowindex].FileName2 = f.Name;
                                    ImagesShownOnReportFileList[pRowindex].filePath2 = Path.Combine(f.OriginalPath, f.Name);
                                    ImagesShownOnReportFileList[pRowindex].Name2 = f.FileName;
                                    ImagesShownOnReportFileList[pRowindex].ImageTitle2 = f.ImageTitle;
                                    ImagesShownOnReportFileList[pRowindex].ImageStatus2 = "";
                                });
                                var p1 = Path.Combine(currentUser.BasePath, "Temp", Path.GetFileName(result));

                                ImagesShownOnReportFileList[pRowindex].UrifilePath2 = CreateImage(p1);
                                ImagesShownOnReportFileList[pRowindex].IsDeleteView2 = Visibility.Visible;
                            }
                        }
                        // Raises change notification for the whole list so the bindings pick up
                        // the edited row.
                        OnPropertyChanged("ImagesShownOnReportFileList");
                        if (view.txtGridColumanNumber.Text == " ")
                        {
                            // For Grid Comlumn 1
                            var indexOfFile = ImagesShownOnReportFileList.FindIndex(a => a.FileName == resultImageUpload[0].Name);
                        }
                        else
                        {
                            //For Grid Comlumn 2
                            var indexOfFile = ImagesShownOnReportFileList.FindIndex(a => a.FileName2 == resultImageUpload[0].Name);
                        }
                    }

                }
                // The grid and the delete-row button are made visible again. The scroll offset is
                // read before Rebind and restored after it so the user keeps their place in the
                // grid.
                view.rgvCaseSummaryFiles.Visibility = Visibility.Visible;
                view.btnDeleteRow.Visibility = Visibility.Visible;
                var scrollViewer = view.rgvCaseSummaryFiles.ChildrenOfType<GridViewScrollViewer>().FirstOrDefault();
                var verticalOffset = scrollViewer.VerticalOffset;
                view.rgvCaseSummaryFiles.Rebind();
                //Scroll to the saved offset
                scrollViewer.ScrollToVerticalOffset(verticalOffset);
                // Layout depends on the row count. No rows hides the grid and the delete-row
                // button again, more than one row sets the button's right margin to 11, and
                // exactly one row sets it to 39.
                if (ImagesShownOnReportFileList.Count <= 0)
                {
                    view.rgvCaseSummaryFiles.Visibility = Visibility.Hidden;
                    view.btnDeleteRow.Visibility = Visibility.Hidden;
                }
                else if (ImagesShownOnReportFileList.Count > 1)
                {
                    view.btnDeleteRow.Margin = new Thickness(0, 8, 11, 8);
                }
                else
                {

                    view.btnDeleteRow.Margin = new Thickness(0, 8, 39, 8);


                }
                CommonResource.RemoveCursor();
            }
        }


        /// <summary>
        ///  Added New image in cas summary
        /// </summary>
        private void SelectImage2(BaseFileModel context)
        {
            // Uses the same online check as OpenFileDialog. This variant finds its own target row
            // from the row passed in instead of using a row index set elsewhere.
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }
            var view = View as _AddDischargeSummary;
            pRowindex = -1;
            // Finds the row by CreatedDate equality and takes the first match. Rows sharing a
            // CreatedDate resolve to the earlier one, and no match leaves pRowindex at -1.
            pRowindex = ImagesShownOnReportFileList.FindIndex(a => a.CreatedDate == context.CreatedDate);
            Closepopup();
            ((_AddDischargeSummary)View).txtGridColumanNumber.Text = "2";
            // Because the marker was just set to "2", every test for " " below fails and the
            // upload always fills the second-column fields.
            List<FileProxy> _Lstfiles = null;
            string result = string.Empty;

            OpenFileDialog openDialog = new OpenFileDialog();
            openDialog.Multiselect = false;
            openDialog.AddExtension = true;
            openDialog.Title = "Add Patient Image";
            openDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            openDialog.Filter = "All Images|*.BMP;*.DIB;*.RLE;*.JPG;*.JPEG;*.JPE;*.JFIF;*.GIF;*.TIF;*.TIFF;*.PNG|" +
                                    " BMP Files: (*.BMP;*.DIB;*.RLE)|*.BMP;*.DIB;*.RLE|" +
                                    " JPEG Files: (*.JPG;*.JPEG;*.JPE;*.JFIF)|*.JPG;*.JPEG;*.JPE;*.JFIF|" +
                                    " GIF Files: (*.GIF)|*.GIF|" +
                                    " TIFF Files: (*.TIF;*.TIFF)|*.TIF;*.TIFF|" +
                                    " PNG Files: (*.PNG)|*.PNG|" +
                                    " All Files|*.*";
            // Uses the same extension list and lowercase comparison as OpenFileDialog, needed
            // because "All Files" is offered in the dialog.
            string[] stringArray = { "jpg", "jpeg", "png", "gif", "bmp", "dib", "rle", "jpe", "jfif", "tif", "tiff" };
            bool isFileTypeValid = false;

            if (openDialog.ShowDialog() == true)
            {
                Mouse.OverrideCursor = Cursors.Wait;
                foreach (string filename in openDialog.FileNames)
                {
                    string ext = System.IO.Path.GetExtension(filename);
                    for (int i = 0; i < stringArray.Length; i++)
                    {
                        if (ext.ToLower() == "." + stringArray[i])
                        {
                            isFileTypeValid = true;
                        }
                    }
                }
                if (!isFileTypeValid)
                {
                    var win = new frmAllertConfirmFor_OK("EVVETIA Notice", "Invalid file. Please upload a file with one of the following extensions: \njpg, jpeg, png, gif, bmp, dib, rle, jpe, jfif, tif, or tiff", false);
                    win.ShowDialog();
                    Mouse.OverrideCursor = null;
                    return;
                }
                if (openDialog.FileNames != null && openDialog.FileNames.Length > 0)
                {
                    bool fileExit = false;
                    Mouse.OverrideCursor = Cursors.Wait;
                    _Lstfiles = new List<FileProxy>();
                    foreach (string filename in openDialog.FileNames)
                    {
                        // A name matching either column of any row aborts the pick, exactly as in
                        // OpenFileDialog.
                        foreach (var item in view.rgvCaseSummaryFiles.Items)
                        {
                            var fileName = Path.GetFileName(filename);
                            var itemfileName = ((BaseFileModel)item).FileName;
                            var itemfileName2 = ((BaseFileModel)item).FileName2;
                            if (fileName == itemfileName || fileName == itemfileName2)
                            {
                                fileExit = true;
                                break;
                            }
                            fileExit = false;
                        }
                        if (fileExit == false)
                        {
                            var resizedFile = ResizeImage(filename, 300, 254, true);
                            if (resizedFile != null)
                            {
                                _Lstfiles.Add(new FileProxy()
                                {
                                    Path = Path.GetDirectoryName(resizedFile),
                                    FileName = Path.GetFileName(resizedFile)
                                });
                                result = string.Empty;
                                result = resizedFile;
                            }
                            else
                            {
                                _Lstfiles.Add(new FileProxy()
                                {
                                    Path = Path.GetDirectoryName(filename),
                                    FileName = Path.GetFileName(filename)
                                });
                                result = string.Empty;
                                result = filename;
                            }
                        }
                        else
                        {
                            var win = new frmAllertConfirmFor_OK("EVVETIA Notice", "Image has already been added to this Case Summary.", false);
                            win.ShowDialog();
                            Mouse.OverrideCursor = null;
                            return;
                        }
                    }

                    Application.Current.Properties.Remove("IsSaveChanged");
                    Application.Current.Properties.Add("IsSaveChanged", true);

                }
                foreach (FileProxy file in _Lstfiles)
                {
                    List<FileProxy> postData = new List<FileProxy>();
                    postData.Add(file);
                    List<FileResultProxy> resultImageUpload = APIHelper<List<FileResultProxy>>.PostFilesAsync(ServiceRouteData.App.Common.UPLOAD_FILES, postData, SourceIdenfifier.PatientDischargeSummary, null);
                    if (resultImageUpload != null)
                    {
                        if (ImagesShownOnReportFileList == null)
                        {
                            ImagesShownOnReportFileList = new List<BaseFileModel>();
                        }
                        // pRowindex comes from the CreatedDate lookup above, so the passed row
                        // must be in ImagesShownOnReportFileList for this indexer to reach it.
                        if (ImagesShownOnReportFileList[pRowindex] != null)
                        {
                            if (view.txtGridColumanNumber.Text == " ")
                            //For Grid Comlumn 1
                            {
                                resultImageUpload.ForEach(f =>
                                {
                                    ImagesShownOnReportFileList[pRowindex].FileName = f.Name;
                                    ImagesShownOnReportFileList[pRowindex].filePath = Path.Combine(f.OriginalPath, f.Name);
                                    ImagesShownOnReportFileList[pRowindex].Name = f.FileName;
                                    ImagesShownOnReportFileList[pRowindex].ImageTitle = f.ImageTitle;
                                    ImagesShownOnReportFileList[pRowindex].ImageStatus = "";

                                });
                                var p1 = Path.Combine(currentUser.BasePath, "Temp", Path.GetFileName(result));

                                ImagesShownOnReportFileList[pRowindex].UrifilePath = CreateImage(p1);
                                ImagesShownOnReportFileList[pRowindex].IsDeleteView = Visibility.Visible;
                            }
                            else
                            //For Grid Comlumn 2
                            {
                                resultImageUpload.ForEach(f =>
                                {
                                    ImagesShownOnReportFileList[pRowindex].FileName2 = f.Name;
                                    ImagesShownOnReportFileList[pRowindex].filePath2 = Path.Combine(f.OriginalPath, f.Name);
                                    ImagesShownOnReportFileList[pRowindex].Name2 = f.FileName;
                                    ImagesShownOnReportFileList[pRowindex].ImageTitle2 = f.ImageTitle;
                                    ImagesShownOnReportFileList[pRowindex].ImageStatus2 = "";
                                });
                                var p1 = Path.Combine(currentUser.BasePath, "Temp", Path.GetFileName(result));

                                ImagesShownOnReportFileList[pRowindex].UrifilePath2 = CreateImage(p1);
                                ImagesShownOnReportFileList[pRowindex].IsDeleteView2 = Visibility.Visible;
                            }
                        }
                        OnPropertyChanged("ImagesShownOnReportFileList");
                        if (view.txtGridColumanNumber.Text == " ")
                        {
                            //For Grid Comlumn 1
                            var indexOfFile = ImagesShownOnReportFileList.FindIndex(a => a.FileName == resultImageUpload[0].Name);
                        }
                        else
                        {
                            //For Grid Comlumn 2
                            var indexOfFile = ImagesShownOnReportFileList.FindIndex(a => a.FileName2 == resultImageUpload[0].Name);
                        }
                    }
                }
                view.rgvCaseSummaryFiles.Visibility = Visibility.Visible;
                view.btnDeleteRow.Visibility = Visibility.Visible;
                var scrollViewer = view.rgvCaseSummaryFiles.ChildrenOfType<GridViewScrollViewer>().FirstOrDefault();
                var verticalOffset = scrollViewer.VerticalOffset;

                view.rgvCaseSummaryFiles.Rebind();
                //Scroll to the saved offset
                scrollViewer.ScrollToVerticalOffset(verticalOffset);
                if (ImagesShownOnReportFileList.Count <= 0)
                {
                    view.rgvCaseSummaryFiles.Visibility = Visibility.Hidden;
                    view.btnDeleteRow.Visibility = Visibility.Hidden;
                }
                else if (ImagesShownOnReportFileList.Count > 1)
                {
                    view.btnDeleteRow.Margin = new Thickness(0, 8, 11, 8);
                }
                else
                {

                    view.btnDeleteRow.Margin = new Thickness(0, 8, 39, 8);


                }
                CommonResource.RemoveCursor();
            }
        }
        /// <summary>
        /// Resize image
        /// </summary>
        private string ResizeImageFixedWidth(string imgToResize)
        {
            // Writes into BasePath\Temp, created on demand. The output keeps the source file name,
            // so a later image with the same name overwrites the earlier copy there.
            string DirPath = currentUser.BasePath + "\\Temp";

            if (!Directory.Exists(DirPath))
            {
                Directory.CreateDirectory(DirPath);
            }
            string resizedFile = DirPath + "\\" + Path.GetFileName(imgToResize);
            // A Magick resize to a 255x254 geometry fits the image inside that box while keeping
            // its aspect ratio. For example, 1020x508 scales by min(255/1020, 254/508) = 0.25 to
            // 255x127.
            using (var image = new MagickImage(imgToResize))
            {
                if (image.Width > 255 || image.Height > 254)
                {
                    image.Quality = 100;
                    image.Resize(new MagickGeometry(0, 0, 255, 254));
                    image.Write(resizedFile);
                    return resizedFile;
                }
                else
                {
                    // Images already inside the box are still rewritten to Temp, so the caller
                    // always gets a Temp path back.
                    image.Quality = 100;
                    image.Write(resizedFile);
                    return resizedFile;
                }

            }
        }

        /// <summary>
        /// Loads the original through System.Drawing, applies its orientation, scales to NewWidth
        /// with aspect ratio kept, caps the height at MaxHeight, and saves to Temp under the
        /// original name. Both upload paths call it with 300, 254 and true.
        /// </summary>
        public string ResizeImage(string OriginalFile, int NewWidth, int MaxHeight, bool OnlyResizeIfWider)
        {
            string DirPath = currentUser.BasePath + "\\Temp";

            if (!Directory.Exists(DirPath))
            {
                Directory.CreateDirectory(DirPath);
            }
            string resizedFile = DirPath + "\\" + Path.GetFileName(OriginalFile);
            // A file that GDI+ cannot decode makes FromFile throw, and nothing here catches it.
            System.Drawing.Image FullsizeImage = System.Drawing.Image.FromFile(OriginalFile);

            // Prevent using images internal thumbnail
            var prop = FullsizeImage.PropertyItems.FirstOrDefault(p => p.Id == 274);
            // Reads the first byte of the property with Id 274 as the orientation. A value of 6
            // turns the bitmap 90 degrees clockwise, 8 turns it 270 degrees, and any other value
            // leaves it as stored.
            if (prop != null)
            {
                var orientation = prop.Value[0];
                if (orientation == 6)
                    FullsizeImage.RotateFlip(RotateFlipType.Rotate90FlipNone);
                if (orientation == 8)
                    FullsizeImage.RotateFlip(RotateFlipType.Rotate270FlipNone);
            }
            else
            {
                // Two half turns cancel out, so the pixels keep their orientation. The image still
                // goes through RotateFlip, which the comment above relies on for the thumbnail
                // concern.
                FullsizeImage.RotateFlip(RotateFlipType.Rotate180FlipNone);
                FullsizeImage.RotateFlip(RotateFlipType.Rotate180FlipNone);
            }
            // With OnlyResizeIfWider set, an image no wider than NewWidth keeps its width, so it
            // is never enlarged. For example, a 200x100 image with NewWidth 300 gives 200*100/200
            // = 100 and stays 200x100.
            if (OnlyResizeIfWider)
            {
                if (FullsizeImage.Width <= NewWidth)
                {
                    NewWidth = FullsizeImage.Width;
                }
            }

            // Integer math keeps the aspect ratio. For example, 1200x800 at width 300 gives
            // 800*300/1200 = 200, which is within 254, so the result is 300x200.
            int NewHeight = FullsizeImage.Height * NewWidth / FullsizeImage.Width;
            // A tall image hits the height cap. For example, 800x1200 at width 300 would be 450
            // high, so the width becomes 800*254/1200 = 169 after truncation and the height
            // becomes 254.
            if (NewHeight > MaxHeight)
            {
                // Resize with height instead
                NewWidth = FullsizeImage.Width * MaxHeight / FullsizeImage.Height;
                NewHeight = MaxHeight;
            }

            // With a null callback and a zero data pointer, GetThumbnailImage simply scales to the
            // computed size.
            System.Drawing.Image NewImage = FullsizeImage.GetThumbnailImage(NewWidth, NewHeight, null, IntPtr.Zero);
            // Clear handle to original file so that we can overwrite it if necessary
            FullsizeImage.Dispose();
            // Save resized picture
            NewImage.Save(resizedFile);
            // The Temp path returned here is what the callers upload and later load again as the
            // grid thumbnail.
            return resizedFile;
        }
        /// <summary>
        /// Fits originalSize into targetSize with aspect ratio kept. It first compares the cross
        /// products targetHeight*originalWidth and targetWidth*originalHeight, so it only divides
        /// once the binding side is known.
        /// </summary>
        private static System.Windows.Size CalculateDimensions(System.Windows.Size originalSize, System.Windows.Size targetSize)
        {
            System.Windows.Size size = new System.Windows.Size();
            double num = targetSize.Height * originalSize.Width;
            double num2 = targetSize.Width * originalSize.Height;
            // If the height limit is tighter, the height is pinned. For example, 200x400 into
            // 300x254 gives 50800 < 120000, so width = round(50800/400) = 127 and height = 254.
            // Otherwise the width is pinned, so 400x200 becomes 300x150.
            if (num < num2)
            {
                size.Width = (int)Math.Round((num / originalSize.Height));
                size.Height = targetSize.Height;
            }
            else
            {
                size.Width = targetSize.Width;
                size.Height = (int)(Math.Round(num2 / originalSize.Width));
            }
            return size;
        }
        /// <summary>
        /// The path must be absolute, or the Uri constructor throws. OnLoad reads the whole image
        /// during EndInit, so the file is not held open afterwards.
        /// </summary>
        private BitmapImage SelectedImage(string Uri)
        {
            BitmapImage bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.CacheOption = BitmapCacheOption.OnLoad;
            bitmap.UriSource = new Uri(Uri, UriKind.Absolute);
            bitmap.EndInit();
            return bitmap;
        }
        /// <summary>
        /// Blanks the first-column image of the given row instead of deleting the row. The row
        /// keeps its position and its second-column image, so the list keeps its count.
        /// </summary>
        private void RemovedImage(BaseFileModel context)
        {
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }
            var view = View as _AddDischargeSummary;
            // This placeholder image is shown in place of a removed picture.
            string blankImagepath = System.IO.Path.Combine(this.currentUser.BasePath, @"System\Reports", "BlankImageForRadGridview.png");

            // A row whose first-column thumbnail was never set has nothing to delete and only gets
            // a notice.
            if (context.UrifilePath != null)
            {
                // Nothing changes unless the user confirms the deletion.
                if (ConfirmDelete("Image", true))
                {
                    if (context != null)
                    {
                        var indexOfFile = ImagesShownOnReportFileList.FindIndex(a => a.FileName == context.FileName);
                        // Marks the column "RemovedImage", which a later upload into the same
                        // column resets to "". Nulling FileName lets the same file pass the
                        // duplicate check again.
                        context.ImageStatus = "RemovedImage";
                        context.ImageTitle = "";
                        context.UrifilePath = CreateImage(blankImagepath);
                        context.IsDeleteView = Visibility.Collapsed;
                        context.FileName = null;
                    }
                    // Raises the same IsSaveChanged flag as the upload paths, using the same
                    // remove-then-add order.
                    Application.Current.Properties.Remove("IsSaveChanged");
                    Application.Current.Properties.Add("IsSaveChanged", true);
                    OnPropertyChanged("ImagesShownOnReportFileList");
                    view.rgvCaseSummaryFiles.Visibility = Visibility.Visible;
                    view.btnDeleteRow.Visibility = Visibility.Visible;
                    // Keeps the scroll position across the rebind, as the upload paths do.
                    var scrollViewer = view.rgvCaseSummaryFiles.ChildrenOfType<GridViewScrollViewer>().FirstOrDefault();
                    var verticalOffset = scrollViewer.VerticalOffset;
                    view.rgvCaseSummaryFiles.Rebind();
                    //Scroll to the saved offset
                    scrollViewer.ScrollToVerticalOffset(verticalOffset);
                    // No row is removed here, so this only hides the grid when the list was
                    // already empty.
                    if (ImagesShownOnReportFileList.Count <= 0)
                    {
                        view.rgvCaseSummaryFiles.Visibility = Visibility.Hidden;
                        view.btnDeleteRow.Visibility = Visibility.Hidden;
                    }
                }

            }
            else
            {
                var win = new frmAllertConfirmFor_OK("EVVETIA Notice", "There is no image to delete.", false);
                win.ShowDialog();
                Mouse.OverrideCursor = null;
                return;
            }
        }
        /// <summary>
        /// Second-column counterpart of RemovedImage. It works on the fields ending in 2 and leaves
        /// the first column untouched.
        /// </summary>
        private void RemovedImage2(BaseFileModel context)
        {
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }
            var view = View as _AddDischargeSummary;
            // Unlike RemovedImage, this builds the placeholder path only after the null check
            // passes.
            if (context.UrifilePath2 != null)
            {
                var blankImagepath = Path.Combine(this.currentUser.BasePath, @"System\Reports", "BlankImageForRadGridview.png");
                if (ConfirmDelete("Image", true))
                {
                    if (context != null)
                    {
                        var indexOfFile = ImagesShownOnReportFileList.FindIndex(a => a.FileName2 == context.FileName2);
                        context.ImageStatus2 = "RemovedImage";
                        context.ImageTitle2 = "";
                        context.UrifilePath2 = CreateImage(blankImagepath);
                        context.IsDeleteView2 = Visibility.Collapsed;
                        context.FileName2 = null;
                    }
                    Application.Current.Properties.Remove("IsSaveChanged");
                    Application.Current.Properties.Add("IsSaveChanged", true);
                    OnPropertyChanged("ImagesShownOnReportFileList");
                    view.rgvCaseSummaryFiles.Visibility = Visibility.Visible;
                    view.btnDeleteRow.Visibility = Visibility.Visible;
                    var scrollViewer = view.rgvCaseSummaryFiles.ChildrenOfType<GridViewScrollViewer>().FirstOrDefault();
                    var verticalOffset = scrollViewer.VerticalOffset;
                    view.rgvCaseSummaryFiles.Rebind();
                    //Scroll to the saved offset
                    scrollViewer.ScrollToVerticalOffset(verticalOffset);
                    if (ImagesShownOnReportFileList.Count <= 0)
                    {
                        view.rgvCaseSummaryFiles.Visibility = Visibility.Hidden;
                        view.btnDeleteRow.Visibility = Visibility.Hidden;
                    }
                }
            }
            else
            {
                var win = new frmAllertConfirmFor_OK("EVVETIA Notice", "There is no image to delete.", false);
                win.ShowDialog();
                Mouse.OverrideCursor = null;
                return;
            }
        }
        /// <summary>
        /// Records which column the next upload fills, then opens the insert popup. The view and
        /// the main window are disabled while the popup is open.
        /// </summary>
        private void OpenInsertImagepopup(BaseFileModel context, int pGridColumanNumber)
        {
            // Column 1 is encoded as a single space and any other number as "2". Both upload
            // methods test for the space, so changing either encoding means changing both sides.
            if (pGridColumanNumber == 1)
            {
                ((_AddDischargeSummary)View).txtGridColumanNumber.Text = " ";
            }
            else
            {
                ((_AddDischargeSummary)View).txtGridColumanNumber.Text = "2";
            }
            ((_AddDischargeSummary)View).InsertImagepopup.IsOpen = true;
            ((_AddDischargeSummary)View).IsEnabled = false;
            // The cast expects the main window to be a Main instance. Besides disabling the
            // window, this sets its ResizeMode to CanResize.
            var win = Application.Current.MainWindow as Main;
            win.IsEnabled = false;
            win.ResizeMode = ResizeMode.CanResize;
        }
    }
}
