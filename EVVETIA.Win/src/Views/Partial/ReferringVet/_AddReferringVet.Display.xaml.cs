/*
 * Fills the add/edit referring-vet form in one of three ways, chosen from the context object and
 * from application-wide properties. If the context is a ReferralVat, the fields are loaded from it
 * in edit mode. Otherwise the "HistoryRecordID" entry in Application.Current.Properties decides
 * the path: an empty ID clears the form for a new entry, defaulted to the master practice country.
 * A non-empty ID loads a VetModel through APIHelper and fills the same fields in edit mode. The
 * form shares state with other code through the "IsEdit", "ReferringVetEmail", "HistoryRecordID"
 * and "UserSetting" keys in Application.Current.Properties, and every path ends by focusing the
 * first-name box.
 */
using System;
using System.Dynamic;
using System.Collections.Generic;using System.Linq;using System.Text;using System.Threading.Tasks;using System.Windows;using System.Windows.Controls;using EVVETIA.Win.ViewModels.Common;using EVVETIA.Objects.Models.Doctor;using EVVETIA.Win.ViewModels.Base;using EVVETIA.Win.ViewModels.Base.Interface;using EVVETIA.Win.Models;using System.Collections;using System.Net;using EVVETIA.Win.Views.Partial.ReferringVet;using EVVETIA.Objects.Models.Admin;using Telerik.Windows.Controls;

namespace EVVETIA.Win.Views.Partial.ReferringVet
{
    /// <summary>
    /// Interaction logic for _AddReferringVet.xaml
    /// </summary>
    public partial class _AddReferringVet : UserControl, IGenericView
    {
        #region IGenericView Members

