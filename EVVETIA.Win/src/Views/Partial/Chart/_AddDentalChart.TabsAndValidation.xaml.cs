/*
 * Lays out and validates the tabs of a dental chart editor, and tracks unsaved edits to its notes
 * and fields. The LoadTab methods position the save/cancel strip, the show-chart button and the
 * auto-save panel for the general tab or for one of four jaw grids. The grid tabs derive these
 * offsets from the grid width, dentition type and species. ValidateTabs and ValidatePatients gate
 * work on the chart, and both reset the shared _selectedTabIndex to 0 when they fail. Edit
 * handlers set the "IsSaveChanged" entry in Application.Current.Properties, and the date button
 * works with the notes focus handler through the isFocus flag.
 */
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Chart;
using EVVETIA.Win.ViewModels.Common;
using Microsoft.Win32;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Xml.Linq;
using Telerik.Windows.Controls;
using UserControl = System.Windows.Controls.UserControl;
using Panel = System.Windows.Controls.Panel;
using EVVETIA.Objects.Constants;

namespace EVVETIA.Win.Views.Partial.Chart
{
    public partial class _AddDentalChart : BaseUserControl, IGenericView
    {
        /// <summary>
        /// Uses fixed margins for the general tab, since no grid width is involved there. The
        /// edit-image button is hidden only when that element exists, and the Apply button is
        /// hidden along with the margin changes.
        /// </summary>
        private void LoadTab1(_AddDentalChart view)
        {
            if (view.btnEditImageRmx != null)
                view.btnEditImageRmx.Visibility = Visibility.Collapsed;
            if (view.wrpsavecancel != null)
            {
                view.wrpsavecancel.Margin = new Thickness(((360)), 8, 10, 8);
                view.wrpbtnshowChart.Margin = new Thickness(((238)), 0, 0, 0);
                view.btnApply.Visibility = Visibility.Collapsed;
                view.AutoSavingMainPanel.Margin = new Thickness(-265, 10, 0, 0);
            }
        }

        private void LoadTab2(_AddDentalChart view, string species)
        {
            // Centres the save/cancel strip on the left maxilla grid; for a width of 1000 the left
            // margin is 1000 / 2 - 182 = 318.
            view.wrpsavecancel.Margin = new Thickness(((view.rgvLeftMaxilla.Width / 2)) - 182, 8, 10, 8);
            // Half of the width left over after 410 units; for a width of 1000 this is (1000 -
            // 410) / 2 = 295, so the show-chart button's left margin is 303.
            var width = (view.rgvLeftMaxilla.Width - 410) / 2;
            view.wrpbtnshowChart.Margin = new Thickness((width + 8), 0, 0, 0);

            // The auto-save panel offset depends on dentition type and on whether the species text
            // is exactly "Canine". For non-permanent dentition on this tab, both species get -40.
            if (Convert.ToInt32(view.rcbDentitionType.SelectedValue) == (int)DentitionType.Permanent)
                view.AutoSavingMainPanel.Margin = (species == "Canine")
                    ? new Thickness(((-268)), 10, 0, 0)
                    : new Thickness(((-118)), 10, 0, 0);
            else
                view.AutoSavingMainPanel.Margin = (species == "Canine")
                    ? new Thickness(((-40)), 10, 0, 0)
                    : new Thickness(((-40)), 10, 0, 0);
        }

        /// <summary>
        /// Mirrors LoadTab2 but measures the left mandible grid and adds 9 rather than 8 to the
        /// show-chart offset. Its auto-save offsets differ from LoadTab2's: -343 for permanent
        /// canine and -10 for non-permanent non-canine.
        /// </summary>
        private void LoadTab3(_AddDentalChart view, string species)
        {
            view.wrpsavecancel.Margin = new Thickness(((view.rgvLeftMandible.Width / 2)) - 182, 8, 10, 8);
            var width = (view.rgvLeftMandible.Width - 410) / 2;
            view.wrpbtnshowChart.Margin = new Thickness((width + 9), 0, 0, 0);
            if (Convert.ToInt32(view.rcbDentitionType.SelectedValue) == (int)DentitionType.Permanent)
                view.AutoSavingMainPanel.Margin = (species == "Canine")
                    ? new Thickness(((-343)), 10, 0, 0)
                    : new Thickness(((-40)), 10, 0, 0);
            else
                view.AutoSavingMainPanel.Margin = (species == "Canine")
                    ? new Thickness(((-40)), 10, 0, 0)
                    : new Thickness(((-10)), 10, 0, 0);
        }

