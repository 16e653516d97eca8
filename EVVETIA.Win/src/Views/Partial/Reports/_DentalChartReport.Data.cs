using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Models.Chart;
using EVVETIA.Objects.Proxies.Charts;
using EVVETIA.Win.Classes;

namespace EVVETIA.Win.Views.Partial.Reports
{
    /// <summary>
    /// The dental chart report's table builders that its other pieces call: the lists to tables,
    /// the other-detail table (one row per other-detail field of the chart) and the image
    /// cropping, as the chart export builds them.
    /// </summary>
    public partial class _DentalChartReport
    {
        private static DataTable ToDataTable<T>(List<T> items)
        {
            return ExportChart.ToDataTable(items);
        }

        private static Bitmap CropWhiteSpace(Bitmap image)
        {
            return ExportChart.CropWhiteSpace(image);
        }

        /// <summary>
        /// One row per other-detail field of the chart's tooth details: diagnosis and procedure
        /// fields take the abbreviations recorded per tooth, the other fields the coded values of
        /// masterData. The first field's table gives the columns; later rows are imported into it.
        /// </summary>
        private DataTable GetOtherDetailDataTable(
            Guid chartId,
            DentalChart chart,
            List<DentalOtherDetails> diagnosis,
            List<DentalOtherDetails> procedure,
            List<DentalChartMasterDetailsProxy> masterData)
        {
            DataTable otherDetailTable = null;
            List<int> toothMaster = chart.ToothMaster;
            foreach (DentalChartOtherDetail field in chart.ToothDetails.OtherDetails)
            {
                DataTable row;
                if (field.FieldType == OtherDetailType.Procedure)
                {
                    row = GetDiagProcDetailDataTableForType(chartId, field.FieldCode, string.Empty, toothMaster, procedure);
                }
                else if (field.FieldType == OtherDetailType.Diagnosis)
                {
                    row = GetDiagProcDetailDataTableForType(chartId, field.FieldCode, string.Empty, toothMaster, diagnosis);
                }
                else
                {
                    row = GetOtherDetailDataTableForType(chartId, field.FieldCode, toothMaster, masterData);
                }

                if (otherDetailTable == null)
                {
                    otherDetailTable = row;
                }
                else
                {
                    otherDetailTable.ImportRow(row.Rows[0]);
                }
            }

            return otherDetailTable;
        }
    }
}
