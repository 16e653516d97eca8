/*
 * Saves a dental chart through the chart API and, when the server returns a chart ID, finishes the
 * save on the client. It deletes edited tooth-mapping images from the chart's folder, generates
 * the PDF report and, for a duplicated chart, loads the saved chart back and rewrites its tooth
 * data before calling the save again. A null response or an empty ID instead shows "Save failed."
 * and re-enables the view. State passes through the shared property store (GetProperty,
 * SetProperty, RemoveProperty) and through view-model fields such as ListDentalChartDetails,
 * ListUpperGrid and ListLowerGrid. UI work goes to the dispatcher, and the timing logger wraps
 * three phases in order: form data, API call and result processing.
 */
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Chart;
using EVVETIA.Objects.Models.Master;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Objects.Proxies.Charts;
using EVVETIA.Win.BusinessLogic;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.ViewModels.Patient;
using EVVETIA.Win.Views.Partial.Chart;
using Ionic.Zip;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Telerik.Windows.Controls;

namespace EVVETIA.Win.ViewModels.Chart
{
    // EVVETIA.Win.Constants would otherwise hide the constants namespace of EVVETIA.Objects.
    using Constants = EVVETIA.Objects.Constants;

    public partial class AddDentalChartViewModel : GenericFormViewModel
    {
        /// <summary>
        /// Posts dentalChart, then acts on the returned IDs. A saveTabIndex of 14 selects the
        /// all-quadrant image cleanup, duplicate handling and navigation; any other value cleans
        /// only the quadrant of the tab given by radTabControlSelectedIndex. txtNotes goes to the
        /// report, pPageValue is the view whose ID boxes are filled, and IsDuplicateRecordCreated
        /// enables the copy rebuild, which runs only when saveTabIndex is 14.
        /// </summary>
        private void SendDataToServer(DentalChart dentalChart, ActionType pActionType, int saveTabIndex, int radTabControlSelectedIndex, string txtNotes, _AddDentalChart pPageValue, bool IsDuplicateRecordCreated = false)
        {
            // Closes the form-data timing phase so that the API call below is timed as its own
            // phase; all three phases share the "Save_Dental_Chart" tag and this type's full name.
            EndExecutionLogger("Form Data Processing", "Save_Dental_Chart", GetType().FullName);

            InitExecutionLogger("API Execution");

            // The returned proxy carries the new chart's ID and note ID; a null result is handled
            // the same way as a failed save below.
            SaveDentalChartProxy dp = APIHelper<SaveDentalChartProxy>.PostJsonAsync(ServiceRouteData.App.Chart.SAVE_DENTAL_CHART, dentalChart);

            EndExecutionLogger("API Execution", "Save_Dental_Chart", GetType().FullName);

            InitExecutionLogger("Post API Results Processing");

            // A null response yields Guid.Empty, which sends control to the failure branch at the
            // end. Otherwise the ID is converted to text and parsed, so a value that is not GUID
            // text makes Guid.Parse throw instead of reaching that branch.
            Guid chartId = dp != null ? Guid.Parse(Convert.ToString(dp.ID)) : Guid.Empty;

            if (chartId != Guid.Empty)
            {
                #region  Tooth Mapping remove existing edited images

                // Edited images are removed only when IsToothsave is set. Every file operation in
                // this block sits inside an outer try whose empty catch lets the save continue if
                // the folder cannot be read.
                if (IsToothsave)
                {
                    // Builds the chart's image folder with a trailing backslash. For example,
                    // BasePath "C:\Data", practice 7, patient P and chart C give
                    // "C:\Data\7\P\DentalChart\C\"; the ChartType enum name supplies the fourth
                    // segment.
                    var lst2 = string.Concat(new string[] { currentUser.BasePath, "\\", currentUser.CurrentUser.PracticeID.ToString(), "\\", dentalChart.PatientID.ToString(), "\\", Constants.ChartType.DentalChart.ToString(), "\\", chartId.ToString(), "\\" });
                    DirectoryInfo di = new DirectoryInfo(lst2);
                    try
                    {
                        // If the folder does not exist, there are no edited images yet and nothing
                        // is deleted.
                        if (Directory.Exists(lst2))
                        {
                            foreach (var lstFiles in di.GetFiles())
                            {
                                // Only file names containing "_Edit" are candidates. Each quadrant
                                // then accepts exactly four names, built from the prefixes CD, CP,
                                // FD and FP plus the quadrant name.
                                if (lstFiles.Name.Contains("_Edit"))
                                {
                                    // With saveTabIndex 14, every quadrant whose edit flag is set
                                    // is cleaned. Any other tab index cleans only the quadrant
                                    // named by the selected tab.
                                    if (saveTabIndex == 14)
                                    {
                                        if (IsMaxR_Edit)
                                        {
                                            if (lstFiles.Name == "CDMaxR_Edit.jpeg" || lstFiles.Name == "CPMaxR_Edit.jpeg" || lstFiles.Name == "FDMaxR_Edit.jpeg" || lstFiles.Name == "FPMaxR_Edit.jpeg")
                                            {
                                                try
                                                {
                                                    // Forcing a collection and waiting for finalizers
                                                    // lets unreferenced objects that still hold the
                                                    // image file open release it before Delete. The
                                                    // read-only flag is cleared because FileInfo.Delete
                                                    // throws on a read-only file. A failed delete is
                                                    // swallowed and the loop moves on to the next file.
                                                    GC.Collect();
                                                    GC.WaitForPendingFinalizers();
                                                    lstFiles.IsReadOnly = false;
                                                    lstFiles.Delete();
                                                }
                                                catch { }
                                            }
                                        }

                                        // The quadrant blocks are independent ifs, so when several
                                        // edit flags are set, one pass over the folder removes the
                                        // edited images of all of them. Each file can match only
                                        // the block for its own quadrant.
                                        if (IsMaxL_Edit)
                                        {
                                            if (lstFiles.Name == "CDMaxL_Edit.jpeg" || lstFiles.Name == "CPMaxL_Edit.jpeg" || lstFiles.Name == "FDMaxL_Edit.jpeg" || lstFiles.Name == "FPMaxL_Edit.jpeg")
                                            {
                                                try
                                                {
                                                    GC.Collect();
                                                    GC.WaitForPendingFinalizers();
                                                    lstFiles.IsReadOnly = false;
                                                    lstFiles.Delete();
                                                }
                                                catch { }
                                            }
                                        }
                                        if (IsManL_Edit)
                                        {
                                            if (lstFiles.Name == "CDManL_Edit.jpeg" || lstFiles.Name == "CPManL_Edit.jpeg" || lstFiles.Name == "FDManL_Edit.jpeg" || lstFiles.Name == "FPManL_Edit.jpeg")
                                            {
                                                try
                                                {
                                                    GC.Collect();
                                                    GC.WaitForPendingFinalizers();
                                                    lstFiles.IsReadOnly = false;
                                                    lstFiles.Delete();
                                                }
                                                catch { }
                                            }
                                        }

                                        if (IsManR_Edit)
                                        {
                                            if (lstFiles.Name == "CDManR_Edit.jpeg" || lstFiles.Name == "CPManR_Edit.jpeg" || lstFiles.Name == "FDManR_Edit.jpeg" || lstFiles.Name == "FPManR_Edit.jpeg")
                                            {
                                                try
                                                {
                                                    GC.Collect();
                                                    GC.WaitForPendingFinalizers();
                                                    lstFiles.IsReadOnly = false;
                                                    lstFiles.Delete();
                                                }
                                                catch { }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // The selected tab index is turned into a tab name and
                                        // compared with the DentalTemplateBodyType names MaxR,
                                        // MaxL, ManR and ManL. A tab that matches none of them
                                        // deletes nothing.
                                        string pRadTabName = GetRadTabName(radTabControlSelectedIndex);

                                        if (pRadTabName == EVVETIA.Objects.Constants.DentalTemplateBodyType.MaxR.ToString())
                                        {
                                            // The quadrant's edit flag is still required here, so
                                            // a selected tab whose quadrant was not edited keeps
                                            // its images.
                                            if (IsMaxR_Edit)
                                            {
                                                if (lstFiles.Name == "CDMaxR_Edit.jpeg" || lstFiles.Name == "CPMaxR_Edit.jpeg" || lstFiles.Name == "FDMaxR_Edit.jpeg" || lstFiles.Name == "FPMaxR_Edit.jpeg")
                                                {
                                                    try
                                                    {
                                                        GC.Collect();
                                                        GC.WaitForPendingFinalizers();
                                                        lstFiles.IsReadOnly = false;
                                                        lstFiles.Delete();
                                                    }
                                                    catch { }
                                                }
                                            }
                                        }
                                        else if (pRadTabName == EVVETIA.Objects.Constants.DentalTemplateBodyType.MaxL.ToString())
                                        {
                                            // Each tab branch repeats the same flag test and
                                            // four-name test for its own quadrant, followed by the
                                            // same release-and-delete sequence.
                                            if (IsMaxL_Edit)
                                            {
                                                if (lstFiles.Name == "CDMaxL_Edit.jpeg" || lstFiles.Name == "CPMaxL_Edit.jpeg" || lstFiles.Name == "FDMaxL_Edit.jpeg" || lstFiles.Name == "FPMaxL_Edit.jpeg")
                                                {
                                                    try
                                                    {
                                                        GC.Collect();
                                                        GC.WaitForPendingFinalizers();
                                                        lstFiles.IsReadOnly = false;
                                                        lstFiles.Delete();
                                                    }
                                                    catch { }
                                                }
                                            }
                                        }
                                        else if (pRadTabName == EVVETIA.Objects.Constants.DentalTemplateBodyType.ManR.ToString())
                                        {
                                            if (IsManR_Edit)
                                            {
                                                if (lstFiles.Name == "CDManR_Edit.jpeg" || lstFiles.Name == "CPManR_Edit.jpeg" || lstFiles.Name == "FDManR_Edit.jpeg" || lstFiles.Name == "FPManR_Edit.jpeg")
                                                {
                                                    try
                                                    {
                                                        GC.Collect();
                                                        GC.WaitForPendingFinalizers();
                                                        lstFiles.IsReadOnly = false;
                                                        lstFiles.Delete();
                                                    }
                                                    catch { }
                                                }
                                            }
                                        }
                                        else if (pRadTabName == EVVETIA.Objects.Constants.DentalTemplateBodyType.ManL.ToString())
                                        {
                                            if (IsManL_Edit)
                                            {
                                                if (lstFiles.Name == "CDManL_Edit.jpeg" || lstFiles.Name == "CPManL_Edit.jpeg" || lstFiles.Name == "FDManL_Edit.jpeg" || lstFiles.Name == "FPManL_Edit.jpeg")
                                                {
                                                    try
                                                    {
                                                        GC.Collect();
                                                        GC.WaitForPendingFinalizers();
                                                        lstFiles.IsReadOnly = false;
                                                        lstFiles.Delete();
                                                    }
                                                    catch { }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                    }
                    catch
                    {

                    }

                }
                #endregion
                // The user setting may be absent. That is why DateFormat is read with a
                // null-conditional and IsDentalChartSettings falls back to false.
                EVVETIA.Objects.Models.Admin.UserSetting UserSetting = GetProperty(APIRouterProps.UserSetting) as EVVETIA.Objects.Models.Admin.UserSetting;

                // The report input is keyed by ReportDataKeys and APIRouterProps names plus two
                // literal keys. Hashtable.Add throws on a repeated key, so every key added here
                // must be distinct.
                Hashtable Result = new Hashtable();
                Result.Add(ReportDataKeys.SourceDentalChart, dentalChart);
                Result.Add(ReportDataKeys.ChartID, chartId);
                Result.Add(ReportDataKeys.PracticeID, currentUser.CurrentUser.PracticeID);
                Result.Add("IsAuditLogEntry", true);
                Result.Add("DateFormat", UserSetting?.DateFormat);
                Result.Add(APIRouterProps.UserSetting, UserSetting);
                Result.Add(ReportDataKeys.PracticeLogoFilePath, currentUser.PracticeLogoFilePath);
                Result.Add(APIRouterProps.IsDentalChartSettings, UserSetting?.IsDentalChartSettings ?? false);

                // Uses the same null handling as chartId and is converted from the proxy's NoteID
                // the same way; this branch is reached only with a non-empty chart ID.
                Guid notesId = dp != null ? Guid.Parse(Convert.ToString(dp.NoteID)) : Guid.Empty;
                // Dispatcher.Invoke runs the text updates on the UI thread and waits for them. The
                // view therefore shows the new chart and note IDs before any report or navigation
                // work starts.
                Dispatcher.Invoke(new Action(() =>
                {
                    pPageValue.txtChartID.Text = Convert.ToString(chartId);
                    pPageValue.txtNoteID.Text = Convert.ToString(notesId);
                }));
                // A missing SearchPatientID gives Guid.Empty; otherwise the stored value's text is
                // parsed as a GUID. The result chooses both the report rule here and the
                // navigation target further down.
                Guid PatientId = GetProperty(APIRouterProps.SearchPatientID) == null ? Guid.Empty : new Guid(GetProperty(APIRouterProps.SearchPatientID).ToString());
                // Without a searched patient, the report is generated only for a manual save
                // (IsAutoSaveYes false) or a copy. With a patient, it is generated unless
                // IsRemovedExistImage is set.
                if (PatientId == Guid.Empty)
                {
                    if (IsAutoSaveYes == false || _isCopy)
                    {
                        var note = txtNotes;
                        // The PDF-conversion flag is removed and set to true just before the
                        // report call, using the same remove-then-set pair as the other property
                        // writes in this method.
                        RemoveProperty(APIRouterProps.IsDentalChartPdfConversion);
                        SetProperty(APIRouterProps.IsDentalChartPdfConversion, true);
                        // Trace of pIsAutoSave: for a copy it is false. For a non-copy, this
                        // branch is entered only because IsAutoSaveYes is false, so the ternary
                        // below yields true.
                        bool pIsAutoSave = false;
                        if (_isCopy == true)
                        {
                            pIsAutoSave = false;
                        }
                        else
                        {
                            pIsAutoSave = IsAutoSaveYes == false ? true : false;
                        }
                        // A copy is reported with ActionType.Add regardless of pActionType; other
                        // saves pass pActionType through.
                        GenerateDentalReport(Result, note, dentalChart.PdfSignatureBy, _isCopy ? EVVETIA.Objects.Constants.ActionType.Add : pActionType, pIsAutoSave);
                    }
                }
                else if (IsRemovedExistImage == false)
                {
                    var note = txtNotes;
                    RemoveProperty(APIRouterProps.IsDentalChartPdfConversion);
                    SetProperty(APIRouterProps.IsDentalChartPdfConversion, true);
                    // The patient path passes true for the auto-save argument in every case,
                    // unlike the branch above, where a copy passes false.
                    GenerateDentalReport(Result, note, dentalChart.PdfSignatureBy, _isCopy ? EVVETIA.Objects.Constants.ActionType.Add : pActionType, true);
                }

                // The remaining steps run only for saveTabIndex 14: the duplicate rebuild, the
                // history-record cleanup and navigation. Saves from other tabs end after the image
                // cleanup and the report.
                if (saveTabIndex == 14)
                {
                    if (IsDuplicateRecordCreated)
                    {
                        ResetListChartDetails();
                        _AddDentalChart _AddDentalChart = (_AddDentalChart)View;
                        // ListDigProc is replaced with an empty list before the saved chart is
                        // read back as the source of the duplicate.
                        ListDigProc = new List<DiagnosisProcedure>();

                        // Marks the flow as a copy in view-only history mode and records the
                        // just-saved chart as HistoryRecordID. The read-back below and the later
                        // navigation checks use these values.
                        RemoveProperty(APIRouterProps.IsCopy);
                        SetProperty(APIRouterProps.IsCopy, true);

                        RemoveProperty(APIRouterProps.IsMedicalHistoryViewOnly);
                        SetProperty(APIRouterProps.IsMedicalHistoryViewOnly, true);

                        RemoveProperty(APIRouterProps.HistoryRecordID);
                        SetProperty(APIRouterProps.HistoryRecordID, chartId.ToString());
                        RemoveProperty(APIRouterProps.DentitionType);
                        // The dentition type comes from the combo box text. It is read back at the
                        // missing-tooth step, where only Constants.DentitionType.Permanent
                        // triggers the combined diagnosis/procedure cleanup.
                        SetProperty(APIRouterProps.DentitionType, _AddDentalChart.rcbDentitionType.Text.ToString());

                        RemoveProperty("pIsAutoSave");
                        SetProperty("pIsAutoSave", "0");
                        // Reads back the IsCopy flag just stored. Convert.ToBoolean turns a
                        // missing value into false, and in that case the rebuild and the second
                        // save are skipped.
                        _isCopy = Convert.ToBoolean(GetProperty(APIRouterProps.IsCopy));
                        if (_isCopy == true)
                        {
                            // The saved chart is fetched again by ID. Its detail list and its two
                            // tooth grids become the working data that every following region
                            // edits in place.
                            ListDentalChartRgv = listDentalCharts(new Guid(chartId.ToString()));
                            ListDentalChartDetails = ListDentalChartRgv.DentalChartDetails;
                            ListUpperGrid = ListDentalChartRgv.ToothDetails.PALPPDDetails;
                            ListLowerGrid = ListDentalChartRgv.ToothDetails.OtherDetails;
                            // A blank DentalChart is used only for its ToothMaster list, the tooth
                            // numbers that the grid regions walk.
                            DentalChart _DentalChart = new DentalChart();
                            if (ListDentalChartDetails != null && ListDentalChartDetails.Count > 0)
                            {

                                #region Duplicate chart PrimaryNumbering and PermanentNumbering AutoApply X command wise B/E need to be visibile.
                                // For each procedure other than X, XS, XSS and B/E that does not
                                // already end in "*", the starred form is looked for. Example:
                                // tooth 104 with "AB" and no "AB*" becomes "AB*" with the
                                // catalogue entry's ID, if the catalogue has a dental-chart
                                // procedure "AB*" at DisplayOrder 1. If "AB*" is already on tooth
                                // 104, the plain "AB" is marked for removal.
                                foreach (DentalChartDetail chartDetails in ListDentalChartDetails)
                                {
                                    if (chartDetails.ProcedureDetails != null && chartDetails.ProcedureDetails.Count > 0)
                                    {
                                        foreach (DentalChartDiagProcDetail details in chartDetails.ProcedureDetails.Where(x => x.DiagProcAbbreviation != "X" && x.DiagProcAbbreviation != "XS" && x.DiagProcAbbreviation != "XSS" && x.DiagProcAbbreviation != "B/E" && !x.DiagProcAbbreviation.ToString().EndsWith("*")))
                                        {
                                            int pToothNumber = 0;
                                            pToothNumber = (int)details.ToothNumber;
                                            string pAbbreviation = string.Empty;
                                            pAbbreviation = details.DiagProcAbbreviation + "*";
                                            // The starred twin is searched only within this
                                            // detail's own procedure list and only on the same
                                            // tooth number.
                                            if (!chartDetails.ProcedureDetails.Any(x => x.ToothNumber == pToothNumber && x.DiagProcAbbreviation == pAbbreviation))
                                            {
                                                List<DiagnosisProcedureModel> filter = new List<DiagnosisProcedureModel>();
                                                // The catalogue lookup is limited to dental-chart
                                                // procedures with DisplayOrder 1. With no match, the
                                                // entry keeps its unstarred abbreviation and its ID.
                                                filter = currentUser.DiagnosisProcedure.Where(x => x.Abbreviation == pAbbreviation && x.DisplayOrder == 1 && x.ChartTypeID == (int)Constants.ChartType.DentalChart && x.TypeId == (int)Constants.DiagnosisProcedureType.Procedure).ToList();
                                                if (filter != null && filter.Count > 0)
                                                {
                                                    details.DiagProcAbbreviation = filter[0].Abbreviation;
                                                    details.DiagProcID = filter[0].ID;
                                                }
                                            }
                                            else
                                            {
                                                // Writes the marker GUID into CreatedBy, which flags
                                                // this unstarred entry (its starred twin already
                                                // exists on the tooth) for the removal pass below.
                                                if (!details.DiagProcAbbreviation.EndsWith("*"))
                                                {
                                                    details.CreatedBy = new Guid("d9999f99-9aa9-999c-a999-a99a9c9e9ecf");
                                                }
                                            }
                                        }

                                    }
                                }

                                // Removal runs as a separate pass because calling RemoveAll on
                                // ProcedureDetails while the foreach above enumerates it would
                                // invalidate the enumerator.
                                if (ListDentalChartDetails != null && ListDentalChartDetails.Count > 0)
                                {
                                    foreach (DentalChartDetail chartDetails in ListDentalChartDetails)
                                    {
                                        if (chartDetails.ProcedureDetails != null && chartDetails.ProcedureDetails.Count > 0)
                                        {
                                            // Every detail that has procedures is purged of
                                            // entries carrying the marker GUID set above.
                                            chartDetails.ProcedureDetails.RemoveAll(x => x.CreatedBy == new Guid("d9999f99-9aa9-999c-a999-a99a9c9e9ecf"));
                                        }
                                    }
                                }
                                #endregion
                            }

                            #region Mising tooth remove B/E, TM, T/SN, DT/P and XMS and Gom
                            // The dentition type stored from the combo box during the duplicate
                            // setup is read back here and decides whether the next block runs.
                            pDentitionType = GetProperty(APIRouterProps.DentitionType).ToString();
                            string check = pDentitionType;
                            // Only Permanent dentition removes teeth that carry both one of the
                            // procedures X, XS, XSS or B/E and a T/SN or DT/P diagnosis.
                            if (check == Convert.ToString(Constants.DentitionType.Permanent))
                            {
                                // String Replace like Chart Copy purpose BE, T/SN, DT/P
                                if (ListDentalChartDetails != null && ListDentalChartDetails.Count > 0)
                                {
                                    // Collects, for each detail that has both lists, the tooth
                                    // numbers found in both groups. Example: procedures X on 104
                                    // and B/E on 203 with diagnosis T/SN on 104 give 104; 203 is
                                    // kept because it has no matching diagnosis. Duplicates across
                                    // details do no harm, because the list is used only with
                                    // Contains.
                                    List<int> removeDicandProcTooths = new List<int>();
                                    foreach (DentalChartDetail chartDetails in ListDentalChartDetails)
                                    {
                                        if (chartDetails.ProcedureDetails != null && chartDetails.ProcedureDetails.Count > 0 && chartDetails.DiagnosisDetails != null && chartDetails.DiagnosisDetails.Count > 0)
                                        {
                                            List<int> lstprocTooth = chartDetails.ProcedureDetails.Where(x => x.DiagProcAbbreviation == "X" || x.DiagProcAbbreviation == "XS" || x.DiagProcAbbreviation == "XSS" || x.DiagProcAbbreviation == "B/E").Select(x => x.ToothNumber).Distinct().ToList();
                                            List<int> lstDiagTooth = chartDetails.DiagnosisDetails.Where(x => x.DiagProcAbbreviation == "T/SN" || x.DiagProcAbbreviation == "DT/P").Select(x => x.ToothNumber).Distinct().ToList();
                                            // Joining on tooth number acts as an intersection of
                                            // the two distinct tooth lists.
                                            var resutl = lstprocTooth.Join(lstDiagTooth, p => p, d => d, (p, d) => p);
                                            removeDicandProcTooths.AddRange(resutl);
                                        }
                                    }

                                    if (removeDicandProcTooths.Count > 0)
                                    {
                                        ListDentalChartDetails.ForEach(list =>
                                        {
                                            // Both lists are filtered for every detail.
                                            var procedure = list.ProcedureDetails?.Where(x => !removeDicandProcTooths.Contains(x.ToothNumber));
                                            var diagnosis = list.DiagnosisDetails?.Where(x => !removeDicandProcTooths.Contains(x.ToothNumber));
                                            // A detail missing either list is left as it is;
                                            // otherwise both filtered lists are assigned, even
                                            // when they end up empty.
                                            if (procedure != null && diagnosis != null)
                                            {
                                                list.ProcedureDetails = procedure.ToList();
                                                list.DiagnosisDetails = diagnosis.ToList();
                                            }
                                        });
                                    }

                                    // A second filter of diagnoses, assigned only when something
                                    // is left, so a detail whose diagnoses would all be removed
                                    // keeps its old list. Details that had both lists have nothing
                                    // more to drop; a detail with diagnoses but no procedure list
                                    // is filtered here.
                                    ListDentalChartDetails.ForEach(list =>
                                    {
                                        List<DentalChartDiagProcDetail> diagnosis = list.DiagnosisDetails?.Where(x => !removeDicandProcTooths.Contains(x.ToothNumber)).ToList();
                                        if (diagnosis != null && diagnosis.Count > 0)
                                        {
                                            list.DiagnosisDetails = diagnosis.ToList();
                                        }
                                    });

                                    // Procedures follow the same rule: a detail with procedures
                                    // but no diagnosis list is filtered here, and a list that
                                    // would become empty is left unchanged.
                                    ListDentalChartDetails.ForEach(list =>
                                    {
                                        List<DentalChartDiagProcDetail> procedure = list.ProcedureDetails?.Where(x => !removeDicandProcTooths.Contains(x.ToothNumber)).ToList();
                                        if (procedure != null && procedure.Count > 0)
                                        {
                                            list.ProcedureDetails = procedure.ToList();
                                        }
                                    });
                                }
                                // String replace MissingTooth at ListUpperGrid and ListLowerGrid
                                if (ListLowerGrid != null && ListLowerGrid.Count > 0)
                                {
                                    // The grid rows at index 5 and 6 are used by position: row 6
                                    // supplies each tooth's procedure list and row 5 its diagnosis
                                    // list. ListLowerGrid must therefore hold at least seven rows
                                    // whenever it is non-empty.
                                    DentalChartOtherDetail MedHistChartDetl = ListLowerGrid[5];
                                    DentalChartOtherDetail ChartDetl = ListLowerGrid[6];
                                    // For tooth 104 the template gives "Tooth104DiagProcDetails".
                                    // Every number in ToothMaster needs such a property on the row
                                    // type, because GetProperty returns null for an unknown name
                                    // and the following GetValue call would then throw.
                                    string TypeOfTEMPT = "Tooth{0}DiagProcDetails";
                                    foreach (int i in _DentalChart.ToothMaster)
                                    {
                                        var pi = string.Format(TypeOfTEMPT, i.ToString());
                                        var Source = (List<DentalChartDiagProcDetail>)ChartDetl.GetType().GetProperty(pi).GetValue(ChartDetl);
                                        var Destination = (List<DentalChartDiagProcDetail>)MedHistChartDetl.GetType().GetProperty(pi).GetValue(MedHistChartDetl);

                                        if (Source != null && Destination != null)
                                        {
                                            List<DentalChartDiagProcDetail> m = Source.Where(a => a.DiagProcAbbreviation == "X" || a.DiagProcAbbreviation == "XS" || a.DiagProcAbbreviation == "XSS" || a.DiagProcAbbreviation == "B/E").ToList();
                                            List<DentalChartDiagProcDetail> d = Destination.Where(a => a.DiagProcAbbreviation == "T/SN" || a.DiagProcAbbreviation == "DT/P").ToList();

                                            // A non-empty join means this tooth has X, XS, XSS or
                                            // B/E in row 6 and T/SN or DT/P in row 5. Both lists
                                            // are then cleared in place, which changes the lists
                                            // held by the grid rows themselves.
                                            List<DentalChartDiagProcDetail> b = m.Join(d, p => p.ToothNumber, q => q.ToothNumber, (p, q) => p).ToList();
                                            if (b != null && b.Count > 0)
                                            {
                                                Source.Clear();
                                                Destination.Clear();

                                                // The tooth's PAL and PPD values are cleared on
                                                // every upper-grid row through the same name
                                                // template, for example "Tooth104PAL" and
                                                // "Tooth104PPD".
                                                if (ListUpperGrid != null && ListUpperGrid.Count > 0)
                                                {
                                                    string TypeOfTEMPTPAL = "Tooth{0}PAL", TypeOfTEMPTPPD = "Tooth{0}PPD";
                                                    var PALSourceValue = string.Format(TypeOfTEMPTPAL, i.ToString());
                                                    var PPDSourceValue = string.Format(TypeOfTEMPTPPD, i.ToString());
                                                    foreach (var LIST in ListUpperGrid.ToList())
                                                    {
                                                        LIST.GetType().GetProperty(PALSourceValue).SetValue(LIST, null);
                                                        LIST.GetType().GetProperty(PPDSourceValue).SetValue(LIST, null);
                                                    }
                                                }

                                                if (ListLowerGrid != null && ListLowerGrid.Count > 0)
                                                {
                                                    // On every lower-grid row, including rows 5 and 6,
                                                    // this tooth's ValueID and Value2ID are set to 0 and
                                                    // its code and name are set to null. The ID
                                                    // properties must accept a boxed int for SetValue to
                                                    // succeed.
                                                    string TypeOfTEMPTID = "Tooth{0}ValueID", TypeOfTEMPTCode = "Tooth{0}ValueCode", TypeOfTEMPTName = "Tooth{0}ValueName";
                                                    var idSourceValue = string.Format(TypeOfTEMPTID, i.ToString());
                                                    var CodeSourceValue = string.Format(TypeOfTEMPTCode, i.ToString());
                                                    var NameSourceValue = string.Format(TypeOfTEMPTName, i.ToString());

                                                    string VTypeOfTEMPTID = "Tooth{0}Value2ID", VTypeOfTEMPTCode = "Tooth{0}Value2Code", VTypeOfTEMPTName = "Tooth{0}Value2Name";
                                                    var VidSourceValue = string.Format(VTypeOfTEMPTID, i.ToString());
                                                    var VCodeSourceValue = string.Format(VTypeOfTEMPTCode, i.ToString());
                                                    var VNameSourceValue = string.Format(VTypeOfTEMPTName, i.ToString());

                                                    foreach (var LIST in ListLowerGrid.ToList())
                                                    {
                                                        LIST.GetType().GetProperty(idSourceValue).SetValue(LIST, 0);
                                                        LIST.GetType().GetProperty(CodeSourceValue).SetValue(LIST, null);
                                                        LIST.GetType().GetProperty(NameSourceValue).SetValue(LIST, null);

                                                        LIST.GetType().GetProperty(VidSourceValue).SetValue(LIST, 0);
                                                        LIST.GetType().GetProperty(VCodeSourceValue).SetValue(LIST, null);
                                                        LIST.GetType().GetProperty(VNameSourceValue).SetValue(LIST, null);
                                                    }
                                                }
                                            }

                                        }
                                    }
                                }
                            }
                            #endregion
                            #region Missing tooth remove extra MB, TM, PRC
                            // Unlike the previous region, this runs for every dentition type. Each
                            // tooth with X, XS, XSS or B/E gets a T/M diagnosis in the same detail
                            // and loses its other procedures and diagnoses.
                            if (ListDentalChartDetails != null && ListDentalChartDetails.Count > 0)
                            {
                                // Holds each such tooth once; the Where/Count test adds a tooth
                                // number only if it is not already listed.
                                List<int> removeProcedureTooths = new List<int>();
                                foreach (DentalChartDetail chartDetails in ListDentalChartDetails)
                                {
                                    if (chartDetails.ProcedureDetails != null && chartDetails.ProcedureDetails.Count > 0)
                                    {
                                        foreach (DentalChartDiagProcDetail itemProcedure in chartDetails.ProcedureDetails)
                                        {
                                            if (itemProcedure.DiagProcAbbreviation == "X" || itemProcedure.DiagProcAbbreviation == "XS" || itemProcedure.DiagProcAbbreviation == "XSS" || itemProcedure.DiagProcAbbreviation == "B/E")
                                            {
                                                var checkTooth = removeProcedureTooths.Where(x => x == itemProcedure.ToothNumber);
                                                if (checkTooth == null || (checkTooth != null && checkTooth.Count() == 0))
                                                {
                                                    removeProcedureTooths.Add(itemProcedure.ToothNumber);
                                                }
                                                // A detail that has procedures but no diagnosis list
                                                // is given an empty list so that the T/M entry can
                                                // be added.
                                                if (chartDetails.DiagnosisDetails == null)
                                                {
                                                    chartDetails.DiagnosisDetails = new List<DentalChartDiagProcDetail>();
                                                }
                                                var existing = chartDetails.DiagnosisDetails.Where(x => x.ToothNumber == itemProcedure.ToothNumber && x.DiagProcAbbreviation == "T/M");
                                                // Every T/M entry created here and in the grid
                                                // region below gets this fixed DiagProcID; its
                                                // ModifiedDate is copied from the procedure that
                                                // triggered it.
                                                Guid DiagProcID = new Guid("d9788f69-3aa5-441c-a999-a62a2c1e9ecf");
                                                // Adds at most one T/M per tooth per detail: a
                                                // second matching procedure on the same tooth finds
                                                // the first T/M and adds nothing. Adding to
                                                // DiagnosisDetails is allowed here because the loop
                                                // enumerates ProcedureDetails.
                                                if (existing == null || ((existing != null) && (existing.Count() == 0)))
                                                {
                                                    chartDetails.DiagnosisDetails.Add(new DentalChartDiagProcDetail { ToothNumber = (int)itemProcedure.ToothNumber, DiagProcAbbreviation = "T/M", DiagProcType = (int)Constants.DiagnosisProcedureType.Diagnosis, DiagProcID = DiagProcID, ModifiedDate = itemProcedure.ModifiedDate });
                                                }
                                            }
                                        }
                                    }
                                }

                                // Drops every procedure on the recorded teeth from each detail
                                // that has a procedure list, including the X, XS, XSS and B/E
                                // entries that caused the tooth to be recorded.
                                if (removeProcedureTooths.Count > 0)
                                {
                                    ListDentalChartDetails.ForEach(list =>
                                    {
                                        // A detail without procedures is skipped, as in the
                                        // loops above.
                                        var procedure = list.ProcedureDetails?.Where(x => !removeProcedureTooths.Contains(x.ToothNumber));
                                        if (procedure != null)
                                        {
                                            list.ProcedureDetails = procedure.ToList();
                                        }
                                    });
                                }
                                // Keeps diagnoses on other teeth plus any whose abbreviation
                                // contains "T/M". Example: tooth 104 with X and diagnoses T/SN
                                // 104, T/M 104 and AB 105 leaves T/M 104 and AB 105. The result is
                                // assigned only when it is non-empty.
                                ListDentalChartDetails.ForEach(list =>
                                {
                                    List<DentalChartDiagProcDetail> diagnosis = list.DiagnosisDetails?.Where(x => !removeProcedureTooths.Contains(x.ToothNumber) || x.DiagProcAbbreviation.Contains("T/M")).ToList();
                                    if (diagnosis != null && diagnosis.Count > 0)
                                    {
                                        list.DiagnosisDetails = diagnosis.ToList();
                                    }
                                });
                            }
                            #endregion
                            #region Missing tooth remove extra PRC
                            // Applies the same pattern to CR/A procedures: each such tooth gets a
                            // TR5 diagnosis with its own fixed DiagProcID, then loses its other
                            // procedures and diagnoses. Because this runs after the T/M region, a
                            // tooth whose procedures were dropped there has no CR/A left to find.
                            if (ListDentalChartDetails != null && ListDentalChartDetails.Count > 0)
                            {
                                List<int> removedProcedureTooths = new List<int>();
                                foreach (DentalChartDetail chartDetails in ListDentalChartDetails)
                                {
                                    if (chartDetails.ProcedureDetails != null && chartDetails.ProcedureDetails.Count > 0)
                                    {
                                        foreach (DentalChartDiagProcDetail itemProcedure in chartDetails.ProcedureDetails)
                                        {
                                            if (itemProcedure.DiagProcAbbreviation == "CR/A")
                                            {
                                                var checkTooth = removedProcedureTooths.Where(x => x == itemProcedure.ToothNumber);
                                                if (checkTooth == null || (checkTooth != null && checkTooth.Count() == 0))
                                                {
                                                    removedProcedureTooths.Add(itemProcedure.ToothNumber);
                                                }
                                                if (chartDetails.DiagnosisDetails == null)
                                                {
                                                    chartDetails.DiagnosisDetails = new List<DentalChartDiagProcDetail>();
                                                }
                                                var existing = chartDetails.DiagnosisDetails.Where(x => x.ToothNumber == itemProcedure.ToothNumber && x.DiagProcAbbreviation == "TR5");
                                                Guid DiagProcID = new Guid("ec96f3f6-0123-4ecc-b20f-7e6dab493083");
                                                if (existing == null || ((existing != null) && (existing.Count() == 0)))
                                                {
                                                    chartDetails.DiagnosisDetails.Add(new DentalChartDiagProcDetail { ToothNumber = (int)itemProcedure.ToothNumber, DiagProcAbbreviation = "TR5", DiagProcType = (int)Constants.DiagnosisProcedureType.Diagnosis, DiagProcID = DiagProcID, ModifiedDate = itemProcedure.ModifiedDate });
                                                }
                                            }
                                        }
                                    }
                                }

                                if (removedProcedureTooths.Count > 0)
                                {
                                    ListDentalChartDetails.ForEach(list =>
                                    {
                                        var procedure = list.ProcedureDetails?.Where(x => !removedProcedureTooths.Contains(x.ToothNumber));
                                        if (procedure != null)
                                        {
                                            list.ProcedureDetails = procedure.ToList();
                                        }
                                    });
                                    ListDentalChartDetails.ForEach(list =>
                                    {
                                        // The diagnosis filter runs only when at least one CR/A
                                        // tooth was found, and its exemption uses Contains("TR5").
                                        List<DentalChartDiagProcDetail> diagnosis = list.DiagnosisDetails?.Where(x => !removedProcedureTooths.Contains(x.ToothNumber) || x.DiagProcAbbreviation.Contains("TR5")).ToList();
                                        if (diagnosis != null && diagnosis.Count > 0)
                                        {
                                            list.DiagnosisDetails = diagnosis.ToList();
                                        }
                                    });
                                }
                            }
                            #endregion
                            #region  Missing tooth remove upper and lower grid

                            // This is the grid counterpart of the T/M rule, applied to every tooth
                            // in ToothMaster whose row-6 list has X, XS, XSS or B/E; no diagnosis
                            // is required. Row 5 receives a T/M diagnosis dated like the first
                            // such procedure, and row 6 is emptied. Every other row-5 diagnosis
                            // for the tooth is removed, and the tooth's values are cleared on all
                            // grid rows.
                            if (ListLowerGrid != null && ListLowerGrid.Count > 0)
                            {
                                DentalChartOtherDetail MedHistChartDetl = ListLowerGrid[5];
                                DentalChartOtherDetail ChartDetl = ListLowerGrid[6];
                                string TypeOfTEMPT = "Tooth{0}DiagProcDetails";

                                Guid DiagProcID = new Guid("d9788f69-3aa5-441c-a999-a62a2c1e9ecf");
                                foreach (int i in _DentalChart.ToothMaster)
                                {
                                    var pi = string.Format(TypeOfTEMPT, i.ToString());
                                    List<DentalChartDiagProcDetail> Source = (List<DentalChartDiagProcDetail>)ChartDetl.GetType().GetProperty(pi).GetValue(ChartDetl);
                                    var PROPERTYINFO = MedHistChartDetl.GetType().GetProperty(pi);
                                    List<DentalChartDiagProcDetail> Destination = (List<DentalChartDiagProcDetail>)PROPERTYINFO.GetValue(MedHistChartDetl);

                                    if (Source != null)
                                    {
                                        List<DentalChartDiagProcDetail> m = Source.Where(a => a.DiagProcAbbreviation == "X" || a.DiagProcAbbreviation == "XS" || a.DiagProcAbbreviation == "XSS" || a.DiagProcAbbreviation == "B/E").ToList();
                                        if (m != null && m.Count > 0)
                                        {
                                            var time = m[0].ModifiedDate;

                                            // A missing row-5 list is created and stored back
                                            // through reflection, so the row itself holds the new
                                            // list before T/M is added.
                                            if (Destination == null)
                                            {
                                                Destination = new List<DentalChartDiagProcDetail>();
                                                PROPERTYINFO.SetValue(MedHistChartDetl, Destination);
                                            }

                                            // T/M is added only when the tooth has none, so
                                            // repeated runs leave a single T/M. This entry also
                                            // fills Abbreviation, CategoryName and Type, which the
                                            // detail-list version above leaves unset.
                                            if (!Destination.Exists(a => a.DiagProcAbbreviation == "T/M"))
                                            {
                                                Destination.Add(new DentalChartDiagProcDetail { ToothNumber = i, DiagProcAbbreviation = "T/M", DiagProcType = (int)Constants.DiagnosisProcedureType.Diagnosis, DiagProcID = DiagProcID, ModifiedDate = time, Abbreviation = "T/M", CategoryName = "Tooth Type or Pathology", Type = Constants.DiagnosisProcedureType.Diagnosis });
                                            }

                                            Source.Clear();

                                            // Removing the non-T/M entries after the add keeps
                                            // only T/M entries; for example, T/SN, AB and T/M
                                            // become T/M alone.
                                            List<DentalChartDiagProcDetail> d = Destination.Where(a => a.DiagProcAbbreviation != "T/M").ToList();
                                            if (d != null && d.Count > 0)
                                            {
                                                Destination.RemoveAll(a => a.DiagProcAbbreviation != "T/M");
                                            }
                                            if (ListUpperGrid != null && ListUpperGrid.Count > 0)
                                            {
                                                string TypeOfTEMPTPAL = "Tooth{0}PAL", TypeOfTEMPTPPD = "Tooth{0}PPD";
                                                var PALSourceValue = string.Format(TypeOfTEMPTPAL, i.ToString());
                                                var PPDSourceValue = string.Format(TypeOfTEMPTPPD, i.ToString());
                                                foreach (var LIST in ListUpperGrid.ToList())
                                                {
                                                    LIST.GetType().GetProperty(PALSourceValue).SetValue(LIST, null);
                                                    LIST.GetType().GetProperty(PPDSourceValue).SetValue(LIST, null);
                                                }
                                            }

                                            if (ListLowerGrid != null && ListLowerGrid.Count > 0)
                                            {
                                                string TypeOfTEMPTID = "Tooth{0}ValueID", TypeOfTEMPTCode = "Tooth{0}ValueCode", TypeOfTEMPTName = "Tooth{0}ValueName";
                                                var idSourceValue = string.Format(TypeOfTEMPTID, i.ToString());
                                                var CodeSourceValue = string.Format(TypeOfTEMPTCode, i.ToString());
                                                var NameSourceValue = string.Format(TypeOfTEMPTName, i.ToString());

                                                string VTypeOfTEMPTID = "Tooth{0}Value2ID", VTypeOfTEMPTCode = "Tooth{0}Value2Code", VTypeOfTEMPTName = "Tooth{0}Value2Name";
                                                var VidSourceValue = string.Format(VTypeOfTEMPTID, i.ToString());
                                                var VCodeSourceValue = string.Format(VTypeOfTEMPTCode, i.ToString());
                                                var VNameSourceValue = string.Format(VTypeOfTEMPTName, i.ToString());

                                                foreach (var LIST in ListLowerGrid.ToList())
                                                {
                                                    LIST.GetType().GetProperty(idSourceValue).SetValue(LIST, 0);
                                                    LIST.GetType().GetProperty(CodeSourceValue).SetValue(LIST, null);
                                                    LIST.GetType().GetProperty(NameSourceValue).SetValue(LIST, null);

                                                    LIST.GetType().GetProperty(VidSourceValue).SetValue(LIST, 0);
                                                    LIST.GetType().GetProperty(VCodeSourceValue).SetValue(LIST, null);
                                                    LIST.GetType().GetProperty(VNameSourceValue).SetValue(LIST, null);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // This is the CR/A counterpart of the grid pass and produces TR5. The
                            // pass above has already emptied row 6 for teeth with X, XS, XSS or
                            // B/E, so such a tooth ends with T/M only, even if it also had CR/A.
                            if (ListLowerGrid != null && ListLowerGrid.Count > 0)
                            {
                                DentalChartOtherDetail MedHistChartDetl = ListLowerGrid[5];
                                DentalChartOtherDetail ChartDetl = ListLowerGrid[6];
                                string TypeOfTEMPT = "Tooth{0}DiagProcDetails";

                                Guid DiagRPID = new Guid("ec96f3f6-0123-4ecc-b20f-7e6dab493083");
                                foreach (int i in _DentalChart.ToothMaster)
                                {
                                    var pi = string.Format(TypeOfTEMPT, i.ToString());
                                    List<DentalChartDiagProcDetail> Source = (List<DentalChartDiagProcDetail>)ChartDetl.GetType().GetProperty(pi).GetValue(ChartDetl);
                                    var PROPERTYINFO = MedHistChartDetl.GetType().GetProperty(pi);
                                    List<DentalChartDiagProcDetail> Destination = (List<DentalChartDiagProcDetail>)PROPERTYINFO.GetValue(MedHistChartDetl);
                                    if (Source != null)
                                    {
                                        List<DentalChartDiagProcDetail> m = Source.Where(a => a.DiagProcAbbreviation == "CR/A").ToList();
                                        if (m != null && m.Count > 0)
                                        {
                                            var time = m[0].ModifiedDate;
                                            if (Destination == null)
                                            {
                                                Destination = new List<DentalChartDiagProcDetail>();
                                                PROPERTYINFO.SetValue(MedHistChartDetl, Destination);
                                            }
                                            if (!Destination.Exists(a => a.DiagProcAbbreviation == "TR5"))
                                            {
                                                Destination.Add(new DentalChartDiagProcDetail { ToothNumber = i, DiagProcAbbreviation = "TR5", DiagProcType = (int)Constants.DiagnosisProcedureType.Diagnosis, DiagProcID = DiagRPID, ModifiedDate = time, Abbreviation = "TR5", CategoryName = "Tooth Type or Pathology", Type = Constants.DiagnosisProcedureType.Diagnosis });
                                            }

                                            Source.Clear();

                                            List<DentalChartDiagProcDetail> d = Destination.Where(a => a.DiagProcAbbreviation != "TR5").ToList();
                                            if (d != null && d.Count > 0)
                                            {
                                                Destination.RemoveAll(a => a.DiagProcAbbreviation != "TR5");
                                            }
                                            if (ListUpperGrid != null && ListUpperGrid.Count > 0)
                                            {
                                                string TypeOfTEMPTPAL = "Tooth{0}PAL", TypeOfTEMPTPPD = "Tooth{0}PPD";
                                                var PALSourceValue = string.Format(TypeOfTEMPTPAL, i.ToString());
                                                var PPDSourceValue = string.Format(TypeOfTEMPTPPD, i.ToString());
                                                foreach (var LIST in ListUpperGrid.ToList())
                                                {
                                                    LIST.GetType().GetProperty(PALSourceValue).SetValue(LIST, null);
                                                    LIST.GetType().GetProperty(PPDSourceValue).SetValue(LIST, null);
                                                }
                                            }

                                            if (ListLowerGrid != null && ListLowerGrid.Count > 0)
                                            {
                                                string TypeOfTEMPTID = "Tooth{0}ValueID", TypeOfTEMPTCode = "Tooth{0}ValueCode", TypeOfTEMPTName = "Tooth{0}ValueName";
                                                var idSourceValue = string.Format(TypeOfTEMPTID, i.ToString());
                                                var CodeSourceValue = string.Format(TypeOfTEMPTCode, i.ToString());
                                                var NameSourceValue = string.Format(TypeOfTEMPTName, i.ToString());

                                                string VTypeOfTEMPTID = "Tooth{0}Value2ID", VTypeOfTEMPTCode = "Tooth{0}Value2Code", VTypeOfTEMPTName = "Tooth{0}Value2Name";
                                                var VidSourceValue = string.Format(VTypeOfTEMPTID, i.ToString());
                                                var VCodeSourceValue = string.Format(VTypeOfTEMPTCode, i.ToString());
                                                var VNameSourceValue = string.Format(VTypeOfTEMPTName, i.ToString());

                                                foreach (var LIST in ListLowerGrid.ToList())
                                                {
                                                    LIST.GetType().GetProperty(idSourceValue).SetValue(LIST, 0);
                                                    LIST.GetType().GetProperty(CodeSourceValue).SetValue(LIST, null);
                                                    LIST.GetType().GetProperty(NameSourceValue).SetValue(LIST, null);

                                                    LIST.GetType().GetProperty(VidSourceValue).SetValue(LIST, 0);
                                                    LIST.GetType().GetProperty(VCodeSourceValue).SetValue(LIST, null);
                                                    LIST.GetType().GetProperty(VNameSourceValue).SetValue(LIST, null);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            #endregion
                        }

                        // With the copy flag set, the chart ID is re-read from HistoryRecordID,
                        // the tab images are colored for the duplicate, and SaveDentalChart is
                        // called with the current view.
                        if (_isCopy == true)
                        {
                            chartId = GetProperty(APIRouterProps.HistoryRecordID) != null ? new Guid(GetProperty(APIRouterProps.HistoryRecordID).ToString()) : Guid.Empty;
                            Colored_All_TabImage_InCase_Of_DuplicateChart();
                            SaveDentalChart(_AddDentalChart);
                        }
                    }

                    // Convert.ToInt32 turns a missing IsChartType into 0. When it is positive and
                    // the record is not an auto-save, HistoryRecordID is removed here, so the
                    // check below sees Guid.Empty and takes the list-view branch unless
                    // IsRemovedExistImage is set.
                    if (Convert.ToInt32(GetProperty("IsChartType")) > 0 && IsAutoSaveRecord == false)
                    {
                        RemoveProperty(APIRouterProps.HistoryRecordID);
                        RemoveProperty("IsChartType");
                    }
                    #region Chart save redirect to MedHistList on  save
                    // Without a searched patient, navigation depends on HistoryRecordID and
                    // IsRemovedExistImage; with a patient, the medical-history view is loaded
                    // instead.
                    if (PatientId == Guid.Empty)
                    {
                        if ((GetProperty(APIRouterProps.HistoryRecordID) != null ? new Guid(GetProperty(APIRouterProps.HistoryRecordID).ToString()) : Guid.Empty) != Guid.Empty || IsRemovedExistImage)
                        {
                            // A copy goes to the dental chart list; a non-copy stays on this view
                            // and only re-enables it through ExecuteAction.
                            if (_isCopy)
                            {
                                Dispatcher.Invoke(new Action(() =>
                                {
                                    RemoveProperty(APIRouterProps.HistoryRecordID);
                                    RemoveProperty("IsOpenAutosave");
                                    SetProperty("IsOpenAutosave", false);
                                    SetProperty("IsDentalChartSaveInitiated", true);
                                    EVVETIA.Win.Helpers.AppHelper.LoadView(new ListDentalChartViewModel());
                                    // The completion dialog is raised from a background task whose
                                    // Dispatcher.Invoke waits until the UI thread has finished the
                                    // current delegate, so the dialog appears after the list view
                                    // has loaded.
                                    Task.Run(() =>
                                    {
                                        Dispatcher.Invoke(new Action(() =>
                                        {
                                            ShowCompletedDentalChartDialogMessage(false);
                                        }));
                                    });
                                }));
                            }
                            else
                            {

                                ExecuteAction(new Action(() =>
                                {
                                    RemoveProperty(APIRouterProps.HistoryRecordID);
                                    RemoveProperty("IsOpenAutosave");
                                    SetProperty("IsOpenAutosave", false);
                                    EnableCurrentView(true, false);
                                }), true);

                            }
                        }
                        else
                        {
                            // This is the default case for a save without a patient or history
                            // record: the auto-save flag is reset, the chart list is loaded and
                            // the completion dialog follows, as in the copy branch.
                            Dispatcher.Invoke(new Action(() =>
                            {
                                RemoveProperty("IsOpenAutosave");
                                SetProperty("IsOpenAutosave", false);
                                SetProperty("IsDentalChartSaveInitiated", true);
                                EVVETIA.Win.Helpers.AppHelper.LoadView(new ListDentalChartViewModel());

                                Task.Run(() =>
                                {
                                    Dispatcher.Invoke(new Action(() =>
                                    {
                                        ShowCompletedDentalChartDialogMessage(false);
                                    }));
                                });


                            }));
                        }
                    }
                    else
                    {
                        Dispatcher.Invoke(new Action(() =>
                        {
                            RemoveProperty("IsOpenAutosave");
                            SetProperty("IsOpenAutosave", false);
                            // When IsRemovedExistImage is set, the auto-save flag is still reset,
                            // but the view stays and no completion dialog is shown; the report was
                            // also skipped above in that case.
                            if (IsRemovedExistImage == false)
                            {
                                SetProperty("IsDentalChartSaveInitiated", true);

                                EVVETIA.Win.Helpers.AppHelper.LoadView(new MedicalHistoryViewModel());
                                Task.Run(() =>
                                {
                                    Dispatcher.Invoke(new Action(() =>
                                    {
                                        ShowCompletedDentalChartDialogMessage(false);
                                    }));
                                });
                            }
                        }));
                    }
                    #endregion

                    // View is tested with as, so when it is not an _AddDentalChart the
                    // IsUnSelected call is skipped instead of throwing.
                    Dispatcher.Invoke(new Action(() =>
                    {
                        _AddDentalChart _AddDentalChart = View as _AddDentalChart;

                        if (_AddDentalChart != null)
                        {
                            IsUnSelected(_AddDentalChart);
                        }
                    }));
                }
            }
            else
            {
                // On the failure path, the alert and cursor reset run on the UI thread, the save
                // dialog is hidden and the view is re-enabled. The early return means the
                // result-processing timer is not closed.
                Dispatcher.Invoke(new Action(() =>
                {
                    AlertConfirm("Save failed.", string.Empty, false);
                    EVVETIA.Win.ViewModels.Common.CommonResource.RemoveCursor();
                }));
                HideSaveDentalChartDialogMessage(true);
                EnableCurrentView(true, false);
                return;
            }
            // Closes the result-processing phase opened after the API call; this line is reached
            // only when a chart ID was returned.
            EndExecutionLogger("Post API Results Processing", "Save_Dental_Chart", GetType().FullName);
        }
    }
}
