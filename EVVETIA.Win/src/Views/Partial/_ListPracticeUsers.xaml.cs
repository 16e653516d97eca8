/*
 * Sets up a practice-user list view: it binds a fresh ListUsersViewModel, shows the add button and
 * the inactive filter according to the current user's permission and role, and sizes the tile
 * panel to the available height minus 390. The constructor sizes the panel once. Each layout pass
 * resizes it again while an application-wide currentHeight value is stored.
 */
using EVVETIA.Win.ViewModels;
using System.Windows;
using System;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using EVVETIA.Win.Helpers;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.Classes;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.DataInterfaces;

namespace EVVETIA.Win.Views.Partial
{
    /// <summary>
    /// Interaction logic for _ListPracticeUsers.xaml
    /// </summary>
    public partial class _ListPracticeUsers : BaseUserControl
    {
        #region "Dependencies"
        /// <summary>
        /// Read once when the control is created; a field initializer runs before the constructor
        /// body, so every check below uses this snapshot.
        /// </summary>
        UserSetting currentUser = AppHelper.GetCurrentUserSetting();
        #endregion
        public _ListPracticeUsers()
        {
            InitializeComponent();
            this.DataContext = new ListUsersViewModel(null);

            // The add button follows the AddRecord flag of the permission entry whose screen name
            // is _ListPracticeUsers.
            AddButton.Visibility = CommonMethod.IsShow((currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_ListPracticeUsers")).AddRecord);

            // Only the system administrator, practice director and practice manager see the inactive filter. For
            // everyone else its row collapses to height 0.
            chkInActive.Visibility = currentUser.CurrentUser.RoleBitValue == UserRoles.SystemAdministrator ||
                    currentUser.CurrentUser.RoleBitValue == UserRoles.PracticeDirector ||
                    currentUser.CurrentUser.RoleBitValue == UserRoles.PracticeManager
                        ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            
            if(chkInActive.Visibility== Visibility.Visible)
            {
                CheckBoxRow.Height = new GridLength(1, GridUnitType.Star);
            }
            else
            {
                CheckBoxRow.Height = new GridLength(0);
            }
            // With a stored height of 1080 the panel gets 690; with none, the primary screen's
            // working area height is used, minus the same 390.
            if (Application.Current.Properties["currentHeight"] != null)
            {
                double currentHeight = GetCurrentHeight(Application.Current.Properties["currentHeight"]);
                wpTile.Height = currentHeight - 390;
            }
            else
            {
                double height = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - 390;
                wpTile.Height = height;
            }
        }

        private void pageload()
        {
        }

        /// <summary>
        /// Repeats the stored-height sizing on each layout pass; when no height is stored the panel
        /// keeps its earlier size.
        /// </summary>
        private void UserControl_LayoutUpdated(object sender, EventArgs e)
        {
            if (Application.Current.Properties["currentHeight"] != null)
            {
                double currentHeight = GetCurrentHeight(Application.Current.Properties["currentHeight"]);
                wpTile.Height = currentHeight - 390;
            }
        }
    }
}