        /// <summary>
        /// Same layout rule as LoadTab2, applied to the right maxilla grid.
        /// </summary>
        private void LoadTab4(_AddDentalChart view, string species)
        {
            view.wrpsavecancel.Margin = new Thickness(((view.rgvRightMaxilla.Width / 2)) - 182, 8, 10, 8);
            var width = (view.rgvRightMaxilla.Width - 410) / 2;
            view.wrpbtnshowChart.Margin = new Thickness((width + 8), 0, 0, 0);
            if (Convert.ToInt32(view.rcbDentitionType.SelectedValue) == (int)DentitionType.Permanent)
                view.AutoSavingMainPanel.Margin = (species == "Canine")
                    ? new Thickness(((-268)), 10, 0, 0)
                    : new Thickness(((-118)), 10, 0, 0);
            else
                view.AutoSavingMainPanel.Margin = (species == "Canine")
                    ? new Thickness(((-40)), 10, 0, 0)
                    : new Thickness(((-40)), 10, 0, 0);
        }

        /// <summary>
        /// Same layout rule as LoadTab3, applied to the right mandible grid.
        /// </summary>
        private void LoadTab5(_AddDentalChart view, string species)
        {
            view.wrpsavecancel.Margin = new Thickness(((view.rgvRightMandible.Width / 2)) - 182, 8, 10, 8);
            var width = (view.rgvRightMandible.Width - 410) / 2;
            view.wrpbtnshowChart.Margin = new Thickness((width + 9), 0, 0, 0);
            if (Convert.ToInt32(view.rcbDentitionType.SelectedValue) == (int)DentitionType.Permanent)
                view.AutoSavingMainPanel.Margin = (species == "Canine")
                    ? new Thickness(((-343)), 10, 0, 0)
                    : new Thickness(((-40)), 10, 0, 0);
            else
                view.AutoSavingMainPanel.Margin = (species == "Canine")
                    ? new Thickness(((-40)), 10, 0, 0)
                    : new Thickness(((-10)), 10, 0, 0);
        }

        /// <summary>
        /// Returns true only when no message is produced. The outer test decides whether any check
        /// runs. The else-if chain then picks a single message in a fixed priority: all three of
        /// client, patient and vet missing first, then patient and vet, then vet alone. For
        /// example, with the client and vet missing but a patient chosen, the result is "Vet is
        /// required." and the missing client is not mentioned.
        /// </summary>
        private bool ValidateTabs(_AddDentalChart view)
        {
            string message = string.Empty;
            // Placeholder texts count as empty for client and patient. The vet and dentition boxes
            // are only checked for empty text. btnNo being the default button always sends control
            // into the detailed checks, because a "No" occlusion answer needs further choices.
            if (string.IsNullOrEmpty(view.rcbClient.Text) || view.rcbClient.Text == "Please Select Client" ||
                string.IsNullOrEmpty(view.rcbPatient.Text) || view.rcbPatient.Text == "Please Select Patient" ||
                string.IsNullOrEmpty(view.rcbReferral.Text) ||
                string.IsNullOrEmpty(view.rcbDentitionType.Text) || view.btnNo.IsDefault ||
                (!view.btnYes.IsDefault && !view.btnNo.IsDefault && !view.btnUnabletoassess.IsDefault))
            {
                if ((string.IsNullOrEmpty(view.rcbClient.Text) || view.rcbClient.Text == "Please Select Client") &&
                    (string.IsNullOrEmpty(view.rcbPatient.Text) || view.rcbPatient.Text == "Please Select Patient") &&
                    (string.IsNullOrEmpty(view.rcbReferral.Text)))
                {
                    message = "Client, Patient and Vet are required.";
                }
                else if ((string.IsNullOrEmpty(view.rcbPatient.Text) || view.rcbPatient.Text == "Please Select Patient") &&
                         (string.IsNullOrEmpty(view.rcbReferral.Text)))
                {
                    message = "Patient and Vet are required.";
                }
                else if (string.IsNullOrEmpty(view.rcbReferral.Text))
                {
                    message = "Vet is required.";
                }
                else if (string.IsNullOrEmpty(view.rcbPatient.Text) || view.rcbPatient.Text == "Please Select Patient")
                {
                    message = "A Patient is required.";
                }
                else if (string.IsNullOrEmpty(view.rcbClient.Text) || view.rcbClient.Text == "Please Select Client")
                {
                    message = "Client is required.";
                }
                else if (string.IsNullOrEmpty(view.rcbDentitionType.Text))
                {
                    message = "Dentition Type is required.";
                }
                else if (!view.btnYes.IsDefault && !view.btnNo.IsDefault && !view.btnUnabletoassess.IsDefault)
                {
                    message = "Please enter the occlusion assessment.";
                }
                else if (view.btnNo.IsDefault)
                {
                    // When the answer is "No", at least one malocclusion button and one functional
                    // answer (btnYesPro or btnNoPro) must be set as default. Only then does the
                    // message stay empty and the tabs pass.
                    if (view.btnMal1.IsDefault || view.btnMal2.IsDefault || view.btnMal3.IsDefault || view.btnCxb.IsDefault ||
                        view.btnRxb.IsDefault || view.btnMmaLtoR.IsDefault)
                    {
                        if (view.btnYesPro.IsDefault || view.btnNoPro.IsDefault)
                        {
                            message = string.Empty;
                        }
                        else
                        {
                            message = "Please select if the malocclusion is functional.";
                        }
                    }
                    else
                    {
                        message = "Please select at least one malocclusion abbreviation.";
                    }
                }
                else
                {
                    message = "General tab value is required.";
                }
            }
            if (!string.IsNullOrWhiteSpace(message))
            {
                // On failure, selects the general tab and deselects the four grid tabs before
                // showing the alert, then hides the loader.
                _selectedTabIndex = 0;
                this.TabGeneralinfo.IsSelected = true;
                this.TabLeftMaxilla.IsSelected = false;
                this.TabLeftMandible.IsSelected = false;
                this.TabRightMaxilla.IsSelected = false;
                this.TabRightMandible.IsSelected = false;
                view.OpenAlertPopup(message);
                this.HideLoader();
            }
            return string.IsNullOrWhiteSpace(message);
        }

