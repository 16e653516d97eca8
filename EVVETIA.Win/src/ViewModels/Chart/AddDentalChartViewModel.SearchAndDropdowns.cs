/*
 * Filters the current user's diagnosis and procedure catalogue for the dental chart's search list,
 * builds the chart's dropdown lists, and runs the setup when the chart view loads. The search
 * narrows `currentUser.DiagnosisProcedure` by the selected categories, by chart type and by two
 * case-insensitive text terms, sorts the result, and publishes it through `DiagnosisList` and
 * `TotalCount`. Each dropdown builder hands a fresh `ListCommonIdModel` to a `CommonResource`
 * binder. On load, the view model hides the top menu, displays the form data and logs the open
 * record, and it may save the chart straight away for auto-saved or older records.
 */
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;
using System;
using System.Collections.Generic;
using System.Linq;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.Helpers;
using System.Windows;
using Microsoft.Reporting.WinForms;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Models.Admin;
using System.Windows.Threading;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Master;
using EVVETIA.Objects;
using EVVETIA.Objects.Models.Chart;
using EVVETIA.Win.Views.Partial.Chart;
using EVVETIA.Win.Views.Partial;
using Newtonsoft.Json;

namespace EVVETIA.Win.ViewModels.Chart
{
    public partial class AddDentalChartViewModel : GenericFormViewModel
    {
        /// <summary>
        /// Rebuilds `DiagnosisList` from the user's catalogue using two search terms. The flags
        /// `IsAbbreviationSearch` and `IsMedicalDescriptionSearch` each choose between prefix and
        /// substring matching for their own field. `pListType` chooses whether diagnoses or
        /// procedures are returned.
        /// </summary>
        private void SearchAbbreviatio(string SearchAbbreviation, string SearchMedicalDescription)
        {
            // If either term is null, nothing happens and the previous list and `TotalCount` stay
            // as they were. An empty string is still searched, and because every string starts
            // with and contains "", an empty term matches every row on that field.
            if (SearchAbbreviation != null && SearchMedicalDescription != null)
            {
                // A null `CategoryIDs` becomes "0". Only the first "0" is removed, so "0,3,5"
                // becomes ["3","5"] and "0" becomes an empty list. An empty list disables the
                // category filter, so every category matches, while "0,0" would leave ["0"] and
                // filter to category 0.
                var categoryIds = (CategoryIDs ?? "0").Split(',').ToList();
                //Remove first occurance of categoryId 0. because at first rightclickpin status the status category will be 0 so to avoid this issue we are removing it.
                categoryIds.Remove("0");

                // Stays empty if no branch below assigns it, which leads to the "No record was
                // found." message.
                List<DiagnosisProcedureModel> diagProc = new List<DiagnosisProcedureModel>();

                // Only the exact value "Diagnosis" takes this branch. Any other value, including
                // null, falls through to the procedure search below.
                if (pListType == "Diagnosis")
                {
                    // A true flag means "starts with" for its field and false means "contains".
                    // For example, the term "ext" in prefix mode matches the abbreviation "EXTR"
                    // but not "REXT", and in contains mode it matches both.
                    if (IsAbbreviationSearch && IsMedicalDescriptionSearch) // Starts With 
                    {
                        diagProc = currentUser.DiagnosisProcedure.Where(p =>
                        {
                            // A row must pass every check in turn: its category is selected (or no
                            // category is selected), both text tests pass after upper-casing both
                            // sides, its `ChartTypeID` is 2, and its `TypeId` equals the Diagnosis
                            // enum value.
                            if (categoryIds.Contains(p.CategoryID.ToString()) || categoryIds.Count == 0)
                                if (p.Abbreviation.ToUpper().StartsWith(SearchAbbreviation.ToUpper()) && p.DescriptionMedical.ToUpper().StartsWith(SearchMedicalDescription.ToUpper()))
                                    if (p.ChartTypeID == 2) return (int)DiagnosisProcedureType.Diagnosis == p.TypeId;
                            // Reached when the category or text test fails or `ChartTypeID` is not
                            // 2. A row that passes those checks but has another `TypeId` returns
                            // false from the line above instead.
                            return false;
                        })
                        .ToList();
                    }
                    else if (IsAbbreviationSearch == false && IsMedicalDescriptionSearch == false) // Contains With
                    {
                        diagProc = currentUser.DiagnosisProcedure.Where(p =>
                        {
                            if (categoryIds.Contains(p.CategoryID.ToString()) || categoryIds.Count == 0)
                                if (p.Abbreviation.ToUpper().Contains(SearchAbbreviation.ToUpper()) && p.DescriptionMedical.ToUpper().Contains(SearchMedicalDescription.ToUpper()))
                                    if (p.ChartTypeID == 2) return (int)DiagnosisProcedureType.Diagnosis == p.TypeId;
                            return false;
                        })
                        .ToList();
                    }
                    else if (IsAbbreviationSearch == false && IsMedicalDescriptionSearch) // Abbreviation Contains and MedicalDescription Starts With
                    {
                        diagProc = currentUser.DiagnosisProcedure.Where(p =>
                        {
                            if (categoryIds.Contains(p.CategoryID.ToString()) || categoryIds.Count == 0)
                                if (p.Abbreviation.ToUpper().Contains(SearchAbbreviation.ToUpper()) && p.DescriptionMedical.ToUpper().StartsWith(SearchMedicalDescription.ToUpper()))
                                    if (p.ChartTypeID == 2) return (int)DiagnosisProcedureType.Diagnosis == p.TypeId;
                            return false;
                        })
                        .ToList();
                    }
                    else if (IsAbbreviationSearch && !IsMedicalDescriptionSearch) // Abbreviation Starts and MedicalDescription Contains With 
                    {
                        diagProc = currentUser.DiagnosisProcedure.Where(p =>
                        {
                            if (categoryIds.Contains(p.CategoryID.ToString()) || categoryIds.Count == 0)
                                if (p.Abbreviation.ToUpper().StartsWith(SearchAbbreviation.ToUpper()) && p.DescriptionMedical.ToUpper().Contains(SearchMedicalDescription.ToUpper()))
                                    if (p.ChartTypeID == 2) return (int)DiagnosisProcedureType.Diagnosis == p.TypeId;
                            return false;
                        })
                        .ToList();
                    }
                    else
                    {
                        diagProc = currentUser.DiagnosisProcedure.Where(p =>
                        {
                            if (categoryIds.Contains(p.CategoryID.ToString()) || categoryIds.Count == 0)
                                if (p.Abbreviation.ToUpper().Contains(SearchAbbreviation.ToUpper()) && p.DescriptionMedical.ToUpper().Contains(SearchMedicalDescription.ToUpper()))
                                    if (p.ChartTypeID == 2) return (int)DiagnosisProcedureType.Diagnosis == p.TypeId;
                            return false;
                        })
                        .ToList();
                    }

                    // Diagnoses are grouped by category name, with higher `Priority` values first
                    // within each category, and ties are broken alphabetically by abbreviation.
                    diagProc = diagProc.OrderBy(x => x.CategoryName)
                                       .ThenByDescending(y => y.Priority)
                                       .ThenBy(y => y.Abbreviation).ToList();

                    // Receives the sorted list by reference, so whatever list it leaves in
                    // `diagProc` is what gets published below.
                    SetIsCheckedFlag(DiagnosisProcedureType.Diagnosis, ref diagProc, false);
                }
                else
                {
                    // These branches mirror the diagnosis branches exactly, except that the last
                    // check accepts only rows whose `TypeId` equals the Procedure enum value.
                    if (IsAbbreviationSearch && IsMedicalDescriptionSearch) // Starts With 
                    {
                        diagProc = currentUser.DiagnosisProcedure.Where(p =>
                        {
                            if (categoryIds.Contains(p.CategoryID.ToString()) || categoryIds.Count == 0)
                                if (p.Abbreviation.ToUpper().StartsWith(SearchAbbreviation.ToUpper()) && p.DescriptionMedical.ToUpper().StartsWith(SearchMedicalDescription.ToUpper()))
                                    if (p.ChartTypeID == 2) return (int)DiagnosisProcedureType.Procedure == p.TypeId;
                            return false;
                        })
                        .ToList();
                    }
                    else if (IsAbbreviationSearch == false && IsMedicalDescriptionSearch == false) // Contains With
                    {
                        diagProc = currentUser.DiagnosisProcedure.Where(p =>
                        {
                            if (categoryIds.Contains(p.CategoryID.ToString()) || categoryIds.Count == 0)
                                if (p.Abbreviation.ToUpper().Contains(SearchAbbreviation.ToUpper()) && p.DescriptionMedical.ToUpper().Contains(SearchMedicalDescription.ToUpper()))
                                    if (p.ChartTypeID == 2) return (int)DiagnosisProcedureType.Procedure == p.TypeId;
                            return false;
                        })
                        .ToList();
                    }
                    else if (IsAbbreviationSearch == false && IsMedicalDescriptionSearch) // Abbreviation Contains and MedicalDescription Starts With
                    {
                        diagProc = currentUser.DiagnosisProcedure.Where(p => 
                        {
                            if (categoryIds.Contains(p.CategoryID.ToString()) || categoryIds.Count == 0)
                                if (p.Abbreviation.ToUpper().Contains(SearchAbbreviation.ToUpper()) && p.DescriptionMedical.ToUpper().StartsWith(SearchMedicalDescription.ToUpper()))
                                    if (p.ChartTypeID == 2) return (int)DiagnosisProcedureType.Procedure == p.TypeId;
                            return false;
                        })
                        .ToList();
                    }
                    else if (IsAbbreviationSearch && !IsMedicalDescriptionSearch) // Abbreviation Starts and MedicalDescription Contains With 
                    {
                        diagProc = currentUser.DiagnosisProcedure.Where(p =>
                        {
                            if (categoryIds.Contains(p.CategoryID.ToString()) || categoryIds.Count == 0)
                                if (p.Abbreviation.ToUpper().StartsWith(SearchAbbreviation.ToUpper()) && p.DescriptionMedical.ToUpper().Contains(SearchMedicalDescription.ToUpper()))
                                    if (p.ChartTypeID == 2) return (int)DiagnosisProcedureType.Procedure == p.TypeId;
                            return false;
                        })
                        .ToList();
                    }
                    else
                    {
                        diagProc = currentUser.DiagnosisProcedure.Where(p =>
                        {
                            if (categoryIds.Contains(p.CategoryID.ToString()) || categoryIds.Count == 0)
                                if (p.Abbreviation.ToUpper().Contains(SearchAbbreviation.ToUpper()) && p.DescriptionMedical.ToUpper().Contains(SearchMedicalDescription.ToUpper()))
                                    if (p.ChartTypeID == 2) return (int)DiagnosisProcedureType.Procedure == p.TypeId;
                            return false;
                        })
                        .ToList();
                    }

                    // Procedures are sorted first by `DisplayOrder`, so two procedures in one
                    // category can be separated by the ordering of other categories. Within equal
                    // `DisplayOrder`, the sort uses the same keys as the diagnosis sort.
                    diagProc = diagProc.OrderBy(x => x.DisplayOrder)
                                       .ThenBy(x => x.CategoryName)
                                       .ThenByDescending(y => y.Priority)
                                       .ThenBy(y => y.Abbreviation).ToList();

                    SetIsCheckedFlag(DiagnosisProcedureType.Procedure, ref diagProc, false);
                }

                // An empty string clears any earlier "not found" message whenever at least one row
                // matches.
                if (diagProc.Count > 0)
                    TotalCount = "";
                else
                    TotalCount = "No record was found.";

                // The property-changed notification is raised by name right after the assignment
                // so that bound views refresh the list.
                DiagnosisList = diagProc;
                OnPropertyChanged("DiagnosisList");
            }
        }

