/*
 * Builds the dental chart's diagnosis or procedure pick list from the current user's
 * DiagnosisProcedure collection, and clears the highlight on the tooth controls. pListType picks
 * the rows: "Diagnosis" keeps TypeId 0 and any other value keeps TypeId 1, always limited to the
 * dental chart type. Each builder sorts the rows and passes them through SetIsCheckedFlag. It then
 * sets TotalCount to an empty-result message or blank, assigns DiagnosisList and raises its change
 * notification so the grid rebinds. The full rebuild also collects the checked IDs into
 * SelectedCommonItems, while the category rebuild clears both search boxes on the view.
 */
using EVVETIA.Objects;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Models.Master;
using EVVETIA.Win.Models;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.Views.Partial.Chart;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace EVVETIA.Win.ViewModels.Chart
{
    public partial class AddDentalChartViewModel : GenericFormViewModel
    {
        /// <summary>
        /// Rebuilds the list without a category filter and with check flags reset. The final true
        /// argument to SetIsCheckedFlag differs from the category path, which passes false.
        /// </summary>
        private void UpdateAbbreviationByChartTypeID()
        {
            dynamic entity = new System.Dynamic.ExpandoObject();
            entity.chartTypeId = (int)ChartType.DentalChart;
            entity.categoryIds = "0";
            entity.searchText = string.Empty;
            List<DiagnosisProcedureModel> lstTemp = new List<DiagnosisProcedureModel>();
            if (pListType == "Diagnosis")
            {
                entity.diagnosisProcedureType = (int)DiagnosisProcedureType.Diagnosis;

                lstTemp = (from p in currentUser.DiagnosisProcedure where p.ChartTypeID == (int)ChartType.DentalChart && p.TypeId == 0 select p).ToList();
                lstTemp.ForEach(x => x.IsChecked = false);
                lstTemp.ForEach(x => x.Tempchecked = false);
                // Diagnoses sort by category name, then higher Priority first, then abbreviation,
                // so within one category Priority 5 comes before Priority 2.
                lstTemp = lstTemp.OrderBy(x => x.CategoryName).ThenByDescending(y => y.Priority).ThenBy(y => y.Abbreviation).ToList();
                SetIsCheckedFlag(DiagnosisProcedureType.Diagnosis, ref lstTemp, true);
            }
            else
            {
                entity.diagnosisProcedureType = (int)DiagnosisProcedureType.Procedure;

                lstTemp = (from p in currentUser.DiagnosisProcedure where p.ChartTypeID == (int)ChartType.DentalChart && p.TypeId == 1 select p).ToList();
                lstTemp.ForEach(x => x.IsChecked = false);
                lstTemp.ForEach(x => x.Tempchecked = false);
                // Procedures sort by DisplayOrder first and only fall back to the diagnosis
                // ordering among equal DisplayOrder values.
                lstTemp = lstTemp.OrderBy(x => x.DisplayOrder).ThenBy(x => x.CategoryName).ThenByDescending(y => y.Priority).ThenBy(y => y.Abbreviation).ToList();
                SetIsCheckedFlag(DiagnosisProcedureType.Procedure, ref lstTemp, true);
            }

            // A blank TotalCount hides the message, and the text is shown only when nothing
            // matched.
            if (lstTemp.Count > 0)
                TotalCount = "";
            else
                TotalCount = "No record was found.";

            DiagnosisList = lstTemp;
            OnPropertyChanged("DiagnosisList");

            // This runs after DiagnosisList is set, so the SelectedCommonItems query below reads
            // the flags as they stand after this call.
            UpdateAbbreviationByChartTypeID121();
            SelectedCommonItems = new List<Guid>();
            // SelectedCommonItems ends up holding the IDs of every row that is checked at this
            // point.
            SelectedCommonItems = DiagnosisList.Where(x => x.IsChecked).Select(x => x.ID).ToList();
        }

        /// <summary>
        /// CategoryID is a comma-separated list of category IDs in which "0" stands for all
        /// categories.
        /// </summary>
        private void UpdateAbbreviationByChartTypeIDandCategory(string CategoryID)
        {
            List<DiagnosisProcedureModel> lstTemp = new List<DiagnosisProcedureModel>();
            List<string> categoryIds = CategoryID.Split(',').ToList();
            // List.Remove drops only the first "0". For "0" alone the list becomes empty, so every
            // category passes the filter. For "0,3,5" the rows are limited to categories 3 and 5.
            categoryIds.Remove("0");
            if (pListType == "Diagnosis")
            {
                // Categories are matched by the string form of CategoryID, so the IDs in the input
                // must be written the same way ToString writes them.
                lstTemp = (from p in currentUser.DiagnosisProcedure
                           where ((categoryIds.Contains(p.CategoryID.ToString())) || categoryIds.Count == 0)
                                 && p.ChartTypeID == (int)ChartType.DentalChart
                                 && p.TypeId == 0
                           select p).ToList();
                lstTemp = lstTemp.OrderBy(x => x.CategoryName).ThenByDescending(y => y.Priority).ThenBy(y => y.Abbreviation).ToList();
                SetIsCheckedFlag(DiagnosisProcedureType.Diagnosis, ref lstTemp, false);
            }
            else
            {
                lstTemp = (from p in currentUser.DiagnosisProcedure
                           where ((categoryIds.Contains(p.CategoryID.ToString())) || categoryIds.Count == 0)
                                 && p.ChartTypeID == (int)ChartType.DentalChart
                                 && p.TypeId == 1
                           select p).ToList();
                lstTemp = lstTemp.OrderBy(x => x.DisplayOrder).ThenBy(x => x.CategoryName).ThenByDescending(y => y.Priority).ThenBy(y => y.Abbreviation).ToList();
                SetIsCheckedFlag(DiagnosisProcedureType.Procedure, ref lstTemp, false);
            }

            // The search boxes are cleared so that the new category result is not shown next to
            // stale filter text. The casts assume the view is an _AddDentalChart.
            if (lstTemp.Count > 0)
                TotalCount = "";
            else
                TotalCount = "No record was found.";
            ((_AddDentalChart)View).txtSearchAbbreviation.Text = "";
            ((_AddDentalChart)View).txtSearchMedicalDescription.Text = "";
            DiagnosisList = lstTemp;
            OnPropertyChanged("DiagnosisList");
        }

        /// <summary>
        /// Sets IsDefault to false on all 42 tooth controls in the four quadrants. The view is used
        /// when no page is passed in.
        /// </summary>
        private void IsUnSelected(_AddDentalChart pPageDetail = null)
        {
            if (pPageDetail == null)
                pPageDetail = (_AddDentalChart)View;
            pPageDetail.Leftmaxilla101.IsDefault = false;
            pPageDetail.Leftmaxilla102.IsDefault = false;
            pPageDetail.Leftmaxilla103.IsDefault = false;
            pPageDetail.Leftmaxilla104.IsDefault = false;
            pPageDetail.Leftmaxilla105.IsDefault = false;
            pPageDetail.Leftmaxilla106.IsDefault = false;
            pPageDetail.Leftmaxilla107.IsDefault = false;
            pPageDetail.Leftmaxilla108.IsDefault = false;
            pPageDetail.Leftmaxilla109.IsDefault = false;
            pPageDetail.Leftmaxilla110.IsDefault = false;
            pPageDetail.Rightmaxilla201.IsDefault = false;
            pPageDetail.Rightmaxilla202.IsDefault = false;
            pPageDetail.Rightmaxilla203.IsDefault = false;
            pPageDetail.Rightmaxilla204.IsDefault = false;
            pPageDetail.Rightmaxilla205.IsDefault = false;
            pPageDetail.Rightmaxilla206.IsDefault = false;
            pPageDetail.Rightmaxilla207.IsDefault = false;
            pPageDetail.Rightmaxilla208.IsDefault = false;
            pPageDetail.Rightmaxilla209.IsDefault = false;
            pPageDetail.Rightmaxilla210.IsDefault = false;
            // The mandible quadrants run to 311 and 411, one more than the maxilla quadrants,
            // which stop at 110 and 210.
            pPageDetail.RightMandible301.IsDefault = false;
            pPageDetail.RightMandible302.IsDefault = false;
            pPageDetail.RightMandible303.IsDefault = false;
            pPageDetail.RightMandible304.IsDefault = false;
            pPageDetail.RightMandible305.IsDefault = false;
            pPageDetail.RightMandible306.IsDefault = false;
            pPageDetail.RightMandible307.IsDefault = false;
            pPageDetail.RightMandible308.IsDefault = false;
            pPageDetail.RightMandible309.IsDefault = false;
            pPageDetail.RightMandible310.IsDefault = false;
            pPageDetail.RightMandible311.IsDefault = false;
            pPageDetail.LeftMandible401.IsDefault = false;
            pPageDetail.LeftMandible402.IsDefault = false;
            pPageDetail.LeftMandible403.IsDefault = false;
            pPageDetail.LeftMandible404.IsDefault = false;
            pPageDetail.LeftMandible405.IsDefault = false;
            pPageDetail.LeftMandible406.IsDefault = false;
            pPageDetail.LeftMandible407.IsDefault = false;
            pPageDetail.LeftMandible408.IsDefault = false;
            pPageDetail.LeftMandible409.IsDefault = false;
            pPageDetail.LeftMandible410.IsDefault = false;
            pPageDetail.LeftMandible411.IsDefault = false;
        }
    }
}