        /// <summary>
        /// The permission check runs only when the patient differs from the one seen on the last
        /// call. The first call, or a call after an empty selection, counts as a change. Calling
        /// again with the same patient after a passing check returns true without checking.
        /// </summary>
        private bool ValidatePatients(_AddDentalChart view)
        {
            bool isValid = true;
            bool isPatientChanged = false;

            // SelectedValue text must parse as a Guid, or the Guid constructor throws
            // FormatException. A null selection maps to Guid.Empty.
            Guid selectedPatientId = view.rcbPatient.SelectedValue == null ? Guid.Empty : new Guid(view.rcbPatient.SelectedValue.ToString());
            if (_lastSelectedPatientId == Guid.Empty)
            {
                _lastSelectedPatientId = selectedPatientId;
                isPatientChanged = true;
            }
            else
            {
                if (_lastSelectedPatientId.Equals(selectedPatientId) == false)
                {
                    isPatientChanged = true;
                }
            }

            // The stored id is updated before the check and cleared again if the check fails.
            _lastSelectedPatientId = view.rcbPatient.SelectedValue == null ? Guid.Empty : new Guid(view.rcbPatient.SelectedValue.ToString());
            if (isPatientChanged)
            {
                isValid = CommonResource.IsValidPatients(_lastSelectedPatientId);
                if (isValid == false)
                {
                    _lastSelectedPatientId = Guid.Empty;
                    // Builds the chart image name from a species letter, a dentition letter and
                    // the current tab's name; canine permanent gives the prefix "CP". Anything not
                    // "Canine" maps to "F", and anything not "Permanent" maps to "D".
                    string species = view.txtSpecies.Content.ToString() == "Canine" ? "C" : "F";
                    string type = view.rcbDentitionType.Text.ToString() == "Permanent" ? "P" : "D";
                    string path = species + type + GetRadTabName(_selectedTabIndex);
                    // Each failure writes to a new uniquely named JPEG under the user's Temp
                    // folder, rendered from the matching SVG template.
                    string fileName = string.Concat(currentUser.BasePath + "\\Temp\\", Guid.NewGuid().ToString(), ".Jpeg");
                    string fileNameImage = currentUser.BasePath  + "\\System\\Image\\DentalChart\\" + path + ".svg";
                    // savefile and SetImage read _selectedTabIndex, so they must run before the
                    // index is reset to 0 below.
                    view.savefile(fileNameImage, path, fileName);
                    view.SetImage(_selectedTabIndex, fileName, false, species, "", "");
                    CommonResource.DisplayMessage("does not have permission to change the Dental Chart for this Patient.", null);
                    _selectedTabIndex = 0;
                    this.HideLoader();
                }
            }

            return isValid;
        }

        /// <summary>
        /// Applies the same width to every grid in the array.
        /// </summary>
        private void SetGridViewWidth(RadGridView[] gridViews, int width) => gridViews.ToList().ForEach(gv => SetGridViewWidth(gv, width));

