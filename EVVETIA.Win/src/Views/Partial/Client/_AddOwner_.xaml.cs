/*
 * Drives a WPF form for adding or editing a client owner: the constructor sets button and row
 * visibility from the current user's screen permissions and role, and Display then fills the
 * fields from a passed Owner, from a client fetched by an ID stored in
 * Application.Current.Properties, or with country and state defaults for a new record. Country and
 * state come from a search-as-you-type country combo, whose suggestions are kept in lstCountry,
 * and a state list that FillState reloads for the chosen country. The title buttons use IsDefault
 * as a single-choice marker that btnSave_Click reads back. Saving builds an Owner from the
 * controls, posts it, can send a welcome e-mail, and then either closes the hosting popup or
 * returns to the owner list.
 */
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.Client;
using EVVETIA.Objects.Models.Master;
using EVVETIA.Objects.Proxies;
using EVVETIA.Objects.Proxies.Common;
using EVVETIA.Win.Classes;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Client;
using EVVETIA.Win.ViewModels.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Screen = System.Windows.Forms.Screen;

namespace EVVETIA.Win.Views.Partial.Client
{
    /// <summary>
    /// Interaction logic for _AddOwner.xaml
    /// </summary>
    public partial class _AddOwner : ViewModels.Base.BaseUserControl, IGenericView
    {

        private int _selectedTabIndex;
        /// <summary>
        /// Fetched once, when the control is built, and used by the permission, role and research
        /// checks throughout this class.
        /// </summary>
        UserSetting currentUser = AppHelper.GetCurrentUserSetting();
        /// <summary>
        /// Current country suggestions for rcCountry. The key, drop-down-close and mouse-up
        /// handlers replace or empty this list, and its count decides whether a typed search calls
        /// the service again.
        /// </summary>
        List<CommonIdModel> lstCountry = new List<CommonIdModel>();
        /// <summary>
        /// _add owner construct
        /// </summary>
        public _AddOwner()
        {

            InitializeComponent();
            Models.Owner clientModel = new Models.Owner();
            // The cast reads back the view model that was just assigned, and this view is handed
            // to it through its View property.
            DataContext = new AddClientViewModel(clientModel);
            (DataContext as AddClientViewModel).View = this;
            // Save shows when the user may add owners; if not, edit rights can still show it. Find
            // returns null when the permissions hold no "_ListOwners" entry, so that entry must
            // exist before the property is read.
            btnSave.Visibility = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_ListOwners").AddRecord);
            if (btnSave.Visibility != Visibility.Visible)
                btnSave.Visibility = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_ListOwners").EditRecord);
            // The add-patient button follows the add right of the "_ListPatient" screen entry,
            // which must also be present.
            AddButton.Visibility = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_ListPatient").AddRecord);
            // The tile panel is sized 455 below the stored height. For example, a stored 1000
            // gives 545. Without a stored height, the primary screen's working area is used
            // instead.
            if (Application.Current.Properties["currentHeight"] != null)
            {
                wpTile.Height = GetCurrentHeight(Application.Current.Properties["currentHeight"]) - 455;
            }
            else
            {
                // WorkingArea is the screen area without the taskbar, so this fallback depends on
                // the primary monitor and not on the window's own size.
                double height = Screen.PrimaryScreen.WorkingArea.Height - 455;
                wpTile.Height = height;
            }

            // Only a RoleBitValue of exactly 1, 2 or 128 shows the inactive checkbox. The test
            // compares whole values, so a combined value such as 3 does not match.
            if ((currentUser.CurrentUser.RoleBitValue == 2 || currentUser.CurrentUser.RoleBitValue == 128 ||
                currentUser.CurrentUser.RoleBitValue == 1))
            {
                chkInActive.Visibility = Visibility.Visible;
            }
            else
            {
                chkInActive.Visibility = Visibility.Collapsed;
            }


            // The checkbox row takes a star share of the grid while the box shows and drops to
            // zero height otherwise, so the hidden box leaves no empty row.
            if (chkInActive.Visibility == Visibility.Visible)
            {
                CheckBoxRow.Height = new GridLength(1, GridUnitType.Star);
            }
            else
            {
                CheckBoxRow.Height = new GridLength(0);
            }
            if (Application.Current.Properties["IsClientPopup"] == "true")
            {
                btnAddPatient.Visibility = Visibility.Collapsed;
                btnAddReferringVet.Visibility = Visibility.Collapsed;
            }
            else
            {
                btnAddPatient.Visibility = Visibility.Collapsed;
                btnAddReferringVet.Visibility = Visibility.Collapsed;
            }
            txtAlert.HideToolBar();

        }

        /// <summary>
        /// mr. client title checkbox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnMr_Click(object sender, RoutedEventArgs e)
        {
            // A click toggles this title, with IsDefault acting as the selected marker, so a
            // second click on Mr. leaves no title chosen.
            if ((sender as Button).IsDefault)
            {
                (sender as Button).IsDefault = false;
            }
            else
            {
                (sender as Button).IsDefault = true;
            }

            // The other titles are unmarked so that at most one button carries the marker. The
            // free-text title box is emptied and hidden because a fixed title replaces it.
            btnMrs.IsDefault = false;
            btnMs.IsDefault = false;
            btnMiss.IsDefault = false;
            btnDr.IsDefault = false;
            btnOther.IsDefault = false;

            txtOtherTitle.Visibility = Visibility.Collapsed;
            txtOtherTitle.Text = string.Empty;
        }

        /// <summary>
        /// mrs. client title checkbox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnMrs_Click(object sender, RoutedEventArgs e)
        {
            // Toggles Mrs. the same way. The lines below unmark every other title, so
            // btnSave_Click finds at most one marked button.
            if ((sender as Button).IsDefault)
            {
                (sender as Button).IsDefault = false;
            }
            else
            {
                (sender as Button).IsDefault = true;
            }

            btnMr.IsDefault = false;
            btnMs.IsDefault = false;
            btnMiss.IsDefault = false;
            btnDr.IsDefault = false;
            btnOther.IsDefault = false;
            txtOtherTitle.Visibility = Visibility.Collapsed;
            txtOtherTitle.Text = string.Empty;
        }

        /// <summary>
        /// ms. client title checkbox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnMs_Click(object sender, RoutedEventArgs e)
        {
            // Toggles Ms.; the remaining titles and the free-text title box are reset as in
            // btnMr_Click.
            if ((sender as Button).IsDefault)
            {
                (sender as Button).IsDefault = false;
            }
            else
            {
                (sender as Button).IsDefault = true;
            }

            btnMr.IsDefault = false;
            btnMrs.IsDefault = false;
            btnMiss.IsDefault = false;
            btnDr.IsDefault = false;
            btnOther.IsDefault = false;
            txtOtherTitle.Visibility = Visibility.Collapsed;
            txtOtherTitle.Text = string.Empty;
        }

        /// <summary>
        /// miss. client title checkbox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnMiss_Click(object sender, RoutedEventArgs e)
        {
            // Toggles Miss. Display matches the stored title "Miss" without a period, unlike the
            // other fixed titles.
            if ((sender as Button).IsDefault)
            {
                (sender as Button).IsDefault = false;
            }
            else
            {
                (sender as Button).IsDefault = true;
            }

            btnMr.IsDefault = false;
            btnMrs.IsDefault = false;
            btnMs.IsDefault = false;
            btnDr.IsDefault = false;
            btnOther.IsDefault = false;
            txtOtherTitle.Visibility = Visibility.Collapsed;
            txtOtherTitle.Text = string.Empty;
        }

