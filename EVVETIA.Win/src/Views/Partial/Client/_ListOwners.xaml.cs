/*
 * Code-behind for the owners tile list, backed by a ListOwnersViewModel. The constructor reads the
 * current user's settings to decide which controls to show: the Add button depends on this
 * screen's permission entry and the role bits, and the inactive checkbox depends on the exact
 * role. It also sizes the tile panel from the stored "currentHeight" value, and the layout handler
 * re-applies that size. An e-mail hyperlink opens a mailto address.
 */
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.Client;
using EVVETIA.Win.Classes;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Client;
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Telerik.Windows.Controls;

namespace EVVETIA.Win.Views.Partial.Client
{
    public partial class _ListOwners : BaseUserControl
    {
        /// <summary>
        /// This field initializer runs before the constructor body, so the permission and role
        /// checks there can use the user's settings.
        /// </summary>
        UserSetting currentUser = AppHelper.GetCurrentUserSetting();

        public _ListOwners()
        {
            InitializeComponent();
            DataContext = new ListOwnersViewModel(null);

            var tileview = myTileView.ItemTemplate;
            // Uses the permission entry whose ScreenName matches this class name, so an entry for
            // this screen is expected to exist.
            AddButton.Visibility = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == nameof(_ListOwners)).AddRecord);

            var right = currentUser.CurrentUser.RoleBitValue;
            if (Application.Current.Properties["currentHeight"] != null)
            {
                // The stored height minus 390; for example, 1000 gives a panel height of 610.
                this.wpTile.Height = GetCurrentHeight(Application.Current.Properties["currentHeight"]) - 390;
            }
            else
            {
                // If no height is stored, it falls back to the primary screen's working area; 1040
                // gives 650.
                var tileViewHeight = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - 390;
                wpTile.Height = tileViewHeight;
            }

            // This bit test runs after the permission check, so the Rep10 bit hides the Add button
            // even when the permission allows adding.
            if ((right & (int)AppConstant.Role.Rep10) == (int)AppConstant.Role.Rep10)
            {
                this.AddButton.Visibility = Visibility.Collapsed;
            }
            // This is exact equality, not a bit test, so a role value that combines Admin with
            // other bits does not show the checkbox.
            chkInActive.Visibility = currentUser.CurrentUser.RoleBitValue == (int)AppConstant.Role.Admin || currentUser.CurrentUser.RoleBitValue == (int)AppConstant.Role.SessionAdmin || currentUser.CurrentUser.RoleBitValue == (int)AppConstant.Role.Reporting ? Visibility.Visible : Visibility.Collapsed;
            if (chkInActive.Visibility == Visibility.Visible)
            {
                // When the checkbox is hidden, its row is given zero height so it takes no space.
                CheckBoxRow.Height = new GridLength(1, GridUnitType.Star);
            }
            else
            {
                CheckBoxRow.Height = new GridLength(0);
            }
        }
        private void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            foreach (var i in myTileView.Items)
            {
                var tileViewItem = myTileView.ItemContainerGenerator.ContainerFromItem(i) as RadTileViewItem;
                if (tileViewItem != null)
                {
                    var p = tileViewItem.Position;
                }
            }
        }
        private void btnLink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            // Assumes the hyperlink's first child is an InlineUIContainer wrapping a TextBlock,
            // and takes that text as the address.
            TextBlock tb = (TextBlock)LogicalTreeHelper.GetChildren(sender as Hyperlink).Cast<InlineUIContainer>().FirstOrDefault().Child;
            string mailto = "mailto:" + tb.Text;
            try
            {
                // Any exception from launching the mailto handler is caught and reported as an
                // invalid address.
                Process.Start(mailto);
            }
            catch
            {
                MessageBox.Show("That e-mail address is invalid.", "E-mail error");
            }
        }
        private void UserControl_LayoutUpdated(object sender, EventArgs e)
        {
            // This runs on every layout pass but only when a height is stored; there is no screen
            // fallback here.
            if (Application.Current.Properties["currentHeight"] != null)
            {
                this.wpTile.Height = GetCurrentHeight(Application.Current.Properties["currentHeight"]) - 390;
            }
        }
    }
}
