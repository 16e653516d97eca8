/*
 * Fetches note templates, patients, note flowsheet rows and practice settings from the service for
 * the Windows client. Each method packs its arguments into an ExpandoObject and passes it to
 * APIHelper<T>.GetJsonAsync with a route constant and the EVVETIA_WIN source identifier. It then
 * returns whatever that call yields, typed as T. The only state shared between methods is
 * currentUser, which the practice-settings lookup fills on first use.
 */
using System;
using System.Collections.Generic;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Constants;
using EVVETIA.Win.Helpers;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Patient;

namespace EVVETIA.Win.ViewModels.Common
{
    public static partial class CommonResource
    {

        public static NoteTemplatesModel GetNoteTemplateById(Guid ID)
        {
            NoteTemplatesModel noteModel = new NoteTemplatesModel();
            // The dynamic object carries the request values, and its property names are what
            // GetJsonAsync receives, so renaming one changes the data that is sent.
            dynamic csvmModel = new System.Dynamic.ExpandoObject();
            csvmModel.ID = ID;
            // The NoteTemplatesModel created above is replaced by this result, so the method
            // returns only what the service call gives back.
            noteModel = APIHelper<NoteTemplatesModel>.GetJsonAsync(ServiceRouteData.App.Common.Settings.GET_NOTETEMPLATE_BY_ID, SourceIdenfifier.EVVETIA_WIN, csvmModel);
            return noteModel;
        }


        /// <summary>
        /// Gets the note template with replace tag value.
        /// </summary>
        /// <param name="ID">The identifier.</param>
        /// <param name="patientId">The patient identifier.</param>
        /// <param name="pDateFormate">The p date formate.</param>
        /// <param name="IsTagsReplaced">if set to <c>true</c> [is tags replaced].</param>
        /// <param name="pRecordDate">The p record date.</param>
        /// <returns></returns>
        public static PatientModel GetNoteTemplateWithReplaceTagValue(Guid ID, Guid patientId, string pDateFormate, bool IsTagsReplaced, string pRecordDate)
        {
            PatientModel noteModel = new PatientModel();
            dynamic csvmModel = new System.Dynamic.ExpandoObject();
            // Five values go into the request: the template, the patient, the date format, the
            // IsTagsReplaced flag and the record date. None of them is checked here before it is
            // sent.
            csvmModel.ID = ID;
            csvmModel.patientId = patientId;
            csvmModel.pDateFormate = pDateFormate;
            csvmModel.IsTagsReplaced = IsTagsReplaced;
            csvmModel.pRecordDate = pRecordDate;
            noteModel = APIHelper<PatientModel>.GetJsonAsync(ServiceRouteData.App.Patient.GET_NOTETEMPLATE_WITHREPLACE_TAGVALUE, SourceIdenfifier.EVVETIA_WIN, csvmModel);
            return noteModel;
        }

        /// <summary>
        /// Gets the patient by identifier.
        /// </summary>
        /// <param name="patientId">The patient identifier.</param>
        /// <returns></returns>
        public static PatientModel GetPatientById(Guid patientId)
        {
            PatientModel patientModel = new PatientModel();
            dynamic csvmModel = new System.Dynamic.ExpandoObject();
            // Only the patient identifier is sent, under the property name patientId.
            csvmModel.patientId = patientId;
            patientModel = APIHelper<PatientModel>.GetJsonAsync(ServiceRouteData.App.Patient.GET_PATIENT_BY_ID, SourceIdenfifier.EVVETIA_WIN, csvmModel);
            return patientModel;
        }

        /// <summary>
        /// Gets the note flowsheet detail by note identifier.
        /// </summary>
        /// <param name="noteId">The note identifier.</param>
        /// <returns></returns>
        public static List<NoteFlowsheetModel> GetNoteFlowsheetDetailByNoteId(Guid noteId)
        {
            List<NoteFlowsheetModel> noteFlowsheetModelsList = new List<NoteFlowsheetModel>();
            dynamic csvmModel = new System.Dynamic.ExpandoObject();
            csvmModel.noteId = noteId;
            // The time zone is read from Application.Current.Properties. If the LocalTimeZone key
            // is missing, the lookup yields null and ToString throws NullReferenceException, so
            // the key must be set before this runs.
            noteFlowsheetModelsList = APIHelper<List<NoteFlowsheetModel>>.GetJsonAsync(ServiceRouteData.App.Notes.GET_NOTE_FLOWSHEET_DETAIL_BY_NOTEID, SourceIdenfifier.EVVETIA_WIN, csvmModel, System.Windows.Application.Current.Properties["LocalTimeZone"].ToString());
            return noteFlowsheetModelsList;
        }

        /// <summary>
        /// Gets the practice settings by identifier.
        /// </summary>
        /// <param name="PracticeID">The practice identifier.</param>
        /// <returns></returns>
        public static PracticeSettingModel GetPracticeSettingsById(Guid PracticeID)
        {
            // currentUser is a field shared across the class. It is loaded from AppHelper only
            // while it is null and is then reused by later calls.
            if (currentUser == null)
            {
                currentUser = AppHelper.GetCurrentUserSetting();
            }
            dynamic XLSModel = new System.Dynamic.ExpandoObject();
            // The request value is taken from the current user's PracticeID and sent under the
            // name clientUserId.
            XLSModel.clientUserId = currentUser.CurrentUser.PracticeID;
            PracticeSettingModel xlsModel = new PracticeSettingModel();
            xlsModel = APIHelper<PracticeSettingModel>.GetJsonAsync(ServiceRouteData.App.Common.Settings.GET_PRACTICE_SETTINGS, SourceIdenfifier.EVVETIA_WIN, XLSModel);
            return xlsModel;
        }
    }
}
