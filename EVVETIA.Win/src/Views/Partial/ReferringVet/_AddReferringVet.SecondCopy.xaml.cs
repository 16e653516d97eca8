/*
 * Code-behind for a WPF user control that edits one referring vet held by the shared
 * GenericViewModel<VetModel> from ViewModelLocator.AddReferringVetStatic, which every handler
 * reads through a cast of DataContext. The title buttons write a title id onto the bound entity.
 * The practice, country and state Telerik combo boxes copy the chosen item's fields into that
 * entity and refill the state list from a collection nested in the chosen item. A second practice
 * form in popup2 is prefilled from the selected practice and has its own country and state logic,
 * which writes into the local practiceeModel. The password-reset, welcome-mail and share-email
 * checkboxes switch each other and the welcome-email panel. Two TelerikCrud events reload the
 * practice list from the view model's paged list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using EVVETIA.Win.ViewModels;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Objects.Models.Doctor;
using EVVETIA.Objects;
using System.Windows.Input;
using System.Windows.Threading;
using System.Collections.Specialized;
using EVVETIA.Objects.Constants;
using System.Collections;
using EVVETIA.Objects.Models.Assistant;
using EVVETIA.Objects.Models.Patient;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using System.Data;
using System.Windows.Documents;
using System.Windows.Media;

namespace EVVETIA.Win.Views.Partial.ReferringVet
{
    /// <summary>
    /// Interaction logic for _AddReferringVet.xaml
    /// </summary>
    public partial class _AddReferringVet : UserControl, IGenericView
    {
        GenericViewModel<VetModel> vetModel = new GenericViewModel<VetModel>();
        readonly ObservableCollection<VetModel> vetlist;
        /// <summary>
        /// Working practice model for the popup form. AddNewPractice_Click and
        /// rcbPopupCountry_SelectionChanged each replace its CurrentModel.Entity with a new
        /// ReferringVetPracticeModel before filling it.
        /// </summary>
        GenericViewModel<ReferringVetPracticeModel> practiceeModel = new GenericViewModel<ReferringVetPracticeModel>();
        /// <summary>
        /// First items source of rcbPractice. The close handlers later replace it with the view
        /// model's CompletedListWithPagination, so after a reload the combo no longer shows this
        /// collection.
        /// </summary>
        readonly ObservableCollection<ReferringVetPracticeModel> practiceelist;

        GenericViewModel<ReferringVetPracticeModel> PopupPracticeEmailModel = new GenericViewModel<ReferringVetPracticeModel>();
        List<ReferringVetPracticeModel> PopupPracticeEmailList = new List<ReferringVetPracticeModel>();
        /// <summary>
        /// FollowPracticeList filters this collection to decide which practices it puts into the
        /// practice combo's current source.
        /// </summary>
        readonly ObservableCollection<ReferringVetPracticeModel> PopupPracticeEmaillist;

        GenericViewModel<PatientModel> patientmodell = new GenericViewModel<PatientModel>();
        GenericViewModel<PatientModel> patientlist = new GenericViewModel<PatientModel>();

        /// <summary>
        /// ConnectEvents must run after InitializeComponent because it attaches handlers to the
        /// named controls that InitializeComponent creates. DataContext is set to a static view
        /// model, so every instance of this control edits the same model.
        /// </summary>
        public _AddReferringVet()
        {
            InitializeComponent();
            ConnectEvents();
            this.DataContext = ViewModelLocator.AddReferringVetStatic;
            vetlist = new ObservableCollection<VetModel>();
            practiceelist = new ObservableCollection<ReferringVetPracticeModel>();

            //for Practices at page
            PopupPracticeEmaillist = new ObservableCollection<ReferringVetPracticeModel>();
            PopupPracticeEmaillist.CollectionChanged += ItemsCollectionChangedPopupPracticeEmail;
            // The practice combo starts bound to an empty local collection until one of the close
            // handlers loads the paged list.
            rcbPractice.ItemsSource = practiceelist;
            practiceelist.CollectionChanged += ItemsAClinicSourceCollectionChanged;
            // This only unsubscribes. Removing a delegate that was never attached leaves the event
            // unchanged.
            EVVETIA.Win.ViewModels.ViewModelLocator.AddOwnerStatic.AddOwnerCloseEvent -= AddReferringClinicCloseEvent;

            // Removing and then adding keeps this instance subscribed exactly once if the
            // constructor code runs twice for it. The delegate is bound to this instance, so the
            // removal does not affect handlers that other instances added.
            TelerikCrud.AddReferringVetWindowEvent -= AddReferringVetCloseEvent;
            TelerikCrud.AddReferringVetWindowEvent += AddReferringVetCloseEvent;

            TelerikCrud.CloseAddReferringVetPopupEvent -= CloseReferringVetPopupEvent;
            TelerikCrud.CloseAddReferringVetPopupEvent += CloseReferringVetPopupEvent;

        }

        /// <summary>
        /// rcCountry's KeyUp goes to rcb2_KeyUp, which matches typed text against CountryName.
        /// rcbPractice, rcState, rcbPopupCountry and rcbPopupState share rcb_KeyUp, which matches
        /// against StateName and keeps its search text in AddReferringVetStatic.StateSearchText.
        /// </summary>
        private void ConnectEvents()
        {
            btnDr.Click += btnDr_Click;
            btnMr.Click += btnMr_Click;
            btnMrs.Click += btnMrs_Click;
            btnMs.Click += btnMs_Click;
            btnMiss.Click += btnMiss_Click;
            btnOther.Click += btnOther_Click;
            rcbPractice.KeyUp += rcb_KeyUp;
            rcbPractice.SelectionChanged += rcbPractice_SelectionChanged;
            AddNewPractice.Click += AddNewPractice_Click;
            EditPractice.Click += EditPractice_Click;
            SelectPractice.Click += SelectPractice_Click;
            rcCountry.SelectionChanged += rcCountry_SelectionChanged;
            rcCountry.DropDownClosed += DropDownClosed;
            rcCountry.MouseUp += RadComboBox_MouseUp;
            rcCountry.PreviewKeyDown += rcbCountry_PreviewKeyDown;
            rcCountry.KeyUp += rcb2_KeyUp;
            rcState.KeyUp += rcb_KeyUp;
            chkResetPassword.Click += chkResetPassword_Click;
            SendMail.Click += SendMail_Click;
            chkshareEmail.Click += chkshareEmail_Click;
            chkNoemailaddress.Checked += chkNoemailaddress_Checked;
            chkNoemailaddress.Unchecked += chkNoemailaddress_Unchecked;
            rcbPopupCountry.KeyUp += rcb_KeyUp;
            rcbPopupCountry.SelectionChanged += rcbPopupCountry_SelectionChanged;
            rcbPopupState.KeyUp += rcb_KeyUp;
        }

        private void ItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() =>
            {
            }));
        }

        private void ItemsAClinicSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() =>
            {
            }));
        }

        private void ItemsCollectionChangedAState(object sender, NotifyCollectionChangedEventArgs e)
        {
            Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() =>
            {
            }));
        }

        private void ItemsCollectionChangedACountry(object sender, NotifyCollectionChangedEventArgs e)
        {
            Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() =>
            {
            }));
        }

        private void ItemsCollectionChangedPopupAClinic(object sender, NotifyCollectionChangedEventArgs e)
        {
            Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() =>
            {
            }));
        }

        private void ItemsCollectionChangedPopupPracticeEmail(object sender, NotifyCollectionChangedEventArgs e)
        {
            Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() =>
            {

            }));

        }

        private void txtFirstName_LostFocus(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// The five standard-title handlers differ only in the id literal. Each empties otherTitle
        /// so that no free-text title is kept next to the chosen standard title. Each then calls
        /// CheckForTitle to undo the Other mode when the Other button is unchecked.
        /// </summary>
        private void btnDr_Click(object sender, RoutedEventArgs e)
        {
            ((GenericViewModel<VetModel>)this.DataContext).CurrentModel.Entity.otherTitle = "";
            ((GenericViewModel<VetModel>)this.DataContext).CurrentModel.Entity.StandardReferringVetTitleId = Guid.Parse("fcc2ebe8-42de-e711-9424-00155d3ffa06");
            CheckForTitle();
        }

        private void btnMr_Click(object sender, RoutedEventArgs e)
        {
            ((GenericViewModel<VetModel>)this.DataContext).CurrentModel.Entity.otherTitle = "";
            ((GenericViewModel<VetModel>)this.DataContext).CurrentModel.Entity.StandardReferringVetTitleId = Guid.Parse("fdc2ebe8-42de-e711-9424-00155d3ffa06");
            CheckForTitle();
        }

        private void btnMrs_Click(object sender, RoutedEventArgs e)
        {
            ((GenericViewModel<VetModel>)this.DataContext).CurrentModel.Entity.otherTitle = "";
            ((GenericViewModel<VetModel>)this.DataContext).CurrentModel.Entity.StandardReferringVetTitleId = Guid.Parse("feb568e8-467b-e711-9424-00155d3ffa06");
            CheckForTitle();
        }

        private void btnMs_Click(object sender, RoutedEventArgs e)
        {
            ((GenericViewModel<VetModel>)this.DataContext).CurrentModel.Entity.otherTitle = "";
            ((GenericViewModel<VetModel>)this.DataContext).CurrentModel.Entity.StandardReferringVetTitleId = Guid.Parse("ffc2ebe8-42de-e711-9424-00155d3ffa06");
            CheckForTitle();
        }

        private void btnMiss_Click(object sender, RoutedEventArgs e)
        {
            ((GenericViewModel<VetModel>)this.DataContext).CurrentModel.Entity.otherTitle = "";
            ((GenericViewModel<VetModel>)this.DataContext).CurrentModel.Entity.StandardReferringVetTitleId = Guid.Parse("00c3ebe8-42de-e711-9424-00155d3ffa06");
            CheckForTitle();
        }

        /// <summary>
        /// Checking Other enables and focuses the free-text box and clears the standard title id.
        /// It also turns off hit testing on the five standard buttons so that mouse clicks cannot
        /// pick a standard title while Other is active. Unchecking reverses the box and button
        /// state. Both branches leave StandardReferringVetTitleId null.
        /// </summary>
        private void btnOther_Click(object sender, RoutedEventArgs e)
        {
            if (btnOther.IsChecked == true)
            {
                txtOtherTitle.IsEnabled = true;
                txtOtherTitle.Focusable = true;
                Keyboard.Focus(txtOtherTitle);
                txtOtherTitle.Text = "";
                ((GenericViewModel<VetModel>)this.DataContext).CurrentModel.Entity.StandardReferringVetTitleId = null;
                

                btnDr.IsHitTestVisible = false;
                btnMr.IsHitTestVisible = false;
                btnMrs.IsHitTestVisible = false;
                btnMs.IsHitTestVisible = false;
                btnMiss.IsHitTestVisible = false;
            }
            else
            {
                txtOtherTitle.IsEnabled = false;
                txtOtherTitle.Focusable = false;
                txtOtherTitle.Text = "";

                ((GenericViewModel<VetModel>)this.DataContext).CurrentModel.Entity.StandardReferringVetTitleId = null;

                btnDr.IsHitTestVisible = true;
                btnMr.IsHitTestVisible = true;
                btnMrs.IsHitTestVisible = true;
                btnMs.IsHitTestVisible = true;
                btnMiss.IsHitTestVisible = true;
            }
        }

        private void CheckForTitle()
        {
            if (btnDr.IsChecked == false)
            {
                btnDr.IsChecked = false;
            }
            if (btnMr.IsChecked == false)
            {

                btnMr.IsChecked = false;
            }
            if (btnMrs.IsChecked == false)
            {

                btnMrs.IsChecked = false;
            }
            if (btnMs.IsChecked == false)
            {

                btnMs.IsChecked = false;
            }
            if (btnMiss.IsChecked == false)
            {


                btnMiss.IsChecked = false;
            }
            // IsChecked is a bool?, and null does not compare equal to false. A three-state Other
            // button in the indeterminate state therefore skips this block. Otherwise the block
            // disables and empties the free-text box and restores hit testing on the standard
            // buttons.
            if (btnOther.IsChecked == false)
            {


                btnOther.IsChecked = false;

                txtOtherTitle.IsEnabled = false;
                txtOtherTitle.Focusable = false;
                txtOtherTitle.Text = "";

                btnDr.IsHitTestVisible = true;
                btnMr.IsHitTestVisible = true;
                btnMrs.IsHitTestVisible = true;
                btnMs.IsHitTestVisible = true;
                btnMiss.IsHitTestVisible = true;
            }
        }

        /// <summary>
        /// Nothing happens before the control is loaded or when no current model exists. Selection
        /// changes caused by the first binding or by replacing ItemsSource during loading therefore
        /// do not overwrite the entity.
        /// </summary>
        private void rcbPractice_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {


            if (((GenericViewModel<VetModel>)this.DataContext).CurrentModel != null)
            {
                if (IsLoaded == true)
                {

                    if (rcbPractice.ItemsSource != null)
                    {
                        // The selected item is read dynamically. Its practice id goes through
                        // Convert.ToString and Guid.Parse, which accepts a Guid or a Guid string.
                        // A null id becomes an empty string, and Guid.Parse throws on it. An empty
                        // Guid counts as "no practice" and goes to the else branch.
                        if (rcbPractice.SelectedItem != null && Guid.Parse(Convert.ToString((object)((dynamic)rcbPractice.SelectedItem).ReferringVetPracticeId)) != Guid.Empty)
                        {
                            // A real practice hides the free-text practice box. A null selection
                            // or an empty id shows the box again.
                            txtPractice.Visibility = Visibility.Collapsed;

                            if (((GenericViewModel<VetModel>)this.DataContext).CurrentModel.Entity != null)
                            {
                                ((GenericViewModel<VetModel>)this.DataContext).CurrentModel.Entity.LandingPhone = ((dynamic)rcbPractice.SelectedItem).PracticePhoneNumber;
                                ((GenericViewModel<VetModel>)this.DataContext).CurrentModel.Entity.LandingEmail = ((dynamic)rcbPractice.SelectedItem).PracticeEmail;
                                ((GenericViewModel<VetModel>)this.DataContext).CurrentModel.Entity.ReferringVetPracticeId = Guid.Parse(Convert.ToString((object)((dynamic)rcbPractice.SelectedItem).ReferringVetPracticeId));
                                ((GenericViewModel<VetModel>)this.DataContext).CurrentModel.Entity.PracticeName = ((dynamic)rcbPractice.SelectedItem).PracticeName;

                                dynamic stateId = this.rcbPractice.SelectedItem;
                                // The state combo gets a new list built from the selected
                                // practice's ReferringVetsPracticesState. Cast and ToList copy the
                                // references into a fresh List so that the combo gets a new source
                                // object.
                                this.rcState.ItemsSource = Enumerable.Cast<dynamic>((IEnumerable)stateId.ReferringVetsPracticesState).ToList();

                                if (string.IsNullOrEmpty(((dynamic)rcbPractice.SelectedItem).OtherCountryName))
                                {
                                    // FirstOrDefault returns the default value of CountryId when
                                    // the practice's country is not in the shared CountryList.
                                    // That value is then assigned to rcCountry.SelectedValue.
                                    var countryresult = (from m in ViewModelLocator.AddPatientAppointmentStatic.CountryList
                                                         where m.CountryId == ((dynamic)rcbPractice.SelectedItem).Country.CountryId
                                                         select m.CountryId).FirstOrDefault();
                                    rcCountry.SelectedValue = countryresult;
                                    txtOtherCountry.Visibility = Visibility.Collapsed;
                                }
                                else if (!string.IsNullOrEmpty(((dynamic)rcbPractice.SelectedItem).OtherCountryName))
                                {
                                    // Setting SelectedItem raises rcCountry_SelectionChanged at
                                    // once. For the "Other" row, that handler sets the entity's
                                    // OtherCountryName to null. The next line copies the
                                    // practice's other-country name in afterwards, so the copied
                                    // name is the one that remains.
                                    rcCountry.SelectedItem = ViewModelLocator.AddPatientAppointmentStatic.CountryList.Where(x => x.CountryName == "Other").FirstOrDefault();
                                    ((GenericViewModel<VetModel>)this.DataContext).CurrentModel.Entity.OtherCountryName = ((dynamic)rcbPractice.SelectedItem).OtherCountryName;
                                    ((dynamic)rcbPractice.SelectedItem).Country.CountryName = "Other";
                                    txtOtherCountry.Visibility = Visibility.Visible;
                                }
                            }
                        }
                        else
                        {
                            txtPractice.Visibility = Visibility.Visible;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This handler runs only when a practice is selected. It builds a new practice entity with
        /// a fixed default country id and the popup's practice name, then copies the vet's address,
        /// city, state and country into the popup fields. popup2 is closed in both branches.
        /// </summary>
        private void AddNewPractice_Click(object sender, RoutedEventArgs e)
        {         
            if (((GenericViewModel<VetModel>)this.DataContext).CurrentModel != null)
            {
                if (rcbPractice != null)
                {
                    if (rcbPractice.SelectedValue != null)
                    {
                        practiceeModel.CurrentModel.Entity = new ReferringVetPracticeModel();
                        practiceeModel.CurrentModel.Entity.Country = new Objects.Models.Directory.CountryModel();
                        practiceeModel.CurrentModel.Entity.Country.CountryId = Guid.Parse("54cb900e-432a-e711-9424-00155d3ffa06");
                        practiceeModel.CurrentModel.Entity.PracticeName = txtPopupPractice.Text;
                        txtPopupAddress.Text = ((GenericViewModel<VetModel>)this.DataContext).CurrentModel.Entity.Address;
                        txtPopupCity.Text = ((GenericViewModel<VetModel>)this.DataContext).CurrentModel.Entity.City;
                        rcbPopupState.SelectedValue = ((GenericViewModel<VetModel>)this.DataContext).CurrentModel.Entity.StateId;
                        // Setting this SelectedValue can raise rcbPopupCountry_SelectionChanged.
                        // When that handler's focus check passes, it replaces practiceeModel's
                        // entity again, this time using the popup country.
                        rcbPopupCountry.SelectedValue = ((GenericViewModel<VetModel>)this.DataContext).CurrentModel.Entity.CountryId;
                        // A visible other-country box means the vet's country is "Other". The
                        // popup then uses free-text country and state fields and locks its country
                        // combo. Otherwise the popup country combo is enabled and the popup state
                        // combo is shown.
                        if (txtOtherCountry.Visibility == Visibility.Visible)
                        {
                            txtPopupOtherCountry.Visibility = Visibility.Visible;
                            txtPopupOtherCountry.Text = txtOtherCountry.Text;
                            rcbPopupCountry.IsEnabled = false;
                            txtPopupState.Visibility = Visibility.Visible;
                            txtPopupState.Text = txtState.Text;
                            rcbPopupState.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            txtPopupOtherCountry.Visibility = Visibility.Collapsed;
                            rcbPopupCountry.IsEnabled = true;
                            txtPopupState.Visibility = Visibility.Collapsed;
                            rcbPopupState.Visibility = Visibility.Visible;
                        }
                        popup2.IsOpen = false;
                    }
                    else
                    {
                        popup2.IsOpen = false;
                    }
                }
            }
        }

        /// <summary>
        /// Clearing the selection raises rcbPractice_SelectionChanged, which also shows txtPractice
        /// when the control is loaded. The phone, email, id and name already copied into the entity
        /// are left unchanged.
        /// </summary>
        private void SelectPractice_Click(object sender, RoutedEventArgs e)
        {
            rcbPractice.SelectedItem = null;
            txtPractice.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// This is type-ahead for the country combo. The search text is kept in
        /// AddClinicForPromotionStatic.CountrySearchText across key presses, and rcCountry is the
        /// combo whose drop-down is closed. Traced with the text "can" and "Canada" selected: the
        /// first check matches and empties the text. A letter key then matches the empty prefix, so
        /// Select(0, 6) highlights the whole name.
        /// </summary>
        private void rcb2_KeyUp(object sender, KeyEventArgs e)
        {
            RadComboBox rc = (RadComboBox)sender;
            if (rc.SelectedValue != null)
            {
                object selectedValue = rc.SelectedValue;
                string rcbCountrySearchText = ViewModelLocator.AddClinicForPromotionStatic.CountrySearchText;


                if (((dynamic)rc.SelectedItem).CountryName.ToLower().StartsWith(rcbCountrySearchText.ToLower()))
                {
                    rcCountry.IsDropDownOpen = false;
                    rcbCountrySearchText = string.Empty;
                }
                // The && operators bind tighter than ||, so this accepts letters A to Z, the
                // digit-row keys and the number-pad keys. Each of these is a contiguous range in
                // the Key enum.
                if (e.Key >= Key.A && e.Key <= Key.Z || e.Key >= Key.D0 && e.Key <= Key.D9 || e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)
                {
                    if (((dynamic)rc.SelectedItem).CountryName.ToLower().StartsWith(rcbCountrySearchText.ToLower()))
                    {
                        rcCountry.IsDropDownOpen = false;
                        // This highlights the part of the box text after the typed prefix, so the
                        // next key replaces that part. Traced with the prefix "ca" and the box
                        // text "Canada": the selection starts at 2 and is 4 long.
                        rc.Select(rcbCountrySearchText.Length, (rc.SelectionBoxText.Length - rcbCountrySearchText.Length));
                    }
                    else
                    {
                        rcbCountrySearchText = string.Empty;
                    }
                }
                else if (e.Key == Key.Back && rcbCountrySearchText.Length > 0)
                {
                    // Backspace removes the last character only when the earlier match check left
                    // text behind. Traced: "cx" with "Canada" selected becomes "c".
                    rcbCountrySearchText = rcbCountrySearchText.Substring(0, rcbCountrySearchText.Length - 1);
                }
                else if (e.Key == Key.Escape)
                {
                    rcbCountrySearchText = string.Empty;
                    rcCountry.Text = "";
                    selectedValue = null;
                }
                // The search text is saved to the view model, and then the local copy is emptied.
                // The box's SelectedValue is then set back to the value it held when the key came
                // up, or cleared after Escape.
                ViewModelLocator.AddClinicForPromotionStatic.CountrySearchText = rcbCountrySearchText;
                Keyboard.ClearFocus();
                rcbCountrySearchText = string.Empty;
                rc.SelectedValue = selectedValue;
            }
        }

        /// <summary>
        /// SelectedValue is read as the practice object itself, with dynamic property access. Name,
        /// address, city, state and country come from that practice. Postal code, phone and email
        /// are copied from the main form's boxes instead.
        /// </summary>
        private void EditPractice_Click(object sender, RoutedEventArgs e)
        {
            if (((GenericViewModel<VetModel>)this.DataContext).CurrentModel != null)
            {
                if (rcbPractice != null)
                {
                    if (rcbPractice.SelectedValue != null)
                    {
                        popup2.IsOpen = true;

                        txtPopupPractice.Text = ((dynamic)rcbPractice.SelectedValue).PracticeName;
                        txtPopupAddress.Text = ((dynamic)rcbPractice.SelectedValue).Address;
                        txtPopupCity.Text = ((dynamic)rcbPractice.SelectedValue).City;
                        rcbPopupState.SelectedValue = ((dynamic)rcbPractice.SelectedValue).ReferringVetsPracticesState.StateId;
                        rcbPopupCountry.SelectedValue = ((dynamic)rcbPractice.SelectedValue).Country.CountryId;
                        txtPopupState.Text = txtState.Text;
                        txtPopupPostalCode.Text = txtPostalCode.Text;
                        txtPopupPhone.Text = txtPhone.Text;
                        txtPopupEmail.Text = txtEmail.Text;
                    }
                    else
                    {
                        // With no practice selected, an alert opens instead of the popup. Its
                        // owner is the main window's patient RadWindow.
                        RadWindow.Alert(new DialogParameters()
                        {
                            Header = "Info",
                            Content = "Please Select any Practice Name to edit!",
                            Owner = ViewModelLocator.MainWindowStatic.MyRadWindowPatient
                        });
                    }
                }
            }
        }

        /// <summary>
        /// This is the state version of the type-ahead in rcb2_KeyUp. It compares StateName with
        /// AddReferringVetStatic.StateSearchText. Whichever combo sent the key, this handler closes
        /// rcState's drop-down and clears rcState's text on Escape. Traced with "ne" and "New York"
        /// selected: the text matches, so it is emptied and a letter key highlights the whole name.
        /// </summary>
        private void rcb_KeyUp(object sender, KeyEventArgs e)
        {
            RadComboBox rc = (RadComboBox)sender;
            if (rc.SelectedValue != null) // for preventing prefilled box onLoad to be rearranged based on System.Key press action.
            {
                object selectedValue = rc.SelectedValue;
                string stringSearchText = ViewModelLocator.AddReferringVetStatic.StateSearchText;


                if (((dynamic)rc.SelectedItem).StateName.ToLower().StartsWith(stringSearchText.ToLower()))
                {
                    rcState.IsDropDownOpen = false;
                    stringSearchText = string.Empty;
                }
                if (e.Key >= Key.A && e.Key <= Key.Z || e.Key >= Key.D0 && e.Key <= Key.D9 || e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)
                {
                    if (((dynamic)rc.SelectedItem).StateName.ToLower().StartsWith(stringSearchText.ToLower()))
                    {
                        rcState.IsDropDownOpen = false;
                        // The highlighted range starts after the prefix and runs to the end of the
                        // box text. Traced with the prefix "new" and the box text "New York": the
                        // selection starts at 3 and is 5 long.
                        rc.Select(stringSearchText.Length, (rc.SelectionBoxText.Length - stringSearchText.Length));
                    }
                    else
                    {
                        stringSearchText = string.Empty;
                    }
                }
                else if (e.Key == Key.Back && stringSearchText.Length > 0)
                {
                    stringSearchText = stringSearchText.Substring(0, stringSearchText.Length - 1);
                }
                else if (e.Key == Key.Escape)
                {
                    stringSearchText = string.Empty;
                    rcState.Text = "";
                    selectedValue = null;
                }
                // The search text is saved first and the local copy is emptied afterwards. The
                // value written back to SelectedValue is the one held when the key came up, or none
                // after Escape.
                ViewModelLocator.AddReferringVetStatic.StateSearchText = stringSearchText;
                Keyboard.ClearFocus();
                stringSearchText = string.Empty;
                rc.SelectedValue = selectedValue;
            }
        }

        /// <summary>
        /// The selected country's CountryId is passed to Guid.Parse through dynamic, so it must be
        /// a string at runtime. The state list is rebuilt from the country's PatientPatientStates.
        /// The name branches then adjust visibility. A country other than "Other", "United States"
        /// or "Canada" keeps this state list and changes no visibility.
        /// </summary>
        private void rcCountry_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            if (this.rcCountry.ItemsSource != null)
            {
                if (IsLoaded == true)
                {
                    if (this.rcCountry.SelectedValue != null)
                    {
                        if (((GenericViewModel<VetModel>)this.DataContext).CurrentModel.Entity != null)
                        {
                            ((GenericViewModel<VetModel>)this.DataContext).CurrentModel.Entity.CountryId = Guid.Parse(((dynamic)rcCountry.SelectedItem).CountryId);

                            dynamic stateId = this.rcCountry.SelectedItem;
                            this.rcState.ItemsSource = Enumerable.Cast<dynamic>((IEnumerable)stateId.PatientPatientStates).ToList();
                            if (rcCountry.SelectedItem != null)
                            {
                                if (((dynamic)rcCountry.SelectedItem).CountryName == "Other")
                                {
                                    // "Other" switches to free-text country and state boxes and
                                    // moves focus to the country box. Both name fields on the
                                    // entity are cleared, so a name from an earlier country does
                                    // not carry over.
                                    txtOtherCountry.Visibility = Visibility.Visible;
                                    txtOtherCountry.Focus();
                                   
                                    ((GenericViewModel<VetModel>)this.DataContext).CurrentModel.Entity.OtherCountryName = null;
                                    ((GenericViewModel<VetModel>)this.DataContext).CurrentModel.Entity.CountryName = null;

                                    rcState.Visibility = Visibility.Collapsed;
                                    txtState.Visibility = Visibility.Visible;
                                }
                                else if (((dynamic)rcCountry.SelectedItem).CountryName == "United States")
                                {
                                    txtOtherCountry.Visibility = Visibility.Collapsed;
                                    txtOtherCountry.Text = "";
                                    ((GenericViewModel<VetModel>)this.DataContext).CurrentModel.Entity.OtherCountryName = null;
                                    ((GenericViewModel<VetModel>)this.DataContext).CurrentModel.Entity.CountryName = "United States";
                                    rcState.Visibility = Visibility.Visible;
                                    // For the United States the state source is replaced again,
                                    // this time from the entity's own Country.PatientPatientStates
                                    // rather than from the selected item. The Canada branch does
                                    // the same.
                                    rcState.ItemsSource = ((GenericViewModel<VetModel>)this.DataContext).CurrentModel.Entity.Country.PatientPatientStates;
                                    txtState.Visibility = Visibility.Collapsed;
                                    txtState.Text = "";
                                }
                                else if (((dynamic)rcCountry.SelectedItem).CountryName == "Canada")
                                {
                                    txtOtherCountry.Visibility = Visibility.Collapsed;
                                    txtOtherCountry.Text = "";
                                    ((GenericViewModel<VetModel>)this.DataContext).CurrentModel.Entity.OtherCountryName = null;
                                    ((GenericViewModel<VetModel>)this.DataContext).CurrentModel.Entity.CountryName = "Canada";
                                    rcState.Visibility = Visibility.Visible;
                                    rcState.ItemsSource = ((GenericViewModel<VetModel>)this.DataContext).CurrentModel.Entity.Country.PatientPatientStates;
                                    txtState.Visibility = Visibility.Collapsed;
                                    txtState.Text = "";
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// PreviewKeyDown runs before the combo handles the key, so Backspace clears the whole
        /// selection rather than editing the text. The later KeyUp then reaches rcb2_KeyUp with
        /// SelectedValue null, and that handler does nothing.
        /// </summary>
        private void rcbCountry_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Back)
            {
                rcCountry.ClearSelection();
            }
        }

        /// <summary>
        /// Only the entity's CountryId is checked, and rcCountry_SelectionChanged writes it only
        /// while a country is selected. The reset therefore runs only while no country has been
        /// chosen for the entity, so its id is still Guid.Empty.
        /// </summary>
        private void DropDownClosed(object sender, EventArgs e)
        {



            if (((GenericViewModel<VetModel>)this.DataContext).CurrentModel != null)
            {
                if (rcCountry != null)
                {
                    // If closing the drop-down leaves the vet with no country, the country and
                    // state are reset, the state box is disabled and the country list is set
                    // again, so the next drop-down still offers every country.
                    if (((GenericViewModel<VetModel>)this.DataContext).CurrentModel.Entity.CountryId == Guid.Empty)
                    {
                        rcCountry.ClearSelection();
                        rcState.ClearSelection();
                        txtState.Visibility = Visibility.Collapsed;
                        rcState.IsEnabled = false;
                        rcCountry.ItemsSource = ViewModelLocator.AddPatientAppointmentStatic.CountryList;
                    }
                }
            }
        }

        /// <summary>
        /// A checked box always shows the welcome-mail panel and enables SendMail, because both
        /// inner branches do the same thing. An unchecked box hides the panel only when SendMail is
        /// also unchecked. A null IsChecked matches neither branch.
        /// </summary>
        private void chkResetPassword_Click(object sender, RoutedEventArgs e)
        {
            if (chkResetPassword.IsChecked == true)
            {
                if (((GenericViewModel<VetModel>)this.DataContext).CurrentModel.Entity.IsPasswordReset == true)
                {
                    wrpSendWelcomeEmail.Visibility = Visibility.Visible;
                    SendMail.IsEnabled = true;
                }
                else
                {
                    wrpSendWelcomeEmail.Visibility = Visibility.Visible;
                    SendMail.IsEnabled = true;
                }
            }
            else if (chkResetPassword.IsChecked == false)
            {
                if (SendMail.IsChecked == false)
                {
                    wrpSendWelcomeEmail.Visibility = Visibility.Collapsed;
                    SendMail.IsEnabled = false;
                }
            }
        }

        private void SendMail_Click(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is GenericViewModel<VetModel>)
            {
                if (((GenericViewModel<VetModel>)this.DataContext).CurrentModel != null)
                {
                    if (((GenericViewModel<VetModel>)this.DataContext).CurrentModel.Entity != null)
                    {
                        // Convert.ToBoolean of a null bool? returns false, so an indeterminate
                        // SendMail is handled like an unchecked one. That path hides the panel and
                        // clears the entity's Password.
                        if (Convert.ToBoolean(SendMail.IsChecked) == false)
                        {

                            wrpSendWelcomeEmail.Visibility = Visibility.Collapsed;
                            SendMail.IsEnabled = false;
                            ((GenericViewModel<VetModel>)this.DataContext).CurrentModel.Entity.Password = null;
                        }
                        else
                        {
                            // LandingEmail is the address copied from the selected practice.
                            // Without it, the welcome mail cannot go out, so reset and panel state
                            // are rolled back and the handler returns early.
                            if (((GenericViewModel<VetModel>)this.DataContext).CurrentModel.Entity.LandingEmail == "" || ((GenericViewModel<VetModel>)this.DataContext).CurrentModel.Entity.LandingEmail == null)
                            {
                                GlobalCommonHelper.ShowErrorMessageBox("Email is required to send the welcome email.");
                                if (!txtReferringVetEmail.IsFocused) txtReferringVetEmail.Focus();
                                chkResetPassword.IsChecked = false;
                                ((GenericViewModel<VetModel>)this.DataContext).CurrentModel.Entity.IsPasswordReset = false;
                                wrpSendWelcomeEmail.Visibility = Visibility.Collapsed;
                                SendMail.IsEnabled = false;

                                return;
                            }
                            // A Guid.Empty result means this email has no landing id yet. Password
                            // reset is then forced on and locked. For an existing id, share-email
                            // is checked and reset is turned off but left editable.
                            var LandingID = GlobalCommonHelper.ReferringVetLandingIdGet(((GenericViewModel<VetModel>)this.DataContext).CurrentModel.Entity.LandingEmail);
                            if (LandingID == Guid.Empty)
                            {
                                chkResetPassword.IsChecked = true;
                                ((GenericViewModel<VetModel>)this.DataContext).CurrentModel.Entity.IsPasswordReset = true;
                                chkResetPassword.IsEnabled = false;
                                lblPassword.Visibility = Visibility.Collapsed;
                            }
                            else
                            {
                                chkshareEmail.IsChecked = true;
                                chkResetPassword.IsChecked = false;
                                ((GenericViewModel<VetModel>)this.DataContext).CurrentModel.Entity.IsPasswordReset = false;
                                chkResetPassword.IsEnabled = true;
                                lblPassword.Visibility = Visibility.Collapsed;
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sharing the email and resetting the password exclude each other. Checking share turns
        /// IsPasswordReset off and disables the reset box, and unchecking share enables the reset
        /// box again. Share cannot stay checked without a LandingEmail.
        /// </summary>
        private void chkshareEmail_Click(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is GenericViewModel<VetModel>)
            {
                if (((GenericViewModel<VetModel>)this.DataContext).CurrentModel != null)
                {
                    if (((GenericViewModel<VetModel>)this.DataContext).CurrentModel.Entity != null)
                    {
                        if (Convert.ToBoolean(chkshareEmail.IsChecked) == true)
                        {
                            if (((GenericViewModel<VetModel>)this.DataContext).CurrentModel.Entity.LandingEmail == "" || ((GenericViewModel<VetModel>)this.DataContext).CurrentModel.Entity.LandingEmail == null)
                            {
                                GlobalCommonHelper.ShowErrorMessageBox("The selected contact has no primary email address.");
                                chkshareEmail.IsChecked = false;
                            }
                            else
                            {
                                ((GenericViewModel<VetModel>)this.DataContext).CurrentModel.Entity.IsPasswordReset = false;
                                chkResetPassword.IsEnabled = false;
                            }
                        }
                        else
                        {
                            chkResetPassword.IsEnabled = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When the add-referring-vet window event fires, the owner-close subscription is removed.
        /// </summary>
        private void AddReferringVetCloseEvent(object sender, EventArgs e)
        {



            EVVETIA.Win.ViewModels.ViewModelLocator.AddOwnerStatic.AddOwnerCloseEvent -= AddReferringClinicCloseEvent;
        }

        /// <summary>
        /// The reload is queued at ApplicationIdle, so it runs after pending layout and binding
        /// work. Setting ItemsSource to null first makes the combo rebind even when the same list
        /// instance is assigned again. Items.Refresh then rebuilds the item view.
        /// </summary>
        private void AddReferringClinicCloseEvent(object sender, EventArgs e)
        {



            Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() =>
            {
                rcbPractice.ItemsSource = null;
                rcbPractice.ItemsSource = ViewModelLocator.AddReferringVetStatic.PracticeModel.CurrentModel.CompletedListWithPagination;
                rcbPractice.Items.Refresh();
            }));
        }

        private void chkNoemailaddress_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void chkNoemailaddress_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// This handler acts only when the element with keyboard focus has this control as its
        /// direct visual parent. The focused element is cast to UIElement for
        /// VisualTreeHelper.GetParent. SelectedValue is cast to string before Guid.Parse, so the
        /// popup country combo's values must be strings.
        /// </summary>
        private void rcbPopupCountry_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            if (this.rcbPopupCountry.ItemsSource != null)
            {



                if (Keyboard.FocusedElement != null)
                {
                    if (VisualTreeHelper.GetParent((UIElement)Keyboard.FocusedElement) != null)
                    {
                        if (VisualTreeHelper.GetParent((UIElement)Keyboard.FocusedElement) is EVVETIA.Win.Views.Partial.ReferringVet._AddReferringVet)
                        {

                            if (this.rcbPopupCountry.SelectedValue != null)
                            {
                                // Each accepted change starts a new practice entity that holds
                                // only the new country id and the popup's practice name. Earlier
                                // entries in practiceeModel are dropped.
                                practiceeModel.CurrentModel.Entity = new ReferringVetPracticeModel();                               
                                practiceeModel.CurrentModel.Entity.Country = new Objects.Models.Directory.CountryModel();
                                practiceeModel.CurrentModel.Entity.Country.CountryId = Guid.Parse((string)rcbPopupCountry.SelectedValue);
                                practiceeModel.CurrentModel.Entity.PracticeName = txtPopupPractice.Text;
                                dynamic stateId = this.rcbPopupCountry.SelectedItem;
                                // The popup state list first comes from the selected item's
                                // PatientPatientStates. The United States and Canada branches then
                                // replace it with the new entity's Country.PatientPatientStates.
                                this.rcbPopupState.ItemsSource = Enumerable.Cast<dynamic>((IEnumerable)stateId.PatientPatientStates).ToList();
                                if (rcbPopupCountry.SelectedItem != null)
                                {
                                    
                                    if (((dynamic)rcbPopupCountry.SelectedItem).CountryName == "Other")
                                    {
                                        txtPopupOtherCountry.Visibility = Visibility.Visible;
                                        txtPopupOtherCountry.Focus();
                                        practiceeModel.CurrentModel.Entity.State = null;
                                        practiceeModel.CurrentModel.Entity.OtherCountryName = null;
                                        rcbPopupState.Visibility = Visibility.Collapsed;
                                        txtPopupState.Visibility = Visibility.Visible;
                                    }
                                    else if (((dynamic)rcbPopupCountry.SelectedItem).CountryName == "United States")
                                    {
                                        txtPopupOtherCountry.Visibility = Visibility.Collapsed;
                                        txtPopupOtherCountry.Text = "";
                                        practiceeModel.CurrentModel.Entity.State = null;
                                        practiceeModel.CurrentModel.Entity.OtherCountryName = null;
                                        rcbPopupState.Visibility = Visibility.Visible;
                                        rcbPopupState.ItemsSource = practiceeModel.CurrentModel.Entity.Country.PatientPatientStates;
                                        txtPopupState.Visibility = Visibility.Collapsed;
                                        txtPopupState.Text = "";
                                    }
                                    else if (((dynamic)rcbPopupCountry.SelectedItem).CountryName == "Canada")
                                    {
                                        txtPopupOtherCountry.Visibility = Visibility.Collapsed;
                                        txtPopupOtherCountry.Text = "";
                                        txtPopupState.Visibility = Visibility.Collapsed;
                                        txtPopupState.Text = "";
                                        practiceeModel.CurrentModel.Entity.State = null;
                                        practiceeModel.CurrentModel.Entity.OtherCountryName = null;
                                        rcbPopupState.Visibility = Visibility.Visible;
                                        rcbPopupState.ItemsSource = practiceeModel.CurrentModel.Entity.Country.PatientPatientStates;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The query keeps the popup practices whose id differs from PracticeIdd. Traced with ids
        /// A, B and C and PracticeIdd B: the result is A and C. The query is deferred, so Count and
        /// the later enumeration each read PopupPracticeEmaillist again.
        /// </summary>
        private void FollowPracticeList(Guid PracticeIdd)
        {
            var PatientList = from pl in PopupPracticeEmaillist
                              where pl.ReferringVetPracticeId != PracticeIdd
                              select pl;

            if (PatientList.Count() > 0)
            {

                // AddRange is called through dynamic, so a source type without a matching AddRange
                // throws at runtime. The catch then clears the source through IList and adds the
                // filtered practices one at a time. AddRange appends to the existing items, while
                // the fallback replaces them.
                try
                {
                    ((dynamic)rcbPractice.ItemsSource).AddRange(PatientList);
                }
                catch (Exception)
                {
                    IList pList = ((dynamic)rcbPractice.ItemsSource);
                    pList.Clear();

                    foreach (var item in PatientList)
                        pList.Add(item);



                }
            }
            else
            {
                // With no practices left after filtering, the combo's source is emptied. The IList
                // cast in the catch repeats the Clear when the dynamic call throws.
                try
                {
                    ((dynamic)rcbPractice.ItemsSource).Clear();
                }
                catch (System.Exception)
                {
                    IList pList = ((dynamic)rcbPractice.ItemsSource);
                    pList.Clear();
                }
            }

        }

        private void rcbbPracticeEmail_SelectionChanges(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// SplitScreenName is set to "P" even when the control is not loaded. The practice list is
        /// reloaded only for a loaded control, immediately rather than through the dispatcher. The
        /// null-then-assign order forces the rebind, as in AddReferringClinicCloseEvent.
        /// </summary>
        private void CloseReferringVetPopupEvent(object sender, Telerik.Windows.Controls.WindowClosedEventArgs e)
        {
            ((GenericViewModel<VetModel>)this.DataContext).EntityVisibilityControler.SplitScreenName = "P";
            if (this.IsLoaded == true)
            {
                rcbPractice.ItemsSource = null;
                rcbPractice.ItemsSource = ViewModelLocator.AddReferringVetStatic.PracticeModel.CurrentModel.CompletedListWithPagination;
                rcbPractice.Items.Refresh();
            }
        }
    }
}
