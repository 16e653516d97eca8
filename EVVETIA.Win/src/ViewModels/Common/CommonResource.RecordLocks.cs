/*
 * Sends patient-access and record-lock requests to the server. Each method packs its arguments
 * into an ExpandoObject and passes it to APIHelper's GetJsonAsync with the WINFORM source
 * identifier, then returns the typed result. Only IsValidPatients reads the role in the shared
 * currentUser field, loading it first if it is still null.
 */
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.Master;
using EVVETIA.Win.Helpers;
using System;
using System.Collections.Generic;
using System.Dynamic;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Proxies;

namespace EVVETIA.Win.ViewModels.Common
{
    public static partial class CommonResource
    {
        public static bool IsValidPatients(Guid pPatientID)
        {
            // currentUser is a static field, so it is loaded once and later calls reuse the same
            // setting.
            if (currentUser == null)
            {
                currentUser = AppHelper.GetCurrentUserSetting();
            }
            // Every role except referring vet, client and practitioner counts as admin and skips
            // the server check. For example, a client gets false here and is checked by the
            // server.
            bool isValidPatient = currentUser.CurrentUser.RoleBitValue != (Int16)UserRoleEnum.ReferringVet
                                  && currentUser.CurrentUser.RoleBitValue != (Int16)UserRoleEnum.Client
                                  && currentUser.CurrentUser.RoleBitValue != (Int16)UserRoleEnum.Practitioner;
            dynamic pData = new ExpandoObject();
            pData.patientId = pPatientID;
            // Only the ID that matches the user's role is filled in. Every other ID is sent as
            // Guid.Empty.
            if (currentUser.CurrentUser.RoleBitValue == (Int16)UserRoleEnum.Client)
            {
                pData.clientId = currentUser.CurrentUser.ClientID;
            }
            else
            {
                pData.clientId = Guid.Empty;
            }
            if (currentUser.CurrentUser.RoleBitValue == (Int16)UserRoleEnum.ReferringVet)
            {
                pData.refVatId = currentUser.CurrentUser.RefVatId;
            }
            else
            {
                pData.refVatId = Guid.Empty;
            }
            if (currentUser.CurrentUser.RoleBitValue == (Int16)UserRoleEnum.Practitioner)
            {
                // Practitioners send their RefVatId under pracVatId, the same field that referring
                // vets send as refVatId.
                pData.pracVatId = currentUser.CurrentUser.RefVatId;
            }
            else
            {
                pData.pracVatId = Guid.Empty;
            }
            pData.isAdmin = isValidPatient;
            if (!isValidPatient)
            {
                //Send request
                ResponseProxy host = APIHelper<ResponseProxy>.GetJsonAsync(EVVETIA.Objects.Constants.ServiceRouteData.App.Patient.IS_VALID_PATIENT, Objects.Constants.SourceIdenfifier.WINFORM, pData);
                // For restricted roles, the server's Status alone decides whether access is
                // granted.
                return host.Status;
            }
            else
            {
                // Admin roles get true without making any request.
                return true;
            }
        }

        public static List<LockSettingModel> GetLockSettingByScreen(string screenName)
        {
            dynamic pData = new ExpandoObject();
            pData.name = screenName;
            // The list of lock settings comes straight from the server for the given screen name.
            var host = APIHelper<List<LockSettingModel>>.GetJsonAsync(EVVETIA.Objects.Constants.ServiceRouteData.App.Common.Settings.GET_LOCKSETTING_BYNAME, Objects.Constants.SourceIdenfifier.WINFORM, pData);
            return host;
        }

        public static List<RecordModified_UserDetailModel> GetUserDetailByUserIDandRecordID(Guid recordID, Guid userID)
        {
            dynamic pData = new ExpandoObject();
            pData.recordID = recordID;
            pData.userID = userID;
            // Both IDs are sent together so the lookup is scoped to that user and that record.
            var host = APIHelper<List<RecordModified_UserDetailModel>>.GetJsonAsync(EVVETIA.Objects.Constants.ServiceRouteData.App.Common.GET_USERDETAILBY_USERIDANDRECORDID, Objects.Constants.SourceIdenfifier.WINFORM, pData);
            return host;
        }

        /// <summary>
        /// Asks the server to delete the lock records held by the given user.
        /// </summary>
        public static void DeletedLockRecords(Guid userID)
        {
            dynamic pData = new ExpandoObject();
            pData.userID = userID;
            var host = APIHelper<ResponseProxy>.GetJsonAsync(EVVETIA.Objects.Constants.ServiceRouteData.App.Common.DELETED_LOCKRECORDS, Objects.Constants.SourceIdenfifier.WINFORM, pData);
        }
    }
}
