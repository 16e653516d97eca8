/*
 * Exports a dental chart as a report and packs dental images for upload. One entry point adds the
 * notes, action type and signer to a parameter hashtable and runs the report step inline or on a
 * thread-pool task. The report step turns that hashtable into a report proxy and, when a PDF has
 * been created, posts it to the chart report service route. It then sets the application-wide
 * IsDentalChartPdfConversion flag back to false.
 */
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Extensions;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Proxies;
using EVVETIA.Objects.Proxies.Admin;
using EVVETIA.Objects.Proxies.Charts;
using EVVETIA.Objects.Proxies.Common;
using EVVETIA.Objects.Proxies.Common.Files;
using EVVETIA.Win.BusinessLogic;
using EVVETIA.Win.ViewModels.Base;
using BusinessObjects;
using Ionic.Zip;
using Microsoft.Reporting.WinForms;
using QuickZip.IO;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;

namespace EVVETIA.Win.ViewModels.Chart
{
    public partial class AddDentalChartViewModel : GenericFormViewModel
    {

        #region Methods

        /// <summary>
        /// Zips the occlusal image from the user's Temp folder and uploads it. The zip path comes
        /// back through the ref parameter so the caller can still reach the archive.
        /// </summary>
        private FileResultProxy UploadDentalImages(ref string zipFilePath)
        {
            string directoryPath = Path.Combine(currentUser.BasePath, "Temp");
            var fileNames = new[] { "Occlusal.Jpeg" };
            string directoryTargetPath = string.Empty;
            // CreateDirectoryZip fills directoryTargetPath through its ref argument; that is the
            // folder removed below once the upload returns a result.
            zipFilePath = FileHelper.CreateDirectoryZip(directoryPath, fileNames, ref directoryTargetPath, true);
            var result = UploadFiles(zipFilePath);
            // A null upload result leaves the folder in place, so the files stay on disk for
            // another attempt.
            if(result != null)
            {
                FileHelper.DeleteDirectory(directoryTargetPath);
            }
            return result;
        }
        /// <summary>
        /// Hashtable.Add throws on a key that already exists, so param must not already hold
        /// IsCopy, Notes, ActionType or PdfSignatureBy.
        /// </summary>
        private void GenerateDentalReport(Hashtable param, string notes, string pdfSignatureBy, ActionType actionType, bool executeInOtherThread = true)
        {
            InitExecutionLogger("Dental Chart PDF Export");
            // IsCopy is added before the branch, so it is in place on the caller's thread in both
            // modes.
            param.Add("IsCopy", false);
            if (executeInOtherThread)
            {
                // In threaded mode this method returns at once. The remaining keys are added, and
                // the report is built and logged, on the worker thread afterwards.
                Task.Run(() =>
                {
                    param.Add("Notes", notes);
                    param.Add("ActionType", actionType);
                    param.Add("PdfSignatureBy", pdfSignatureBy);
                    GenerateDentalReport(param);
                    EndExecutionLogger("Dental Chart PDF Export", "Save_Dental_Chart", GetType().FullName);
                });
            }
            else
            {
                param.Add("Notes", notes);
                param.Add("ActionType", actionType);
                param.Add("PdfSignatureBy", pdfSignatureBy);
                GenerateDentalReport(param);
                EndExecutionLogger("Dental Chart PDF Export", "Save_Dental_Chart", GetType().FullName);
            }
        }

