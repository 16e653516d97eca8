/*
 * Supplies the data behind an anesthetic monitoring chart entry screen: patient lists fetched from
 * the API for a client, fixed option lists for drop-downs, enum-based lookups, time pickers, and
 * saving the chart. Each lookup method builds a new collection on every call and keeps no state
 * between calls. Save posts the chart and then reads it back by its new ID to fill in its details.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Chart;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Objects.Proxies;
using System.Dynamic;

namespace EVVETIA.Win.BusinessLogic.Controller.MedicalRecords.AnestheticMonitoringChart
{
    public class Add : BaseController
    {
        public Add(string screenName) : base(screenName) { }

        /// <summary>
        /// Builds the patient filter for the current user and returns that client's active patients
        /// sorted by name, or null if the API returns null.
        /// </summary>
        public List<PatientModel> GetVetPatients(Guid clientID)
        {
            var isRoleId = CurrentUser.CurrentUser.RoleBitValue;

            // The filter starts with empty GUIDs for every vet field, so the API receives them
            // even when no role condition below applies.
            dynamic filter = new ExpandoObject();

            filter.clientId = default(Guid);

            filter.id = default(Guid);

            // Set the Referring VetId
            filter.refVetId = default(Guid);

            // Set the Practitioning VetId
            filter.pracVetId = default(Guid);

            // Set the current client
            filter.clientId = clientID;
            // Only active patients are requested, unlike GetAllPatients, which sends just the
            // client ID.
            filter.isInActive = false;

            // For Ref Roll
            if ((isRoleId == 16) && IsAllRole)
            {
                filter.refVetId = CurrentUser.CurrentUser.RefVatId;
            }

            // For Pra Roll
            if ((isRoleId == 4) && IsAllRole)
            {
                filter.pracVetId = CurrentUser.CurrentUser.RefVatId;
            }

            // Sorting happens here rather than in the API call, and a null result is passed back
            // as is.
            List<PatientModel> result = APIHelper<List<PatientModel>>.GetJsonAsync(ServiceRouteData.App.Patient.GET_PATIENT_BY_CLIENT, SourceIdenfifier.API, filter);
            if (result != null)
            {
                result = result.OrderBy(p => p.PatientName).ToList();
            }
            return result;
        }

        /// <summary>
        /// Returns every patient of the client from a different route, with no role or active
        /// filter, sorted by name.
        /// </summary>
        public List<PatientModel> GetAllPatients(Guid clientID)
        {
            dynamic filter = new ExpandoObject();
            filter.clientId = clientID;
            List<PatientModel> result = APIHelper<List<PatientModel>>.GetJsonAsync(ServiceRouteData.App.Patient.GET_PATIENT_BY_CLIENTID, SourceIdenfifier.API, filter);
            if (result != null)
            {
                result = result.OrderBy(p => p.PatientName).ToList();
            }
            return result;
        }

        /// <summary>
        /// The order of each option list below is the display order, and each ID is the value
        /// stored for that choice.
        /// </summary>
        public ListCommonIdModel GetCircuitList()
        {
            var result = new ListCommonIdModel();
            result.Add(new CommonIdModel() { Name = "Non-rebreathing", ID = 382 });
            result.Add(new CommonIdModel() { Name = "Rebreathing", ID = 383 });
            return result;
        }
        public ListCommonIdModel GetInductionRouteList()
        {
            var result = new ListCommonIdModel();
            // The blank first entry with ID 0 gives the list a no-selection choice, as the unit
            // and pre-medication route lists also do; the circuit, inhalant and ASA lists have
            // none.
            result.Add(new CommonIdModel() { Name = "", ID = 0 });
            result.Add(new CommonIdModel() { Name = "IV", ID = 434 });
            result.Add(new CommonIdModel() { Name = "Mask", ID = 435 });
            return result;
        }

        public ListCommonIdModel GetInhalantList()
        {
            var result = new ListCommonIdModel();
            result.Add(new CommonIdModel() { Name = "Iso", ID = 379 });
            result.Add(new CommonIdModel() { Name = "Halo", ID = 380 });
            result.Add(new CommonIdModel() { Name = "Sevo", ID = 381 });
            return result;
        }

        public ListCommonIdModel GetASACetegoryList()
        {
            var result = new ListCommonIdModel();
            result.Add(new CommonIdModel() { Name = "1 Normal, healthy", ID = 443 });
            result.Add(new CommonIdModel() { Name = "2 Mild systemic disease", ID = 444 });
            result.Add(new CommonIdModel() { Name = "3 Severe systemic disease", ID = 445 });
            result.Add(new CommonIdModel() { Name = "4 Severe systemic disease, constant threat to life", ID = 446 });
            result.Add(new CommonIdModel() { Name = "5 Moribund, not expected to survive without procedure", ID = 447 });
            return result;
        }

        public ListCommonIdModel GetPerUomList()
        {
            var result = new ListCommonIdModel();
            result.Add(new CommonIdModel() { Name = "", ID = 0 });
            result.Add(new CommonIdModel() { Name = "mg", ID = 392 });
            result.Add(new CommonIdModel() { Name = "mcg", ID = 393 });
            result.Add(new CommonIdModel() { Name = "ml", ID = 433 });
            return result;
        }

        public ListCommonIdModel GetPreMedicationRouteList()
        {
            var result = new ListCommonIdModel();
            result.Add(new CommonIdModel() { Name = "", ID = 0 });
            result.Add(new CommonIdModel() { Name = "IM", ID = 420 });
            result.Add(new CommonIdModel() { Name = "IV", ID = 421 });
            // PO is listed before SC even though its ID is higher, so entries are not sorted by
            // ID.
            result.Add(new CommonIdModel() { Name = "PO", ID = 464 });
            result.Add(new CommonIdModel() { Name = "SC", ID = 422 });
            return result;
        }

        /// <summary>
        /// Maps each IVCatheterLocation value to its enum member name, in the order Enum.GetValues
        /// returns them.
        /// </summary>
        public Dictionary<int, string> GetCatheterLocation()
        {
            var result = new Dictionary<int, string>();
            foreach (int value in Enum.GetValues(typeof(IVCatheterLocation)))
            {
                result.Add(value, Enum.GetName(typeof(IVCatheterLocation), value));
            }

            return result;
        }

        public Dictionary<int, string> GetSedation()
        {
            var result = new Dictionary<int, string>();
            foreach (int value in Enum.GetValues(typeof(Sedation)))
            {
                // Sedation values of 1 or below are left out, so only values from 2 upward are
                // offered.
                if (value > 1)
                {
                    result.Add(value, Enum.GetName(typeof(Sedation), value));
                }
            }

            return result;
        }

        /// <summary>
        /// Returns 12 two-digit strings in steps of five: "00", "05", up to "55".
        /// </summary>
        public List<string> GetMinutes()
        {
            var result = new List<string>();
            for (int minute = 0; minute < 60; minute += 5)
            {
                if (minute < 10)
                {
                    // For minutes below 10, PadLeft adds the leading zero, so 5 becomes "05".
                    result.Add(minute.ToString().PadLeft(2, '0'));
                }
                else
                {
                    result.Add(minute.ToString());
                }
            }
            return result;
        }

        /// <summary>
        /// Returns 24 two-digit strings from "00" to "23", padded the same way as the minutes.
        /// </summary>
        public List<string> GetHours()
        {
            var result = new List<string>();
            for (int hour = 0; hour < 24; hour++)
            {
                if (hour < 10)
                {
                    result.Add(hour.ToString().PadLeft(2, '0'));
                }
                else
                {
                    result.Add(hour.ToString());
                }
            }
            return result;
        }

        /// <summary>
        /// Changes the caller's chart object and returns that same instance rather than a new one.
        /// </summary>
        public EVVETIA.Objects.Models.Chart.AnestheticMonitoringChart Save(EVVETIA.Objects.Models.Chart.AnestheticMonitoringChart chart)
        {
            var response = APIHelper<ResponseProxy>.PostJsonAsync(ServiceRouteData.App.Chart.SAVE_ANESTHETIC_CHART, chart);
            // The response data is parsed as a GUID; if it is null, the ID stays empty and the
            // chart comes back without an ID or reloaded details.
            var id = response.Data != null ? Guid.Parse(response.Data.ToString()) : Guid.Empty;

            if (id != Guid.Empty)
            {
                dynamic filter = new ExpandoObject();
                filter.ChartId = id;
                // After a save, the chart is fetched again by its new ID, and only its
                // ChartDetails are copied into the caller's chart; every other field keeps the
                // value that was posted.
                var anestheticMonitoringChart = APIHelper<EVVETIA.Objects.Models.Chart.AnestheticMonitoringChart>.GetJsonAsync(ServiceRouteData.App.Chart.GET_ANESTHETIC_CHART_BY_ID, SourceIdenfifier.API, filter);
                chart.ID = id;
                chart.ChartDetails = anestheticMonitoringChart.ChartDetails;
            }

            return chart;
        }
    }
}
