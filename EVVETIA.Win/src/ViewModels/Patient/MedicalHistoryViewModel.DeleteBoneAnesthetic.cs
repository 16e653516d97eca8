/*
 * Deletes two kinds of patient chart from the medical history view: a bone and soft tissue chart
 * and an anesthetic monitoring chart. Each handler passes the patient ID to
 * CommonResource.IsValidPatients, asks the user to confirm, and sends a delete request through
 * APIHelper. The message in the reply is parsed into a ResponseProxyStatus, and an OK status
 * reloads listPatientHistory. The wait cursor is set during the call and cleared with
 * CommonResource.RemoveCursor on every path that follows a null-checked context.
 */
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Proxies;
using EVVETIA.Win.Models;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.Views;
using EVVETIA.Win.Views.Partial;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace EVVETIA.Win.ViewModels.Patient
{
    public partial class MedicalHistoryViewModel : GenericFormViewModel, IGenericView
    {
        /// <summary>
        /// A null context does nothing. The request carries the chart RecordID, the patient ID, the
        /// current user as modifier, and ids chosen by the user's role value.
        /// </summary>
        private void DeleteBoneSoftTissueChart(EVVETIA.Win.Models.Patient context)
        {
            if (context != null)
            {

                // The check runs before the request is built, but its result is only acted on
                // further down, so the request is built even for a patient that fails the check.
                bool IsValidPatient = CommonResource.IsValidPatients(context.ID);
                dynamic request = new ExpandoObject();
                request.boneSoftTissueId = context.RecordID;
                request.modifiedById = currentUser.CurrentUser.ID;
                request.patientId = context.ID;
                // At most one of clientId, refVatId and pracVatId gets a real value; the others
                // are Guid.Empty. For example, role value 16 sends refVatId = RefVatId with
                // clientId and pracVatId empty.
                if (currentUser.CurrentUser.RoleBitValue == 32)
                    request.clientId = currentUser.CurrentUser.ClientID;
                else
                    request.clientId = Guid.Empty;
                if (currentUser.CurrentUser.RoleBitValue == 16)//if client Assistant
                    request.refVatId = currentUser.CurrentUser.RefVatId;
                else
                    request.refVatId = Guid.Empty;
                if (currentUser.CurrentUser.RoleBitValue == 4)//if practitioner 
                    request.pracVatId = currentUser.CurrentUser.RefVatId;
                else
                    request.pracVatId = Guid.Empty;

                // The default is overwritten below: isAdmin ends false only for role values 16 and
                // 4 and true for any other, including 32.
                request.isAdmin = false;
                if (currentUser.CurrentUser.RoleBitValue == 16 || currentUser.CurrentUser.RoleBitValue == 4)
                    request.isAdmin = false;
                else
                    request.isAdmin = true;

                // This early return needs no RemoveCursor call of its own, because the wait cursor
                // has not been set yet.
                if (!IsValidPatient)
                {
                    //This patient record does not belong to you or your administration. You cannot update.
                    frmAllertConfirmFor_OK fao = new frmAllertConfirmFor_OK("EVVETIA Notice", "does not have permission to delete the Bone and Soft Tissue Chart for this Patient.", false);
                    fao.ShowDialog();
                    return;
                }
                else
                {
                    if (ConfirmDelete("record", true))
                    {
                        // The wait cursor is set only after confirmation. The RemoveCursor call
                        // after this block also runs when the user cancels.
                        Mouse.OverrideCursor = Cursors.Wait;
                        var response = APIHelper<ResponseProxy>.GetJsonAsync(ServiceRouteData.App.Chart.DELETE_BONESOFT_TISSUE, SourceIdenfifier.CURRENT_API, request);
                        ResponseProxyStatus status = new ResponseProxyStatus();
                        // The TryParse result is not checked, so a message that does not parse
                        // leaves status at the enum's default value.
                        Enum.TryParse(response.Message, out status);

                        // Statuses not listed here show no alert and do not refresh the list.
                        switch ((ResponseProxyStatus)status)
                        {
                            case ResponseProxyStatus.PERMISSION_DENIED:
                                AlertConfirm("does not have permission to delete the consultation of a non-associated Patient.");
                                break;
                            case ResponseProxyStatus.EXCEPTION:
                            case ResponseProxyStatus.INVALID_DATA:
                            case ResponseProxyStatus.NO_CONTENT:
                                AlertConfirm("An error occurred while processing your request. Please try again.");
                                break;
                            case ResponseProxyStatus.OK:
                                // The search list is pointed at the same reloaded list, and the
                                // stored ChartId application property is removed.
                                listPatientHistory = listPatient();
                                listSearchPatientHistory = listPatientHistory;
                                OnPropertyChanged("listPatientHistory");
                                System.Windows.Application.Current.Properties.Remove("ChartId");
                                break;
                        }
                    }
                }
                CommonResource.RemoveCursor();
            }
        }
        /// <summary>
        /// Unlike the bone chart delete, the request here holds only the chart id and the modifier,
        /// with no role-based ids.
        /// </summary>
        private void DeleteAnestheticMonitoringChart(EVVETIA.Win.Models.Patient context)
        {
            Guid modifiedBy = currentUser.CurrentUser.ID;
            dynamic request = new ExpandoObject();

            if (context != null)
            {
                request.ChartId = context.RecordID;
                request.modifiedById = modifiedBy;
                // The wait cursor is set before the ownership check, so the rejection path below
                // must clear it itself before returning.
                Mouse.OverrideCursor = Cursors.Wait;


                if (!CommonResource.IsValidPatients(new Guid(context.ID == Guid.Empty ? string.Empty : context.ID.ToString())))
                {
                    //This patient record does not belong to you or your administration. You cannot update.
                    frmAllertConfirmFor_OK fao = new frmAllertConfirmFor_OK("EVVETIA Notice", "does not have permission to delete the Anesthetic Monitoring Chart for this Patient.", false);
                    fao.ShowDialog();
                    CommonResource.RemoveCursor();
                    return;
                }


                if (ConfirmDelete("record", true))
                {
                    var response = APIHelper<ResponseProxy>.GetJsonAsync(ServiceRouteData.App.Chart.DELETE_ANESTHETIC_CHART, SourceIdenfifier.CURRENT_API, request);
                    ResponseProxyStatus status = new ResponseProxyStatus();
                    Enum.TryParse(response.Message, out status);

                    // Only error statuses and OK are handled here. Unlike the bone chart delete,
                    // there is no PERMISSION_DENIED message, and on OK the search list and ChartId
                    // are left as they are.
                    switch (status)
                    {
                        case ResponseProxyStatus.EXCEPTION:
                        case ResponseProxyStatus.INVALID_DATA:
                        case ResponseProxyStatus.NO_CONTENT:
                            AlertConfirm("An error occurred while processing your request. Please try again.");
                            CommonResource.RemoveCursor();
                            break;
                        case ResponseProxyStatus.OK:
                            listPatientHistory = listPatient();
                            OnPropertyChanged("listPatientHistory");
                            break;
                    }
                }
                // Cleared whether the delete was confirmed or cancelled.
                CommonResource.RemoveCursor();
            }
        }
    }
}
