/*
 * Shows a patient list as tiles in a Telerik tile view, backed by a ListPatientsViewModel that is
 * created here and given this control as its view. The constructor reads the current user once and
 * uses it to set the Add button, the date picker formats, the height of the tile area and which
 * rows are shown. Layout updates then switch between a scrolling and a fixed tile panel. The
 * filter button handlers use IsDefault as an on/off highlight, and each "all" button is kept
 * opposite to its specific choices. Display adjusts the search box to the user's research
 * settings.
 */
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Win.Classes;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Patient;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Controls;
namespace EVVETIA.Win.Views.Partial.Patient
{
    /// <summary>
    /// Interaction logic for _ListPatient.xaml
    /// </summary>
    public partial class _ListPatient : BaseUserControl, IGenericView
    {
        /// <summary>
        /// Read once, when the control is created, and shared by the constructor and Display, so
        /// later changes to the user setting are not picked up by this instance.
        /// </summary>
        UserSetting currentUser = AppHelper.GetCurrentUserSetting();
        
        public _ListPatient()
        {
            InitializeComponent();
            // The view model gets null and is then pointed back at this control, which it can
            // reach through the IGenericView members at the end of the class.
            DataContext = new ListPatientsViewModel(null);
            (DataContext as ListPatientsViewModel).View = this;
            // The Add button's visibility comes from the AddRecord flag on this screen's
            // permission entry, converted by CommonMethod.IsShow.
            AddButton.Visibility = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_ListPatient").AddRecord);
            // If the user setting has no date format, the fixed fallback pattern is used for both
            // pickers.
            var dateFormat = (Application.Current.Properties["UserSetting"] as UserSetting).DateFormat;
            // Each picker gets its own newly created CultureInfo, which can be changed, so the
            // ShortDatePattern set on the next line can be assigned and affects only that picker.
            txtStartDate.Culture = new System.Globalization.CultureInfo("en-US");
            txtStartDate.Culture.DateTimeFormat.ShortDatePattern = (dateFormat == null ? "MM-dd-yyy" : dateFormat);
            txtEndDate.Culture = new System.Globalization.CultureInfo("en-US");
            txtEndDate.Culture.DateTimeFormat.ShortDatePattern = (dateFormat == null ? "MM-dd-yyy" : dateFormat);

            // 390 units are kept back for the controls above and below the tiles. For example, a
            // stored height of 1000 gives a tile area of 610; with no stored height, the primary
            // screen's working area is used instead.
            if (Application.Current.Properties["currentHeight"] != null)
            {
                wpTile.Height = GetCurrentHeight(Application.Current.Properties["currentHeight"]) - 390;
                }
            else
            {
                var newHeight = (System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - 390);
                wpTile.Height = newHeight;
            }
            // Exact equality is used, so only role values 1, 2 and 128 show the inactive checkbox;
            // a combined value such as 3 hides it.
            chkInActive.Visibility = (currentUser.CurrentUser.RoleBitValue == 2)
                                  || (currentUser.CurrentUser.RoleBitValue == 128)
                                  || (currentUser.CurrentUser.RoleBitValue == 1) ?
                                  System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;

            // The checkbox row's height follows the checkbox, so a hidden checkbox leaves no empty
            // space.
            if (chkInActive.Visibility == System.Windows.Visibility.Visible)
            {
                CheckBoxRow.Height = new System.Windows.GridLength(1, System.Windows.GridUnitType.Star);
            }
            else {
                CheckBoxRow.Height = new System.Windows.GridLength(0);
            }
            // This row is set to zero height on every construction.
            btnrow5.Height = new System.Windows.GridLength(0);
        }
        private void pageload()
        {

        }

        private void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            foreach (object element in myTileView.Items)
            {
                // ContainerFromItem returns null for items that have no generated container yet,
                // which is why the null check is needed.
                RadTileViewItem radTileViewItem = myTileView.ItemContainerGenerator.ContainerFromItem(element) as RadTileViewItem;
                if (radTileViewItem != null)
                {
                    TileViewItemPosition position = radTileViewItem.Position;
                }
            }
        }

