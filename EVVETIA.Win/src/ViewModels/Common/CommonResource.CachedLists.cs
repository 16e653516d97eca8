/*
 * Fetches client, patient, referring-vet and country lists from the internal API, caches them on
 * the shared currentUser settings object, and filters the cached patient list by referring vet.
 * The refresh methods lazily load currentUser, call the matching Bind method and store its result;
 * each Bind method returns null after NoInternetConnection when the network check fails.
 * GetAllClientHasReferringVet works only on the cached PatientSearchList, so
 * UpdateClientAndPatientSearchData must run first for it to return anything.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Win.Helpers;

namespace EVVETIA.Win.ViewModels.Common
{
    public static partial class CommonResource
    {
        // Get all client refer the same vet
        public static List<CommonModel> GetAllClientHasReferringVet(Guid pReferringVetID, List<CommonModel> lstClients,string pScreenName)
        {           
            // currentUser is static state shared by every method here and is loaded on first use.
            if (currentUser == null)
            {
                currentUser = AppHelper.GetCurrentUserSetting();
            }
            if (currentUser.PatientSearchList == null)
            {
                return new List<CommonModel>();
            }
            // The narrower filters apply only when the user has a RefVatId and IsAllRole accepts
            // their permission entry for pScreenName; every other user gets the plain
            // referring-vet filter.
            if (currentUser.CurrentUser.RefVatId != Guid.Empty && IsAllRole((currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == pScreenName))))
            {
                // With role value 16, a row must match both the user's RefVatId and
                // pReferringVetID, so asking for a different vet than the user's own yields an
                // empty list.
                if (currentUser.CurrentUser.RoleBitValue == 16 && IsAllRole((currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == pScreenName))))
                {
                    // PatientSearchList must already be filled by
                    // UpdateClientAndPatientSearchData. If it is null, an empty list is returned
                    // before any filtering.
                    lstClients = currentUser.PatientSearchList.Where(p => p.ReferringVet == currentUser.CurrentUser.RefVatId && p.ReferringVet == pReferringVetID).ToList();
                }
                else if (currentUser.CurrentUser.RoleBitValue == 4 && IsAllRole((currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == pScreenName))))
                {
                    // With role value 4, the user's RefVatId is matched against DefaultVet rather
                    // than ReferringVet.
                    lstClients = currentUser.PatientSearchList.Where(p => p.DefaultVet == currentUser.CurrentUser.RefVatId && p.ReferringVet == pReferringVetID).ToList();
                }
                else
                {
                    lstClients = currentUser.PatientSearchList.Where(p => p.ReferringVet == pReferringVetID).ToList();
                }
            }
            else
            {
                lstClients = currentUser.PatientSearchList.Where(p  => p.ReferringVet == pReferringVetID).ToList();
            }           

            if (lstClients.Count > 0)
            {
                // Sorting happens before the projection, and LINQ Distinct keeps first occurrences
                // in order, so the result stays sorted by last name, then first name.
                lstClients = lstClients.OrderBy(p => p.LastName).ThenBy(p => p.FirstName).ToList();

                // Several patients of one client give identical anonymous rows, so Distinct
                // collapses them to a single entry per client.
                return  lstClients
                    .Select(m => new {m.ClientID, m.FirstName, m.LastName, m.Title})
                    .Distinct()
                    .ToList()
                    .Select(m =>
                    {
                        // Name is Title, LastName, FirstName: Title "Mr", LastName "Smith",
                        // FirstName "Ann" gives "Mr Smith Ann"; an empty Title gives "Smith Ann".
                        return new CommonModel()
                        {
                            ID = m.ClientID,
                            Name = m.Title != "" ? m.Title + " " + m.LastName + " " + m.FirstName : m.LastName + " " + m.FirstName
                        };
                    }).Distinct().ToList();
            }
            else
            {
                // An empty filtered list is returned as is, not null.
                return lstClients;
            }
        }

        // Get All Client has patients using for autocomplete client textbox
        public static ListCommonModel BindAllClientHasPatients()
        {
            // Without a connection the user is notified and null is returned, which callers store
            // on currentUser unchanged.
            if (! AppNetworkListUser.IsInternetAvailable())
            {
                NoInternetConnection();
                return null;
            }
            else
            {
              return  APIHelper<ListCommonModel>.GetJsonAsync(ServiceRouteData.App.Client.GET_ALL_CLIENT_HAS_PATIENTS_DDL, SourceIdenfifier.internalApi);
            }  
        }

        public static ListCommonModel BindAllClientsForDDL()
        {
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                NoInternetConnection();
                return null;
            }
            else
            {
               return APIHelper<ListCommonModel>.GetJsonAsync(ServiceRouteData.App.Client.GET_ALL_CLIENT_FOR_DDL, SourceIdenfifier.internalApi);
            }
        }

        public static ListCommonIdModel BindAllCountry()
        {
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                NoInternetConnection();
                return null;
            }
            else
            {
                // The ExpandoObject carries named properties with the request; here type asks for
                // country codes from the code master.
                dynamic condition = new ExpandoObject();
                condition.type = CodeMasterType.Country;
                return APIHelper<ListCommonIdModel>.GetJsonAsync(ServiceRouteData.App.Common.Master.GET_MASTERCOUNTRY_DDL, SourceIdenfifier.internalApi, condition);
            }
        }

        public static void UpdateClientAndPatientSearchData()
        {
            // The empty catch swallows every exception, so a failure leaves that list and any
            // later one in this block unassigned, with their previous values kept.
            try
            {
                if (currentUser == null)
                {
                    currentUser = AppHelper.GetCurrentUserSetting();
                }
                // When offline, all three lists become null, and GetAllClientHasReferringVet then
                // returns an empty list.
                var clients = BindAllClientHasPatients();
                currentUser.ClientSearchList = clients;

                var patients = BindAllPatientsHasClient();
                currentUser.PatientSearchList = patients;

                var referringVets = BindAllReferringVetHasClient();
                currentUser.ReferringVetSearchList = referringVets;
            }
            catch
            {
            }
        }

        public static void RefreshClientDataForDDL()
        {
            try
            {
                if (currentUser == null)
                {
                    currentUser = AppHelper.GetCurrentUserSetting();
                }
                // Same pattern for the full client list used by drop-downs.
                var clients = BindAllClientsForDDL();
                currentUser.ClientListForDDL = clients;
            }
            catch
            {
            }
        }

        public static void RefreshCountryDataForDDL()
        {
            try
            {
                if (currentUser == null)
                {
                    currentUser = AppHelper.GetCurrentUserSetting();
                }
                // Same pattern for the country list; null is stored when offline.
                var country = BindAllCountry();
                currentUser.CountryListForDDL = country;
            }
            catch
            {
            }
        }

        // Get All Patients has Client Using for autocomplete patient textbox
        public static ListCommonModel BindAllPatientsHasClient()
        {
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                NoInternetConnection();
                return null;
            }
            else
            {
           return  APIHelper<ListCommonModel>.GetJsonAsync(ServiceRouteData.App.Patient.GET_ALL_PATIENTS_HAS_CLIENT, SourceIdenfifier.internalApi);
            }
        }

        // Get All ReferringVet 
        public static ListCommonModel BindAllReferringVetHasClient()
        {
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                NoInternetConnection();
                return null;
            }
            else
            {
                // These filter values are sent to the vet list route exactly as set here, with an
                // empty vetId and empty name filter.
                dynamic condition = new ExpandoObject();
            condition.isReferring = true;
            condition.isActive = false;
            condition.vetId = Guid.Empty;
            condition.nameFilter = "";
                return APIHelper<ListCommonModel>.GetJsonAsync(ServiceRouteData.App.Doctor.GET_VET_DDL, SourceIdenfifier.internalApi, condition);
            }
        }
    }
}
