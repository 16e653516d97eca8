/*
 * WPF code-behind for a form that captures a referring vet and saves it through
 * AddReferringVetViewModel. The constructor binds a fresh ReferralVat to the view model and
 * preselects the Dr title. The six title buttons behave as a single-choice toggle group, with
 * IsDefault serving as the "selected" flag, and the Other button reveals a free-text title box. On
 * save, every field is read directly from the controls into a new ReferralVat and passed to
 * SaveVet. On success, the form either hands the vet back to a hosting popup or navigates to the
 * referring vet list.
 */
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.User;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.Models;
using EVVETIA.Win.ViewModels;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Referral;
using EVVETIA.Win.Views.Partial.ReferringVet;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Telerik.Windows.Controls;
namespace EVVETIA.Win.Views.Partial.ReferringVet
{
    /// <summary>
    /// Interaction logic for _AddReferringVet.xaml
    /// </summary>
    public partial class _AddReferringVet : UserControl, IGenericView
    {
        UserSetting currentUser = AppHelper.GetCurrentUserSetting();
        List<CommonIdModel> lstCountry = new List<CommonIdModel>();
        public _AddReferringVet()
        {
            InitializeComponent();
            // Save reads the title from whichever button has IsDefault set, so a new vet gets "Dr"
            // unless the user picks another title or clicks Dr off.
            btnDr.IsDefault = true;
            Models.ReferralVat objModel = new Models.ReferralVat();
            // The view model receives a reference back to this control through its View property,
            // which is typed against IGenericView.
            this.DataContext = new AddReferringVetViewModel(objModel);
            (this.DataContext as AddReferringVetViewModel).View = this;
        }
        /// <summary>
        /// Save: posts the form's vet (AddReferringVetViewModel.SaveVet) and goes back to the
        /// referring vet list, which shows it.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // The marked title button names the title; Other takes the typed one.
            Button title = new[] { btnDr, btnMr, btnMrs, btnMs, btnMiss }.FirstOrDefault(b => b.IsDefault);
            // Empty ID boxes become Guid.Empty, while any non-empty text must be valid Guid text
            // or the Guid constructor throws. Title falls to null when no button is marked.
            // Practice, country name and state each come from whichever of their paired text box
            // or combo is visible. CountryID still comes from the country combo even when the
            // typed country is used.
            var vet = new Models.ReferralVat
            {
                VetID = string.IsNullOrEmpty(txtID.Text) ? Guid.Empty : new Guid(txtID.Text),
                ContactID = string.IsNullOrEmpty(txtContactID.Text) ? Guid.Empty : new Guid(txtContactID.Text),
                UserID = string.IsNullOrEmpty(txtUserID.Text) ? Guid.Empty : new Guid(txtUserID.Text),
                Title = btnOther.IsDefault ? txtOtherTitle.Text : title?.Content.ToString(),
                FirstName = txtFirstName.Text.Trim(),
                LastName = txtLastName.Text.Trim(),
                ReferringVetPracticeName = txtPractice.Visibility == Visibility.Visible ? txtPractice.Text : rcbPractice.Text,
                Address = txtAddress.Text,
                City = txtCity.Text,
                CountryID = rcCountry.SelectedValue == null ? (int?)null : Convert.ToInt32(rcCountry.SelectedValue),
                Country = txtOtherCountry.Visibility == Visibility.Visible ? txtOtherCountry.Text : rcCountry.Text,
                StateID = rcState.Visibility == Visibility.Visible && rcState.SelectedValue != null ? Convert.ToInt32(rcState.SelectedValue) : (int?)null,
                State = rcState.Visibility == Visibility.Visible ? rcState.Text : txtState.Text,
                PostalCode = txtPostalCode.Text,
                PrimaryPhoneNumber = txtPhone.Text,
                EmailAddress = txtEmail.Text,
                IsSharedEmail = chkshareEmail.IsChecked == true
            };
            // A null result and a result with Status false are handled the same way, as a failure.
            var result = AddReferringVetViewModel.SaveVet(vet);
            if (result == null || !result.Status)
            {
                // The dialog is modal and the method returns afterwards, so the form stays open
                // with its entries intact for another attempt.
                new frmAllertConfirmFor_OK("EVVETIA Notice", "An error occurred while processing your request. Please try again.", false).ShowDialog();
                return;
            }
            // Opened in a window of its own (the patient form's Add Referring Vet): the window
            // closes with the saved vet.
            if (Patient._NewPatient.ClosePopup(this, new CommonModel { ID = new Guid(result.Data.ToString()), FirstName = vet.FirstName, LastName = vet.LastName, Name = (vet.Title + " " + vet.FullName).Trim() }))
            {
                // The popup has already received the vet, so loading the list is skipped. The
                // vet's ID is parsed from result.Data, which must hold Guid text. The display name
                // is trimmed so that a null title leaves no leading space: null + " " + "Jane
                // Smith" gives " Jane Smith", which trims to "Jane Smith".
                return;
            }
            // This is reached when no popup took the vet, so the list view replaces this form
            // through AppHelper.LoadView.
            AppHelper.LoadView(new _ListReferringVet());
        }

