/*
 * Deletes a patient's dental chart after the user confirms. It builds a dynamic payload holding
 * the chart and patient ids, the current user, and fields scoped by the user's role, then sends it
 * to the delete-chart route. On OK it reloads the history list; on failure it shows an alert.
 */
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Proxies;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.Models;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Common;
using System;

namespace EVVETIA.Win.ViewModels.Patient
{
    public partial class MedicalHistoryViewModel : GenericFormViewModel, IGenericView
    {
        private void DeleteDentalChart(Models.Patient context)
        {
            // A null context returns before any payload is built or any confirmation is shown.
            if (context == null)
            {
                return;
            }

            dynamic post = new System.Dynamic.ExpandoObject();
            post.dentalChartId = context.RecordID;
            post.modifiedBy = currentUser.CurrentUser.ID;
            post.patientId = context.ID;

            // Only the OD role sends its client id; every other role sends Guid.Empty.
            if (currentUser.CurrentUser.RoleBitValue == ((int)Enums.DentalMemberRole.OD))
            {
                post.clientId = currentUser.CurrentUser.ClientID;
            }
            else
            {
                post.clientId = Guid.Empty;
            }

            // The RO and PR branches both read RefVatId, so one value fills refVatId or pracVatId
            // depending on the role.
            if (currentUser.CurrentUser.RoleBitValue == ((int)Enums.DentalMemberRole.RO))
            {
                post.refVatId = currentUser.CurrentUser.RefVatId;
            }
            else
            {
                post.refVatId = Guid.Empty;
            }

            if (currentUser.CurrentUser.RoleBitValue == ((int)Enums.DentalMemberRole.PR))
            {
                post.pracVatId = currentUser.CurrentUser.RefVatId;
            }
            else
            {
                post.pracVatId = Guid.Empty;
            }
            post.isAdmin = false;
            // Any role other than PR, RO or OD is flagged as admin.
            if (currentUser.CurrentUser.RoleBitValue != ((int)Enums.DentalMemberRole.PR) && currentUser.CurrentUser.RoleBitValue != ((int)Enums.DentalMemberRole.RO) && currentUser.CurrentUser.RoleBitValue != ((int)Enums.DentalMemberRole.OD))
            {
                post.isAdmin = true;
            }

            if (context != null)
            {
                if (ConfirmDelete("record", true))
                {
                    System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                    // The wait cursor is set before this call and cleared after the confirm block.
                    dynamic result = APIHelper<ResponseProxy>.GetJsonAsync(ServiceRouteData.App.Chart.DELETE_DENTAL_CHART, SourceIdenfifier.EVVETIA, post);

                    ResponseProxyStatus status;
                    // If Message does not parse, status keeps the enum's default value and the
                    // switch matches on that.
                    Enum.TryParse(result.Message, out status);
                    switch (status)
                    {
                        case ResponseProxyStatus.OK:
                            // Both list fields point to the same freshly loaded list, so the
                            // search view resets to the full history.
                            listPatientHistory = listPatient();
                            listSearchPatientHistory = listPatientHistory;
                            OnPropertyChanged("listPatientHistory");
                            break;
                        case ResponseProxyStatus.Error:
                        case ResponseProxyStatus.InvalidModel:
                        case ResponseProxyStatus.UnAuthorize:
                            AlertConfirm("An error occurred while processing your request. Please try again.", "", false);
                            break;
                        case ResponseProxyStatus.NoPermissionForOtherOD:
                            AlertConfirm("does not have permission to delete the dental chart of a non-associated Patient.", "", false);
                            break;
                        default:
                            break;
                    }

                }
                // Runs whether or not the delete was confirmed, so the cursor is cleared either
                // way.
                CommonResource.RemoveCursor();
            }
        }
    }
}
