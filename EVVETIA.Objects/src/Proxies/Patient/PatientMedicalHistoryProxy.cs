/*
 * Serves a patient's medical-history page by holding the client, vet and selected patient, the
 * patient list and the notes, and by turning the patients into drop-down items. GetReportUrl
 * decides for each note whether it has a report and builds four route parameters. These use the
 * logged-in user's practice and, for admission and consent forms, a file name that GetFileById
 * fetches from the notes API.
 */
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Web.Mvc;
namespace EVVETIA.Objects.Proxies.Patient
{
    public class PatientMedicalHistoryProxy
    {
        public int RoleBitValue { get; set; }
        public Guid ClientID { get; set; }

        public Guid RefVetID { get; set; }
        public string Multipal_RefVetID { get; set; }
        public Guid PatientID { get; set; }
        public string PatientName { get; set; }
        public string Species { get; set; }
        public string Breed { get; set; }
        public List<PatientProxy> Patients { get; set; }
        public List<MedicalHistoryProxy> MedicalHistories { get; set; }
        public List<MedicalHistoryProxy> ScreenRolePermission { get; set; }
        /// <summary>
        /// Empty list when Patients is null or empty; otherwise items sorted by PatientName, with
        /// the ID string as value and IsSelected as the selection flag, rebuilt on every read.
        /// </summary>
        public IEnumerable<SelectListItem> PatientsDDL
        {
            get
            {
                List<SelectListItem> _patientsDDL = new List<SelectListItem>();
                if (Patients != null && Patients.Count > 0)
                {
                    _patientsDDL = Patients.OrderBy(p => p.PatientName).Select(rm => new SelectListItem()
                    {
                        Text = rm.PatientName,
                        Value = rm.ID.ToString(),
                        Selected = rm.IsSelected
                    }).DefaultIfEmpty().ToList();
                }

                return _patientsDDL;
            }
        }

        /// <summary>
        /// False for a null list as well as an empty one.
        /// </summary>
        public bool HasRecords
        {
            get
            {
                return this.MedicalHistories == null ? false : this.MedicalHistories.Count > 0 ? true : false;
            }
        }

        /// <summary>
        /// Returns true only when the note has a report, and only then replaces retParams; on false
        /// the caller's list stays as passed. Both branches read PracticeID from GetLoggedInUser,
        /// so a user must be logged in. Entry order: record or file key, PatientID, screen or chart
        /// name, practice ID.
        /// </summary>
        public bool GetReportUrl(MedicalHistoryProxy medicalHistory, ref List<string> retParams)
        {
            bool ret = false;
            if (medicalHistory.NoteTypeEnum == NoteType.AdmissionAndConsentForm)
            {
                ret = true;
                retParams = new List<string>();
                // Passing RecordID through a string yields the same Guid; the first entry is the
                // note's file name without extension.
                retParams.Add(this.GetFileById(new Guid(medicalHistory.RecordID.ToString())));
                retParams.Add(this.PatientID.ToString());
                retParams.Add(medicalHistory.ScreenNameEnum.ToString());
                retParams.Add(EVVETIAHelper.GetLoggedInUser().PracticeID.ToString());
            }
            else
            {
                // Every other note type maps to a chart type, and ChartType.None means the note
                // has no report.
                ChartType chartType = EVVETIAHelper.GetChartType(medicalHistory.NoteTypeEnum);
                ret = chartType != ChartType.None;
                if (ret)
                {
                    retParams = new List<string>();
                    retParams.Add(medicalHistory.RecordID.ToString());
                    retParams.Add(this.PatientID.ToString());
                    retParams.Add(chartType.ToString());
                    retParams.Add(EVVETIAHelper.GetLoggedInUser().PracticeID.ToString());
                }
            }
            return ret;
        }
        /// <summary>
        /// Fetches the note by ID through APIHelper and takes the first file whose FileName
        /// contains "Admission" (a case-sensitive match). A Path of "docs/Admission_12.pdf" yields
        /// "Admission_12", and a null Files list also gives null.
        /// </summary>
        private string GetFileById(Guid id)
        {
            string[] routeData = new string[] { id.ToString() };
            var data = APIHelper<EVVETIA.Objects.Proxies.Common.NoteProxy>.GetJsonAsync(ServiceRouteData.Portal.Patient.GET_NOTES_BY_ID, routeData);
            // The note should have a file whose name contains "Admission". Otherwise this
            // returns null.
            var retVal = Path.GetFileNameWithoutExtension(data.Files?.Where(x => x.FileName.Contains("Admission")).FirstOrDefault()?.Path);
            return retVal;
        }
        /// <summary>
        /// Appends the route that FormulateUrl builds from routeData and source directly to the
        /// EVVETIAServiceApiBaseUri app setting, with no separator added.
        /// </summary>
        private string GetReportBaseUrl(string[] routeData, SourceIdenfifier source)
        {
            var serviceUri = ConfigurationManager.AppSettings["EVVETIAServiceApiBaseUri"];
            var route = EVVETIAHelper.FormulateUrl(routeData, source);
            var location = $"{serviceUri}{route}";
            return location;
        }
    }

    public class PatientProxy
    {
        public Guid ID { get; set; }
        public string PatientCode { get; set; }
        public string PatientName { get; set; }
        public string ClientName { get; set; }
        public string Species { get; set; }
        public string Breed { get; set; }
        public DateTime DOB { get; set; }
        public bool IsSelected { set; get; }
        public string ReferringVetPractice { get; set; }
        public string ReferringVetEmail { get; set; }

        public string LastName { set; get; }
        public string FirstName { set; get; }
        public Guid DefaultVet { get; set; }
    }
}