        /// <summary>
        /// When click on Mr button, toggle the Mr button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnMr_Click(object sender, RoutedEventArgs e)
        {
            // Clicking an already selected button clears it, so the user can end up with no title
            // at all, which saves as null.
            if (((RadButton)sender).IsDefault)
            {
                ((RadButton)sender).IsDefault = false;
            }
            else
            {
                ((RadButton)sender).IsDefault = true;
            }
            // Clearing the other five buttons keeps at most one title marked. Hiding and emptying
            // the Other box stops a previously typed title from being saved alongside a fixed one.
            btnMrs.IsDefault = false;
            btnMs.IsDefault = false;
            btnMiss.IsDefault = false;
            btnDr.IsDefault = false;
            btnOther.IsDefault = false;
            txtOtherTitle.Visibility = Visibility.Collapsed;
            txtOtherTitle.Text = string.Empty;
        }
        /// <summary>
        /// When click on Mrs button, toggle the Mrs button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnMrs_Click(object sender, RoutedEventArgs e)
        {
            // Same toggle as Mr: a second click on Mrs deselects it.
            if (((RadButton)sender).IsDefault)
            {
                ((RadButton)sender).IsDefault = false;
            }
            else
            {
                ((RadButton)sender).IsDefault = true;
            }
            // Every title except Mrs is unmarked, and the custom title text is discarded.
            btnMr.IsDefault = false;
            btnMs.IsDefault = false;
            btnMiss.IsDefault = false;
            btnDr.IsDefault = false;
            btnOther.IsDefault = false;
            txtOtherTitle.Visibility = Visibility.Collapsed;
            txtOtherTitle.Text = string.Empty;
        }
        /// <summary>
        /// When click on Ms button, toggle the Ms button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnMs_Click(object sender, RoutedEventArgs e)
        {
            // Ms follows the same pattern, toggling itself and then clearing the rest.
            if (((RadButton)sender).IsDefault)
            {
                ((RadButton)sender).IsDefault = false;
            }
            else
            {
                ((RadButton)sender).IsDefault = true;
            }
            // Unmarks every title except Ms.
            btnMr.IsDefault = false;
            btnMrs.IsDefault = false;
            btnMiss.IsDefault = false;
            btnDr.IsDefault = false;
            btnOther.IsDefault = false;
            txtOtherTitle.Visibility = Visibility.Collapsed;
            txtOtherTitle.Text = string.Empty;
        }
        /// <summary>
        /// When click on Dr button, toggle the Dr button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDr_Click(object sender, RoutedEventArgs e)
        {
            // Dr starts selected from the constructor, so the first click on it deselects it.
            if (((RadButton)sender).IsDefault)
            {
                ((RadButton)sender).IsDefault = false;
            }
            else
            {
                ((RadButton)sender).IsDefault = true;
            }
            // Dr is left as the only possible selection, and the custom title box is hidden and
            // cleared.
            btnMr.IsDefault = false;
            btnMrs.IsDefault = false;
            btnMs.IsDefault = false;
            btnMiss.IsDefault = false;
            btnOther.IsDefault = false;
            txtOtherTitle.Visibility = Visibility.Collapsed;
            txtOtherTitle.Text = string.Empty;
        }
        /// <summary>
        /// When click on Miss button, toggle the Miss button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnMiss_Click(object sender, RoutedEventArgs e)
        {
            // Miss toggles itself like the other fixed titles.
            if (((RadButton)sender).IsDefault)
            {
                ((RadButton)sender).IsDefault = false;
            }
            else
            {
                ((RadButton)sender).IsDefault = true;
            }
            // Unmarks every title except Miss.
            btnMr.IsDefault = false;
            btnMrs.IsDefault = false;
            btnMs.IsDefault = false;
            btnDr.IsDefault = false;
            btnOther.IsDefault = false;
            txtOtherTitle.Visibility = Visibility.Collapsed;
            txtOtherTitle.Text = string.Empty;
        }
        /// <summary>
        /// When click on Other button, toggle the Other button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOther_Click(object sender, RoutedEventArgs e)
        {
            // Other uses the same toggle, but its state also controls the free-text box below.
            if (((RadButton)sender).IsDefault)
            {
                ((RadButton)sender).IsDefault = false;
            }
            else
            {
                ((RadButton)sender).IsDefault = true;
            }
            // The fixed titles are cleared, so Save takes txtOtherTitle.Text when Other is
            // selected.
            btnDr.IsDefault = false;
            btnMr.IsDefault = false;
            btnMrs.IsDefault = false;
            btnMs.IsDefault = false;
            btnMiss.IsDefault = false;
            // The box is shown only while Other is selected. Deselecting Other here collapses the
            // box without clearing it, so typed text reappears if Other is chosen again. Picking a
            // fixed title clears the text instead.
            if (btnOther.IsDefault)
            { txtOtherTitle.Visibility = Visibility.Visible; }
            else
            {
                txtOtherTitle.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// ShowMessage satisfies IGenericView, but its empty body means messages sent through it
        /// produce no visible output.
        /// </summary>
        public void ShowMessage(string message)
        {
        }
    }
}
