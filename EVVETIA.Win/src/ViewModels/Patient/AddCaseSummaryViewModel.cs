/*
 * Supports the case summary screen. ClientList builds a filter whose client, referring-vet or
 * default-vet ID comes from the signed-in user's role and "_CaseSummary" permission, then fetches
 * the client drop-down data. UpdatePatientListByClientID refills the patient list for a chosen
 * client. ViewLoaded and ViewUnLoaded set up and tear down the screen. These steps share the
 * "IsSaveChanged" flag in Application.Current.Properties: load and unload reset it to false, and a
 * patient reload sets it to true.
 */
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.Views.Partial.Patient;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace EVVETIA.Win.ViewModels.Patient
{
    public partial class AddCaseSummaryViewModel : SummaryFormViewModel, IDataErrorInfo
    {
        private ListCommonModel ClientList() {
            // All three IDs start as Guid.Empty and stay that way unless a role check below
            // matches and the screen permission passes.
            dynamic model = new System.Dynamic.ExpandoObject();
            model.clientId = Guid.Empty;
            model.refVetId = Guid.Empty;
            model.defVetId = Guid.Empty;
            // The role checks compare for equality rather than testing bits, so a combined value
            // such as 48 (32 plus 16) matches none of them.
            if (currentUser.CurrentUser.RoleBitValue == 32)
            {
                ScreenRolePermissionModel screenPermissions = currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_CaseSummary");
                if (IsAllRole(screenPermissions))
                {
                    model.clientId = currentUser.CurrentUser.ClientID;
                }
            }
            if (currentUser.CurrentUser.RoleBitValue == 16)
            {
                ScreenRolePermissionModel screenPermissions = currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_CaseSummary");
                if (IsAllRole(screenPermissions))
                {
                    model.refVetId = currentUser.CurrentUser.RefVatId;
                }
            }
            if (currentUser.CurrentUser.RoleBitValue == 4)
            {
                ScreenRolePermissionModel screenPermissions = currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_CaseSummary");
                if (IsAllRole(screenPermissions))
                {
                    // The default-vet ID is filled from RefVatId, the same property used for role
                    // 16.
                    model.defVetId = currentUser.CurrentUser.RefVatId;
                }
            }
            var result = APIHelper<ListCommonModel>.GetJsonAsync(ServiceRouteData.App.Client.GET_CLIENT_HAS_PATIENTS_DDL, SourceIdenfifier.Caseload, model);
            return result;
        }
        private void UpdatePatientListByClientID(Guid clientID)
        {
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }
            _AddCaseSummary form = (_AddCaseSummary)View;
            List<CommonModel> result = new List<CommonModel>();
            // The null-coalescing turns a null lookup into an empty list, so Count can be read
            // below.
            result = CommonResource.GetAllPatientsHasClient(clientID, result, "_CaseSummary", Guid.Empty) ?? new List<CommonModel>();
            if (result != null)
            {
                result = result.OrderBy(p => p.PatientName).ToList();
            }
            // With two or more patients the combo text is cleared so the user must pick one; with
            // one patient, SelectedIndex 0 selects it automatically.
            if (result.Count > 1) {
                form.rcbPatient.Text = null;
                PatientList = result;
                OnPropertyChanged(nameof(PatientList));
            }
            else
            {
                PatientList = result;
                OnPropertyChanged(nameof(PatientList));
                form.rcbPatient.SelectedIndex = 0;
            }
            // Application properties reject a duplicate key on Add, so the old entry is removed
            // first; the same pattern is used for every flag here.
            Application.Current.Properties.Remove("IsSaveChanged");
            Application.Current.Properties.Add("IsSaveChanged", true);
        }
        private void ViewLoaded()
        {
            if (View != null)
            {
                AppHelper.SetVisibilityOfTopMenu(false);
                CommonResource.UpdateClientAndPatientSearchData();
                // Form data from AppHelper takes precedence, and EditedNote is used only when that
                // returns null.
                View.Display(AppHelper.GetFormData() ?? EditedNote());
                Application.Current.Properties.Remove("IsSaveChanged");
                Application.Current.Properties.Add("IsSaveChanged", false);
                Application.Current.Properties.Remove("IsRTFEditorEventChanged");
                Application.Current.Properties.Add("IsRTFEditorEventChanged", true);
                _AddCaseSummary form = (_AddCaseSummary)View;
                // An empty txtID yields Guid.Empty and skips the save below; any other text must
                // parse as a Guid.
                Guid detailID = string.IsNullOrEmpty(form.txtID.Text) ? Guid.Empty : new Guid(form.txtID.Text);
                int screnID = (int)ScreenNoteIDType.CaseSummary;
                if (detailID != Guid.Empty)
                {
                    CommonResource.SaveRecordModifiedUserDetails(detailID, screnID, Guid.Empty, "ViewLoaded");
                }
                // The template row takes the remaining space only when template titles exist, and
                // collapses to zero height otherwise.
                if (lstTemplatesTitle != null && lstTemplatesTitle.Count > 0)
                {
                    form.row5.Height = new GridLength(1.0, GridUnitType.Star);
                }
                else
                {
                    form.row5.Height = new GridLength(0);
                }
            }
        }
        private void ViewUnLoaded()
        {
            // This reset runs before the View check, so it happens even when the view is already
            // gone.
            Application.Current.Properties.Remove("IsSaveChanged");
            Application.Current.Properties.Add("IsSaveChanged", false);
            if (View != null)
            {
                // When offline, the top menu stays hidden and nothing is saved, but View is still
                // cleared below.
                if (!AppNetworkListUser.IsInternetAvailable())
                {
                    CommonResource.NoInternetConnection();
                }
                else
                {
                    AppHelper.SetVisibilityOfTopMenu(true);
                    _AddCaseSummary form = (_AddCaseSummary)View;
                    // Unlike ViewLoaded, saving here depends on the stored UserDetailsID rather
                    // than the record ID.
                    Guid id = Application.Current.Properties["UserDetailsID"] == null ? Guid.Empty : new Guid(Application.Current.Properties["UserDetailsID"].ToString());
                    Guid detailID = string.IsNullOrEmpty(form.txtID.Text) ? Guid.Empty : new Guid(form.txtID.Text);
                    int screnID = (int)ScreenNoteIDType.CaseSummary;
                    if (id != Guid.Empty)
                    {
                        CommonResource.SaveRecordModifiedUserDetails(detailID, screnID, id, "ViewUnLoaded");
                    }
                }
                // Clearing View makes a repeated unload skip this whole block.
                View = null;          
            }
        }
    }
}
