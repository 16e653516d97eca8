/*
 * Holds one practice's configuration as a flat set of properties: display and unit choices, admin
 * name, file ids, welcome email texts, dental chart option flags, note template texts with their
 * update flags, and navigation objects for the practice, files and per-screen lock rules. It has
 * no behavior and no checks, so any pairing between flags and values is left to the code that
 * fills it.
 */
using System;
using System.Collections.Generic;

namespace EVVETIA.Objects.Models.Admin
{
    public class PracticeSettingModel : BaseClass
    {
        #region Model Properties

        public Guid ID { get; set; }
        public Guid PracticeID { get; set; }
        public bool IsCanineSelected { get; set; }

        public string DateFormat { get; set; }
        public string PracticeLogoFileName { get; set; }
        public string PracticeLogoFilePath { get; set; }
        public bool IsReferringVetAccept { get; set; }

        public string AdminFname { get; set; }
        public string AdminLname { get; set; }
        /// <summary>
        /// AdmissionConsentFileID and AnestheticMonitoringChartFileID are plain Guids. The matching
        /// FileModel properties below are separate, and nothing here fills or checks them from
        /// these ids.
        /// </summary>
        public Guid AdmissionConsentFileID { get; set; }
        public Guid CreatedBy { get; set; }
        public Guid ModifiedBy { get; set; }

        /// <summary>
        /// The unit ids here and the WeightUOM and TemperatureUOM strings further down are
        /// independent, so changing an id does not change the unit text.
        /// </summary>
        public int WeightUOMID { get; set; }
        public int NumberOFCount { get; set; }

        public string ClientWelcomeEmailText { get; set; }
        public string ReferringVetWelcomeEmailTex { get; set; }

        public string Practice_ContactEmail { get; set; }

        /// <summary>
        /// A single int total; the individual role values that made it up are not kept in this
        /// model.
        /// </summary>
        public int SumOfRoleBitValue { get; set; }

        public int TemperatureUOMID { get; set; }
        #region EOL Admin definitions
        public Guid DefaultVetId { get; set; }
        public Guid AnestheticMonitoringChartFileID { get; set; }
        public bool IsPlaqueandCalculusIndex { get; set; }
        public bool IsFESelected { get; set; }
        public bool IsMobilitySelected { get; set; }
        public bool IsGISelected { get; set; }
        public bool IsPDSelected { get; set; }
        public bool IsCHSelected { get; set; }
        public bool IsPALBRSelected { get; set; }
        public bool IsGBIBRSelected { get; set; }
        public bool IsWorstPDScore { get; set; }
        public bool IsRADtaken { get; set; }
        public bool IsMobilitySelectedTeeth { get; set; }
        public bool IsCastorID { get; set; }
        public bool IsFESelectedTeeth { get; set; }

        /// <summary>
        /// Each IsXUpdate flag below has a matching XTemplate string further down, for case
        /// summary, consultation, master problem list, progress notes and recheck; each flag and
        /// its template are set independently.
        /// </summary>
        public bool IsDentalChartSettings { get; set; }
        public bool IsCaseSummaryUpdate { get; set; }
        public bool IsConsultationUpdate { get; set; }
        public bool IsMasterProblemListUpdate { get; set; }
        public bool IsProgressNotesUpdate { get; set; }
        public bool IsRecheckUpdate { get; set; }
        public bool IsAnestheticLocalDateTime { get; set; }

        public bool IsAbbreviationSearch { get; set; }
        public bool IsMedicalDescriptionSearch { get; set; }

        public string CaseSummaryTemplate { get; set; }

        public string ConsultationTemplate { get; set; }

        public string MasterProblemListTemplate { get; set; }

        public string ProgressNotesTemplate { get; set; }

        public string RecheckTemplate { get; set; }
        public string WeightUOM { get; set; }
        public string TemperatureUOM { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// Unlike SystemSettingModel.ContactUsLink, this property carries no URL pattern attribute,
        /// so any text is accepted here.
        /// </summary>
        public string ContactUsLink { get; set; }

        #endregion



        #endregion
        #region Navigation Properties

        public PracticeModel PracticeDetails { get; set; }
        public FileModel AdmissionConsentFileDetail { get; set; }
        public FileModel AnestheticMonitoringChartFileDetail { get; set; }
        /// <summary>
        /// Not created by this class, so it is null until assigned; add to it only after a list has
        /// been set.
        /// </summary>
        public List<LockSettingModel> LockSetting { get; set; }

        #endregion

    }
}
