/*
 * Filters the signed-in user's cached lookup lists for dropdowns and search boxes: referring vets,
 * clients, countries and patients. Each method first loads the shared static currentUser through
 * AppHelper.GetCurrentUserSetting if it is still null, so the first call loads it and later calls
 * reuse it. Vet lookups are narrowed by the user's RoleBitValue and the permission entry for the
 * given screen, then cut down to a few fields with duplicates dropped. Patient lookups are
 * narrowed by client or referring vet and return the matching entries as they are.
 */
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Win.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EVVETIA.Win.ViewModels.Common
{
    public static partial class CommonResource
    {
        /// <summary>
        /// Matches vets whose LastName or PracticeName starts with the search text, ignoring case
        /// because both sides are upper-cased; for example, "sm" matches "Smith Animal Clinic". The
        /// search text must not be null, because ToUpper is called on it.
        /// </summary>
        public static List<CommonModel> GetAllReferringVetsHasPatient(string clientsearchtext, List<CommonModel> lstReferringVet, string pScreenName)
        {
            if (currentUser == null)
            {
                currentUser = AppHelper.GetCurrentUserSetting();
            }
            // List.Find returns null when no permission has this ScreenName, and that null is
            // passed to IsChkAllRole. The first branch whose role value and check both pass wins.
            // A role-32 user whose check fails drops past the 16 and 4 tests to the else branch,
            // which filters by name only.
            if (currentUser.CurrentUser.RoleBitValue == 32 && IsChkAllRole(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == pScreenName)))
            {
                lstReferringVet = currentUser.ReferringVetSearchList.Where(p => (p.LastName.ToUpper().StartsWith(clientsearchtext.ToUpper()) || p.PracticeName.ToUpper().StartsWith(clientsearchtext.ToUpper()))
                                                            && p.ClientID == currentUser.CurrentUser.ClientID).ToList();
            }
            else if (currentUser.CurrentUser.RoleBitValue == 16 && IsChkAllRole(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == pScreenName)))
            {
                lstReferringVet = currentUser.ReferringVetSearchList.Where(p => (p.LastName.ToUpper().StartsWith(clientsearchtext.ToUpper()) || p.PracticeName.ToUpper().StartsWith(clientsearchtext.ToUpper()))
                                                             && p.ReferringVet == currentUser.CurrentUser.RefVatId).ToList();
            }
            else if (currentUser.CurrentUser.RoleBitValue == 4 && IsChkAllRole(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == pScreenName)))
            {
                lstReferringVet = currentUser.ReferringVetSearchList.Where(p => (p.LastName.ToUpper().StartsWith(clientsearchtext.ToUpper()) || p.PracticeName.ToUpper().StartsWith(clientsearchtext.ToUpper()))
                                                           && p.DefaultVet == currentUser.CurrentUser.RefVatId).ToList();
            }


            else
            {
                lstReferringVet = currentUser.ReferringVetSearchList.Where(p => (p.LastName.ToUpper().StartsWith(clientsearchtext.ToUpper()) || p.PracticeName.ToUpper().StartsWith(clientsearchtext.ToUpper()))).ToList();
            }
            // The anonymous type compares all five fields, so rows that differ only in other
            // properties, such as two rows for one vet with different ClientIDs, collapse into one
            // entry before being rebuilt as CommonModel.
            return lstReferringVet.Select(m => new { m.ID, m.Name, m.OrderbyName, m.LastName, m.FirstName }).Distinct().ToList().Select(m => new CommonModel { ID = m.ID, Name = m.Name, OrderbyName = m.OrderbyName, LastName = m.LastName, FirstName = m.FirstName }).Distinct().ToList();
        }

        /// <summary>
        /// Applies the same role and permission scoping as the text search above, but selects rows
        /// whose ID equals pPatientID instead of matching by name.
        /// </summary>
        public static List<CommonModel> GetAllReferringVetsPatientid(Guid pPatientID, List<CommonModel> lstReferringVet, string pScreenName)
        {
            if (currentUser == null)
            {
                currentUser = AppHelper.GetCurrentUserSetting();
            }
            if (currentUser.CurrentUser.RoleBitValue == 32 && IsChkAllRole(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == pScreenName)))
            {
                lstReferringVet = currentUser.ReferringVetSearchList.Where(p => p.ID == pPatientID
                                                            && p.ClientID == currentUser.CurrentUser.ClientID).ToList();
            }
            else if (currentUser.CurrentUser.RoleBitValue == 16 && IsChkAllRole(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == pScreenName)))
            {
                lstReferringVet = currentUser.ReferringVetSearchList.Where(p => p.ID == pPatientID
                                                             && p.ReferringVet == currentUser.CurrentUser.RefVatId).ToList();
            }
            else if (currentUser.CurrentUser.RoleBitValue == 4 && IsChkAllRole(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == pScreenName)))
            {
                lstReferringVet = currentUser.ReferringVetSearchList.Where(p => p.ID == pPatientID
                                                           && p.DefaultVet == currentUser.CurrentUser.RefVatId).ToList();
            }


            else
            {
                lstReferringVet = currentUser.ReferringVetSearchList.Where(p => p.ID == pPatientID).ToList();
            }
            return lstReferringVet.Select(m => new { m.ID, m.Name, m.OrderbyName, m.LastName, m.FirstName }).Distinct().ToList().Select(m => new CommonModel { ID = m.ID, Name = m.Name, OrderbyName = m.OrderbyName, LastName = m.LastName, FirstName = m.FirstName }).Distinct().ToList();
        }
       
        public static List<CommonModel> GetAllClientsForDDL(string clientsearchtext, List<CommonModel> lstClient)
        {
            if (currentUser == null)
            {
                currentUser = AppHelper.GetCurrentUserSetting();
            }

            // Clients are matched on LastName only, as a case-insensitive prefix. Because no role
            // filtering is applied, every client in ClientListForDDL is a candidate.
            lstClient = currentUser.ClientListForDDL.Where(p => p.LastName.ToUpper().StartsWith(clientsearchtext.ToUpper())).ToList();

            // Duplicate rows collapse here when their ID, Name and LastName are all the same.
            return lstClient.Select(m => new { m.ID, m.Name, m.LastName }).Distinct().ToList().Select(m => new CommonModel { ID = m.ID, Name = m.Name, LastName = m.LastName }).Distinct().ToList();
        }

        public static List<CommonIdModel> GetAllCountryForDDL(string clientsearchtext, List<CommonIdModel> lstCountry)
        {
            if (currentUser == null)
            {
                currentUser = AppHelper.GetCurrentUserSetting();
            }

            // Countries are matched as a case-insensitive prefix of Name; an empty search text
            // matches every country.
            lstCountry = currentUser.CountryListForDDL.Where(p => p.Name.ToUpper().StartsWith(clientsearchtext.ToUpper())).ToList();

            return lstCountry.Select(m => new { m.ID, m.Name }).Distinct().ToList().Select(m => new CommonIdModel { ID = m.ID, Name = m.Name }).Distinct().ToList();
        }

        /// <summary>
        /// pReferralID defaults to Guid.Empty, which means no referring-vet filter is applied.
        /// </summary>
        public static List<CommonModel> GetAllPatientsHasClient(Guid pClientID, List<CommonModel> lstPatient, string pScreenName, Guid pReferralID = new Guid())
        {
            if (currentUser == null)
            {
                currentUser = AppHelper.GetCurrentUserSetting();
            }
            // If the patient cache was never filled, the method returns a new empty list instead
            // of querying.
            if (currentUser.PatientSearchList == null)
            {
                return new List<CommonModel>();
            }
            // Role scoping applies only when the user has a RefVatId and the permission check
            // passes. Otherwise the method filters by client, and by referral too when pReferralID
            // is given.
            if (currentUser.CurrentUser.RefVatId != Guid.Empty
                && IsAllRole(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == pScreenName)))
            {
                if (currentUser.CurrentUser.RoleBitValue == 16
                           && IsAllRole(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == pScreenName)))
                {
                    // Role 16 limits the results to patients whose ReferringVet is the user's own
                    // RefVatId, and pReferralID is not used here.
                    lstPatient = currentUser.PatientSearchList.Where(p => p.ReferringVet == currentUser.CurrentUser.RefVatId
                                                            && p.ClientID == pClientID).ToList();
                }
                else if (currentUser.CurrentUser.RoleBitValue == 4
                           && IsAllRole(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == pScreenName)))
                {

                    lstPatient = currentUser.PatientSearchList.Where(p => p.DefaultVet == currentUser.CurrentUser.RefVatId
                                                             && p.ClientID == pClientID).ToList();
                }
                else if (pReferralID != Guid.Empty)
                {
                    lstPatient = currentUser.PatientSearchList.Where(p => p.ClientID == pClientID
                                                           && p.ReferringVet == pReferralID).ToList();
                }
                else
                {
                    lstPatient = currentUser.PatientSearchList.Where(p => p.ClientID == pClientID).ToList();
                }
            }
            else if (pReferralID != Guid.Empty)
            {
                lstPatient = currentUser.PatientSearchList.Where(p => p.ClientID == pClientID && p.ReferringVet == pReferralID).ToList();
            }
            else
            {
                lstPatient = currentUser.PatientSearchList.Where(p => p.ClientID == pClientID).ToList();
            }
            // The result is the filtered list itself, with no projection and no Distinct, unlike
            // the vet lookups.
            return lstPatient;
        }

        /// <summary>
        /// pClientId set to Guid.Empty means any client. Both branches that check for a given
        /// client fall back to matching on the referring vet alone.
        /// </summary>
        public static List<CommonModel> GetAllPatientsHasReferringVet(Guid pReferringVetID, Guid pClientId, List<CommonModel> lstPatient,string pScreenName)
        {
            if (currentUser == null)
            {
                currentUser = AppHelper.GetCurrentUserSetting();
            }
            if (currentUser.CurrentUser.RefVatId != Guid.Empty
                && IsAllRole((currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == pScreenName))))
            {
                // Both the user's RefVatId and pReferringVetID must equal p.ReferringVet here. If
                // a role-16 user asks for another vet's patients, for example RefVatId A and
                // pReferringVetID B, the result is empty.
                if (currentUser.CurrentUser.RoleBitValue == 16
                        && IsAllRole((currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == pScreenName))))
                {
                    lstPatient = currentUser.PatientSearchList.Where(p => p.ReferringVet == currentUser.CurrentUser.RefVatId
                                                            && p.ReferringVet == pReferringVetID
                                                            && (pClientId == Guid.Empty || p.ClientID == pClientId)).ToList();
                }
                else if (currentUser.CurrentUser.RoleBitValue == 4
                           && IsAllRole((currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == pScreenName))))
                {

                    // Role 4 sees only patients whose default vet is the signed-in user, narrowed
                    // to pClientId when one is given.
                    lstPatient = currentUser.PatientSearchList.Where(p => p.DefaultVet == currentUser.CurrentUser.RefVatId
                                                             && p.ReferringVet == pReferringVetID
                                                             && (pClientId == Guid.Empty || p.ClientID == pClientId)).ToList();
                }
                else if (pClientId != Guid.Empty)
                {
                    // Users with a RefVatId whose role is neither 16 nor 4 see every patient of
                    // the requested vet, narrowed to the given client.
                    lstPatient = currentUser.PatientSearchList.Where(p => p.ReferringVet == pReferringVetID
                                                           && p.ClientID == pClientId).ToList();
                }
                else
                {
                    lstPatient = currentUser.PatientSearchList.Where(p => p.ReferringVet == pReferringVetID).ToList();
                }
            }
            else if (pClientId != Guid.Empty)
            {
                // Users without scoping filter only by the requested vet and the given client.
                // Unlike GetAllPatientsHasClient, this method does not first check
                // PatientSearchList for null.
                lstPatient = currentUser.PatientSearchList.Where(p => p.ReferringVet == pReferringVetID
                                                           && p.ClientID == pClientId).ToList();
            }
            else
            {
                // With no client given, every cached patient of the requested referring vet is
                // returned.
                lstPatient = currentUser.PatientSearchList.Where(p => p.ReferringVet == pReferringVetID).ToList();
            }
            return lstPatient;
        }
    }
}
