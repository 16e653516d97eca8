/*
 * Carries settings values as a plain mutable object: every member is an auto-property with no
 * validation or derived values, so whoever builds it must fill each field and keep related fields
 * consistent. Unset members hold type defaults: false for flags, zero for numeric IDs, and null
 * for strings, nested models and lists.
 */
using System;
using System.Collections.Generic;
using EVVETIA.Objects.Models.Master;
using EVVETIA.Objects.Models.User;

namespace EVVETIA.Objects.Models.Admin
{
    public class UserSetting
    {
        public bool IsCanineSelected { get; set; }
        public string DateFormat { get; set; }
        public string PracticeLogoFilePath { get; set; }
        public string PracticeName { get; set; }
        public bool IsReferringVetAccept { get; set; }
        /// <summary>
        /// Nothing ties this ID to the WeightUOM text; each is set on its own and they can
        /// disagree.
        /// </summary>
        public int WeightUOMID { get; set; }
        public int NumberOFCount { get; set; }

        public string ClientWelcomeEmailText { get; set; }
        public string ReferringVetWelcomeEmailTex { get; set; }
        public string Practice_ContactEmail { get; set; }
        /// <summary>
        /// Stored as given; this class does no bit operations on it.
        /// </summary>
        public int SumOfRoleBitValue { get; set; }
        public bool IsCaseSummaryUpdate { get; set; }
        public bool IsConsultationUpdate { get; set; }
        public bool IsMasterProblemListUpdate { get; set; }
        public bool IsProgressNotesUpdate { get; set; }
        public bool IsRecheckUpdate { get; set; }
        /// <summary>
        /// Likewise independent of TemperatureUOM; setting one does not update the other.
        /// </summary>
        public int TemperatureUOMID { get; set; }
        public bool IsPlaqueandCalculusIndex { get; set; }
        public Boolean IsFESelected { get; set; }
        public Boolean IsMobilitySelected { get; set; }
        public Boolean IsGISelected { get; set; }
        public Boolean IsPDSelected { get; set; }
        public Boolean IsCHSelected { get; set; }
        public Boolean IsPALBRSelected { get; set; }
        public Boolean IsGBIBRSelected { get; set; }
        public Boolean IsWorstPDScore { get; set; }
        public Boolean IsRADtaken { get; set; }
        public Boolean IsMobilitySelectedTeeth { get; set; }
        public Boolean IsCastorID { get; set; }
        public Boolean IsFESelectedTeeth { get; set; }
        public Boolean IsAnestheticLocalDateTime { get; set; }
        public Boolean IsAbbreviationSearch { get; set; }
        public Boolean IsMedicalDescriptionSearch { get; set; }
        public Boolean IsResearch { get; set; }
        /// <summary>
        /// Unrelated in code to IsResearch; it keeps the default DateTime value unless assigned.
        /// </summary>
        public DateTime ResearchDate { get; set; }
        public bool IsDentalChartSettings { get; set; }
        public string WeightUOM { get; set; }
        public string TemperatureUOM { get; set; }
        public string BasePath { get; set; }
        public string AboutUsLink { get; set; }
        public string TrialLink { get; set; }        
        public Guid DefaultVetId { get; set; }
        /// <summary>
        /// ID, PracticeID and DefaultVetId are separate Guids with no link enforced between them
        /// here.
        /// </summary>
        public Guid ID { get; set; }
        public Guid PracticeID { get; set; }
        public int MasterPracticeCountryID { get; set; }
        public string LogoFilePath { get; set; }
        public string ContactUsLink { get; set; }
        /// <summary>
        /// Nested models start null, so reads through them need an assigned instance first.
        /// </summary>
        public LogonModel CurrentUser { get; set; }
        public SystemSettingModel SystemSetting { get; set; }
        /// <summary>
        /// Every list starts null rather than empty; adding items requires assigning a list first.
        /// </summary>
        public List<DiagnosisProcedureModel> DiagnosisProcedure { get; set; }        
        public List<CommonModel> PatientSearchList { get; set; }
        public List<CommonModel> ClientSearchList { get; set; }
        public List<CommonModel> ClientListForDDL { get; set; }
        public List<CommonIdModel> CountryListForDDL { get; set; }
        public List<CommonModel> ReferringVetSearchList { get; set; }
        public List<CommonIdModel> TemplateTagList { get; set; }
    }
}
