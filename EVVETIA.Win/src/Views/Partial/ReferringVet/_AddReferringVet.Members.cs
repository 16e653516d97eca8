using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models;
using System;
using System.Windows;

namespace EVVETIA.Win.Views.Partial.ReferringVet
{
    /// <summary>
    /// Members of the add/edit referring vet screen that its pieces call but none of them holds,
    /// written for the build after the owner screen's (_AddOwner) own versions.
    /// </summary>
    public partial class _AddReferringVet
    {
        /// <summary>
        /// Loads the states of the country into rcState (one web call each time); no country
        /// loads the states of country 0, i.e. none.
        /// </summary>
        private void FillState(int? pCountryID)
        {
            dynamic stateRequest = new System.Dynamic.ExpandoObject();
            stateRequest.countryId = pCountryID ?? 0;
            ListCommonIdModel lstState = APIHelper<ListCommonIdModel>.GetJsonAsync(ServiceRouteData.App.Common.Master.GET_MASTERSTATE_BY_COUNTRY_DDL, SourceIdenfifier.ReferringVet, stateRequest);
            rcState.ItemsSource = lstState;
        }

        /// <summary>
        /// Shows the state list for countries 1 and 2 (those with states), and the free-text state
        /// (plus, for country 3, "Other", the free-text country) for any other; the free-text
        /// fields are cleared then, so callers set a stored country or state afterwards.
        /// </summary>
        private void FillStatedropdownAccCountryineditMode()
        {
            int countryId = Convert.ToInt32(rcCountry.SelectedValue);
            if (countryId != 1 && countryId != 2)
            {
                if (countryId == 3)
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
        /// Empties the practice's contact details (address, city, postal code and state) when the
        /// user switches between picking a practice and typing a new one, so the details of the
        /// practice left behind are not kept; the country stays as chosen.
        /// </summary>
        private void RefreshContactDetails()
        {
            txtAddress.Text = string.Empty;
            txtCity.Text = string.Empty;
            txtPostalCode.Text = string.Empty;
            txtState.Text = string.Empty;
            rcState.SelectedIndex = -1;
        }
    }
}
