/*
 * Builds request payloads from the signed-in user's role value and IDs, sends them through
 * APIHelper to the chart service routes, and sets Visibility flags on the returned anesthetic
 * monitoring charts for the list screen to bind to. GetList and Search build the same role-based
 * filter fields and run the same lock and permission pass over each row. GetListIDs asks for
 * auto-saved charts instead and narrows them by workstation and age. Delete and Lock turn the
 * service's response message into a ResponseProxyStatus, and SaveAuditLog builds an audit entry
 * for a chart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVVETIA.Objects.Models.Chart;
using System.Windows;
using EVVETIA.Objects.Models;
using System.Windows.Controls;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Proxies;
using EVVETIA.Objects.Helpers;
using System.Dynamic;
using EVVETIA.Objects.Models.AuditLog;
using System.Configuration;

namespace EVVETIA.Win.BusinessLogic.Controller.MedicalRecords.AnestheticMonitoringChart
{
    /// <summary>
    /// Controller for the anesthetic monitoring chart list; each method waits for the APIHelper
    /// result with SourceIdenfifier.Local and works on the returned objects directly.
    /// </summary>
    public class List : BaseController
    {
        public List(string screenName)
            : base(screenName)
        {
        }

        /// <summary>
        /// Sends only ChartId and returns the single chart as deserialized, without the Visibility
        /// flags that the list methods set.
        /// </summary>
        public EVVETIA.Objects.Models.Chart.AnestheticMonitoringChart GetChartByID(Guid chartID)
        {
            dynamic postData = new ExpandoObject();
            postData.ChartId = chartID;
            return APIHelper<EVVETIA.Objects.Models.Chart.AnestheticMonitoringChart>
                .GetJsonAsync(ServiceRouteData.App.Chart.GET_ANESTHETIC_CHART_BY_ID, SourceIdenfifier.Local, postData);
        }

        /// <summary>
        /// Get All Anesthetic Chart
        /// </summary>
        /// <returns></returns>
        public List<EVVETIA.Objects.Models.Chart.AnestheticMonitoringChart> GetList()
        {
            // The role value is read once, so the three filter checks and the lock pass below all
            // see the same bits.
            int roleBit = CurrentUser.CurrentUser.RoleBitValue;
            dynamic postData = new ExpandoObject();
            // With role value exactly 32, a non-empty ClientID and IsAllRole, clientId is sent as
            // Guid.Empty; otherwise the user's own ClientID is sent, which may itself be
            // Guid.Empty.
            if (CurrentUser.CurrentUser.ClientID != Guid.Empty && IsAllRole && roleBit == 32)
                postData.clientId = Guid.Empty;
            else
                postData.clientId = CurrentUser.CurrentUser.ClientID;
            // refVetId and pracVetId both come from RefVatId, but each only for its own exact role
            // value (16 or 4) together with IsAllRole; a user with role value 20 matches neither
            // equality and sends Guid.Empty for both.
            if (CurrentUser.CurrentUser.RefVatId != Guid.Empty && IsAllRole && roleBit == 16)
                postData.refVetId = CurrentUser.CurrentUser.RefVatId;
            else
                postData.refVetId = Guid.Empty;
            if (CurrentUser.CurrentUser.RefVatId != Guid.Empty && IsAllRole && roleBit == 4)
                postData.pracVetId = CurrentUser.CurrentUser.RefVatId;
            else
                postData.pracVetId = Guid.Empty;
            // False here and in Search, true in GetListIDs; the same GETALL route serves both
            // kinds of request.
            postData.IsAutoSave = false;
            // The LocalTimeZone application property must be set before this call, because calling
            // ToString on a missing entry throws. Both date columns are formatted with DateFormat
            // in place on the returned objects.
            List<EVVETIA.Objects.Models.Chart.AnestheticMonitoringChart> anestheticRecord = ((List<EVVETIA.Objects.Models.Chart.AnestheticMonitoringChart>)APIHelper<List<EVVETIA.Objects.Models.Chart.AnestheticMonitoringChart>>
                .GetJsonAsync(ServiceRouteData.App.Chart.GETALL_ANESTHETIC_CHART, SourceIdenfifier.Local, postData,
                Application.Current.Properties["LocalTimeZone"].ToString()))
                .Select(c => { c.FormattedDate = c.Date.ToString(DateFormat); return c; }).ToList()
                .Select(c => { c.FormattedModifiedDate = c.ModifiedDate.ToString(DateFormat); return c; }).ToList();
            anestheticRecord.ForEach(item =>
            {
                // The alert marker shows if either the chart or its client carries a display
                // alert.
                item.IsExclamation = (item.IsDisplayAlert || item.IsClientDisplayAlert) ? Visibility.Visible : Visibility.Collapsed;
                // IsLock turns LockDate into a Visibility. Only a Visible result grants the
                // delete, edit and view permissions below; any other result hides delete and edit
                // and falls back to the _ProgressNotes screen's view permission.
                item.RecordLocked = IsLock(item.LockDate);
                if (item.RecordLocked == Visibility.Visible)
                {
                    item.IsDelete = VisibilityExtensions.IsShow(ScreenPermission.DeleteRecord);
                    item.IsEdit = VisibilityExtensions.IsShow(ScreenPermission.EditRecord);
                    item.IsView = VisibilityExtensions.IsShow(ScreenPermission.ViewRecord);

                    // Bit 2 is tested before bit 1, so a role value with both bits set, such as 3,
                    // takes this branch and never reaches the bit 1 case.
                    if ((roleBit & 2) == 2)
                    {
                        if (ScreenLockSettings.Count != 0)
                        {
                            // Only the first lock setting's PA flag is consulted. When it is true
                            // the row stays locked and RecordUnlocked ends Collapsed, because it
                            // is derived from the value just set; when it is false, or when there
                            // are no settings, both markers are hidden.
                            if (ScreenLockSettings[0].PA == true)
                            {
                                item.RecordLocked = Visibility.Visible;
                                item.RecordUnlocked = item.RecordLocked == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                            }
                            else
                            {
                                item.RecordLocked = Visibility.Collapsed;
                                item.RecordUnlocked = Visibility.Collapsed;
                            }
                        }
                        else
                        {
                            item.RecordLocked = Visibility.Collapsed;
                            item.RecordUnlocked = Visibility.Collapsed;
                        }
                    }
                    else if ((roleBit & 1) == 1)
                    {
                        // With bit 1 set and bit 2 clear, RecordLocked keeps the Visible value
                        // from IsLock, so RecordUnlocked becomes Collapsed.
                        item.RecordUnlocked = item.RecordLocked == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                    }
                    else
                    {
                        // Any role with neither bit 1 nor bit 2 set, for example value 4, hides
                        // both lock markers.
                        item.RecordLocked = Visibility.Collapsed;
                        item.RecordUnlocked = Visibility.Collapsed;
                    }
                }
                else
                {
                    item.IsDelete = Visibility.Collapsed;
                    item.IsEdit = Visibility.Collapsed;
                    // IsViewOnly is reset to false only on this path; the permitted path leaves it
                    // as returned by the service.
                    item.IsView = VisibilityExtensions.IsShow(GetScreenPermission("_ProgressNotes").ViewRecord);
                    item.IsViewOnly = false;
                }
            });
            return anestheticRecord;
        }

        /// <summary>
        /// Get Anesthetic Chart By Ids
        /// </summary>
        /// <returns></returns>
        public List<EVVETIA.Objects.Models.Chart.AnestheticMonitoringChart> GetListIDs()
        {
            // Builds the same role-based filter as GetList, but reads RoleBitValue at each check
            // instead of caching it.
            dynamic postData = new ExpandoObject();
            if (CurrentUser.CurrentUser.ClientID != Guid.Empty && IsAllRole && CurrentUser.CurrentUser.RoleBitValue == 32)
                postData.clientId = Guid.Empty;
            else
                postData.clientId = CurrentUser.CurrentUser.ClientID;
            if (CurrentUser.CurrentUser.RefVatId != Guid.Empty && IsAllRole && CurrentUser.CurrentUser.RoleBitValue == 16)
                postData.refVetId = CurrentUser.CurrentUser.RefVatId;
            else
                postData.refVetId = Guid.Empty;
            if (CurrentUser.CurrentUser.RefVatId != Guid.Empty && IsAllRole && CurrentUser.CurrentUser.RoleBitValue == 4)
                postData.pracVetId = CurrentUser.CurrentUser.RefVatId;
            else
                postData.pracVetId = Guid.Empty;
            // Asks for auto-saved charts. Unlike GetList, no LocalTimeZone argument is passed here
            // and ModifiedDate is not formatted.
            postData.IsAutoSave = true;
            List<EVVETIA.Objects.Models.Chart.AnestheticMonitoringChart> anestheticRecord = ((List<EVVETIA.Objects.Models.Chart.AnestheticMonitoringChart>)APIHelper<List<EVVETIA.Objects.Models.Chart.AnestheticMonitoringChart>>
                .GetJsonAsync(ServiceRouteData.App.Chart.GETALL_ANESTHETIC_CHART, SourceIdenfifier.Local, postData))
                .Select(c => { c.FormattedDate = c.Date.ToString(DateFormat); return c; }).ToList();

            // Converts the machine's current local time into the zone named by the TimeZone app
            // setting. FindSystemTimeZoneById throws when that setting is missing or names no
            // system zone. The result is the reference time for the five-minute cutoff below.
            DateTime localTime = DateTime.Now;
            TimeZoneInfo fromZone = TimeZoneInfo.FindSystemTimeZoneById(ConfigurationManager.AppSettings["TimeZone"]);
            var targetTime = TimeZoneInfo.ConvertTime(localTime, fromZone);

            // The machine name is compared against each chart's Workstation to find auto-saves
            // made on this computer.
            string pWorkStation = Environment.MachineName;
            if (anestheticRecord != null)
            {
                if (anestheticRecord.Count() != 0)
                {
                    // When any chart was saved from this machine, only those charts are kept,
                    // ordered newest AutoSaveModiFiedDate first, and the age cutoff is not
                    // applied.
                    if (anestheticRecord.Exists(p => p.Workstation == pWorkStation))
                    {
                        anestheticRecord = anestheticRecord.Where(a => a.Workstation == pWorkStation).Select(a => a).OrderByDescending(a => a.AutoSaveModiFiedDate).ToList().ToList();
                    }
                    else if (!String.IsNullOrEmpty(anestheticRecord[0].Workstation))
                    {
                        // In the remaining cases charts are kept only if their
                        // AutoSaveModiFiedDate is at or before five minutes ago. With a reference
                        // time of 10:00 the cutoff is 9:55, so a save at 9:57 is dropped and one
                        // at 9:50 stays.
                        if (pWorkStation != anestheticRecord[0].Workstation)
                            anestheticRecord = anestheticRecord.Where(c => c.AutoSaveModiFiedDate <= (targetTime.AddMinutes(-5))).ToList();
                        else
                            anestheticRecord = anestheticRecord.ToList();
                    }
                    else
                        anestheticRecord = anestheticRecord.Where(c => c.AutoSaveModiFiedDate <= (targetTime.AddMinutes(-5))).ToList();
                }
            }
            // Add and edit visibility come straight from the screen permissions; no lock state or
            // alert marker is computed for these rows.
            anestheticRecord.ForEach(item =>
            {
                item.IsAdd = VisibilityExtensions.IsShow(ScreenPermission.AddRecord);
                item.IsEdit = VisibilityExtensions.IsShow(ScreenPermission.EditRecord);
            });
            return anestheticRecord;
        }

        /// <summary>
        /// Follows GetList but adds searchText and posts to the search route. The per-row lock and
        /// permission pass is the same logic, written as a foreach loop.
        /// </summary>
        public List<EVVETIA.Objects.Models.Chart.AnestheticMonitoringChart> Search(string searchText)
        {
            int roleBit = CurrentUser.CurrentUser.RoleBitValue;
            dynamic postData = new ExpandoObject();

            if (CurrentUser.CurrentUser.ClientID != Guid.Empty && IsAllRole && roleBit == 32)
                postData.clientId = Guid.Empty;
            else
                postData.clientId = CurrentUser.CurrentUser.ClientID;
            if (CurrentUser.CurrentUser.RefVatId != Guid.Empty && IsAllRole && roleBit == 16)
                postData.refVetId = CurrentUser.CurrentUser.RefVatId;
            else
                postData.refVetId = Guid.Empty;
            if (CurrentUser.CurrentUser.RefVatId != Guid.Empty && IsAllRole && roleBit == 4)
                postData.pracVetId = CurrentUser.CurrentUser.RefVatId;
            else
                postData.pracVetId = Guid.Empty;
            postData.searchText = searchText;
            postData.IsAutoSave = false;
            // Has the same LocalTimeZone requirement and in-place date formatting as GetList.
            List<EVVETIA.Objects.Models.Chart.AnestheticMonitoringChart> anestheticRecord = ((List<EVVETIA.Objects.Models.Chart.AnestheticMonitoringChart>)APIHelper<List<EVVETIA.Objects.Models.Chart.AnestheticMonitoringChart>>
                .GetJsonAsync(ServiceRouteData.App.Chart.SEARCH_ANESTHETIC_CHART, SourceIdenfifier.Local, postData,
                Application.Current.Properties["LocalTimeZone"].ToString()))
                .Select(c => { c.FormattedDate = c.Date.ToString(DateFormat); return c; }).ToList()
                .Select(c => { c.FormattedModifiedDate = c.ModifiedDate.ToString(DateFormat); return c; }).ToList();

            foreach (var item in anestheticRecord)
            {
                item.IsExclamation = (item.IsDisplayAlert || item.IsClientDisplayAlert) ? Visibility.Visible : Visibility.Collapsed;
                item.RecordLocked = IsLock(item.LockDate);
                if (item.RecordLocked == Visibility.Visible)
                {
                    item.IsDelete = VisibilityExtensions.IsShow(ScreenPermission.DeleteRecord);
                    item.IsEdit = VisibilityExtensions.IsShow(ScreenPermission.EditRecord);
                    item.IsView = VisibilityExtensions.IsShow(ScreenPermission.ViewRecord);

                    // The bit 2 test uses the cached roleBit, while the bit 1 test below reads
                    // RoleBitValue again; both give the same answer while the current user is
                    // unchanged.
                    if ((roleBit & 2) == 2)
                    {
                        if (ScreenLockSettings.Count != 0)
                        {
                            if (ScreenLockSettings[0].PA == true)
                            {
                                item.RecordLocked = Visibility.Visible;
                                item.RecordUnlocked = item.RecordLocked == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                            }
                            else
                            {
                                item.RecordLocked = Visibility.Collapsed;
                                item.RecordUnlocked = Visibility.Collapsed;
                            }
                        }
                        else
                        {
                            item.RecordLocked = Visibility.Collapsed;
                            item.RecordUnlocked = Visibility.Collapsed;
                        }
                    }
                    else if ((CurrentUser.CurrentUser.RoleBitValue & 1) == 1)
                    {
                        item.RecordUnlocked = item.RecordLocked == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                    }
                    else
                    {
                        item.RecordLocked = Visibility.Collapsed;
                        item.RecordUnlocked = Visibility.Collapsed;
                    }
                }
                else
                {
                    item.IsDelete = Visibility.Collapsed;
                    item.IsEdit = Visibility.Collapsed;
                    item.IsView = VisibilityExtensions.IsShow(GetScreenPermission("_ProgressNotes").ViewRecord);
                    item.IsViewOnly = false;
                }
            }
            return anestheticRecord;
        }

        /// <summary>
        /// Posts the chart ID and the caller-supplied modifier, then parses the returned Message
        /// text as a ResponseProxyStatus name.
        /// </summary>
        public ResponseProxyStatus Delete(Guid id, Guid modifiedById)
        {
            dynamic postData = new ExpandoObject();
            postData.ChartId = id;
            postData.modifiedById = modifiedById;
            EVVETIA.Objects.Proxies.ResponseProxy response = APIHelper<ResponseProxy>
                .GetJsonAsync(ServiceRouteData.App.Chart.DELETE_ANESTHETIC_CHART, SourceIdenfifier.Local,
                                postData);
            ResponseProxyStatus status = ResponseProxyStatus.Error;
            Enum.TryParse(response.Message, out status);
            return status;
        }

        /// <summary>
        /// The chart to lock is not a parameter. It is read from the LockRecordID application
        /// property, which must hold a boxed Guid before this call or the cast throws.
        /// </summary>
        public ResponseProxyStatus Lock(DateTime? lockDate)
        {
            dynamic postData = new ExpandoObject();
            postData.AnestheticChartId = (Guid)Application.Current.Properties["LockRecordID"];
            // lockDate is added to the payload only when supplied, so a null argument sends no
            // lockDate field at all.
            if (lockDate != null)
                postData.lockDate = lockDate;
            // The modifier here is always the current user; in Delete the caller supplies it.
            postData.modifiedById = CurrentUser.CurrentUser.ID;
            EVVETIA.Objects.Proxies.ResponseProxy response = APIHelper<ResponseProxy>
                .GetJsonAsync(ServiceRouteData.App.Chart.LOCK_ANESTHETIC_CHART, SourceIdenfifier.Local,
                                postData);
            // The status comes from parsing the response message text, in the same way as in
            // Delete.
            ResponseProxyStatus status = ResponseProxyStatus.Error;
            Enum.TryParse(response.Message, out status);
            return status;
        }

        /// <summary>
        /// Fills an audit entry from the chart's client, patient, vet and date, sets fixed record
        /// and action type codes and the two file flags, and passes it to the SaveAuditLog overload
        /// that takes the audit model.
        /// </summary>
        public ResponseProxy SaveAuditLog(EVVETIA.Objects.Models.Chart.AnestheticMonitoringChart model, bool isFile, bool isPDFUpload)
        {
            Objects.Models.AuditLog.AuditlogModel audit = new AuditlogModel();
            // PracticeID comes from the controller, not from the chart; the vet ID is recorded as
            // the user on the entry.
            audit.PracticeID = PracticeID;
            audit.ClientID = model.ClientID;
            audit.PatientID = model.PatientID;
            audit.EVVETIAUserID = model.VetID;
            audit.RecordType = 16;
            audit.ActionType = 3;
            audit.MedicalRecordDate = model.Date;
            audit.IsFile = isFile;
            audit.IsPdfUpload = isPDFUpload;
            return SaveAuditLog(audit);
        }
    }
}
