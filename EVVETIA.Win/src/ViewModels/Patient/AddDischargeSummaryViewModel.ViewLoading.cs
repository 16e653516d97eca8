/*
 * Handles the discharge-summary form's load and unload, and fills its client and patient choices.
 * ClientList builds a filter from the current user's role and "_CaseSummary" permission, then asks
 * the service for clients that have patients. UpdatePatientListByClientID refills PatientList for
 * a chosen client and marks the form as changed. ViewLoaded hides the top menu, shows the form
 * data, resets shared flags and reports the open record with the Unlock compose type. ViewUnLoaded
 * restores the menu, reports the current user for the record and detaches the View. The
 * "IsSaveChanged" and "IsRTFEditorEventChanged" flags live in Application.Current.Properties, so
 * they are shared application-wide.
 */
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Common;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows;

namespace EVVETIA.Win.ViewModels.Patient
{
    public partial class AddDischargeSummaryViewModel : SummaryFormViewModel, System.ComponentModel.IDataErrorInfo
    {
        private ListCommonModel ClientList()
        {
            //Get User Permission
            dynamic criteria = new ExpandoObject();
            // Every id starts as Guid.Empty and is replaced only when the role matches and
            // IsAllRole accepts the "_CaseSummary" permission; the role checks use equality, so at
            // most one id is set.
            criteria.clientId = Guid.Empty;
            criteria.refVetId = Guid.Empty;
            criteria.defVetId = Guid.Empty;
            if (currentUser.CurrentUser.RoleBitValue == (int)ApplicationRoleType.Client)
            {
                // Find returns null when the user has no "_CaseSummary" entry, and that null is
                // passed straight to IsAllRole.
                var perClient = currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_CaseSummary");
                if (IsAllRole(perClient))
                    criteria.clientId = currentUser.CurrentUser.ClientID;
            }
            if (currentUser.CurrentUser.RoleBitValue == (int)ApplicationRoleType.VatUser)
            {
                var perRefVet = currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_CaseSummary");
                if (IsAllRole(perRefVet))
                    criteria.refVetId = currentUser.CurrentUser.RefVatId;
            }
            if (currentUser.CurrentUser.RoleBitValue == (int)ApplicationRoleType.Vat)
            {
                var perDefVet = currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_CaseSummary");
                if (IsAllRole(perDefVet))
                    criteria.defVetId = currentUser.CurrentUser.RefVatId;
            }

            // The criteria object is sent as the request data along with the source identifier,
            // and the service's answer is returned as is.
            return APIHelper<ListCommonModel>.GetJsonAsync(ServiceRouteData.App.Client.GET_CLIENT_HAS_PATIENTS_DDL, SourceIdenfifier.EVVETIAWin, criteria);
        }
        private void UpdatePatientListByClientID(Guid clientID)
        {
            if (EVVETIA.Win.ViewModels.Common.AppNetworkListUser.IsInternetAvailable())
            {
                var vw = (EVVETIA.Win.Views.Partial.Patient._AddDischargeSummary)View;
                List<CommonModel> lstPatients = new List<CommonModel>();
                // The lookup may return null, which is replaced by an empty list below so the
                // count check and binding always get a list.
                lstPatients = EVVETIA.Win.ViewModels.Common.CommonResource.GetAllPatientsHasClient(clientID, lstPatients, "_CaseSummary", Guid.Empty);
                if (lstPatients != null)
                {
                    lstPatients = lstPatients.OrderBy(p => p.PatientName).ToList();
                }
                else
                {
                    lstPatients = new List<CommonModel>();
                }
                // With two or more patients the combo text is cleared so the user must choose;
                // with one patient, index 0 selects it automatically.
                if (lstPatients.Count > 1)
                {
                    vw.rcbPatient.Text = null;
                    PatientList = lstPatients;
                    this.OnPropertyChanged("PatientList");
                }
                else
                {
                    PatientList = lstPatients;
                    this.OnPropertyChanged("PatientList");
                    vw.rcbPatient.SelectedIndex = 0;
                }
                // Application properties reject a duplicate key on Add, so the old value is
                // removed first; Remove does nothing when the key is absent.
                Application.Current.Properties.Remove("IsSaveChanged");
                Application.Current.Properties.Add("IsSaveChanged", true);
            }
            else
            {
                EVVETIA.Win.ViewModels.Common.CommonResource.NoInternetConnection();
            }
        }
        private void ViewLoaded()
        {
            if (View != null)
            {
                //Entry for Record Handling
                AppHelper.SetVisibilityOfTopMenu(false);
                EVVETIA.Win.ViewModels.Common.CommonResource.UpdateClientAndPatientSearchData();
                // Saved form data takes priority; EditedNote supplies the content only when
                // GetFormData returns null.
                View.Display(AppHelper.GetFormData() ?? EditedNote());

                Application.Current.Properties.Remove("IsSaveChanged");
                Application.Current.Properties.Add("IsSaveChanged", false);

                Application.Current.Properties.Remove("IsRTFEditorEventChanged");
                Application.Current.Properties.Add("IsRTFEditorEventChanged", true);

                var vw = (EVVETIA.Win.Views.Partial.Patient._AddDischargeSummary)View;
                // Empty ID text means a new summary and skips the report below; non-empty text
                // that isn't a GUID makes the Guid constructor throw.
                Guid dischargeSummaryId = String.IsNullOrEmpty(vw.txtID.Text) ? Guid.Empty : new Guid(vw.txtID.Text);
                int composeType = (int)EVVETIA.Win.Views.Partial.ReferenceToVeterinary._ComposeType.Unlock;
                if (dischargeSummaryId != Guid.Empty)
                {
                    EVVETIA.Win.ViewModels.Common.CommonResource.SaveRecordModifiedUserDetails(dischargeSummaryId, composeType, Guid.Empty, "ViewLoaded");
                }
                // The template row takes the remaining space only when template titles exist,
                // otherwise it collapses to zero height.
                if (lstTemplatesTitle != null && lstTemplatesTitle.Count > 0)
                {
                    vw.row5.Height = new GridLength(1, GridUnitType.Star);
                }
                else
                {
                    vw.row5.Height = new GridLength(0);
                }
            }
        }
        private void ViewUnLoaded()
        {
            // The flag is reset even when no View is attached.
            Application.Current.Properties.Remove("IsSaveChanged");
            Application.Current.Properties.Add("IsSaveChanged", false);

            if (View != null)
            {
                // Offline, only the message is shown: the top menu stays hidden and no unlock is
                // reported, though View is still cleared below.
                if (!EVVETIA.Win.ViewModels.Common.AppNetworkListUser.IsInternetAvailable())
                {
                    EVVETIA.Win.ViewModels.Common.CommonResource.NoInternetConnection();
                }
                else
                {
                    //Entry for Record Handling
                    AppHelper.SetVisibilityOfTopMenu(true);
                    var vw = (EVVETIA.Win.Views.Partial.Patient._AddDischargeSummary)View;
                    // The report here depends on a logged-in user id, not on the record id, so it
                    // can be sent with Guid.Empty as the summary id.
                    Guid currentUserID = Application.Current.Properties["UserDetailsID"] == null ? Guid.Empty : new Guid(Application.Current.Properties["UserDetailsID"].ToString());
                    Guid dischargeSummaryId = String.IsNullOrEmpty(vw.txtID.Text) ? Guid.Empty : new Guid(vw.txtID.Text);
                    int composeType = (int)EVVETIA.Win.Views.Partial.ReferenceToVeterinary._ComposeType.Unlock;
                    if (currentUserID != Guid.Empty)
                    {
                        EVVETIA.Win.ViewModels.Common.CommonResource.SaveRecordModifiedUserDetails(dischargeSummaryId, composeType, currentUserID, "ViewUnLoaded");
                    }
                }
                // Clearing View makes a repeated unload skip all view work.
                View = null;
            }
        }
    }
}