        /// <summary>
        /// Fills the view for whatever context the caller passes. The ReferralVat branch and the
        /// fetched-by-ID branch set the same controls in the same order, so a change to one usually
        /// has to be made in the other too.
        /// </summary>
        public void Display(object context)
        {
            // The `as` cast gives null for a null context or for any other type, so both of those
            // cases go to the else branch.
            var header = context as ReferralVat;
            if (header != null)
            {
                // Application.Current.Properties is a dictionary whose Add throws on a key that
                // already exists, so the old entry is removed first. Remove does nothing when the
                // key is missing.
                Application.Current.Properties.Remove("IsEdit");
                Application.Current.Properties.Add("IsEdit", true);
                this.EditPractice.Visibility = Visibility.Visible;
                // State lists are filled once for the record's country and again after the country
                // combo is set. Convert.ToInt32 in the second call yields 0 if the combo's
                // SelectedValue is null.
                this.FillState(header.CountryID);
                this.txtID.Text = header.VetID.ToString();
                this.txtContactID.Text = header.ContactID.ToString();
                this.txtUserID.Text = header.UserID.ToString();
                this.txtFirstName.Text = header.FirstName;
                this.txtLastName.Text = header.LastName;
                this.txtPhone.Text = header.PrimaryPhoneNumber;
                this.txtAddress.Text = header.Address;
                this.txtPostalCode.Text = header.PostalCode;
                this.txtEmail.Text = header.EmailAddress;
                // The same address goes into two text boxes and into the shared
                // "ReferringVetEmail" property, so other code can read the value that was loaded.
                this.txtReferringVetEmail.Text = header.EmailAddress;
                Application.Current.Properties.Remove("ReferringVetEmail");
                Application.Current.Properties.Add("ReferringVetEmail", header.EmailAddress);
                this.rcCountry.SelectedValue = header.CountryID;
                this.txtCity.Text = header.City;
                this.FillState(Convert.ToInt32(this.rcCountry.SelectedValue));
                this.FillStatedropdownAccCountryineditMode();
                // The state is selected only after both fill calls, so the selection is made
                // against the list they leave in place.
                this.rcState.SelectedValue = header.StateID;
                this.rcbPractice.Text = header.ReferringVetPracticeName;
                this.txtCurrentPracticeName.Text = header.PracticeName;

                this.txtOtherCountry.Text = header.Country;
                this.txtState.Text = header.State;
                this.txtTitle.Text = header.Title;
                this.chkshareEmail.IsChecked = header.IsSharedEmail;
                this.chkResetPassword.Visibility = Visibility.Visible;
                this.lblPassword.Visibility = Visibility.Visible;
                // The label breaks after the status keyword. Replace and Contains are
                // case-sensitive, and every match is replaced. For example, with EmailText
                // "Welcome e-mail has not been sent" the text contains "not", so a line break is
                // inserted after "not". Text without "not" gets the break after each "sent"
                // instead.
                lblPassword.Content = "Send welcome e-mail \n" + header.EmailText;
                if(lblPassword.Content.ToString().Contains("not"))
                {
                    lblPassword.Content = lblPassword.Content.ToString().Replace("not", "not\n");
                }
                else
                {
                    lblPassword.Content = lblPassword.Content.ToString().Replace("sent", "sent\n");
                }

                // A null, empty or whitespace address takes this branch.
                if (string.IsNullOrWhiteSpace(header.EmailAddress))
                {
                    // This block runs after the welcome-email label and the share checkbox were
                    // set. It overrides the label with the plain text and disables every e-mail
                    // control, but leaves chkshareEmail at the value it was given.
                    chkNoemailaddress.IsChecked = true;
                    txtEmail.Text = string.Empty;
                    txtEmail.IsEnabled = false;
                    SendMail.IsEnabled = false;
                    chkResetPassword.IsEnabled = false;
                    chkshareEmail.IsEnabled = false;
                    lblPassword.Content = "Send welcome e-mail";
                }

                // The stored title picks which one of six title buttons is the default. Matches
                // are exact and case-sensitive, and only "Miss" has no period. A non-empty title
                // that matches none of them, such as "Prof.", selects btnOther and is copied into
                // the visible txtOtherTitle box. An empty title leaves every button off and the
                // box collapsed.
                if (txtTitle.Text == "Mr.")
                {
                    this.btnMr.IsDefault = true;
                    this.btnMrs.IsDefault = false;
                    this.btnMs.IsDefault = false;
                    this.btnDr.IsDefault = false;
                    this.btnMiss.IsDefault = false;
                    this.btnOther.IsDefault = false;
                    this.txtOtherTitle.Text = string.Empty;
                    this.txtOtherTitle.Visibility = Visibility.Collapsed;
                }
                else if (txtTitle.Text == "Mrs.")
                {
                    this.btnMrs.IsDefault = true;
                    this.btnMr.IsDefault = false;
                    this.btnMs.IsDefault = false;
                    this.btnDr.IsDefault = false;
                    this.btnMiss.IsDefault = false;
                    this.btnOther.IsDefault = false;
                    this.txtOtherTitle.Text = string.Empty;
                    this.txtOtherTitle.Visibility = Visibility.Collapsed;
                }

                else if (txtTitle.Text == "Ms.")
                {
                    this.btnMs.IsDefault = true;
                    this.btnMrs.IsDefault = false;
                    this.btnMr.IsDefault = false;
                    this.btnDr.IsDefault = false;
                    this.btnMiss.IsDefault = false;
                    this.btnOther.IsDefault = false;
                    this.txtOtherTitle.Text = string.Empty;
                    this.txtOtherTitle.Visibility = Visibility.Collapsed;
                }

                else if (txtTitle.Text == "Dr.")
                {
                    this.btnDr.IsDefault = true;
                    this.btnMs.IsDefault = false;
                    this.btnMrs.IsDefault = false;
                    this.btnMr.IsDefault = false;
                    this.btnMiss.IsDefault = false;
                    this.btnOther.IsDefault = false;
                    this.txtOtherTitle.Text = string.Empty;
                    this.txtOtherTitle.Visibility = Visibility.Collapsed;
                }

                else if (txtTitle.Text == "Miss")
                {
                    this.btnMiss.IsDefault = true;
                    this.btnDr.IsDefault = false;
                    this.btnMs.IsDefault = false;
                    this.btnMrs.IsDefault = false;
                    this.btnMr.IsDefault = false;
                    this.btnOther.IsDefault = false;
                    this.txtOtherTitle.Text = string.Empty;
                    this.txtOtherTitle.Visibility = Visibility.Collapsed;
                }
                else if (!string.IsNullOrEmpty(txtTitle.Text))
                {
                    this.btnDr.IsDefault = false;
                    this.btnMs.IsDefault = false;
                    this.btnMrs.IsDefault = false;
                    this.btnMiss.IsDefault = false;
                    this.btnMr.IsDefault = false;
                    this.btnOther.IsDefault = true;
                    this.txtOtherTitle.Text = txtTitle.Text;
                    this.txtOtherTitle.Visibility = Visibility.Visible;
                }

                else
                {
                    this.btnMr.IsDefault = false;
                    this.btnMrs.IsDefault = false;
                    this.btnMs.IsDefault = false;
                    this.btnMiss.IsDefault = false;
                    this.btnDr.IsDefault = false;
                    this.btnOther.IsDefault = false;
                    this.txtOtherTitle.Text = string.Empty;
                    this.txtOtherTitle.Visibility = Visibility.Collapsed;
                }



                // A view-only record disables the step1 container and the save button but still
                // shows the loaded values.
                step1.IsEnabled = !header.IsViewOnly;
                btnSave.IsEnabled = !header.IsViewOnly;
                // The welcome-email wrapper is shown only when creating a new entry and is
                // collapsed in both edit paths.
                wrpSendWelcomeEmail.Visibility = Visibility.Collapsed;
            }
            else
            {
                // A missing key gives Guid.Empty, which selects the new-entry path. Any other
                // value is parsed with new Guid(string), which throws FormatException if the text
                // is not a GUID.
                Guid id = Application.Current.Properties["HistoryRecordID"] == null ? Guid.Empty : new Guid(Application.Current.Properties["HistoryRecordID"].ToString());
                if (id == Guid.Empty)
                {
                    bool isFilter = false;
                    // The request starts with all three IDs as Guid.Empty and isInActive false.
                    // Each role check below compares RoleBitValue for equality, so at most one of
                    // the three blocks runs.
                    dynamic req = new ExpandoObject();
                    req.clientId = Guid.Empty;
                    req.refVetId = Guid.Empty;
                    req.pracVetId = Guid.Empty;
                    req.isInActive = isFilter;

                    if (currentUser.CurrentUser.RoleBitValue == 32)
                    {
                        // List.Find returns null when no permission has the screen name
                        // "_ListReferrringVet". That entry, or null, is what IsAllRole receives.
                        var Result = EVVETIA.Win.ViewModels.Common.CommonResource.IsAllRole(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_ListReferrringVet"));
                        if (Result)
                        {
                            req.clientId = currentUser.CurrentUser.ClientID;
                        }
                    }

                    if (currentUser.CurrentUser.RoleBitValue == 16)
                    {
                        var Result = EVVETIA.Win.ViewModels.Common.CommonResource.IsAllRole(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_ListReferrringVet"));
                        if (Result)
                        {
                            // This block and the one for value 4 both copy RefVatId, into refVetId
                            // and pracVetId respectively.
                            req.refVetId = currentUser.CurrentUser.RefVatId;
                        }
                    }

                    if (currentUser.CurrentUser.RoleBitValue == 4)
                    {
                        var Result = EVVETIA.Win.ViewModels.Common.CommonResource.IsAllRole(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_ListReferrringVet"));
                        if (Result)
                        {
                            req.pracVetId = currentUser.CurrentUser.RefVatId;
                        }
                    }

                    // New entries default to sending the welcome e-mail and to not sharing the
                    // address. The practice-edit area is collapsed because there is no saved
                    // practice yet.
                    SendMail.IsChecked = true;
                    chkshareEmail.IsChecked = false;
                    this.EditPractice.Visibility = Visibility.Collapsed;
                    txtIsEditPracticeName.Text = string.Empty;
                    wrpSendWelcomeEmail.Visibility = Visibility.Visible;

                    this.txtFirstName.Text = string.Empty;
                    this.txtLastName.Text = string.Empty;
                    this.txtPhone.Text = string.Empty;
                    this.txtAddress.Text = string.Empty;
                    this.txtLastName.Text = string.Empty;
                    this.txtPostalCode.Text = string.Empty;
                    this.txtEmail.Text = string.Empty;
                    this.txtReferringVetEmail.Text = string.Empty;
                    // Removing the shared address stops a value left by an earlier edit from
                    // applying to this new entry.
                    Application.Current.Properties.Remove("ReferringVetEmail");
                    this.txtCity.Text = string.Empty;
                    this.txtTitle.Text = string.Empty;
                    this.txtID.Text = string.Empty;
                    // Hidden, unlike Collapsed, keeps the layout space of the reset-password
                    // checkbox and its label.
                    this.chkResetPassword.Visibility = Visibility.Hidden;
                    this.lblPassword.Visibility = Visibility.Hidden;
                    // The country defaults to the master practice country, and the state list is
                    // filled before and after the combo is set to that country.
                    this.FillState(currentUser.MasterPracticeCountryID);
                    this.rcCountry.SelectedValue = currentUser.MasterPracticeCountryID;
                    this.FillState(currentUser.MasterPracticeCountryID);

                    this.FillStatedropdownAccCountryineditMode();
                }
                else
                {
                    dynamic play = new ExpandoObject();
                    play.vetId = id;
                    // The vet is requested by its ID through the GET_VET_BY_ID route with the
                    // ReferringVet source identifier. The expando's vetId is the only parameter.
                    // Every field below is read from the returned model and its Contact.
                    var Datas = EVVETIA.Objects.Helpers.APIHelper<VetModel>.GetJsonAsync(EVVETIA.Objects.Constants.ServiceRouteData.App.Doctor.GET_VET_BY_ID, EVVETIA.Objects.Constants.SourceIdenfifier.ReferringVet, play);
                    play = new ExpandoObject();


                    // This matches the ReferralVat path: the edit flag is replaced and the
                    // practice-edit area is shown.
                    Application.Current.Properties.Remove("IsEdit");
                    Application.Current.Properties.Add("IsEdit", true);
                    this.EditPractice.Visibility = Visibility.Visible;

                    this.FillState(Datas.Contact.CountryID);
                    this.txtID.Text = Datas.ID.ToString();
                    this.txtContactID.Text = Datas.ContactID.ToString();
                    this.txtUserID.Text = Datas.UserID.ToString();
                    this.txtFirstName.Text = Datas.FirstName;
                    this.txtLastName.Text = Datas.LastName;
                    this.txtPhone.Text = Datas.Contact.PrimaryPhone;
                    // The two address lines are joined with one space. For example, Address1 "A"
                    // and Address2 "B" give "A B", and an empty Address2 leaves a trailing space.
                    this.txtAddress.Text = Datas.Contact.Address1 + " " + Datas.Contact.Address2;
                    this.txtPostalCode.Text = Datas.Contact.Zip;
                    this.txtEmail.Text = Datas.Contact.Email;
                    this.txtReferringVetEmail.Text = Datas.Contact.Email;
                    Application.Current.Properties.Remove("ReferringVetEmail");
                    Application.Current.Properties.Add("ReferringVetEmail", Datas.Contact.Email);
                    this.rcCountry.SelectedValue = Datas.Contact.CountryID;
                    this.txtCity.Text = Datas.Contact.City;
                    this.FillState(Convert.ToInt32(this.rcCountry.SelectedValue));
                    this.FillStatedropdownAccCountryineditMode();
                    // As in the ReferralVat path, the state is selected after the state list has
                    // been refilled for the chosen country.
                    this.rcState.SelectedValue = Datas.Contact.StateID;
                    this.rcbPractice.Text = Datas.ReferringVetPracticeName;
                    this.txtCurrentPracticeName.Text = Datas.PracticeName;

                    // Country and State are read through null checks.
                    this.txtOtherCountry.Text = Datas.Contact.Country != null ? Datas.Contact.Country.ToString() : string.Empty;
                    this.txtState.Text = Datas.Contact.State != null ? Datas.Contact.State.ToString() : string.Empty;
                    this.txtTitle.Text = Datas.Title;
                    this.chkshareEmail.IsChecked = Datas.IsSharedEmail;
                    this.chkResetPassword.Visibility = Visibility.Visible;
                    this.lblPassword.Visibility = Visibility.Visible;
                    // DateTime.MinValue in IsEmailSentDate is treated as "never sent". Any other
                    // value is formatted with the DateFormat from the "UserSetting" entry in
                    // application properties.
                    string date = string.Empty;
                    if (Datas.IsEmailSentDate == DateTime.MinValue)
                    {
                        date = "Welcome e-mail has not been sent";
                    }
                    else
                    {
                        string dateformate = (Application.Current.Properties["UserSetting"] as UserSetting).DateFormat;
                        date = "Welcome e-mail last sent " + Convert.ToDateTime(Datas.IsEmailSentDate).ToString(dateformate);
                    }
                    lblPassword.Content = "Send welcome e-mail \n" + date;
                    // The status text is known here, so the result is predictable. "has not been
                    // sent" gets a break after "not", and "last sent" followed by the date gets a
                    // break after "sent".
                    if(lblPassword.Content.ToString().Contains("not"))
                    {
                        lblPassword.Content = lblPassword.Content.ToString().Replace("not", "not\n");
                    }
                    else
                    {
                        lblPassword.Content = lblPassword.Content.ToString().Replace("sent", "sent\n");
                    }



                    // A null, empty or whitespace address disables the e-mail options.
                    if (string.IsNullOrWhiteSpace(Datas.Contact.Email))
                    {
                        // This overrides the two-line status label set just above and disables all
                        // e-mail options, the same as the ReferralVat path does.
                        chkNoemailaddress.IsChecked = true;
                        txtEmail.Text = string.Empty;
                        txtEmail.IsEnabled = false;
                        SendMail.IsEnabled = false;
                        chkResetPassword.IsEnabled = false;
                        chkshareEmail.IsEnabled = false;
                        lblPassword.Content = "Send welcome e-mail";
                    }

                    // Same title-to-button mapping as in the ReferralVat path. Exact matches
                    // select one fixed button, other non-empty text goes to btnOther, and empty
                    // text selects none.
                    if (txtTitle.Text == "Mr.")
                    {
                        this.btnMr.IsDefault = true;
                        this.btnMrs.IsDefault = false;
                        this.btnMs.IsDefault = false;
                        this.btnDr.IsDefault = false;
                        this.btnMiss.IsDefault = false;
                        this.btnOther.IsDefault = false;
                        this.txtOtherTitle.Text = string.Empty;
                        this.txtOtherTitle.Visibility = Visibility.Collapsed;
                    }
                    else if (txtTitle.Text == "Mrs.")
                    {
                        this.btnMrs.IsDefault = true;
                        this.btnMr.IsDefault = false;
                        this.btnMs.IsDefault = false;
                        this.btnDr.IsDefault = false;
                        this.btnMiss.IsDefault = false;
                        this.btnOther.IsDefault = false;
                        this.txtOtherTitle.Text = string.Empty;
                        this.txtOtherTitle.Visibility = Visibility.Collapsed;
                    }

                    else if (txtTitle.Text == "Ms.")
                    {
                        this.btnMs.IsDefault = true;
                        this.btnMrs.IsDefault = false;
                        this.btnMr.IsDefault = false;
                        this.btnDr.IsDefault = false;
                        this.btnMiss.IsDefault = false;
                        this.btnOther.IsDefault = false;
                        this.txtOtherTitle.Text = string.Empty;
                        this.txtOtherTitle.Visibility = Visibility.Collapsed;
                    }

                    else if (txtTitle.Text == "Dr.")
                    {
                        this.btnDr.IsDefault = true;
                        this.btnMs.IsDefault = false;
                        this.btnMrs.IsDefault = false;
                        this.btnMr.IsDefault = false;
                        this.btnMiss.IsDefault = false;
                        this.btnOther.IsDefault = false;
                        this.txtOtherTitle.Text = string.Empty;
                        this.txtOtherTitle.Visibility = Visibility.Collapsed;
                    }

                    else if (txtTitle.Text == "Miss")
                    {
                        this.btnMiss.IsDefault = true;
                        this.btnDr.IsDefault = false;
                        this.btnMs.IsDefault = false;
                        this.btnMrs.IsDefault = false;
                        this.btnMr.IsDefault = false;
                        this.btnOther.IsDefault = false;
                        this.txtOtherTitle.Text = string.Empty;
                        this.txtOtherTitle.Visibility = Visibility.Collapsed;
                    }
                    else if (!string.IsNullOrEmpty(txtTitle.Text))
                    {
                        this.btnDr.IsDefault = false;
                        this.btnMs.IsDefault = false;
                        this.btnMrs.IsDefault = false;
                        this.btnMiss.IsDefault = false;
                        this.btnMr.IsDefault = false;
                        this.btnOther.IsDefault = true;
                        this.txtOtherTitle.Text = txtTitle.Text;
                        this.txtOtherTitle.Visibility = Visibility.Visible;
                    }

                    else
                    {
                        this.btnMr.IsDefault = false;
                        this.btnMrs.IsDefault = false;
                        this.btnMs.IsDefault = false;
                        this.btnMiss.IsDefault = false;
                        this.btnDr.IsDefault = false;
                        this.btnOther.IsDefault = false;
                        this.txtOtherTitle.Text = string.Empty;
                        this.txtOtherTitle.Visibility = Visibility.Collapsed;
                    }

                    // In this path the welcome-email wrapper is collapsed, but unlike the
                    // ReferralVat path, step1 and the save button are not changed here.
                    wrpSendWelcomeEmail.Visibility = Visibility.Collapsed;
                }
            }
            // All three paths end here, so the cursor starts in the first-name box whether the
            // form is new or being edited.
            this.txtFirstName.Focus();
        }

        #endregion
    }
}
