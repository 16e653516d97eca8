/*
 * Manages two image lists on a discharge summary screen. The first is a grid of report-image rows,
 * each with two image slots; the second is a plain list of attached files. Adding or deleting
 * report rows goes through one popup: AddImagesShownOnReport and DeleteRow act directly when the
 * list is empty or small, and otherwise call OpenPopup. PopupOk then reads the row number from
 * that popup, checks it, closes the popup through Closepopup, and inserts blank rows or removes
 * one. InsertImage uploads a chosen picture into one slot of the row at pRowindex, and AddFile
 * uploads files picked in a dialog and appends them to FileList. The changing paths replace the
 * application property "IsSaveChanged" with true, and the stored ids of deleted rows are collected
 * in RemoveImagesShownOnReportFileList.
 */
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Proxies.Common;
using EVVETIA.Objects.Proxies.Common.Files;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.Views.Partial;
using EVVETIA.Win.Views.Partial.Patient;
using BusinessObjects;
using ImageMagick;
using RTFEditor;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace EVVETIA.Win.ViewModels.Patient
{
    public partial class AddDischargeSummaryViewModel : SummaryFormViewModel, IDataErrorInfo
    {
        /// <summary>
        /// Prepares and shows the row-number popup. It disables this view and the main window so
        /// that only the popup accepts input, and Closepopup undoes this. pAction "Add" gives the
        /// insert layout, with a position box plus a row-count box; any other value gives the
        /// delete layout, where only the row box is shown, spanning two grid columns and centred.
        /// </summary>
        private void OpenPopup(string pAction)
        {
            ((_AddDischargeSummary)this.View).popup.IsOpen = true;

            ((_AddDischargeSummary)this.View).IsEnabled = false;
            // The main window is disabled along with this view while the popup is open; Closepopup
            // sets IsEnabled back to true on the same window.
            Views.Main obj = System.Windows.Application.Current.MainWindow as Views.Main;
            obj.IsEnabled = false;
            obj.ResizeMode = System.Windows.ResizeMode.CanResize;
            ((System.Windows.Controls.TextBox)((_AddDischargeSummary)this.View).txtRowNumber).Text = "";
            // The heading text set in each branch is read back by PopupOk to tell insert mode from
            // delete mode, so the strings here and there must stay identical.
            if (pAction == "Add")
            {
                ((System.Windows.Controls.ContentControl)((_AddDischargeSummary)this.View).lblHeadingname).Content = "Enter Row Number to Insert";
                // With an empty list the insert layout keeps the row box blank;
                // AddImagesShownOnReport only opens this popup when the list already has rows, so
                // from that caller this branch is always taken.
                if (ImagesShownOnReportFileList != null && ImagesShownOnReportFileList.Count > 0)
                {
                    // The suggested position is one past the last row, which means append. For
                    // example, with 3 rows the box shows 4 and the row count defaults to 1.
                    int nextrowPosition = ImagesShownOnReportFileList.Count + 1;

                    ((System.Windows.Controls.TextBox)((_AddDischargeSummary)this.View).txtRowNumber).Text = nextrowPosition.ToString();
                    ((UIElement)((_AddDischargeSummary)this.View).lblRowposition).Visibility = System.Windows.Visibility.Visible;
                    ((System.Windows.Controls.TextBox)((_AddDischargeSummary)this.View).txtNumberOfRow).Text = "1";
                    ((UIElement)((_AddDischargeSummary)this.View).txtNumberOfRow).Visibility = System.Windows.Visibility.Visible;
                    ((UIElement)((_AddDischargeSummary)this.View).lblNumberOfRow).Visibility = System.Windows.Visibility.Visible;
                    ((DependencyObject)((_AddDischargeSummary)this.View).txtRowNumber).SetValue(System.Windows.Controls.Grid.ColumnProperty, 1);
                    ((DependencyObject)((_AddDischargeSummary)this.View).txtRowNumber).SetValue(System.Windows.Controls.Grid.ColumnSpanProperty, 1);
                    ((FrameworkElement)((_AddDischargeSummary)this.View).txtRowNumber).HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                }
            }
            else
            {
                ((System.Windows.Controls.ContentControl)((_AddDischargeSummary)this.View).lblHeadingname).Content = "Enter Row to Delete";
                ((System.Windows.Controls.TextBox)((_AddDischargeSummary)this.View).txtNumberOfRow).Text = "1";
                ((DependencyObject)((_AddDischargeSummary)this.View).txtRowNumber).SetValue(System.Windows.Controls.Grid.ColumnProperty, 0);
                ((DependencyObject)((_AddDischargeSummary)this.View).txtRowNumber).SetValue(System.Windows.Controls.Grid.ColumnSpanProperty, 2);
                ((FrameworkElement)((_AddDischargeSummary)this.View).txtRowNumber).HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                ((UIElement)((_AddDischargeSummary)this.View).lblRowposition).Visibility = System.Windows.Visibility.Collapsed;
                ((UIElement)((_AddDischargeSummary)this.View).txtNumberOfRow).Visibility = System.Windows.Visibility.Collapsed;
                ((UIElement)((_AddDischargeSummary)this.View).lblNumberOfRow).Visibility = System.Windows.Visibility.Collapsed;
            }
            ((UIElement)((_AddDischargeSummary)this.View).txtRowNumber).Focus();
            ((System.Windows.Controls.Primitives.TextBoxBase)((_AddDischargeSummary)this.View).txtRowNumber).SelectAll();
        }

        /// <summary>
        /// Closes both the row-number popup and the InsertImage popup, re-enables this view and the
        /// main window, and clears any wait cursor. PopupOk calls it only after the row number has
        /// passed its checks, and InsertImage calls it after a successful upload.
        /// </summary>
        private void Closepopup()
        {
            Views.Partial.Patient._AddDischargeSummary ADScreen = (Views.Partial.Patient._AddDischargeSummary)this.View;
            ((System.Windows.Controls.Button)ADScreen.btnpopupCancel).IsDefault = true;
            ((System.Windows.Controls.Button)ADScreen.btnpopupOk).IsDefault = false;
            // Both popups are closed here, so this one method also serves to dismiss the
            // image-insert popup.
            ADScreen.popup.IsOpen = false;
            ADScreen.InsertImagepopup.IsOpen = false;
            ADScreen.IsEnabled = true;
            Views.Main obj = System.Windows.Application.Current.MainWindow as Views.Main;
            obj.IsEnabled = true;
            obj.ResizeMode = System.Windows.ResizeMode.CanResize;
            ((System.Windows.Controls.Button)ADScreen.btnpopupCancel).IsDefault = false;
            // Clears the wait cursor that InsertImage sets before uploading.
            System.Windows.Input.Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Confirms the row popup. It validates the 1-based row number against the current list
        /// size, closes the popup, then either removes that row or inserts the requested number of
        /// blank rows starting there. Afterwards it rebinds the grid and adjusts the delete button.
        /// Mode comes from the popup heading text that OpenPopup wrote.
        /// </summary>
        private void PopupOk()
        {
            // A blank or whitespace-only row box shows a notice and leaves the popup open.
            if (!string.IsNullOrEmpty(((System.Windows.Controls.TextBox)((_AddDischargeSummary)this.View).txtRowNumber).Text.Trim()))
            {
                // Application.Properties rejects Add for an existing key, so the key is removed
                // first; the pair together overwrites the flag with true.
                Application.Current.Properties.Remove("IsSaveChanged");
                Application.Current.Properties.Add("IsSaveChanged", true);
                Views.Partial.Patient._AddDischargeSummary ADScreen = (Views.Partial.Patient._AddDischargeSummary)this.View;
                // Path of the placeholder picture shown in both slots of every blank row created
                // below.
                string blankimagepath = Path.Combine(currentUser.BasePath,
                    "System\\Reports", "BlankImageForRadGridview.png");
                if (ImagesShownOnReportFileList == null)
                {
                    ImagesShownOnReportFileList = new List<BaseFileModel>();
                }
                // The text is parsed with Convert.ToInt32, so the box is expected to hold an
                // integer.
                int rowNo = Convert.ToInt32(((System.Windows.Controls.TextBox)((_AddDischargeSummary)this.View).txtRowNumber).Text);
                int RowCount = 0;
                // RowCount becomes the highest number the user may enter. Delete accepts existing
                // rows 1..Count; insert accepts 1..Count+1, where Count+1 appends. With 3 rows,
                // delete allows 1 to 3 and insert allows 1 to 4.
                if (((System.Windows.Controls.ContentControl)ADScreen.lblHeadingname).Content == "Enter Row to Delete")
                {
                    RowCount = ImagesShownOnReportFileList.Count;
                }
                else
                {
                    RowCount = ImagesShownOnReportFileList.Count + 1;
                }

                if (rowNo > RowCount || rowNo < 1)
                {
                    string errormsg = string.Empty;
                    // A number below 1 gets the "does not exist" message in both modes. For
                    // example, entering 0 reads "Row number 0 does not exist."
                    if (((System.Windows.Controls.ContentControl)ADScreen.lblHeadingname).Content == "Enter Row to Delete" || rowNo < 1)
                    {
                        errormsg = "Row number " + rowNo.ToString() + " does not exist.";
                    }
                    else
                    {
                        // An insert past the end reports the largest allowed value. With 3 rows
                        // and input 6 the message is "Row number cannot be greater than 4."
                        errormsg = "Row number cannot be greater than " + (ImagesShownOnReportFileList.Count + 1).ToString() + ".";
                    }
                    frmAllertConfirmFor_OK frmSuccess = new Views.Partial.frmAllertConfirmFor_OK("EVVETIA Notice", errormsg, false);
                    frmSuccess.ShowDialog();
                    // Returning here keeps the popup open so the number can be corrected.
                    return;
                }

                Closepopup();
                // Number of blank rows to insert; it defaults to 1 when the box is empty. In
                // delete mode OpenPopup sets it to "1" and it is not used.
                int loadnumberofrow = 1;
                if (!string.IsNullOrEmpty(((System.Windows.Controls.TextBox)ADScreen.txtNumberOfRow).Text))
                {
                    loadnumberofrow = Convert.ToInt32(((System.Windows.Controls.TextBox)((_AddDischargeSummary)this.View).txtNumberOfRow).Text);
                }

                // Converts the 1-based input to the 0-based list index used below and for
                // scrolling.
                rowNo = rowNo - 1;
                if (((System.Windows.Controls.ContentControl)ADScreen.lblHeadingname).Content == "Enter Row to Delete")
                {
                    // Rows with FileId Guid.Empty were created in this session and have no stored
                    // id. Only rows with a real id are queued in RemoveImagesShownOnReportFileList
                    // before removal.
                    if (ImagesShownOnReportFileList[rowNo].FileId != Guid.Empty)
                    {
                        RemoveImagesShownOnReportFileList.Add(ImagesShownOnReportFileList[rowNo].FileId);
                    }

                    ImagesShownOnReportFileList.RemoveAt(rowNo);
                }
                else
                {
                    // Inserts loadnumberofrow blank rows one after another, starting at rowNo.
                    // Each row after the first goes one index further, so the new rows stay
                    // contiguous and in order.
                    int counter = 0;
                    int milliseconds = 500;
                    // Each inserted row gets a later CreatedDate than the one before. The offset
                    // grows by 500 ms per extra row and accumulates: for four rows the dates are
                    // now, now+1000 ms, now+2500 ms and now+4500 ms.
                    DateTime createDate = DateTime.Now;
                    for (int i = 0; i < loadnumberofrow; i++)
                    {
                        if (i > 0)
                        {
                            // For example, inserting 3 rows at row 2 (index 1) places them at
                            // indices 1, 2 and 3, pushing the old row 2 down to index 4.
                            rowNo = rowNo + 1;
                        }
                        counter = counter + 1;
                        if (counter > 1)
                        {
                            milliseconds = milliseconds + 500;
                            createDate = createDate.AddMilliseconds(milliseconds);
                        }
                        // A blank row has an empty id and empty names and titles in both slots,
                        // shows the placeholder in both image slots, and hides both slot delete
                        // buttons until an image is inserted.
                        ImagesShownOnReportFileList.Insert(rowNo, new BaseFileModel
                        {
                            FileId = Guid.Empty,
                            CreatedDate = createDate,
                            FileName = "",
                            filePath = "",
                            Name = "",
                            ImageTitle = "",
                            UrifilePath = CreateImage(blankimagepath),
                            IsDeleteView = System.Windows.Visibility.Collapsed,
                            FileName2 = "",
                            filePath2 = "",
                            Name2 = "",
                            ImageTitle2 = "",
                            UrifilePath2 = CreateImage(blankimagepath),
                            IsDeleteView2 = System.Windows.Visibility.Collapsed
                        });
                    }
                }

                // Notifies the binding, then the grid is shown, rebound, and scrolled to rowNo,
                // which holds the last inserted index or the deleted index.
                OnPropertyChanged("ImagesShownOnReportFileList");

                ((UIElement)ADScreen.rgvCaseSummaryFiles).Visibility = System.Windows.Visibility.Visible;
                ((UIElement)ADScreen.btnDeleteRow).Visibility = System.Windows.Visibility.Visible;
                ((Telerik.Windows.Controls.DataControl)ADScreen.rgvCaseSummaryFiles).Rebind();
                ((GridViewDataControl)ADScreen.rgvCaseSummaryFiles).ScrollIndexIntoView(rowNo);

                // Deleting the last remaining row hides the grid and the delete-row button.
                if (ImagesShownOnReportFileList.Count <= 0)
                {
                    ((UIElement)ADScreen.rgvCaseSummaryFiles).Visibility = System.Windows.Visibility.Collapsed;
                    ((UIElement)ADScreen.btnDeleteRow).Visibility = System.Windows.Visibility.Collapsed;
                }

                // The delete-row button gets a right margin of 11 when more than one row exists
                // and 39 otherwise; InsertImage, AddImagesShownOnReport and DeleteRow repeat the
                // same rule.
                if (ImagesShownOnReportFileList.Count > 1)
                {
                    ((FrameworkElement)ADScreen.btnDeleteRow).Margin = new System.Windows.Thickness(0, 8, 11, 8);
                }
                else
                {
                    ((FrameworkElement)ADScreen.btnDeleteRow).Margin = new System.Windows.Thickness(0, 8, 39, 8);
                }
                ADScreen.mainScrollViewer.ScrollToBottom();
            }
            else
            {
                // Reached only when the row box was blank; the popup stays open.
                frmAllertConfirmFor_OK frmSuccess = new Views.Partial.frmAllertConfirmFor_OK("EVVETIA Notice", "Row number cannot be left blank", false);
                frmSuccess.ShowDialog();
            }
        }

        /// <summary>
        /// Fills one image slot of the row at pRowindex with the picture selected in
        /// icSelectedItems. The picture is first checked by file name against both slots of every
        /// grid row. It is then resized through ResizeImage(…, 300, 254, true), with the original
        /// used when that returns null, uploaded, and the upload result is written into the row.
        /// The slot is chosen by txtGridColumanNumber: a single space means the first slot, and
        /// anything else means the second. The grid is rebound with its scroll position kept, and
        /// both popups are closed.
        /// </summary>
        private void InsertImage()
        {
            string imagepath = string.Empty;
            string thumbnailimagepath = string.Empty;
            List<FileProxy> fileList = null;
            _AddDischargeSummary obj = (_AddDischargeSummary)this.View;
            Application.Current.Properties.Remove("IsSaveChanged");
            Application.Current.Properties.Add("IsSaveChanged", true);
            // A negative pRowindex means no row is targeted and nothing is inserted, though the
            // change flag above has already been set.
            if (pRowindex > -1)
            {
                // The loop keeps the path of the last item, so with several selected items only
                // the last one is used.
                foreach (dynamic item in obj.icSelectedItems.ItemsSource)
                {
                    imagepath = item.filePath;
                }
                // An empty path, including no selection, shows "Select at least one image." and
                // keeps the popup open.
                if (!string.IsNullOrEmpty(imagepath))
                {
                    Application.Current.Properties.Remove("IsSaveChanged");
                    Application.Current.Properties.Add("IsSaveChanged", true);
                    bool added = false;
                    Mouse.OverrideCursor = Cursors.Wait;
                    fileList = new List<FileProxy>();
                    // The duplicate check compares only the file name, not the folder, against
                    // both slots of each row. A match in either slot stops the loop with added set
                    // to true.
                    foreach (var item in ((Telerik.Windows.Controls.DataControl)obj.rgvCaseSummaryFiles).Items)
                    {
                        string name = System.IO.Path.GetFileName(imagepath);
                        string addedfile = ((BaseFileModel)item).FileName;
                        string addedfile1 = ((BaseFileModel)item).FileName2;
                        if ((name == addedfile) || (name == addedfile1))
                        {
                            added = true;
                            break;
                        }
                        added = false;
                    }

                    if (!added)
                    {
                        // The resized copy is uploaded when ResizeImage returns a path; otherwise
                        // the original file is uploaded unchanged. Either way, thumbnailimagepath
                        // records the local file that was sent.
                        string resizedOriginalImagePath = ResizeImage(imagepath, 300, 254, true);
                        if (resizedOriginalImagePath != null)
                        {
                            fileList.Add(new FileProxy
                            {
                                Path = System.IO.Path.GetDirectoryName(resizedOriginalImagePath),
                                FileName = System.IO.Path.GetFileName(resizedOriginalImagePath),
                            });
                            thumbnailimagepath =string.Empty;
                            thumbnailimagepath = resizedOriginalImagePath;
                        }
                        else
                        {
                            fileList.Add(new FileProxy
                            {
                                Path = System.IO.Path.GetDirectoryName(imagepath),
                                FileName = System.IO.Path.GetFileName(imagepath),
                            });
                            thumbnailimagepath =string.Empty;
                            thumbnailimagepath = imagepath;
                        }
                    }
                    else
                    {
                        // A duplicate shows a notice, clears the wait cursor and returns without
                        // uploading or closing the popup.
                        frmAllertConfirmFor_OK frmSuccess = new Views.Partial.frmAllertConfirmFor_OK("EVVETIA Notice", "Image has already been added to this Case Summary.", false);
                        frmSuccess.ShowDialog();
                        System.Windows.Input.Mouse.OverrideCursor = null;
                        return;
                    }

                    // Here fileList holds at most one entry, and each entry is posted in its own
                    // upload request.
                    foreach (var item in fileList)
                    {
                        List<FileProxy> fileUpload = new List<FileProxy>();
                        fileUpload.Add(item);
                        var resultImageUpload = APIHelper<List<FileResultProxy>>.PostFilesAsync(ServiceRouteData.App.Common.UPLOAD_FILES, fileUpload, SourceIdenfifier.FROM_BILLER);
                        if (resultImageUpload != null)
                        {
                            if (ImagesShownOnReportFileList == null)
                            {
                                ImagesShownOnReportFileList = new List<BaseFileModel>();
                            }
                            // The target row must already exist at pRowindex, as created by
                            // PopupOk or AddImagesShownOnReport.
                            if (ImagesShownOnReportFileList[pRowindex] != null)
                            {
                                // A single space in txtGridColumanNumber selects the first slot;
                                // the else branch writes the "2" fields of the same row.
                                if (obj.txtGridColumanNumber.Text == " ")
                                {
                                    // The result's Name becomes FileName, and the full stored path
                                    // is OriginalPath joined with Name. If the upload returns
                                    // several results, the last one's values remain in the slot.
                                    resultImageUpload.ForEach(f =>
                                    {
                                        ImagesShownOnReportFileList[pRowindex].FileName = f.Name;
                                        ImagesShownOnReportFileList[pRowindex].filePath = Path.Combine(f.OriginalPath, f.Name);
                                        ImagesShownOnReportFileList[pRowindex].Name = f.FileName;
                                        ImagesShownOnReportFileList[pRowindex].ImageTitle = f.ImageTitle;
                                        ImagesShownOnReportFileList[pRowindex].ImageStatus = "";
                                    });
                                    // The preview is loaded from the Temp folder under BasePath,
                                    // using only the file name of the local file sent. For
                                    // example, an uploaded file at C:\x\a.png is previewed from
                                    // BasePath\Temp\a.png.
                                    string visualPath = System.IO.Path.Combine(currentUser.BasePath,
                           "Temp", System.IO.Path.GetFileName(thumbnailimagepath));

                                    ImagesShownOnReportFileList[pRowindex].UrifilePath = CreateImage(visualPath);
                                    // Makes that slot's delete button visible now that it holds an
                                    // image.
                                    ImagesShownOnReportFileList[pRowindex].IsDeleteView = System.Windows.Visibility.Visible;
                                }
                                else
                                {
                                    resultImageUpload.ForEach(f =>
                                    {
                                        ImagesShownOnReportFileList[pRowindex].FileName2 = f.Name;
                                        ImagesShownOnReportFileList[pRowindex].filePath2 = Path.Combine(f.OriginalPath, f.Name);
                                        ImagesShownOnReportFileList[pRowindex].Name2 = f.FileName;
                                        ImagesShownOnReportFileList[pRowindex].ImageTitle2 = f.ImageTitle;
                                        ImagesShownOnReportFileList[pRowindex].ImageStatus2 = "";
                                    });
                                    string visualPath = System.IO.Path.Combine(currentUser.BasePath,
                 "Temp", System.IO.Path.GetFileName(thumbnailimagepath));

                                    ImagesShownOnReportFileList[pRowindex].UrifilePath2 = CreateImage(visualPath);
                                    ImagesShownOnReportFileList[pRowindex].IsDeleteView2 = System.Windows.Visibility.Visible;
                                }
                            }
                            OnPropertyChanged("ImagesShownOnReportFileList");
                            if (obj.txtGridColumanNumber.Text == " ")
                            {
                                int index = ImagesShownOnReportFileList.FindIndex(a => a.FileName == resultImageUpload[0].Name);
                            }
                            else
                            {
                                int index = ImagesShownOnReportFileList.FindIndex(a => a.FileName2 == resultImageUpload[0].Name);
                            }
                        }
                    }
                    ((UIElement)obj.rgvCaseSummaryFiles).Visibility = System.Windows.Visibility.Visible;
                    ((UIElement)obj.btnDeleteRow).Visibility = System.Windows.Visibility.Visible;

                    // The grid's vertical offset is read before Rebind and restored after it, so
                    // rebinding does not move the view away from the edited row.
                    var gridScrollViewer = obj.rgvCaseSummaryFiles.ChildrenOfType<GridViewScrollViewer>().FirstOrDefault() as ScrollViewer;
                    double verticalPosition = gridScrollViewer.VerticalOffset;
                    ((Telerik.Windows.Controls.DataControl)obj.rgvCaseSummaryFiles).Rebind();
                    gridScrollViewer.ScrollToVerticalOffset(verticalPosition);
                    // Same visibility and margin rule as in PopupOk; an empty list hides the grid
                    // and button.
                    if (ImagesShownOnReportFileList.Count <= 0)
                    {
                        ((UIElement)obj.rgvCaseSummaryFiles).Visibility = System.Windows.Visibility.Collapsed;
                        ((UIElement)obj.btnDeleteRow).Visibility = System.Windows.Visibility.Collapsed;
                    }
                    else if (ImagesShownOnReportFileList.Count > 1)
                    {
                        ((FrameworkElement)obj.btnDeleteRow).Margin = new System.Windows.Thickness(0, 8, 11, 8);
                    }
                    else
                    {
                        ((FrameworkElement)obj.btnDeleteRow).Margin = new System.Windows.Thickness(0, 8, 39, 8);
                    }
                    // Closes the insert popup, re-enables the windows and clears the wait cursor.
                    Closepopup();
                }
                else
                {
                    frmAllertConfirmFor_OK frmSuccess = new Views.Partial.frmAllertConfirmFor_OK("EVVETIA Notice", "Select at least one image.", false);
                    frmSuccess.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Lets the user pick files in a multi-select dialog, skips any whose file name already
        /// appears in the rgvFiles grid, uploads the rest one per request, and appends each result
        /// to FileList. The work runs in the second delegate passed to DoGenericWork, with OnError
        /// as the third.
        /// </summary>
        private void AddFile()
        {
            // The loader shown here is hidden on each return path of the work delegate: no
            // connection, dialog cancelled, or finished.
            ShowChildFormLoader();
            base.DoGenericWork(
            () =>
            {
                return;
            },
            () =>
            {


                // Checks connectivity before the dialog opens, so no files are chosen when
                // offline.
                if (!AppNetworkListUser.IsInternetAvailable())
                {
                    HideChildFormLoader();
                    CommonResource.NoInternetConnection();
                    return;
                }
                List<FileProxy> fileList = null;
                Microsoft.Win32.OpenFileDialog open = new Microsoft.Win32.OpenFileDialog();
                open.Multiselect = true;
                _AddDischargeSummary AddDoc = (_AddDischargeSummary)this.View;
                if (open.ShowDialog() == true)
                {
                    if (open.FileNames != null && open.FileNames.Count() > 0)
                    {
                        bool added = false;
                        Mouse.OverrideCursor = Cursors.Wait;
                        fileList = new List<FileProxy>();
                        // Each picked file is compared by name with every grid row. A duplicate
                        // shows one notice per file and is skipped, while the other files are
                        // still queued.
                        foreach (var item in open.FileNames)
                        {
                            foreach (var AddItem in ((Telerik.Windows.Controls.DataControl)AddDoc.rgvFiles).Items)
                            {
                                string name = System.IO.Path.GetFileName(item);
                                string addedfile = ((BaseFileModel)AddItem).FileName;
                                if (name == addedfile)
                                {
                                    added = true;
                                    break;
                                }
                                else
                                {
                                    added = false;
                                }
                            }
                            if (!added)
                            {
                                fileList.Add(new FileProxy
                                {
                                    Path = System.IO.Path.GetDirectoryName(item),
                                    FileName = System.IO.Path.GetFileName(item),
                                });
                            }
                            else
                            {
                                frmAllertConfirmFor_OK frmSuccess = new Views.Partial.frmAllertConfirmFor_OK("EVVETIA Notice", "Image has already been added to this Case Summary.", false);
                                frmSuccess.ShowDialog();
                            }
                        }
                        // The change flag is set after a non-empty selection, even if every file
                        // was a duplicate.
                        Application.Current.Properties.Remove("IsSaveChanged");
                        Application.Current.Properties.Add("IsSaveChanged", true);
                    }
                    foreach (var item in fileList)
                    {
                        List<FileProxy> fileUpload = new List<FileProxy>();
                        fileUpload.Add(item);
                        // One upload request is made per file, and each returned item is added
                        // below.
                        var resultImageUpload = APIHelper<List<FileResultProxy>>.PostFilesAsync(ServiceRouteData.App.Common.UPLOAD_FILES, fileUpload, SourceIdenfifier.FROM_BILLER);
                        if (resultImageUpload != null)
                        {
                            if (FileList == null)
                            {
                                FileList = new List<BaseFileModel>();
                            }
                            resultImageUpload.ForEach(f =>
                            {
                                // New entries carry FileId Guid.Empty, marking them as not yet
                                // stored, and CreatedDate set to the current time.
                                FileList.Add(new BaseFileModel
                                {
                                    FileName = f.Name,
                                    FileId = Guid.Empty,
                                    CreatedDate = DateTime.Now,
                                    filePath = Path.Combine(f.OriginalPath, f.Name),
                                    Name = f.FileName,
                                });
                            });
                            OnPropertyChanged("FileList");
                        }
                    }
                    ((UIElement)AddDoc.rgvFiles).Visibility = System.Windows.Visibility.Visible;
                    ((Telerik.Windows.Controls.DataControl)AddDoc.rgvFiles).Rebind();
                    CommonResource.RemoveCursor();
                }
                HideChildFormLoader();
            },
            () => OnError());
        }

        /// <summary>
        /// Loads the template titles for templateTypeID into lstTemplatesTitle and notifies the
        /// binding. Without a connection it shows the offline message and leaves the list
        /// unchanged.
        /// </summary>
        public void GetNoteTemplateTitlebyTemplateTypeID(Int32 templateTypeID)
        {
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }
            lstTemplatesTitle = CommonResource.GetNoteTemplateTitle_TemplateTyoeID(templateTypeID);
            OnPropertyChanged("lstTemplatesTitle");
        }

        /// <summary>
        /// With an empty list, a first blank row is added at index 0 straight away, without the
        /// popup. Otherwise the popup opens in insert mode so the user chooses position and count,
        /// and PopupOk then performs the insert and sets the change flag.
        /// </summary>
        private void AddImagesShownOnReport()
        {
            string blankimagepath = Path.Combine(currentUser.BasePath,
                          "System\\Reports", "BlankImageForRadGridview.png");
            _AddDischargeSummary ADScreen = (_AddDischargeSummary)this.View;
            if (ImagesShownOnReportFileList == null)
            {
                ImagesShownOnReportFileList = new List<BaseFileModel>();
            }
            if (ImagesShownOnReportFileList.Count <= 0)
            {
                Application.Current.Properties.Remove("IsSaveChanged");
                Application.Current.Properties.Add("IsSaveChanged", true);
                ImagesShownOnReportFileList.Insert(0, new BaseFileModel
                {
                    FileId = Guid.Empty,
                    CreatedDate = DateTime.Now,
                    FileName = "",
                    filePath = "",
                    Name = "",
                    ImageTitle = "",
                    IsDeleteView = System.Windows.Visibility.Collapsed,
                    UrifilePath = CreateImage(blankimagepath),
                    FileName2 = "",
                    filePath2 = "",
                    Name2 = "",
                    ImageTitle2 = "",
                    UrifilePath2 = CreateImage(blankimagepath),
                    IsDeleteView2 = System.Windows.Visibility.Collapsed
                });
                OnPropertyChanged("ImagesShownOnReportFileList");
                ((UIElement)ADScreen.rgvCaseSummaryFiles).Visibility = System.Windows.Visibility.Visible;
                ((UIElement)ADScreen.btnDeleteRow).Visibility = System.Windows.Visibility.Visible;
                // Keeps the grid's scroll offset across Rebind, as in InsertImage.
                var gridScrollViewer = ADScreen.rgvCaseSummaryFiles.ChildrenOfType<GridViewScrollViewer>().FirstOrDefault() as ScrollViewer;
                double verticalPosition = gridScrollViewer.VerticalOffset;

                ((Telerik.Windows.Controls.DataControl)ADScreen.rgvCaseSummaryFiles).Rebind();
                gridScrollViewer.ScrollToVerticalOffset(verticalPosition);

                // Right after inserting into an empty list the count is 1, so this always applies
                // the 39 margin.
                if (ImagesShownOnReportFileList.Count > 1)
                {
                    ((FrameworkElement)ADScreen.btnDeleteRow).Margin = new System.Windows.Thickness(0, 8, 11, 8);
                }
                else
                {
                    ((FrameworkElement)ADScreen.btnDeleteRow).Margin = new System.Windows.Thickness(0, 8, 39, 8);
                }
                ADScreen.mainScrollViewer.ScrollToBottom();
            }
            else
            {
                OpenPopup("Add");
            }
        }

        /// <summary>
        /// With more than one row, opens the popup in delete mode so the user picks which row goes.
        /// Otherwise, after ConfirmDelete agrees, it removes the first row directly, queueing its
        /// id if it was stored.
        /// </summary>
        private void DeleteRow()
        {
            // Without a connection nothing is deleted; the loader is hidden and the offline
            // message is shown.
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                HideChildFormLoader();
                CommonResource.NoInternetConnection();
                return;
            }
            _AddDischargeSummary ADScreen = (_AddDischargeSummary)this.View;

            if (ImagesShownOnReportFileList == null)
            {
                ImagesShownOnReportFileList = new List<BaseFileModel>();
            }

            if (ImagesShownOnReportFileList.Count > 1)
            {
                OpenPopup("Delete");
            }
            else if (ConfirmDelete("row", true))
            {
                Application.Current.Properties.Remove("IsSaveChanged");
                Application.Current.Properties.Add("IsSaveChanged", true);
                // Only a stored row, meaning a non-empty FileId, is queued for removal; rows added
                // in this session are just dropped.
                if (ImagesShownOnReportFileList[0].FileId != Guid.Empty)
                {
                    RemoveImagesShownOnReportFileList.Add(ImagesShownOnReportFileList[0].FileId);
                }
                ImagesShownOnReportFileList.RemoveAt(0);
                OnPropertyChanged("ImagesShownOnReportFileList");
                ((UIElement)ADScreen.rgvCaseSummaryFiles).Visibility = System.Windows.Visibility.Visible;
                ((UIElement)ADScreen.btnDeleteRow).Visibility = System.Windows.Visibility.Visible;
                ((Telerik.Windows.Controls.DataControl)ADScreen.rgvCaseSummaryFiles).Rebind();

                // After the single row is removed the list is empty, so the grid and delete button
                // are hidden again.
                if (ImagesShownOnReportFileList.Count <= 0)
                {
                    ((UIElement)ADScreen.rgvCaseSummaryFiles).Visibility = System.Windows.Visibility.Collapsed;
                    ((UIElement)ADScreen.btnDeleteRow).Visibility = System.Windows.Visibility.Collapsed;
                }

                if (ImagesShownOnReportFileList.Count > 1)
                {
                    ((FrameworkElement)ADScreen.btnDeleteRow).Margin = new System.Windows.Thickness(0, 8, 11, 8);
                }
                else
                {
                    ((FrameworkElement)ADScreen.btnDeleteRow).Margin = new System.Windows.Thickness(0, 8, 39, 8);
                }
                Application.Current.Properties.Remove("IsSaveChanged");
                Application.Current.Properties.Add("IsSaveChanged", true);
            }
            CommonResource.RemoveCursor();
        }
    }
}