        private void SetGridViewWidth(RadGridView gridView, int width) => gridView.Width = width;

        /// <summary>
        /// Despite the name, only Visibility is set, and the same value goes to every button in the
        /// array.
        /// </summary>
        private void SetPathBtnWidthVisibility(RadPathButton[] btns, Visibility visibility) => btns.ToList().ForEach(btn => SetPathBtnWidthVisibility(btn, visibility));

        private void SetPathBtnWidthVisibility(RadPathButton btn, Visibility visibility) => btn.Visibility = visibility;

        #region Private Events
        private void btnInsertDateTime_Click(object sender, RoutedEventArgs e)
        {
            string strReturn = string.Empty;
            // isFocus is set by txtNotes_GotFocus and cleared after one insertion, so each insert
            // needs the notes box to have been focused again.
            if (this.isFocus == true)
            {
                strReturn = CommonResource.DateDisplayString();
                // Inserts the date string at the caret, not at the end. Any text after the caret
                // is kept and shifted right.
                this.txtNotes.Text = this.txtNotes.Text.Insert(this.txtNotes.CaretIndex, strReturn);
                this.isFocus = false;
                // Application.Current.Properties is a Hashtable, and Hashtable.Add throws on a
                // duplicate key, so the entry is removed before being re-added as true.
                if (Application.Current.Properties.Contains("IsSaveChanged"))
                    Application.Current.Properties.Remove("IsSaveChanged");
                Application.Current.Properties.Add("IsSaveChanged", true);
            }
            else
            {
                AlertConfirm("Please place cursor in the text field where\n you want to insert the DateTime.", "");
            }
        }

        /// <summary>
        /// Shows a modal notice with message and property joined with no separator. Returns true
        /// only when the dialog result's text is exactly "OK"; any other result returns false.
        /// </summary>
        public bool AlertConfirm(string message, string property, bool iscancel = false)
        {
            frmAllertConfirmFor_OK x = new frmAllertConfirmFor_OK("EVVETIA Notice", message + property, iscancel);
            if (x.ShowDialog().ToString() == "OK")
                return true;
            else
                return false;
        }

        private void txtNotes_GotFocus(object sender, RoutedEventArgs e)
        {
            this.isFocus = true;
        }

        private void chkRADtaken_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Every key press in the notes marks the chart as changed, whether or not the key edits
        /// the text.
        /// </summary>
        private void txtNotes_KeyDown(object sender, KeyEventArgs e)
        {
            if (Application.Current.Properties.Contains("IsSaveChanged"))
                Application.Current.Properties.Remove("IsSaveChanged");
            Application.Current.Properties.Add("IsSaveChanged", true);
        }

        /// <summary>
        /// Repeats the KeyDown marking on key release; re-setting the flag has the same effect as
        /// setting it once.
        /// </summary>
        private void txtNotes_KeyUp(object sender, KeyEventArgs e)
        {
            if (Application.Current.Properties.Contains("IsSaveChanged"))
                Application.Current.Properties.Remove("IsSaveChanged");
            Application.Current.Properties.Add("IsSaveChanged", true);
        }

        /// <summary>
        /// Changing the date selection marks unsaved changes in the same way as the notes handlers.
        /// </summary>
        private void txtDate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Application.Current.Properties.Contains("IsSaveChanged"))
                Application.Current.Properties.Remove("IsSaveChanged");
            Application.Current.Properties.Add("IsSaveChanged", true);
        }

        /// <summary>
        /// Changing this combo box's selection marks unsaved changes the same way.
        /// </summary>
        private void rcbPI_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Application.Current.Properties.Contains("IsSaveChanged"))
                Application.Current.Properties.Remove("IsSaveChanged");
            Application.Current.Properties.Add("IsSaveChanged", true);
        }

        private void txt_MouseUp(object sender, MouseButtonEventArgs e)
        {

        }

        private void txt_MouseUp2(object sender, MouseButtonEventArgs e)
        {

        }
        #endregion

        /// <summary>
        /// Minimizes the external window and then looks for a window titled "Animal Dental Chart".
        /// The loop does not stop at a match, so if several windows share that title the last one
        /// in Application.Current.Windows is activated. If none match, nothing is activated.
        /// </summary>
        private static void closeExternalWindow()
        {
            CommonResource.MinimizeExternalWindow();
            Window wndw = null;
            foreach (Window wd in Application.Current.Windows)
            {
                if (wd.Title == "Animal Dental Chart")
                {
                    wndw = wd;
                }
            }
            if (wndw != null)
            {
                wndw.Activate();
            }
        }
    }
}
