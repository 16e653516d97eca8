/*
 * Handles leaving the discharge summary form and loading case summary notes into grid rows.
 * CancelView shows a loader and does all of its work in DoGenericWork's UI callback. It checks
 * connectivity, asks for confirmation when the shared "IsSaveChanged" flag in
 * Application.Current.Properties is set, and then navigates based on "SearchPatientID".
 * listCaseSummaryView builds a dynamic query from the current user's IDs, role and "_CaseSummary"
 * permission, and calls the notes search route. It maps each returned note to an Animal row and
 * sets TotalCount and ShowandHide when notes come back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using EVVETIA.Objects.Constants;
using System.Windows.Documents;
using System.Windows.Documents.Serialization;
using EVVETIA.Objects.Helpers;
using EVVETIA.Win.Helpers;
using System.Windows.Controls;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Objects.Models.Patient;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Controls;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Win.Views.Partial.Patient;
using System.Linq;
using System.Dynamic;
using Newtonsoft.Json;
using System.Security.Policy;

namespace EVVETIA.Win.ViewModels.Patient
{
    public partial class AddDischargeSummaryViewModel : SummaryFormViewModel, IDataErrorInfo
    {
        private static int pRowindex = -1;

        #region Private Methods
        private void CancelView()
        {
            // A null View gives a null view here, which the later null checks cover; a View of any
            // other type throws InvalidCastException.
            var view = (_AddDischargeSummary)View;

            #region View Actions
            ShowChildFormLoader();

            // The background step is empty, so every check and navigation below runs in the UI
            // callback, with OnError passed as the exception callback.
            DoGenericWork(
            //Background Work
            () =>
            {
            },
            //UI Refresh Work
            () =>
            {
                // With no connection the form stays open: the loader is hidden, a message is
                // shown, and no navigation or flag change happens.
                if (!AppNetworkListUser.IsInternetAvailable())
                {
                    HideChildFormLoader();
                    CommonResource.NoInternetConnection();
                }
                else if (Convert.ToBoolean(Application.Current.Properties["IsSaveChanged"]))
                {

                    // Navigation and the flag reset happen only when ConfirmSaveChanged returns
                    // true; otherwise the cursor override is cleared and the user stays on the
                    // form.
                    if (ConfirmSaveChanged(string.Empty, true))
                    {
                        if (view != null)
                        {
                            // Disabling Cancel keeps it from being pressed again while the next
                            // view loads.
                            view.btnCancel.IsEnabled = false;
                            view.btnCancel.IsDefault = true;
                        }
                        // A missing "SearchPatientID" counts as Guid.Empty and loads the discharge
                        // summary list; a stored patient GUID loads medical history instead. A
                        // value that is not a GUID string makes new Guid throw FormatException.
                        if ((Application.Current.Properties["SearchPatientID"] == null ? Guid.Empty : new Guid(Application.Current.Properties["SearchPatientID"].ToString())) == Guid.Empty)
                        {
                            Application.Current.Properties.Remove("QuickViewSearchDetail");
                            AppHelper.LoadView(new DischargeSummaryViewModel());
                        }
                        else
                        {
                            AppHelper.LoadView(new MedicalHistoryViewModel());
                        }
                        // Properties.Add throws ArgumentException on an existing key, so the key
                        // is removed first and then stored as false.
                        Application.Current.Properties.Remove("IsSaveChanged");
                        Application.Current.Properties.Add("IsSaveChanged", false);
                    }
                    else
                    {
                        Mouse.OverrideCursor = null;
                    }
                }
                else
                {
                    // With no pending changes the same navigation runs without asking for
                    // confirmation.
                    if (view != null)
                    {
                        view.btnCancel.IsEnabled = false;
                        view.btnCancel.IsDefault = true;
                    }

                    if ((Application.Current.Properties["SearchPatientID"] == null ? Guid.Empty : new Guid(Application.Current.Properties["SearchPatientID"].ToString())) == Guid.Empty)
                    {
                        Application.Current.Properties.Remove("QuickViewSearchDetail");
                        AppHelper.LoadView(new DischargeSummaryViewModel());
                    }
                    else
                    {
                        AppHelper.LoadView(new MedicalHistoryViewModel());
                    }
                }
                // This also runs after the no-internet branch, so the loader is hidden twice
                // there.
                HideChildFormLoader();

            },
            //Exception Call Back
            OnError
            );
            #endregion
        }
        /// <summary>
        /// Returns an empty list when the search returns null or no notes, and leaves TotalCount
        /// and ShowandHide unchanged in that case.
        /// </summary>
        private List<EVVETIA.Win.Models.Animal> listCaseSummaryView()
        {
            List<NotesModel> listNotes = new List<NotesModel>();
            List<EVVETIA.Win.Models.Animal> list = new List<EVVETIA.Win.Models.Animal>();
            dynamic param = new ExpandoObject();
            param.noteType = NoteType.CaseSummaryVeterinarian;
            // clientId is sent only for an Owner whose "_CaseSummary" permission passes IsAllRole.
            // For example, an Owner with a ClientID that fails IsAllRole still sends Guid.Empty.
            if (currentUser.CurrentUser.ClientID != Guid.Empty)
            {
                var permission = currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_CaseSummary");
                if (IsAllRole(permission) && currentUser.CurrentUser.RoleBitValue == (int)RoleMapping.Owner)
                {
                    param.clientId = currentUser.CurrentUser.ClientID;
                }
                else
                {
                    param.clientId = Guid.Empty;
                }
            }
            else
            {
                param.clientId = Guid.Empty;
            }
            param.patientId = Guid.Empty;
            // pracVetId and refVatId both come from RefVatId but depend on different roles:
            // Veterinarian for pracVetId and VetPracticeOwner for refVatId.
            if (currentUser.CurrentUser.RefVatId != Guid.Empty)
            {
                var permission = currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_CaseSummary");
                if (IsAllRole(permission) && currentUser.CurrentUser.RoleBitValue == (int)RoleMapping.Veterinarian)
                {
                    param.pracVetId = currentUser.CurrentUser.RefVatId;
                }
                else
                {
                    param.pracVetId = Guid.Empty;
                }
            }
            else
            {
                param.pracVetId = Guid.Empty;
            }
            if (currentUser.CurrentUser.RefVatId != Guid.Empty)
            {
                var permission = currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == "_CaseSummary");
                if (IsAllRole(permission) && currentUser.CurrentUser.RoleBitValue == (int)RoleMapping.VetPracticeOwner)
                {
                    param.refVatId = currentUser.CurrentUser.RefVatId;
                }
                else
                {
                    param.refVatId = Guid.Empty;
                }
            }
            else
            {
                param.refVatId = Guid.Empty;
            }
            // No patient filter and empty search text, so only the role-based IDs and the note
            // type narrow the search.
            param.searchText = "";
            // Throws NullReferenceException if "LocalTimeZone" has not been stored in
            // Application.Current.Properties.
            listNotes = APIHelper<List<NotesModel>>.GetJsonAsync(ServiceRouteData.App.Notes.SEARCH_NOTES, SourceIdenfifier.Patient, param, Application.Current.Properties["LocalTimeZone"].ToString());
            if (listNotes != null && listNotes.Count > 0)
            {
                TotalCount = "";
                ShowandHide = true;
                EVVETIA.Win.Models.Animal obj;
                foreach (NotesModel item in listNotes)
                {
                    // Only Notes, Date and ID are copied from each note; other Animal fields keep
                    // their defaults.
                    obj = new EVVETIA.Win.Models.Animal();
                    obj.Notes = item.Notes;
                    obj.Date = Convert.ToDateTime(item.Date);
                    obj.ID = item.ID;
                    list.Add(obj);
                }
            }
            return list;
        }
        #endregion
    }
}
