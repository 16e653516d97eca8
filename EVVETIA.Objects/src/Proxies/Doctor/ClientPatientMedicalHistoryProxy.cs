/*
 * Backs a medical history screen with the client list, one patient's medical history, paging and
 * an optional date range. The selected client, referring vet and patient ids are read from
 * PatientMedicalHistory and fall back to Guid.Empty when it is null. SelectedClientName looks that
 * client up in Clients and fills the autocomplete's starting value. GetReportUrl builds the
 * parameter list for a history entry's report and fetches the note's files through the API for
 * admission and consent forms.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Web;
using System.Web.Mvc;
using System.IO;
using System.Net.Http;
using EVVETIA.Objects.Proxies.Client;
using EVVETIA.Objects.Proxies.Patient;
using EVVETIA.Objects.Models.Client;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Proxies.Common;

namespace EVVETIA.Objects.Proxies.Doctor
{
    public class ClientPatientMedicalHistoryProxy
    {
        public List<ClientProxy> Clients { get; set; }

        public PatientMedicalHistoryProxy PatientMedicalHistory { get; set; }

        public int PageCount { get; set; }

        public int PageNumber { get; set; }

        public DateTime? SelectedStartDate { get; set; }

        public DateTime? SelecteEndDate { get; set; }

        /// <summary>
        /// Empty when no start date is selected; FormattedEndDate does the same for the end date.
        /// </summary>
        public string FormattedStartDate
        {
            get
            {
                if (this.SelectedStartDate.HasValue) return EVVETIAHelper.GetFormattedDate(this.SelectedStartDate.Value);

                return string.Empty;
            }
        }
        public string FormattedEndDate
        {
            get
            {
                if (this.SelecteEndDate.HasValue) return EVVETIAHelper.GetFormattedDate(this.SelecteEndDate.Value);

                return string.Empty;
            }
        }

        /// <summary>
        /// One item per client, with the full name as text, the id as value and IsSelected copied
        /// across. It is empty when Clients is null or empty.
        /// </summary>
        public IEnumerable<SelectListItem> ClientsDDL
        {
            get
            {
                var lst = new List<SelectListItem>();

                if(this.Clients != null && this.Clients.Count > 0)
                {
                    lst = this.Clients.Select(cl => new SelectListItem()
                    {
                        Text = cl.FullName,
                        Value = cl.ID.ToString(),
                        Selected = cl.IsSelected
                    }).DefaultIfEmpty().ToList();
                }

                return lst;
            }
        }

        /// <summary>
        /// Same shape for the history's patients; empty when the history or its patient list is
        /// null or empty.
        /// </summary>
        public IEnumerable<SelectListItem> PatientsDDL
        {
            get
            {
                var lst = new List<SelectListItem>();

                if(this.PatientMedicalHistory != null && this.PatientMedicalHistory.Patients != null && this.PatientMedicalHistory.Patients.Count > 0)
                {
                    lst = this.PatientMedicalHistory.Patients.Select(p => new SelectListItem()
                    {
                        Text = p.PatientName,
                        Value = p.ID.ToString(),
                        Selected = p.IsSelected
                    }).DefaultIfEmpty().ToList();
                }

                return lst;
            }
        }

        public Guid SelectedClientID
        {
            get
            {
                Guid scId = Guid.Empty;
                if(this.PatientMedicalHistory != null) scId = this.PatientMedicalHistory.ClientID;

                return scId;
            }
        }

        public Guid SelectedRefVetID
        {
            get
            {
                Guid srvId = Guid.Empty;
                if (this.PatientMedicalHistory != null) srvId = this.PatientMedicalHistory.RefVetID;

                return srvId;
            }
        }

        public Guid SelectedPatientID
        {
            get
            {
                Guid spId = Guid.Empty;
                if(this.PatientMedicalHistory != null) spId = this.PatientMedicalHistory.PatientID;

                return spId;
            }
        }

        public string SelectedClientName
        {
            get
            {
                string selectedClient = string.Empty;
                // Example: with SelectedClientID Guid.Empty, or an id not in Clients, Find returns
                // null and the name stays empty.
                if(this.Clients != null && this.Clients.Count > 0)
                {
                    var client = this.Clients.Find(c => c.ID == this.SelectedClientID);
                    if(client != null)
                    {
                        selectedClient = client.FullName;
                    }
                }

                return selectedClient;
            }
        }

        /// <summary>
        /// A new settings object on each read, with DefaultValue set to the selected client's name.
        /// </summary>
        public SearchDropdownProxy AutoComplete
        {
            get
            {
                var ac = new SearchDropdownProxy()
                {
                    ControlName = "searchClient",
                    ControlID = "txtSearchClient",
                    Watermark = "Type to search client",
                    DefaultValue = this.SelectedClientName,
                    Css = " searchField float-left "
                };
                return ac;
            }
        }

        public bool HasRecords
        {
            get
            {
                // True only when a history is loaded and has at least one entry.
                if (this.PatientMedicalHistory == null || this.PatientMedicalHistory.MedicalHistories == null || this.PatientMedicalHistory.MedicalHistories.Count <= 0) return false;
                return true;
            }
        }

        public bool HasPatients
        {
            get
            {
                return (this.PatientMedicalHistory != null && this.PatientMedicalHistory.Patients != null && this.PatientMedicalHistory.Patients.Count > 0);
            }
        }

        /// <summary>
        /// Returns true when a report applies and replaces retParams with a new four-item list in a
        /// fixed order: the file or record identifier, the selected patient id, the screen or chart
        /// name, and the logged-in user's practice id. When the note type maps to ChartType.None,
        /// it returns false and leaves retParams as passed in.
        /// </summary>
        public bool GetReportUrl(MedicalHistoryProxy medicalHistory, ref List<string> retParams)
        {
            var retValue = false;

            if (medicalHistory.NoteTypeEnum == NoteType.AdmissionAndConsentForm)
            {
                retValue = true;
                retParams = new List<string>();
                // For admission and consent forms, the first item is the stored file's name
                // without extension instead of the record id. RecordID's string form must parse as
                // a Guid, or the constructor throws.
                retParams.Add(GetFileById(new Guid(medicalHistory.RecordID.ToString())));
                retParams.Add(this.SelectedPatientID.ToString());
                retParams.Add(medicalHistory.ScreenNameEnum.ToString());
                retParams.Add(EVVETIAHelper.GetLoggedInUser().PracticeID.ToString());
            }
            else
            {
                // Any other note type needs a chart type from EVVETIAHelper, and None means there
                // is no report.
                var chartType = EVVETIAHelper.GetChartType(medicalHistory.NoteTypeEnum);
                retValue = chartType != ChartType.None;
                if(retValue)
                {
                    retParams = new List<string>();
                    retParams.Add(medicalHistory.RecordID.ToString());
                    retParams.Add(this.SelectedPatientID.ToString());
                    retParams.Add(chartType.ToString());
                    retParams.Add(EVVETIAHelper.GetLoggedInUser().PracticeID.ToString());
                }
            }
            return retValue;
        }

        /// <summary>
        /// Fetches the note by id from the portal API and takes the first attached file whose name
        /// contains "Admission", matching case-sensitively. It returns the stored path's file name
        /// without extension, so a path ending "abc123.pdf" gives "abc123". When no file matches,
        /// the path is null and null comes back.
        /// </summary>
        private string GetFileById(Guid id)
        {
            string[] routeData = { id.ToString() };

            NoteProxy currentNote = APIHelper<EVVETIA.Objects.Proxies.Common.NoteProxy>.GetJsonAsync(ServiceRouteData.Portal.Patient.GET_NOTES_BY_ID, routeData, null);

            FileProxy originalFile = currentNote.Files.Where(x => x.FileName.Contains("Admission")).FirstOrDefault();

            return Path.GetFileNameWithoutExtension(originalFile?.Path);
        }

        /// <summary>
        /// Hands URL building to EVVETIAHelper.FormulateUrl with the route values and source.
        /// </summary>
        private string GetReportBaseUrl(string[] routeData, SourceIdenfifier source)
        {
            return EVVETIAHelper.FormulateUrl(routeData, source);
        }
    }

    /// <summary>
    /// Settings for a search text box: control name and id, starting value, watermark text and CSS
    /// classes.
    /// </summary>
    public class SearchDropdownProxy
    {
        public string ControlName { get; set; }

        public string ControlID { get; set; }

        public string DefaultValue { get; set; }

        public string Watermark { get; set; }

        public string Css { get; set; }
    }
}
