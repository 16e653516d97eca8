/*
 * Fetches, searches, pages, locks, deletes and exports dental charts, and writes audit-log
 * entries, by building dynamic request bodies and sending them through APIHelper to chart service
 * routes. GetList, GetOnDemandList and Search share the same role-based filter, built from
 * CurrentUser's RoleBitValue, ClientID and RefVatId together with IsAllRole. Delete builds its own
 * filter without IsAllRole. Lock reads its target id from the application-wide "LockRecordID"
 * property, so that property must be set before Lock is called. Lock and Delete turn the server's
 * message text into a ResponseProxyStatus.
 */
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.AuditLog;
using EVVETIA.Objects.Models.Chart;
using EVVETIA.Objects.Proxies;
using System;
using System.Collections.Generic;

namespace EVVETIA.Win.BusinessLogic.Controller.MedicalRecords.DentalChart
{
      public class List : BaseController
    {
          public List(string screenName) : base(screenName) { }
          public List<DentalChartTiles> GetList()
          {
              int RoleBitValue = CurrentUser.CurrentUser.RoleBitValue;
              dynamic body = new System.Dynamic.ExpandoObject();

              // With RoleBitValue 32, IsAllRole true and a non-empty ClientID, clientId is sent as
              // Guid.Empty. In every other case, including any other role, the user's ClientID is
              // sent, and it may itself be empty.
              if (CurrentUser.CurrentUser.ClientID != Guid.Empty && IsAllRole && RoleBitValue == 32)
                  body.clientId = Guid.Empty;
              else
                  body.clientId = CurrentUser.CurrentUser.ClientID;

              // refVetId carries RefVatId only for role value 16 with IsAllRole and a non-empty
              // RefVatId. For example, role 4 sends Guid.Empty here, and the same id goes to
              // pracVetId below instead.
              if (CurrentUser.CurrentUser.RefVatId != Guid.Empty && IsAllRole && RoleBitValue == 16)
                  body.refVetId = CurrentUser.CurrentUser.RefVatId;
              else
                  body.refVetId = Guid.Empty;

              // RoleBitValue is tested for equality, so at most one of refVetId and pracVetId can
              // be non-empty in one request.
              if (CurrentUser.CurrentUser.RefVatId != Guid.Empty && IsAllRole && RoleBitValue == 4)
                  body.pracVetId = CurrentUser.CurrentUser.RefVatId;
              else
                  body.pracVetId = Guid.Empty;

              body.IsAutoSave = false;

              // The "LocalTimeZone" application property is read with ToString, so it must be
              // present or this call throws.
              return APIHelper<List<DentalChartTiles>>.GetJsonAsync
                                       (EVVETIA.Objects.Constants.ServiceRouteData.App.Chart.GET_ALL_DENTAL_CHART, SourceIdenfifier.win, body, System.Windows.Application.Current.Properties["LocalTimeZone"].ToString());
          }

          /// <summary>
          /// Uses the same filter as GetList, adds paging values, returns full DentalChart models
          /// and sends no time-zone argument.
          /// </summary>
          public List<EVVETIA.Objects.Models.Chart.DentalChart> GetOnDemandList(int pageNum,int pageSize)
          {
              int RoleBitValue = CurrentUser.CurrentUser.RoleBitValue;
              dynamic body = new System.Dynamic.ExpandoObject();

              if (CurrentUser.CurrentUser.ClientID != Guid.Empty && IsAllRole && RoleBitValue == 32)
                  body.clientId = Guid.Empty;
              else
                  body.clientId = CurrentUser.CurrentUser.ClientID;

              if (CurrentUser.CurrentUser.RefVatId != Guid.Empty && IsAllRole && RoleBitValue == 16)
                  body.refVetId = CurrentUser.CurrentUser.RefVatId;
              else
                  body.refVetId = Guid.Empty;

              if (CurrentUser.CurrentUser.RefVatId != Guid.Empty && IsAllRole && RoleBitValue == 4)
                  body.pracVetId = CurrentUser.CurrentUser.RefVatId;
              else
                  body.pracVetId = Guid.Empty;

              body.IsAutoSave = false;
              body.pageNum =pageNum;
              body.pageSize =pageSize;

              return APIHelper<List<EVVETIA.Objects.Models.Chart.DentalChart>>.GetJsonAsync
                                       (EVVETIA.Objects.Constants.ServiceRouteData.App.Chart.GET_ON_DEMAND_DENTAL_CHART, SourceIdenfifier.win, body);
          }

          public List<DentalChartTiles> Search(string searchText)
          {
              int RoleBitValue = CurrentUser.CurrentUser.RoleBitValue;
              dynamic body = new System.Dynamic.ExpandoObject();

              if (CurrentUser.CurrentUser.ClientID != Guid.Empty && IsAllRole && RoleBitValue == 32)
                  body.clientId = Guid.Empty;
              else
                  body.clientId = CurrentUser.CurrentUser.ClientID;

              if (CurrentUser.CurrentUser.RefVatId != Guid.Empty && IsAllRole && RoleBitValue == 16)
                  body.refVetId = CurrentUser.CurrentUser.RefVatId;
              else
                  body.refVetId = Guid.Empty;

              if (CurrentUser.CurrentUser.RefVatId != Guid.Empty && IsAllRole && RoleBitValue == 4)
                  body.pracVetId = CurrentUser.CurrentUser.RefVatId;
              else
                  body.pracVetId = Guid.Empty;
              
              // The search text is sent as given, with no trimming or null check.
              body.searchText = searchText;
              body.IsAutoSave = false;
              return APIHelper<List<DentalChartTiles>>.GetJsonAsync
                                       (EVVETIA.Objects.Constants.ServiceRouteData.App.Chart.SEARCH_DENTAL_CHART, SourceIdenfifier.win, body, System.Windows.Application.Current.Properties["LocalTimeZone"].ToString());
          }