        /// <summary>
        /// dr client title checkbox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDr_Click(object sender, RoutedEventArgs e)
        {
            // Toggles Dr.; every other title is unmarked and any typed Other title is cleared.
            if ((sender as Button).IsDefault)
            {
                (sender as Button).IsDefault = false;
            }
            else
            {
                (sender as Button).IsDefault = true;
            }

            btnMr.IsDefault = false;
            btnMrs.IsDefault = false;
            btnMs.IsDefault = false;
            btnMiss.IsDefault = false;
            btnOther.IsDefault = false;
            txtOtherTitle.Visibility = Visibility.Collapsed;
            txtOtherTitle.Text = string.Empty;
        }

        public void ShowMessage(string message)
        {
        }

        /// <summary>
        /// compute height for the tile panel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListPatientUserControl_LayoutUpdated(object sender, EventArgs e)
        {
            // Runs after layout passes and reapplies the 455 offset only when a stored height
            // exists. With none, the height the constructor set is kept.
            if (Application.Current.Properties["currentHeight"] != null)
            {
                wpTile.Height = GetCurrentHeight(Application.Current.Properties["currentHeight"]) - 455;
            }

        }

        /// <summary>
        /// Fills the form. A non-null Owner context means editing that owner. Otherwise
        /// HistoryRecordID, PageID and ClientId in the application properties choose how the form
        /// is filled.
        /// </summary>
        public void Display(object context)
        {
            // PageID and TabID must be stored as boxed ints, because the unboxing cast accepts no
            // other type. A missing key gives 0.
            int pageID = Application.Current.Properties["PageID"] == null ? 0 : (int)Application.Current.Properties["PageID"];
            // ClientId is parsed from its ToString(), so it may be stored as a Guid or as GUID
            // text. Any other text makes the Guid constructor throw FormatException.
            Guid clientId = Application.Current.Properties["ClientId"] == null ? Guid.Empty : new Guid(Application.Current.Properties["ClientId"].ToString());
            var model = context as Models.Owner;
            int tabID = Application.Current.Properties["TabID"] == null ? 0 : (int)Application.Current.Properties["TabID"];
            if (model != null)//edit mode
            {
                // Edit mode shows the reset-password row, and its label reads "Send welcome
                // e-mail", a line break, and then the owner's EmailText.
                chkResetPassword.Visibility = Visibility.Visible;
                lblPassword.Visibility = Visibility.Visible;
                wrpResetPassword.Visibility = Visibility.Visible;
                lblPassword.Content = "Send welcome e-mail \n" + model.EmailText;
                // States are loaded for the owner's country before the fields are filled.
                // Convert.ToInt32 turns a null CountryID into 0.
                FillState(Convert.ToInt32(model.CountryID));
                // The hidden ID boxes carry the owner, contact and user IDs through to
                // btnSave_Click, which parses them back into Guids.
                txtID.Text = model.ID.ToString();
                txtContactID.Text = model.ContactID.ToString();
                txtUserID.Text = model.UserID.ToString();
                // The Patients tab lists this owner's patients.
                (DataContext as AddClientViewModel).ShowPatients(model);
                txtAddress.Text = model.Address;
                txtCity.Text = model.City;
                rcCountry.SelectedValue = model.CountryID;
                txtEmail.Text = model.EmailAddress;
                txtFirstName.Text = model.FirstName;
                txtLastName.Text = model.LastName;
                // The alert is held as RTF. A null or empty alert clears the editor, so text from
                // an earlier display does not remain.
                if (model.ClientAlert != null && model.ClientAlert != "")
                {

                    txtAlert.SetRTF(model.ClientAlert);

                }
                else
                {
                    txtAlert.Clear();

                }
                // The display-alert flag sets both the checkbox and the visibility of the alert
                // editor.
                if (model.IsClientDisplayAlert == true)
                {
                    chkDisplayAlert.IsChecked = true;
                    txtAlert.Visibility = Visibility.Visible;
                }
                else
                {
                    chkDisplayAlert.IsChecked = false;
                    txtAlert.Visibility = Visibility.Collapsed;
                }
                txtPostalCode.Text = model.PostalCode;
                txtPrimaryPhone.Text = model.PrimaryPhoneNumber;
                txtAltPhone.Text = model.AltPhoneNumber;
                txtTitle.Text = model.Title;
                // Reloads the state list for the country the combo now holds. The next call then
                // chooses whether the state drop-down or the state text box shows.
                FillState(Convert.ToInt32(rcCountry.SelectedValue));
                // This call empties txtOtherCountry and txtState, so the stored country and state
                // text must be assigned after it, as the following lines do.
                FillStatedropdownAccCountryineditMode();
                // StateID is assigned after the list for that country is bound, so the value can
                // match an item.
                rcState.SelectedValue = model.StateID;
                txtOtherCountry.Text = model.Country;
                txtState.Text = model.State;
                // The stored title picks the marked button. "Mr.", "Mrs.", "Ms.", "Dr." and "Miss"
                // must match exactly, periods included. Any other non-empty title, such as
                // "Prof.", marks Other and appears in the free-text box. An empty title marks
                // none.
                if (txtTitle.Text == "Mr.")
                {
                    btnMr.IsDefault = true;
                    btnMrs.IsDefault = false;
                    btnMs.IsDefault = false;
                    btnMiss.IsDefault = false;
                    btnDr.IsDefault = false;
                    btnOther.IsDefault = false;
                    txtOtherTitle.Text = string.Empty;
                    txtOtherTitle.Visibility = Visibility.Collapsed;
                }
                else if (txtTitle.Text == "Mrs.")
                {
                    btnMrs.IsDefault = true;
                    btnMr.IsDefault = false;
                    btnMs.IsDefault = false;
                    btnMiss.IsDefault = false;
                    btnDr.IsDefault = false;
                    btnOther.IsDefault = false;
                    txtOtherTitle.Text = string.Empty;
                    txtOtherTitle.Visibility = Visibility.Collapsed;
                }
                else if (txtTitle.Text == "Ms.")
                {
                    btnMs.IsDefault = true;
                    btnMrs.IsDefault = false;
                    btnMr.IsDefault = false;
                    btnMiss.IsDefault = false;
                    btnDr.IsDefault = false;
                    btnOther.IsDefault = false;
                    txtOtherTitle.Text = string.Empty;
                    txtOtherTitle.Visibility = Visibility.Collapsed;
                }
                else if (txtTitle.Text == "Dr.")
                {
                    btnDr.IsDefault = true;
                    btnMs.IsDefault = false;
                    btnMrs.IsDefault = false;
                    btnMiss.IsDefault = false;
                    btnMr.IsDefault = false;
                    btnOther.IsDefault = false;
                    txtOtherTitle.Text = string.Empty;
                    txtOtherTitle.Visibility = Visibility.Collapsed;
                }
                else if (txtTitle.Text == "Miss")
                {
                    btnDr.IsDefault = false;
                    btnMs.IsDefault = false;
                    btnMrs.IsDefault = false;
                    btnMiss.IsDefault = true;
                    btnMr.IsDefault = false;
                    btnOther.IsDefault = false;
                    txtOtherTitle.Text = string.Empty;
                    txtOtherTitle.Visibility = Visibility.Collapsed;
                }
                else if (!string.IsNullOrEmpty(txtTitle.Text))
                {
                    btnDr.IsDefault = false;
                    btnMs.IsDefault = false;
                    btnMrs.IsDefault = false;
                    btnMiss.IsDefault = false;
                    btnMr.IsDefault = false;
                    btnOther.IsDefault = true;
                    txtOtherTitle.Text = txtTitle.Text;
                    txtOtherTitle.Visibility = Visibility.Visible;
                }
                else
                {
                    btnMr.IsDefault = false;
                    btnMrs.IsDefault = false;
                    btnMs.IsDefault = false;
                    btnMiss.IsDefault = false;
                    btnDr.IsDefault = false;
                    btnOther.IsDefault = false;
                    txtOtherTitle.Text = string.Empty;
                    txtOtherTitle.Visibility = Visibility.Collapsed;
                }

                // TabID 1 opens on the owner details tab. Any other value, including the 0 used
                // when TabID is missing, opens the patients tab and sets the patient search
                // watermark and width.
                if (tabID == 1)
                {
                    TabClientItem.IsSelected = true;
                    TabPatientItem.IsSelected = false;
                }
                else
                {
                    TabClientItem.IsSelected = false;
                    TabPatientItem.IsSelected = true;

                    // The Castor ID wording and the wider 245 search box are used only when the
                    // user is a research user and the UserSetting stored in the application
                    // properties has IsCastorID set. That property must hold a UserSetting.
                    if (currentUser.CurrentUser.IsResearch == true && (Application.Current.Properties["UserSetting"] as UserSetting).IsCastorID == true)
                    {
                        this.tbksearchWatermark.Text = "Enter Patient Name or Castor ID";
                        this.SearchAutoCompleteBox.Width = 245;
                    }
                    else
                    {
                        this.tbksearchWatermark.Text = "Enter Patient Name or ID";
                        this.SearchAutoCompleteBox.Width = 200;
                    }
                }

                // A view-only owner disables the detail step, Save and Add, and forces the details
                // tab even when TabID asked for patients.
                if (model.IsViewOnly == true)
                {
                    Step1.IsEnabled = (!model.IsViewOnly);
                    btnSave.IsEnabled = (!model.IsViewOnly);
                    AddButton.IsEnabled = (!model.IsViewOnly);
                    TabClientItem.IsSelected = true;
                }
                // The patients tab shows if the user has add, edit or view rights on the patient
                // list screen. The rights are tried in that order until one shows it.
                TabPatientItem.Visibility = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_ListPatient").AddRecord);
                if (TabPatientItem.Visibility != Visibility.Visible)
                    TabPatientItem.Visibility = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_ListPatient").EditRecord);
                if (TabPatientItem.Visibility != Visibility.Visible)
                    TabPatientItem.Visibility = CommonMethod.IsShow(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_ListPatient").ViewRecord);
                // The owner carries its own Visibility values, and these override what the
                // constructor set. Add follows IsAdd. Save is hidden when IsAdd is Collapsed and
                // otherwise follows IsEdit, so an owner with IsAdd Visible and IsEdit Collapsed
                // hides Save.
                AddButton.Visibility = model.IsAdd;
                btnSave.Visibility = model.IsAdd == Visibility.Collapsed ? model.IsAdd : model.IsEdit;
                // The new-record welcome e-mail row is hidden; the reset-password row shown above
                // takes its place in edit mode.
                wrpSendWelcomeEmail.Visibility = Visibility.Collapsed;
            }
            else
            {
                // Without an Owner context, a non-empty HistoryRecordID re-opens that saved
                // client. It is parsed from text the same way as ClientId.
                Guid historyRecordID = Application.Current.Properties["HistoryRecordID"] == null ? Guid.Empty : new Guid(Application.Current.Properties["HistoryRecordID"].ToString());

                if (historyRecordID == Guid.Empty)//add mode with previous data
                {
                    // Request parameters are sent as a dynamic ExpandoObject whose members, here
                    // only id, are passed to the GET_CLIENT route.
                    dynamic clientEntity = new System.Dynamic.ExpandoObject();
                    ClientModel clientmodel = new ClientModel();
                    // With an empty ClientId no request is made, and clientmodel stays a new
                    // ClientModel.
                    if (clientId != Guid.Empty)
                    {
                        clientEntity.id = clientId;
                        clientmodel = APIHelper<ClientModel>.GetJsonAsync(ServiceRouteData.App.Client.GET_CLIENT, SourceIdenfifier.WebAPIClient, clientEntity);

                    }
                    // Add mode shows the welcome e-mail row and hides reset-password and the
                    // patients tab. The tab is shown again below only when PageID is 1 and TabID
                    // is not 1.
                    wrpSendWelcomeEmail.Visibility = Visibility.Visible;
                    chkResetPassword.Visibility = Visibility.Collapsed;
                    lblPassword.Visibility = Visibility.Collapsed;
                    wrpResetPassword.Visibility = Visibility.Collapsed;
                    TabPatientItem.Visibility = Visibility.Collapsed;
                    // PageID 1 fills the form from the fetched client. Its Contact object supplies
                    // the address, phones, country and state, so it must be present.
                    if (pageID == 1)
                    {
                        FillState(Convert.ToInt32(clientmodel.Contact.CountryID));
                        txtID.Text = clientmodel.ID.ToString();
                        txtContactID.Text = clientmodel.ContactID.ToString();
                        txtUserID.Text = clientmodel.UserID.ToString();
                        txtAddress.Text = clientmodel.Contact.Address1;
                        txtAltPhone.Text = clientmodel.Contact.AlternatePhone;
                        txtCity.Text = clientmodel.Contact.City;
                        rcCountry.SelectedValue = clientmodel.Contact.CountryID;
                        txtEmail.Text = clientmodel.Contact.Email;
                        txtFirstName.Text = clientmodel.FirstName;
                        txtLastName.Text = clientmodel.LastName;
                        if (clientmodel.ClientAlert != null && clientmodel.ClientAlert != "")
                        {

                            txtAlert.SetRTF(clientmodel.ClientAlert);
                        }
                        else
                        {
                            txtAlert.Clear();

                        }
                        if (clientmodel.IsClientDisplayAlert == true)
                        {
                            chkDisplayAlert.IsChecked = true;
                            txtAlert.Visibility = Visibility.Visible;

                        }
                        else
                        {
                            chkDisplayAlert.IsChecked = false;
                            txtAlert.Visibility = Visibility.Collapsed;
                        }
                        txtPostalCode.Text = clientmodel.Contact.Zip;
                        txtPrimaryPhone.Text = clientmodel.Contact.PrimaryPhone;
                        txtTitle.Text = clientmodel.Title;
                        FillState(Convert.ToInt32(rcCountry.SelectedValue));
                        FillStatedropdownAccCountryineditMode();
                        rcState.SelectedValue = clientmodel.Contact.StateID;
                        txtOtherCountry.Text = clientmodel.Contact.Country;
                        txtState.Text = clientmodel.Contact.State;
                        // Maps the stored title to a marked button the same way as the edit
                        // branch, including the Other case for any unmatched non-empty title.
                        if (txtTitle.Text == "Mr.")
                        {
                            btnMr.IsDefault = true;
                            btnMrs.IsDefault = false;
                            btnMs.IsDefault = false;
                            btnMiss.IsDefault = false;
                            btnDr.IsDefault = false;
                            txtOtherTitle.Text = string.Empty;
                            txtOtherTitle.Visibility = Visibility.Collapsed;
                        }
                        else if (txtTitle.Text == "Mrs.")
                        {
                            btnMrs.IsDefault = true;
                            btnMr.IsDefault = false;
                            btnMs.IsDefault = false;
                            btnMiss.IsDefault = false;
                            btnDr.IsDefault = false;
                            txtOtherTitle.Text = string.Empty;
                            txtOtherTitle.Visibility = Visibility.Collapsed;
                        }
                        else if (txtTitle.Text == "Ms.")
                        {
                            btnMs.IsDefault = true;
                            btnMrs.IsDefault = false;
                            btnMr.IsDefault = false;
                            btnMiss.IsDefault = false;
                            btnDr.IsDefault = false;
                            txtOtherTitle.Text = string.Empty;
                            txtOtherTitle.Visibility = Visibility.Collapsed;
                        }
                        else if (txtTitle.Text == "Miss")
                        {
                            btnMs.IsDefault = false;
                            btnMrs.IsDefault = false;
                            btnMr.IsDefault = false;
                            btnMiss.IsDefault = true;
                            btnDr.IsDefault = false;
                            txtOtherTitle.Text = string.Empty;
                            txtOtherTitle.Visibility = Visibility.Collapsed;
                        }
                        else if (txtTitle.Text == "Dr.")
                        {
                            btnDr.IsDefault = true;
                            btnMs.IsDefault = false;
                            btnMrs.IsDefault = false;
                            btnMiss.IsDefault = false;
                            btnMr.IsDefault = false;
                            txtOtherTitle.Text = string.Empty;
                            txtOtherTitle.Visibility = Visibility.Collapsed;
                        }
                        else if (!string.IsNullOrEmpty(txtTitle.Text))
                        {
                            btnDr.IsDefault = false;
                            btnMs.IsDefault = false;
                            btnMrs.IsDefault = false;
                            btnMiss.IsDefault = false;
                            btnMr.IsDefault = false;
                            btnOther.IsDefault = true;
                            txtOtherTitle.Text = txtTitle.Text;
                            txtOtherTitle.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            btnMr.IsDefault = false;
                            btnMrs.IsDefault = false;
                            btnMs.IsDefault = false;
                            btnMiss.IsDefault = false;
                            btnDr.IsDefault = false;
                            txtOtherTitle.Text = string.Empty;
                            txtOtherTitle.Visibility = Visibility.Collapsed;
                        }

                        // The patients tab was hidden above, so here it is made visible again only
                        // when the form opens on it.
                        if (tabID == 1)
                        {
                            TabClientItem.IsSelected = true;
                            TabPatientItem.IsSelected = false;
                        }
                        else
                        {
                            TabPatientItem.Visibility = Visibility.Visible;
                            TabClientItem.IsSelected = false;
                            TabPatientItem.IsSelected = true;
                            if (currentUser.CurrentUser.IsResearch == true && (Application.Current.Properties["UserSetting"] as UserSetting).IsCastorID == true)
                            {
                                this.tbksearchWatermark.Text = "Enter Patient Name or Castor ID";
                                this.SearchAutoCompleteBox.Width = 245;
                            }
                            else
                            {
                                this.tbksearchWatermark.Text = "Enter Patient Name or ID";
                                this.SearchAutoCompleteBox.Width = 200;
                            }
                        }
                    }
                    else
                    {
                        // Any other PageID starts a blank owner. The GET_LASTMODIFIED_RECORD route
                        // is asked for the last modified client so that its country and state
                        // become the defaults.
                        clientEntity = new System.Dynamic.ExpandoObject();
                        bool isInActive = false;
                        clientEntity.clientUserId = Guid.Empty;
                        clientEntity.refVetId = Guid.Empty;
                        clientEntity.pracVetId = Guid.Empty;
                        clientEntity.isInActive = isInActive;
                        // The filters start as Guid.Empty and isInActive false. A user with a
                        // ClientID, a RoleBitValue of exactly 32 and a "_ListOwners" permission
                        // that passes IsAllRole narrows the lookup to clientUserId set to the
                        // user's own ID.
                        if (currentUser.CurrentUser.ClientID != Guid.Empty && currentUser.CurrentUser.RoleBitValue == 32)
                        {
                            if (CommonResource.IsAllRole(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_ListOwners")))
                            {
                                clientEntity.clientUserId = currentUser.CurrentUser.ID;
                            }

                        }
                        // A RoleBitValue of 4 sets pracVetId from RefVatId under the same
                        // IsAllRole check.
                        if (currentUser.CurrentUser.RefVatId != Guid.Empty && currentUser.CurrentUser.RoleBitValue == 4)
                        {
                            if (CommonResource.IsAllRole(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_ListOwners")))
                            {
                                clientEntity.pracVetId = currentUser.CurrentUser.RefVatId;
                            }
                        }
                        // A RoleBitValue of 16 sets refVetId from the same RefVatId, so one
                        // RefVatId feeds either filter depending on the role.
                        if (currentUser.CurrentUser.RefVatId != Guid.Empty && currentUser.CurrentUser.RoleBitValue == 16)
                        {
                            if (CommonResource.IsAllRole(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_ListOwners")))
                            {
                                clientEntity.refVetId = currentUser.CurrentUser.RefVatId;
                            }
                        }
                        List<ClientModel> client = APIHelper<List<ClientModel>>.GetJsonAsync(ServiceRouteData.App.Client.GET_LASTMODIFIED_RECORD, SourceIdenfifier.WebAPIClient, clientEntity);
                        // The first returned client supplies the country, the state and the
                        // other-country and state texts. With no client, a non-zero
                        // MasterPracticeCountryID becomes the country. With neither, the country
                        // is left as it is.
                        if (client != null && client.Count > 0)
                        {
                            FillState(Convert.ToInt32(client[0].Contact.CountryID));
                            rcCountry.SelectedValue = client[0].Contact.CountryID;
                            FillState(Convert.ToInt32(rcCountry.SelectedValue));
                            FillStatedropdownAccCountryineditMode();
                            rcState.SelectedValue = client[0].Contact.StateID;
                            txtOtherCountry.Text = client[0].Contact.Country;
                            txtState.Text = client[0].Contact.State;
                        }
                        else if (currentUser.MasterPracticeCountryID != 0)
                        {
                            FillState(currentUser.MasterPracticeCountryID);
                            rcCountry.SelectedValue = currentUser.MasterPracticeCountryID;
                            FillState(currentUser.MasterPracticeCountryID);
                            FillStatedropdownAccCountryineditMode();
                        }
                        // The form opens on the details tab. Only the text boxes listed below are
                        // emptied, so country and state keep the defaults just set.
                        TabClientItem.IsSelected = true;
                        TabPatientItem.IsSelected = false;
                        txtAddress.Text = string.Empty;
                        txtAltPhone.Text = string.Empty;
                        txtEmail.Text = string.Empty;
                        txtFirstName.Text = string.Empty;
                        txtLastName.Text = string.Empty;
                        txtPostalCode.Text = string.Empty;
                        txtPrimaryPhone.Text = string.Empty;
                        txtID.Text = string.Empty;
                        chkDisplayAlert.IsChecked = false;
                        txtAlert.Visibility = Visibility.Collapsed;

                    }
                }
                else // edit mode with previous data
                {
                    // A HistoryRecordID loads that client through the same GET_CLIENT route. The
                    // inner check always holds, because this branch is reached only with a
                    // non-empty ID.
                    dynamic clientEntity = new System.Dynamic.ExpandoObject();
                    ClientModel clientmodel = new ClientModel();
                    if (historyRecordID != Guid.Empty)
                    {
                        clientEntity.id = historyRecordID;
                        clientmodel = APIHelper<ClientModel>.GetJsonAsync(ServiceRouteData.App.Client.GET_CLIENT, SourceIdenfifier.WebAPIClient, clientEntity);

                    }

                    // Although the record exists, this path uses the add-mode layout: the welcome
                    // e-mail row shows, while reset-password and the patients tab are hidden.
                    wrpSendWelcomeEmail.Visibility = Visibility.Visible;
                    chkResetPassword.Visibility = Visibility.Collapsed;
                    lblPassword.Visibility = Visibility.Collapsed;
                    wrpResetPassword.Visibility = Visibility.Collapsed;
                    TabPatientItem.Visibility = Visibility.Collapsed;
                    // Fields, alert, country, state and title are filled the same way as on the
                    // PageID 1 path.
                    FillState(Convert.ToInt32(clientmodel.Contact.CountryID));
                    txtID.Text = clientmodel.ID.ToString();
                    txtContactID.Text = clientmodel.ContactID.ToString();
                    txtUserID.Text = clientmodel.UserID.ToString();
                    txtAddress.Text = clientmodel.Contact.Address1;
                    txtAltPhone.Text = clientmodel.Contact.AlternatePhone;
                    txtCity.Text = clientmodel.Contact.City;
                    rcCountry.SelectedValue = clientmodel.Contact.CountryID;
                    txtEmail.Text = clientmodel.Contact.Email;
                    txtFirstName.Text = clientmodel.FirstName;
                    txtLastName.Text = clientmodel.LastName;
                    if (clientmodel.ClientAlert != null && clientmodel.ClientAlert != "")
                    {

                        txtAlert.SetRTF(clientmodel.ClientAlert);
                    }
                    else
                    {
                        txtAlert.Clear();

                    }
                    if (clientmodel.IsClientDisplayAlert == true)
                    {
                        chkDisplayAlert.IsChecked = true;
                        txtAlert.Visibility = Visibility.Visible;

                    }
                    else
                    {
                        chkDisplayAlert.IsChecked = false;
                        txtAlert.Visibility = Visibility.Collapsed;
                    }
                    txtPostalCode.Text = clientmodel.Contact.Zip;
                    txtPrimaryPhone.Text = clientmodel.Contact.PrimaryPhone;
                    txtTitle.Text = clientmodel.Title;
                    FillState(Convert.ToInt32(rcCountry.SelectedValue));
                    FillStatedropdownAccCountryineditMode();
                    rcState.SelectedValue = clientmodel.Contact.StateID;
                    txtOtherCountry.Text = clientmodel.Contact.Country;
                    txtState.Text = clientmodel.Contact.State;
                    if (txtTitle.Text == "Mr.")
                    {
                        btnMr.IsDefault = true;
                        btnMrs.IsDefault = false;
                        btnMs.IsDefault = false;
                        btnMiss.IsDefault = false;
                        btnDr.IsDefault = false;
                        txtOtherTitle.Text = string.Empty;
                        txtOtherTitle.Visibility = Visibility.Collapsed;
                    }
                    else if (txtTitle.Text == "Mrs.")
                    {
                        btnMrs.IsDefault = true;
                        btnMr.IsDefault = false;
                        btnMs.IsDefault = false;
                        btnMiss.IsDefault = false;
                        btnDr.IsDefault = false;
                        txtOtherTitle.Text = string.Empty;
                        txtOtherTitle.Visibility = Visibility.Collapsed;
                    }
                    else if (txtTitle.Text == "Ms.")
                    {
                        btnMs.IsDefault = true;
                        btnMrs.IsDefault = false;
                        btnMr.IsDefault = false;
                        btnMiss.IsDefault = false;
                        btnDr.IsDefault = false;
                        txtOtherTitle.Text = string.Empty;
                        txtOtherTitle.Visibility = Visibility.Collapsed;
                    }
                    else if (txtTitle.Text == "Miss")
                    {
                        btnMs.IsDefault = false;
                        btnMrs.IsDefault = false;
                        btnMr.IsDefault = false;
                        btnMiss.IsDefault = true;
                        btnDr.IsDefault = false;
                        txtOtherTitle.Text = string.Empty;
                        txtOtherTitle.Visibility = Visibility.Collapsed;
                    }
                    else if (txtTitle.Text == "Dr.")
                    {
                        btnDr.IsDefault = true;
                        btnMs.IsDefault = false;
                        btnMrs.IsDefault = false;
                        btnMiss.IsDefault = false;
                        btnMr.IsDefault = false;
                        txtOtherTitle.Text = string.Empty;
                        txtOtherTitle.Visibility = Visibility.Collapsed;
                    }
                    else if (!string.IsNullOrEmpty(txtTitle.Text))
                    {
                        btnDr.IsDefault = false;
                        btnMs.IsDefault = false;
                        btnMrs.IsDefault = false;
                        btnMiss.IsDefault = false;
                        btnMr.IsDefault = false;
                        btnOther.IsDefault = true;
                        txtOtherTitle.Text = txtTitle.Text;
                        txtOtherTitle.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        btnMr.IsDefault = false;
                        btnMrs.IsDefault = false;
                        btnMs.IsDefault = false;
                        btnMiss.IsDefault = false;
                        btnDr.IsDefault = false;
                        txtOtherTitle.Text = string.Empty;
                        txtOtherTitle.Visibility = Visibility.Collapsed;
                    }


                    // Opening on the patients tab shows it again, as on the PageID 1 path, along
                    // with the research-dependent search wording.
                    if (tabID == 1)
                    {
                        TabClientItem.IsSelected = true;
                        TabPatientItem.IsSelected = false;
                    }
                    else
                    {
                        TabPatientItem.Visibility = Visibility.Visible;
                        TabClientItem.IsSelected = false;
                        TabPatientItem.IsSelected = true;
                        if (currentUser.CurrentUser.IsResearch == true && (Application.Current.Properties["UserSetting"] as UserSetting).IsCastorID == true)
                        {
                            this.tbksearchWatermark.Text = "Enter Patient Name or Castor ID";
                            this.SearchAutoCompleteBox.Width = 245;
                        }
                        else
                        {
                            this.tbksearchWatermark.Text = "Enter Patient Name or ID";
                            this.SearchAutoCompleteBox.Width = 200;
                        }
                    }
                }


            }
            // Focus goes to the details tab, and UpdateLayout runs a layout pass before the
            // first-name box takes focus.
            TabClientItem.Focus(); this.UpdateLayout(); txtFirstName.Focus();
        }

        /// <summary>
        /// change country
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rcCountry_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // With no connection, the loader is hidden, the user is told, and the method returns,
            // so the state list and layout still reflect the previous country.
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                AppHelper.HideLoader();
                CommonResource.NoInternetConnection();
                return;
            }
            // Country IDs 1 and 2 use the state drop-down. Every other ID uses the free-text state
            // box. ID 3 also shows the other-country box and narrows the combo from 250 to 70.
            if (Convert.ToInt32(rcCountry.SelectedValue) != 1 && Convert.ToInt32(rcCountry.SelectedValue) != 2)
            {
                if (Convert.ToInt32(rcCountry.SelectedValue) == 3)
                {
                    txtOtherCountry.Visibility = Visibility.Visible;
                    txtOtherCountry.Text = string.Empty;
                    rcCountry.Width = 70;
                }
                else
                {
                    txtOtherCountry.Visibility = Visibility.Collapsed;
                    txtOtherCountry.Text = string.Empty;
                    rcCountry.Width = 250;
                }
                txtState.Visibility = Visibility.Visible;
                rcState.Visibility = Visibility.Collapsed;
                txtState.Text = string.Empty;
                // The state list is still reloaded for free-text countries, although rcState,
                // which is hidden here, is the only control that uses it.
                FillState(Convert.ToInt32(rcCountry.SelectedValue));
            }
            else
            {
                txtOtherCountry.Visibility = Visibility.Collapsed;
                txtState.Visibility = Visibility.Collapsed;
                rcState.Visibility = Visibility.Visible;
                rcCountry.Width = 250;

                FillState(Convert.ToInt32(rcCountry.SelectedValue));
            }
            // HideLoader runs on both layout paths, whether or not the state request returned any
            // items.
            AppHelper.HideLoader();

        }

        /// <summary>
        /// fill state
        /// </summary>
        private void FillState(int pCountryID)
        {
            // Sends countryId to the state route and binds the result directly to rcState,
            // replacing any earlier list. An ID of 0 is sent as it is.
            ListCommonIdModel lstState = new ListCommonIdModel();

            dynamic subscriptionEntity = new System.Dynamic.ExpandoObject();


            subscriptionEntity.countryId = pCountryID;
            lstState = APIHelper<ListCommonIdModel>.GetJsonAsync(ServiceRouteData.App.Common.Master.GET_MASTERSTATE_BY_COUNTRY_DDL, SourceIdenfifier.WebAPIClient, subscriptionEntity);
            rcState.ItemsSource = lstState;
        }

        /// <summary>
        /// fill state with change country
        /// </summary>
        private void FillStatedropdownAccCountryineditMode()
        {
            // Applies the same layout rules as rcCountry_SelectionChanged but makes no request.
            // Display calls it after FillState, so the list is already bound when it runs.
            if (Convert.ToInt32(rcCountry.SelectedValue) != 1 && Convert.ToInt32(rcCountry.SelectedValue) != 2)
            {
                if (Convert.ToInt32(rcCountry.SelectedValue) == 3)
                {
                    txtOtherCountry.Visibility = Visibility.Visible;
                    txtOtherCountry.Text = string.Empty;
                    rcCountry.Width = 70;
                }
                else
                {
                    txtOtherCountry.Visibility = Visibility.Collapsed;
                    txtOtherCountry.Text = string.Empty;
                    rcCountry.Width = 250;
                }
                txtState.Visibility = Visibility.Visible;
                rcState.Visibility = Visibility.Collapsed;
                txtState.Text = string.Empty;

            }
            else
            {
                txtOtherCountry.Visibility = Visibility.Collapsed;
                txtState.Visibility = Visibility.Collapsed;
                rcState.Visibility = Visibility.Visible;
                rcCountry.Width = 250;

            }
        }

        /// <summary>
        /// send mail
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SendMail_Click(object sender, RoutedEventArgs e)
        {
            // Keeps the reset-password box in step with SendMail. chkResetPassword_Click does the
            // reverse, so checking or unchecking either box sets both.
            if (SendMail.IsChecked == true)
            {
                chkResetPassword.IsChecked = true;
            }
            else
            {
                chkResetPassword.IsChecked = false;
            }
        }

        /// <summary>
        /// check mail
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkResetPassword_Click(object sender, RoutedEventArgs e)
        {
            // Mirrors the reset-password box into SendMail, the box that btnSave_Click reads to
            // decide on the welcome e-mail.
            if (chkResetPassword.IsChecked == true)
            {
                SendMail.IsChecked = true;
            }
            else
            {
                SendMail.IsChecked = false;
            }
        }


        /// <summary>
        /// key for state drop down list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rcb1_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter closes the state drop-down. Any other key, including the arrows, opens it.
            var rcb = (Telerik.Windows.Controls.RadComboBox)sender;
            if (e.Key == Key.Return)
            {
                rcb.IsDropDownOpen = false;
            }
            else
            {
                rcb.IsDropDownOpen = true;
            }

            // PART_EditableTextBox is the combo template's text part. The caret is put at the end
            // with nothing selected and focus is returned to it, so further typing appends.
            var tb = rcb.Template.FindName("PART_EditableTextBox", rcb) as TextBox;
            if (tb != null)
            {
                tb.SelectionLength = 0;
                tb.SelectionStart = tb.Text.Length;
                tb.Focus();
            }
        }


        /// <summary>
        /// open tab client or patient
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RadTabControl_SelectionChanged(object sender, Telerik.Windows.Controls.RadSelectionChangedEventArgs e)
        {
            List<RecordModified_UserDetailModel> userDetail = new List<RecordModified_UserDetailModel>();
            // txtID can be null if the tab control raises SelectionChanged while the XAML is still
            // loading; in that case the in-use check is skipped.
            if (this.txtID != null)
            {
                // An empty txtID, as on a new owner, is sent as Guid.Empty. The lookup is given
                // the record ID and the current user's ID and returns the users holding that
                // record.
                userDetail = CommonResource.GetUserDetailByUserIDandRecordID(string.IsNullOrEmpty(txtID.Text) ? Guid.Empty : new Guid(txtID.Text), currentUser.CurrentUser.ID);
                if (userDetail != null && userDetail.Count > 0)
                {
                    // If someone holds the record and the details tab (index 0) is selected,
                    // selection is moved back to the patients tab and a notice names the first
                    // user in the list. The method then returns without showing the loader.
                    if (RadTabControl.SelectedIndex == 0)
                    {
                        TabClientItem.IsSelected = false;
                        TabPatientItem.IsSelected = true;
                        frmAllertConfirmFor_OK popup = new frmAllertConfirmFor_OK("EVVETIA Notice", "This record is currently\n in use by " + userDetail[0].UserName + ".", false);
                        popup.ShowDialog();
                        CommonResource.RemoveCursor();
                        return;
                    }


                }
            }
            // Otherwise a loader and wait cursor show for 0.3 seconds, and the timer stops on its
            // first tick so they are cleared once. Adding the Tick handler after Start still
            // works, because ticks run on the dispatcher only after this method returns.
            AppHelper.ShowLoader();
            Mouse.OverrideCursor = Cursors.Wait;
            DispatcherTimer timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromSeconds(0.3);
            timer.Start();
            timer.Tick += (s, args) =>
            {
                timer.Stop();
                Mouse.OverrideCursor = null;
                AppHelper.HideLoader();

            };
        }

        /// <summary>
        /// key for email tabs client or pateint
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtEmail_KeyUp(object sender, KeyEventArgs e)
        {
            var txt = (Telerik.Windows.Controls.RadWatermarkTextBox)sender;
            // Emptying the e-mail box unchecks SendMail when that box is visible, so btnSave_Click
            // sends no welcome e-mail without an address.
            if (!string.IsNullOrEmpty(txt.Text.Trim()))
            {
                if (SendMail.Visibility == Visibility.Visible)
                {
                    if (txt.Text.Contains("@") == true)
                    {
                    }
                }

            }
            else
            {
                if (SendMail.Visibility == Visibility.Visible)
                {
                    SendMail.IsChecked = false;
                }
            }
        }


        /// <summary>
        /// check alert message
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkDisplayAlert_Checked(object sender, RoutedEventArgs e)
        {
            // Checking the box shows the alert editor.
            txtAlert.Visibility = Visibility.Visible;
        }


        /// <summary>
        /// uncheck alert message
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkDisplayAlert_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unchecking only hides the editor. Its text is kept and is still saved by
            // btnSave_Click through GetRTF.
            txtAlert.Visibility = Visibility.Collapsed;


        }

        /// <summary>
        /// close country combo
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DropDownClosed(object sender, EventArgs e)
        {
            // A null SelectedValue counts as 0, meaning no country has been picked.
            int id = 0;
            if (rcCountry.SelectedValue == null)
            {
                id = 0;
            }
            else
            {
                id = Convert.ToInt32(rcCountry.SelectedValue.ToString());
            }
            // With a country picked, focus moves out of the combo to dummyTB.
            if (id != 0)
            {
                dummyTB.Focus();
            }
            // With no country picked, the typed text, suggestions, lstCountry and searchtext are
            // reset and SelectedValue is set to 0, so a half-typed search does not stay in the
            // box.
            if (id == 0)
            {
                var tb = rcCountry.Template.FindName("PART_EditableTextBox", rcCountry) as TextBox;
                if (tb != null)
                {
                    var text = tb.Text;
                    tb.Text = "";
                    searchtext = null;
                    rcCountry.ItemsSource = null;
                    rcCountry.SelectedValue = 0;
                    lstCountry = new List<CommonIdModel>();
                    // dummyTB takes focus only when the sender is rcCountry and the combo is not
                    // highlighted.
                    if (((Telerik.Windows.Controls.RadComboBox)sender).Name == "rcCountry")
                    {

                        if (rcCountry.IsHighlighted == false)
                        {
                            dummyTB.Focus();
                        }
                    }
                }

            }

        }

        /// <summary>
        /// country combo mouse up after keyboard
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RadComboBox_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Clicking rcCountry with no country picked puts the caret at the end of its text, so
            // typing continues the search.
            int id = 0;
            if (rcCountry.SelectedValue == null)
            {
                id = 0;
            }
            else
            {
                id = Convert.ToInt32(rcCountry.SelectedValue.ToString());
            }
            var rcb = (Telerik.Windows.Controls.RadComboBox)sender;
            var tb = rcb.Template.FindName("PART_EditableTextBox", rcb) as TextBox;
            if (tb != null)
            {
                if (((Telerik.Windows.Controls.RadComboBox)sender).Name == "rcCountry")
                {
                    if (id == 0)
                    {
                        tb.Focus();
                        tb.SelectionStart =
                            tb.Text.Length;
                    }
                }

            }
        }

        /// <summary>
        /// Cleared to null together with the country suggestions whenever the country combo is
        /// reset.
        /// </summary>
        public string searchtext { get; set; }

        /// <summary>
        /// key for country combo
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rcb_KeyUp(object sender, KeyEventArgs e)
        {
            // A null value is treated as 0 and written back as 0, so the other handlers can read 0
            // as nothing picked.
            var rcb = (Telerik.Windows.Controls.RadComboBox)sender;
            int id = 0;
            if (rcb.SelectedValue == null)
            {
                id = 0;
            }
            else
            {
                id = Convert.ToInt32(rcb.SelectedValue.ToString());
            }
            if (id == 0)
            {
                rcb.SelectedValue = 0;
            }

            // Enter closes the list and Up or Down opens it. No search runs for these keys.
            if (e.Key == Key.Return || e.Key == Key.Up || e.Key == Key.Down)
            {
                if (e.Key == Key.Return)
                {
                    rcb.IsDropDownOpen = false;
                }
                else
                {
                    rcb.IsDropDownOpen = true;
                }
            }
            else
            {
                // A search runs when the text reaches exactly two characters, for example after
                // typing "ca". The wait cursor covers the call, and an empty result keeps the
                // previous ItemsSource.
                if (rcb.Text != null && rcb.Text.Length == 2)
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    if (!AppNetworkListUser.IsInternetAvailable())
                    {
                        CommonResource.NoInternetConnection();
                    }
                    else
                    {
                        lstCountry = new List<CommonIdModel>();
                        lstCountry = CommonResource.GetAllCountryForDDL(rcb.Text, lstCountry);
                        if (lstCountry.Count != 0)
                        {
                            rcb.ItemsSource = lstCountry;
                        }
                    }
                    Mouse.OverrideCursor = null;
                }
                else if (rcb.Text != null && rcb.Text.Length > 2 && e.Key == Key.Back)
                {
                    if (!AppNetworkListUser.IsInternetAvailable())
                    {
                        CommonResource.NoInternetConnection();
                    }
                    else if (lstCountry != null && lstCountry.Count > 0)
                    {
                        int previousCount = lstCountry.Count;
                        lstCountry = CommonResource.GetAllCountryForDDL(rcb.Text, lstCountry);

                        if (lstCountry.Count != previousCount)
                        {
                            lstCountry = new List<CommonIdModel>();
                            lstCountry = CommonResource.GetAllCountryForDDL(rcb.Text, lstCountry);
                            if (lstCountry.Count != 0)
                            {
                                rcb.ItemsSource = lstCountry;
                            }
                        }
                    }
                    else
                    {
                        lstCountry = new List<CommonIdModel>();
                        lstCountry = CommonResource.GetAllCountryForDDL(rcb.Text, lstCountry);
                        if (lstCountry.Count != 0)
                        {
                            rcb.ItemsSource = lstCountry;
                        }
                    }


                }
                else if (rcb.Text != null && rcb.Text.Length > 2 && e.Key != Key.Back && (lstCountry == null || lstCountry.Count == 0))
                {
                    lstCountry = new List<CommonIdModel>();
                    lstCountry = CommonResource.GetAllCountryForDDL(rcb.Text, lstCountry);
                    if (lstCountry.Count != 0)
                    {
                        rcb.ItemsSource = lstCountry;
                    }

                }
                else if (rcb.Text != null && rcb.Text.Length > 2 && e.Key == Key.LeftCtrl)
                {
                    if (!AppNetworkListUser.IsInternetAvailable())
                    {
                        CommonResource.NoInternetConnection();
                    }
                    else
                    {
                        lstCountry = new List<CommonIdModel>();
                        lstCountry = CommonResource.GetAllCountryForDDL(rcb.Text, lstCountry);
                        if (lstCountry.Count != 0)
                        {
                            rcb.ItemsSource = lstCountry;
                        }
                    }

                }
                else if (rcb.Text != null && rcb.Text.Length < 1)
                {
                    rcb.ItemsSource = null;
                    lstCountry = new List<CommonIdModel>();
                    searchtext = null;
                    rcb.SelectedValue = 0;
                    rcb.Text = null;
                }
                else if (rcb.Text != null && rcb.Text.Length == 1)
                {
                    var text = rcb.Text;
                    rcb.ItemsSource = null;
                    lstCountry = new List<CommonIdModel>();
                    searchtext = null;
                    rcb.SelectedValue = 0;
                    rcb.Text = text;
                }
                // After any key other than Enter, Up or Down, the drop-down is opened.
                rcb.IsDropDownOpen = true;

            }
            var tb = rcb.Template.FindName("PART_EditableTextBox", rcb) as TextBox;
            if (tb != null)
            {
                tb.SelectionLength = 0;
                tb.SelectionStart = tb.Text.Length;
                tb.Focus();
            }
        }

        /// <summary>
        /// paste into country combo
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPaste(object sender, DataObjectPastingEventArgs e)
        {
            // Only Unicode text is handled. Pasted text of two or more characters runs a country
            // search into a local list, so lstCountry keeps its earlier suggestions. The paste
            // itself is not cancelled and reaches the box as usual.
            if (!e.SourceDataObject.GetDataPresent(DataFormats.UnicodeText, true)) return;
            var text = e.SourceDataObject.GetData(DataFormats.UnicodeText) as string;
            if (text != null && text.Length >= 2)
            {
                if (!AppNetworkListUser.IsInternetAvailable())
                {
                    CommonResource.NoInternetConnection();
                }
                else
                {
                    List<CommonIdModel> _lstCountry = new List<CommonIdModel>();
                    _lstCountry = CommonResource.GetAllCountryForDDL(text, _lstCountry);
                    if (_lstCountry.Count != 0)
                    {
                        rcCountry.ItemsSource = _lstCountry;
                    }

                }

            }
            else if (text != null && text.Length < 1)
            {
                rcCountry.ItemsSource = null;
                searchtext = null;
                rcCountry.SelectedValue = 0;
                rcCountry.Text = null;
            }
            else if (text != null && text.Length == 1)
            {
                var text1 = rcCountry.Text;
                rcCountry.ItemsSource = null;
                searchtext = null;
                rcCountry.SelectedValue = 0;
                rcCountry.Text = text1;
            }

            // Whatever was pasted, the drop-down opens and the caret goes to the end of the
            // editable text.
            rcCountry.IsDropDownOpen = true;
            var tb = rcCountry.Template.FindName("PART_EditableTextBox", rcCountry) as TextBox;
            if (tb != null)
            {
                tb.SelectionLength = 0;
                tb.SelectionStart = tb.Text.Length;
                tb.Focus();
            }
        }

        /// <summary>
        /// mouse up tab window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // A mouse-up anywhere on the control with no country picked wipes the typed country
            // text and suggestions, so unmatched text does not stay after clicking elsewhere.
            int id = 0;
            if (rcCountry.SelectedValue == null)
            {
                id = 0;
            }
            else
            {
                id = Convert.ToInt32(rcCountry.SelectedValue.ToString());
            }
            if (id == 0)
            {
                var tb = rcCountry.Template.FindName("PART_EditableTextBox", rcCountry) as TextBox;
                if (tb != null)
                {
                    var text = tb.Text;
                    tb.Text = "";
                    searchtext = null;
                    rcCountry.ItemsSource = null;
                    rcCountry.SelectedValue = 0;
                    lstCountry = new List<CommonIdModel>();
                }
            }
        }

