/*
 * Supplies shared lookup data for the Windows client: report images for a note, a fixed country
 * list, states for a country, and clients who have patients. The state, image and client-dropdown
 * lookups each pack their filter values into a dynamic ExpandoObject and pass it to
 * APIHelper.GetJsonAsync with a route and the APP source identifier. The two client methods share
 * the static currentUser field, filling it from AppHelper.GetCurrentUserSetting when it is still
 * null, and narrow results by the user's role and screen permission.
 */
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Win.Helpers;
using QuickZip.IO.PIDL.UserControls;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EVVETIA.Win.ViewModels.Common
{
  public static partial class CommonResource
  {
    /// <summary>
    /// Sends the note id to the report-images route and returns whatever list the API helper
    /// produces.
    /// </summary>
    public static List<FileModel> GetImagesShownOnReportByNoteId(Guid noteId)
    {
      var lstFileModel = new List<FileModel>();
      dynamic mymodelimg = new System.Dynamic.ExpandoObject();

      mymodelimg.noteId = noteId;

      // Unlike the other calls here, this one also passes the time zone string stored under
      // "LocalTimeZone" in the application properties.
      lstFileModel = APIHelper<List<FileModel>>.GetJsonAsync(ServiceRouteData.App.Notes.GET_IMAGESSHOWNONREPORT_BY_NOTEID, SourceIdenfifier.APP, mymodelimg, System.Windows.Application.Current.Properties["LocalTimeZone"].ToString());
      return lstFileModel;
    }
    /// <summary>
    /// Builds the country list locally without a server call: IDs 1, 2 and 3, with 3 as the
    /// catch-all "Other".
    /// </summary>
    public static ListCommonIdModel BindCountry()
    {

      var lstCommonModel = new ListCommonIdModel();


      lstCommonModel.Add(new CommonIdModel()
      {
        ID = 1,
        Name = "United States",
      });
      lstCommonModel.Add(new CommonIdModel()
      {
        ID = 2,
        Name = "Canada",
      });
       lstCommonModel.Add(new CommonIdModel()
      {
        ID = 3,
        Name = "Other",
      });
      return lstCommonModel;
    }

    /// <summary>
    /// The country ID, such as 1 for United States from BindCountry, is sent as countryId to fetch
    /// that country's states for a dropdown.
    /// </summary>
    public static ListCommonIdModel FillState(int pCountryID)
    {
     
      var result = new ListCommonIdModel();
      dynamic mymodelstate = new System.Dynamic.ExpandoObject();

      mymodelstate.countryId = pCountryID;

      result = APIHelper<ListCommonIdModel>.GetJsonAsync(ServiceRouteData.App.Common.Master.GET_MASTERSTATE_BY_COUNTRY_DDL, SourceIdenfifier.APP, mymodelstate);
      
      return result;
    }

    public static ListCommonModel BindClientHasPatients(string pScreenName, string searchytext)
    {
	    // Without a connection the user is notified and null is returned, so callers must handle a
	    // null list.
	    if (!AppNetworkListUser.IsInternetAvailable())
	    {
		    NoInternetConnection();
		    return null;
	    }
      
      var filterClient = new ListCommonModel();
      dynamic mymodelclient = new System.Dynamic.ExpandoObject();

      // All three ids start as the default Guid and are replaced below only when the user's role
      // and screen permission call for scoping.
      mymodelclient.clientId = new Guid();
      mymodelclient.refVetId = new Guid();
      mymodelclient.defVetId = new Guid();
      mymodelclient.nameFilter = searchytext;
      // Loads the shared user settings once; later calls reuse the cached object.
      if (currentUser == null)
      {
        currentUser = AppHelper.GetCurrentUserSetting();
      }
      var loginUserScreenPermission = currentUser.CurrentUser.Permissions.Find(x=> x.ScreenName == pScreenName);
      // A Client user passing IsChkAllRole for this screen is limited to their own ClientID;
      // Referring and Default users get their RefVatId in refVetId or defVetId.
      if (currentUser.CurrentUser.RoleBitValue == (int)EVVETIA.Win.Helpers.AppEnums.RoleCategory.Client && IsChkAllRole(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == pScreenName)))
      {
        mymodelclient.clientId = currentUser.CurrentUser.ClientID;
      }
      if (currentUser.CurrentUser.RoleBitValue == (int)EVVETIA.Win.Helpers.AppEnums.RoleCategory.Referring && IsChkAllRole(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == pScreenName)))
      {
        mymodelclient.refVetId = currentUser.CurrentUser.RefVatId;
      }
      if (currentUser.CurrentUser.RoleBitValue == (int)EVVETIA.Win.Helpers.AppEnums.RoleCategory.Default && IsChkAllRole(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == pScreenName)))
      {
        mymodelclient.defVetId = currentUser.CurrentUser.RefVatId;
      }


      filterClient = APIHelper<ListCommonModel>.GetJsonAsync(ServiceRouteData.App.Client.GET_CLIENT_HAS_PATIENTS_DDL, SourceIdenfifier.APP, mymodelclient);
      return filterClient;
    }

    /// <summary>
    /// Filters the cached ClientSearchList in memory instead of calling the server, and the
    /// lstClient argument is replaced in every branch.
    /// </summary>
    public static List<CommonModel> GetAllClientsHasPatient(string clientsearchtext,List<CommonModel> lstClient, string pScreenName, Guid pRcvreferringVetID = new Guid())
    {
      if (currentUser == null)
      {
        currentUser = AppHelper.GetCurrentUserSetting();
      }
      if (currentUser.CurrentUser.RoleBitValue == (int)EVVETIA.Win.Helpers.AppEnums.RoleCategory.Client && IsChkAllRole(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == pScreenName)))
      {
        // Both sides are upper-cased, so search text "sm" matches LastName "Smith".
        lstClient = currentUser.ClientSearchList.Where(p =>p.LastName.ToUpper().StartsWith(clientsearchtext.ToUpper()) && p.ClientID == currentUser.CurrentUser.ClientID).ToList();
      }
      else if (currentUser.CurrentUser.RoleBitValue == (int)EVVETIA.Win.Helpers.AppEnums.RoleCategory.Referring && IsChkAllRole(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == pScreenName)))
      {
        lstClient = currentUser.ClientSearchList.Where(p =>p.LastName.ToUpper().StartsWith(clientsearchtext.ToUpper()) && p.ReferringVet == currentUser.CurrentUser.RefVatId).ToList();
      }
      else if (currentUser.CurrentUser.RoleBitValue == (int)EVVETIA.Win.Helpers.AppEnums.RoleCategory.Default && IsChkAllRole(currentUser.CurrentUser.Permissions.Find(x => x.ScreenName == pScreenName)))
      {
        lstClient = currentUser.ClientSearchList.Where(p => p.LastName.ToUpper().StartsWith(clientsearchtext.ToUpper()) && p.DefaultVet == currentUser.CurrentUser.RefVatId).ToList();
      }
      else
      {
        // Users outside the role branches see all name matches unless a referring vet id is given,
        // which then narrows by ReferringVet.
        if (pRcvreferringVetID == Guid.Empty)
        {
          lstClient = currentUser.ClientSearchList.Where(p => p.LastName.ToUpper().StartsWith(clientsearchtext.ToUpper())).ToList();
        }
        else
        {
          lstClient = currentUser.ClientSearchList.Where(p => p.LastName.ToUpper().StartsWith(clientsearchtext.ToUpper()) && p.ReferringVet == pRcvreferringVetID).ToList();
        }
      }
      // The anonymous-type projection makes Distinct compare the five fields by value, so two
      // entries that differ only in vet or client ids collapse into one.
      return lstClient.Select(m => new { m.ID, m.Name, m.OrderbyName, m.LastName, m.FirstName }).ToList().Distinct().Select(m => new CommonModel { ID = m.ID, Name = m.Name, OrderbyName = m.OrderbyName, LastName = m.LastName, FirstName = m.FirstName }).ToList().Distinct().ToList();
    }
  }


}