          public ResponseProxyStatus Lock(DateTime? lockDate)
          {
              dynamic body = new System.Dynamic.ExpandoObject();
              // This is an unboxing cast, so the property must hold a Guid. A missing entry or a
              // value of another type throws here.
              body.dentalChartId = (Guid)(System.Windows.Application.Current.Properties["LockRecordID"]);

              // The lockDate key is added only when a date is given, so otherwise the body leaves
              // it out entirely.
              if (lockDate != null)
                  body.lockDate = lockDate;
              body.modifiedById = CurrentUser.CurrentUser.ID;

              dynamic proxy= APIHelper<ResponseProxy>.GetJsonAsync
                                       (EVVETIA.Objects.Constants.ServiceRouteData.App.Chart.LOCK_DENTAL_CHART, SourceIdenfifier.win,body);
              ResponseProxyStatus status = new ResponseProxyStatus();
              // The status comes from the server's message text. If that text names no
              // ResponseProxyStatus member, TryParse leaves status at the enum's zero value.
              Enum.TryParse(proxy.Message, out status);
              return status;
          }

          public ResponseProxyStatus Delete(Guid chartID, Guid patientID)
          {
              int RoleBitValue = CurrentUser.CurrentUser.RoleBitValue;
              dynamic body = new System.Dynamic.ExpandoObject();
              body.dentalChartId = chartID;
              body.modifiedBy = CurrentUser.CurrentUser.ID;
              body.patientId = patientID;

              // Unlike the list filters, clientId here depends only on RoleBitValue, with no
              // IsAllRole or empty-id check. The keys below are spelled refVatId and pracVatId.
              if (RoleBitValue == 32)
                  body.clientId = CurrentUser.CurrentUser.ClientID;
              else
                  body.clientId = Guid.Empty;

              if (RoleBitValue == 16)
                  body.refVatId = CurrentUser.CurrentUser.RefVatId;
              else
                  body.refVatId = Guid.Empty;

              if (RoleBitValue == 4)
                  body.pracVatId = CurrentUser.CurrentUser.RefVatId;
              else
                  body.pracVatId = Guid.Empty;

              body.isAdmin = false;
              // Every role value other than 32, 16 and 4 sends isAdmin true. For example, role 8
              // sends all three ids empty and isAdmin true.
              if (RoleBitValue != 32 && RoleBitValue != 16 && RoleBitValue != 4)
                  body.isAdmin = true;

              dynamic proxy = APIHelper<ResponseProxy>.GetJsonAsync
                                       (EVVETIA.Objects.Constants.ServiceRouteData.App.Chart.DELETE_DENTAL_CHART, SourceIdenfifier.win, body);

              ResponseProxyStatus status = new ResponseProxyStatus();
              Enum.TryParse(proxy.Message, out status);
              return status;
          }

          public string Export_To_Excel(Guid chartID, Guid patientID)
          {
              dynamic body = new System.Dynamic.ExpandoObject();
              body.dentalChartId = chartID;
              body.patientId = patientID;

              dynamic proxy = APIHelper<ResponseProxy>.GetJsonAsync
                                      (EVVETIA.Objects.Constants.ServiceRouteData.App.Chart.EXPORT_TO_EXCEL, SourceIdenfifier.win, body);

              string ExcelUrl=string.Empty;

              // A null proxy gives an empty string. Otherwise the Message is returned as it is,
              // and it may be null.
              if (proxy != null)
                  ExcelUrl = proxy.Message;

              return ExcelUrl;
          }

          /// <summary>
          /// Builds an audit entry from the arguments and the base PracticeID, then hands it to the
          /// SaveAuditLog overload that takes the model and returns that overload's result.
          /// </summary>
          public ResponseProxy SaveAuditLog(Guid clientID,Guid patientID, Guid vetID, DateTime date, EVVETIA.Objects.Constants.NoteType type, bool isFile, bool isPDFUpload)
          {
              AuditlogModel auditLog = new AuditlogModel();
              auditLog.PracticeID = PracticeID;
              auditLog.ClientID = clientID;
              auditLog.PatientID = patientID;
              auditLog.EVVETIAUserID = vetID;
              // Stores the numeric value of the NoteType member. ActionType is always 3 for
              // entries made here.
              auditLog.RecordType = (int)type;
              auditLog.ActionType = 3;
              auditLog.MedicalRecordDate = date;
              auditLog.IsFile = isFile;
              auditLog.IsPdfUpload = isPDFUpload;
              return SaveAuditLog(auditLog);
          }
    }
}
