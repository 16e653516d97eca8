/*
 * Fetches vet dropdown lists and note records from the web service through APIHelper, and shifts
 * times from Eastern to the local zone. Each fetch packs its query values into an ExpandoObject
 * and returns the model that GetJsonAsync gives back. The single-flag vet overload also stores its
 * result in the shared ActiveVetList or AllVetList. Note fetches read "LocalTimeZone" from the
 * application properties, so that value must be set before they run.
 */
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Patient;
using System;
using System.Dynamic;
using System.Windows;
using System.Windows.Controls;

namespace EVVETIA.Win.ViewModels.Common
{
    public static partial class CommonResource
    {
        #region Vet List
        public static ListCommonModel BindVetDropdown(bool isReferring, bool isActive)
        {
            ListCommonModel result = new ListCommonModel();
            dynamic param = new ExpandoObject();
            param.isReferring = isReferring;
            param.isActive = isActive;
            param.vetId = Guid.Empty;
            result = APIHelper<ListCommonModel>.GetJsonAsync(ServiceRouteData.App.Doctor.GET_VET_DDL, SourceIdenfifier.WIN, param);
            return result;
        }
        /// <summary>
        /// Always sends isReferring false. A true flag stores the result in ActiveVetList and a
        /// false flag stores it in AllVetList, replacing any earlier list.
        /// </summary>
        public static ListCommonModel BindVetDropdown(bool isActive)
        {
            if (isActive == true)
            {
                dynamic param = new ExpandoObject();
                param.isReferring = false;
                param.isActive = isActive;
                param.vetId = Guid.Empty;
                ActiveVetList = APIHelper<ListCommonModel>.GetJsonAsync(ServiceRouteData.App.Doctor.GET_VET_DDL, SourceIdenfifier.WIN, param);
                return ActiveVetList;
            }
            else
            {
                dynamic param = new ExpandoObject();
                param.isReferring = false;
                param.isActive = isActive;
                param.vetId = Guid.Empty;
                AllVetList = APIHelper<ListCommonModel>.GetJsonAsync(ServiceRouteData.App.Doctor.GET_VET_DDL, SourceIdenfifier.WIN, param);
                return AllVetList;
            }
        }
        #endregion

        #region Notes
        public static NotesModel GetNoteById(Guid noteId)
        {
            NotesModel result = new NotesModel();
            dynamic param = new ExpandoObject();
            param.noteId = noteId;
            // If the "LocalTimeZone" property is missing, the indexer yields null and ToString
            // throws.
            return APIHelper<NotesModel>.GetJsonAsync(ServiceRouteData.App.Notes.GET_NOTE_BY_ID, SourceIdenfifier.WIN, param, Application.Current.Properties["LocalTimeZone"].ToString());
        }
        public static DateTime ConvertTimeZone(DateTime data)
        {
            try
            {
                TimeZoneInfo localZone = TimeZoneInfo.Local;
                // Reads data as Eastern time and converts it to this machine's zone, so 09:00
                // Eastern becomes 08:00 on a Central machine.
                return TimeZoneInfo.ConvertTimeBySystemTimeZoneId(data, "Eastern Standard Time", localZone.Id);
            }
            catch (Exception)
            {
                // Any failure returns the input unchanged, such as an unknown zone id or a
                // Local-kind value that conflicts with the Eastern source.
                return data;
            }
        }

        public static NotesModel GetNoteDetailById(Guid noteId)
        {
            NotesModel result = new NotesModel();
            dynamic param = new ExpandoObject();
            param.noteId = noteId;
            return APIHelper<NotesModel>.GetJsonAsync(ServiceRouteData.App.Notes.GET_NOTE_DETAIL_BY_ID, SourceIdenfifier.WIN, param, Application.Current.Properties["LocalTimeZone"].ToString());
        }
        #endregion

    }
}
