/*
 * Builds the dental chart form's view model. It resets shared navigation properties and fills the
 * dropdown lists. It then loads a saved chart by ChartID or HistoryRecordID, or starts an empty
 * one, and at the end fetches the colour lists for procedures and diagnoses. When the IsCopy
 * property is set, the loaded chart is rewritten in a fixed order before display: unstarred
 * procedures are swapped for or replaced by their starred counterparts, extraction procedures (X,
 * XS, XSS, B/E) become a T/M diagnosis, crown procedures (CR/A) become a TR5 diagnosis, and the
 * affected teeth lose their other entries and cells. Each rewrite runs on the per-row lists in
 * ListDentalChartDetails and again, via reflection on property names built from
 * newView.ToothMaster, on the per-tooth lists in rows 5 and 6 of ListLowerGrid.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.Chart;
using EVVETIA.Objects.Models.Master;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels.Base;
using Telerik.Windows.Controls;
using BusinessObjects;

namespace EVVETIA.Win.ViewModels.Chart
{
    public partial class AddDentalChartViewModel : GenericFormViewModel
    {
        #region Fields

        private string pToothName = string.Empty;
        private string QuadrantLoadImagePatheMaxR = string.Empty;
        private string QuadrantLoadImagePatheMaxL = string.Empty;
        private string QuadrantLoadImagePatheManR = string.Empty;
        private string QuadrantLoadImagePatheManL = string.Empty;
        private string pMessage = string.Empty;
        /// <summary>
        /// Read once from the application's appSettings when the instance is created;
        /// ConfigurationManager.AppSettings returns null when the key is absent.
        /// </summary>
        private readonly string IsProductionDate = ConfigurationManager.AppSettings["IsProductionDate"];
        /// <summary>
        /// Snapshot of the current user's settings taken at construction. The copy logic below
        /// searches its DiagnosisProcedure catalog, and its CurrentUser.ResearchDate decides
        /// ResearchDateExist.
        /// </summary>
        private UserSetting currentUser = AppHelper.GetCurrentUserSetting();
        private List<DiagnosisProcedureModel> listdiagnosisProcedureType = new List<DiagnosisProcedureModel>();
        /// <summary>
        /// Procedure and diagnosis colour lists; both start empty and are replaced by the two
        /// service calls at the end of the constructor.
        /// </summary>
        private List<DiagnosisProcedureColorDetail> lstProcColors = new List<DiagnosisProcedureColorDetail>();
        private List<DiagnosisProcedureColorDetail> lstDiagColors = new List<DiagnosisProcedureColorDetail>();
        /// <summary>
        /// Created with the instance; a DispatcherTimer is bound to the dispatcher of the creating
        /// thread and raises nothing until it is started.
        /// </summary>
        private DispatcherTimer timer = new DispatcherTimer();
        /// <summary>
        /// These flags copy values from the UserSetting object stored under the "UserSetting"
        /// application property. Field initialisers run before the constructor body, so that
        /// property must already hold a UserSetting: the as-cast yields null for a missing or
        /// different object and the property access then throws NullReferenceException during
        /// creation. The bools are copied once, so later changes to the setting object are not seen
        /// here.
        /// </summary>
        private bool IsCH = (Application.Current.Properties["UserSetting"] as UserSetting).IsCHSelected;
        private bool IsPALBR = (Application.Current.Properties["UserSetting"] as UserSetting).IsPALBRSelected;
        private bool IsGBIBR = (Application.Current.Properties["UserSetting"] as UserSetting).IsGBIBRSelected;
        private bool IsDentalChartSettings = (Application.Current.Properties["UserSetting"] as UserSetting).IsDentalChartSettings;
        private bool IsWorstPDScore = (Application.Current.Properties["UserSetting"] as UserSetting).IsWorstPDScore;
        private bool IsRADtaken = (Application.Current.Properties["UserSetting"] as UserSetting).IsRADtaken;
        /// <summary>
        /// Unlike the neighbouring flags, this one is not taken from the user settings and simply
        /// starts true.
        /// </summary>
        private bool IsPdfCreated = true;
        private bool IsAbbreviationSearch = (Application.Current.Properties["UserSetting"] as UserSetting).IsAbbreviationSearch;
        private bool IsMedicalDescriptionSearch = (Application.Current.Properties["UserSetting"] as UserSetting).IsMedicalDescriptionSearch;

        #endregion

        #region Initialization

        /// <summary>
        /// newView is used here only for its ToothMaster collection, which supplies the tooth
        /// numbers whose reflected grid properties are rewritten when a chart is copied.
        /// </summary>
        public AddDentalChartViewModel(DentalChart newView)
            : base()
        {
            // Convert.ToBoolean returns false for a null object, so a missing IsCopy property
            // opens the chart normally; a string value must read "True" or "False" in any case or
            // a FormatException is thrown.
            _isCopy = Convert.ToBoolean(GetProperty("IsCopy"));
            IsFirstTimeDuplicateAutoSave = false;
            // Each shared property is removed and then set again, so IsAutosaveOpenFirstTime,
            // IsOpenDentalChart and IsSettingMenuItemOpen end up false and
            // BoneAndSoftTissueChartID empty every time this view model is built, whatever an
            // earlier screen stored.
            RemoveProperty("IsAutosaveOpenFirstTime");
            SetProperty("IsAutosaveOpenFirstTime", false);
            RemoveProperty("IsOpenDentalChart");
            SetProperty("IsOpenDentalChart", false);
            RemoveProperty("BoneAndSoftTissueChartID");
            SetProperty("BoneAndSoftTissueChartID", Guid.Empty);
            IsAutoSaveFirstTime = false;
            RemoveProperty("IsSettingMenuItemOpen");
            SetProperty("IsSettingMenuItemOpen", false);

            #region Create Dropdown list

            // The dropdown sources are built before any chart data is loaded; ListDigProc starts
            // as an empty list instead of coming from a builder.
            PiList = PiDropdownList();
            CiList = CiDropdownList();
            ListFE = FEDropdownList();
            ListMobility = MobilityDropdownList();
            ListGI = GIDropdownList();
            ListGBI = GBIDropdownList();
            ListPD = PDDropdownList();
            ListPDScore = PDScoreDropdownList();
            ListDigProc = new List<DiagnosisProcedure>();
            DentitionTypeList = DentitionTypeDropdownList();

            #endregion

            // DateTime.MinValue means no research date is set; any other value turns
            // ResearchDateExist on, and this block only ever sets it to true.
            if (currentUser.CurrentUser.ResearchDate != DateTime.MinValue)
            {
                ResearchDateExist = true;
                
            }
            // ChartID takes priority; HistoryRecordID is read only when ChartID is absent or
            // equals Guid.Empty. Each value goes through ToString and new Guid, which throws
            // FormatException for text that is not a Guid. Example: ChartID missing and
            // HistoryRecordID holding a Guid loads that record; both missing leaves Guid.Empty and
            // the else branch builds a blank chart.
            pChartID = GetProperty("ChartID") == null ? Guid.Empty : new Guid(GetProperty("ChartID").ToString());
            if (pChartID == Guid.Empty)
            {
                pChartID = GetProperty("HistoryRecordID") == null ? Guid.Empty : new Guid(GetProperty("HistoryRecordID").ToString());
            }
            if (pChartID != Guid.Empty)
            {
                #region Get Chart previous saved data

                // listDentalCharts supplies the saved chart for the id; its ToothDetails is
                // dereferenced straight away, so it must not be null.
                EVVETIA.Objects.Models.Chart.DentalChart dentalChart = listDentalCharts(pChartID);

                ListDentalChartRgv = dentalChart;

                // ListDentalChartDetails holds rows with ProcedureDetails and DiagnosisDetails
                // lists, ListUpperGrid the PAL/PPD rows and ListLowerGrid the other per-tooth
                // rows; the copy steps below edit all three.
                ListDentalChartDetails = ListDentalChartRgv.DentalChartDetails;
                ListUpperGrid = ListDentalChartRgv.ToothDetails.PALPPDDetails;
                ListLowerGrid = ListDentalChartRgv.ToothDetails.OtherDetails;
                #endregion
                #region 
                // Copy-only rewrite, always in this order: starred duplicates, the optional
                // DentitionType.All clean-up, T/M conversion of extractions in the detail rows,
                // TR5 conversion of crowns, then the same two conversions on rows 5 and 6 of
                // ListLowerGrid. The order matters: the T/M step removes every procedure of an
                // extracted tooth, so a CR/A on that tooth is gone before the TR5 step looks for
                // it.
                if (_isCopy)
                {
                    #region Remove Duplicate Diags / Procs
                    // Each unstarred procedure other than the extraction codes is either swapped
                    // for its starred catalog entry or dropped when the same tooth already carries
                    // the starred one.
                    if (this.ListDentalChartDetails != null && this.ListDentalChartDetails.Count > 0)
                    {
                        foreach (DentalChartDetail item in this.ListDentalChartDetails)
                        {
                            if (item.ProcedureDetails != null && item.ProcedureDetails.Count > 0)
                            {
                                // Starred entries and X, XS, XSS, B/E are skipped. Changing an
                                // entry's abbreviation inside the loop edits only the entry, not
                                // the list, so the enumeration stays valid.
                                foreach (DentalChartDiagProcDetail itemChartDetail in item.ProcedureDetails.Where(x => x.DiagProcAbbreviation != "X" && x.DiagProcAbbreviation != "XS" && x.DiagProcAbbreviation != "XSS" &&
                                    x.DiagProcAbbreviation != "B/E" && !x.DiagProcAbbreviation.ToString().EndsWith("*")))
                                {
                                    int pToothNumber = 0;
                                    pToothNumber = itemChartDetail.ToothNumber;
                                    string pAbbreviation = string.Empty;
                                    pAbbreviation = itemChartDetail.DiagProcAbbreviation + "*";
                                    // Example: an entry ABC on tooth 104 looks for ABC* on tooth
                                    // 104. If none is there, the first catalog entry with
                                    // abbreviation ABC*, DisplayOrder 1, ChartTypeID 2 and TypeId
                                    // 1 supplies the new abbreviation and ID; if the catalog has
                                    // no such entry, ABC stays unchanged.
                                    if (!item.ProcedureDetails.Any(x => x.ToothNumber == pToothNumber && x.DiagProcAbbreviation == pAbbreviation))
                                    {
                                        List<DiagnosisProcedureModel> pDiagnosisProcedureList = new List<DiagnosisProcedureModel>();
                                        pDiagnosisProcedureList = currentUser.DiagnosisProcedure.Where(x => x.Abbreviation == pAbbreviation && x.DisplayOrder == 1 && x.ChartTypeID == 2 && x.TypeId == 1).ToList();

                                        if (pDiagnosisProcedureList != null && pDiagnosisProcedureList.Count > 0)
                                        {
                                            itemChartDetail.DiagProcAbbreviation = pDiagnosisProcedureList[0].Abbreviation;
                                            itemChartDetail.DiagProcID = pDiagnosisProcedureList[0].ID;
                                        }
                                    }
                                    else if (!itemChartDetail.DiagProcAbbreviation.EndsWith("*"))
                                    {
                                        itemChartDetail.CreatedBy = new Guid("d9999f99-9aa9-999c-a999-a99a9c9e9ecf");
                                    }
                                }
                            }
                        }
                        if (this.ListDentalChartDetails != null && this.ListDentalChartDetails.Count > 0)
                        {
                            foreach (DentalChartDetail item in this.ListDentalChartDetails)
                            {
                                if (item.ProcedureDetails != null && item.ProcedureDetails.Count > 0)
                                {
                                    // Drops every entry tagged above; the match is on the Guid's
                                    // string form, so any entry whose CreatedBy already equals
                                    // that Guid goes as well.
                                    item.ProcedureDetails.RemoveAll(x => x.CreatedBy.ToString() == "d9999f99-9aa9-999c-a999-a99a9c9e9ecf");
                                }
                            }
                        }

                    }
                    #endregion

                    #region Remove T/M From copied chart
                    // The DentitionType property is compared with the name of DentitionType.All;
                    // calling ToString on it requires the property to be present whenever a chart
                    // is copied.
                    pDentitionType = GetProperty("DentitionType").ToString();
                    if (pDentitionType == DentitionType.All.ToString())
                    {
                        if (this.ListDentalChartDetails != null && this.ListDentalChartDetails.Count > 0)
                        {
                            // Collects teeth that, within one detail row, have both an extraction
                            // procedure (X, XS, XSS, B/E) and a T/SN or DT/P diagnosis; rows
                            // missing either list are skipped. Example: a row with X on 108 and
                            // T/SN on 108 and 109 adds 108 only. The join may add a tooth more
                            // than once, which only affects the Contains checks below.
                            List<int> removeDicandProcTooths = new List<int>();
                            foreach (DentalChartDetail item in this.ListDentalChartDetails)
                            {
                                if (item.ProcedureDetails != null && item.ProcedureDetails.Count > 0 && item.DiagnosisDetails != null && item.DiagnosisDetails.Count > 0)
                                {
                                    List<int> ExtractTooth = item.ProcedureDetails.Where(x => x.DiagProcAbbreviation == "X" || x.DiagProcAbbreviation == "XS"
                                        || x.DiagProcAbbreviation == "XSS" || x.DiagProcAbbreviation == "B/E").Select(x => x.ToothNumber).Distinct().ToList();

                                    List<int> lstDiagTooth = item.DiagnosisDetails.Where(x => x.DiagProcAbbreviation == "T/SN" || x.DiagProcAbbreviation == "DT/P").Select(x => x.ToothNumber).Distinct().ToList();

                                    var rmTooth = from p in ExtractTooth
                                                  join d in lstDiagTooth on p equals d
                                                  select p;
                                    removeDicandProcTooths.AddRange(rmTooth);
                                }
                            }
                            if (removeDicandProcTooths.Count > 0)
                            {
                                //remove tooth
                                this.ListDentalChartDetails.ForEach(list =>
                                {
                                    var removedprocDataTooth = list.ProcedureDetails?.Where(x => !removeDicandProcTooths.Contains(x.ToothNumber));
                                    var removedDiagDataTooth = list.DiagnosisDetails?.Where(x => !removeDicandProcTooths.Contains(x.ToothNumber));
                                    if (removedprocDataTooth != null && removedDiagDataTooth != null)
                                    {
                                        list.ProcedureDetails = removedprocDataTooth.ToList();
                                        list.DiagnosisDetails = removedDiagDataTooth.ToList();
                                    }
                                });
                            }
                            //clear dignodis coditions
                            this.ListDentalChartDetails.ForEach(list =>
                            {
                                List<DentalChartDiagProcDetail> removedDiagDataTooth = list.DiagnosisDetails?.Where(x => !removeDicandProcTooths.Contains(x.ToothNumber)).ToList();
                                if (removedDiagDataTooth != null && removedDiagDataTooth.Count > 0)
                                {
                                    list.DiagnosisDetails = removedDiagDataTooth.ToList();
                                }
                            });
                            this.ListDentalChartDetails.ForEach(list =>
                            {
                                List<DentalChartDiagProcDetail> removedprocDataTooth = list.ProcedureDetails?.Where(x => !removeDicandProcTooths.Contains(x.ToothNumber)).ToList();
                                if (removedprocDataTooth != null && removedprocDataTooth.Count > 0)
                                {
                                    list.ProcedureDetails = removedprocDataTooth.ToList();
                                }
                            });
                        }

                        // The same rule is applied per tooth to the grid: row 6 of ListLowerGrid
                        // holds the per-tooth lists searched for extraction codes and row 5 those
                        // searched for T/SN and DT/P, whatever the local names say. Reading both
                        // indexes requires at least seven rows.
                        if (this.ListLowerGrid != null && this.ListLowerGrid.Count > 0)
                        {
                            DentalChartOtherDetail pQuadrantLowerDetail = ListLowerGrid[5];
                            DentalChartOtherDetail pQuadrantUpperDetail = ListLowerGrid[6];

                            string pDigPropName = "Tooth{0}DiagProcDetails";
                            // Each tooth number is formatted into Tooth{n}DiagProcDetails and read
                            // by reflection; GetProperty returns null for a name the row type
                            // lacks, so every number in ToothMaster needs a matching property.
                            // Example: 108 reads Tooth108DiagProcDetails from both rows.
                            foreach (var val in newView.ToothMaster)
                            {
                                string pTooth1PropName = string.Format(pDigPropName, val.ToString());
                                List<DentalChartDiagProcDetail> pLowerTooth = (List<DentalChartDiagProcDetail>)pQuadrantUpperDetail.GetType().GetProperty(pTooth1PropName).GetValue(pQuadrantUpperDetail);
                                List<DentalChartDiagProcDetail> pUpperTooth = (List<DentalChartDiagProcDetail>)pQuadrantLowerDetail.GetType().GetProperty(pTooth1PropName).GetValue(pQuadrantLowerDetail);
                                if (pLowerTooth != null && pUpperTooth != null)
                                {
                                    List<DentalChartDiagProcDetail> lstUpperTooth = pLowerTooth.Where(x => x.DiagProcAbbreviation == "X" || x.DiagProcAbbreviation == "XS"
                                        || x.DiagProcAbbreviation == "XSS" || x.DiagProcAbbreviation == "B/E").ToList();

                                    List<DentalChartDiagProcDetail> lstlowerAbb = pUpperTooth.Where(x => x.DiagProcAbbreviation == "T/SN" || x.DiagProcAbbreviation == "DT/P").ToList();

                                    // A match needs an extraction entry on row 6 and a T/SN or
                                    // DT/P entry on row 5 with the same ToothNumber; both lists
                                    // are then cleared in place and the tooth's cells in every
                                    // upper and lower grid row are blanked.
                                    var pResult = (from p in lstUpperTooth
                                                   join d in lstlowerAbb on p.ToothNumber equals d.ToothNumber
                                                   select p).ToList();
                                    if (pResult != null && pResult.Count > 0)
                                    {
                                        pLowerTooth.Clear();
                                        pUpperTooth.Clear();

                                        if (ListUpperGrid != null && ListUpperGrid.Count > 0)
                                        {
                                            string pPALTooth1PropName = "Tooth{0}PAL";
                                            string pPPDTooth1PropName = "Tooth{0}PPD";

                                            string pPALTooth1PropName1 = string.Format(pPALTooth1PropName, val.ToString());
                                            string pPPDTooth1PropName1 = string.Format(pPPDTooth1PropName, val.ToString());
                                            // Tooth{n}PAL and Tooth{n}PPD are set to null in every
                                            // upper-grid row.
                                            foreach (DentalChartPALPPDDetail pListItem in ListUpperGrid.ToList())
                                            {
                                                pListItem.GetType().GetProperty(pPALTooth1PropName1).SetValue(pListItem, null);
                                                pListItem.GetType().GetProperty(pPPDTooth1PropName1).SetValue(pListItem, null);
                                            }
                                        }

                                        if (ListLowerGrid != null && ListLowerGrid.Count > 0)
                                        {
                                            string pIDTooth1PropName = "Tooth{0}ValueID";
                                            string pCodeTooth1PropName = "Tooth{0}ValueCode";
                                            string pNameTooth1PropName = "Tooth{0}ValueName";

                                            string pIDTooth1PropName1 = string.Format(pIDTooth1PropName, val.ToString());
                                            string pCodeTooth1PropName1 = string.Format(pCodeTooth1PropName, val.ToString());
                                            string pNameTooth1PropName1 = string.Format(pNameTooth1PropName, val.ToString());


                                            string pIDTooth1PropName2 = "Tooth{0}Value2ID";
                                            string pCodeTooth1PropName2 = "Tooth{0}Value2Code";
                                            string pNameTooth1PropName2 = "Tooth{0}Value2Name";

                                            string pIDTooth1PropName3 = string.Format(pIDTooth1PropName2, val.ToString());
                                            string pCodeTooth1PropName4 = string.Format(pCodeTooth1PropName2, val.ToString());
                                            string pNameTooth1PropName5 = string.Format(pNameTooth1PropName2, val.ToString());

                                            // Both value slots of the tooth are reset in every
                                            // lower-grid row: the ID properties receive a boxed
                                            // int 0 and the code and name properties null, so
                                            // those property types must accept these values.
                                            foreach (DentalChartOtherDetail pListItem in ListLowerGrid.ToList())
                                            {
                                                pListItem.GetType().GetProperty(pIDTooth1PropName1).SetValue(pListItem, 0);
                                                pListItem.GetType().GetProperty(pCodeTooth1PropName1).SetValue(pListItem, null);
                                                pListItem.GetType().GetProperty(pNameTooth1PropName1).SetValue(pListItem, null);
                                                pListItem.GetType().GetProperty(pIDTooth1PropName3).SetValue(pListItem, 0);
                                                pListItem.GetType().GetProperty(pCodeTooth1PropName4).SetValue(pListItem, null);
                                                pListItem.GetType().GetProperty(pNameTooth1PropName5).SetValue(pListItem, null);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    #endregion
                    // Runs for every copy: each extraction procedure (X, XS, XSS, B/E) is turned
                    // into a T/M diagnosis on the same tooth, and removeProcedureTooths gathers
                    // each such tooth number once.
                    if (this.ListDentalChartDetails != null && this.ListDentalChartDetails.Count > 0)
                    {
                        List<int> removeProcedureTooths = new List<int>();
                        foreach (DentalChartDetail item in this.ListDentalChartDetails)
                        {
                            if (item.ProcedureDetails != null && item.ProcedureDetails.Count > 0)
                            {
                                foreach (DentalChartDiagProcDetail itemProcedure in item.ProcedureDetails)
                                {
                                    if (itemProcedure.DiagProcAbbreviation == "X" || itemProcedure.DiagProcAbbreviation == "XS" || itemProcedure.DiagProcAbbreviation == "XSS" || itemProcedure.DiagProcAbbreviation == "B/E")
                                    {
                                        var pResult = removeProcedureTooths.Where(x => x == itemProcedure.ToothNumber);

                                        if (pResult == null || (pResult != null && pResult.Count() == 0))
                                        {
                                            removeProcedureTooths.Add(itemProcedure.ToothNumber);
                                        }

                                        // A row without a diagnosis list gets an empty one so the
                                        // T/M entry can be added to it.
                                        if (item.DiagnosisDetails == null)
                                        {
                                            item.DiagnosisDetails = new List<DentalChartDiagProcDetail>();
                                        }

                                        // A T/M diagnosis is added only if the row has none for
                                        // this tooth; it takes the fixed T/M ID and the
                                        // extraction's ModifiedDate. Example: X and XS on tooth
                                        // 204 in one row add a single T/M, dated by whichever of
                                        // the two is met first.
                                        var lstDiag = item.DiagnosisDetails.Where(x => x.ToothNumber == itemProcedure.ToothNumber && x.DiagProcAbbreviation == "T/M");
                                        Guid pT_M_ID = new Guid("d9788f69-3aa5-441c-a999-a62a2c1e9ecf");
                                        if (lstDiag == null || (lstDiag != null && lstDiag.Count() == 0))
                                        {
                                            item.DiagnosisDetails.Add(new DentalChartDiagProcDetail { ToothNumber = itemProcedure.ToothNumber, DiagProcAbbreviation = "T/M", DiagProcType = (int)DiagnosisProcedureType.Diagnosis, DiagProcID = pT_M_ID, ModifiedDate = itemProcedure.ModifiedDate });
                                        }
                                    }
                                }
                            }
                        }

                        // Every procedure on a collected tooth is removed from every row, not just
                        // the extraction entries, so any other procedure on that tooth goes too.
                        if (removeProcedureTooths.Count > 0)
                        {
                            this.ListDentalChartDetails.ForEach(list =>
                            {
                                var removedprocDataTooth = list.ProcedureDetails?.Where(x => !removeProcedureTooths.Contains(x.ToothNumber));
                                if (removedprocDataTooth != null)
                                {
                                    list.ProcedureDetails = removedprocDataTooth.ToList();
                                }
                            });
                        }
                        // Diagnoses on collected teeth are dropped unless their abbreviation
                        // contains T/M. This pass runs even when no tooth was collected, and a
                        // list is replaced only when something remains. Example: tooth 204 with
                        // diagnoses CFX and T/M keeps only T/M.
                        this.ListDentalChartDetails.ForEach(list =>
                        {
                            var removedDiagDataTooth = list.DiagnosisDetails?.Where(x => !removeProcedureTooths.Contains(x.ToothNumber) || x.DiagProcAbbreviation.Contains("T/M"));
                            if (removedDiagDataTooth != null && removedDiagDataTooth.Count() > 0)
                            {
                                list.DiagnosisDetails = removedDiagDataTooth.ToList();
                            }
                        });
                    }

                    #region Remove TR5 From copied chart
                    // Same conversion for crowns: each CR/A becomes a TR5 diagnosis with its own
                    // fixed ID and the procedure's date, all procedures on those teeth are
                    // removed, and their diagnoses survive only if the abbreviation contains TR5.
                    // Unlike the T/M block, both removal passes here run only when at least one
                    // tooth was collected.
                    if (this.ListDentalChartDetails != null && this.ListDentalChartDetails.Count > 0)
                    {
                        List<int> removedProcedureTooths = new List<int>();
                        foreach (DentalChartDetail item in this.ListDentalChartDetails)
                        {
                            if (item.ProcedureDetails != null && item.ProcedureDetails.Count > 0)
                            {
                                foreach (DentalChartDiagProcDetail itemProcedure in item.ProcedureDetails)
                                {
                                    if (itemProcedure.DiagProcAbbreviation == "CR/A")
                                    {
                                        var pResult = removedProcedureTooths.Where(x => x == itemProcedure.ToothNumber);

                                        if (pResult == null || (pResult != null && pResult.Count() == 0))
                                        {
                                            removedProcedureTooths.Add(itemProcedure.ToothNumber);
                                        }

                                        if (item.DiagnosisDetails == null)
                                        {
                                            item.DiagnosisDetails = new List<DentalChartDiagProcDetail>();
                                        }

                                        // A tooth that already has TR5 in this row gets no second
                                        // entry.
                                        var lstDiag = item.DiagnosisDetails.Where(x => x.ToothNumber == itemProcedure.ToothNumber && x.DiagProcAbbreviation == "TR5");
                                        Guid pT_M_ID = new Guid("ec96f3f6-0123-4ecc-b20f-7e6dab493083");
                                        if (lstDiag == null || (lstDiag != null && lstDiag.Count() == 0))
                                        {
                                            item.DiagnosisDetails.Add(new DentalChartDiagProcDetail { ToothNumber = itemProcedure.ToothNumber, DiagProcAbbreviation = "TR5", DiagProcType = (int)DiagnosisProcedureType.Diagnosis, DiagProcID = pT_M_ID, ModifiedDate = itemProcedure.ModifiedDate });
                                        }
                                    }
                                }
                            }
                        }

                        if (removedProcedureTooths.Count > 0)
                        {
                            this.ListDentalChartDetails.ForEach(list =>
                            {
                                var removedprocDataTooth = list.ProcedureDetails?.Where(x => !removedProcedureTooths.Contains(x.ToothNumber));
                                if (removedprocDataTooth != null)
                                {
                                    list.ProcedureDetails = removedprocDataTooth.ToList();
                                }
                            });
                            this.ListDentalChartDetails.ForEach(list =>
                            {
                                var removedDiagDataTooth = list.DiagnosisDetails?.Where(x => !removedProcedureTooths.Contains(x.ToothNumber) || x.DiagProcAbbreviation.Contains("TR5"));
                                if (removedDiagDataTooth != null && removedDiagDataTooth.Count() > 0)
                                {
                                    list.DiagnosisDetails = removedDiagDataTooth.ToList();
                                }
                            });
                        }

                    }
                    #endregion
                    // Grid counterpart of the T/M conversion: for each tooth, an extraction entry
                    // in its row-6 list reduces the row-5 list to a single T/M diagnosis, clears
                    // the row-6 list and blanks the tooth's PAL/PPD and value cells.
                    if (this.ListLowerGrid != null && this.ListLowerGrid.Count > 0)
                    {
                        DentalChartOtherDetail pQuadrantLowerDetail = ListLowerGrid[5];
                        DentalChartOtherDetail pQuadrantUpperDetail = ListLowerGrid[6];

                        string pDigPropName = "Tooth{0}DiagProcDetails";
                        foreach (var val in newView.ToothMaster)
                        {
                            string pTooth1PropName = string.Format(pDigPropName, val);
                            List<DentalChartDiagProcDetail> pLowerTooth = (List<DentalChartDiagProcDetail>)pQuadrantUpperDetail.GetType().GetProperty(pTooth1PropName).GetValue(pQuadrantUpperDetail);

                            List<DentalChartDiagProcDetail> pUpperTooth = (List<DentalChartDiagProcDetail>)pQuadrantLowerDetail.GetType().GetProperty(pTooth1PropName).GetValue(pQuadrantLowerDetail);

                            Guid pT_M_ID = new Guid("d9788f69-3aa5-441c-a999-a62a2c1e9ecf");

                            if (pLowerTooth != null)
                            {
                                var pLowerToothResult = pLowerTooth.Where(x => x.DiagProcAbbreviation == "X" || x.DiagProcAbbreviation == "XS" || x.DiagProcAbbreviation == "XSS" || x.DiagProcAbbreviation == "B/E").ToList();
                                if (pLowerToothResult != null)
                                {
                                    if (pLowerToothResult.Count > 0)
                                    {
                                        // The new T/M entry is dated with the first matching
                                        // extraction entry's ModifiedDate.
                                        DateTime pDate = pLowerToothResult[0].ModifiedDate;
                                        // A missing row-5 list is created and written back through
                                        // reflection, so the T/M entry added to it stays on the
                                        // row.
                                        if (pUpperTooth == null)
                                        {
                                            pUpperTooth = new List<DentalChartDiagProcDetail>();
                                            var propList = pQuadrantLowerDetail.GetType().GetProperty(pTooth1PropName);
                                            propList.SetValue(pQuadrantLowerDetail, pUpperTooth);
                                        }

                                        if (pUpperTooth != null)
                                        {
                                            var pUpperToothResult = pUpperTooth.Where(x => x.DiagProcAbbreviation == "T/M");
                                            if (pUpperToothResult != null)
                                            {
                                                // Exists checks only the abbreviation, not the tooth
                                                // number, so any T/M already in this tooth's list
                                                // blocks a second one. The grid entry also fills
                                                // Abbreviation, CategoryName and Type, which the
                                                // detail-row version leaves unset.
                                                if (!pUpperTooth.Exists(x => x.DiagProcAbbreviation == "T/M"))
                                                {
                                                    pUpperTooth.Add(new DentalChartDiagProcDetail { ToothNumber = val, DiagProcAbbreviation = "T/M", DiagProcType = (int)DiagnosisProcedureType.Diagnosis, DiagProcID = pT_M_ID, ModifiedDate = pDate, Abbreviation = "T/M", CategoryName = "Tooth Type or Pathology", Type = DiagnosisProcedureType.Diagnosis });
                                                }
                                                // Clearing row 6 removes all of the tooth's entries
                                                // there, extraction or not, and row 5 then keeps
                                                // only T/M entries. Example: row 6 holding X and
                                                // CR/A for tooth 108 ends empty, so the TR5 pass
                                                // below finds no crown for 108.
                                                pLowerTooth.Clear();

                                                var pUpperToothBlankResult = pUpperTooth.Where(x => x.DiagProcAbbreviation != "T/M");
                                                if (pUpperToothBlankResult != null && pUpperToothBlankResult.Count() > 0)
                                                {
                                                    pUpperTooth.RemoveAll(x => x.DiagProcAbbreviation != "T/M");
                                                }

                                                if (this.ListUpperGrid != null && this.ListUpperGrid.Count > 0)
                                                {
                                                    string pPALTooth1PropName = "Tooth{0}PAL";
                                                    string pPPDTooth1PropName = "Tooth{0}PPD";

                                                    string pPALTooth1PropName1 = string.Format(pPALTooth1PropName, val);
                                                    string pPPDTooth1PropName1 = string.Format(pPPDTooth1PropName, val);
                                                    foreach (DentalChartPALPPDDetail pListItem in ListUpperGrid.ToList())
                                                    {
                                                        pListItem.GetType().GetProperty(pPALTooth1PropName1).SetValue(pListItem, null);
                                                        pListItem.GetType().GetProperty(pPPDTooth1PropName1).SetValue(pListItem, null);
                                                    }
                                                }

                                                if (ListLowerGrid != null && ListLowerGrid.Count > 0)
                                                {
                                                    string pIDTooth1PropName = "Tooth{0}ValueID";
                                                    string pCodeTooth1PropName = "Tooth{0}ValueCode";
                                                    string pNameTooth1PropName = "Tooth{0}ValueName";

                                                    string pIDTooth1PropName1 = string.Format(pIDTooth1PropName, val);
                                                    string pCodeTooth1PropName1 = string.Format(pCodeTooth1PropName, val);
                                                    string pNameTooth1PropName1 = string.Format(pNameTooth1PropName, val);


                                                    string pIDTooth1PropName2 = "Tooth{0}Value2ID";
                                                    string pCodeTooth1PropName2 = "Tooth{0}Value2Code";
                                                    string pNameTooth1PropName2 = "Tooth{0}Value2Name";

                                                    string pIDTooth1PropName3 = string.Format(pIDTooth1PropName2, val);
                                                    string pCodeTooth1PropName4 = string.Format(pCodeTooth1PropName2, val);
                                                    string pNameTooth1PropName5 = string.Format(pNameTooth1PropName2, val);
                                                    foreach (DentalChartOtherDetail pListItem in ListLowerGrid.ToList())
                                                    {
                                                        pListItem.GetType().GetProperty(pIDTooth1PropName1).SetValue(pListItem, 0);
                                                        pListItem.GetType().GetProperty(pCodeTooth1PropName1).SetValue(pListItem, null);
                                                        pListItem.GetType().GetProperty(pNameTooth1PropName1).SetValue(pListItem, null);

                                                        pListItem.GetType().GetProperty(pIDTooth1PropName3).SetValue(pListItem, 0);
                                                        pListItem.GetType().GetProperty(pCodeTooth1PropName4).SetValue(pListItem, null);
                                                        pListItem.GetType().GetProperty(pNameTooth1PropName5).SetValue(pListItem, null);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Grid counterpart of the TR5 conversion, run after the T/M pass: a CR/A entry
                    // in a tooth's row-6 list reduces its row-5 list to one TR5 diagnosis dated
                    // from the first CR/A, clears row 6 and blanks the tooth's PAL/PPD and value
                    // cells.
                    if (this.ListLowerGrid != null && this.ListLowerGrid.Count > 0)
                    {
                        DentalChartOtherDetail pQuadrantLowerDetail = ListLowerGrid[5];
                        DentalChartOtherDetail pQuadrantUpperDetail = ListLowerGrid[6];

                        string pDigPropName = "Tooth{0}DiagProcDetails";
                        Guid pTR5_ID = new Guid("ec96f3f6-0123-4ecc-b20f-7e6dab493083");
                        foreach (var val in newView.ToothMaster)
                        {
                            string pTooth1PropName = string.Format(pDigPropName, val);
                            List<DentalChartDiagProcDetail> pLowerTooth = (List<DentalChartDiagProcDetail>)pQuadrantUpperDetail.GetType().GetProperty(pTooth1PropName).GetValue(pQuadrantUpperDetail);

                            // The PropertyInfo is kept so that a newly created row-5 list can be
                            // written back with SetValue.
                            var propList = pQuadrantLowerDetail.GetType().GetProperty(pTooth1PropName);
                            List<DentalChartDiagProcDetail> pUpperTooth = (List<DentalChartDiagProcDetail>)propList.GetValue(pQuadrantLowerDetail);

                            if (pLowerTooth != null)
                            {
                                var pCrownResult = pLowerTooth.Where(x => x.DiagProcAbbreviation == "CR/A").ToList();
                                if (pCrownResult != null && pCrownResult.Count > 0)
                                {
                                    DateTime pDate = pCrownResult[0].ModifiedDate;
                                    if (pUpperTooth == null)
                                    {
                                        pUpperTooth = new List<DentalChartDiagProcDetail>();
                                        propList.SetValue(pQuadrantLowerDetail, pUpperTooth);
                                    }

                                    if (!pUpperTooth.Exists(x => x.DiagProcAbbreviation == "TR5"))
                                    {
                                        pUpperTooth.Add(new DentalChartDiagProcDetail { ToothNumber = val, DiagProcAbbreviation = "TR5", DiagProcType = (int)DiagnosisProcedureType.Diagnosis, DiagProcID = pTR5_ID, ModifiedDate = pDate, Abbreviation = "TR5", CategoryName = "Tooth Type or Pathology", Type = DiagnosisProcedureType.Diagnosis });
                                    }
                                    pLowerTooth.Clear();

                                    var pOtherDiagResult = pUpperTooth.Where(x => x.DiagProcAbbreviation != "TR5").ToList();
                                    if (pOtherDiagResult != null && pOtherDiagResult.Count > 0)
                                    {
                                        pUpperTooth.RemoveAll(x => x.DiagProcAbbreviation != "TR5");
                                    }

                                    if (this.ListUpperGrid != null && this.ListUpperGrid.Count > 0)
                                    {
                                        string pPALPropName = string.Format("Tooth{0}PAL", val);
                                        string pPPDPropName = string.Format("Tooth{0}PPD", val);
                                        foreach (DentalChartPALPPDDetail pListItem in ListUpperGrid.ToList())
                                        {
                                            pListItem.GetType().GetProperty(pPALPropName).SetValue(pListItem, null);
                                            pListItem.GetType().GetProperty(pPPDPropName).SetValue(pListItem, null);
                                        }
                                    }

                                    if (ListLowerGrid != null && ListLowerGrid.Count > 0)
                                    {
                                        string pValueIDPropName = string.Format("Tooth{0}ValueID", val);
                                        string pValueCodePropName = string.Format("Tooth{0}ValueCode", val);
                                        string pValueNamePropName = string.Format("Tooth{0}ValueName", val);

                                        string pValue2IDPropName = string.Format("Tooth{0}Value2ID", val);
                                        string pValue2CodePropName = string.Format("Tooth{0}Value2Code", val);
                                        string pValue2NamePropName = string.Format("Tooth{0}Value2Name", val);
                                        foreach (DentalChartOtherDetail pListItem in ListLowerGrid.ToList())
                                        {
                                            pListItem.GetType().GetProperty(pValueIDPropName).SetValue(pListItem, 0);
                                            pListItem.GetType().GetProperty(pValueCodePropName).SetValue(pListItem, null);
                                            pListItem.GetType().GetProperty(pValueNamePropName).SetValue(pListItem, null);

                                            pListItem.GetType().GetProperty(pValue2IDPropName).SetValue(pListItem, 0);
                                            pListItem.GetType().GetProperty(pValue2CodePropName).SetValue(pListItem, null);
                                            pListItem.GetType().GetProperty(pValue2NamePropName).SetValue(pListItem, null);
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
                #endregion

            }
            else
            {
                // With no id, a new DentalChart supplies the lists, so the grids hold whatever
                // rows its constructor provides.
                ListDentalChartRgv = new DentalChart();
                ListDentalChartDetails = ListDentalChartRgv.DentalChartDetails;
                ListUpperGrid = ListDentalChartRgv.ToothDetails.PALPPDDetails;
                ListLowerGrid = ListDentalChartRgv.ToothDetails.OtherDetails;
            }

            // Hides the value column of every CVP row in the upper grid, for loaded and new charts
            // alike.
            if (ListUpperGrid != null & ListUpperGrid.Count > 0)
            {
                var CVP = ListUpperGrid.Where(w => w.FieldType == PALPPDType.CVP).ToList();
                CVP.ForEach(s =>
                {
                    s.ColumanValueVisibility = Visibility.Collapsed;
                });
            }

            // One ExpandoObject carries the request parameter for both colour requests;
            // diagnosisProcedureType is 1 for the call that fills lstProcColors and 0 for the call
            // that fills lstDiagColors, both with the same route and SourceIdenfifier.Bone_STD.
            dynamic expandoobject = new System.Dynamic.ExpandoObject();
            expandoobject.diagnosisProcedureType = 1;
            #region Build Actual Final List
            lstProcColors = APIHelper<List<DiagnosisProcedureColorDetail>>.GetJsonAsync(ServiceRouteData.App.Common.DiagnosisProcedure.GET_DIAGNOSIS_PROCEDURE_COLOR_DETAILS, SourceIdenfifier.Bone_STD, expandoobject);
            #endregion

            // The first call's result has already been assigned as a list before the parameter is
            // switched to 0.
            expandoobject.diagnosisProcedureType = 0;
            #region Build Actual Final List
            lstDiagColors = APIHelper<List<DiagnosisProcedureColorDetail>>.GetJsonAsync(ServiceRouteData.App.Common.DiagnosisProcedure.GET_DIAGNOSIS_PROCEDURE_COLOR_DETAILS, SourceIdenfifier.Bone_STD, expandoobject);
            #endregion
        }

        #endregion   
    }
}
