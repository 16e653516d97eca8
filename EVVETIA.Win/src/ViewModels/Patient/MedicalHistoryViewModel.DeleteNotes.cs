/*
 * Deletes one medical-history note for the patient row passed in. It builds a dynamic request
 * payload from that row and from the signed-in user's role, checks locally that the user may act
 * on the patient, and asks the user to confirm. It then calls the delete-note service and acts on
 * the status text it returns. On success the history list is reloaded and assigned to both the
 * full and the search lists.
 */
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Proxies;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.Views.Partial;
using System;
using System.Windows.Input;

namespace EVVETIA.Win.ViewModels.Patient
{
    public partial class MedicalHistoryViewModel : GenericFormViewModel, IGenericView
    {
        #region Delete Notes
        private void DeleteNotes(EVVETIA.Win.Models.Patient context)
        {
            if (context == null)
                return;
            // The payload is an ExpandoObject, so the property names set below become the field
            // names the service receives.
            dynamic data = new System.Dynamic.ExpandoObject();
            data.noteId = context.RecordID;
            data.modifiedBy = currentUser.CurrentUser.ID;
            data.patientId = context.ID;
            // Each scoping id is filled only for its matching role value and is sent as Guid.Empty
            // otherwise, so at most one of clientId, refVatId and pracVatId carries a real id.
            if (currentUser.CurrentUser.RoleBitValue == 32)
                data.clientId = currentUser.CurrentUser.ClientID;
            else
                data.clientId = Guid.Empty;
            if (currentUser.CurrentUser.RoleBitValue == 16)
                data.refVatId = currentUser.CurrentUser.RefVatId;
            else
                data.refVatId = Guid.Empty;
            if (currentUser.CurrentUser.RoleBitValue == 4)
                data.pracVatId = currentUser.CurrentUser.RefVatId;
            else
                data.pracVatId = Guid.Empty;
            data.isAdmin = false;
            // Any role value other than 32, 16 or 4 is sent with isAdmin set to true.
            if (currentUser.CurrentUser.RoleBitValue != 32 && currentUser.CurrentUser.RoleBitValue != 16 && currentUser.CurrentUser.RoleBitValue != 4)
                data.isAdmin = true;
            if (context != null)
            {
                // This check runs before the confirmation prompt, so a refused patient never
                // reaches the service.
                var validPatient = CommonResource.IsValidPatients(context.ID);
                if (validPatient == false)
                {
                    frmAllertConfirmFor_OK neAllertOK = new frmAllertConfirmFor_OK("EVVETIA Notice", "does not have permission to delete the Consultation for this Patient.", false);
                    neAllertOK.ShowDialog();
                    return;
                }

                if (ConfirmDelete("record", true))
                {
                    // The wait cursor covers the blocking service call, and RemoveCursor below
                    // resets the cursor whether or not the user confirmed.
                    Mouse.OverrideCursor = Cursors.Wait;
                    var response = EVVETIA.Objects.Helpers.APIHelper<ResponseProxy>.GetJsonAsync(ServiceRouteData.App.Notes.DELETE_NOTE, SourceIdenfifier.Narrative, data);
                    ResponseProxyStatus status;
                    // The status arrives as text. If it does not parse, status keeps its default
                    // enum value and the switch handles that value.
                    Enum.TryParse((string)response.Message, out status);
                    switch (status)
                    {
                        // Invalid, Error and Exception share one generic retry message. Any status
                        // not listed falls to default and shows nothing.
                        case ResponseProxyStatus.Invalid:
                        case ResponseProxyStatus.Error:
                        case ResponseProxyStatus.Exception:
                            AlertConfirm("An error occurred while processing your request. Please try again.", "", false);
                            break;

                        case ResponseProxyStatus.DoNotHavePermission:
                            AlertConfirm("does not have permission to delete the consultation of a non-associated Patient.", "", false);
                            break;

                        case ResponseProxyStatus.Success:
                            listPatientHistory = listPatient();
                            this.listSearchPatientHistory = listPatientHistory;
                            OnPropertyChanged("listPatientHistory");
                            break;

                        default:
                            break;
                    }
                }

                CommonResource.RemoveCursor();
            }
        }
        #endregion
    }
}
