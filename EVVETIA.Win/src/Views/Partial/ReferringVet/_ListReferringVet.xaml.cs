/*
 * Lists referring vets in a WPF view bound to a new ReferralViewModel. The constructor shows the
 * add button from the user's permission for this screen, sets the tile panel's height to the
 * available height minus 390, and shows the inactive checkbox only for three roles. Layout updates
 * reapply that height, and e-mail links open a mailto address.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Navigation;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Win.Classes;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Referral;
using Telerik.Windows.Controls;

namespace EVVETIA.Win.Views.Partial.ReferringVet
{
    /// <summary>
	/// Interaction logic for _ListReferrringVet.xaml
	/// </summary>
    public partial class _ListReferringVet : BaseUserControl
    {
        /// <summary>
        /// Read during field initialization, so it is already set when the constructor body runs.
        /// </summary>
        UserSetting currentUser = AppHelper.GetCurrentUserSetting();
        public _ListReferringVet()
        {
            InitializeComponent();
            this.DataContext =  new ReferralViewModel(null);
            
             // Hide Add Button for Employees
            AddButton.Visibility = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName== "_ListReferrringVet").AddRecord);
            // A stored app-wide height takes priority; otherwise the primary screen's working area
            // is used, e.g. 1040 gives a tile height of 650.
            if (Application.Current.Properties["currentHeight"] != null)
            {
                wpTile.Height = GetCurrentHeight(Application.Current.Properties["currentHeight"])-390;
            }
            else
            {
                var dHeight = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - 390;
                wpTile.Height = dHeight;
            }

            chkInActive.Visibility = currentUser.CurrentUser.RoleBitValue == (int)AppUserRole.Root || currentUser.CurrentUser.RoleBitValue == (int)AppUserRole.CustomerSupport || currentUser.CurrentUser.RoleBitValue == (int)AppUserRole.Employee ? Visibility.Visible : Visibility.Collapsed;
            // A zero-height row collapses the checkbox's space instead of leaving a blank row.
            if (chkInActive.Visibility == Visibility.Visible)
            {
                CheckBoxRow.Height = new System.Windows.GridLength(1, GridUnitType.Star);
            }
            else
            {
                CheckBoxRow.Height = new System.Windows.GridLength(0);
            }
        }

        private void btnLink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // The address is the text of the TextBlock inside the hyperlink's first
            // InlineUIContainer.
            var hyperLink = (TextBlock)LogicalTreeHelper.GetChildren(sender as Hyperlink).Cast<InlineUIContainer>().FirstOrDefault().Child;
            string navigateUri = "mailto:" + hyperLink.Text;
            try
            {
                // Any failure to launch the mail handler is caught and shown as an invalid
                // address.
                Process.Start(new ProcessStartInfo(navigateUri));
            }
            catch
            {
                MessageBox.Show("That e-mail address is invalid.", "E-mail error");
            }
        }

        private void UserControl_LayoutUpdated(object sender, EventArgs e)
        {
            // Without a stored height, the constructor's height is kept.
            if (Application.Current.Properties["currentHeight"] != null)
            {
                wpTile.Height = GetCurrentHeight(Application.Current.Properties["currentHeight"]) - 390;
            }
        }
    }
}