        private void UpdatePatientID(Guid clientID)
        {
            List<PatientModel> patientList = new List<PatientModel>();
        }

        /// <summary>
        /// Each dropdown builder follows the same pattern: it creates an empty model, passes it by
        /// reference to a `CommonResource` binder, and returns whatever the variable refers to
        /// afterwards. Because it is passed by `ref`, the binder may fill the model or replace it.
        /// </summary>
        private ListCommonIdModel FEDropdownList()
        {
            ListCommonIdModel FacialEsthetic = new ListCommonIdModel();
            CommonResource.BindDropdownWithCodeFE(ref FacialEsthetic);
            return FacialEsthetic;
        }

        private ListCommonIdModel MobilityDropdownList()
        {
            ListCommonIdModel Mobility = new ListCommonIdModel();
            CommonResource.BindDropdownWithCodeMobility(ref Mobility);
            return Mobility;
        }

        private ListCommonIdModel GIDropdownList()
        {
            ListCommonIdModel GeneralInformation = new ListCommonIdModel();
            CommonResource.BindDropdownWithCodeGI(ref GeneralInformation);
            return GeneralInformation;
        }

        private ListCommonIdModel GBIDropdownList()
        {
            ListCommonIdModel GeneralBackgroundInformation = new ListCommonIdModel();
            CommonResource.BindDropdownWithCodeGBI(ref GeneralBackgroundInformation);
            return GeneralBackgroundInformation;
        }

