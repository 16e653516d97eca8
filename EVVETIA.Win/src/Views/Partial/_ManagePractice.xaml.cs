/*
 * Edits a practice record. The constructor binds an AddManagePracticeViewModel, hands it this
 * control as its view, and runs its LoadedCommand once the control loads. The view model pushes a
 * record back through Display, which fills the form or blanks it. Choosing a country switches
 * between the state dropdown and the free-text state and other-country boxes, then reloads the
 * state list for that country.
 */
using EVVETIA.Win.ViewModels;
using EVVETIA.Win.ViewModels.Common;
using System.Windows;
using System.Windows.Controls;

namespace EVVETIA.Win.Views.Partial
{
    /// <summary>
    /// Interaction logic for _ManagePractice.xaml
    /// </summary>
    public partial class _ManagePractice : UserControl, EVVETIA.Win.ViewModels.Base.Interface.IGenericView
    {
        public _ManagePractice()
        {
            InitializeComponent();
            this.DataContext = new AddManagePracticeViewModel();
            (this.DataContext as AddManagePracticeViewModel).View = this;
            Loaded += (s, e) => (DataContext as AddManagePracticeViewModel).LoadedCommand.Execute(null);
        }

        private void rcCountry_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Without an internet connection the handler reports it and returns, leaving field
            // visibility, widths and the state list as they were.
            bool isConnect = AppNetworkListUser.IsInternetAvailable();
            if (!isConnect)
            {
                CommonResource.NoInternetConnection();
                return;
            }

            // Canada and the United States pick a state from the list; every other country types
            // it, and Others also gets a text box for the country name, narrowing the dropdown to
            // 70 wide.
            if (System.Convert.ToInt32(rcCountry.SelectedValue) == (int)CountryEnum.Canada
            || System.Convert.ToInt32(rcCountry.SelectedValue) == (int)CountryEnum.UnitedStates)
            {
                txtOtherCountry.Visibility = Visibility.Collapsed;
                txtState.Visibility = Visibility.Collapsed;
                rcState.Visibility = Visibility.Visible;
                rcCountry.Width = 250;
            }
            else
            {
                if (System.Convert.ToInt32(rcCountry.SelectedValue) == (int)CountryEnum.Others)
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
            // Runs even when the country has no state list; FillState then binds the country's
            // (empty) list.
            FillState(System.Convert.ToInt32(rcCountry.SelectedValue));
        }

        private void FillState(int pCountryID)
        {
            // The list comes from CommonResource for the given country ID and replaces the
            // dropdown's items.
            EVVETIA.Objects.Models.ListCommonIdModel cColl = CommonResource.FillState(pCountryID);
            rcState.ItemsSource = cColl;
        }
        #region IGenericView Members

        public void ShowMessage(string message)
        {
        }



        /// <summary>
        /// Any object other than a ManagePractice clears the text boxes but leaves the country and
        /// state selections untouched.
        /// </summary>
        public void Display(object context)
        {
            if (context is EVVETIA.Win.Models.ManagePractice)
            {
                EVVETIA.Win.Models.ManagePractice oParent = context as EVVETIA.Win.Models.ManagePractice;
                // The state list is loaded before the state is selected so the saved StateID can
                // match an item in it; a missing CountryID loads the list for 0.
                FillState(oParent.CountryID.GetValueOrDefault());
                txtID.Text = oParent.ID.ToString();
                txtContactID.Text = oParent.ContactID.ToString();
                txtPracticeName.Text = oParent.Name;
                txtType.Text = oParent.Type;
                txtAddress.Text = oParent.Address;
                // If this changes the selection, the country handler may run and clear the
                // other-country and state text, so those texts are set only after it.
                rcCountry.SelectedValue = oParent.CountryID;
                txtOtherCountry.Text = oParent.Country;
                rcState.SelectedValue = oParent.StateID;
                txtState.Text = oParent.State;
                txtPostalCode.Text = oParent.PostalCode;
                txtEmail.Text = oParent.EmailAddress;
                txtPhone.Text = oParent.PrimaryPhoneNumber;
            }
            else
            {
                txtPracticeName.Text = string.Empty;
                txtType.Text = string.Empty;
                txtID.Text = string.Empty;
                txtContactID.Text = string.Empty;
                txtAddress.Text = string.Empty;                
                txtOtherCountry.Text = string.Empty;                
                txtState.Text = string.Empty;
                txtPostalCode.Text = string.Empty;
                txtEmail.Text = string.Empty;
                txtPostalCode.Text = string.Empty;
                txtPhone.Text = string.Empty;
            }
        }

        #endregion
    }
}