        /// <summary>
        /// Any key missing from param falls back to a default. For example, a hashtable with only
        /// ChartID yields an Insert action, IsAuditLogEntry true, IsDuplicate false and Guid.Empty
        /// for PracticeID.
        /// </summary>
        private void GenerateDentalReport(Hashtable param)
        {
            string currentFilePath = string.Empty;
            //Generate the proxy.
            DentalChartReportProxy reportProxy = new DentalChartReportProxy
            {
                IsDuplicate = param.ContainsKey("IsCopy") ? (bool)param["IsCopy"] : false,
                
                ActionType = param.ContainsKey("ActionType") ? (ActionType)param["ActionType"] : ActionType.Insert,
                ChartID = param.ContainsKey("ChartID") ? (Guid)param["ChartID"] : Guid.Empty,
                CreationDate = param.ContainsKey("CreationDate") ? (DateTime?)param["CreationDate"] : null,
                DateFormat = param.ContainsKey("DateFormat") ? param["DateFormat"] as string : null,
                IsAuditLogEntry = param.ContainsKey("IsAuditLogEntry") ? (bool)param["IsAuditLogEntry"] : true,
                IsDentalChartSettings = param.ContainsKey("IsDentalChartSettings") ? (bool)param["IsDentalChartSettings"] : false,
                Notes = param.ContainsKey("Notes") ? param["Notes"] as string : null,
                PdfSignatureBy = param.ContainsKey("PdfSignatureBy") ? param["PdfSignatureBy"] as string : null,
                PracticeID = param.ContainsKey("PracticeID") ? (Guid)param["PracticeID"] : Guid.Empty,
                PracticeLogoFilePath = param.ContainsKey("PracticeLogoFilePath") ? param["PracticeLogoFilePath"] as string : null,
                UserSetting = param.ContainsKey("UserSetting") ? param["UserSetting"] as UserSetting : null,
            };
            // A copy is tied to the source record only when the HistoryRecordID property is set.
            // Otherwise DuplicateChartID keeps its default.
            if (reportProxy.IsDuplicate && GetProperty("HistoryRecordID") != null)
            {
                reportProxy.DuplicateChartID = (Guid)GetProperty("HistoryRecordID");
            }
            if(reportProxy.UserSetting != null)
            {
                // The proxy gets a new UserSetting that copies the chart display flags from the
                // passed setting. The research flag and date come from the signed-in user rather
                // than from the passed setting.
                reportProxy.UserSetting = new UserSetting
                {
                    IsFESelected=reportProxy.UserSetting.IsFESelected,
                    IsMobilitySelected=reportProxy.UserSetting.IsMobilitySelected,
                    IsGISelected = reportProxy.UserSetting.IsGISelected,
                    IsPDSelected = reportProxy.UserSetting.IsPDSelected,
                    IsCHSelected = reportProxy.UserSetting.IsCHSelected,
                    IsPALBRSelected = reportProxy.UserSetting.IsPALBRSelected,
                    IsGBIBRSelected = reportProxy.UserSetting.IsGBIBRSelected,
                    IsWorstPDScore = reportProxy.UserSetting.IsWorstPDScore,
                    IsRADtaken = reportProxy.UserSetting.IsRADtaken,
                    IsResearch = currentUser.CurrentUser.IsResearch,
                    ResearchDate = currentUser.CurrentUser.ResearchDate,
                    IsPlaqueandCalculusIndex = reportProxy.UserSetting.IsPlaqueandCalculusIndex

                };
            }
            // The post is made only when IsPdfCreated is true, and its returned value is not used.
            if (IsPdfCreated)
            {
                APIHelper<ResponseProxy>.PostJsonAsync(ServiceRouteData.App.Chart.GENERATE_DENTAL_CHART_REPORT, reportProxy, SourceIdenfifier.Unknown, null, SourceIdenfifier.Win, null);
            }

            if (!string.IsNullOrWhiteSpace(currentFilePath))
            {
                FileHelper.DeleteFile(currentFilePath, false);
            }
            // Remove runs before Add because Add throws if the key already exists. Together the
            // two calls work as an overwrite that leaves the flag false.
            ExecuteAction(() =>
            {
                System.Windows.Application.Current.Properties.Remove("IsDentalChartPdfConversion");
                System.Windows.Application.Current.Properties.Add("IsDentalChartPdfConversion", false);
            }, false);
        }
        #endregion
    }
}
