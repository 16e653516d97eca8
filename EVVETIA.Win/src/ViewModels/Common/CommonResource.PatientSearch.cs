/*
 * Searches the current user's cached patient list for a search box and returns the matches in
 * display order. The user setting is loaded once into the shared currentUser field, and every
 * branch reads only its PatientSearchList. Three decisions shape each result. A role value and the
 * permission for pScreenName decide whether results are scoped to patients linked to the user's
 * RefVatId. The first character of the search text chooses an exact ID match or a name-prefix
 * match. Non-empty client and referring IDs then add equality filters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Win.Helpers;
using Telerik.Windows.Controls.GridView;

namespace EVVETIA.Win.ViewModels.Common
{
    public static partial class CommonResource
    {
        #region Search Patient
        /// <summary>
        /// pReferringID defaults to new Guid(), which equals Guid.Empty, so omitting it means no
        /// referring filter. searchtext must be non-null and non-empty, because
        /// char.IsDigit(searchtext, 0) reads its first character and throws otherwise. lstPatient
        /// is a by-value parameter: each branch reassigns it locally, so the caller's list is left
        /// unchanged and the result arrives only through the return value.
        /// </summary>
        public static List<CommonModel> GetAllPatientsForSearch(string searchtext, List<CommonModel> lstPatient, string pScreenName, Guid pClientID, Guid pReferringID = new Guid())
        {
            // This lazy load must happen before any filtering, since every branch dereferences
            // currentUser for CurrentUser and PatientSearchList. Later calls reuse the stored
            // setting instead of fetching it again.
            if (currentUser == null)
            {
                currentUser = AppHelper.GetCurrentUserSetting();
            }

            // Scoping applies only when the user has a non-empty RefVatId and IsAllRole accepts
            // the permission whose ScreenName equals pScreenName. Otherwise control falls to the
            // final else, which searches the whole cached list. List.Find returns null when no
            // permission carries that screen name, and that null is what IsAllRole then receives.
            if (currentUser.CurrentUser.RefVatId != Guid.Empty && IsAllRole(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == pScreenName)))
            { 
                // A RoleBitValue of 16 keeps only patients whose ReferringVet equals the user's
                // RefVatId. Every predicate in this block starts with that condition.
                if (currentUser.CurrentUser.RoleBitValue == 16 && IsAllRole(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == pScreenName)))
                {
                    // A leading digit selects ID mode, and the match is exact. For example, "12"
                    // finds a PatientID of "12" but not "123", while "bel" goes to the name branch
                    // below.
                    if (char.IsDigit(searchtext, 0))
                    {
                        // The two optional IDs give four combinations, each tested in turn. A
                        // value of Guid.Empty means that filter is not applied.
                        if (pClientID == Guid.Empty && pReferringID == Guid.Empty)
                        {
                            // With neither optional ID set, the predicate is only the role scope
                            // plus the exact PatientID match.
                            lstPatient = currentUser.PatientSearchList.Where(p => p.ReferringVet == currentUser.CurrentUser.RefVatId && p.PatientID == searchtext).ToList();
                            // Every row here has the same PatientID, so this sort leaves them in
                            // their cached order, because OrderBy is stable for equal keys.
                            lstPatient = lstPatient.OrderBy(p => p.PatientID).ToList();
                        }
                        else if (pClientID != Guid.Empty && pReferringID != Guid.Empty)
                        {
                            // ReferringVet must equal both RefVatId and pReferringID, so rows come
                            // back only when those two IDs are the same. ClientID must also equal
                            // pClientID.
                            lstPatient = currentUser.PatientSearchList.Where(p => p.ReferringVet == currentUser.CurrentUser.RefVatId && p.PatientID == searchtext && p.ClientID == pClientID && p.ReferringVet == pReferringID).ToList();
                            lstPatient = lstPatient.OrderBy(p => p.PatientID).ToList();
                        }
                        else if (pClientID != Guid.Empty)
                        {
                            // With only a client ID, ClientID == pClientID is added to the scope
                            // and the ID match.
                            lstPatient = currentUser.PatientSearchList.Where(p => p.ReferringVet == currentUser.CurrentUser.RefVatId && p.PatientID == searchtext && p.ClientID == pClientID).ToList();
                            lstPatient = lstPatient.OrderBy(p => p.PatientID).ToList();
                        }
                        else if (pReferringID != Guid.Empty)
                        {
                            // With only a referring ID, results again require pReferringID to
                            // equal the user's RefVatId, since both are compared with the same
                            // ReferringVet.
                            lstPatient = currentUser.PatientSearchList.Where(p => p.ReferringVet == currentUser.CurrentUser.RefVatId && p.PatientID == searchtext && p.ReferringVet == pReferringID).ToList();
                            lstPatient = lstPatient.OrderBy(p => p.PatientID).ToList();
                        }
                        else
                        {
                            lstPatient = currentUser.PatientSearchList.Where(p => p.ReferringVet == currentUser.CurrentUser.RefVatId && p.PatientID == searchtext).ToList();
                            lstPatient = lstPatient.OrderBy(p => p.PatientID).ToList();
                        }
                    }
                    else
                    {
                        // Name mode upper-cases both sides using the current culture and anchors
                        // the match at the start. For example, "bel" matches "Bella" and "BELL"
                        // but not "Mabel".
                        if (pClientID == Guid.Empty && pReferringID == Guid.Empty)
                        {
                            lstPatient = currentUser.PatientSearchList.Where(p => p.ReferringVet == currentUser.CurrentUser.RefVatId && p.PatientName.ToUpper().StartsWith(searchtext.ToUpper())).ToList();
                            // Name results are ordered by LastName, not by the PatientName that
                            // was matched, so the listed order can differ from the typed prefix.
                            lstPatient = lstPatient.OrderBy(p => p.LastName).ToList();
                        }
                        else if (pClientID != Guid.Empty && pReferringID != Guid.Empty)
                        {
                            // Both optional filters apply here. As in ID mode, no row passes
                            // unless pReferringID equals RefVatId.
                            lstPatient = currentUser.PatientSearchList.Where(p => p.ReferringVet == currentUser.CurrentUser.RefVatId && p.PatientName.ToUpper().StartsWith(searchtext.ToUpper()) && p.ClientID == pClientID && p.ReferringVet == pReferringID).ToList();
                            lstPatient = lstPatient.OrderBy(p => p.LastName).ToList();
                        }
                        else if (pClientID != Guid.Empty)
                        {
                            // With only a client ID, the name prefix, the scope and ClientID ==
                            // pClientID must all hold.
                            lstPatient = currentUser.PatientSearchList.Where(p => p.ReferringVet == currentUser.CurrentUser.RefVatId && p.PatientName.ToUpper().StartsWith(searchtext.ToUpper()) && p.ClientID == pClientID).ToList();
                            lstPatient = lstPatient.OrderBy(p => p.LastName).ToList();
                        }
                        else if (pReferringID != Guid.Empty)
                        {
                            // With only a referring ID, the doubled ReferringVet condition again
                            // yields rows only when pReferringID is the user's RefVatId.
                            lstPatient = currentUser.PatientSearchList.Where(p => p.ReferringVet == currentUser.CurrentUser.RefVatId && p.PatientName.ToUpper().StartsWith(searchtext.ToUpper()) && p.ReferringVet == pReferringID).ToList();
                            lstPatient = lstPatient.OrderBy(p => p.LastName).ToList();
                        }
                        else
                        {
                            lstPatient = currentUser.PatientSearchList.Where(p => p.ReferringVet == currentUser.CurrentUser.RefVatId && p.PatientName.ToUpper().StartsWith(searchtext.ToUpper())).ToList();
                            lstPatient = lstPatient.OrderBy(p => p.LastName).ToList();
                        }
                    }
                }
                else if (currentUser.CurrentUser.RoleBitValue == 4 && IsAllRole(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == pScreenName)))
                {
                    // A RoleBitValue of 4 runs the same search but scopes by DefaultVet ==
                    // RefVatId. ReferringVet is then free to be compared with pReferringID alone.
                    if (char.IsDigit(searchtext, 0))
                    {
                        if (pClientID == Guid.Empty && pReferringID == Guid.Empty)
                        {
                            // With no optional IDs, this returns patients whose DefaultVet is the
                            // user and whose PatientID equals searchtext exactly.
                            lstPatient = currentUser.PatientSearchList.Where(p => p.DefaultVet == currentUser.CurrentUser.RefVatId && p.PatientID == searchtext).ToList();
                            lstPatient = lstPatient.OrderBy(p => p.PatientID).ToList();
                        }
                        else if (pClientID != Guid.Empty && pReferringID != Guid.Empty)
                        {
                            // Here ReferringVet is checked only against pReferringID. A patient
                            // whose DefaultVet is this user but who was referred by another vet
                            // can therefore still match.
                            lstPatient = currentUser.PatientSearchList.Where(p => p.DefaultVet == currentUser.CurrentUser.RefVatId && p.PatientID == searchtext && p.ClientID == pClientID && p.ReferringVet == pReferringID).ToList();
                            lstPatient = lstPatient.OrderBy(p => p.PatientID).ToList();
                        }
                        else if (pClientID != Guid.Empty)
                        {
                            // With only a client ID, ClientID is added to the DefaultVet scope and
                            // the exact ID match.
                            lstPatient = currentUser.PatientSearchList.Where(p => p.DefaultVet == currentUser.CurrentUser.RefVatId && p.PatientID == searchtext && p.ClientID == pClientID).ToList();
                            lstPatient = lstPatient.OrderBy(p => p.PatientID).ToList();
                        }
                        else if (pReferringID != Guid.Empty)
                        {
                            // With only a referring ID, the DefaultVet scope and the exact ID are
                            // combined with ReferringVet == pReferringID.
                            lstPatient = currentUser.PatientSearchList.Where(p => p.DefaultVet == currentUser.CurrentUser.RefVatId && p.PatientID == searchtext && p.ReferringVet == pReferringID).ToList();
                            lstPatient = lstPatient.OrderBy(p => p.PatientID).ToList();
                        }
                        else
                        {
                            lstPatient = currentUser.PatientSearchList.Where(p => p.DefaultVet == currentUser.CurrentUser.RefVatId && p.PatientID == searchtext).ToList();
                            lstPatient = lstPatient.OrderBy(p => p.PatientID).ToList();
                        }
                    }
                    else
                    {
                        if (pClientID == Guid.Empty && pReferringID == Guid.Empty)
                        {
                            // For example, a user with RefVatId X who types "ro" with no optional
                            // IDs gets every patient with DefaultVet X whose name starts with
                            // "RO", sorted by LastName.
                            lstPatient = currentUser.PatientSearchList.Where(p => p.DefaultVet == currentUser.CurrentUser.RefVatId && p.PatientName.ToUpper().StartsWith(searchtext.ToUpper())).ToList();
                            lstPatient = lstPatient.OrderBy(p => p.LastName).ToList();
                        }
                        else if (pClientID != Guid.Empty && pReferringID != Guid.Empty)
                        {
                            // The client and referring filters are both added to the
                            // DefaultVet-scoped name prefix match.
                            lstPatient = currentUser.PatientSearchList.Where(p => p.DefaultVet == currentUser.CurrentUser.RefVatId && p.PatientName.ToUpper().StartsWith(searchtext.ToUpper()) && p.ClientID == pClientID && p.ReferringVet == pReferringID).ToList();
                            lstPatient = lstPatient.OrderBy(p => p.LastName).ToList();
                        }
                        else if (pClientID != Guid.Empty)
                        {
                            // With only a client ID, the prefix match is narrowed by ClientID
                            // under the DefaultVet scope.
                            lstPatient = currentUser.PatientSearchList.Where(p => p.DefaultVet == currentUser.CurrentUser.RefVatId && p.PatientName.ToUpper().StartsWith(searchtext.ToUpper()) && p.ClientID == pClientID).ToList();
                            lstPatient = lstPatient.OrderBy(p => p.LastName).ToList();
                        }
                        else if (pReferringID != Guid.Empty)
                        {
                            // With only a referring ID, the prefix match is narrowed by
                            // ReferringVet, separate from the DefaultVet scope.
                            lstPatient = currentUser.PatientSearchList.Where(p => p.DefaultVet == currentUser.CurrentUser.RefVatId && p.PatientName.ToUpper().StartsWith(searchtext.ToUpper()) && p.ReferringVet == pReferringID).ToList();
                            lstPatient = lstPatient.OrderBy(p => p.LastName).ToList();
                        }
                        else
                        {
                            lstPatient = currentUser.PatientSearchList.Where(p => p.DefaultVet == currentUser.CurrentUser.RefVatId && p.PatientName.ToUpper().StartsWith(searchtext.ToUpper())).ToList();
                            lstPatient = lstPatient.OrderBy(p => p.LastName).ToList();
                        }
                    }
                }
                else
                {
                    // Any other role value gets no vet scoping, even with a RefVatId and a passing
                    // permission. Such users search every cached patient under the same ID and
                    // name rules.
                    if (char.IsDigit(searchtext, 0))
                    {
                        if (pClientID == Guid.Empty && pReferringID == Guid.Empty)
                        {
                            // Without scoping or optional IDs, every cached patient whose
                            // PatientID equals searchtext is returned.
                            lstPatient = currentUser.PatientSearchList.Where(p => p.PatientID == searchtext).ToList();
                            lstPatient = lstPatient.OrderBy(p => p.PatientID).ToList();
                        }
                        else if (pClientID != Guid.Empty && pReferringID != Guid.Empty)
                        {
                            // The client and referring IDs are matched directly against each
                            // patient's ClientID and ReferringVet, with no RefVatId involved.
                            lstPatient = currentUser.PatientSearchList.Where(p => p.PatientID == searchtext && p.ClientID == pClientID && p.ReferringVet == pReferringID).ToList();
                            lstPatient = lstPatient.OrderBy(p => p.PatientID).ToList();
                        }
                        else if (pClientID != Guid.Empty)
                        {
                            lstPatient = currentUser.PatientSearchList.Where(p => p.PatientID == searchtext && p.ClientID == pClientID).ToList();
                            lstPatient = lstPatient.OrderBy(p => p.PatientID).ToList();
                        }
                        else if (pReferringID != Guid.Empty)
                        {
                            lstPatient = currentUser.PatientSearchList.Where(p => p.PatientID == searchtext && p.ReferringVet == pReferringID).ToList();
                            lstPatient = lstPatient.OrderBy(p => p.PatientID).ToList();
                        }
                        else
                        {
                            lstPatient = currentUser.PatientSearchList.Where(p => p.PatientID == searchtext).ToList();
                            lstPatient = lstPatient.OrderBy(p => p.PatientID).ToList();
                        }
                    }
                    else
                    {
                        if (pClientID == Guid.Empty && pReferringID == Guid.Empty)
                        {
                            // Without scoping or optional IDs, this returns every cached patient
                            // whose upper-cased name starts with the upper-cased search text.
                            lstPatient = currentUser.PatientSearchList.Where(p => p.PatientName.ToUpper().StartsWith(searchtext.ToUpper())).ToList();
                            lstPatient = lstPatient.OrderBy(p => p.LastName).ToList();
                        }
                        else if (pClientID != Guid.Empty && pReferringID != Guid.Empty)
                        {
                            lstPatient = currentUser.PatientSearchList.Where(p => p.PatientName.ToUpper().StartsWith(searchtext.ToUpper()) && p.ClientID == pClientID && p.ReferringVet == pReferringID).ToList();
                            lstPatient = lstPatient.OrderBy(p => p.LastName).ToList();
                        }
                        else if (pClientID != Guid.Empty)
                        {
                            lstPatient = currentUser.PatientSearchList.Where(p => p.PatientName.ToUpper().StartsWith(searchtext.ToUpper()) && p.ClientID == pClientID).ToList();
                            lstPatient = lstPatient.OrderBy(p => p.LastName).ToList();
                        }
                        else if (pReferringID != Guid.Empty)
                        {
                            lstPatient = currentUser.PatientSearchList.Where(p => p.PatientName.ToUpper().StartsWith(searchtext.ToUpper()) && p.ReferringVet == pReferringID).ToList();
                            lstPatient = lstPatient.OrderBy(p => p.LastName).ToList();
                        }
                        else
                        {
                            lstPatient = currentUser.PatientSearchList.Where(p => p.PatientName.ToUpper().StartsWith(searchtext.ToUpper())).ToList();
                            lstPatient = lstPatient.OrderBy(p => p.LastName).ToList();
                        }
                    }
                }
            }
            else
            {
                // This branch is reached when the user has no RefVatId or IsAllRole rejects the
                // screen permission. It uses the same unscoped predicates as the branch above.
                if (char.IsDigit(searchtext, 0))
                {
                    // For example, with searchtext "42", a client ID C and no referring ID, the
                    // first two tests fail. The pClientID branch then returns patients with ID
                    // "42" and ClientID C.
                    if (pClientID == Guid.Empty && pReferringID == Guid.Empty)
                    {
                        lstPatient = currentUser.PatientSearchList.Where(p => p.PatientID == searchtext).ToList();
                        lstPatient = lstPatient.OrderBy(p => p.PatientID).ToList();
                    }
                    else if (pClientID != Guid.Empty && pReferringID != Guid.Empty)
                    {
                        // Both optional IDs must match alongside the exact PatientID.
                        lstPatient = currentUser.PatientSearchList.Where(p => p.PatientID == searchtext && p.ClientID == pClientID && p.ReferringVet == pReferringID).ToList();
                        lstPatient = lstPatient.OrderBy(p => p.PatientID).ToList();
                    }
                    else if (pClientID != Guid.Empty)
                    {
                        lstPatient = currentUser.PatientSearchList.Where(p => p.PatientID == searchtext && p.ClientID == pClientID).ToList();
                        lstPatient = lstPatient.OrderBy(p => p.PatientID).ToList();
                    }
                    else if (pReferringID != Guid.Empty)
                    {
                        lstPatient = currentUser.PatientSearchList.Where(p => p.PatientID == searchtext && p.ReferringVet == pReferringID).ToList();
                        lstPatient = lstPatient.OrderBy(p => p.PatientID).ToList();
                    }
                    else
                    {
                        lstPatient = currentUser.PatientSearchList.Where(p => p.PatientID == searchtext).ToList();
                        lstPatient = lstPatient.OrderBy(p => p.PatientID).ToList();
                    }
                }
                else
                {
                    if (pClientID == Guid.Empty && pReferringID == Guid.Empty)
                    {
                        // Prefix matching here spans the whole cached list. A one-letter search
                        // such as "a" can return a large share of it, sorted by LastName.
                        lstPatient = currentUser.PatientSearchList.Where(p => p.PatientName.ToUpper().StartsWith(searchtext.ToUpper())).ToList();
                        lstPatient = lstPatient.OrderBy(p => p.LastName).ToList();
                    }
                    else if (pClientID != Guid.Empty && pReferringID != Guid.Empty)
                    {
                        // In name mode, both optional filters narrow the prefix matches by
                        // ClientID and ReferringVet.
                        lstPatient = currentUser.PatientSearchList.Where(p => p.PatientName.ToUpper().StartsWith(searchtext.ToUpper()) && p.ClientID == pClientID && p.ReferringVet == pReferringID).ToList();
                        lstPatient = lstPatient.OrderBy(p => p.LastName).ToList();
                    }
                    else if (pClientID != Guid.Empty)
                    {
                        lstPatient = currentUser.PatientSearchList.Where(p => p.PatientName.ToUpper().StartsWith(searchtext.ToUpper()) && p.ClientID == pClientID).ToList();
                        lstPatient = lstPatient.OrderBy(p => p.LastName).ToList();
                    }
                    else if (pReferringID != Guid.Empty)
                    {
                        // With only a referring ID, the prefix matches are kept only where
                        // ReferringVet equals pReferringID.
                        lstPatient = currentUser.PatientSearchList.Where(p => p.PatientName.ToUpper().StartsWith(searchtext.ToUpper()) && p.ReferringVet == pReferringID).ToList();
                        lstPatient = lstPatient.OrderBy(p => p.LastName).ToList();
                    }
                    else
                    {
                        lstPatient = currentUser.PatientSearchList.Where(p => p.PatientName.ToUpper().StartsWith(searchtext.ToUpper())).ToList();
                        lstPatient = lstPatient.OrderBy(p => p.LastName).ToList();
                    }
                }
            }

            // The returned list comes from whichever branch ran and is empty when nothing matched.
            // It is never the caller's original list object.
            return lstPatient;
        }
        #endregion
    }
}