        /// <summary>
        /// Runs after every layout pass and does nothing until a height has been stored. While the
        /// search grid is visible, the scrolling panel takes the fixed panel's height and replaces
        /// it; otherwise the fixed panel's height is worked out again and it is shown.
        /// </summary>
        private void UserControl_LayoutUpdated(object sender, EventArgs e)
        {
            if (Application.Current.Properties["currentHeight"] != null)
            {
                if (SearchGrid.Visibility == Visibility.Visible)
                {
                    wpTileScroll.Height = wpTile.Height;
                    wpTileScroll.Visibility = Visibility.Visible;
                    wpTile.Visibility = Visibility.Collapsed;
                }
                else
                {
                    wpTile.Height = GetCurrentHeight(Application.Current.Properties["currentHeight"]) - 390;
                    wpTileScroll.Visibility = Visibility.Collapsed;
                    wpTile.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Marks every key as handled, so no keyboard input reaches the controls this is attached
        /// to.
        /// </summary>
        private void txtDate_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// IsDefault acts as a selected highlight: each click flips it. Turning it on or off also
        /// clears All, and Canine and Feline can both be on at once.
        /// </summary>
        private void btnCanine_Click(object sender, RoutedEventArgs e)
        {
            if ((sender as Telerik.Windows.Controls.RadButton).IsDefault)
            {
                (sender as Telerik.Windows.Controls.RadButton).IsDefault = false;
            }
            else
            {
                (sender as Telerik.Windows.Controls.RadButton).IsDefault = true;
            }
            btnAll.IsDefault = false;
        }

        private void btnFeline_Click(object sender, RoutedEventArgs e)
        {
            if ((sender as Telerik.Windows.Controls.RadButton).IsDefault)
            {
                (sender as Telerik.Windows.Controls.RadButton).IsDefault = false;
            }
            else
            {
                (sender as Telerik.Windows.Controls.RadButton).IsDefault = true;
            }
            btnAll.IsDefault = false;
        }

        /// <summary>
        /// All flips its own state and always clears both species buttons.
        /// </summary>
        private void btnAll_Click(object sender, RoutedEventArgs e)
        {
            if ((sender as Telerik.Windows.Controls.RadButton).IsDefault)
            {
                (sender as Telerik.Windows.Controls.RadButton).IsDefault = false;
            }
            else
            {
                (sender as Telerik.Windows.Controls.RadButton).IsDefault = true;
            }
            btnCanine.IsDefault = false;
            btnFeline.IsDefault = false;
        }

        /// <summary>
        /// The four sex buttons each flip themselves independently and each one clears All Sex.
        /// </summary>
        private void btnMale_Click(object sender, RoutedEventArgs e)
        {
            if ((sender as Telerik.Windows.Controls.RadButton).IsDefault)
            {
                (sender as Telerik.Windows.Controls.RadButton).IsDefault = false;
            }
            else
            {
                (sender as Telerik.Windows.Controls.RadButton).IsDefault = true;
            }
            btnAllSex.IsDefault = false;
        }

        private void btnMaleNeutered_Click(object sender, RoutedEventArgs e)
        {
            if ((sender as Telerik.Windows.Controls.RadButton).IsDefault)
            {
                (sender as Telerik.Windows.Controls.RadButton).IsDefault = false;
            }
            else
            {
                (sender as Telerik.Windows.Controls.RadButton).IsDefault = true;
            }
            btnAllSex.IsDefault = false;
        }

        private void btnFemale_Click(object sender, RoutedEventArgs e)
        {
            if ((sender as Telerik.Windows.Controls.RadButton).IsDefault)
            {
                (sender as Telerik.Windows.Controls.RadButton).IsDefault = false;
            }
            else
            {
                (sender as Telerik.Windows.Controls.RadButton).IsDefault = true;
            }
            btnAllSex.IsDefault = false;
        }

        private void btnFemaleSpayed_Click(object sender, RoutedEventArgs e)
        {
            if ((sender as Telerik.Windows.Controls.RadButton).IsDefault)
            {
                (sender as Telerik.Windows.Controls.RadButton).IsDefault = false;
            }
            else
            {
                (sender as Telerik.Windows.Controls.RadButton).IsDefault = true;
            }
            btnAllSex.IsDefault = false;
        }

        /// <summary>
        /// The four specific sex buttons are cleared before All Sex flips, so All Sex ends up as
        /// the only one that can be on.
        /// </summary>
        private void btnAllSex_Click(object sender, RoutedEventArgs e)
        {
            btnMale.IsDefault = false;
            btnFemale.IsDefault = false;
            btnMaleNeutered.IsDefault = false;
            btnFemaleSpayed.IsDefault = false;
            if ((sender as Telerik.Windows.Controls.RadButton).IsDefault)
            {
                (sender as Telerik.Windows.Controls.RadButton).IsDefault = false;
            }
            else
            {
                (sender as Telerik.Windows.Controls.RadButton).IsDefault = true;
            }
        }

        /// <summary>
        /// Makes the two chart checkboxes act like radio buttons: clicking one always leaves it
        /// checked, even if it was already checked, and unchecks the other.
        /// </summary>
        private void chkDentalChart_Click(object sender, RoutedEventArgs e)
        {
            chkDentalChart.IsChecked = true;
            chkBoneandSoftTissueChart.IsChecked = false;
        }

        private void chkBoneandSoftTissueChart_Click(object sender, RoutedEventArgs e)
        {
            chkDentalChart.IsChecked = false;
            chkBoneandSoftTissueChart.IsChecked = true;
        }

        #region IGenericView Members

        /// <summary>
        /// The Castor ID prompt and the wider 245 box are used only when the user is a research
        /// user and the application setting has IsCastorID on; in every other case the prompt is
        /// shorter and the box is 200 wide.
        /// </summary>
        public void Display(Object context)
        {
            if (currentUser.CurrentUser.IsResearch && (Application.Current.Properties["UserSetting"] as UserSetting).IsCastorID)
            {
                tbksearchWatermark.Text = "Enter Patient Name or Castor ID";
                SearchAutoCompleteBox.Width = 245;
            }
            else
            {
                tbksearchWatermark.Text = "Enter Patient Name or ID";
                SearchAutoCompleteBox.Width = 200;
            }
                
        }

        public void ShowMessage(String message)
        {
        }

        #endregion

    }
}
