/*
 * Lets the user enter a new patient and save it. The constructor formats the two date pickers. It
 * also shows, hides or disables the owner and referring-vet controls from the current user's
 * permissions and role bits. Species and sex are picked with groups of buttons whose IsDefault
 * flag marks the choice, and btnSave_Click reads those flags into a PatientModel, saves it and
 * loads the patient list. Add Owner and Add Referring Vet open forms in modal windows through
 * ShowPopup; a form hands its saved record back through ClosePopup, and Select makes it the combo
 * box's only item. Application.Current.Properties is shared state: the IsClientPopup flag and
 * HistoryRecordID are set or removed around each popup.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Controls;
using EVVETIA.Objects.Models;
using EVVETIA.Win.Classes;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Win.Helpers;
using EVVETIA.Objects;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Proxies;


namespace EVVETIA.Win.Views.Partial.Patient
{
    public partial class _NewPatient : UserControl, IGenericView
    {
        /// <summary>
        /// Read once when the control is created; the constructor takes permissions, role bits and
        /// ResearchDate from it.
        /// </summary>
        private UserSetting currentUser = AppHelper.GetCurrentUserSetting();
        /// <summary>
        /// DropDownClosed resets this to an empty list when no client is selected.
        /// </summary>
        private List<CommonModel> lstClient = new List<CommonModel>();
        public string currentWidth;
        public string currentHeight;
        /// <summary>
        /// Set only by the constructor, to true when the user's ResearchDate differs from
        /// DateTime.MinValue; otherwise it stays false.
        /// </summary>
        private bool ResearchDateExist;

        public _NewPatient()
        {
            // InitializeComponent must run first because it creates the named controls that every
            // later line uses.
            InitializeComponent();
            InitView();

            string format = (Application.Current.Properties["UserSetting"] as UserSetting).DateFormat;
            // A new CultureInfo instance is writable and belongs to this picker alone, so changing
            // its ShortDatePattern affects no other control.
            txtDOB.Culture = new CultureInfo("en-US");
            txtDOB.Culture.DateTimeFormat.ShortDatePattern = format == null ? "MM-dd-yyyy" : format;
            // The calendar cannot be moved past today.
            txtDOB.DisplayDateEnd = DateTime.Now;

            txtDate.Culture = new CultureInfo("en-US");
            txtDate.Culture.DateTimeFormat.ShortDatePattern = format == null ? "MM-dd-yyy" : format;
            txtDate.DisplayDateEnd = DateTime.Now;

            // Find returns null when the user has no entry for this screen name; the button is
            // then hidden.
            var ownersPermission = currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_ListOwners");
            AddButton.Visibility = ownersPermission == null ? Visibility.Collapsed : CommonMethod.IsShow(ownersPermission.AddRecord);
            // Role bit 32 hides the button whatever the permission gave. For example, RoleBitValue
            // 48 gives 48 & 32 = 32, so the button is collapsed.
            if ((currentUser.CurrentUser.RoleBitValue & 32) == 32)
            {
                AddButton.Visibility = Visibility.Collapsed;
            }
            var referralPermission = currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_ListReferrringVet");
            AddReferral.Visibility = referralPermission == null ? Visibility.Collapsed : CommonMethod.IsShow(referralPermission.AddRecord);
            if ((currentUser.CurrentUser.RoleBitValue & 32) == 32)
            {
                // With ?. a missing permission compares as null, not 2, so the combo stays
                // enabled.
                if (ownersPermission?.AddRecord == 2)
                {
                    rcbClient.IsEnabled = false;
                }
            }
            // Bit 16 is tested on its own. For example, RoleBitValue 16 gives 16 & 32 = 0 and 16 &
            // 16 = 16, so only the referral check applies.
            if ((currentUser.CurrentUser.RoleBitValue & 16) == 16)
            {
                if (referralPermission?.AddRecord == 2)
                {
                    rcbReferral.IsEnabled = false;
                }
            }
            txtAlert.HideToolBar();

            if (currentUser.CurrentUser.ResearchDate != DateTime.MinValue)
            {
                ResearchDateExist = true;
            }
            // Paste operations into rcbClient are sent to OnPaste.
            DataObject.AddPastingHandler(rcbClient, OnPaste);
        }
        /// <summary>
        /// This overload runs none of the other constructor's setup: no date formats, no permission
        /// checks and no paste handler.
        /// </summary>
        public _NewPatient(object context)
        {
            InitializeComponent();
            InitView();
        }

        /// <summary>
        /// When a client is selected, focus moves to dummyTB so the combo box loses it. When none
        /// is selected, the typed text, searchtext, the items and the selection are all cleared, so
        /// unmatched text does not linger.
        /// </summary>
        void DropDownClosed(object sender, EventArgs e)
        {
            Guid clientID = rcbClient.SelectedValue == null ? Guid.Empty : new Guid(rcbClient.SelectedValue.ToString());
            if (clientID != Guid.Empty)
            {
                dummyTB.Focus();
            }
            if (clientID == Guid.Empty)
            {
                // If the template has no editable text part, the cast gives null and nothing is
                // reset.
                var textBox = rcbClient.Template.FindName("PART_EditableTextBox", rcbClient) as TextBox;

                if (textBox != null)
                {
                    textBox.Text = "";
                    this.searchtext = null;
                    this.rcbClient.ItemsSource = null;
                    rcbClient.SelectedValue = Guid.Empty;
                    lstClient = new List<CommonModel>();
                    // Focus is moved away only for rcbClient, and only when the mouse is not over
                    // it.
                    if (((RadComboBox)sender).Name == "rcbClient" && !this.rcbClient.IsHighlighted)
                    {
                        dummyTB.Focus();
                    }
                }
            }
        }

        /// <summary>
        /// Acts only on rcbClient with no client chosen. The click focuses the typed text and puts
        /// the caret at its end, so typing goes on from there; for example, text "abc" gives
        /// SelectionStart 3.
        /// </summary>
        private void RadComboBox_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Guid clientID = rcbClient.SelectedValue == null ? Guid.Empty : new Guid(rcbClient.SelectedValue.ToString());

            //handle click on focused radcombobox
            var cBox = (RadComboBox)sender;
            var textBox = cBox.Template.FindName("PART_EditableTextBox", cBox) as TextBox;
            if (textBox != null && cBox.Name == "rcbClient" && clientID == Guid.Empty)
            {
                textBox.Focus();
                textBox.SelectionStart = textBox.Text.Length;
            }
        }

        /// <summary>
        /// Save: posts the form's patient (NewPatientViewModel.SavePatient) with the owner and
        /// referring vet chosen, and goes back to the patient list, which shows it. Without a name
        /// nothing is saved: the name box is marked red with a tooltip (txtName_GotFocus clears it).
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Trim makes a name of only spaces count as empty.
            if (string.IsNullOrEmpty(txtName.Text.Trim()))
            {
                txtName.BorderBrush = System.Windows.Media.Brushes.Red;
                txtName.ToolTip = "Please enter the patient's name.";
                return;
            }
            // When shownPatient is set, that same object is filled in and saved; otherwise a new
            // model is created.
            PatientModel patient = shownPatient ?? new PatientModel();
            CommonModel owner = rcbClient.SelectedItem as CommonModel;
            CommonModel referral = rcbReferral.SelectedItem as CommonModel;
            patient.PatientName = txtName.Text.Trim();
            patient.PatientCode = txtCastorID.Text;
            // Anything other than Feline being flagged, including no choice at all, saves the
            // patient as Canine.
            patient.SpeciesID = btnFeline.IsDefault ? (int)SpeciesType.Feline : (int)SpeciesType.Canine;
            patient.Species = btnFeline.IsDefault ? "Feline" : "Canine";
            // Takes the Content of the first flagged button in this order, or null when none is
            // flagged.
            patient.Sex = new[] { btnMale, btnMaleNeutered, btnFemale, btnFemaleSpayed }.Where(b => b.IsDefault).Select(b => b.Content.ToString()).FirstOrDefault();
            // With no date picked, DateTime.MinValue is saved.
            patient.DOB = txtDOB.SelectedDate ?? DateTime.MinValue;
            patient.ClientID = owner == null ? Guid.Empty : owner.ID;
            if (owner != null)
            {
                // The owner's names as the patient tiles and Display show them.
                patient.ClientName = owner.LastName == null ? owner.Name : owner.FirstName;
                patient.ClientLastName = owner.LastName;
            }
            patient.ReferringVet = referral == null ? Guid.Empty : referral.ID;
            patient.ReferringVetName = referral?.Name;
            // Only a boxed Guid is taken; null or a value of any other type gives Guid.Empty.
            patient.DefaultVet = rcDefaultVet.SelectedValue is Guid vet ? vet : Guid.Empty;
            patient.IsDisplayAlert = chkDisplayAlert.IsChecked == true;
            // The alert text is stored as RTF taken from the editor.
            patient.Alert = txtAlert.GetRTF();
            ResponseProxy result = ViewModels.Patient.NewPatientViewModel.SavePatient(patient);
            // A null response and a false Status are handled alike, and the form stays open with
            // what was entered.
            if (result == null || !result.Status)
            {
                ShowMessage("An error occurred while processing your request. Please try again.");
                return;
            }
            AppHelper.LoadView(new _ListPatient());
        }

        /// <summary>
        /// Add Owner: the owner form in a window of its own ("IsClientPopup"); the owner it saves
        /// becomes this patient's.
        /// </summary>
        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            // The flag is set before the form is built and removed only after its window has
            // closed.
            Application.Current.Properties[StaticMessageResource.IsClientPopup] = "true";
            AppHelper.SetFormData(null);
            CommonModel owner = ShowPopup("Client", new Client._AddOwner());
            Application.Current.Properties.Remove(StaticMessageResource.IsClientPopup);
            // If the window closed without a save, owner is null and Select leaves the combo box
            // as it was.
            Select(rcbClient, owner);
        }

        /// <summary>
        /// Add Referring Vet: the referring vet form in a window titled "Referring Vet" (the title
        /// CommonMethod.PopupAlreadyOpen looks for); the vet it saves becomes this patient's.
        /// </summary>
        private void AddReferral_Click(object sender, RoutedEventArgs e)
        {
            // Returns without opening anything when a window with this title is already open.
            if (CommonMethod.PopupAlreadyOpen("Referring Vet"))
            {
                return;
            }
            AppHelper.SetFormData(null);
            Select(rcbReferral, ShowPopup("Referring Vet", new ReferringVet._AddReferringVet()));
        }

        /// <summary>
        /// Shows the form in a window until its Save or the user closes it; the form's Save puts
        /// what it saved in the window's Tag. The form adds a record: the record id of the screen
        /// behind it (HistoryRecordID, which the forms' Display opens for editing) is kept from it
        /// until the window closes.
        /// </summary>
        private static CommonModel ShowPopup(string title, UserControl form)
        {
            // ShowDialog blocks until the window closes. The window is owned by the main window
            // and centred on it.
            var window = new Window { Title = title, Content = form, Owner = Application.Current.MainWindow, Width = 900, Height = 700, WindowStartupLocation = WindowStartupLocation.CenterOwner };
            // A missing key reads as null, and then nothing is written back afterwards.
            object recordId = Application.Current.Properties[APIRouterProps.HistoryRecordID];
            Application.Current.Properties.Remove(APIRouterProps.HistoryRecordID);
            window.ShowDialog();
            if (recordId != null)
            {
                Application.Current.Properties[APIRouterProps.HistoryRecordID] = recordId;
            }
            // A Tag that is null or not a CommonModel gives null.
            return window.Tag as CommonModel;
        }

        /// <summary>
        /// Closes the window ShowPopup opened the form in, handing it what the form saved (null:
        /// nothing); false when the form is not in such a window but in Main.
        /// </summary>
        internal static bool ClosePopup(UserControl form, CommonModel saved)
        {
            // GetWindow gives null when the form is not hosted in any window.
            Window popup = Window.GetWindow(form);
            if (popup == null || popup == Application.Current.MainWindow)
            {
                return false;
            }
            popup.Tag = saved;
            popup.Close();
            return true;
        }

        /// <summary>
        /// Replaces the items with a one-item list so that SelectedValue can match saved.ID,
        /// dropping earlier items. A null record changes nothing.
        /// </summary>
        private static void Select(RadComboBox box, CommonModel saved)
        {
            if (saved != null)
            {
                box.ItemsSource = new List<CommonModel> { saved };
                box.SelectedValue = saved.ID;
            }
        }

        /// <summary>
        /// Cancel: back to the patient list, nothing saved.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            AppHelper.LoadView(new _ListPatient());
        }

        protected void OnWindowSizeChanged(object sender, SizeChangedEventArgs e)
        {

        }

        private void btnMr_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnMrs_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnMs_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnDr_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnExisting_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnNew_Click(object sender, RoutedEventArgs e)
        {
        }

        private void OnClientTypeChange()
        {
        }

        /// <summary>
        /// IsDefault marks the chosen species, and btnSave_Click reads it; after either click
        /// exactly one of the two is flagged.
        /// </summary>
        private void btnCanine_Click(object sender, RoutedEventArgs e)
        {
            btnCanine.IsDefault = true;
            btnFeline.IsDefault = false;
        }

        private void btnFeline_Click(object sender, RoutedEventArgs e)
        {
            btnCanine.IsDefault = false;
            btnFeline.IsDefault = true;
        }
        /// <summary>
        /// Each of the four sex handlers flags its own button and clears the other three, so at
        /// most one is flagged when btnSave_Click reads them.
        /// </summary>
        private void btnMale_Click(object sender, RoutedEventArgs e)
        {
            btnMale.IsDefault = true;
            btnFemale.IsDefault = false;
            btnMaleNeutered.IsDefault = false;
            btnFemaleSpayed.IsDefault = false;
        }

        private void btnMaleNeutered_Click(object sender, RoutedEventArgs e)
        {
            btnMale.IsDefault = false;
            btnFemale.IsDefault = false;
            btnMaleNeutered.IsDefault = true;
            btnFemaleSpayed.IsDefault = false;
        }

        private void btnFemale_Click(object sender, RoutedEventArgs e)
        {
            btnMale.IsDefault = false;
            btnFemale.IsDefault = true;
            btnMaleNeutered.IsDefault = false;
            btnFemaleSpayed.IsDefault = false;
        }

        private void btnFemaleSpayed_Click(object sender, RoutedEventArgs e)
        {
            btnMale.IsDefault = false;
            btnFemale.IsDefault = false;
            btnMaleNeutered.IsDefault = false;
            btnFemaleSpayed.IsDefault = true;
        }

        private void btnRVMr_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnRVMrs_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnRVMs_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnRVDr_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnRVCanada_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnRVUS_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