        private ListCommonIdModel PDDropdownList()
        {
            ListCommonIdModel PerioDisease = new ListCommonIdModel();
            CommonResource.BindDropdownWithCodePDD(ref PerioDisease);
            return PerioDisease;
        }

        private ListCommonIdModel PDScoreDropdownList()
        {
            ListCommonIdModel PerioDiseaseScore = new ListCommonIdModel();
            CommonResource.BindDropdownWithCodePDScore(ref PerioDiseaseScore);
            return PerioDiseaseScore;
        }

        private ListCommonIdModel PiDropdownList()
        {
            ListCommonIdModel Plaque = new ListCommonIdModel();
            CommonResource.BindDropdownWithCodePI(ref Plaque);
            return Plaque;
        }

        private ListCommonIdModel CiDropdownList()
        {
            ListCommonIdModel Calculus = new ListCommonIdModel();

            CommonResource.BindDropdownWithCodeCI(ref Calculus);

            return Calculus;
        }

        /// <summary>
        /// Unlike the builders above, this one uses `BindDropdownDentition` rather than a
        /// `BindDropdownWithCode` binder.
        /// </summary>
        private ListCommonIdModel DentitionTypeDropdownList()
        {
            ListCommonIdModel DentitionType = new ListCommonIdModel();
            CommonResource.BindDropdownDentition(ref DentitionType);
            return DentitionType;
        }

