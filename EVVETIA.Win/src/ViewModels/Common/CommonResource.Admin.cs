using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Win.Helpers;

namespace EVVETIA.Win.ViewModels.Common
{
    /// <summary>
    /// What the administration screens share: refreshing the signed-in user's cached setting after
    /// the practice's settings changed, and the practice settings' lists of note templates and of
    /// lockable record types.
    /// </summary>
    public static partial class CommonResource
    {
        /// <summary>
        /// Reads the practice's settings again (GetPracticeSettings) into the user setting and stores
        /// it as the application's "UserSetting" again, with the practice's date format as
        /// "DateTimeFormate". Without an answer the setting is stored as it is. Null does nothing.
        /// </summary>
        public static void RefreshUserSetting(UserSetting setting)
        {
            if (setting == null)
            {
                return;
            }
            if (setting.CurrentUser != null)
            {
                dynamic request = new System.Dynamic.ExpandoObject();
                request.clientUserId = setting.CurrentUser.PracticeID;
                PracticeSettingModel practice = APIHelper<PracticeSettingModel>.GetJsonAsync(ServiceRouteData.App.Common.Settings.GET_PRACTICE_SETTINGS, SourceIdenfifier.EVVETIA_WIN, request);
                if (practice != null)
                {
                    ApplyPracticeSetting(setting, practice);
                    ApplicationStorage.Set("DateTimeFormate", practice.DateFormat);
                }
            }
            ApplicationStorage.Set(APIRouterProps.UserSetting, setting);
        }

        /// <summary>
        /// Copies the practice's settings that the screens read from the user setting.
        /// </summary>
        public static void ApplyPracticeSetting(UserSetting setting, PracticeSettingModel practice)
        {
            setting.WeightUOMID = practice.WeightUOMID;
            setting.NumberOFCount = practice.NumberOFCount;
            setting.IsCanineSelected = practice.IsCanineSelected;
            setting.DateFormat = practice.DateFormat;
            setting.PracticeLogoFilePath = practice.PracticeLogoFilePath;
            setting.IsReferringVetAccept = practice.IsReferringVetAccept;
            setting.TemperatureUOMID = practice.TemperatureUOMID;
            setting.IsPlaqueandCalculusIndex = practice.IsPlaqueandCalculusIndex;
            setting.IsFESelected = practice.IsFESelected;
            setting.IsMobilitySelected = practice.IsMobilitySelected;
            setting.IsGISelected = practice.IsGISelected;
            setting.IsPDSelected = practice.IsPDSelected;
            setting.IsAnestheticLocalDateTime = practice.IsAnestheticLocalDateTime;
            setting.IsAbbreviationSearch = practice.IsAbbreviationSearch;
            setting.IsMedicalDescriptionSearch = practice.IsMedicalDescriptionSearch;
            setting.IsCHSelected = practice.IsCHSelected;
            setting.IsPALBRSelected = practice.IsPALBRSelected;
            setting.IsGBIBRSelected = practice.IsGBIBRSelected;
            setting.IsWorstPDScore = practice.IsWorstPDScore;
            setting.IsRADtaken = practice.IsRADtaken;
            setting.IsFESelectedTeeth = practice.IsFESelectedTeeth;
            setting.IsMobilitySelectedTeeth = practice.IsMobilitySelectedTeeth;
            setting.IsCastorID = practice.IsCastorID;
            setting.IsDentalChartSettings = practice.IsDentalChartSettings;
            setting.WeightUOM = practice.WeightUOM;
            setting.TemperatureUOM = practice.TemperatureUOM;
            setting.DefaultVetId = practice.DefaultVetId;
        }

        /// <summary>
        /// The note templates the practice settings edit, by the IDs the save reads
        /// (1 Case Summary, 2 Consultation, 3 Master Problem List, 4 Progress Notes, 5 Recheck);
        /// they are added to the given list.
        /// </summary>
        public static void BindDefaultTemplates(ref ListCommonIdModel list)
        {
            if (list == null)
            {
                list = new ListCommonIdModel();
            }
            list.Add(new CommonIdModel { ID = 1, Name = "Case Summary" });
            list.Add(new CommonIdModel { ID = 2, Name = "Consultation" });
            list.Add(new CommonIdModel { ID = 3, Name = "Master Problem List" });
            list.Add(new CommonIdModel { ID = 4, Name = "Progress Notes" });
            list.Add(new CommonIdModel { ID = 5, Name = "Recheck" });
        }

        /// <summary>
        /// The kinds of medical record whose locking the practice settings set, by their note type
        /// numbers (NoteType), added to the given list.
        /// </summary>
        public static void BindRecordType(ref ListCommonIdModel list)
        {
            if (list == null)
            {
                list = new ListCommonIdModel();
            }
            list.Add(new CommonIdModel { ID = (int)NoteType.BodyWeight, Name = "Body Weight" });
            list.Add(new CommonIdModel { ID = (int)NoteType.BoneSoftTissueChart, Name = "Bone And Soft Tissue Chart" });
            list.Add(new CommonIdModel { ID = (int)NoteType.CaseSummary, Name = "Case Summary" });
            list.Add(new CommonIdModel { ID = (int)NoteType.Consultation, Name = "Consultation" });
            list.Add(new CommonIdModel { ID = (int)NoteType.DentalChart, Name = "Dental Chart" });
            list.Add(new CommonIdModel { ID = (int)NoteType.DischargeSummary, Name = "Discharge Summary" });
            list.Add(new CommonIdModel { ID = (int)NoteType.HospitalFlowsheetandNotes, Name = "Hospital Flowsheet and Notes" });
            list.Add(new CommonIdModel { ID = (int)NoteType.MasterProblemList, Name = "Master Problem List" });
            list.Add(new CommonIdModel { ID = (int)NoteType.OcclusalDentalChart, Name = "Occlusal Dental Chart" });
            list.Add(new CommonIdModel { ID = (int)NoteType.Recheck, Name = "Recheck" });
        }
    }
}
