/*
 * Holds one practice's settings as plain auto-properties: display and unit choices, welcome email
 * texts, contact details, feature and chart flags, and ids of linked records. Nothing here
 * validates or derives values, so each property returns exactly what was last assigned.
 */
using EVVETIA.Objects.Proxies.Common;
using System;
using System.Web;

namespace EVVETIA.Objects.Proxies.Admin
{
    /// <summary>
    /// Extends RecordIdentifierProxy like the other admin proxies. Any Guid property not assigned
    /// stays Guid.Empty, and any bool stays false.
    /// </summary>
    public class PracticeSettingProxy : RecordIdentifierProxy
    {
        public Guid ID { get; set; }
        public Guid PracticeID { get; set; }
        public bool IsCanineSelected { get; set; }
        public String DateFormat { get; set; }
        public bool IsReferringVetAccept { get; set; }
        public Guid AdmissionConsentFileID { get; set; }
        public int WeightUOMID { get; set; }
        public int NumberOFCount { get; set; }
        public string ClientWelcomeEmailText { get; set; }
        public string ReferringVetWelcomeEmailTex { get; set; }
        public string Practice_ContactEmail { get; set; }
        public bool IsPlaqueandCalculusIndex { get; set; }
        /// <summary>
        /// Stored as a single combined int. This class does not split it into separate values.
        /// </summary>
        public int SumOfRoleBitValue { get; set; }
        public Guid AnestheticMonitoringChartFileID { get; set; }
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
        public bool IsDentalChartSettings { get; set; }
        public int TemperatureUOMID { get; set; }
        public Guid DefaultVetId { get; set; }
        public string ContactUsLink { get; set; }
    }
}
