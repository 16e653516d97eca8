/*
 * Deletes one body-weight record of a patient from the medical history view. It builds a request
 * whose identity fields depend on the current user's role, checks patient permission and asks for
 * confirmation. It then calls the delete route and either reloads the history list or shows an
 * alert.
 */
using EVVETIA.Win.Models;
using System;
using System.Windows.Input;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Proxies;

namespace EVVETIA.Win.ViewModels.Patient
{
    public partial class MedicalHistoryViewModel : GenericFormViewModel, Base.Interface.IGenericView
    {
        private void DeleteBodyWeight(EVVETIA.Win.Models.Patient context)
        {
            // The payload is a dynamic object, so its property names become the request fields;
            // the record id comes from RecordID and the patient id from ID.
            dynamic record = new System.Dynamic.ExpandoObject();
            record.bodyWeightId = context.RecordID;
            record.modifiedBy = currentUser.CurrentUser.ID;

            // Only a ClientAdmin sends its own client id; every other role sends Guid.Empty.
            if (currentUser.CurrentUser.RoleBitValue == (int)UserRole.ClientAdmin)
            {
                record.clientId = currentUser.CurrentUser.ClientID;
            }
            else
            {
                record.clientId = Guid.Empty;
            }

            record.patientId = context.ID;

            // RefVatId feeds refVatId for a Veteran and pracVatId for a Practitioner, and the
            // other field is Guid.Empty, so at most one of the two carries an id.
            if (currentUser.CurrentUser.RoleBitValue == (int)UserRole.Veteran)
            {
                record.refVatId = currentUser.CurrentUser.RefVatId;
            }
            else
            {
                record.refVatId = Guid.Empty;
            }

            if (currentUser.CurrentUser.RoleBitValue == (int)UserRole.Practitioner)
            {
                record.pracVatId = currentUser.CurrentUser.RefVatId;
            }
            else
            {
                record.pracVatId = Guid.Empty;
            }

            record.isAdmin = false;

            // isAdmin is true for every role except Veteran and Practitioner, ClientAdmin
            // included.
            if (currentUser.CurrentUser.RoleBitValue != (int)UserRole.Veteran && currentUser.CurrentUser.RoleBitValue != (int)UserRole.Practitioner)
                record.isAdmin = true;



            // check permission
            if (context != null)
            {
                // A patient failing this check stops the delete before any confirmation or service
                // call.
                if (!CommonResource.IsValidPatients(context.ID))
                {
                    Views.Partial.frmAllertConfirmFor_OK frm = new Views.Partial.frmAllertConfirmFor_OK("EVVETIA Notice", "does not have permission to delete the Body Weight for this Patient.", false);
                    frm.ShowDialog();
                    return;
                }

                if (ConfirmDelete("record",true))
                {
                    Mouse.OverrideCursor = Cursors.Wait;

                    var response = APIHelper<ResponseProxy>.GetJsonAsync(ServiceRouteData.App.Patient.DELETE_BODYWEIGHT, SourceIdenfifier.MvcApp, record);

                    var status = ResponseProxyStatus.Success;

                    // The outcome arrives as text in Message and is parsed by enum name to pick
                    // the branch below.
                    Enum.TryParse(response.Message, out status);

                    switch (status)
                    {
                        case ResponseProxyStatus.Success:
                            // The history is reloaded and the search list is reset to it, and the
                            // change notice refreshes bound views.
                            listPatientHistory = listPatient();
                            listSearchPatientHistory = listPatientHistory;
                            OnPropertyChanged("listPatientHistory");
                            break;
                        case ResponseProxyStatus.Failed:
                        case ResponseProxyStatus.BadRequest:
                        case ResponseProxyStatus.NotFound:
                            AlertConfirm("An error occurred while processing your request. Please try again.");
                            break;
                        case ResponseProxyStatus.NoPermission:
                            AlertConfirm("does not have permission to delete the consultation of a non-associated Patient.");
                            break;
                        default:
                            break;
                    }
                }

                // Runs whether or not the user confirmed, undoing the Wait cursor set above.
                CommonResource.RemoveCursor();
            }
        }


    }
}