        /// <summary>
        /// Runs the chart setup once the view is shown. The setup does nothing beyond the
        /// no-internet notice when the network check fails, and nothing at all when `View` is null.
        /// </summary>
        private void ViewLoaded()
        {
           var view = this.View;

            // The network check comes first, so no form data is displayed or saved while offline.
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
            }
            else
            {
                if (view != null)
                {
                   
                    // The search data is refreshed before `Display` receives the form data from
                    // `AppHelper.GetFormData()`.
                    AppHelper.SetVisibilityOfTopMenu(false);
                    CommonResource.UpdateClientAndPatientSearchData();
                    view.Display(AppHelper.GetFormData());

                    var partialView = (_AddDentalChart)this.View;
                    // An empty chart ID text means a new chart (`Guid.Empty`). Any non-empty text
                    // must be a valid GUID, because the `Guid` constructor throws a
                    // `FormatException` otherwise.
                    var _recordID = (string.IsNullOrEmpty(partialView.txtChartID.Text)) ? Guid.Empty : new Guid(partialView.txtChartID.Text);
                    var tabId = (int)CommonEnum.RecordModifiedTabId.Chart;
                    // The record-modified details are saved only for an existing chart, tagged
                    // with the Chart tab ID and the "ViewLoaded" label.
                    if (_recordID != Guid.Empty)
                    { CommonResource.SaveRecordModifiedUserDetails(_recordID, tabId,Guid.Empty, "ViewLoaded"); }

                    // The auto-save timer starts only when the `pIsAutoSave` property reads
                    // exactly "1".
                    if (GetProperty("pIsAutoSave").ToString() == "1") { DispatcherTimer(); }
                    var isCopy = _isCopy;
                    _AddDentalChart addChart = (_AddDentalChart)view;
                    // This flag is reset on every load, so only the older-record branch below can
                    // set it to true for this load.
                    IsRemovedExistImage = false;

                    // For a copied chart, the tab images are coloured before any auto-save
                    // handling runs.
                    if (isCopy)
                    {
                        var historyRecordID = (GetProperty("HistoryRecordID") != null) ? new Guid(GetProperty("HistoryRecordID").ToString()) : Guid.Empty;
                        Colored_All_TabImage_InCase_Of_DuplicateChart();
                    }

                    // The comparison is case-insensitive, so "True" and "TRUE" also select
                    // auto-save mode.
                    if (addChart.txtIsAutoSave.Text.ToLower() == "true")
                    {
                        IsAutoSaveRecord = true;
                        var historyRecordID = (GetProperty("HistoryRecordID") != null) ? new Guid(GetProperty("HistoryRecordID").ToString()) : Guid.Empty;
                        // The auto-save flags are set only when a `HistoryRecordID` property
                        // exists. Without one, only `IsAutoSaveYes` is cleared and nothing is
                        // saved.
                        if (historyRecordID != Guid.Empty)
                        {
                            IsAutoSaveYes = true;
                            IsAutoSaveOpenFirstTime = true;
                            IsAutoSaveDefault = true;
                            // A copied chart returns before saving, so the load ends here without
                            // calling `SaveDentalChart`, and the auto-save text is left as "true".
                            if (isCopy)
                            {
                                if (isCopy)
                                { addChart.txtIsAutoSave.Text = "true"; }

                                return;
                            }
                            else
                            {
                                // The save button's `TabIndex` is set before `SaveDentalChart`
                                // runs with the same view.
                                addChart.btnSave.TabIndex = 14;
                                SaveDentalChart(addChart);
                            }
                        }
                        else
                        {
                            IsAutoSaveYes = false;
                        }
                    }
                    else
                    {
                        // For a chart not in auto-save mode, a save happens only when a modified
                        // date is shown and it falls before the cutoff date below.
                        IsAutoSaveRecord = false;

                        if (!string.IsNullOrEmpty(((RadDateTimePicker)addChart.txtModifiedDate).DateTimeText))
                        {
                            // `Convert.ToDateTime` parses with the current culture and throws a
                            // `FormatException` if the picker text cannot be parsed.
                            DateTime originalDateTime = Convert.ToDateTime(((RadDateTimePicker)addChart.txtModifiedDate).DateTimeText);
                            DateTime targetDateTime = new DateTime(2017, 12, 28);
                            // Only the date parts are compared, so any time on the cutoff day
                            // itself does not count as earlier. A matching chart is flagged as
                            // having its existing image removed, is switched into auto-save mode,
                            // and is saved immediately.
                            if (originalDateTime.Date < targetDateTime.Date)
                            {
                                IsRemovedExistImage = true;
                                addChart.txtIsAutoSave.Text = "true";
                                IsAutoSaveYes = true;
                                addChart.btnSave.TabIndex = 14;
                                IsAutoSaveOpenFirstTime = true;
                                IsAutoSaveDefault = true;
                                SaveDentalChart(addChart);
                            }
                        }
                    }
                }

            }
        }
    }
}
