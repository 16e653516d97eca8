/*
 * Backs the add/edit practice form. The constructor fills Countrylist from
 * CommonResource.BindAllCountry, falling back to an empty list when that returns null, and sets
 * Hospitallist to a new empty list. LoadedCommand passes the shared form data from AppHelper to
 * the view. Saving copies the _ManagePractice view's controls into a PracticeModel with a nested
 * ContactModel, posts it to the practice-save route and switches to a new ManagePracticeViewModel.
 * Cancelling makes the same switch without posting. Both commands show the child-form loader first
 * and run their work as the second delegate of DoGenericWork, with OnError passed alongside.
 */
using System;
using System.Windows;
using System.Windows.Input;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.User;
using EVVETIA.Win.Commands;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.Views.Partial;
using ResponseProxy = EVVETIA.Objects.Proxies.ResponseProxy;

namespace EVVETIA.Win.ViewModels
{
    public class AddManagePracticeViewModel : GenericFormViewModel
    {
        #region Declaration

        private DelegateCommand _loadedCommand;
        private DelegateCommand _CancelCommand;
        private DelegateCommand _saveAddManagePracticeCommand;
        /// <summary>
        /// Read once, when the instance is constructed, not on each save.
        /// </summary>
        private LogonModel currentUser = AppHelper.GetCurrentUser();
        public ListCommonIdModel Countrylist { get; private set; }
        public ListCommonModel  Hospitallist { get; private set; }

        #endregion


        public AddManagePracticeViewModel()
        {
            // The countries come from the server; the hospital list starts as a new, empty collection.
            Countrylist = BindCountry();
            Hospitallist = BindHospital();
        }

        #region Methods

        private void ViewLoaded()
        {
            // With no view attached the command does nothing.
            if (View != null)
                View.Display(AppHelper.GetFormData());
        }
        #endregion

        #region Commands
        private ListCommonIdModel BindCountry()
        {
            ListCommonIdModel _Countrylist;
            _Countrylist = CommonResource.BindAllCountry() ?? new ListCommonIdModel();
            return _Countrylist;
        }
        private ListCommonModel BindHospital()
        {
            ListCommonModel _HCFAItemType;
            _HCFAItemType = new ListCommonModel();
            return _HCFAItemType;
        }

        public DelegateCommand LoadedCommand
        {
            // Created on first read and reused, so every binding gets the same command instance.
            get { return _loadedCommand ?? (_loadedCommand = new DelegateCommand(ViewLoaded)); }
        }


        #endregion

        #region SaveAddManagePracticeCommand
        public System.Windows.Input.ICommand SaveAddManagePracticeCommand
        {
            get
            {
                if (_saveAddManagePracticeCommand == null)
                {
                    _saveAddManagePracticeCommand = new DelegateCommand(SaveAddManagePractice);
                }
                return _saveAddManagePracticeCommand;
            }
        }

        private void SaveAddManagePractice()
        {
            // The view reference is taken when the command runs. Every control read below casts it
            // to _ManagePractice, which throws InvalidCastException if a different view type is
            // attached.
            var view = View;
            ShowChildFormLoader();
            DoGenericWork(() =>
            {
            },
                          () =>
                          {
                              _ = FormData;

                              PracticeModel practiceModel = new PracticeModel();
                              // Empty text gives Guid.Empty. Any other text must be in a form new
                              // Guid accepts, or it throws FormatException before anything is
                              // posted. ContactID on the next line follows the same rule.
                              practiceModel.ID = string.IsNullOrEmpty(((_ManagePractice)view).txtID.Text) ? Guid.Empty : new Guid(((_ManagePractice)view).txtID.Text);
                              practiceModel.ContactID = string.IsNullOrEmpty(((_ManagePractice)view).txtContactID.Text) ? Guid.Empty : new Guid(((_ManagePractice)view).txtContactID.Text);
                              practiceModel.Name = ((_ManagePractice)view).txtPracticeName.Text;
                              practiceModel.Type = ((_ManagePractice)view).txtType.Text;

                              practiceModel.ContactDetails = new ContactModel();
                              practiceModel.ContactDetails.Address2 = string.Empty ;
                              practiceModel.ContactDetails.Address1 = ((_ManagePractice)view).txtAddress.Text;
                              // Convert.ToInt32 of a null SelectedValue yields 0, so an empty
                              // country or state selection is sent as 0; a non-numeric value
                              // throws.
                              practiceModel.ContactDetails.CountryID = Convert.ToInt32(((_ManagePractice)view).rcCountry.SelectedValue);
                              practiceModel.ContactDetails.StateID = Convert.ToInt32(((_ManagePractice)view).rcState.SelectedValue);
                              practiceModel.ContactDetails.OtherCountry = ((_ManagePractice)view).txtOtherCountry.Text;
                              practiceModel.ContactDetails.OtherState = ((_ManagePractice)view).txtState.Text;
                              practiceModel.ContactDetails.Zip = ((_ManagePractice)view).txtPostalCode.Text;
                              practiceModel.ContactDetails.PrimaryPhone = ((_ManagePractice)view).txtPhone.Text;
                              practiceModel.ContactDetails.AlternatePhone = string.Empty;
                              practiceModel.ContactDetails.Email = ((_ManagePractice)view).txtEmail.Text;
                              APIHelper<ResponseProxy>.PostJsonAsync(ServiceRouteData.Portal.Admin.Practice.SAVE_PRACTICE, practiceModel, SourceIdenfifier.WINFORM);
                              AppHelper.LoadView(new ManagePracticeViewModel());
                              // Reached only if every step above completes; if one throws, this
                              // hide call is skipped.
                              HideChildFormLoader();
                          }, OnError);

        }
        #endregion

        #region Command
        public DelegateCommand CancelCommand
        {
            get { return _CancelCommand ?? (_CancelCommand = new DelegateCommand(CancelManagePractice)); }
        }
        private void CancelManagePractice()
        {
            ShowChildFormLoader();
            DoGenericWork(() =>
            {
            },
                () =>
                {

                    // Returns to the practice list without posting anything, then hides the
                    // loader.
                    AppHelper.LoadView(new ManagePracticeViewModel());
                    
                    HideChildFormLoader();
                }, OnError);
        }
        #endregion
    }
}