        /// <summary>
        /// prev key for country combo
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rcbCountry_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Up and Down are swallowed while the list is closed, and Home, Left and Right while
            // it is open, so these keys never reach the combo in those states.
            var rcb = (Telerik.Windows.Controls.RadComboBox)sender;
            if (rcb.IsDropDownOpen == false)
            {

                if (e.Key == Key.Down || e.Key == Key.Up)
                {
                    e.Handled = true;
                    return;
                }
            }
            if (rcb.IsDropDownOpen == true)
            {

                if (e.Key == Key.Home || e.Key == Key.Right || e.Key == Key.Left)
                {
                    e.Handled = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Save: posts the form's owner (AddClientViewModel.SaveOwner) and goes back to the owner
        /// list, which shows it.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // The marked title button names the title; Other takes the typed one.
            Button title = new[] { btnMr, btnMrs, btnMs, btnMiss, btnDr }.FirstOrDefault(b => b.IsDefault);
            // The free-text country box is visible only for country ID 3. The typed name then
            // replaces the combo's text as Country.
            bool otherCountry = txtOtherCountry.Visibility == Visibility.Visible;
            // The hidden ID boxes are parsed, with empty text becoming Guid.Empty and non-GUID
            // text throwing FormatException. StateID is set only while the state drop-down shows;
            // otherwise State comes from the free-text box. First and last names are trimmed, and
            // the other fields are sent as typed.
            var owner = new Models.Owner
            {
                ID = string.IsNullOrEmpty(txtID.Text) ? Guid.Empty : new Guid(txtID.Text),
                ContactID = string.IsNullOrEmpty(txtContactID.Text) ? Guid.Empty : new Guid(txtContactID.Text),
                UserID = string.IsNullOrEmpty(txtUserID.Text) ? Guid.Empty : new Guid(txtUserID.Text),
                Title = btnOther.IsDefault ? txtOtherTitle.Text : title?.Content.ToString(),
                FirstName = txtFirstName.Text.Trim(),
                LastName = txtLastName.Text.Trim(),
                Address = txtAddress.Text,
                City = txtCity.Text,
                CountryID = rcCountry.SelectedValue == null ? (int?)null : Convert.ToInt32(rcCountry.SelectedValue),
                Country = otherCountry ? txtOtherCountry.Text : rcCountry.Text,
                StateID = rcState.Visibility == Visibility.Visible && rcState.SelectedValue != null ? Convert.ToInt32(rcState.SelectedValue) : (int?)null,
                State = rcState.Visibility == Visibility.Visible ? rcState.Text : txtState.Text,
                PostalCode = txtPostalCode.Text,
                EmailAddress = txtEmail.Text,
                PrimaryPhoneNumber = txtPrimaryPhone.Text,
                AltPhoneNumber = txtAltPhone.Text,
                IsClientDisplayAlert = chkDisplayAlert.IsChecked == true,
                ClientAlert = txtAlert.GetRTF()
            };
            // SaveOwner is called on the view model type. A null result or a false Status shows a
            // notice and leaves the form open with its data.
            ResponseProxy result = AddClientViewModel.SaveOwner(owner);
            if (result == null || !result.Status)
            {
                new frmAllertConfirmFor_OK("EVVETIA Notice", "An error occurred while processing your request. Please try again.", false).ShowDialog();
                return;
            }
            // "Send welcome e-mail" (the add row's box; the edit row's box mirrors it): the owner's
            // welcome e-mail, sent as PracticeUsersViewModel sends a new user's.
            if (SendMail.IsChecked == true)
            {
                // Runs only after a successful save and goes to the form's e-mail address alone,
                // using the WelcomeClient emailer with the owner just built.
                APIHelper<ResponseProxy>.PostJsonAsync(ServiceRouteData.App.Common.SEND_EMAILER, new EmailerProxy((int)Emailers.WelcomeClient, owner) { To = new List<string> { owner.EmailAddress } }, SourceIdenfifier.WebAPIClient);
            }
            // Opened in a window of its own (the patient form's Add Owner): the window closes
            // with the saved owner.
            if (Patient._NewPatient.ClosePopup(this, new CommonModel { ID = new Guid(result.Data.ToString()), FirstName = owner.FirstName, LastName = owner.LastName, Name = (owner.FirstName + " " + owner.LastName).Trim() }))
            {
                return;
            }
            // Reached only when no popup window hosts the form. For a popup, the new owner's ID
            // comes from result.Data, and Name is trimmed, so an empty first name gives just the
            // last name.
            AppHelper.LoadView(new _ListOwners());
        }

        /// <summary>
        /// Cancel: back to the owner list, nothing saved.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // A hosting popup is closed with null as its result, so the caller receives no owner.
            // Otherwise the owner list is loaded.
            if (Patient._NewPatient.ClosePopup(this, null))
            {
                return;
            }
            AppHelper.LoadView(new _ListOwners());
        }

        /// <summary>
        /// other title button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOther_Click(object sender, RoutedEventArgs e)
        {
            // Toggles Other like the fixed titles, but its marker also controls the free-text box.
            if ((sender as Button).IsDefault)
            {
                (sender as Button).IsDefault = false;
            }
            else
            {
                (sender as Button).IsDefault = true;
            }

            btnDr.IsDefault = false;
            btnMr.IsDefault = false;
            btnMrs.IsDefault = false;
            btnMs.IsDefault = false;
            btnMiss.IsDefault = false;
            // The box shows while Other is marked and hides when it is unmarked. Hiding keeps the
            // typed text, which btnSave_Click ignores unless Other is marked.
            if (btnOther.IsDefault)
            {
                txtOtherTitle.Visibility = Visibility.Visible;
            }
            else
            {
                txtOtherTitle.Visibility = Visibility.Collapsed;
            }
        }
    }
}
