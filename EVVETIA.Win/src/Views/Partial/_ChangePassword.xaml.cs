/*
 * Code-behind for a password-change control: the constructor wires a ChangePasswordViewModel to
 * this view and clears the three password boxes, after which the view model can call Display to
 * focus input or ShowMessage to report results.
 */
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels;
using EVVETIA.Win.ViewModels.Base.Interface;
using System.Windows;
using System.Windows.Controls;

namespace EVVETIA.Win.Views.Partial
{
    /// <summary>
    /// Interaction logic for _ChangePassword.xaml
    /// </summary>
    public partial class _ChangePassword : UserControl, IGenericView
    {
        private UserSetting currentUser = AppHelper.GetCurrentUserSetting();

        public _ChangePassword()
        {
            InitializeComponent();

            // The view model receives this view through its constructor and again through its View
            // property.
            this.DataContext = new ChangePasswordViewModel(this);
            (this.DataContext as ChangePasswordViewModel).View = this;

            PageLoad();
        }

        private void PageLoad()
        {
            // PasswordBox content is set in code.
            txtOldPassword.Password = string.Empty;
            txtNewPassword.Password = string.Empty;
            txtConfirmPassword.Password = string.Empty;
        }

        public void Display(object context)
        {
            // The context argument is ignored.
            txtOldPassword.Focus();
        }

        public void ShowMessage(string message)
        {
            MessageBox.Show(message);
        }
    }
}
